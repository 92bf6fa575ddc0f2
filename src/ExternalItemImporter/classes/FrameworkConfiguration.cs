/*
 * Base class for job configurations. It keeps the parsed arguments and opens the app.config file
 * named by -c as a mapped exe configuration, logging every setting it finds. When -c is absent,
 * _configuration stays null, and derived accessors must cope with that, which the shown ones do by
 * catching exceptions. Mandator prefers the -m argument and falls back to the MandatorName
 * setting.
 */
using System;
using System.Linq;
using System.Configuration;

namespace ExternalItemImporter.classes
{
    public abstract class FrameworkConfiguration
    {
        #region local variables

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(FrameworkConfiguration));

        protected FrameworkArguments _args;
        /// <summary>
        /// Null when no -c argument was given. In that case only the error below is logged and
        /// construction still succeeds.
        /// </summary>
        protected System.Configuration.Configuration _configuration;

        #endregion

        #region constructor

        public FrameworkConfiguration(FrameworkArguments args)
        {
            log.Debug("Reading reference app.config file from Parameters");

            _args = args;

            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();

            fileMap.ExeConfigFilename = args.Configuration;

            if (args.Configuration != null)
                _configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

            if (_configuration != null)
            {
                // Logs each key and value at Info level, so every configured value, including the
                // column mapping, appears in the log.
                foreach (string curKey in _configuration.AppSettings.CurrentConfiguration.AppSettings.Settings.AllKeys)
                {
                    log.Info(String.Format("Using Configuration Option \"{0}\"=\"{1}\"", curKey.ToString(), _configuration.AppSettings.CurrentConfiguration.AppSettings.Settings[curKey.ToString()].Value.ToString()));
                }
            }
            else
            {
                log.Error("Referenced app.config file couldn't be loaded!");
            }
        }

        #endregion

        #region read-only properties

        /// <summary>
        /// Returns the mandator of the current import-job
        /// </summary>
        public string Mandator
        {
            get
            {
                // Falls back to MandatorName. Any failure, such as a missing setting or a null
                // configuration, is swallowed silently and the empty string is returned.
                if (!String.IsNullOrEmpty(_args.Mandator))
                    return _args.Mandator;

                string value = String.Empty;
                try
                {
                    value = _configuration.AppSettings.Settings["MandatorName"].Value.ToString();
                }
                catch (System.Exception) { }
                return value;
            }
        }

        #endregion
    }
}
