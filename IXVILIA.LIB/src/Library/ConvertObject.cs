/*
 * Number conversions of IXVILIA.LIB (007's own copy; 004 and 006 hold _convertStringToFloat/
 * _convertStringToDecimal), plus the display formatters 007's and 005's callers use. It lives in
 * IXVILIA.LIB.Library, not in a namespace IXVILIA.LIB.Convert, so bare Convert.ToXxx keeps
 * meaning System.Convert.
 */
using System;
using System.Globalization;

namespace IXVILIA.LIB.Library
{
    public static class ConvertObject
    {
        public static NumberStyles _oNumberStyles = NumberStyles.Float;
        public static CultureInfo _oCurrentCultureUS = CultureInfo.CreateSpecificCulture("en-US");
        public static CultureInfo _oCurrentCultureFR = CultureInfo.CreateSpecificCulture("fr-FR");
        public static string _strNumberDecimalSeparator = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;

        public static float _convertStringToFloat(string _strInput)
        {
            if (_strInput.Length == 0)
                _strInput = "0";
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

        /// <summary>
        /// Văn hóa định dạng số theo tên ("" = bất biến: nhóm nghìn ",", thập phân ".")
        /// </summary>
        private static CultureInfo _getCulture(string _culture)
        {
            try { return CultureInfo.GetCultureInfo(_culture ?? ""); }
            catch { return CultureInfo.InvariantCulture; }
        }

        /// <summary>
        /// Định dạng số với đúng _digits chữ số thập phân (làm tròn), có phân cách nghìn: 1234.5 -> "1,234.50"
        /// </summary>
        public static string _convertDecimalToStringN(string _culture, decimal _value, int _digits)
        {
            if (_digits < 0) _digits = 0;
            return Math.Round(_value, _digits, MidpointRounding.AwayFromZero).ToString("N" + _digits, _getCulture(_culture));
        }

        /// <summary>
        /// Định dạng số hiển thị trên hóa đơn: làm tròn tới _digits chữ số, bỏ số 0 thừa ở phần thập phân: 1234.50 -> "1,234.5"
        /// </summary>
        public static string _convertDecimalDisplayInvoice(string _culture, decimal _value, int _digits)
        {
            if (_digits < 0) _digits = 0;
            string _format = "#,##0" + (_digits > 0 ? "." + new string('#', _digits) : "");
            return Math.Round(_value, _digits, MidpointRounding.AwayFromZero).ToString(_format, _getCulture(_culture));
        }

        /// <summary>
        /// Phiên bản "1.2.3.4" -> số để so sánh (mỗi phần 3 chữ số): 1002003004
        /// </summary>
        public static long _convertVersionToInt(string _version)
        {
            long _result = 0;
            string[] _parts = vString._getValueToString(_version).Split('.');
            for (int i = 0; i < 4; i++)
            {
                long _part = 0;
                if (i < _parts.Length) long.TryParse(_parts[i], out _part);
                _result = _result * 1000 + _part;
            }
            return _result;
        }
    }
}
