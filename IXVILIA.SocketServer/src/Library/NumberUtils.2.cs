/*
 * Converts loosely typed values into ints, bools, decimals and floats, returning 0 or false
 * instead of throwing. It also rounds floats, builds random digit strings and left-pads
 * identifiers with zeros to ten characters.
 */
using System;
using System.Linq;

namespace IXVILIA.SocketServer.Library
{
    public class NumberUtils
    {
        public static int AttemptConvertInt(object value)
        {
            try
            {
                decimal intValue;
                // The text is parsed as a decimal first, so fractional input is accepted, and
                // decimal.ToInt32 then truncates toward zero: "3.7" gives 3 and "-3.7" gives -3. A
                // value outside the int range makes ToInt32 throw OverflowException, which the
                // catch turns into 0.
                if (value != null && decimal.TryParse(value.ToString(), out intValue))
                {
                    return decimal.ToInt32(intValue);
                }
            }
            catch
            {
                return 0;
            }

            return 0;
        }
        public static bool AttemptConvertBool(object value)
        {
            try
            {
                if (value == null)
                {
                    return false;
                }

                bool boolValue;

                // "1" counts as true. Otherwise bool.TryParse accepts "true" or "false" in any
                // letter case, and all other text gives false.
                if (value.ToString() == "1")
                    return true;
                return (bool.TryParse(value.ToString(), out boolValue) && boolValue);
            }
            catch
            {
                return false;
            }
        }

        public static decimal AttemptConvertDecimal(object value)
        {
            try
            {
                if (value != null)
                    return ConvertObject._convertStringToDecimal(value.ToString());
                return 0;
            }
            catch { return 0; }
        }

        public static float AttemptConvertFloat(object value)
        {
            try
            {
                if (value != null)
                    return ConvertObject._convertStringToFloat(value.ToString());
                return 0;
            }
            catch { return 0; }
        }

        public static float roundFloat(float value, int decimals)
        {
            // Rounding goes through decimal with AwayFromZero, so 2.5f at 0 decimals gives 3
            // rather than the banker's 2. NaN, infinity or a float outside the decimal range makes
            // the cast throw.
            return (float)Math.Round((decimal)value, decimals, System.MidpointRounding.AwayFromZero);
        }

        public static string RandomNumber(int length)
        {
            const string chars = "0123456789";
            var random = new Random();
            // Each of the length characters is drawn on its own from the ten digits. A length of 0
            // gives an empty string.
            return new string(Enumerable.Repeat(chars, length)
              .Select(s => s[random.Next(s.Length)]).ToArray());
        }

        /// <summary>
        /// Thêm số 0 để đủ 10 số (0000028381)
        /// </summary>
        /// <param name="_strId"></param>
        /// <returns></returns>
        public static string _getIdMaSoBHXH(string _strId)
        {
            string _value = _strId;
            // ketQua is the number of zeros still missing: "28381" has length 5, so 5 zeros are
            // prepended to give "0000028381". Strings of 10 or more characters come back
            // unchanged, and a null argument throws at .Length.
            int ketQua = (10 - _strId.Length);
            if (ketQua > 0)
            {
                for (int i = 0; i < ketQua; i++)
                {
                    _value = "0" + _value;
                }
            }
            return _value;
        }
    }
}
