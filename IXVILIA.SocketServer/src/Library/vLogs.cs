using System;
using System.IO;

namespace IXVILIA.SocketServer.Library
{
    public partial class vLogs
    {
        public static void _writeFileText(string _pathFolder, string _fileName, string _content, string _SvcName)
        {
            try
            {
                //lấy ra thời gian
                DateTime _dteConvert = DateTime.Now;
                //tách giờ phút giây để làm file name => ko mất dữ liệu=> bắt sự kiện ghi vào file luôn
                //lấy giờ - phút - giây
                string _strHHmmss = _dteConvert.ToString("HH-mm-ss-fff");
                //thêm mã vào tên file đảm bảo file đọc ra là duy nhất
                string _fileName_1 = _fileName.Replace("_in.txt", "_" + _strHHmmss + "_in.txt");
                _fileName_1 = _fileName_1.Replace("_out.txt", "_" + _strHHmmss + "_out.txt");
                _fileName_1 = _fileName_1.Replace("_perf.txt", "_" + _strHHmmss + "_perf.txt");
                string _pathFile = _pathFolder + "\\" + _SvcName + "\\" + _dteConvert.ToString("dd-MM-yyyy") + "\\";
                if (!Directory.Exists(_pathFile))
                    Directory.CreateDirectory(_pathFile);
                using (StreamWriter sw = new StreamWriter(_pathFile + _fileName_1, true))
                {
                    sw.Write(_content);
                }
            }
            catch
            {
            }
        }
    }
}
