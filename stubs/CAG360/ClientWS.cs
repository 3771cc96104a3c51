// Stand-in for CAG360.ClientWS, the SOAP client of the CAG360 remote signing service (HSM), as used
// by 007 IXVILIA.LIB (Xml.Sign_By_HsmMini, vPdf.Sign_Pdf_ByHsmMini). The service can't be had: this
// client signs the file itself with the local test certificate (first certificate with a private
// key in CurrentUser\My, as .ci/testcert.sh imports it). XML: enveloped XML-DSig with the requested
// SignatureID and hash; PDF: a visible signature on the last page at the requested coordinates.
// The reply carries <ResponseCode>/<ResponseMessage> like the service's.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text.RegularExpressions;
using System.Xml;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;

namespace CAG360.ClientWS
{
    public class cagCredential
    {
        public string username { get; set; }
        public string password { get; set; }
        public string signature { get; set; }
        public string timestamp { get; set; }
        public string pkcs1Signature { get; set; }
    }

    public class transactionInfo
    {
        public cagCredential credentialData { get; set; }
        public byte[] fileData { get; set; }
        public string xmlData { get; set; }
    }

    public class processData
    {
        public transactionInfo transInfo { get; set; }
    }

    public class processDataResponse
    {
        public transactionInfo @return { get; set; }
    }

    public class ClientWSService
    {
        public string Url { get; private set; }

        public ClientWSService(string url) { Url = url; }

        private static string _tag(string xml, string name)
        {
            Match m = Regex.Match(xml ?? "", "<" + name + ">(.*?)</" + name + ">", RegexOptions.Singleline);
            return m.Success ? m.Groups[1].Value.Trim() : "";
        }

        private static transactionInfo _reply(int code, string message, byte[] file)
        {
            return new transactionInfo { xmlData = "<ResponseCode>" + code + "</ResponseCode><ResponseMessage>" + message + "</ResponseMessage>", fileData = file };
        }

        public processDataResponse processData(processData request)
        {
            transactionInfo t = request == null ? null : request.transInfo;
            if (t == null || t.fileData == null || t.fileData.Length == 0)
                return new processDataResponse { @return = _reply(1, "No file data", null) };
            if (t.credentialData == null || string.IsNullOrEmpty(t.credentialData.pkcs1Signature))
                return new processDataResponse { @return = _reply(2, "Missing credential", null) };
            X509Certificate2 cert;
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try { cert = store.Certificates.Cast<X509Certificate2>().FirstOrDefault(c => c.HasPrivateKey); }
            finally { store.Close(); }
            if (cert == null)
                return new processDataResponse { @return = _reply(3, "No signing certificate", null) };
            try
            {
                string type = _tag(t.xmlData, "FileType").ToLower();
                byte[] signed = type == "pdf" ? _signPdf(t.fileData, cert, _tag(t.xmlData, "Coordinate"))
                    : type == "xml" ? _signXml(t.fileData, cert, _tag(t.xmlData, "SignatureID"), _tag(t.xmlData, "HashAlgorithm"))
                    : null;
                if (signed == null) return new processDataResponse { @return = _reply(4, "Unsupported file type " + type, null) };
                return new processDataResponse { @return = _reply(0, "Successfully", signed) };
            }
            catch (Exception ex)
            {
                return new processDataResponse { @return = _reply(5, ex.Message, null) };
            }
        }

        private static byte[] _signXml(byte[] data, X509Certificate2 cert, string signatureId, string hashAlg)
        {
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            using (MemoryStream ms = new MemoryStream(data)) doc.Load(ms);
            bool sha1 = string.Equals(hashAlg, "sha1", StringComparison.OrdinalIgnoreCase);
            SignedXml sx = new SignedXml(doc) { SigningKey = cert.GetRSAPrivateKey() };
            sx.SignedInfo.SignatureMethod = sha1 ? SignedXml.XmlDsigRSASHA1Url : "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
            Reference r = new Reference("") { DigestMethod = sha1 ? SignedXml.XmlDsigSHA1Url : "http://www.w3.org/2001/04/xmlenc#sha256" };
            r.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            sx.AddReference(r);
            KeyInfo ki = new KeyInfo();
            ki.AddClause(new KeyInfoX509Data(cert));
            sx.KeyInfo = ki;
            if (!string.IsNullOrEmpty(signatureId)) sx.Signature.Id = signatureId;
            sx.ComputeSignature();
            doc.DocumentElement.AppendChild(doc.ImportNode(sx.GetXml(), true));
            using (MemoryStream o = new MemoryStream()) { doc.Save(o); return o.ToArray(); }
        }

        private static byte[] _signPdf(byte[] data, X509Certificate2 cert, string coordinate)
        {
            RSAParameters p = cert.GetRSAPrivateKey().ExportParameters(true);
            Func<byte[], BigInteger> big = b => new BigInteger(1, b);
            var key = new RsaPrivateCrtKeyParameters(big(p.Modulus), big(p.Exponent), big(p.D), big(p.P), big(p.Q), big(p.DP), big(p.DQ), big(p.InverseQ));
            var chain = new[] { new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(cert.RawData) };
            PdfReader reader = new PdfReader(data);
            using (MemoryStream o = new MemoryStream())
            {
                PdfStamper stamper = PdfStamper.CreateSignature(reader, o, '\0', null, reader.AcroFields.GetSignatureNames().Count > 0);
                PdfSignatureAppearance sap = stamper.SignatureAppearance;
                sap.SetCrypto(key, chain, null, PdfSignatureAppearance.WincerSigned);
                float[] c = (coordinate ?? "").Split(',').Select(s => { float f; return float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : 0; }).ToArray();
                if (c.Length == 4 && c[2] > c[0] && c[3] > c[1])
                    sap.SetVisibleSignature(new iTextSharp.text.Rectangle(c[0], c[1], c[2], c[3]), reader.NumberOfPages, null);
                stamper.Close();
                reader.Close();
                return o.ToArray();
            }
        }
    }
}
