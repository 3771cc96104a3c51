using System;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;

namespace IXVILIA.SocketServer.Library
{
    public static class Publib
    {
        #region đường dẫn lưu trữ folder
        /// <summary>
        /// Đường dẫn phần mềm
        /// </summary>
        public static string PathRootApplication
        {
            get
            {
                return Application.StartupPath.ToString();
            }
        }

        /// <summary>
        /// Đường dẫn phần mềm kiểm tra
        /// </summary>
        public static string PathApplicationSocketServer
        {
            get { return PathRootApplication + "\\IXVILIA.Signatures.exe"; }
        }

        public static string PathLogs
        {
            get
            {
                string _path = PathRootApplication + "\\Logs\\";
                if (!Directory.Exists(_path))
                    Directory.CreateDirectory(_path);
                return _path;
            }
        }
        /// <summary>
        /// Đường dẫn thư mục Logs
        /// </summary>
        public static string PathLogInputs
        {
            get
            {
                string _path = PathRootApplication + "\\Logs\\Input\\";
                if (!Directory.Exists(_path))
                    Directory.CreateDirectory(_path);
                return _path;
            }
        }
        /// <summary>
        /// Đường dẫn thư mục Logs
        /// </summary>
        public static string PathLogOutputs
        {
            get
            {
                string _path = PathRootApplication + "\\Logs\\Output\\";
                if (!Directory.Exists(_path))
                    Directory.CreateDirectory(_path);
                return _path;
            }
        }
        /// <summary>
        /// Đường dẫn thư mục Config
        /// </summary>
        public static string PathConfig
        {
            get
            {
                string _path = PathRootApplication + "\\Config\\";
                if (!Directory.Exists(_path))
                    Directory.CreateDirectory(_path);
                return _path;
            }
        }

        /// <summary>
        /// Đường dẫn thư mục file tạm
        /// </summary>
        public static string PathDataFilesTempt
        {
            get
            {
                string _path = PathRootApplication + "\\DataFiles\\Tempt\\";
                if (!Directory.Exists(_path))
                    Directory.CreateDirectory(_path);
                return _path;
            }
        }
        /// <summary>
        /// Đường dẫn thư mục admin
        /// </summary>
        public static string PathFileAdmin
        {
            get
            {
                string _path = PathRootApplication + "\\Admin\\";
                if (!Directory.Exists(_path))
                    Directory.CreateDirectory(_path);
                return _path;
            }
        }
        /// <summary>
        /// Đường dẫn File lịch sử version
        /// </summary>
        public static string PathVersionLog
        {
            get
            {
                string _path = PathRootApplication + "\\VersionLog\\";
                if (!Directory.Exists(_path))
                    Directory.CreateDirectory(_path);
                return _path;
            }
        }     
        #endregion

    

        /// <summary>
        /// Đường dẫn phần mềm kiểm tra phiên bản update
        /// </summary>
        public static string PathApplicationGetVersion
        {
            get { return PathRootApplication + "\\IXVILIA-GETVERSION.exe"; }
        }
        /// <summary>
        /// Hàm trả vè phiên bản cuoi cùng ví dụ: 1.0.1.6
        /// </summary>
        public static string VersionCurrentFull
        {
            get
            {
                System.Reflection.Assembly codeBase = System.Reflection.Assembly.GetExecutingAssembly();
                System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(Publib.PathApplicationSocketServer);
                return fvi.FileVersion;
            }
        }
        /// <summary>
        /// Hàm machenic Transmission read data socket client
        /// </summary>
        /// <param name="socket"></param>
        /// <returns></returns>
        public static byte[] _receiveAll(Socket socket)
        {
            var buffer = new System.Collections.Generic.List<byte>();
            while (socket.Available > 0)
            {
                // Nếu lướt Buffer (tức là khi 1 byte chưa nhận hết, thì ta làm 2, 3 byte cho nhận )
                var currByte = new byte[1];
                var byteCounter = socket.Receive(currByte, currByte.Length, SocketFlags.None);
                if (byteCounter.Equals(1))
                {
                    //Nếu đã nhận hết 1 byte thì ta đưa vào bộ nhớ đã phân waior
                    buffer.Add(currByte[0]);
                }
            }
            return buffer.ToArray();
        }

        /// <summary>
        /// Hàm hiển thị Message ra client
        /// </summary>
        /// <param name="strMessage"></param>
        /// <param name="strCaption"></param>
        public static void _showError(string strMessage, string strCaption)
        {
            string strErrSQL = "(System.Data.SqlClient.SqlException:";
            string strErrSys = "(System.Exception:";
            string strToken = "\r\n";
            string strError = strMessage.Trim();
            if (!(strError.IndexOf(strErrSQL) < 0))
            {
                strError = strError.Substring(strError.IndexOf(strErrSQL));
                strError = strError.IndexOf(strToken) < 0 ? strError.Substring(strError.IndexOf(":") + 1) : strError.Substring(strError.IndexOf(":") + 1, strError.IndexOf(strToken) - strError.IndexOf(":"));
                MessageBox.Show(strError.Trim(), strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (!(strError.IndexOf(strErrSys) < 0))
            {
                strError = strError.Substring(strError.IndexOf(strErrSys));
                strError = strError.IndexOf(strToken) < 0 ? strError.Substring(strError.IndexOf(":") + 1) : strError.Substring(strError.IndexOf(":") + 1, strError.IndexOf(strToken) - strError.IndexOf(":"));
                MessageBox.Show(strError.Trim(), strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else MessageBox.Show(strMessage, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// hàm replace bad kí tự
        /// </summary>
        /// <param name="spString"></param>
        /// <returns></returns>
        public static string _replaceBadChar(string spString)
        {
            string _strValue = spString.Replace("&amp;#x26;", "&");
            _strValue = _strValue.Replace("&#x0;", "");
            _strValue = _strValue.Replace("&", "&#x26;");
            return _strValue;
        }

        /// <summary>
        /// hàm replace bad kí tự
        /// </summary>
        /// <param name="spString"></param>
        /// <returns></returns>
        public static string _replaceBadXML(string spString)
        {
            string _strValue = spString.Replace("&#x3B;", ";");
            _strValue = _strValue.Replace("&#x26;", "&");
            _strValue = _strValue.Replace("&amp;", "&");
            _strValue = _strValue.Replace("&#x22;", "\"");
            _strValue = _strValue.Replace("&#x27;", "'");
            _strValue = _strValue.Replace("&#x2F;", "/");
            _strValue = _strValue.Replace("&#x3C;", "<");
            _strValue = _strValue.Replace("&#x3E;", ">");
            _strValue = _strValue.Replace("&#x5C;", "\\");
            _strValue = _strValue.Replace("&#x2D;", "-");
            _strValue = _strValue.Replace("&gt;", ">");
            _strValue = _strValue.Replace("&lt;", "<");
            return _strValue;
        }
    }
}
