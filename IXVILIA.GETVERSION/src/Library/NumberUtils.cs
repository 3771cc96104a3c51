// Copy of IXVILIA.UPDATE.Library.NumberUtils, used by Xml._createListObject.
namespace IXVILIA.GETVERSION.Library
{
    public static class NumberUtils
    {
        public static int AttemptConvertInt(object value)
        {
            try
            {
                decimal _value;

                if (value != null && decimal.TryParse(value.ToString(), out _value))
                {
                    // decimal.ToInt32 truncates toward zero, so text the current culture reads as
                    // 7.9 gives 7 and -7.9 gives -7; values beyond the Int32 range throw
                    // OverflowException, which the catch turns into 0.
                    return decimal.ToInt32(_value);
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
                else
                {
                    bool _value;
                    // Only the exact text "1" or "true" in any letter case gives true, so "0",
                    // "yes" and "" all give false.
                    return (value.ToString() == "1" || (bool.TryParse(value.ToString(), out _value) && _value));
                }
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
                return decimal.Zero;
            }
            catch
            {
                return decimal.Zero;
            }
        }
        public static float AttemptConvertFloat(object value)
        {
            try
            {
                if (value != null)
                    return ConvertObject._convertStringToFloat(value.ToString());
                return 0;
            }
            catch
            {
                return 0;
            }
        }
    }
}
