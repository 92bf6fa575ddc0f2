/*
 * Provides a private static method that constructs objects on demand.
 */
namespace App.Factories
{
    internal static partial class InstanceFactory
    {
        private static ayx CreateInstance()
        {
            // Every call returns a new, uncached object.
            return new ayx();
        }
    }
}
