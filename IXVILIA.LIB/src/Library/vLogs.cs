/*
 * Collects machine details and picks a drive for local logs, then appends one-line bracketed
 * records to text files in a folder the caller supplies. The four log helpers join their arguments
 * as "[ip]-[date]-[user]-[action]", with the declaration log adding "-[records]". Each passes the
 * line to _writeFileText, which creates the folder when it is missing and appends. Callers build
 * the folder path themselves, because nothing here joins a drive, FolderSaveLogs and a file name.
 */
using IXVILIA.LIB.Excell;
using IXVILIA.LIB.Message;
using IXVILIA.LIB.Model;
using System;
using System.Linq;
using System.Windows.Forms;

namespace IXVILIA.LIB.Library
{
    public class vLogs
    {

        /// <summary>
        /// Root of the system directory, for example "C:\" when Windows is on drive C; it keeps the
        /// trailing backslash, which matches the form of DriveInfo.Name.
        /// </summary>
        public static string DriveWhereWindowsIsInstalled
        {
            get
            {
                return System.IO.Path.GetPathRoot(Environment.SystemDirectory);
            }
        }

        public static string FolderSaveLogs
        {
            get
            {
                return "Saodulieu-eBHXH";
            }
        }


        #region Hàm tìm ổ đang riêng biệt với ổ windows đang cài đặt

        #region Class Source

        #region Class info
        public class info : ExcellGeneral
        {
            public string KyBaoCao { get; set; }

        }

        #endregion

        #endregion

        /// <summary>
        /// Returns the last IPv4 address the host name resolves to, because each match overwrites
        /// the one before. Resolution errors are swallowed, and an empty result falls back to the
        /// loopback address 127.0.0.1.
        /// </summary>
        public static string _getLocalIPAddress()
        {
            string ipAddress = "";
            try
            {
                System.Net.IPHostEntry host;
                host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                foreach (System.Net.IPAddress ip in host.AddressList)
                {
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        ipAddress = ip.ToString();
                    }
                }
            }
            catch { }
            if (ipAddress.Length == 0)
                ipAddress = "127.0.0.1";
            return ipAddress;
        }

        /// <summary>
        /// Returns an empty string if reading the name throws, after showing the error.
        /// </summary>
        public static string _getComputerName()
        {
            string dd = "";
            try
            {
                dd = System.Windows.Forms.SystemInformation.ComputerName;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
            }
            return dd;
        }


        #endregion



        /// <summary>
        /// Hàm tìm ổ đĩa để ghi log với điều kiện
        /// </summary>
        /// <param name="driveDefault">Drive đang cài đặt file source</param>
        public static string _getDriveNameSaveLogs(string driveDefault)
        {
            string driveLetter = "";

            //lấy ổ cài đặt windows đang dùng
            string driveLetterWindows = vLogs.DriveWhereWindowsIsInstalled;

            // Takes the first ready drive with free space that is neither the Windows drive nor
            // listed in driveDefault. That list holds names each wrapped in semicolons, such as
            // ";D:\;E:\;". Exclusion matches ";" + name + ";", so a list without outer semicolons
            // cannot exclude its first or last entry.
            foreach (System.IO.DriveInfo drive in System.IO.DriveInfo.GetDrives())
            {
                if (drive.IsReady &&
                    drive.TotalFreeSpace > 0 &&
                    driveLetterWindows != drive.Name &&
                    (!driveDefault.Contains(";" + drive.Name + ";"))
                    )
                {
                    driveLetter = drive.Name;
                    break;
                }
            }

            // When no drive qualifies, for example on a single-disk machine, logs go to the
            // Windows drive.
            if (driveLetter == "") driveLetter = driveLetterWindows;

            return driveLetter;
        }

        #region Ghi file text

        #region Hàm direct

        /// <summary>
        /// Hàm ghi log nâng cấp phần mềm tại máy tính cài đặt
        /// </summary>
        public static void _logUpgrade(string _pathFolder, string _localIp, string _dateUpgrade, string _userName, string _version)
        {
            string content = "[" + _localIp + "]" +
                             "-[" + _dateUpgrade + "]" +
                             "-[" + _userName + "]" +
                             "-[" + _version + "]";

            _writeFileText(_pathFolder, "log-upgrade.txt", content);
        }

        /// <summary>
        /// Hàm ghi log truyền dữ liệu
        /// </summary>
        /// <param name="_action">Thao tác thực hiện</param>
        public static void _logSystemManagement(string _pathFolder, string _localIp, string _dateUpgrade, string _userName, string _action)
        {
            string content = "[" + _localIp + "]" +
                            "-[" + _dateUpgrade + "]" +
                            "-[" + _userName + "]" +
                            "-[" + _action + "]";

            _writeFileText(_pathFolder, "log-system-management.txt", content);
        }

        /// <summary>
        /// Same format as the other logs, with the record count as a fifth bracketed field.
        /// </summary>
        public static void _logDeclaration(string _pathFolder, string _localIp, string _dateUpgrade, string _userName, string _action, string _numberRecord)
        {

            string content = "[" + _localIp + "]" +
                            "-[" + _dateUpgrade + "]" +
                            "-[" + _userName + "]" +
                            "-[" + _action + "]" +
                            "-[" + _numberRecord + "]";

            _writeFileText(_pathFolder, "log-declaration.txt", content);
        }

        public static void _logSystem(string _pathFolder, string _localIp, string _dateUpgrade, string _userName, string _action)
        {
            string content = "[" + _localIp + "]" +
                            "-[" + _dateUpgrade + "]" +
                            "-[" + _userName + "]" +
                            "-[" + _action + "]";

            _writeFileText(_pathFolder, "log-system.txt", content);
        }

        #endregion

        /// <summary>
        /// Hàm ghi nội dung file log
        /// </summary>
        public static void _writeFileText(string _pathFolder, string _fileName, string _content)
        {
            // The folder is created on demand, including any missing parent folders.
            if (!System.IO.Directory.Exists(_pathFolder))
                System.IO.Directory.CreateDirectory(_pathFolder);

            // The file path is plain concatenation, so _pathFolder must end with a separator:
            // "D:\logs" plus "log-system.txt" would write "D:\logslog-system.txt". The true
            // argument opens the file in append mode and creates it on first use.
            System.IO.TextWriter txt = new System.IO.StreamWriter(_pathFolder + _fileName, true);//nối tiếp
            txt.WriteLine(_content);
            // Each call opens, appends one line and closes, so no file handle stays open between
            // log writes.
            txt.Close();
        }

        #endregion
    }
}
