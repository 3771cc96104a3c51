/*
 * vExtensions: the conversion helpers as extension methods on any value (value._getValueToString()
 * and so on), handing on to vString, NumberUtils and vDateTime.
 */
using System;

namespace IXVILIA.LIB.Library
{
    public static class vExtensions
    {
        public static string _getValueToString(this object input) { return vString._getValueToString(input); }
        public static int _attemptConvertInt(this object input) { return NumberUtils._attemptConvertInt(input); }
        public static decimal _attemptConvertDecimal(this object input) { return NumberUtils._attemptConvertDecimal(input); }
        public static bool _attemptConvertBool(this object input) { return NumberUtils._attemptConvertBool(input); }
        public static DateTime _convertToDataTime(this string input) { return vDateTime._convertToDataTime(input); }
    }
}
