/*
 * Hosts the update flow in a fixed-size dialog whose panel is replaced by a UCContinue control,
 * which receives both the panel and this form. Loading the form runs the Continue handler at once,
 * so the control appears without a click, and any exception raised while building it is shown in
 * an error box.
 */
using System;
using System.Windows.Forms;
using IXVILIA.UPDATE.Library;

namespace IXVILIA.UPDATE
{
    /// <summary>
    /// This form first show when open application and check update file version
    /// </summary>
    public partial class UpdateForm : Form
    {
        /// <summary>
        /// While this stays false, every close request, including the title-bar button, is
        /// cancelled; once other code sets it to true, closing also exits the whole application.
        /// </summary>
        public bool _isClose = false;
        public UpdateForm()
        {
            InitializeComponent();
        }
        private void UpdateForm_Load(object sender, EventArgs e)
        {
            btContinue_Click(btContinue, EventArgs.Empty);
        }
        private void btContinue_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing first removes the Continue button and any control left from an earlier
                // run, so repeated calls never stack controls in the panel.
                this.pnContent.Controls.Clear();

                //Tạo mới một UC tham chiếu đến phần Content
                UCContinue _ucContinue = new UCContinue(pnContent, this);
                _ucContinue.Dock = DockStyle.Fill;
                this.pnContent.Controls.Add(_ucContinue);
                _ucContinue._loadUC();
            }
            catch (Exception ex)
            {
                Publib._ShowError(ex.Message, "Lỗi");
            }

        }
        private void UpdateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !_isClose;
            if (_isClose)
                Application.Exit();
        }
    }
}
