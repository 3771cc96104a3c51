/*
 * Parses typed numbers whether they use a dot or a comma as the decimal mark. Each parser tries
 * the en-US culture first and falls back to fr-FR, and returns 0 when both fail or the input is
 * empty.
 */
using System;
using System.Globalization;

namespace wSigner.Library
{
    public static class ConvertObject
    {
        public static NumberStyles _oNumberStyles = NumberStyles.Float;
        public static CultureInfo _oCurrentCultureUS = CultureInfo.CreateSpecificCulture("en-US");
        public static CultureInfo _oCurrentCultureFR = CultureInfo.CreateSpecificCulture("fr-FR");
        public static String DateSeparator { get { return CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator; } }
        /// <summary>
        /// Read once when the class is first used, so later changes to the UI culture do not reach
        /// it, unlike DateSeparator, which is read on every access.
        /// </summary>
        public static string _strNumberDecimalSeparator = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;

        public static float _convertStringToFloat(string _strInput)
        {
            if (_strInput.Length == 0)
                _strInput = "0";
            // Both marks become the UI separator: with ".", "3,75" becomes "3.75" and parses under
            // en-US; with ",", it becomes "3,75" and parses under fr-FR.
            _strInput = _strInput.Replace(".", _strNumberDecimalSeparator);
            _strInput = _strInput.Replace(",", _strNumberDecimalSeparator);
            float temp = 0;
            if (!float.TryParse(_strInput, _oNumberStyles, _oCurrentCultureUS, out temp))
                float.TryParse(_strInput, _oNumberStyles, _oCurrentCultureFR, out temp);
            return temp;
        }

        public static decimal _convertStringToDecimal(string _strInput)
        {
            if (_strInput == null || _strInput.Length == 0)
                _strInput = "0";

            decimal temp = new Decimal();
            if (!decimal.TryParse(_strInput, _oNumberStyles, _oCurrentCultureUS, out temp))
                decimal.TryParse(_strInput, _oNumberStyles, _oCurrentCultureFR, out temp);
            return temp;
        }
    }
}
