/*
 * Prompts for a password and reports the user's choice through public state instead of a dialog
 * result. The OK and cancel handlers set _isOK to true or false and then only hide the form, so
 * the caller can still read _isOK and the public txtPass text afterwards. Pressing Escape while
 * the form or either button has focus goes through the cancel path. Holding the mouse down on the
 * eye picture shows the typed characters, and releasing it masks them again.
 */
using IXVILIA.LIB.Library;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Media;

namespace IXVILIA.LIB.Message
{
    public class MessageConfirmPass : MetroFramework.Forms.MetroForm
    {
        private Panel panel1;
        private Panel panel2;
        private Panel pnRightButtom;
        private Label label1;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private PictureBox pcShowPass;
        public DevExpress.XtraEditors.TextEdit txtPass;
        private DevExpress.XtraEditors.LabelControl lblDangNhapSai;
        /// <summary>
        /// Defaults to false; only the OK handler sets it to true, and the cancel path sets it back
        /// to false.
        /// </summary>
        public bool _isOK { get; set; }
        public objSettings _objSettings { get; set; }

        private IContainer components = null;

        public MessageConfirmPass()
        {
            InitializeComponent();
            IXVILIA.LIB.Library.vFormClosing pFormClosing = new Library.vFormClosing(this, false);
        }
        public MessageConfirmPass(IXVILIA.LIB.Library.objSettings objSettings)
        {
            InitializeComponent();
            this._objSettings = (objSettings)objSettings.Clone();
            IXVILIA.LIB.Library.vFormClosing pFormClosing = new Library.vFormClosing(this, false);
        }
        public MessageConfirmPass(string _lblDisplay)
        {
            InitializeComponent();
        }


        private void btnGetAll_Click(object sender, EventArgs e)
        {
            // Hides without touching _isOK, so the caller sees whatever value it held before.
            Hide();
        }


        private void btnGet_Click(object sender, EventArgs e)
        {
            if (vString._getValueToString(this.txtPass.Text) == "")
            {
            }
            _isOK = true;
            this.Hide();
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            _isOK = false;
            this.Hide();
        }
               

        private void MessageBoxAlert_Resize(object sender, EventArgs e)
        {
        }

      
        private void MessageBoxAlert_KeyDown(object sender, KeyEventArgs e)
        {
            // Passes nulls because btnCancel_Click ignores both of its arguments.
            if (e.KeyCode == Keys.Escape) btnCancel_Click(null, null);
        }

        private void pcShowPass_MouseDown(object sender, MouseEventArgs e)
        {
            // A '\0' password character turns masking off, so the text stays readable only while
            // the mouse button is held.
            this.txtPass.Properties.PasswordChar = '\0';
        }

        private void pcShowPass_MouseUp(object sender, MouseEventArgs e)
        {
            // Restores the same '*' mask that InitializeComponent sets, so the two values must be
            // kept in step.
            this.txtPass.Properties.PasswordChar = '*';
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageConfirmPass));
            panel1 = new Panel();
            lblDangNhapSai = new DevExpress.XtraEditors.LabelControl();
            pcShowPass = new PictureBox();
            txtPass = new DevExpress.XtraEditors.TextEdit();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            panel2 = new Panel();
            pnRightButtom = new Panel();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            btnOK = new DevExpress.XtraEditors.SimpleButton();
            label1 = new Label();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pcShowPass).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtPass.Properties).BeginInit();
            panel2.SuspendLayout();
            pnRightButtom.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(lblDangNhapSai);
            panel1.Controls.Add(pcShowPass);
            panel1.Controls.Add(txtPass);
            panel1.Controls.Add(labelControl6);
            panel1.Controls.Add(panel2);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 30);
            panel1.Name = "panel1";
            panel1.Size = new Size(443, 113);
            panel1.TabIndex = 0;
            // 
            // lblDangNhapSai
            // 
            lblDangNhapSai.Appearance.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblDangNhapSai.Appearance.ForeColor = Color.Red;
            lblDangNhapSai.Location = new Point(102, 43);
            lblDangNhapSai.Name = "lblDangNhapSai";
            lblDangNhapSai.Size = new Size(219, 16);
            lblDangNhapSai.TabIndex = 100272;
            lblDangNhapSai.Text = "Mật khẩu đăng nhập không chính xác";
            lblDangNhapSai.Visible = false;
            // 
            // pcShowPass
            // 
            pcShowPass.BackgroundImage = Properties.Resources.Showpass;
            pcShowPass.BackgroundImageLayout = ImageLayout.Center;
            pcShowPass.Cursor = Cursors.Hand;
            pcShowPass.Location = new Point(398, 15);
            pcShowPass.Name = "pcShowPass";
            pcShowPass.Size = new Size(22, 22);
            pcShowPass.TabIndex = 100271;
            pcShowPass.TabStop = false;
            pcShowPass.MouseDown += pcShowPass_MouseDown;
            pcShowPass.MouseUp += pcShowPass_MouseUp;
            // 
            // txtPass
            // 
            txtPass.Location = new Point(102, 15);
            txtPass.Name = "txtPass";
            txtPass.Properties.Appearance.Font = new Font("Microsoft Sans Serif", 9.75F);
            txtPass.Properties.Appearance.Options.UseFont = true;
            txtPass.Properties.MaxLength = 30;
            txtPass.Properties.PasswordChar = '*';
            txtPass.Size = new Size(295, 22);
            txtPass.TabIndex = 0;
            // 
            // labelControl6
            // 
            labelControl6.Appearance.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelControl6.Appearance.ForeColor = Color.FromArgb(32, 31, 53);
            labelControl6.Location = new Point(36, 18);
            labelControl6.Name = "labelControl6";
            labelControl6.Size = new Size(54, 16);
            labelControl6.TabIndex = 100252;
            labelControl6.Text = "Mật khẩu";
            // 
            // panel2
            // 
            panel2.Controls.Add(pnRightButtom);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new Point(0, 78);
            panel2.Margin = new Padding(2);
            panel2.Name = "panel2";
            panel2.Size = new Size(443, 35);
            panel2.TabIndex = 100;
            // 
            // pnRightButtom
            // 
            pnRightButtom.Controls.Add(btnCancel);
            pnRightButtom.Controls.Add(btnOK);
            pnRightButtom.Dock = DockStyle.Right;
            pnRightButtom.Location = new Point(287, 0);
            pnRightButtom.Margin = new Padding(2);
            pnRightButtom.Name = "pnRightButtom";
            pnRightButtom.Size = new Size(156, 35);
            pnRightButtom.TabIndex = 1;
            // 
            // btnCancel
            // 
            btnCancel.Appearance.BackColor = Color.FromArgb(13, 71, 161);
            btnCancel.Appearance.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnCancel.Appearance.ForeColor = Color.White;
            btnCancel.Appearance.Options.UseBackColor = true;
            btnCancel.Appearance.Options.UseFont = true;
            btnCancel.Appearance.Options.UseForeColor = true;
            btnCancel.AppearanceHovered.BackColor = Color.FromArgb(0, 119, 214);
            btnCancel.AppearanceHovered.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 163);
            btnCancel.AppearanceHovered.Options.UseBackColor = true;
            btnCancel.AppearanceHovered.Options.UseFont = true;
            btnCancel.AppearancePressed.BackColor = Color.FromArgb(13, 71, 161);
            btnCancel.AppearancePressed.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 163);
            btnCancel.AppearancePressed.Options.UseBackColor = true;
            btnCancel.AppearancePressed.Options.UseFont = true;
            btnCancel.BackgroundImageLayout = ImageLayout.None;
            btnCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            btnCancel.Cursor = Cursors.Hand;
            btnCancel.Location = new Point(89, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.RightToLeft = RightToLeft.No;
            btnCancel.Size = new Size(58, 25);
            btnCancel.TabIndex = 17;
            btnCancel.Text = "Hủy";
            btnCancel.Click += btnCancel_Click;
            btnCancel.KeyDown += MessageBoxAlert_KeyDown;
            // 
            // btnOK
            // 
            btnOK.Appearance.BackColor = Color.FromArgb(13, 71, 161);
            btnOK.Appearance.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnOK.Appearance.ForeColor = Color.White;
            btnOK.Appearance.Options.UseBackColor = true;
            btnOK.Appearance.Options.UseFont = true;
            btnOK.Appearance.Options.UseForeColor = true;
            btnOK.AppearanceHovered.BackColor = Color.FromArgb(0, 119, 214);
            btnOK.AppearanceHovered.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 163);
            btnOK.AppearanceHovered.Options.UseBackColor = true;
            btnOK.AppearanceHovered.Options.UseFont = true;
            btnOK.AppearancePressed.BackColor = Color.FromArgb(13, 71, 161);
            btnOK.AppearancePressed.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 163);
            btnOK.AppearancePressed.Options.UseBackColor = true;
            btnOK.AppearancePressed.Options.UseFont = true;
            btnOK.BackgroundImageLayout = ImageLayout.None;
            btnOK.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            btnOK.Cursor = Cursors.Hand;
            btnOK.Location = new Point(2, 3);
            btnOK.Name = "btnOK";
            btnOK.RightToLeft = RightToLeft.No;
            btnOK.Size = new Size(84, 25);
            btnOK.TabIndex = 16;
            btnOK.Text = "Đăng nhập";
            btnOK.Click += btnGet_Click;
            btnOK.KeyDown += MessageBoxAlert_KeyDown;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("MS Reference Sans Serif", 9.75F);
            label1.Location = new Point(2, 9);
            label1.Margin = new Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new Size(78, 16);
            label1.TabIndex = 190;
            label1.Text = "Thông báo";
            // 
            // MessageConfirmPass
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(443, 143);
            Controls.Add(label1);
            Controls.Add(panel1);
            DisplayHeader = false;
            Font = new Font("Microsoft Sans Serif", 8.25F);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MessageConfirmPass";
            Padding = new Padding(0, 30, 0, 0);
            ShowIcon = false;
            Text = "Thông báo";
            KeyDown += MessageBoxAlert_KeyDown;
            Resize += MessageBoxAlert_Resize;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pcShowPass).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtPass.Properties).EndInit();
            panel2.ResumeLayout(false);
            pnRightButtom.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }

}
