using System;
using System.Globalization;

namespace Report.Model.SQL.Model
{
    public static class SqlStringExtension
    {
        /// <summary>
        /// Writes a value as an SQL literal: null as NULL, numbers in invariant form, dates in the
        /// text form the SQLite provider stores, anything else as a quoted string with its quotes
        /// doubled.
        /// </summary>
        public static string SqlStringGetValue(this object value)
        {
            if (value == null || value is DBNull)
            {
                return "NULL";
            }
            if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            string text = value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
            return "'" + text.Replace("'", "''") + "'";
        }
    }
}
