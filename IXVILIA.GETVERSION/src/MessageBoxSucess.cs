using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVILIA.GETVERSION
{
    /// <summary>
    /// Hộp thông báo thành công (Publib._ShowSuccess): nội dung, tiêu đề và nút Đồng ý
    /// </summary>
    public class MessageBoxSucess : Form
    {
        public MessageBoxSucess(string strMessage, string strCaption)
        {
            Label lblMessage = new Label() { Text = strMessage, AutoSize = false, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Button btOk = new Button() { Text = "Đồng ý", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Height = 30 };
            this.Text = strCaption;
            this.ClientSize = new Size(360, 110);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = this.MinimizeBox = false;
            this.AcceptButton = btOk;
            this.Controls.Add(lblMessage);
            this.Controls.Add(btOk);
        }
    }
}
