/*
 * Builds paths under the folder the running executable started from, and creates the Update,
 * Update\Fix, VersionLog and Config folders the first time each is read, so callers always get an
 * existing directory path that ends in a backslash. VersionInfo reads the file version of
 * IXVILIA.Signatures.exe in that folder and cuts it to three parts. The message helpers show a
 * success dialog, or an exclamation box that pulls a short exception message out of longer error
 * text. The escaping helpers here and in vString rewrite ampersands, apostrophes and character
 * references so that text can pass through XmlDocument loading in Xml.cs and come back.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace IXVILIA.GETVERSION.Library
{
    public class Publib
    {
        /// <summary>
        /// Every other path in this class is built by appending to this value, so all of them
        /// follow the executable's folder and not the current working directory.
        /// </summary>
        public static string PathRootApplication
        {
            get { return Application.StartupPath; }


        }

        /// <summary>
        /// Reading this getter has a side effect: it creates the folder if it is missing, and any
        /// exception from CreateDirectory (for example, no write access) reaches the caller.
        /// </summary>
        public static string PathUpdate
        {
            get
            {
                string strPathupdate = PathRootApplication + "\\Update\\";
                if (!Directory.Exists(strPathupdate))
                {
                    Directory.CreateDirectory(strPathupdate);
                }
                return strPathupdate;
            }
        }

        /// <summary>
        /// CreateDirectory also creates missing parent folders, so reading only this property
        /// creates Update as well.
        /// </summary>
        public static string PathFixUpdate
        {
            get
            {
                string strPathupdate = PathRootApplication + "\\Update\\Fix\\";
                if (!Directory.Exists(strPathupdate))
                {
                    Directory.CreateDirectory(strPathupdate);
                }
                return strPathupdate;
            }
        }
        /// <summary>
        /// Only the path is built here; these executable getters never check that the file exists.
        /// </summary>
        public static string PathApplicationSignatures
        {
            get { return PathRootApplication + "\\IXVILIA.Signatures.exe"; }
        }
        public static string PathApplicationUpdate
        {
            // Path.Combine: under Mono a program started by a path with a backslash misses its .exe.config
            get { return Path.Combine(PathRootApplication, "IXVILIA-UPDATE.exe"); }
        }
        public static string PathApplicationUpdateHand
        {
            get { return PathRootApplication + "\\IXVILIA.SIGN.UPDATE.exe"; }
        }
        public static string PathVersionLog
        {
            get 
            {
                string strPathVersionLog = PathRootApplication + "\\VersionLog\\";
                if (!Directory.Exists(strPathVersionLog))
                {
                    Directory.CreateDirectory(strPathVersionLog);
                }
                return strPathVersionLog;
            }
        }
        public static string PathConfig
        {
            get
            {
                string strPathConfig = PathRootApplication + "\\Config\\";
                if (!Directory.Exists(strPathConfig))
                {
                    Directory.CreateDirectory(strPathConfig);
                }
                return strPathConfig;
            }
        }

        public static string VersionInfo
        {
            get
            {
                string _version = "";
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                string strFullPath = PathRootApplication + "\\IXVILIA.Signatures.exe";
                // GetVersionInfo throws FileNotFoundException if IXVILIA.Signatures.exe is not in
                // the startup folder.
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(strFullPath);
                _version = fileVersion.FileVersion;
                //Rev qui uoc theo version moi cua Phan mem cu
                string[] arrVesion = _version.Split(new char[1] { '.' });
                if (arrVesion != null && arrVesion.Length > 3)
                    _version = arrVesion[0] + "." + arrVesion[1] + "." + arrVesion[2];
                return _version;
            }
        }

        public static void _ShowSuccess(string strMessage, string strCaption)
        {
            // ShowDialog makes the caller wait until the success dialog is closed.
            MessageBoxSucess msgSuccess = new MessageBoxSucess(strMessage, strCaption);
            msgSuccess.ShowDialog();
        }

        /// <summary>
        /// The SQL marker is checked first. For either marker, the shown text runs from the first
        /// colon after the marker up to the next CRLF. Example: "(System.Exception: Disk full\r\n
        /// at ..." has its colon at index 17, so the substring is " Disk full\r", which Trim turns
        /// into "Disk full".
        /// </summary>
        public static void _ShowError(string strMessage, string strCaption)
        {
            string startStrSQL = "(System.Data.SqlClient.SqlException:";
            string startStrSystem = "(System.Exception:";
            string endMessage = "\r\n";
            string strMessageTemp = strMessage.Trim();
            if (strMessageTemp.IndexOf(startStrSQL) >= 0)
            {
                strMessageTemp = strMessageTemp.Substring(strMessageTemp.IndexOf(startStrSQL)); //Bat dau vi tri 
                strMessageTemp = strMessageTemp.IndexOf(endMessage) < 0 ? strMessageTemp.Substring(strMessageTemp.IndexOf(":") + 1) : strMessageTemp.Substring(strMessageTemp.IndexOf(":") + 1, strMessageTemp.IndexOf(endMessage) - strMessageTemp.IndexOf(":"));
                MessageBox.Show(strMessageTemp.Trim(), strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
                if (strMessageTemp.IndexOf(startStrSystem) >= 0)
                {
                    strMessageTemp = strMessageTemp.Substring(strMessageTemp.IndexOf(startStrSystem)); //Bat dau vi tri 
                    strMessageTemp = strMessageTemp.IndexOf(endMessage) < 0 ? strMessageTemp.Substring(strMessageTemp.IndexOf(":") + 1) : strMessageTemp.Substring(strMessageTemp.IndexOf(":") + 1, strMessageTemp.IndexOf(endMessage) - strMessageTemp.IndexOf(":"));
                    MessageBox.Show(strMessageTemp.Trim(), strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    // Text with neither marker is shown as passed in, without the trim applied
                    // above.
                    MessageBox.Show(strMessage, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
        }

        public static string _replaceBadChar(string spString)
        {
            // Every ampersand becomes &#x26;, including those in existing entities, so LoadXml
            // parses bare ampersands, and "&amp;" comes back from the parser as the literal text
            // "&amp;".
            string espString = spString.Replace("&#x0;", "");
            espString = espString.Replace("&", "&#x26;");
            return espString;
        }

        /// <summary>
        /// Runs the reverse of the escaping. &amp;#x26; is restored before the amp;amp; collapses,
        /// so "&amp;#x26;amp;" becomes "&amp;amp;" and then "&amp;". The repeated lines remove up
        /// to two extra levels of nested escaping.
        /// </summary>
        public static string _replaceBadXML(string spString)
        {
            string espString = spString.Replace("&#x3B;", ";");
            espString = espString.Replace("&#x26;", "&");
            espString = espString.Replace("amp;amp;", "amp;");
            espString = espString.Replace("amp;amp;", "amp;");
            espString = espString.Replace("&amp;", "&");
            espString = espString.Replace("&amp;", "&");
            espString = espString.Replace("&#x22;", "\"");
            espString = espString.Replace("&#x27;", "'");
            espString = espString.Replace("&#x2F;", "/");
            espString = espString.Replace("&#x3C;", "<");
            espString = espString.Replace("&#x3E;", ">");
            espString = espString.Replace("&#x5C;", "\\");
            espString = espString.Replace("&#x2D;", "-");
            return espString;
        }
    }
    /// <summary>
    /// Holds a file name and path pair; both fields default to empty strings. It has no
    /// parameterless constructor, so Activator.CreateInstance in _createListObject cannot build it.
    /// </summary>
    public class objVersionUpdateDetail
    {
        public string FileName
        {
            set { _strFileName = value; }
            get { return _strFileName; }
        }

        public string FilePath
        {
            set { _strFilePath = value; }
            get { return _strFilePath; }
        }
        public objVersionUpdateDetail(string sFileName, string sFilePath)
        {
            _strFileName = sFileName;
            _strFilePath = sFilePath;
        }
        //////Khai bao private
        private string _strFileName = string.Empty;
        private string _strFilePath = string.Empty;
    }
    public static class vString
    {
        /// <summary>
        /// Trims the text, then swaps characters one way only. If any apostrophe is present, every
        /// ' becomes ~; otherwise every ~ becomes '. Example: "O'Neil " becomes "O~Neil" and
        /// "O~Neil" becomes "O'Neil". Text that holds both characters only has its apostrophes
        /// converted. Null gives "", and a throwing ToString gives an empty string.
        /// </summary>
        public static string getValueToString(object input)
        {
            try
            {
                if (input == null)
                    return "";
                else
                {
                    string s = input.ToString();
                    if (s.Trim().Contains("'"))
                        return (s.Trim().Replace("'", "~"));
                    else
                        if (s.Trim().Contains("~"))
                            return (s.Trim().Replace("~", "'"));
                        else
                            return (s.Trim());
                }
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// The compiler picks this overload whenever the argument's static type is string, as in
        /// every call in Xml.cs, so that text is returned untrimmed and without the apostrophe
        /// swap.
        /// </summary>
        public static string getValueToString(string input)
        {
            try
            {
                if (input == null)
                    return "";
                else
                    return input;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Replaces every ' and &amp; with fixed marker strings, and _decryptSpecialChar below
        /// reverses this. A null argument throws inside the try and yields an empty string.
        /// </summary>
        public static string _encryptSpecialChar(object s)
        {
            try
            {
                s = s.ToString().Replace("'", "D3k6CcM66aE=");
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
                s = s.ToString().Replace("D3k6CcM66aE=", "'");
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
