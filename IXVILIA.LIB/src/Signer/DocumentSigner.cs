/*
 * IXVILIA.LIB.Signer.DocumentSigner: the maker's document signer as 007's and 005's callers use it
 * (For, Sign, Verify, AddImageToHeader). PDF only: signs with iTextSharp.LGPLv2.Core and the
 * certificate's private key, verifies every signature in the file; the header stamp hands on to
 * 003 IXVILIA.Signer.Lib.Files._addImageToHeaderPdf. Other file types give no signer (null).
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;

namespace IXVILIA.LIB.Signer
{
    public abstract class DocumentSigner
    {
        /// <summary>
        /// Bộ ký theo phần mở rộng (đường dẫn hoặc ".pdf"); không hỗ trợ thì trả về null
        /// </summary>
        public static DocumentSigner For(string pathOrExtension)
        {
            string _ext = Path.GetExtension(pathOrExtension ?? "");
            if (string.IsNullOrEmpty(_ext)) _ext = pathOrExtension ?? "";
            if (_ext.ToLower().TrimStart('.') == "pdf") return new PdfDocumentSigner();
            return null;
        }

        public abstract void Sign(string input, string output, X509Certificate2 cert, DateTime signDate, object formType);
        public abstract bool Verify(Stream input, string serial);
        public abstract void AddImageToHeader(string input, string output, string image, string text);
    }

    public class PdfDocumentSigner : DocumentSigner
    {
        public override void Sign(string input, string output, X509Certificate2 cert, DateTime signDate, object formType)
        {
            RSAParameters _p = cert.GetRSAPrivateKey().ExportParameters(true);
            ICipherParameters _key = new RsaPrivateCrtKeyParameters(_big(_p.Modulus), _big(_p.Exponent), _big(_p.D),
                _big(_p.P), _big(_p.Q), _big(_p.DP), _big(_p.DQ), _big(_p.InverseQ));
            var _chain = new[] { new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(cert.RawData) };

            PdfReader _reader = new PdfReader(input);
            using (FileStream _out = new FileStream(output, FileMode.Create, FileAccess.Write))
            {
                int _oldSigCount = _reader.AcroFields.GetSignatureNames().Count;
                PdfStamper _stamper = PdfStamper.CreateSignature(_reader, _out, '\0', null, _oldSigCount > 0);
                PdfSignatureAppearance _sap = _stamper.SignatureAppearance;
                _sap.SetCrypto(_key, _chain, null, PdfSignatureAppearance.WincerSigned);
                _sap.SignDate = signDate;
                _sap.Reason = "Ký số hóa đơn";
                var _page = _reader.GetPageSize(1);
                float _y = 45 * (_oldSigCount / 5);
                _sap.SetVisibleSignature(new iTextSharp.text.Rectangle(_page.GetRight(210), _y, _page.GetRight(210) + 210, _y + 25), 1, null);
                _stamper.Close();
            }
            _reader.Close();
        }

        /// <summary>
        /// Đúng khi tệp có chữ ký, mọi chữ ký hợp lệ và (nếu có serial) có chữ ký của chứng thư có serial đó
        /// </summary>
        public override bool Verify(Stream input, string serial)
        {
            PdfReader _reader = new PdfReader(input);
            try
            {
                AcroFields _af = _reader.AcroFields;
                var _names = _af.GetSignatureNames();
                if (_names.Count == 0) return false;
                bool _hasSerial = string.IsNullOrEmpty(serial);
                foreach (string _name in _names)
                {
                    PdfPkcs7 _pk = _af.VerifySignature(_name);
                    if (!_pk.Verify()) return false;
                    if (!_hasSerial && _pk.SigningCertificate.SerialNumber.Equals(new BigInteger(serial, 16))) _hasSerial = true;
                }
                return _hasSerial;
            }
            finally { _reader.Close(); }
        }

        public override void AddImageToHeader(string input, string output, string image, string text)
        {
            IXVILIA.Signer.Lib.Files._addImageToHeaderPdf(input, output, image, text);
        }

        private static BigInteger _big(byte[] b) { return new BigInteger(1, b); }
    }
}
