/*
 * Parses a date string by trying two fixed formats before a culture-dependent parse.
 */
using System;
using System.Globalization;

namespace Evvetia.Print.Datasource.Data
{
    public static class Extensions
    {
        public static DateTime ToDate(this string str)
        {
            if (string.IsNullOrEmpty(str))
                return DateTime.MinValue;

            if (DateTime.TryParseExact(str, "yyyy.MM.dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                return date;
            if (DateTime.TryParseExact(str, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            // Only when neither fixed pattern matches does the current culture decide the parse;
            // anything still unparsed, like null or empty input, gives DateTime.MinValue.
            if (DateTime.TryParse(str, out date))
                return date;

            return DateTime.MinValue;
        }
    }
}
