/*
 * Static helpers holding no fields: the path properties recompute their folder under the
 * application start-up directory on every read and create it if it is missing. VersionCurrentFull
 * builds on PathApplicationSocketServer, and Files uses PathDataFilesTempt for its temp folders.
 * The rest are standalone routines: a socket reader that drains a connection byte by byte, a
 * warning box that trims exception text, and string converters that escape or unescape XML text
 * and pull identifiers or a name out of a certificate subject string.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net.Security;
using System.Xml.Xsl;
using System.Windows.Forms;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace IXVILIA.SocketServer.Library
{
    public static class Publib
    {
        #region Fomat value
        /// <summary>
        /// Đường dẫn ứng dụng chủ
        /// </summary>
        public static string PathRootApplication
        {
            // StartupPath carries no trailing separator, which is why every path below adds a
            // leading backslash; logs, config, temp data and admin files all move with the
            // executable's folder.
            get { return Application.StartupPath; }
        }
        /// <summary>
        /// Đường dẫn file exe của socketserver
        /// </summary>
        public static string PathApplicationSocketServer
        {
            get
            {
                // VersionCurrentFull reads its file version from this path, so the exe must sit
                // next to the application for that property to work.
                return PathRootApplication + "\\IXVILIA.Signatures.exe";
            }
        }
        /// <summary>
        /// Lưu Logs
        /// </summary>
        public static string PathLogs
        {
            get
            {
                // Each read hits the disk and creates the folder when absent, so callers can write
                // straight into the result; the trailing backslash lets them append a file name
                // directly.
                string strReceiveFile = PathRootApplication + "\\Logs\\";
                //Kiểm trả nếu thu mục Logs chưa tồn tại thì tạo mới
                if (Directory.Exists(strReceiveFile) == false) Directory.CreateDirectory(strReceiveFile);
                return strReceiveFile;
            }
        }

        public static string PathLogInputs
        {
            get
            {
                // Same Logs folder as PathLogs and PathLogOutputs, so input and output logs end up
                // in one directory.
                string strReceiveFile = PathRootApplication + "\\Logs\\";
                //Kiểm trả nếu thu mục Logs chưa tồn tại thì tạo mới
                if (Directory.Exists(strReceiveFile) == false) Directory.CreateDirectory(strReceiveFile);
                return strReceiveFile;
            }
        }

        public static string PathLogOutputs
        {
            get
            {
                string strReceiveFile = PathRootApplication + "\\Logs\\";
                //Kiểm trả nếu thu mục Logs chưa tồn tại thì tạo mới
                if (Directory.Exists(strReceiveFile) == false) Directory.CreateDirectory(strReceiveFile);
                return strReceiveFile;
            }
        }

        /// <summary>
        /// Đường dẫn thư mục config
        /// </summary>
        public static string PathConfig
        {
            get
            {
                string _pathConfig = PathRootApplication + "\\Config\\";
                //Kiểm trả nếu thu mục chưa tồn tại thì tạo mới
                if (Directory.Exists(_pathConfig) == false) Directory.CreateDirectory(_pathConfig);
                return _pathConfig;
            }
        }

        /// <summary>
        /// Đường dẫn lưu file tạm khi tạo xml ký
        /// </summary>
        public static string PathDataFilesTempt
        {
            get
            {
                // Files._getPathTemptLogs appends a "dd-MM-yyyy" day folder to this value without
                // a separator and Files._deleteFileTempt scans its subfolders, so the trailing
                // backslash here must stay.
                string _pathDataFilesTemp = PathRootApplication + "\\DataFiles\\Tempt\\";
                //Kiểm trả nếu thu mục chưa tồn tại thì tạo mới
                if (Directory.Exists(_pathDataFilesTemp) == false) Directory.CreateDirectory(_pathDataFilesTemp);
                return _pathDataFilesTemp;
            }
        }
        /// <summary>
        /// Đường dẫn Addmin
        /// </summary>
        public static string PathFileAdmin
        {
            get
            {
                string _pathFileAdmin = PathRootApplication + "\\Admin\\";
                //Kiểm trả nếu thu mục chưa tồn tại thì tạo mới
                if (Directory.Exists(_pathFileAdmin) == false) Directory.CreateDirectory(_pathFileAdmin);
                return _pathFileAdmin;
            }
        }

        /// <summary>
        /// Đường dẫn lưu log khi cập nhật phiên bản từ server
        /// </summary>
        public static string PathVersionLog
        {
            get
            {
                string _pathVersionLog = PathRootApplication + "\\VersionLog\\";
                //Kiểm trả nếu thu mục chưa tồn tại thì tạo mới
                if (Directory.Exists(_pathVersionLog) == false) Directory.CreateDirectory(_pathVersionLog);
                return _pathVersionLog;
            }
        }
        /// <summary>
        /// Đường dẫn file exe của lấy phiên bản
        /// </summary>
        public static string PathApplicationGetVersion
        {
            get
            {
                // Path.Combine: under Mono a program started by a path with a backslash misses its .exe.config
                return Path.Combine(PathRootApplication, "IXVILIA-GETVERSION.exe");
            }
        }

        /// <summary>
        /// Lấy ra phiên bản đang sử dụng trong source code
        /// </summary>
        public static string VersionCurrentFull
        {
            get
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();
                // The version comes from the file version resource of the exe at
                // PathApplicationSocketServer; GetVersionInfo throws FileNotFoundException when
                // that file is absent.
                FileVersionInfo _myVersion = FileVersionInfo.GetVersionInfo(PathApplicationSocketServer);
                return _myVersion.FileVersion;
            }
        }
        #endregion
        #region literal

        /// <summary>
        /// Method nhận giữ liệu gửi về từ Signer UI 
        /// </summary>
        /// <param name="socket"></param>
        /// <returns></returns>
        public static byte[] _receiveAll(Socket socket)
        {
            // Bytes are collected until Receive returns 0, which happens only once the peer shuts
            // down sending or closes; no length prefix or terminator is read, so the sender must
            // end each message that way.
            List<byte> data = new List<byte>();
            while (true)
            {
                byte[] oneByteBuf = new byte[1];
                // Receive blocks while the connection is open and idle, and a socket error throws,
                // discarding the bytes gathered so far.
                int receivedLength = socket.Receive(oneByteBuf, oneByteBuf.Length,
                        SocketFlags.None);
                if (receivedLength.Equals(1))
                {
                    data.Add(oneByteBuf[0]);
                }
                else break;
            }

            return data.ToArray();
        }

        public static void _showError(String strMessage, String strCaption)
        {
            // The SQL marker is tested before the generic one, so a message containing both shows
            // the SQL part.
            String strSqlExceptionStart = "(System.Data.SqlClient.SqlException:";
            String strExceptionStart = "(System.Exception:";
            String strEnd = "\r\n";
            String strTemp = strMessage.Trim();

            //Sql Exception
            if (strTemp.IndexOf(strSqlExceptionStart) >= 0)
            {
                strTemp = strTemp.Substring(strTemp.IndexOf(strSqlExceptionStart));
                // Keeps the text from just after the marker's own colon up to the first line
                // break. For "x (System.Exception: Bad value\r\n at Y" the cut starts at index 18
                // with length 11, giving " Bad value\r", which Trim reduces to "Bad value".
                strTemp = strTemp.IndexOf(strEnd) < 0 ? strTemp.Substring(strTemp.IndexOf(":") + 1) : strTemp.Substring(strTemp.IndexOf(":") + 1, strTemp.IndexOf(strEnd) - strTemp.IndexOf(":"));
                MessageBox.Show(strTemp.Trim(), strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
                if (strTemp.IndexOf(strExceptionStart) >= 0)
                {
                    strTemp = strTemp.Substring(strTemp.IndexOf(strExceptionStart));
                    strTemp = strTemp.IndexOf(strEnd) < 0 ? strTemp.Substring(strTemp.IndexOf(":") + 1) : strTemp.Substring(strTemp.IndexOf(":") + 1, strTemp.IndexOf(strEnd) - strTemp.IndexOf(":"));
                    MessageBox.Show(strTemp.Trim(), strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                    MessageBox.Show(strMessage, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Hàm thay thế những ký tự không hoa klieejt trong xml
        /// </summary>
        /// <param name="spString"></param>
        /// <returns></returns>
        public static string _replaceBadChar(String spString)
        {
            // Order matters: "&amp;#x26;" is first collapsed to "&", then every "&" is written as
            // "&#x26;", so "A &amp;#x26; B" becomes "A &#x26; B".
            String strValue = spString.Replace("&amp;#x26;", "&");
            strValue = strValue.Replace("&#x0;", "");
            strValue = strValue.Replace("&", "&#x26;");
                        
            return strValue;
        }

        /// <summary>
        /// Hàm thay thế ký tự to mã HTML
        /// </summary>
        /// <param name="spString"></param>
        /// <returns></returns>
        public static string _replaceBadXML(String spString)
        {
            String strValue = spString.Replace("&#x3B;", ";");
            // Ampersand forms are restored before "&gt;" and "&lt;" are handled, so "&amp;lt;"
            // first becomes "&lt;" and then "<".
            strValue = strValue.Replace("&#x26;", "&");
            strValue = strValue.Replace("&amp;", "&");
            strValue = strValue.Replace("&#x22;", "\"");
            strValue = strValue.Replace("&#x27;", "'");
            strValue = strValue.Replace("&#x2F;", "/");
            strValue = strValue.Replace("&#x3C;", "<");
            strValue = strValue.Replace("&#x3E;", ">");
            strValue = strValue.Replace("&#x5C;", "\\");
            strValue = strValue.Replace("&#x2D;", "-");            
            strValue = strValue.Replace("&gt;", ">");
            strValue = strValue.Replace("&lt;", "<");            
            return strValue;
        }
        /// <summary>
        /// Hàm lấy lên thông tin trên chứng thư số
        /// </summary>
        /// <param name="_strSubject"></param>
        /// <param name="typeInfo"></param>
        /// <returns></returns>
        public static string thong_tin_chung_thu(string _strSubject, string typeInfo)
        {
            try
            {
                string _value = "";
                switch (typeInfo)
                {
                    case "MST":
                        // Labels are tried in turn and the first one present wins; a split length
                        // of 1 means the label was not found. "SQĐ:" is tried before "QĐ:" because
                        // the latter also occurs inside it.
                        string[] _arrMST = Regex.Split(_strSubject, "MST:");
                        if (_arrMST == null || _arrMST.Length == 1) _arrMST = Regex.Split(_strSubject, "MNS:");
                        if (_arrMST == null || _arrMST.Length == 1) _arrMST = Regex.Split(_strSubject, "CMT:");
                        if (_arrMST == null || _arrMST.Length == 1) _arrMST = Regex.Split(_strSubject, "CMND:");
                        if (_arrMST == null || _arrMST.Length == 1) _arrMST = Regex.Split(_strSubject, "SQĐ:");
                        if (_arrMST == null || _arrMST.Length == 1) _arrMST = Regex.Split(_strSubject, "QĐ:");
                        if (_arrMST == null || _arrMST.Length == 1) _arrMST = Regex.Split(_strSubject, "MDV:");
                        if (_arrMST == null || _arrMST.Length == 1) _arrMST = Regex.Split(_strSubject, "CCCD:");
                        if (_arrMST == null || _arrMST.Length == 1) _arrMST = Regex.Split(_strSubject, "HC:");
                        if (_arrMST == null || _arrMST.Length == 1) _arrMST = Regex.Split(_strSubject, "CC:");
                        if (_arrMST == null || _arrMST.Length == 1) _arrMST = Regex.Split(_strSubject, "BHXH:");
                        if (_arrMST != null && _arrMST.Length > 1)
                        {
                            // Only the text after the first occurrence is used, and its first
                            // space-delimited token is cleaned. For "O=MST:123.456, L=X" the token
                            // is "123.456," and the result is "123456".
                            string _strNumber = _arrMST[1].Trim();
                            string[] _strTemp = Regex.Split(_strNumber, " ");
                            if (_strTemp != null && _strTemp.Length > 0)
                            {
                                _value = _strTemp[0].Trim();
                                _value = _value.Replace(".", "");
                                _value = _value.Replace(",", "");
                                _value = _value.Replace(";", "");
                                _value = _value.Replace(" ", "");
                            }
                            else _value = "";
                        }
                        else _value = "";

                        break;

                    case "CMND":
                        // This case searches only the personal-ID labels, so a subject carrying
                        // just a tax-code label yields "".
                        string[] _arrCMND = Regex.Split(_strSubject, "CMND:");
                        if (_arrCMND == null || _arrCMND.Length == 1) _arrCMND = Regex.Split(_strSubject, "CCCD:");
                        if (_arrCMND == null || _arrCMND.Length == 1) _arrCMND = Regex.Split(_strSubject, "HC:");
                        if (_arrCMND == null || _arrCMND.Length == 1) _arrCMND = Regex.Split(_strSubject, "CC:");
                        if (_arrCMND == null || _arrCMND.Length == 1) _arrCMND = Regex.Split(_strSubject, "BHXH:");

                        if (_arrCMND != null && _arrCMND.Length > 1)
                        {
                            string _strNumber = _arrCMND[1].Trim();
                            string[] _strTemp = Regex.Split(_strNumber, " ");
                            if (_strTemp != null && _strTemp.Length > 0)
                            {
                                _value = _strTemp[0].Trim();
                                _value = _value.Replace(".", "");
                                _value = _value.Replace(",", "");
                                _value = _value.Replace(";", "");
                                _value = _value.Replace(" ", "");
                            }
                            else _value = "";
                        }
                        else _value = "";

                        break;

                    case "FRIENDLY_NAME":
                        // Greedy non-"=" characters followed by a required "=" make the capture
                        // run up to the next attribute's key. For "CN=Cong ty A, O=Org" the group
                        // is "Cong ty A, O".
                        string pattern = "CN=([^=]+)(?==)";
                        string _valueNote = "";
                        Match match = Regex.Match(_strSubject, pattern);
                        if (match.Success)
                        {
                            if (match.Groups.Count > 1)
                            {
                                _valueNote = match.Groups[1].Value.Trim();
                                // Cutting at the last comma drops the trailing key, leaving "Cong
                                // ty A". A comma inside the name survives: "CN=A, B, O=X" gives
                                // "A, B".
                                int i = _valueNote.LastIndexOf(',');
                                if (i == -1)
                                {
                                    // With no comma the whole capture is kept, and when no "="
                                    // follows CN= the match fails and "" is returned.
                                    _value = _valueNote;
                                }
                                else
                                    _value = _valueNote.Substring(0, i).Trim();
                            }
                        }
                        break;
                }

                // A typeInfo other than the three cases returns "", and any exception during
                // parsing also returns "".
                return _value;
            }
            catch
            {
                return "";

            }
        }

        /// <summary>
        /// hàm replace kí tự xml
        /// </summary>
        /// <param name="prvValue"></param>
        /// <returns></returns>
        public static string replaceChar(string prvValue)
        {
            string lstrValue = vString._getValueToString(prvValue);
            try
            {
                // The backslash entry is listed first so the backslashes added by the later
                // entries are not doubled again. For example, "a'b" becomes "a\'b" and "<" becomes
                // "&lt;".
                Dictionary<string, string> dicMark = new Dictionary<string, string>{
                    { "\\",   "\\\\" },
                    { "\n",    "\\n" },
                    { "'",   "\\'" },
                    { "\"",   "\\\"" },
                    { "\r",    "\\r" },
                    { "<", "&lt;" },
                    { ">", "&gt;" }
                };

                foreach (KeyValuePair<string, string> _item in dicMark)
                {
                    lstrValue = lstrValue.Replace(_item.Key, _item.Value);
                }
            }
            catch { }

            return lstrValue;
        }
        #endregion
    }
}
