namespace ExternalItemImporter.classes
{
    /// <summary>
    /// The arguments that every job takes, from the command line and its configuration.
    /// </summary>
    public interface IFrameworkArguments
    {
        bool MandatoryArgumentsGiven { get; }

        string Configuration { get; }

        string ImportFile { get; }

        bool ShowUsage { get; }

        string Mandator { get; }
    }
}
