using System.Globalization;

namespace IXVILIA.SocketServer.Library
{
    public static class DateFormat
    {
        /// <summary>
        /// Trả về danh sách phân cách của Date trong csdl
        /// </summary>
        public static string DateSeparator
        {
            get
            {
                return CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator;
            }
        }

        /// <summary>
        /// Trả về danh sách format của Date trong csdl
        /// </summary>
        public static string DateSeparator_ddMMyyyy
        {
            get
            {
                return "dd" + DateSeparator + "MM" + DateSeparator + "yyyy";
            }
        }

        /// <summary>
        /// Trả về danh sách format của Date trong csdl
        /// </summary>
        public static string DateSeparator_MMyyyy
        {
            get
            {
                return "MM" + DateSeparator + "yyyy";
            }
        }

        /// <summary>
        /// Trả về danh sách format của Date trong csdl
        /// </summary>
        public static string DateSeparator_yyyy
        {
            get
            {
                return "yyyy";
            }
        }

        /// <summary>
        /// Thực hiện ép kiểu dữ liệu phân cách của ngày tháng
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static string _convertDateSeparator(string sInput)
        {
            string separator = DateSeparator;
            if (vString._getValueToString(sInput).Length == 10)
            {
                sInput = sInput.Replace("-", separator);
                sInput = sInput.Replace("/", separator);
                sInput = sInput.Replace(".", separator);
            }
            else
            {
                sInput = sInput.Replace("-", separator);
                sInput = sInput.Replace("/", separator);
                sInput = sInput.Replace(".", separator);
            }
            sInput = sInput.Replace(" ", "");

            return sInput;
        }

        /// <summary>
        /// Thực hiện cắt chuỗi, ở trên có định dạng dd-MM-yyyy -> dd/MM/yyyy
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static string _replaceDateSeparator(string sInput)
        {
            if (sInput == null) return "";

            sInput = sInput.Replace("-", "/");
            sInput = sInput.Replace(".", "/");
            sInput = sInput.Replace(" ", "");

            return sInput;
        }
    }
}
