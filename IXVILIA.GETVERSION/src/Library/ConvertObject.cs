// Copy of IXVILIA.UPDATE.Library.ConvertObject, used by NumberUtils.
using System;

namespace IXVILIA.GETVERSION.Library
{
    public static class ConvertObject
    {
        public static System.Globalization.NumberStyles _oNumberStyles = System.Globalization.NumberStyles.Float;
        public static System.Globalization.CultureInfo _oCurrentCultureUS = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
        public static System.Globalization.CultureInfo _oCurrentCultureFR = System.Globalization.CultureInfo.CreateSpecificCulture("fr-FR");

        // lấy dấu phân tách đồng hệ
        public static String _strNumberDecimalSeparator = System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;

        /// <summary>
        /// Null or empty text counts as zero. Float style allows no thousands separators, so "1,5"
        /// fails under US and is then read under French as 1.5, while "abc" fails both and gives 0.
        /// </summary>
        public static decimal _convertStringToDecimal(string _strInput)
        {
            if (_strInput == null || _strInput.Length == 0) _strInput = "0";

            decimal _convertResult = 0;

            if (!decimal.TryParse(_strInput, ConvertObject._oNumberStyles, ConvertObject._oCurrentCultureUS, out _convertResult))
                decimal.TryParse(_strInput, ConvertObject._oNumberStyles, ConvertObject._oCurrentCultureFR, out _convertResult);

            return _convertResult;
        }
        /// <summary>
        /// Dots and commas are first rewritten to the UI culture's decimal mark, captured at
        /// startup, and then parsed US first and French second. With a comma mark, "2.5" becomes
        /// "2,5", fails under US and reads as 2.5 under French; with a dot mark, "2,5" becomes
        /// "2.5" and US reads it directly.
        /// </summary>
        public static float _convertStringToFloat(string _strInput)
        {
            if (_strInput.Length == 0) _strInput = "0";

            _strInput = _strInput.Replace(".", ConvertObject._strNumberDecimalSeparator);
            _strInput = _strInput.Replace(",", ConvertObject._strNumberDecimalSeparator);

            float _convertResult = 0;
            if (!float.TryParse(_strInput, ConvertObject._oNumberStyles, ConvertObject._oCurrentCultureUS, out _convertResult))
                float.TryParse(_strInput, ConvertObject._oNumberStyles, ConvertObject._oCurrentCultureFR, out _convertResult);

            return _convertResult;
        }
    }
}
