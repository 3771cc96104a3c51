/*
 * The library's plain message dialogs (IXVILIA.LIB.Message): error (with details), success and
 * question boxes, and the wait form that SplashScreenManager shows during long loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVILIA.LIB.Message
{
    /// <summary>
    /// Khung hộp thoại chung: nội dung, chi tiết (nếu có) và các nút
    /// </summary>
    public class MessageBoxBase : Form
    {
        protected readonly Label _lblMessage = new Label { Dock = DockStyle.Top, Height = 70, Padding = new Padding(10), Font = new Font("Microsoft Sans Serif", 9.75F) };
        protected readonly FlowLayoutPanel _pnButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };

        public MessageBoxBase(string message, string caption, string details = null, int width = 420, int height = 200)
        {
            Text = caption;
            Width = width;
            Height = height;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            KeyPreview = true;
            _lblMessage.Text = message;
            if (!string.IsNullOrEmpty(details))
                Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Text = details });
            Controls.Add(_lblMessage);
            Controls.Add(_pnButtons);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        protected Button _addButton(string text, DialogResult result)
        {
            Button _btn = new Button { Text = text, DialogResult = result, Width = 90 };
            _pnButtons.Controls.Add(_btn);
            return _btn;
        }
    }

    public class MessageBoxError : MessageBoxBase
    {
        public MessageBoxError(Exception ex) : this(ex.Message, ex) { }
        public MessageBoxError(string message, Exception ex) : this(message, ex == null ? "" : ex.ToString()) { }
        public MessageBoxError(string message, string messageDetails) : base(message, "Lỗi", messageDetails, 520, 320)
        {
            AcceptButton = _addButton("Đóng", DialogResult.OK);
        }
    }

    public class MessageBoxSucess : MessageBoxBase
    {
        public MessageBoxSucess(string message, string caption) : this(message, caption, 420, 200) { }
        public MessageBoxSucess(string message, string caption, int width, int height) : base(message, caption, null, width, height)
        {
            AcceptButton = _addButton("Đồng ý", DialogResult.OK);
        }
    }

    public class MessageBoxQuestion : MessageBoxBase
    {
        public bool _isOK { get; set; }

        public MessageBoxQuestion(string message) : base(message, "Xác nhận lại hành động")
        {
            CancelButton = _addButton("Không", DialogResult.No);
            AcceptButton = _addButton("Có", DialogResult.Yes);
            FormClosed += (s, e) => _isOK = DialogResult == DialogResult.Yes;
        }
    }

    /// <summary>
    /// Màn hình chờ có thanh tiến trình (điều khiển qua SplashScreenManager.Default.SendCommand)
    /// </summary>
    public class WaitActiveForm : DevExpress.XtraWaitForm.WaitForm
    {
        public enum WaitFormCommand { SetProgressBarVisible, SetProgressBarMaximum, SetProgressBarPosition, ProgressID }

        private readonly ProgressBar _progress = new ProgressBar { Dock = DockStyle.Bottom, Visible = false };

        public WaitActiveForm()
        {
            Controls.Add(_progress);
        }

        public override void ProcessCommand(Enum cmd, object arg)
        {
            switch ((WaitFormCommand)cmd)
            {
                case WaitFormCommand.SetProgressBarVisible: _progress.Visible = System.Convert.ToBoolean(arg); break;
                case WaitFormCommand.SetProgressBarMaximum: _progress.Maximum = System.Convert.ToInt32(arg); break;
                case WaitFormCommand.SetProgressBarPosition:
                case WaitFormCommand.ProgressID: _progress.Value = Math.Min(_progress.Maximum, System.Convert.ToInt32(arg)); break;
            }
        }
    }
}
