using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace wSigner
{
    /// <summary>
    /// Chọn chứng thư số trong kho Windows (Mono: kho của certmgr) và lấy khóa bí mật.
    /// </summary>
    public static class CertUtil
    {
        /// <summary>Khóa bí mật RSA của chứng thư (CAPI: RSACryptoServiceProvider).</summary>
        public static RSA GetRsaPrivateKey(X509Certificate2 cert)
        {
            if (cert == null) throw new ArgumentNullException("cert");
            if (!cert.HasPrivateKey) throw new CryptographicException("Chứng thư số không có khóa bí mật.");
            RSA rsa = cert.PrivateKey as RSA;
            if (rsa == null) throw new CryptographicException("Khóa bí mật của chứng thư không phải RSA.");
            return rsa;
        }

        public static X509Certificate2 GetBySerial(string serial, StoreName storeName, StoreLocation location, bool validOnly, bool requirePrivateKey)
        {
            X509Store store = new X509Store(storeName, location);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                return _certificates(store, validOnly, requirePrivateKey)
                    .FirstOrDefault(c => string.Equals(c.SerialNumber, (serial ?? "").Replace(" ", ""), StringComparison.OrdinalIgnoreCase));
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Danh sách chứng thư có khóa bí mật để người dùng chọn (X509Certificate2UI không có trên Mono).
        /// Biến môi trường IXVILIA_CERT_SERIAL chọn sẵn theo số serial (chạy không người dùng).
        /// </summary>
        public static X509Certificate2 GetByDialog(StoreName storeName, StoreLocation location, bool validOnly, bool requirePrivateKey)
        {
            string preset = Environment.GetEnvironmentVariable("IXVILIA_CERT_SERIAL");
            if (!string.IsNullOrEmpty(preset)) return GetBySerial(preset, storeName, location, validOnly, requirePrivateKey);

            X509Store store = new X509Store(storeName, location);
            store.Open(OpenFlags.ReadOnly);
            X509Certificate2[] certs;
            try { certs = _certificates(store, validOnly, requirePrivateKey).ToArray(); }
            finally { store.Close(); }

            using (Form form = new Form { Text = "Chọn chứng thư số", Width = 640, Height = 320, StartPosition = FormStartPosition.CenterScreen, TopMost = true })
            {
                ListBox list = new ListBox { Dock = DockStyle.Fill };
                foreach (X509Certificate2 c in certs)
                    list.Items.Add(c.GetNameInfo(X509NameType.SimpleName, false) + " | " + c.GetNameInfo(X509NameType.SimpleName, true) + " | " + c.NotAfter.ToString("dd/MM/yyyy") + " | " + c.SerialNumber);
                if (certs.Length > 0) list.SelectedIndex = 0;
                Button ok = new Button { Text = "Chọn", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                list.DoubleClick += (s, e) => form.DialogResult = DialogResult.OK;
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog() != DialogResult.OK || list.SelectedIndex < 0) return null;
                return certs[list.SelectedIndex];
            }
        }

        private static System.Collections.Generic.IEnumerable<X509Certificate2> _certificates(X509Store store, bool validOnly, bool requirePrivateKey)
        {
            foreach (X509Certificate2 c in store.Certificates)
            {
                if (requirePrivateKey && !c.HasPrivateKey) continue;
                if (validOnly && (DateTime.Now < c.NotBefore || DateTime.Now > c.NotAfter)) continue;
                yield return c;
            }
        }
    }
}
