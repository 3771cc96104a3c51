/*
 * IXVILIA.LIB.Signer.CertUtil: finds a signing certificate in a certificate store, as 007's and
 * 005's callers use it (GetBySerial, GetByDialog).
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace IXVILIA.LIB.Signer
{
    public static class CertUtil
    {
        private static X509Certificate2[] _find(StoreName storeName, StoreLocation storeLocation, bool validOnly, bool requirePrivateKey)
        {
            X509Store _store = new X509Store(storeName, storeLocation);
            _store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
            try
            {
                return _store.Certificates.Cast<X509Certificate2>()
                    .Where(c => (!requirePrivateKey || c.HasPrivateKey) && (!validOnly || (c.NotBefore <= DateTime.Now && DateTime.Now <= c.NotAfter)))
                    .ToArray();
            }
            finally { _store.Close(); }
        }

        /// <summary>
        /// Chứng thư có số serial (hex) trong kho; không có thì null
        /// </summary>
        public static X509Certificate2 GetBySerial(string serial, StoreName storeName, StoreLocation storeLocation, bool validOnly, bool requirePrivateKey)
        {
            return _find(storeName, storeLocation, validOnly, requirePrivateKey)
                .FirstOrDefault(c => string.Equals(c.GetSerialNumberString(), serial, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Người dùng chọn chứng thư trong kho (chỉ một thì lấy luôn); hủy hoặc không có thì null
        /// </summary>
        public static X509Certificate2 GetByDialog(StoreName storeName, StoreLocation storeLocation, bool validOnly, bool requirePrivateKey)
        {
            X509Certificate2[] _certs = _find(storeName, storeLocation, validOnly, requirePrivateKey);
            if (_certs.Length <= 1) return _certs.FirstOrDefault();
            using (Form _frm = new Form { Text = "Chọn chứng thư số", Width = 520, Height = 320, StartPosition = FormStartPosition.CenterScreen })
            {
                ListBox _lst = new ListBox { Dock = DockStyle.Fill };
                _lst.Items.AddRange(_certs.Select(c => (object)(c.GetNameInfo(X509NameType.SimpleName, false) + " - " + c.GetSerialNumberString())).ToArray());
                _lst.SelectedIndex = 0;
                Button _btn = new Button { Text = "Đồng ý", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                _frm.Controls.Add(_lst);
                _frm.Controls.Add(_btn);
                _frm.AcceptButton = _btn;
                return _frm.ShowDialog() == DialogResult.OK ? _certs[_lst.SelectedIndex] : null;
            }
        }
    }
}
