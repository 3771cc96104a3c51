/*
 * SupportForm: the dialog _setupBrowser opens when it cannot set a
 * browser up by itself. It shows the manual steps for the browsers named in its mode
 * ("Chrome-CocCoc-Firefox", "Chrome", "FireFox", "CocCoc" ...), as the comments in _setupBrowser give them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace IXVILIA.SocketServer
{
    public class SupportForm : Form
    {
        public SupportForm(string _mode)
        {
            string _text = "";
            if (_mode.Contains("Chrome"))
                _text += "Chrome: tắt trình duyệt rồi chạy lại phần mềm, hoặc mở trình duyệt và vào đường dẫn chrome://flags/#allow-insecure-localhost để bật (Enabled).\r\n\r\n";
            if (_mode.ToLower().Contains("firefox"))
                _text += "Firefox: tắt trình duyệt rồi chạy lại phần mềm, hoặc mở trình duyệt và vào đường dẫn about:config, đặt network.websocket.allowInsecureFromHTTPS = true.\r\n\r\n";
            if (_mode.Contains("CocCoc"))
                _text += "Cốc Cốc: tắt trình duyệt rồi chạy lại phần mềm, hoặc mở trình duyệt và vào đường dẫn coccoc://flags/#allow-insecure-localhost để bật (Enabled).\r\n\r\n";

            Button _btnDongY = new Button { Image = IXVILIA.Signatures.Properties.Resources.DongY, Text = "Đồng ý", TextImageRelation = TextImageRelation.ImageBeforeText, DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Height = 32 };
            Controls.Add(new Label { Text = _text, Dock = DockStyle.Fill, Padding = new Padding(10) });
            Controls.Add(_btnDongY);
            AcceptButton = _btnDongY;
            Text = "Hướng dẫn cấu hình trình duyệt";
            ClientSize = new Size(460, 220);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
        }
    }
}
