using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    public static class Files
    {
        public static long _totalFreeSpaceMin = 6000000000;

        /// <summary>
        /// Returns the physical root drive of the Operating System (typically "C:\")
        /// </summary>
        public static string DriveWhereWindowsIsInstalled
        {
            get
            {
                return Path.GetPathRoot(Environment.SystemDirectory);
            }
        }

        /// <summary>
        /// Removes the Attributes from the specified FileAttributes enumeration.
        /// </summary>
        /// <param name="attributes">The starting FileAttributes value.</param> 
        /// <param name="attributesToRemove">The attribute to remove.</param>
        /// <returns>The resulting FileAttributes value.</returns>
        private static FileAttributes _removeAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            return attributes & ~attributesToRemove;
        }

        /// <summary>
        /// Xóa toàn bộ thư mục trước đó - lưu dot file tạm được tạo
        /// </summary>
        public static void _deleteFileTempt()
        {
            DateTime _today = DateTime.Now;
            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(Publib.PathDataFilesTempt);
            System.IO.DirectoryInfo[] subDirectory = dir.GetDirectories();
            foreach (System.IO.DirectoryInfo child in subDirectory)
            {
                try
                {
                    //---Kiểm tra nếu thư mục có thời gian tạo lớn hơn 20 ngày sẽ xóa
                    DateTime _dteAdd = child.CreationTime;
                    DateTime _dteOver = _dteAdd.AddDays(20);
                    if (_dteOver <= _today)
                        Directory.Delete(child.FullName, true);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Hỗ trợ convert file dang base64 string
        /// </summary>
        /// <param name="sFile"></param>
        /// <returns></returns>
        public static string _getContentFile(string sFile)
        {
            //1.ENCODE FROM FILE TO BASE64
            byte[] _byteContentFile = System.IO.File.ReadAllBytes(sFile);
            return System.Convert.ToBase64String(_byteContentFile);
        }

        /// <summary>
        /// Xuất file từ dạng base64 string ra file thực
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="contentFile"></param>
        /// <returns></returns>
        public static string _exportFile(string FileName, string contentFile)
        {
            System.IO.FileInfo fi = new System.IO.FileInfo(FileName);
            if (!System.IO.Directory.Exists(fi.DirectoryName))
                System.IO.Directory.CreateDirectory(fi.DirectoryName);

            //2.DECODE FROM BASE64 TO FILE
            System.IO.FileStream fs;
            byte[] bytecontent = System.Convert.FromBase64String(contentFile);
            fs = new System.IO.FileStream(FileName, System.IO.FileMode.Append);
            fs.Write(bytecontent, 0, bytecontent.Length);
            fs.Close();
            return FileName;
        }

        /// <summary>
        /// Hỗ trợ copy thư mục
        /// </summary>
        /// <param name="sourceDirName"></param>
        /// <param name="destDirName"></param>
        /// <param name="copySubDirs"></param>
        public static void _directoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Lấy thư mục nguồn
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            // Nếu ko tồn tại thì thông báo và thoát
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Thư mục nguồn không tồn tại hoặc không thể được tìm thấy: " + sourceDirName);
            }

            // Tạo mảng chứa các thư mục con trong nguồn.
            DirectoryInfo[] dirs = dir.GetDirectories();
            // Nếu thư mục đích ko tồn tại thì tạo
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }


            // Lấy các file trong thư mục nguồn và copy chúng
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, true);
            }

            // Đệ quy copy thư mục và thư mục con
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
        /// Hàm lấy ra đường dẫn folder để chứa file temp dữ liệu xml ghi lỗi theo ngày giờ và tên hàm dữ liệu phát sinh lỗi
        /// </summary>
        /// <param name="dte"></param>
        /// <param name="_method"></param>
        /// <returns></returns>
        public static string _getPathTemptLogs(DateTime? dte, string _method, string _pathDataFilesTempt)
        {
            string _path = "";
            DateTime _today = DateTime.Now;
            try
            {
                _today = dte.HasValue ? Convert.ToDateTime(dte) : DateTime.Now;
            }
            catch { _today = DateTime.Now; }

            try
            {
                //---Lấy thư mục ngày theo giờ và phút và tên hàm 
                string _strDateTime = _today.ToString("ddMMyyyy HHmmss");
                string _pathDateFolder = _pathDataFilesTempt + _today.ToString("dd-MM-yyyy");
                if (vString._getValueToString(_pathDataFilesTempt) == "")
                {
                    _pathDateFolder = Publib.PathDataFilesTempt + _today.ToString("dd-MM-yyyy");
                }
                string _pathParent = _pathDateFolder + "\\" + _method;
                if (!System.IO.Directory.Exists(_pathDateFolder)) System.IO.Directory.CreateDirectory(_pathDateFolder);
                if (!System.IO.Directory.Exists(_pathParent)) System.IO.Directory.CreateDirectory(_pathParent);
                _path = _pathParent;
            }
            catch { _path = ""; }

            return _path;
        }

        /// <summary>
        /// HÀM TỰ ĐỘNG LẤY Ổ Đĩa TRỐNG TRÊN MÁY - Ko phải là ổ Windows được cài
        /// </summary>
        /// <param name="driveDefault">Default tham chiếu chổ này</param>
        /// <returns></returns>
        public static string _getDriveName(string driveDefault)
        {
            string _driveName = "";
            string _driveNameNotLoop = DriveWhereWindowsIsInstalled;
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                if (d.IsReady == true && d.TotalFreeSpace > _totalFreeSpaceMin && d.Name != _driveNameNotLoop && !driveDefault.Contains(";" + d.Name + ";"))
                {
                    _driveName = d.Name;
                    break;
                }
            }
            if (_driveName == "") _driveName = _driveNameNotLoop;
            return _driveName;
        }
    }
}
