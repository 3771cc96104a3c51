/*
 * String helpers for the library: null-safe trimming, replacing two fixed tokens with an
 * apostrophe and an ampersand, and UTF-16 hex encoding and decoding.
 */
using System;
using System.Text;

namespace IXVILIA.SocketServer.Library
{
    public class vString
    {
        /// <summary>
        /// convert kiểu dữ liệu sang string
        /// </summary>
        public static string _getValueToString(object input)
        {
            try
            {
                // Null gives "", and anything else gives its trimmed ToString, so " 5 " becomes
                // "5". An exception from ToString also gives an empty string.
                if (input == null) return "";
                return input.ToString().Trim();
            }
            catch { return string.Empty; }
        }


        public static string _decryptSpecialChar(object s)
        {
            try
            {
                // A null input throws NullReferenceException here, which the catch turns into an
                // empty string.
                s = s.ToString().Replace("D3k6CcM66aE=", "'");
                s = s.ToString().Replace("+YtkK0maIk4=", "&");

                return s.ToString();

            }
            catch { return string.Empty; }
        }
        /// <summary>
        /// chuyển chuỗi sang dạng mã hóa hex
        /// </summary>
        public static string _toHexString(string str)
        {
            StringBuilder sb = new StringBuilder();

            // Encoding.Unicode is UTF-16 little-endian, so each character gives four hex digits.
            // For example, "A" becomes "4100".
            byte[] bytes = Encoding.Unicode.GetBytes(str);
            foreach (var t in bytes)
            {
                sb.Append(t.ToString("X2"));
            }

            return sb.ToString();
        }

        /// <summary>
        /// giải mã từ hex about sang string
        /// </summary>
        public string _fromHexString(string hexString)
        {
            // This is an instance method, unlike the others, so it needs a vString object. With an
            // odd length the last digit is ignored. A pair that is not hex throws FormatException,
            // and it is not caught.
            var bytes = new byte[hexString.Length / 2];
            for (var i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }

            return Encoding.Unicode.GetString(bytes);
        }
    }
}
