/*
 * Lenient converters turn any object into an int, bool, decimal or float through its ToString
 * text, returning zero or false instead of throwing, plus helpers for rounding, random digit
 * strings and zero-padding a 10-digit id.
 */
using System;
using System.Linq;

namespace IXVILIA.SocketServer.Library
{
    public class NumberUtils
    {
        // lib dung de convert kieu du lieu long, int hay int?
        public static int AttemptConvertInt(object value)
        {
            try
            {
                // Parsing goes through decimal so fractional text is accepted; ToInt32 then
                // truncates toward zero, e.g. "12.7" gives 12 and "-3.9" gives -3.
                decimal i_val;
                if (value != null && decimal.TryParse(value.ToString(), out i_val))
                {
                    return decimal.ToInt32(i_val);
                }
            }
            catch
            {
                // Reached when ToInt32 overflows, e.g. "3000000000"; null or unparsable text falls
                // through to the final return instead.
                return default(int);
            }

            return default(int);
        }

        public static bool AttemptConvertBool(object value)
        {
            bool result = false;
            try
            {
                if (value == null)
                {
                    return false;
                }
                else
                {
                    // Only "1" or text that bool.TryParse reads as true, such as "True", counts;
                    // "0", "yes" and empty text give false.
                    if (value.ToString() == "1" || (bool.TryParse(value.ToString(), out result) && result))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return result;
            }


        }

        public static decimal AttemptConvertDecimal(object value)
        {
            try
            {
                if (value != null)
                    return ConvertObject._convertStringToDecimal(value.ToString());
                else return decimal.Zero;
            }
            catch { return decimal.Zero; }

        }

        public static float AttemptConvertFloat(object value)
        {
            try
            {
                if (value != null)
                    return ConvertObject._convertStringToFloat(value.ToString());
                else return 0;
            }
            catch { return default(float); }
        }

        public static float roundFloat(float value, int decimals)
        {
            // Rounding is done in decimal with midpoints away from zero, so 2.345f to 2 places
            // gives 2.35; NaN or infinity make the cast throw.
            return (float)Math.Round((decimal)value, decimals, MidpointRounding.AwayFromZero);
        }

        public static string RandomNumber(int length)
        {
            var random = new Random();
            // Each character is drawn independently from the ten digits, so leading zeros occur
            // and length 0 gives an empty string.
            return new string(Enumerable.Repeat("0123456789", length)
              .Select(s => s[random.Next(s.Length)]).ToArray());
        }

        /// <summary>
        /// Hàm lấy lên mã bảo hiểm xã hội có 10 số
        /// </summary>
        /// <param name="_strId"></param>
        /// <returns></returns>
        public static string _getIdMaSoBHXH(string _strId)
        {
            string _value = _strId;
            // Left-pads with zeros to 10 characters, e.g. "12345" becomes "0000012345"; input of
            // 10 or more characters is returned unchanged.
            int _lengthFor = 10 - _strId.Length;
            if (_lengthFor > 0)
            {
                for (int i = 0; i < _lengthFor; i++)
                {
                    _value = "0" + _value;
                }
            }
            return _value;
        }
    }
}
