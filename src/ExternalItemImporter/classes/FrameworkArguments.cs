using System;
using System.Diagnostics;
using CsvUserImport.ResourceObjects;

namespace ExternalItemImporter.classes
{
    /// <summary>
    /// Named accessors over the raw console arguments; the parsing itself happens in the Arguments
    /// base class.
    /// </summary>
    public class FrameworkArguments : Arguments
    {
        #region local variables

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(FrameworkArguments));

        #endregion

        #region constructor

        public FrameworkArguments(string[] args)
            : base(args)
        {
            log.Debug("Reading Console Parameters");
        }

        #endregion

        #region read-only properties

        /// <summary>
        /// Returns the configuration file
        /// </summary>
        public string Configuration
        {
            get
            {
                // Both "-c" and "-i" are read with the second indexer argument set to true, while
                // "-m" and "-?" use the one-argument form.
                return this["c", true];
            }
        }

        /// <summary>
        /// Returns the importfile
        /// </summary>
        public string ImportFile
        {
            get
            {
                return this["i", true];
            }
        }

        /// <summary>
        /// Returns true if '-?' was given as parameter
        /// </summary>
        public bool ShowUsage
        {
            get
            {
                // Usage is shown only when the base parser yields the exact string "true" for
                // "-?".
                return this["?"] == "true";
            }
        }

        /// <summary>
        /// Returns the mandator that the user admin belongs to
        /// </summary>
        public string Mandator
        {
            get
            {
                // An absent "-m" becomes an empty string rather than null, so callers can test it
                // with IsNullOrEmpty.
                if (this["m"] == null)
                    return String.Empty;
                else
                    return this["m"].ToString();
            }
        }

        /// <summary>
        /// Returns true if both the configuration file and the input file were provided
        /// </summary>
        public bool BaseArgumentsGiven
        {
            get
            {
                // An empty string counts as missing here, which is stricter than the null checks
                // in FrameworkLogic.Main.
                return (!String.IsNullOrEmpty(Configuration) && !String.IsNullOrEmpty(ImportFile));
            }
        }

        #endregion
    }
}
