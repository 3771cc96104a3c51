using IXVILIA.Signer.Lib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using wSigner.Library;

namespace wSigner
{
    /// <summary>
    /// Ký/kiểm tra một loại tập tin: For(đuôi hoặc đường dẫn) trả XmlSigner, PdfSigner hoặc OfficeSigner.
    /// </summary>
    public abstract class DocumentSigner
    {
        public static DocumentSigner For(string extOrPath)
        {
            if (extOrPath == null) return null;
            string ext = Path.GetExtension(extOrPath);
            ext = (string.IsNullOrEmpty(ext) ? extOrPath : ext).TrimStart('.').ToLower();
            switch (ext)
            {
                case "xml": return new XmlSigner();
                case "pdf": return new PdfSigner();
                case "doc":
                case "docx":
                case "xls":
                case "xlsx": return new OfficeSigner();
                default: return null;
            }
        }

        #region path overloads
        public void Sign(string input, string output, X509Certificate2 certificate, DateTime dteSign)
        {
            _withStreams(input, output, (i, o) => Sign(i, o, certificate, dteSign));
        }

        public void Sign(string input, string output, X509Certificate2 certificate, DateTime dteSign, objFile _obj)
        {
            _withStreams(input, output, (i, o) => Sign(i, o, certificate, dteSign, _obj));
        }

        public void Sign(string input, string output, X509Certificate2 certificate, DateTime dteSign, objFile _obj, string hasAl)
        {
            _withStreams(input, output, (i, o) => Sign(i, o, certificate, dteSign, _obj, hasAl));
        }

        private static void _withStreams(string input, string output, Action<Stream, Stream> sign)
        {
            using (Stream i = new FileStream(input, FileMode.Open, FileAccess.Read))
            using (Stream o = new FileStream(output, FileMode.Create, FileAccess.Write))
            {
                sign(i, o);
            }
        }
        #endregion

        public abstract void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer);
        public abstract void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer, objFile _obj);
        public abstract void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer, objFile _obj, string hasAl);
        public abstract void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer, string SingleNodeTag);

        public abstract void AddImageToFooter(string input, string output, string image, string signname);
        public abstract bool Verify(Stream input, string serial = null);
        public abstract List<objCerticificate> Verify(Stream iStream);

        public virtual bool IsNullOrWhiteSpace(string value)
        {
            return value == null || value.Trim().Length == 0;
        }

        public virtual void CopyTo(Stream input, Stream output)
        {
            input.CopyTo(output);
        }

        protected void CheckInputOutputAndCertificate(Stream input, Stream output, X509Certificate2 certificate)
        {
            if (input == null) throw new ArgumentNullException("input");
            if (output == null) throw new ArgumentNullException("output");
            if (certificate == null) throw new ArgumentNullException("certificate");
            if (!certificate.HasPrivateKey) throw new ArgumentException("Chứng thư số không có khóa bí mật.", "certificate");
        }
    }

    /// <summary>Office (doc, docx, xls, xlsx): ký tại chỗ qua SignerOffice.</summary>
    class OfficeSigner : DocumentSigner
    {
        public override void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer)
        {
            CheckInputOutputAndCertificate(input, output, certificate);
            string temp = Path.Combine(Path.GetTempPath(), "fileTempt" + Guid.NewGuid().ToString());
            try
            {
                using (Stream f = File.Create(temp)) CopyTo(input, f);
                SignerOffice._signDocument(temp, certificate, dteServer);
                using (Stream f = File.OpenRead(temp)) CopyTo(f, output);
            }
            finally
            {
                try { File.Delete(temp); } catch { }
            }
        }

        public override void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer, objFile _obj) { Sign(input, output, certificate, dteServer); }
        public override void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer, objFile _obj, string hasAl) { Sign(input, output, certificate, dteServer); }
        public override void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer, string SingleNodeTag) { Sign(input, output, certificate, dteServer); }
        public override void AddImageToFooter(string input, string output, string image, string signname) { }
        public override bool Verify(Stream input, string serial = null) { return false; }
        public override List<objCerticificate> Verify(Stream iStream) { return new List<objCerticificate>(); }
    }
}
