/*
 * Gathers shared helpers: paths under the executable's folder (Application.StartupPath), a version
 * read from IXVILIA.Signatures.exe, error and success dialogs, protection of a config section, and
 * ampersand escaping around XML text. The VersionLog and Update path getters create their folder
 * when it is missing, so reading them has a side effect. These paths follow the executable's
 * folder, while AppConfig resolves its config file against the current working directory, and the
 * two differ when the process is started from elsewhere.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Configuration;
using System.Diagnostics;

namespace IXVILIA.UPDATE.Library
{
    public class Publib
    {
        public static String PathRootApplication
        {
            get
            {
                return Application.StartupPath;
            }
        }
        /// <summary>
        /// Lấy đường dẫn thư mục chứa version file
        /// </summary>
        public static String PathVersionLog
        {
            get
            {
                // Each read rebuilds the path and creates the folder if it is absent; the trailing
                // backslash lets callers append a file name directly.
                String PathVersionFolder = PathRootApplication + "\\VersionLog\\";

                //Kiểm tra nếu thư mục là không tồn tại thì tạo mới
                if (!System.IO.Directory.Exists(PathVersionFolder))
                    System.IO.Directory.CreateDirectory(PathVersionFolder);

                return PathVersionFolder;
            }
        }

        public static string _getVersion()
        {
            string strVer = "";
            Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            string filePath = _getPathRootApplication() + "\\IXVILIA.Signatures.exe";
            System.Diagnostics.FileVersionInfo file = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath);
            strVer = file.FileVersion;
            strVer = strVer.Substring(0,5);

            return strVer;
        }

        public static string _getPathUpdate() {
            // Like PathVersionLog, reading this creates the Update folder when it is missing.
            string pathVersionUpdate = _getPathRootApplication() + "\\Update\\";

            if (!System.IO.Directory.Exists(pathVersionUpdate))
            {
                System.IO.Directory.CreateDirectory(pathVersionUpdate);
            }

            return pathVersionUpdate;
        }

        /// <summary>
        /// Lấy đường dẫn root chứa ứng dụng
        /// </summary>
        /// <returns></returns>
        public static string _getPathRootApplication()
        {
            return Application.StartupPath;
        }

        /// <summary>
        /// Lấy đường dẫn đến file IXVILIA.Signatures.exe
        /// </summary>
        /// <returns></returns>
        public static string _getPathApplicationSocketServer()
        {
            // Path.Combine: under Mono a program started by a path with a backslash misses its .exe.config
            return Path.Combine(_getPathRootApplication(), "IXVILIA.Signatures.exe");
        }

        /// <summary>
        /// Lấy đường dẫn đến file IXVILIA-UPDATE
        /// </summary>
        /// <returns></returns>
        public static string _getPathApplicationUpdate()
        {
            return _getPathRootApplication() + "\\IXVILIA-UPDATE.exe";
        }

        public static void _ShowSuccess(string strMessage, string strCaption)
        {
            MessageBoxSucess oMsg = new MessageBoxSucess(strMessage, strCaption);
            oMsg.ShowDialog();
        }
        /// <summary>
        /// Hiển thị dialog lưu lỗi nút đồng ý
        /// </summary>
        /// <param name="strMessage">Nội dung của message</param>
        /// <param name="strCaption">Nội dung của caption</param>
        public static void _ShowError(String strMessage, String strCaption)
        {
            string exstartSql = "(System.Data.SqlClient.SqlException:";
            string exstartSystem = "(System.Exception:";
            string exend = "\r\n";
            String strMessageDisplay = strMessage.Trim();
            // A message that carries the "(System.Data.SqlClient.SqlException:" or
            // "(System.Exception:" marker shows only the text from the marker's colon to the next
            // line break, so "Save failed (System.Exception: Disk full\r\n at ..." displays "Disk
            // full". Any other message is shown as it is.
            if (strMessageDisplay.IndexOf(exstartSql) >= 0)
            {
                strMessageDisplay = strMessageDisplay.Substring(strMessageDisplay.IndexOf(exstartSql));
                // After the cut, the first colon is the marker's own. The length runs from just
                // past that colon through the \r of "\r\n", which Trim then removes; a message
                // with no line break after the marker shows the rest of the text.
                strMessageDisplay = strMessageDisplay.IndexOf(exend) < 0 ? strMessageDisplay.Substring(strMessageDisplay.IndexOf(":") + 1) : strMessageDisplay.Substring(strMessageDisplay.IndexOf(":") + 1, (strMessageDisplay.IndexOf(exend) - strMessageDisplay.IndexOf(":")));
                MessageBox.Show(strMessageDisplay.Trim(), strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (strMessageDisplay.IndexOf(exstartSystem) >= 0)
            {
                strMessageDisplay = strMessageDisplay.Substring(strMessageDisplay.IndexOf(exstartSystem));
                strMessageDisplay = strMessageDisplay.IndexOf(exend) < 0 ? strMessageDisplay.Substring(strMessageDisplay.IndexOf(":") + 1) : strMessageDisplay.Substring(strMessageDisplay.IndexOf(":") + 1, (strMessageDisplay.IndexOf(exend) - strMessageDisplay.IndexOf(":")));
                MessageBox.Show(strMessageDisplay.Trim(), strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
                MessageBox.Show(strMessage, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Encrypt the client section in the application config
        /// </summary>
        /// <returns></returns>
        public static bool _encryptAppSettings()
        {
            // Opens the config of IXVILIA.Signatures.exe (OpenExeConfiguration reads the matching
            // .exe.config), protects its system.serviceModel/client section with the provider
            // named DPAPIProtection if it is not protected yet, and saves. Returns true only when
            // this call applied the protection; a section that is already protected is still saved
            // and yields false, and any failure, such as a missing section or an unknown provider,
            // also yields false.
            try
            {
                bool blnSave = false;
                string groupsectionName = "system.serviceModel/client";
                string filename = _getPathApplicationSocketServer();
                string provider = "DPAPIProtection";

                // Open the configuration file and retrieve 
                // the client section.
                Configuration config =
                        ConfigurationManager.OpenExeConfiguration(filename);

                ConfigurationSection section = config.GetSection(groupsectionName);
                if (section.SectionInformation.IsProtected == false)
                {
                    // Protect the section.
                    section.SectionInformation.ProtectSection(provider);
                    blnSave = true;
                }

                // ForceSave makes the section be written out even when nothing in it changed.
                section.SectionInformation.ForceSave = true;
                config.Save(ConfigurationSaveMode.Modified);
                return blnSave;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Every ampersand is escaped as &amp;#x26; so text with bare ampersands can be loaded as
        /// XML; an existing entity such as &amp;lt; becomes &amp;#x26;lt; and reads back as the
        /// literal text &amp;lt;.
        /// </summary>
        public static string _replaceBadChar(string spString)
        {

            // in cac ky tu dac biet
            string returnValue = spString.Replace("&#x0;", "");
            returnValue = returnValue.Replace("&", "&#x26;");
            return returnValue;
        }
        /// <summary>
        /// Turns hex character references and doubled ampersand escapes back into plain characters.
        /// &amp;#x26; is decoded before the amp handling, so "&amp;#x26;amp;" becomes "&amp;amp;"
        /// and then "&amp;".
        /// </summary>
        public static string _replaceBadXML(string spString)
        {
            // ky la &
            string returnValue = spString.Replace("&#x3B;", ";");
            returnValue = returnValue.Replace("&#x26;", "&");
            // Replace makes one non-overlapping pass, so the two passes collapse up to three
            // repeats: "&amp;amp;amp;" becomes "&amp;amp;", then "&amp;", and the next line turns
            // that into "&".
            returnValue = returnValue.Replace("amp;amp;", "amp;");
            returnValue = returnValue.Replace("amp;amp;", "amp;");
            returnValue = returnValue.Replace("&amp;", "&");
            returnValue = returnValue.Replace("&amp;", "&");

            // ky tu "
            returnValue = returnValue.Replace("&#x22;", "\"");

            // ky tu '
            returnValue = returnValue.Replace("&#x27;", "'");

            // ky tu /
            returnValue = returnValue.Replace("&#x2F;", "/");

            // ky tu <
            returnValue = returnValue.Replace("&#x3C;", "<");

            // ky tu >
            returnValue = returnValue.Replace("&#x3E;", ">");

            // ky tu \
            returnValue = returnValue.Replace("&#x5C;", "\\");

            // ky tu -
            returnValue = returnValue.Replace("&#x2D;", "-");


            return returnValue;
        }
    }
}
