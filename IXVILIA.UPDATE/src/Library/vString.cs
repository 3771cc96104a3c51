/*
 * String helpers: a null-safe conversion that trims and swaps apostrophes and tildes, a null-safe
 * string passthrough, and a pair of methods that replace apostrophes and ampersands with fixed
 * marker strings and back. Xml.CreateListObject applies the decoding step to incoming XML text
 * before parsing it.
 */
using System;

namespace IXVILIA.UPDATE.Library
{
    /// <summary>
    /// Manager string
    /// </summary>
    public static class vString
    {
        /// <summary>
        /// Convert Object to String and Return to String, null= Empty
        /// </summary>
        /// <param name="input"></param>
        /// <returns>Return string, when input null is Empty string</returns>
        public static string getValueToString(object input)
        {
            try
            {
                if (input == null)
                {
                    return "";
                }
                else
                {
                    String _returnString = input.ToString();

                    // Only one swap runs per call. If any apostrophe is present, all apostrophes
                    // become tildes and existing tildes stay, so "it's ~ok" gives "it~s ~ok";
                    // otherwise tildes become apostrophes. Every non-null result is trimmed.
                    if (_returnString.Trim().Contains("\'")) 
                        return _returnString.Trim().Replace("\'","~");

                    if (_returnString.Trim().Contains("~"))
                        return _returnString.Trim().Replace("~", "\'");

                    return _returnString.Trim();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Convert String to String , null = ""
        /// </summary>
        /// <param name="input"></param>
        /// <returns>Return string, when input null is Empty string</returns>
        public static string getValueToString(string input)
        {
            // Arguments typed as string bind to this overload, not the object one, so they come
            // back untrimmed and with no apostrophe or tilde swap; every call in Xml binds here.
            try
            {
                if (input == null)
                {
                    return "";
                }
                else
                {
                    return input;
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string _encryptSpecialChar(object s)
        {
            try
            {
                // Each Replace covers every occurrence. Decoding reverses the change exactly
                // unless the source already held a marker string, which decoding would then also
                // turn into a character. A null argument throws in ToString, and the catch returns
                // an empty string.
                s = s.ToString().Replace("\'", "D3k6CcM66aE=");
                s = s.ToString().Replace("&", "+YtkK0maIk4=");
                
                return s.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string _decryptSpecialChar(object s)
        {
            try
            {
                // Markers are restored in the same order they were applied; a null argument gives
                // an empty string.
                s = s.ToString().Replace("D3k6CcM66aE=", "\'");
                s = s.ToString().Replace("+YtkK0maIk4=", "&");

                return s.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
