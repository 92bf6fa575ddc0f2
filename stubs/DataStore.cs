// Stand-in for the database that the business-object layer sits on in the host application: its
// data lives in one DataSet XML file, named by the environment variable BIZOBJECTS_DATA, read on
// each use and written back after each change.
using System;
using System.Collections.Generic;
using System.Data;

namespace Veldabex.BizObjects.DataLayer
{
    public static class DataStore
    {
        public const string PATH_VARIABLE = "BIZOBJECTS_DATA";

        /// <summary>
        /// Reads the data file into a DataSet with the tables and column types below.
        /// </summary>
        public static DataSet Load()
        {
            DataSet data = new DataSet("Data");
            AddTable(data, "Mandator", ("id", typeof(Guid)), ("name", typeof(string)), ("scriptUserId", typeof(int)), ("categoryMandatory", typeof(bool)));
            AddTable(data, "User", ("intUserCn", typeof(int)), ("name", typeof(string)), ("mandantId", typeof(Guid)));
            AddTable(data, "Object", ("id", typeof(Guid)), ("mandantId", typeof(Guid)), ("objectType", typeof(int)), ("title", typeof(string)));
            AddTable(data, "Item", ("id", typeof(Guid)), ("mandantId", typeof(Guid)), ("tag", typeof(string)), ("itemType", typeof(int)),
                ("title", typeof(string)), ("titleForLearners", typeof(string)), ("description", typeof(string)),
                ("startDate", typeof(DateTime)), ("endDate", typeof(DateTime)), ("learningTarget", typeof(string)),
                ("location", typeof(string)), ("courseUnits", typeof(string)), ("organizer", typeof(string)),
                ("isVisibleInEducationCard", typeof(bool)), ("educationTime", typeof(int)), ("learningTypeId", typeof(int)),
                ("learningContent", typeof(string)), ("externalItemCategoryId", typeof(Guid)));
            AddTable(data, "Assignment", ("itemId", typeof(Guid)), ("user_id", typeof(int)), ("startDate", typeof(DateTime)), ("endDate", typeof(DateTime)));

            data.ReadXml(GetPath(), XmlReadMode.IgnoreSchema);
            return data;
        }

        public static void Save(DataSet data)
        {
            data.WriteXml(GetPath());
        }

        /// <summary>
        /// Returns a table of the same columns that holds the rows given, and counts them.
        /// </summary>
        internal static DataTable Copy(DataTable table, IEnumerable<DataRow> rows, out int rowCount)
        {
            DataTable result = table.Clone();
            foreach (DataRow row in rows)
                result.ImportRow(row);
            rowCount = result.Rows.Count;
            return result;
        }

        private static string GetPath()
        {
            string path = Environment.GetEnvironmentVariable(PATH_VARIABLE);
            if (string.IsNullOrEmpty(path))
                throw new InvalidOperationException("The environment variable " + PATH_VARIABLE + " does not name the data file.");
            return path;
        }

        private static void AddTable(DataSet data, string name, params (string Name, Type Type)[] columns)
        {
            DataTable table = data.Tables.Add(name);
            foreach (var column in columns)
                table.Columns.Add(column.Name, column.Type);
        }
    }
}
