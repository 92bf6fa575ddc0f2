/*
 * Passes the command-line arguments to the import logic through the framework runner and returns
 * its exit code.
 */
using ExternalItemImporter.classes;

namespace ExternalItemImporter
{
    class ExternalItemImporter
    {
        static int Main(string[] args)
        {
            return FrameworkLogic.Main(new ExternalItemImportLogic(args));
        }
    }
}
