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
            // Chữ tiếng Việt: times.ttf trong thư mục Fonts, như các dấu "Ký bởi" khác (Files._addImageToFooterPdf);
            // Acro6Layers: không vẽ lớp "Signature Not Verified" và dấu "?" của iText.
            sap.Layer2Font = new Font(BaseFont.CreateFont(Environment.GetFolderPath(Environment.SpecialFolder.Fonts) + "\\times.ttf", BaseFont.IDENTITY_H, true));
            sap.Acro6Layers = true;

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
                    signatureStatus = pkcs7.Verify() && (fields.SignatureCoversWholeDocument(name) || _onlyValidationDataAfter(reader, fields, name))
                });
            }
            reader.Close();
            return list;
        }

        private static readonly PdfName _dss = new PdfName("DSS"), _rfc3161 = new PdfName("ETSI.RFC3161");

        /// <summary>
        /// Các bản sửa sau chữ ký chỉ thêm dữ liệu kiểm tra (DSS của PdfEnrichLT, dấu thời gian tài liệu): catalog và mọi
        /// đối tượng có lúc ký giữ nguyên, trừ khóa /DSS thêm vào, trường dấu thời gian tài liệu thêm cuối /Fields, /Annots
        /// và ngày sửa (/ModDate) mà mỗi lần ghi thêm cập nhật.
        /// </summary>
        private static bool _onlyValidationDataAfter(PdfReader reader, AcroFields fields, string name)
        {
            PdfReader signed = new PdfReader(fields.ExtractRevision(name));
            try
            {
                if (!_same(signed.Trailer.Get(PdfName.Root), reader.Trailer.Get(PdfName.Root))) return false;
                for (int i = 1; i < signed.XrefSize; i++)
                    if (!_same(signed.GetPdfObject(i), reader.GetPdfObject(i))) return false;
                return true;
            }
            finally
            {
                signed.Close();
            }
        }

        /// <summary>a: đối tượng lúc ký (null: chưa có), b: cùng số đối tượng trong bản cuối.</summary>
        private static bool _same(PdfObject a, PdfObject b)
        {
            if (a == null || b == null) return a == null;
            if (a.Type != b.Type) return false;
            if (a.IsIndirect()) return ((PdfIndirectReference)a).Number == ((PdfIndirectReference)b).Number && ((PdfIndirectReference)a).Generation == ((PdfIndirectReference)b).Generation;
            if (a.IsArray())
            {
                PdfArray x = (PdfArray)a, y = (PdfArray)b;
                if (y.Size < x.Size) return false;
                for (int i = 0; i < y.Size; i++)
                    if (i < x.Size ? !_same(x[i], y[i]) : !_isDocTimeStamp(PdfReader.GetPdfObject(y[i]) as PdfDictionary)) return false;
                return true;
            }
            if (a.IsDictionary() || a.IsStream())
            {
                PdfDictionary x = (PdfDictionary)a, y = (PdfDictionary)b;
                foreach (PdfName k in x.Keys) if (!_same(x.Get(k), y.Get(k)) && !PdfName.Moddate.Equals(k)) return false;
                foreach (PdfName k in y.Keys) if (!x.Contains(k) && !_dss.Equals(k)) return false;
                return !a.IsStream() || Org.BouncyCastle.Utilities.Arrays.AreEqual(PdfReader.GetStreamBytesRaw((PrStream)a), PdfReader.GetStreamBytesRaw((PrStream)b));
            }
            return a.ToString() == b.ToString();
        }

        /// <summary>Trường (hay widget của trường) chữ ký dấu thời gian tài liệu (SubFilter ETSI.RFC3161).</summary>
        private static bool _isDocTimeStamp(PdfDictionary field)
        {
            if (field != null && field.Get(PdfName.V) == null) field = PdfReader.GetPdfObject(field.Get(PdfName.Parent)) as PdfDictionary;
            PdfDictionary v = field == null ? null : PdfReader.GetPdfObject(field.Get(PdfName.V)) as PdfDictionary;
            return v != null && _rfc3161.Equals(v.Get(PdfName.Subfilter));
        }
    }
}
