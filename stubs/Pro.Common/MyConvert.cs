// Stand-in for the maker's common library (Pro.Common): lenient conversions.
using System;
using System.Globalization;

namespace Pro.Common
{
    public static class MyConvert
    {
        public static double ToDouble(object value)
        {
            return double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : 0;
        }

        public static long ToLong(object value)
        {
            return long.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out var l) ? l : (long)ToDouble(value);
        }

        /// <summary>Parses with the format when one is given, else any common form; DateTime.MinValue when it can't.</summary>
        public static DateTime ToDateTime(string value, string format)
        {
            DateTime d;
            if (!string.IsNullOrEmpty(format) && DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTime.MinValue;
        }

        public static DateTime ToDateTime(object value)
        {
            return value is DateTime d ? d : ToDateTime(Convert.ToString(value, CultureInfo.InvariantCulture), "");
        }
    }
}
