/*
 * Formats a date, or a date held in a string, with a format the caller gives. It returns an empty
 * string for null, unparseable or unsupported input and for any exception, such as an invalid
 * format string.
 */
using System;
using System.Globalization;

namespace VIEW.INVOICE.TEMPLATE.Library
{
    public class xDateTime
    {
        public static string toStringFormat(object value, string format, string formatDate = null)
        {
            if (value == null) return "";
            try
            {
                if (value is DateTime)
                {
                    // DateTime results pass through _getValueToString, which also normalizes
                    // combining marks; results parsed from strings do not.
                    return xString._getValueToString(((DateTime)value).ToString(format));
                }
                else if (value is DateTime?)
                {
                    DateTime? p = ((DateTime?)value);
                    return xString._getValueToString(p.HasValue ? p.Value.ToString(format) : "");
                }
                else if (value is String)
                {
                    String s = ((String)value);
                    // With no formatDate the string is parsed with current-culture rules, and an
                    // empty formatDate gives an empty result; for example "25/12/2023" with
                    // formatDate dd/MM/yyyy and format yyyy-MM-dd returns 2023-12-25.
                    if (formatDate == null)
                    {
                        if (DateTime.TryParse(value.ToString(), out DateTime parsedDate))
                        {
                            return parsedDate.ToString(format);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(formatDate))
                        {
                            if (DateTime.TryParseExact(s, formatDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedDate))
                            {
                                return parsedDate.ToString(format);
                            }
                        }
                    }
                    return "";
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }
    }
}
