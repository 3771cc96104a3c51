/*
 * vWaiForm: shows and closes the library's wait form, and shows a dialog above its owner.
 */
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;
using IXVILIA.LIB.Message;

namespace IXVILIA.LIB.Library
{
    public static class vWaiForm
    {
        /// <summary>
        /// Hiện màn hình chờ mặc định
        /// </summary>
        public static void _showWaiFormDefault()
        {
            if (!SplashScreenManager.IsSplashFormVisible) SplashScreenManager.ShowForm(typeof(WaitActiveForm));
        }

        /// <summary>
        /// Đóng màn hình chờ (nếu đang hiện)
        /// </summary>
        public static void _closeWaiForm()
        {
            if (SplashScreenManager.IsSplashFormVisible) SplashScreenManager.CloseForm();
        }

        /// <summary>
        /// Hiện hộp thoại trên cửa sổ chủ
        /// </summary>
        public static DialogResult _showDialog(Form owner, Form frm)
        {
            _closeWaiForm();
            frm.StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            return owner != null ? frm.ShowDialog(owner) : frm.ShowDialog();
        }
    }
}
