using System;
using System.Xml.Serialization;

namespace IXVILIA.SocketServer.Library
{
    public class vString
    {
        /// <summary>
        /// Lấy các giá trị theo object thành chuỗi string
        /// </summary>
        /// <param name="input">Rule dữ liệu : Là một object</param>
        /// <returns></returns>
        public static string _getValueToString(object input)
        {
            try
            {
                if (input == null) return "";

                return input.ToString().Trim();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Thực hiện giải mã của các ký tự đặc biệt ( &, ', ...)
        /// </summary>
        public static string _decryptSpecialChar(object s)
        {
            try
            {
                s = s.ToString().Replace("D3k6CcM66aE=", "'");  //Giá trị sau mã hóa của ký tự '
                s = s.ToString().Replace("+YtkK0maIk4=", "&");  //Giá trị sau mã hóa của ký tự &

                return s.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
