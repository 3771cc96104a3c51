/*
 * Looks up localized strings by key from the assembly's resources, in the current thread's UI
 * culture, which setLanguageDefault sets to English or Vietnamese.
 */
using System;
using System.Text;
using System.Threading;

namespace IXVILIA.Signer.Lib
{
    public static class Translate
    {
        private static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("IXVILIA.Signer.Lib.i18n.Resources", System.Reflection.Assembly.GetExecutingAssembly());

        public static string _translate(string key)
        {
            try
            {
                // The culture is per thread, so setLanguageDefault only affects lookups made later
                // on the same thread.
                string value = resourceManager.GetString(key, Thread.CurrentThread.CurrentUICulture);
                // A missing key gives "[Title not found]" for "Title" instead of null.
                return (value ?? "[" + key + " not found]");
            }
            catch (Exception ex)
            {
                // Lookup failures return an error text instead of throwing.
                return "Error: " + ex.Message;
            }
        }

        public static void setLanguageDefault(string language)
        {
            // Any other value, including null, selects Vietnamese.
            if (language == "en")
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en");
            else
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("vi");
        }

    }
}
