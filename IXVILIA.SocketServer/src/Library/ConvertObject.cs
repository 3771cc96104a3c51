/*
 * This program's own copy of ConvertObject (the fullest copy is IXVILIA.UPDATE.Library.ConvertObject),
 * with the members it calls: the number parsing NumberUtils uses and _convertVersionToInt, which
 * _checkVersion uses to compare the running version with the server's.
 */
using System;

namespace IXVILIA.SocketServer.Library
{
    public static class ConvertObject
    {
        public static System.Globalization.NumberStyles _oNumberStyles = System.Globalization.NumberStyles.Float;
        public static System.Globalization.CultureInfo _oCurrentCultureUS = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
        public static System.Globalization.CultureInfo _oCurrentCultureFR = System.Globalization.CultureInfo.CreateSpecificCulture("fr-FR");

        // lấy dấu phân tách đồng hệ
        public static String _strNumberDecimalSeparator = System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;

        public static decimal _convertStringToDecimal(string _strInput)
        {
            if (_strInput == null || _strInput.Length == 0) _strInput = "0";

            decimal _convertResult = 0;

            if (!decimal.TryParse(_strInput, ConvertObject._oNumberStyles, ConvertObject._oCurrentCultureUS, out _convertResult))
                decimal.TryParse(_strInput, ConvertObject._oNumberStyles, ConvertObject._oCurrentCultureFR, out _convertResult);

            return _convertResult;
        }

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

        /// <summary>
        /// Đổi phiên bản dạng "a.b.c.d" sang số để so sánh: tối đa 4 phần, mỗi phần 0-9999
        /// </summary>
        public static long _convertVersionToInt(string _strVersion)
        {
            string[] _parts = vString._getValueToString(_strVersion).Split('.');
            long _result = 0;
            for (int i = 0; i < 4; i++)
            {
                int _part = 0;
                if (i < _parts.Length) int.TryParse(_parts[i], out _part);
                _result = _result * 10000 + _part;
            }
            return _result;
        }
    }
}
