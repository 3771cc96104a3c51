/*
 * Converts loosely typed values, such as grid cells, Excel cells or strings, to int, bool, decimal
 * and float, and returns 0 or false instead of throwing. Decimal parsing tries fixed en-US and
 * vi-VN cultures held in static fields rather than relying on the thread culture alone. The
 * rounding helpers round midpoints away from zero.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Threading;

namespace IXVILIA.LIB.Library
{
    public class NumberUtils
    {
        public static CultureInfo _oCurrentCultureUS = CultureInfo.CreateSpecificCulture("en-US");
        public static CultureInfo _oCurrentCultureFR = CultureInfo.CreateSpecificCulture("fr-FR");
        public static CultureInfo _oCurrentCultureVN = CultureInfo.CreateSpecificCulture("vi-VN");
        /// <summary>
        /// decimal.TryParse uses the thread culture, and Decimal.ToInt32 truncates toward zero, so
        /// under a dot-decimal culture "12.9" gives 12 and "-3.7" gives -3. Values outside the int
        /// range make ToInt32 throw, and the catch turns that into 0, as it does for null or text
        /// that will not parse.
        /// </summary>
        public static int _attemptConvertInt(object value)
        {
            try
            {
                decimal d;
                if (value != null && decimal.TryParse(value.ToString(), out d))
                {
                    return Decimal.ToInt32(d);
                }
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
                {
                    return false;
                }
                bool d;
                // Returns true only for exactly "1" or a case-insensitive "true"; "0", "yes",
                // "false" and everything else return false.
                if (value.ToString() == "1" || bool.TryParse(value.ToString(), out d) && d)
                {
                    return true;
                }
                else return false;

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
                if (value != null)
                {
                    try
                    {
                        decimal d = new decimal();

                        try
                        {
                            // en-US is tried first, and strings it rejects are retried with vi-VN,
                            // where '.' groups digits and ',' marks decimals, so "1.234,5" becomes
                            // 1234.5. en-US accepts group commas anywhere, so text with no dot whose
                            // commas do not group digits in threes, such as "1,5", takes the vi-VN
                            // value 1.5 rather than 15, while "1,234" stays 1234. Numeric inputs
                            // are converted directly, whatever the culture.
                            d = Convert.ToDecimal(value, NumberUtils._oCurrentCultureUS);
                            if (value is string _text && !_text.Contains(".") && !Regex.IsMatch(_text.Trim(), @"^-?\d{1,3}(,\d{3})*$")
                                && decimal.TryParse(_text, NumberStyles.Number, NumberUtils._oCurrentCultureVN, out decimal _dVN))
                                d = _dVN;
                        }
                        catch
                        {
                            try
                            {
                                d = Convert.ToDecimal(value, NumberUtils._oCurrentCultureVN);
                            }
                            catch
                            {
                                return 0;
                            }
                        }
                        return d;
                    }
                    catch
                    {
                        return 0;
                    }
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// hàm đếm số thập phân
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static int _getDecimalCount(decimal val)
        {
            // Rounds with growing precision until the value no longer changes: 1.250m gives 1 at 0
            // places, 1.2 at 1 and 1.25 at 2, which equals 1.250, so the result is 2 and trailing
            // zeros are not counted.
            int decimals = 0;
            while (Math.Round(val, decimals) != val)
                decimals++;
            return decimals;
        }
        
        public static decimal _attemptConvertDecimalFromExcel(object value)
        {
            try
            {
                if (value != null)
                {
                    try
                    {
                        decimal d = new decimal();
                        try
                        {
                            // The cached culture data is refreshed before the current culture's
                            // name is read.
                            Thread.CurrentThread.CurrentCulture.ClearCachedData();
                            System.Globalization.CultureInfo _cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
                            // Under a vi-VN thread culture the text is read with vi-VN separators,
                            // and under any other culture with en-US; a failure falls back to
                            // vi-VN and then to 0.
                            if (_cultureInfo.Name == "vi-VN")
                                d = Convert.ToDecimal(value, NumberUtils._oCurrentCultureVN);
                            else
                                d = Convert.ToDecimal(value, NumberUtils._oCurrentCultureUS);
                        }
                        catch
                        {
                            try
                            {
                                d = Convert.ToDecimal(value, NumberUtils._oCurrentCultureVN);
                            }
                            catch
                            {
                                return 0;
                            }
                        }
                        return d;
                    }
                    catch
                    {
                        return 0;
                    }
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }
        public static float _attemptConvertFloat(object value)
        {
            try
            {
                if (value != null)
                    return ConvertObject._convertStringToFloat(value.ToString());

                return 0;
            }
            catch { return 0; }

        }
        public static float _roundFloat(float value, int decimals)
        {
            // The float is widened to decimal so that rounding happens in decimal: 2.345f becomes
            // 2.345, which rounds away from zero to 2.35 at two places.
            return (float)Math.Round((decimal)value, decimals, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// hàm xử lý làm tròn
        /// </summary>
        /// <param name="d"></param>
        /// <param name="decimals"></param>
        /// <returns></returns>
        public static decimal Round(decimal d, int decimals)
        {
            // Negative decimals round to tens, hundreds and so on: -2 gives multpl 100, so 1234.5
            // becomes 12.345, then 12, then 1200.
            if (decimals >= 0)
                return Math.Round(d, decimals, MidpointRounding.AwayFromZero);

            decimal multpl = (decimal)Math.Pow(10, -decimals);
            return decimal.Round(d / multpl, 0, MidpointRounding.AwayFromZero) * multpl;
        }
    }
}
