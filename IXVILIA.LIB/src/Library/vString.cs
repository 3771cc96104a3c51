/*
 * String helpers of IXVILIA.LIB (007's own copy; the fullest copy stands in 008
 * IXVILIA.SocketServer.Library.vString), plus the members 007's, 005's and 002's callers use.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace IXVILIA.LIB.Library
{
    public class vString
    {
        private static readonly Random _oRandom = new Random();

        /// <summary>
        /// convert kiểu dữ liệu sang string
        /// </summary>
        public static string _getValueToString(object input)
        {
            try
            {
                if (input == null) return "";
                return input.ToString().Trim();
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// Giá trị chuỗi để ghép vào câu SQL: nháy đơn được nhân đôi, với MySQL dấu \ cũng được nhân đôi
        /// </summary>
        public static string _getValueToStringSpecial(objSettings _objSettings, object input)
        {
            string _str = _getValueToString(input);
            if (_objSettings != null && _objSettings._oConnectionType != null && _objSettings._oConnectionType.ConnectionType == "MySqlServer")
                _str = _str.Replace("\\", "\\\\");
            return _str.Replace("'", "''");
        }

        public static string _decryptSpecialChar(object s)
        {
            try
            {
                s = s.ToString().Replace("D3k6CcM66aE=", "'");
                s = s.ToString().Replace("+YtkK0maIk4=", "&");

                return s.ToString();
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// Chuỗi ngẫu nhiên gồm chữ hoa và số, độ dài _length
        /// </summary>
        public static string _randomString(int _length)
        {
            const string _chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            StringBuilder sb = new StringBuilder();
            lock (_oRandom)
            {
                for (int i = 0; i < _length; i++) sb.Append(_chars[_oRandom.Next(_chars.Length)]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Bỏ dấu tiếng Việt
        /// </summary>
        public static string _convertVNtoEN(string input)
        {
            string _str = _getValueToString(input).Normalize(NormalizationForm.FormD);
            StringBuilder sb = new StringBuilder();
            foreach (char c in _str)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark) sb.Append(c);
            }
            return sb.ToString().Normalize(NormalizationForm.FormC).Replace("đ", "d").Replace("Đ", "D");
        }

        /// <summary>
        /// Hàm xóa bỏ ký tự 16 (ký tự điều khiển không hợp lệ trong XML)
        /// </summary>
        public static string _replaceHexadecimalSymbols(string txt)
        {
            return Regex.Replace(_getValueToString(txt), "[\\x00-\\x08\\x0B\\x0C\\x0E-\\x1F]", "");
        }

        /// <summary>
        /// Bỏ các chữ số khỏi chuỗi (tên ô Excel "B12" -> "B")
        /// </summary>
        public static string _removeNumberByText(string input)
        {
            return Regex.Replace(_getValueToString(input), "[0-9]", "");
        }

        /// <summary>
        /// Hiển thị giá trị đúng/sai
        /// </summary>
        public static string _attemptConvertBoolToString(bool input)
        {
            return input ? "x" : "";
        }
    }
}
