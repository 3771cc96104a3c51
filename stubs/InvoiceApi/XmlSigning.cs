// Part of the InvoiceApi stand-in: the remote signing service's XML signature, made with the local
// test certificate (first certificate with a private key in CurrentUser\My, as .ci/testcert.sh
// imports it): enveloped XML-DSig (RSA-SHA256) with the given signature Id and the certificate.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace InvoiceApi
{
    public static class XmlSigning
    {
        public static X509Certificate2 TestCertificate()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                var cert = store.Certificates.Cast<X509Certificate2>().FirstOrDefault(c => c.HasPrivateKey);
                if (cert == null) throw new InvalidOperationException("No test certificate with a private key in CurrentUser\\My");
                return cert;
            }
            finally { store.Close(); }
        }

        public static string SignEnveloped(string xml, string signatureId)
        {
            var cert = TestCertificate();
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(xml);
            var sx = new SignedXml(doc) { SigningKey = cert.GetRSAPrivateKey() };
            sx.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
            var reference = new Reference("") { DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256" };
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            sx.AddReference(reference);
            var ki = new KeyInfo();
            ki.AddClause(new KeyInfoX509Data(cert));
            sx.KeyInfo = ki;
            sx.Signature.Id = signatureId;
            sx.ComputeSignature();
            doc.DocumentElement.AppendChild(doc.ImportNode(sx.GetXml(), true));
            return doc.OuterXml;
        }
    }
}
