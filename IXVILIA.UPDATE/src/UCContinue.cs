using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Ionic.Zip;
using IXVILIA.UPDATE.Library;

namespace IXVILIA.UPDATE
{
    /// <summary>
    /// Cập nhật theo VersionLog\version_log.xml: tải gói link_update về Update\, dừng IXVILIA.Signatures.exe,
    /// chép các file mới vào thư mục chương trình, ghi status_update, chạy lại chương trình
    /// </summary>
    public class UCContinue : UserControl
    {
        private Panel _pnContent;
        private UpdateForm _frmUpdate;
        private Label lblStatus = new Label() { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public UCContinue(Panel pnContent, UpdateForm frmUpdate)
        {
            _pnContent = pnContent;
            _frmUpdate = frmUpdate;
            this.Controls.Add(lblStatus);
        }

        /// <summary>
        /// Cập nhật sau khi form đã hiện
        /// </summary>
        public void _loadUC()
        {
            lblStatus.Text = "Đang cập nhật phiên bản...";
            _frmUpdate.BeginInvoke(new Action(_update));
        }

        #region Cập nhật
        void _update()
        {
            try
            {
                string _pathLog = Publib.PathVersionLog + "version_log.xml";
                List<objUpdateVersion> _lst = Xml.CreateListObject(File.ReadAllText(_pathLog), new objUpdateVersion(), "root/data_list/item");
                objUpdateVersion _oUdt = _lst[0];

                //Tải gói cập nhật về thư mục Update
                string _fileZip = Publib._getPathUpdate() + _oUdt.version_end + ".zip";
                using (WebClient _client = new WebClient()) _client.DownloadFile(_oUdt.link_update, _fileZip);

                _stopApplication();
                _applyPackage(_fileZip, Publib._getPathUpdate() + _oUdt.version_end, Publib._getPathRootApplication());

                _oUdt.status_update = "success";
                File.WriteAllText(_pathLog, Xml.CreateXML(_lst, "root/data_list/item").InnerXml);
                Process.Start(Publib._getPathApplicationSocketServer());
                Publib._ShowSuccess("Cập nhật phiên bản " + _oUdt.version_end + " thành công!", "Thông báo");
            }
            catch (Exception ex)
            {
                Publib._ShowError(ex.Message, "Lỗi");
            }
            _frmUpdate._isClose = true;
            _frmUpdate.Close();
        }

        /// <summary>
        /// Dừng IXVILIA.Signatures.exe nếu còn chạy
        /// </summary>
        void _stopApplication()
        {
            foreach (Process p in Process.GetProcessesByName("IXVILIA.Signatures"))
            {
                p.Kill();
                p.WaitForExit();
            }
        }

        /// <summary>
        /// Giải nén gói vào pathExtract rồi chép từng file (giữ thư mục con) vào pathTarget
        /// </summary>
        public static List<objVersionUpdateDetail> _applyPackage(string fileZip, string pathExtract, string pathTarget)
        {
            using (ZipFile _zip = ZipFile.Read(fileZip)) _zip.ExtractAll(pathExtract, ExtractExistingFileAction.OverwriteSilently);

            List<objVersionUpdateDetail> _lstFile = new List<objVersionUpdateDetail>();
            foreach (string _file in Directory.GetFiles(pathExtract, "*", SearchOption.AllDirectories))
                _lstFile.Add(new objVersionUpdateDetail(_file.Substring(pathExtract.Length).TrimStart('/', '\\'), _file) { Order = _lstFile.Count + 1 });

            foreach (objVersionUpdateDetail _oFile in _lstFile)
            {
                string _pathFile = Path.Combine(pathTarget, _oFile.FileName);
                //Không chép đè chính chương trình cập nhật đang chạy
                if (string.Equals(Path.GetFileName(_pathFile), Path.GetFileName(Application.ExecutablePath), StringComparison.OrdinalIgnoreCase)) continue;
                Directory.CreateDirectory(Path.GetDirectoryName(_pathFile));
                //Xóa trước khi chép: file đang được nạp (Mono) không bị ghi đè tại chỗ
                if (File.Exists(_pathFile)) File.Delete(_pathFile);
                File.Copy(_oFile.FilePath, _pathFile);
            }
            return _lstFile;
        }
        #endregion
    }
}
