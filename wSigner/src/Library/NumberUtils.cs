/*
 * Lenient converters that read an object's ToString text as int, bool, decimal or float and return
 * 0 or false instead of throwing; decimal and float go through ConvertObject's two-culture
 * parsing.
 */
using System;

namespace wSigner.Library
{
    public static class NumberUtils
    {
        public static int _attemptConvertInt(object value)
        {
            try
            {
                decimal temp;
                // Parses with the current culture, then ToInt32 truncates toward zero ("12.9"
                // gives 12 in a dot culture); values outside int range throw OverflowException,
                // which is caught and turned into 0.
                if (value != null && Decimal.TryParse(value.ToString(), out temp))
                    return decimal.ToInt32(temp);
            }
            catch
            {

                return 0;
            }

            return 0;
        }

        public static bool _attemptConvertBool(object value)
        {
            try
            {
                if (value == null)
                    return false;
                bool strValue;
                // True only for "1" or a case-insensitive "true"; "0", "yes" or any unparsable
                // text gives false.
                return value.ToString() == "1" || bool.TryParse(value.ToString(), out strValue) && strValue;
            }
            catch
            {
                return false;
            }
        }

        public static decimal _attemptConvertDecimal(object value)
        {
            try
            {
                if (value != null) return ConvertObject._convertStringToDecimal(value.ToString());
                return Decimal.Zero;
            }
            catch (Exception)
            {
                return Decimal.Zero;
            }
        }

        public static float _attemptConvertFloat(object value)
        {
            try
            {
                if (value != null) return ConvertObject._convertStringToFloat(value.ToString());
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static float _roundFloat(float value, int decimals)
        {
            // Rounds through decimal so that midpoints go away from zero: 2.5 with 0 decimals
            // gives 3, where banker's rounding would give 2.
            return (float)Decimal.Round((decimal)value, decimals, MidpointRounding.AwayFromZero);
        }
    }
}
