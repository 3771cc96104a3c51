/*
 * Converts values to display strings and escapes or restores special characters. _getValueToString
 * is the common entry: null becomes an empty string, text with combining marks is recomposed
 * through NormalizeUnicode, and the &#x2D; reference is turned into a hyphen. replaceChar builds
 * on it, and NghiQuyet holds fixed resolution number strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace VIEW.INVOICE.TEMPLATE.Library
{
    public static class xString
    {
        public static string _getValueToString(object input)
        {
            try
            {
                if (input == null) return "";
                // For example "e" followed by a combining acute accent is recomposed into the
                // single character é before the hyphen replacement.
                if (HasCombiningChar(input.ToString()))
                {
                    return NormalizeUnicode(input.ToString()).Replace("&#x2D;", "-");
                }
                return input.ToString().Replace("&#x2D;", "-");
            }
            catch
            {
                return string.Empty;
            }
        }

        public class NghiQuyet
        {
            public const string NQ101 = "101/2023/QH15";
            public const string NQ43 = "43/2022/QH15";
            public const string NQ110 = "110/2023/QH15";
            
        }

        //Hàm giải mã ký tự đặc biệt
        public static string _decryptSpecialChar(object s)
        {
            try
            {
                // A null s makes ToString throw, so the catch returns an empty string; otherwise
                // two fixed marker strings become an apostrophe and an ampersand.
                s = s.ToString().Replace("D3k6CcM66aE=", "'");
                s = s.ToString().Replace("+YtkK0maIk4=", "&");
                return s.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Hàm xóa bỏ ký tự 16
        /// </summary>
        /// <param name="txt"></param>
        /// <returns></returns>
        public static string _replaceHexadecimalSymbols(string txt)
        {
            string r = "";
            return System.Text.RegularExpressions.Regex.Replace(txt, r, "", RegexOptions.Compiled);
        }
        /// <summary>
        /// hàm thay thế ký tự đặc biệt
        /// </summary>
        /// <param name="prvValue"></param>
        /// <returns></returns>
        public static string replaceChar(String prvValue)
        {
            string output = _getValueToString(prvValue);
            try
            {
                Dictionary<String, String> enCharSpecial = new Dictionary<String, String>{
                 { @"\", @"\\" },
                 { "\n", @"\n" },
                 { "'", @"\'" },
                 { "\"", @"\""" },
                 { "\r", @"\r" },
                 { "<", "&lt;" },
                 { ">", "&gt;" }

                };
                // The backslash entry must be applied before entries whose replacements add
                // backslashes, or those would be doubled; for example a'b becomes a\'b and a<b
                // becomes a&lt;b.
                foreach (KeyValuePair<String, String> keyValue in enCharSpecial)
                {
                    output = output.Replace(keyValue.Key.ToString(), keyValue.Value);
                }
            }
            catch (Exception ex)
            {

            }
            return output;
        }

        public static string NormalizeUnicode(string input)
        {
            if (string.IsNullOrEmpty(input))
                return input;

            // Sử dụng Normalization Form C (tổ hợp lại các ký tự)
            return input.Normalize(NormalizationForm.FormC);
        }
        public static bool HasCombiningChar(string input)
        {
            // Kiểm tra xem có ký tự dấu tổ hợp hay không
            foreach (char c in input)
            {
                // Only nonspacing marks count, so spacing and enclosing marks do not trigger
                // normalization.
                if (char.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark)
                    return true;
            }

            return false;
        }
    }
}
