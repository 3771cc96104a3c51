using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using IXVILIA.GETVERSION.Library;

namespace IXVILIA.GETVERSION
{
    static class Program
    {
        /// <summary>
        /// Đọc VersionLog\version_log.xml do IXVILIA.Signatures.exe ghi, nếu có phiên bản chờ cập nhật thì chạy IXVILIA-UPDATE.exe
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                List<objUpdateVersion> _lst = Xml._createListObject(File.ReadAllText(Publib.PathVersionLog + "version_log.xml"), new objUpdateVersion(), "/root/data_list/item");
                if (_lst != null && _lst.Count > 0 && _lst[0].status_update == "Start")
                    Process.Start(Publib.PathApplicationUpdate);
            }
            catch (Exception ex)
            {
                Publib._ShowError(ex.Message, "Lỗi");
            }
        }
    }
}
