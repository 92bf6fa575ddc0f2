/*
 * Reads the import job's settings from the app.config file that the base class opened, falling
 * back to a default and logging a warning whenever a setting is missing or cannot be parsed. The
 * import mode decides which columns of the DataTable schema may hold nulls, so the schema follows
 * the mode. The column mapping comes from every appSetting whose key starts with "Column.", and
 * each mapping key is paired with an integer index. The mapping is built once, on first access,
 * with the mode read at that moment. The explicit IFrameworkArguments members forward to the
 * parsed command-line arguments, except Mandator, which uses this class's own fallback chain.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WELRODOR.Utils;
using System.Linq;
using System.Configuration;

namespace ExternalItemImporter.classes
{
    // mode controls which column is required:
    //  *) createitemsonly: 
    //      *) CodeKey, Type
    //  *) createitemwithassignment: 
    //      *) CodeKey, Type
    //      *) UserName
    //  *) assignitemuser:
    //      *) UserName
    //      *) CodeKey

    public class ExternalItemImportConfiguration : FrameworkConfiguration, IFrameworkArguments
    {
        /// <summary>
        /// Protected and static, so derived configuration classes write to this same logger.
        /// </summary>
        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ExternalItemImportConfiguration));

        /// <summary>
        /// Used by CSVSeparator when the "CSVSeparator" setting is absent or empty.
        /// </summary>
        private const char DEFAULTSEPARATOR = ';';

        /// <summary>
        /// Stays null until Mapping is first read. After that the cached instance, with its mode
        /// and schema, is reused for the rest of the run.
        /// </summary>
        private MappingDefinition _mapping;

        /// <summary>
        /// Returned by Mode when the "Mode" setting is missing or Enum.Parse rejects its value.
        /// </summary>
        private readonly ImportMode _defaultMode = ImportMode.CreateItemsOnly;

        /// <summary>
        /// Pairs the configured column-name-to-index mapping with a DataTable schema whose
        /// nullability depends on the import mode.
        /// </summary>
        public class MappingDefinition
        {
            /// <summary>
            /// Stripped from appSetting keys to form mapping keys. For example, "Column.CodeKey"
            /// becomes "CodeKey".
            /// </summary>
            public const string SETTING_PREFIX = "Column.";

            /// <summary>
            /// These names serve both as DataTable column names and as mapping keys. The mapping
            /// dictionary compares keys case-sensitively, so a "Column." setting must spell a name
            /// exactly as written here.
            /// </summary>
            public const string COLUMN_USERNAME = "UserName";
            public const string COLUMN_USERSTARTDATE = "UserStartDate";
            public const string COLUMN_USERENDDATE = "UserEndDate";
            public const string COLUMN_CODEKEY = "CodeKey";
            public const string COLUMN_ITEMTYPE = "ItemType";
            public const string COLUMN_TITLE = "Title";
            public const string COLUMN_TITLEFORLEARNER = "TitleForLearner";
            public const string COLUMN_STARTDATE = "StartDate";
            public const string COLUMN_ENDDATE = "EndDate";
            public const string COLUMN_DESCRIPTION = "Description";
            public const string COLUMN_LEARNINGTARGET = "LearningTarget";
            public const string COLUMN_LOCATION = "Location";
            public const string COLUMN_DURATION = "LearningDuration";
            public const string COLUMN_ORGANIZER = "Organizer";
            public const string COLUMN_EDUCARD = "EduCationCard";
            public const string COLUMN_EDUCATIONTIME = "EducationTime";

            public const string COLUMN_LEARNINGTYPE = "LearningType";
            public const string COLUMN_LEARNINGCONTENT = "LearningContent";
            public const string COLUMN_EXTERNALITEMCATEGORY = "ExternalItemCategory";

            /// <summary>
            /// Fixed at construction. It is read only when the schema is first built, to set each
            /// column's AllowDBNull.
            /// </summary>
            private readonly ImportMode _mode;

            /// <summary>
            /// Created on the first Structure access. Every later access returns the same instance,
            /// so columns or rows that callers add to it persist.
            /// </summary>
            private DataTable _structure;

            /// <summary>
            /// Key is the column name with the prefix removed, and the value is the index parsed
            /// from the setting. If a name repeats, the indexer assignment keeps the last value.
            /// </summary>
            private readonly Dictionary<string, int> _mapping = new Dictionary<string, int>();

            public Dictionary<string, int> Mapping
            {
                get { return _mapping; }
            }

            public DataTable Structure
            {
                get
                {
                    if (_structure == null)
                    {
                        _structure = new DataTable();

                        // UserName may be null only in CreateItemsOnly. Both modes that assign
                        // users require it.
                        DataColumn curColumn = new DataColumn { ColumnName = COLUMN_USERNAME, DataType = typeof(string), AllowDBNull = _mode == ImportMode.CreateItemsOnly };
                        _structure.Columns.Add(curColumn);
                        // User start and end dates are optional in every mode.
                        curColumn = new DataColumn { ColumnName = COLUMN_USERSTARTDATE, DataType = typeof(System.DateTime), AllowDBNull = true };
                        _structure.Columns.Add(curColumn);
                        curColumn = new DataColumn { ColumnName = COLUMN_USERENDDATE, DataType = typeof(System.DateTime), AllowDBNull = true };
                        _structure.Columns.Add(curColumn);
                        // Title, ItemType, StartDate and EndDate are required in both create modes
                        // and nullable only in AssignItemUser.
                        curColumn = new DataColumn { ColumnName = COLUMN_TITLE, DataType = typeof(string), AllowDBNull = _mode == ImportMode.AssignItemUser };
                        _structure.Columns.Add(curColumn);
                        // CodeKey is required in every mode.
                        curColumn = new DataColumn { ColumnName = COLUMN_CODEKEY, DataType = typeof(string), AllowDBNull = false };
                        _structure.Columns.Add(curColumn);
                        curColumn = new DataColumn { ColumnName = COLUMN_ITEMTYPE, DataType = typeof(int), AllowDBNull = _mode == ImportMode.AssignItemUser };
                        _structure.Columns.Add(curColumn);
                        curColumn = new DataColumn { ColumnName = COLUMN_STARTDATE, DataType = typeof(DateTime), AllowDBNull = _mode == ImportMode.AssignItemUser };
                        _structure.Columns.Add(curColumn);
                        curColumn = new DataColumn { ColumnName = COLUMN_ENDDATE, DataType = typeof(DateTime), AllowDBNull = _mode == ImportMode.AssignItemUser };
                        _structure.Columns.Add(curColumn);
                        // From here on every column is optional, whatever the mode. A value that
                        // cannot be converted to a column's type (int or DateTime) makes DataRow
                        // throw when it is assigned.
                        curColumn = new DataColumn { ColumnName = COLUMN_TITLEFORLEARNER, DataType = typeof(string), AllowDBNull = true };
                        _structure.Columns.Add(curColumn);
                        curColumn = new DataColumn { ColumnName = COLUMN_DESCRIPTION, DataType = typeof(string), AllowDBNull = true };
                        _structure.Columns.Add(curColumn);
                        curColumn = new DataColumn { ColumnName = COLUMN_LEARNINGTARGET, DataType = typeof(string), AllowDBNull = true };
                        _structure.Columns.Add(curColumn);
                        curColumn = new DataColumn { ColumnName = COLUMN_LOCATION, DataType = typeof(string), AllowDBNull = true };
                        _structure.Columns.Add(curColumn);
                        curColumn = new DataColumn { ColumnName = COLUMN_DURATION, DataType = typeof(string), AllowDBNull = true };
                        _structure.Columns.Add(curColumn);
                        curColumn = new DataColumn { ColumnName = COLUMN_ORGANIZER, DataType = typeof(string), AllowDBNull = true };
                        _structure.Columns.Add(curColumn);
                        curColumn = new DataColumn { ColumnName = COLUMN_EDUCARD, DataType = typeof(System.Int32), AllowDBNull = true };
                        _structure.Columns.Add(curColumn);
                        curColumn = new DataColumn { ColumnName = COLUMN_EDUCATIONTIME, DataType = typeof(int), AllowDBNull = true };
                        _structure.Columns.Add(curColumn);

                        curColumn = new DataColumn { ColumnName = COLUMN_LEARNINGTYPE, DataType = typeof(System.Int32), AllowDBNull = true };
                        _structure.Columns.Add(curColumn);
                        curColumn = new DataColumn { ColumnName = COLUMN_LEARNINGCONTENT, DataType = typeof(string), AllowDBNull = true };
                        _structure.Columns.Add(curColumn);
                        curColumn = new DataColumn { ColumnName = COLUMN_EXTERNALITEMCATEGORY, DataType = typeof(string), AllowDBNull = true };
                        _structure.Columns.Add(curColumn);
                    }

                    return _structure;
                }
            }

            /// <summary>
            /// Private, so instances come only from ReadMappingDefinition.
            /// </summary>
            private MappingDefinition(ImportMode mode)
            {
                _mode = mode;
            }

            /// <summary>
            /// Scans every appSetting key and keeps those starting with "Column.". For example,
            /// "Column.CodeKey"="2" yields Mapping["CodeKey"]=2. A non-numeric value is handed to
            /// CommonHelper.GetInt with -1 as its fallback.
            /// </summary>
            public static MappingDefinition ReadMappingDefinition(System.Configuration.Configuration configuration, ImportMode mode)
            {
                MappingDefinition structure = new MappingDefinition(mode);
                foreach (string key in configuration.AppSettings.Settings.AllKeys)
                {
                    if (key.StartsWith(SETTING_PREFIX))
                        structure.Mapping[key.Replace(SETTING_PREFIX, "")] = CommonHelper.GetInt(configuration.AppSettings.Settings[key].Value, -1);
                }
                return structure;
            }
        }

        /// <summary>
        /// Mode is read with Enum.Parse, so the setting may give either a member name or its
        /// number. For example, both "AssignItemUser" and "3" select AssignItemUser.
        /// </summary>
        public enum ImportMode
        {
            CreateItemsOnly = 1,
            CreateItemWithAssignment = 2,
            AssignItemUser = 3
        }

        /// <summary>
        /// The base constructor stores the parsed arguments and opens the configuration file named
        /// by -c.
        /// </summary>
        public ExternalItemImportConfiguration(string[] args)
            : base(new FrameworkArguments(args))
        {
        }

        /// <summary>
        /// Returns true if the file has a header Row that needs to be ignored by the import process
        /// </summary>
        public bool HasHeaderRow
        {
            get
            {
                bool result = true; // set default as true to avoid changes in situations where no setting is maintained
                try
                {
                    // A missing setting, or a configuration that never loaded, throws before
                    // TryParse runs, so the default true is kept. A setting that is present but is
                    // neither "true" nor "false" makes TryParse set result to false, and false is
                    // returned.
                    if (bool.TryParse(_configuration.AppSettings.Settings["HasHeaderRow"].Value, out result))
                    {
                        return result;
                    }
                }
                catch (System.Exception ex)
                {
                    log.WarnFormat("Error reading 'HasHeaderRow' Property from configuration: {0}", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the seperator for the values inside a single CSV structured line
        /// </summary>
        public char CSVSeparator
        {
            get
            {
                try
                {
                    // Only the first character is used, so a value of "||" gives '|'. An empty
                    // value throws IndexOutOfRange and a missing one throws NullReference, and
                    // both cases fall back to ';'.
                    return this._configuration.AppSettings.Settings["CSVSeparator"].Value[0];
                }
                catch (System.Exception ex)
                {
                    log.WarnFormat("Error reading 'CSVSeparator' Property from configuration: {0}", ex);
                }
                return DEFAULTSEPARATOR;
            }
        }

        /// <summary>
        /// Returns the mandator of the current import-job
        /// </summary>
        public new string Mandator
        {
            get
            {
                // Hides the base property rather than overriding it. Calls made through a
                // FrameworkConfiguration reference still reach the base version. The base version
                // already tries -m and then MandatorName, so this read runs only when both gave
                // nothing, and it adds a warning log.
                if (!string.IsNullOrEmpty(base.Mandator))
                    return base.Mandator;

                string value = string.Empty;
                try
                {
                    value = this._configuration.AppSettings.Settings["MandatorName"].Value;
                }
                catch (System.Exception ex)
                {
                    log.WarnFormat("Error reading 'Mandator' Property from configuration: {0}", ex);
                }

                return value;
            }
        }

        #region interface implementations

        /// <summary>
        /// True only when both -c and -i were given and are non-empty.
        /// </summary>
        bool IFrameworkArguments.MandatoryArgumentsGiven
        {
            get { return _args.BaseArgumentsGiven; }
        }

        string IFrameworkArguments.Configuration
        {
            get { return _args.Configuration; }
        }

        string IFrameworkArguments.ImportFile
        {
            get { return _args.ImportFile; }
        }

        bool IFrameworkArguments.ShowUsage
        {
            get { return _args.ShowUsage; }
        }

        /// <summary>
        /// Forwards to this class's hiding Mandator, not to the base one.
        /// </summary>
        string IFrameworkArguments.Mandator
        {
            get { return Mandator; }
        }

        #endregion

        /// <summary>
        /// Built on first read with the current Mode and cached from then on.
        /// </summary>
        public MappingDefinition Mapping
        {
            get
            {
                if (_mapping == null)
                    _mapping = MappingDefinition.ReadMappingDefinition(_configuration, Mode);
                return _mapping;
            }
        }

        /// <summary>
        /// Parsed again on every access, so a missing or invalid setting logs a warning each time
        /// it is read. Enum.Parse is case-sensitive here, so a name must match a member's casing
        /// exactly.
        /// </summary>
        public ImportMode Mode
        {
            get
            {
                try
                {
                    return (ImportMode)Enum.Parse(typeof(ImportMode), _configuration.AppSettings.Settings["Mode"].Value);
                }
                catch (System.Exception ex)
                {
                    log.WarnFormat("Error reading 'Mode' Property from configuration: {0}", ex);
                }
                return _defaultMode;
            }
        }
    }
}
