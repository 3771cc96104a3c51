/*
 * Reads and writes appSettings entries in the site's root Web.config through
 * WebConfigurationManager. A save writes the file to disk and then refreshes the cached
 * appSettings section, so a later ConfigurationManager.AppSettings read sees the new value.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Web.Configuration;

namespace IXVILIA.Signer.Lib
{
    public static class AppConfig
    {
        //Script for WebConfigurationManager, don't use with ConfigurationManager.AppSettings["XXX"]
        public static void SaveAppSetting(string name, string value)
        {
            System.Configuration.Configuration rootWebConfig1 = System.Web.Hosting.HostingEnvironment.IsHosted ? System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration("~") : ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Settings[name] gives null for an unknown key, so such a key is added instead.
            if (rootWebConfig1.AppSettings.Settings[name] == null)
                rootWebConfig1.AppSettings.Settings.Add(name, value);
            else
                rootWebConfig1.AppSettings.Settings[name].Value = value;
            rootWebConfig1.Save();
            ConfigurationManager.RefreshSection("appSettings");
        }

        public static string GetKeyAppSetting(string key)
        {
            System.Configuration.Configuration rootWebConfig1 = System.Web.Hosting.HostingEnvironment.IsHosted ? System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration("~") : ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            System.Configuration.AppSettingsSection appSettings = (System.Configuration.AppSettingsSection)rootWebConfig1.GetSection("appSettings");
            string _value = "";
            if (appSettings != null)
            {
                KeyValueConfigurationElement element = appSettings.Settings[key];
                // A missing key or a missing section both yield an empty string, so callers cannot
                // tell them apart from a key whose value is empty.
                _value = element != null ? element.Value : "";
            }
            else
            {
                _value = "";
            }


            return _value;
        }
    }
}
