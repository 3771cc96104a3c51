/*
 * Carries a subset of objCerticificate's fields, without issuer or CRL status, as settable
 * properties with no validation.
 */
namespace wSigner.Library
{
    public class objCerticificateVNPT
    {
        public objCerticificateVNPT() { }
        public string serialNumber { get; set; }
        public string subjectDN { get; set; }
        public string expriteDate { get; set; }
        public string effectDate { get; set; }
        public bool signatureStatus { get; set; }
        public string certStatus { get; set; }
    }
}
