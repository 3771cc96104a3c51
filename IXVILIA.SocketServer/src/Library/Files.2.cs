using System;
using System.IO;

namespace IXVILIA.SocketServer.Library
{
    public static class Files
    {
        public static long _totalFreeSpaceMin = 6000000000; // 6GB
        #region Đường dẫn folder
        /// <summary>
        /// Tên Drive của ổ đĩa đang lưu trữ hệ điều hành windown
        /// </summary>
        public static string DriveWhereWindowsIsInstalled
        {
            get { return Path.GetPathRoot(Environment.SystemDirectory); }
        }
        #endregion

        /// <summary>
        /// Hàm bỏ thuộc tính khỏi tập thuộc tính file
        /// </summary>
        /// <param name="attributes"></param>
        /// <param name="attributesToRemove"></param>
        /// <returns></returns>
        private static FileAttributes _removeAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            return attributes & ~attributesToRemove;
        }
        /// <summary>
        /// Hàm xóa thư mục trong temp quá 20 ngày
        /// </summary>
        public static void _deleteFileTempt()
        {
            DateTime _dateNow = DateTime.Now;
            DirectoryInfo dInfo = new DirectoryInfo(Publib.PathDataFilesTempt);
            DirectoryInfo[] subdirectory = dInfo.GetDirectories();
            foreach (DirectoryInfo subdir in subdirectory)
            {
                try
                {
                    DateTime _dateSub = subdir.CreationTime;
                    DateTime _dateCheck = _dateSub.AddDays(20);
                    if (_dateCheck <= _dateNow)
                        System.IO.Directory.Delete(subdir.FullName, true);
                }
                catch { }
            }
        }
    
        /// <summary>
        /// Hàm chuyển đổi nội dung file sang string
        /// </summary>
        /// <param name="sFile"></param>
        /// <returns></returns>
        public static string _getContentFile(string sFile)
        {
            Byte[] bytes = File.ReadAllBytes(sFile);
            return System.Convert.ToBase64String(bytes);
        }
        /// <summary>
        /// hàm export file theo strFileBase64 tra vê đường dãn file. FileName đường dẫn cả tên file
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="contentFile"></param>
        /// <returns></returns>
        public static string _exportFile(string FileName, string contentFile)
        {
            FileInfo objFileInfo = new FileInfo(FileName);//lay ra dia chi file
            if (!Directory.Exists(objFileInfo.DirectoryName))//neu la thu muc ko ton tai
                Directory.CreateDirectory(objFileInfo.DirectoryName);//tao thu muc do
            //tao doi tuong ghi file
            FileStream mStream;
            Byte[] bContent = Convert.FromBase64String(contentFile);// chuyen sang kieu byte
            mStream = new FileStream(FileName, FileMode.Append);//ghi
            //ghi noi dung moi
            mStream.Write(bContent, 0, bContent.Length);
            mStream.Close();// dong doi tuong ghi
            return FileName;
        }
        /// <summary>
        /// Hàm copy Directory
        /// </summary>
        /// <param name="sourceDirName"></param>
        /// <param name="destDirName"></param>
        /// <param name="copySubDirs"></param>
        public static void _directoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Thư mục nguồn không tồn tại hoặc không thể được tìm thấy: "
                    + sourceDirName);
            }

            DirectoryInfo[] dirs = dir.GetDirectories();
            // If the destination directory doesn't exist, create it.       
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, true);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    _directoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }
        /// <summary>
        /// Hàm tạo path lưu trữ file tạm theo ngày gửi lên
        /// </summary>
        /// <param name="dte"></param>
        /// <param name="_method"></param>
        /// <returns></returns>
        public static string _getPathTemptLogs(DateTime? dte, string _method, String _pathDataFilesTempt)
        {
            string strValue = "";
            DateTime _dte = DateTime.Now;
            try { _dte = dte == null ? DateTime.Now : Convert.ToDateTime(dte); }
            catch { _dte = DateTime.Now; }
            try
            {
                string strMinute = _dte.ToString("ddMMyyyy HHmmss");
                string _datePath = _pathDataFilesTempt + _dte.ToString("dd-MM-yyyy");
                if (vString._getValueToString(_pathDataFilesTempt) == "")
                {
                    _datePath = Publib.PathDataFilesTempt + _dte.ToString("dd-MM-yyyy");
                }

                string _pathTemptLogs = _datePath + "\\" + _method;
                if (!Directory.Exists(_datePath)) Directory.CreateDirectory(_datePath);
                if (!Directory.Exists(_pathTemptLogs)) Directory.CreateDirectory(_pathTemptLogs);
                strValue = _pathTemptLogs;
            }
            catch { strValue = ""; }
            return strValue;
        }


        /// <summary>
        /// Hàm lấy tên Drive có thể ghi dữ liệu lên 
        /// </summary>
        /// <returns></returns>
        public static string _getDriveName(string driveDefault)
        {
            string driveName = "";
            string driveWhereWindowsIsInstalled = DriveWhereWindowsIsInstalled;
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.IsReady == true && drive.TotalFreeSpace > _totalFreeSpaceMin && drive.Name != driveWhereWindowsIsInstalled
                    && !driveDefault.Contains(";" + drive.Name + ";")
                    )
                {
                    driveName = drive.Name;
                    break;
                }
            }
            // drive Name
            if (driveName == "") driveName = driveWhereWindowsIsInstalled;
            return driveName;
        }
    }
}
