/*
 * Reads and writes appSettings entries of IXVILIA.HTKKBHXH.exe.config, resolved against the
 * process's current working directory rather than this program's folder, and opens it afresh as a
 * mapped exe configuration on every call. Reading turns any failure into an empty string, while
 * saving lets failures reach the caller.
 */
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;

namespace IXVILIA.UPDATE.Library
{
    public static class AppConfig
    {
        //Chỉ dùng cho winform
        public static string GetKeyAppSetting(string key)
        {
            try
            {
                string appStart = Directory.GetCurrentDirectory() + "\\IXVILIA.HTKKBHXH.exe.config";

                ExeConfigurationFileMap configMapFile = new ExeConfigurationFileMap();
                configMapFile.ExeConfigFilename = appStart;
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(configMapFile, ConfigurationUserLevel.None);

                // A missing key leaves Settings[key] null, so reading Value throws and the catch
                // returns an empty string; values that are found come back trimmed.
                return config.AppSettings.Settings[key].Value.Trim();
            }
            catch
            {
                return "";
            }
        }
        public static void SaveAppSetting(string name, string value)
        {
            string appStart = Directory.GetCurrentDirectory() + "\\IXVILIA.HTKKBHXH.exe.config";

            ExeConfigurationFileMap configMapFile = new ExeConfigurationFileMap();
            configMapFile.ExeConfigFilename = appStart;
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(configMapFile, ConfigurationUserLevel.None);

            // An absent name gives a null entry, so such a key is added instead.
            if (config.AppSettings.Settings[name] == null)
                config.AppSettings.Settings.Add(name, value);
            else
                config.AppSettings.Settings[name].Value = value;
            config.Save();
        }
    }
}
