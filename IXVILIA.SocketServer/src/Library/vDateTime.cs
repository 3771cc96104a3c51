using System;
using System.Globalization;

namespace IXVILIA.SocketServer.Library
{
    public class vDateTime
    {
        /// <summary>
        /// Lấy đối tượng Datetime theo định dạng dd/MM/yyyy
        /// </summary>
        public static DateTime Convert_DDMMYYY(DateTime _dteInput)
        {
            try
            {
                DateTime result;

                string _strDate = _dteInput.ToString("dd/MM/yyyy");
                _strDate = DateFormat._convertDateSeparator(_strDate);
                DateTime.TryParseExact(_strDate, DateFormat.DateSeparator_ddMMyyyy, null, DateTimeStyles.None, out result);
                return result;
            }
            catch { return DateTime.MinValue; }
        }

        /// <summary>
        /// lấy ra ngày theo dạng dd/mm/yyyy hoặc yyy-mm-dd hh24:mi:ss
        /// </summary>
        public static DateTime _convertToDataTime(string _dteInput)
        {
            try
            {
                DateTime result = DateTime.Now;
                if (vString._getValueToString(_dteInput).Length == 10)
                {
                    result = Convert_DDMMYYY(_dteInput);
                }
                else if (vString._getValueToString(_dteInput).Length > 10)
                {
                    result = Convert.ToDateTime(_dteInput);
                }
                else return DateTime.MinValue;
                return result;
            }
            catch { return DateTime.MinValue; }
        }

        /// <summary>
        /// lấy ra ngày theo dạng dd/mm/yyyy
        /// </summary>
        public static DateTime Convert_DDMMYYY(String _dteInput)
        {
            try
            {
                _dteInput = DateFormat._convertDateSeparator(_dteInput);
                DateTime result;
                if (DateTime.TryParseExact(_dteInput, DateFormat.DateSeparator_ddMMyyyy, null, DateTimeStyles.None, out result))
                {
                    return result;
                }
                else
                {
                    return DateTime.MinValue;
                }
            }
            catch { return DateTime.MinValue; }
        }

        /// <summary>
        /// lấy ra ngày cuối cùng của tháng
        /// </summary>
        public static DateTime _getLastDayOfMonth(int iMonth, int iYear)
        {
            DateTime result = new DateTime(iYear, iMonth, 1);
            result = result.AddMonths(1);
            result = result.AddDays(-result.Day);
            return result;
        }
        /// <summary>
        /// trả giá trị value về dạng string format theo khung
        /// </summary>
        public static string toStringFormat(object value, string format, string formatDate = null)
        {
            //nếu giá trị value null
            if (value == null) return "";
            try
            {
                //nếu value là DateTime (phải trước mới đến Nullable<DateTime> và string
                if (value is DateTime)
                {
                    return vString._getValueToString(((DateTime)value).ToString(format));
                }
                //nếu value là Nullable<DateTime>
                else if (value is DateTime?)
                {
                    DateTime? _DateTimeValue = (DateTime?)value;

                    return vString._getValueToString(_DateTimeValue.HasValue ? _DateTimeValue.Value.ToString(format) : "");
                }
                //nếu value là string
                else if (value is String)
                {
                    String _String = (String)value;

                    //kiểm tra nếu format truyền vào = null thì tự lất format mặc định system
                    if (formatDate == null)
                    {
                        DateTime _DateTime;

                        if (DateTime.TryParse(value.ToString(), out _DateTime))
                        {
                            return _DateTime.ToString(format);
                        }
                    }
                    else
                        //nếu format truyền vào khác null và khác empty thì lấy format theo input
                        if (!string.IsNullOrEmpty(formatDate))
                    {
                        DateTime _DateTime;
                        if (DateTime.TryParseExact(_String, formatDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out _DateTime))
                        {
                            return _DateTime.ToString(format);
                        }
                    }
                    return "";
                }
                return "";
            }
            catch { return ""; }
        }
    }
}
