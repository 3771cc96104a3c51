/*
 * Turns a form's close request into a hide, optionally after a yes/no question, so the same form
 * object can be shown again. A static helper asks the invoice-window version of that question and,
 * when the user confirms, leaves hiding the form to the caller.
 */
using System.Windows.Forms;

namespace IXVILIA.LIB.Library
{
    public class vFormClosing
    {
        /// <summary>
        /// Counts confirmed hides; once it is above zero, later closes of this form hide it without
        /// asking again.
        /// </summary>
        private int _intHide = 0;
        /// <summary>
        /// Static; holds the value set by the most recent constructor or by _hide.
        /// </summary>
        public static bool IsCloseQuestion = false;
        private readonly bool _isCloseQuestion;
        public vFormClosing(Form _owner, bool _IsCloseQuestion)
        {
            IsCloseQuestion = _IsCloseQuestion;
            _isCloseQuestion = _IsCloseQuestion;
            _owner.FormClosing += new FormClosingEventHandler(MessageBoxSucess_FormClosing);
        }

        private void MessageBoxSucess_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form _form = (Form)sender;
            if (this._intHide > 0)
            {
                // Only the user's close becomes a hide; an application exit or shutdown still
                // closes the form.
                e.Cancel = e.CloseReason == CloseReason.UserClosing;
                _form.Hide();
            }
            else
            {
                // Cancelling keeps the form alive, so a declined question leaves the form open and
                // visible.
                e.Cancel = true;

                if (_isCloseQuestion)
                {
                    Message.MessageBoxQuestion msg = new Message.MessageBoxQuestion("Bạn có chắc muốn đóng cửa sổ này không?");
                    vWaiForm._showDialog(_form, msg);
                    if (msg._isOK)
                    {
                        this._intHide++;
                        _form.Hide();
                    }
                }
                else
                {
                    this._intHide++;
                    _form.Hide();
                }
            }
        }

        /// <summary>
        /// Returns true only when the question is asked and confirmed, and it does not hide the
        /// form in that case. With no question it hides the form, clears IsCloseQuestion and
        /// returns false.
        /// </summary>
        public static bool _hide(Form _form, bool _IsCloseQuestion)
        {
            if (_IsCloseQuestion)
            {
                IXVILIA.LIB.Message.MessageBoxQuestion msg = new IXVILIA.LIB.Message.MessageBoxQuestion("Bạn có chắc muốn đóng cửa sổ lập hóa đơn này không?");
                vWaiForm._showDialog(_form, msg);
                if (msg._isOK)
                {
                    return true;
                }
            }
            else
            {
                IXVILIA.LIB.Library.vFormClosing.IsCloseQuestion = false;
                _form.Hide();
            }
            return false;
        }
    }
}
