// Stand-in for DevExpress.XtraSplashScreen.SplashScreenManager and DevExpress.XtraWaitForm.WaitForm as
// used by 007 IXVILIA.LIB: one wait form at a time, shown modeless; caption, description and
// commands go to that form.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraWaitForm
{
    public class WaitForm : Form
    {
        private readonly Label _lblCaption = new Label { Dock = DockStyle.Top, Height = 24 };
        private readonly Label _lblDescription = new Label { Dock = DockStyle.Top, Height = 24 };

        public WaitForm()
        {
            Width = 300; Height = 110;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Controls.Add(_lblDescription);
            Controls.Add(_lblCaption);
        }

        public virtual void SetCaption(string caption) { _lblCaption.Text = caption; }
        public virtual void SetDescription(string description) { _lblDescription.Text = description; }
        public virtual void ProcessCommand(Enum cmd, object arg) { }
    }
}

namespace DevExpress.XtraSplashScreen
{
    using DevExpress.XtraWaitForm;

    public class SplashScreenManager
    {
        private static WaitForm _form;
        public static SplashScreenManager Default { get; } = new SplashScreenManager();
        public static bool IsSplashFormVisible { get { return _form != null; } }

        public static void ShowForm(Type formType) { ShowForm(null, formType, true, true, false); }

        public static void ShowForm(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened)
        {
            if (_form != null)
            {
                if (throwExceptionIfAlreadyOpened) throw new InvalidOperationException("Splash form is already opened");
                return;
            }
            _form = (WaitForm)Activator.CreateInstance(formType);
            _form.Show(parentForm);
        }

        public static void CloseForm()
        {
            if (_form == null) return;
            _form.Close();
            _form.Dispose();
            _form = null;
        }

        public void SendCommand(Enum cmd, object arg) { if (_form != null) _form.ProcessCommand(cmd, arg); }
        public void SetWaitFormCaption(string caption) { if (_form != null) _form.SetCaption(caption); }
        public void SetWaitFormDescription(string description) { if (_form != null) _form.SetDescription(description); }
    }
}
