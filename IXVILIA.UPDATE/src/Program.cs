using System;
using System.Windows.Forms;

namespace IXVILIA.UPDATE
{
    static class Program
    {
        /// <summary>
        /// Chạy form cập nhật phiên bản (IXVILIA-GETVERSION.exe khởi động chương trình này)
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new UpdateForm());
        }
    }
}
