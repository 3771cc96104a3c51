/*
 * Converts dates and date strings to DateTime values in day/month/year order, and returns
 * DateTime.MinValue instead of throwing when a conversion fails.
 */
using System;
using System.Data.Common;
using System.Globalization;

namespace IXVILIA.SocketServer.Library
{
    public class vDateTime
    {
        /// <summary>
        /// Drops the time of day by formatting the date as day/month/year text and parsing it back.
        /// If the parse fails, the out value is left as default(DateTime), which equals MinValue.
        /// </summary>
        public static DateTime Convert_DDMMYYY(DateTime _dteInput)
        {
            try
            {
                DateTime dteOutput;

                string str = _dteInput.ToString("dd/MM/yyyy");
                str = DateFormat._convertDateSeparator(str);

                DateTime.TryParseExact(str, DateFormat.DateSeparator_ddMMyyyy, null, DateTimeStyles.None, out dteOutput);
                return dteOutput;
            }
            catch
            {
                return DateTime.MinValue;
            }
        }
        public static DateTime _convertToDataTime(string _dteInput)
        {
            try
            {
                DateTime dteOutput = DateTime.Now;
                // Picks the parser by length. A 10-character string goes through the exact
                // day/month/year parse, a longer one through Convert.ToDateTime, and a shorter one
                // yields MinValue.
                if (vString._getValueToString(_dteInput).Length == 10)
                    dteOutput = vDateTime.Convert_DDMMYYY(_dteInput);
                else if (vString._getValueToString(_dteInput).Length > 10)
                    dteOutput = Convert.ToDateTime(_dteInput);
                else
                    return DateTime.MinValue;
                return dteOutput;
            }
            catch
            {
                return DateTime.MinValue;
            }
        }
        public static DateTime Convert_DDMMYYY(string _dteInput)
        {
            try
            {
                _dteInput = DateFormat._convertDateSeparator(_dteInput);
                DateTime dteOutput;
                if (DateTime.TryParseExact(_dteInput, DateFormat.DateSeparator_ddMMyyyy, null, DateTimeStyles.None, out dteOutput))
                {
                    return dteOutput;
                }
                return DateTime.MinValue;
            }
            catch
            {
                return DateTime.MinValue;
            }
        }
        
        /// <summary>
        /// Does not catch an invalid month or year, so new DateTime throws for those inputs. For
        /// month 2 of 2024 it moves to the 1st of March and then subtracts that day number, 1,
        /// which gives the 29th of February.
        /// </summary>
        public static DateTime _getLastDayOfMonth(int iMonth, int iYear)
        {
            DateTime dtThisMonth = new DateTime(iYear, iMonth, 1);
            dtThisMonth = dtThisMonth.AddMonths(1);
            dtThisMonth = dtThisMonth.AddDays(-dtThisMonth.Day);
            return dtThisMonth;
        }
    }
}
