// Stand-in for the utility library that the importer references: the conversion helpers and the
// CSV reader that it calls, the parsing handed on to the framework's TextFieldParser.
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.VisualBasic.FileIO;

namespace WELRODOR.Utils
{
    /// <summary>
    /// Converts database and setting values; DBNull, empty or unparseable values give the default
    /// or null.
    /// </summary>
    public static class CommonHelper
    {
        public static int GetInt(object value, int defaultValue)
        {
            return GetInt(value) ?? defaultValue;
        }

        public static int? GetInt(object value)
        {
            int result;
            if (int.TryParse(GetText(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                return result;
            return null;
        }

        public static DateTime? GetDate(object value)
        {
            if (value is DateTime)
                return (DateTime)value;
            DateTime result;
            if (DateTime.TryParse(GetText(value), out result))
                return result;
            return null;
        }

        /// <summary>
        /// Reads "true" or "false", or a number, where any number but 0 is true.
        /// </summary>
        public static bool? GetBool(object value)
        {
            bool result;
            if (bool.TryParse(GetText(value), out result))
                return result;
            int? number = GetInt(value);
            if (number.HasValue)
                return number.Value != 0;
            return null;
        }

        public static Guid GetGuid(object value, Guid defaultValue)
        {
            if (value is Guid)
                return (Guid)value;
            Guid result;
            if (Guid.TryParse(GetText(value), out result))
                return result;
            return defaultValue;
        }

        private static string GetText(object value)
        {
            if (value == null || value == DBNull.Value)
                return null;
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Reads a whole CSV file into memory; the rows are counted without the header row.
    /// </summary>
    public class CSVReader
    {
        private readonly string _path;
        private readonly char _separator;
        private readonly bool _hasHeaderRow;
        private readonly List<string[]> _rows = new List<string[]>();

        public CSVReader(string path, char separator, bool hasHeaderRow)
        {
            _path = path;
            _separator = separator;
            _hasHeaderRow = hasHeaderRow;
        }

        public int RowCount
        {
            get { return _rows.Count; }
        }

        public void ReadFile()
        {
            _rows.Clear();
            using (TextFieldParser parser = new TextFieldParser(_path))
            {
                parser.SetDelimiters(_separator.ToString());
                if (_hasHeaderRow && !parser.EndOfData)
                    parser.ReadFields();
                while (!parser.EndOfData)
                    _rows.Add(parser.ReadFields());
            }
        }

        /// <summary>
        /// Returns the value at a zero-based column and row; a column outside the row throws.
        /// </summary>
        public string GetStringValue(int column, int row)
        {
            return _rows[row][column];
        }
    }
}
