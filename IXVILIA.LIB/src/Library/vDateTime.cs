/*
 * Date helpers of IXVILIA.LIB (007's own copy of 008 IXVILIA.SocketServer.Library.vDateTime), plus
 * the server/client clock readers 007's and 005's callers use.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace IXVILIA.LIB.Library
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
                    result = System.Convert.ToDateTime(_dteInput);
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
        /// Hai danh sách tháng có phần tử chung hay không
        /// </summary>
        public static bool _interSect(string[] _arr1, string[] _arr2)
        {
            if (_arr1 == null || _arr2 == null) return false;
            return _arr1.Intersect(_arr2).Any();
        }

        /// <summary>
        /// Lấy thời gian: từ máy chủ (API layThoiGian, trả về data.time) khi _isGetServer, lỗi hoặc không thì lấy giờ máy
        /// </summary>
        public static DateTime _getDateTime(objSettings _objSettings, bool _isGetServer = true)
        {
            if (_isGetServer && _objSettings != null && _objSettings._oServerConfigHoaDon != null)
            {
                try
                {
                    string _json = vAPI._putData(_objSettings, "GET", vAPI.Method.layThoiGian, "", false);
                    JToken _time = JObject.Parse(_json).SelectToken("data.time");
                    DateTime _dte;
                    if (_time != null && DateTime.TryParse(_time.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out _dte))
                        return _dte;
                }
                catch { }
            }
            return DateTime.Now;
        }

        /// <summary>
        /// Lấy thời gian máy trạm
        /// </summary>
        public static DateTime _getDateTimeClient(objSettings _objSettings)
        {
            return DateTime.Now;
        }
    }
}
