/*
 * Plain holder for certificate details with a signature-status flag; dates and statuses are free
 * strings, unchecked and formatted however the setter supplies them.
 */
namespace wSigner.Library
{
    public class objCerticificate
    {
        public objCerticificate()
        {
        }
        public string serialNumber { get; set; }
        public string subjectDN { get; set; }
        public string issuer { get; set; }
        public string expriteDate { get; set; }
        public string effectDate { get; set; }
        public bool signatureStatus { get; set; }
        public string certStatus { get; set; }
        public string certStatusCRL { get; set; }
    }
}
