using IXVILIA.Signer.Lib;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using wSigner.BCT;
using wSigner.Library;

namespace wSigner
{
    /// <summary>
    /// Ký PDF: chữ ký CMS tách rời (MakeSignature của iTextSharp), hình/chữ hiển thị theo objFile,
    /// dấu thời gian khi objFile.isTimeStamp, bổ sung DSS (PAdES-LT) khi objFile.isEnrichLT.
    /// </summary>
    class PdfSigner : DocumentSigner
    {
        public override void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer)
        {
            _sign(input, output, certificate, dteServer, null);
        }

        public override void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer, objFile _obj)
        {
            _sign(input, output, certificate, dteServer, _obj);
        }

        public override void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer, objFile _obj, string hasAl)
        {
            _sign(input, output, certificate, dteServer, _obj);
        }

        public override void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer, string SingleNodeTag)
        {
            _sign(input, output, certificate, dteServer, null);
        }

        private void _sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer, objFile _obj)
        {
            CheckInputOutputAndCertificate(input, output, certificate);
            PdfReader reader = new PdfReader(input);
            MemoryStream signedStream = new MemoryStream();
            PdfStamper stamper = PdfStamper.CreateSignature(reader, signedStream, '\0', null, true);
            PdfSignatureAppearance sap = stamper.SignatureAppearance;
            sap.SignDate = dteServer;
            if (_obj != null) _appearance(sap, reader, certificate, dteServer, _obj);

            var chain = new List<Org.BouncyCastle.X509.X509Certificate> { new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(certificate.RawData) };
            ITsaClient tsa = null;
            if (_obj != null && NumberUtils._attemptConvertBool(_obj.isTimeStamp))
            {
                // tsaCode: true = TSA (RFC 3161) của cơ quan chứng thực, false = hub BCT.
                ITSAClient client = new BCTSignFile().getTSAClientBouncycastle(_obj.tsaCode ? "TSA TIMESTMAP" : "BCT TIMESTMAP");
                if (client != null) tsa = new TsaClientAdapter(client);
            }
            using (var signature = new X509Certificate2Signature(certificate, _hashAlgorithm(certificate, _obj)))
            {
                MakeSignature.SignDetached(sap, signature, chain, null, null, tsa, 0, CryptoStandard.Cms);
            }
            byte[] signedPdf = signedStream.ToArray();
            reader.Close();

            if (_obj != null && PdfEnrichLT.IsEnabled(_obj.isEnrichLT))
            {
                try
                {
                    signedPdf = PdfEnrichLT.Enrich(signedPdf);
                }
                catch (Exception ex)
                {
                    throw new EnrichLTException(ex.Message, ex);
                }
            }
            output.Write(signedPdf, 0, signedPdf.Length);
        }

        /// <summary>Lần đầu: SHA-256 (SHA-1 nếu chứng thư sha1RSA); lần ký lại: thuật toán còn lại.</summary>
        private static string _hashAlgorithm(X509Certificate2 cert, objFile _obj)
        {
            bool sha1Cert = cert.SignatureAlgorithm != null && cert.SignatureAlgorithm.FriendlyName != null && cert.SignatureAlgorithm.FriendlyName.ToLower() == "sha1rsa";
            if (_obj == null) return sha1Cert ? "SHA-1" : "SHA-256";
            if (Library.Publib._getValueToString(_obj.hashAlgorithm) == "") _obj.hashAlgorithm = sha1Cert ? "SHA-1" : "SHA-256";
            else _obj.hashAlgorithm = _obj.hashAlgorithm == "SHA-256" ? "SHA-1" : "SHA-256";
            return _obj.hashAlgorithm;
        }

        private static void _appearance(PdfSignatureAppearance sap, PdfReader reader, X509Certificate2 cert, DateTime dteSign, objFile _obj)
        {
            int page = _obj.PageSign == SEnum.PAGESIGN.PAGESIGN_FIRST ? 1 : reader.NumberOfPages;
            Rectangle size = reader.GetPageSize(page);
            float w = 180, h = 50, margin = 36;
            float llx = _obj.Alignment == SEnum.ALIGNMENT.ALIGN_LEFT ? margin
                : _obj.Alignment == SEnum.ALIGNMENT.ALIGN_CENTER ? (size.Width - w) / 2 : size.Width - w - margin;
            Rectangle rect = new Rectangle(llx, margin, llx + w, margin + h);
            string[] pos = (_obj.SignPosition ?? "").Split(',');
            float[] p = new float[4];
            if (pos.Length == 4 && float.TryParse(pos[0], out p[0]) && float.TryParse(pos[1], out p[1]) && float.TryParse(pos[2], out p[2]) && float.TryParse(pos[3], out p[3]))
                rect = new Rectangle(p[0], p[1], p[2], p[3]);

            string signedBy = Library.Publib._getValueToString(_obj.SignedBy);
            if (signedBy == "") signedBy = cert.GetNameInfo(X509NameType.SimpleName, false);
            string text = "Ký bởi: " + signedBy;
            if (_obj.DisplaySignDate == SEnum.HienThiNgayKy.AN_GIO_KY) text += "\nNgày ký: " + dteSign.ToString("dd/MM/yyyy");
            else if (_obj.DisplaySignDate != SEnum.HienThiNgayKy.AN_TOAN_BO && _obj.DisplaySignDate != SEnum.HienThiNgayKy.AN_KY_BOI_NGAY_KY)
                text += "\nNgày ký: " + dteSign.ToString("dd/MM/yyyy HH:mm:ss");
            else text = "";
            if (Library.Publib._getValueToString(_obj.Description) != "") text += "\n" + _obj.Description;
            if (NumberUtils._attemptConvertBool(_obj.HideText)) text = "";
            sap.Layer2Text = text == "" ? " " : text;

            string image = IXVILIA.Signer.Lib.Publib.PathImage + "chukydientu.png";
            if (File.Exists(image))
            {
                sap.SignatureGraphic = Image.GetInstance(image);
                sap.Render = PdfSignatureAppearance.SignatureRender.GraphicAndDescription;
            }
            sap.SetVisibleSignature(rect, page, null);
        }

        public override void AddImageToFooter(string input, string output, string image, string signname)
        {
            Files._addImageToFooterPdf(input, output, image, signname);
        }

        public override bool Verify(Stream input, string serial = null)
        {
            foreach (objCerticificate c in Verify(input))
                if (c.signatureStatus && (serial == null || string.Equals(c.serialNumber, serial, StringComparison.OrdinalIgnoreCase))) return true;
            return false;
        }

        public override List<objCerticificate> Verify(Stream iStream)
        {
            List<objCerticificate> list = new List<objCerticificate>();
            PdfReader reader = new PdfReader(iStream);
            AcroFields fields = reader.AcroFields;
            foreach (string name in fields.GetSignatureNames())
            {
                PdfPkcs7 pkcs7 = fields.VerifySignature(name);
                X509Certificate2 cert = new X509Certificate2(pkcs7.SigningCertificate.GetEncoded());
                list.Add(new objCerticificate
                {
                    serialNumber = cert.SerialNumber,
                    subjectDN = cert.Subject,
                    issuer = cert.Issuer,
                    expriteDate = cert.NotAfter.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                    effectDate = cert.NotBefore.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                    signatureStatus = pkcs7.Verify() && fields.SignatureCoversWholeDocument(name)
                });
            }
            reader.Close();
            return list;
        }
    }
}
