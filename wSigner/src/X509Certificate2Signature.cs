/*
 * Adapts a Windows certificate with a private key to iTextSharp's external-signature interface, so
 * PDF signing can ask it for a digest name, the algorithm family and raw signatures. The
 * constructor fixes the digest name once. Sign then hashes and signs each message with the
 * certificate's CAPI RSA key and logs how long that took.
 */
using iTextSharp.text.pdf.security;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using wSigner.Library;

namespace wSigner
{
    public class X509Certificate2Signature : IExternalSignature, System.IDisposable
    {
        private string hashAlgorithm;
        private X509Certificate2 certificate;
        public X509Certificate2Signature(X509Certificate2 certificate, string hashAlgorithm)
        {
            if (!certificate.HasPrivateKey) throw new System.ArgumentException("No private key.");

            this.certificate = certificate;
            // The name passes through the library's allowed-digest table and back, so equivalent
            // spellings end as one canonical name used by both Sign and GetHashAlgorithm.
            this.hashAlgorithm = DigestAlgorithms.GetDigest(DigestAlgorithms.GetAllowedDigests(hashAlgorithm));
        }

        public virtual byte[] Sign(byte[] message)
        {
            var sw = Stopwatch.StartNew();
            RSACryptoServiceProvider rsa = certificate.PrivateKey as RSACryptoServiceProvider;
            if (rsa == null) throw new CryptographicException(
                "Private key không phải CAPI. Chỉ hỗ trợ USB token.");
            var signature = rsa.SignData(message, hashAlgorithm);
            PerfLog.Add("ky_token", sw.ElapsedMilliseconds, "thuat toan bam " + hashAlgorithm);
            return signature;
        }
        public virtual string GetHashAlgorithm()
        {
            return this.hashAlgorithm;
        }

        public virtual string GetEncryptionAlgorithm()
        {
            return "RSA";
        }

        public void Dispose()
        {
        }
    }

}
