/*
 * Builds an enveloped XML-DSig signature in two steps without using a real private key here.
 * HashFile runs SignedXml over the whole document with a throwaway RSA key. It does this only to
 * obtain the reference digest, stored as Base64 in DigestValue, and the SHA-1 hash of the
 * canonical SignedInfo, stored in HashBytes. JoinSignatureXML then writes a Signature element by
 * hand from a digest string, signature bytes and a certificate passed as arguments, and appends it
 * into the same document. The document must not change between the two calls, or the written
 * digest no longer matches its content.
 */
using System;
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;

namespace IXVILIA.Signer.Lib
{
    public class XmlSignature
    {
        #region --- Fields
        /// <summary>
        /// Backing field for Instance; null until the first read.
        /// </summary>
        private static XmlSignature instance;
        #endregion
        #region --- Properties
        public XmlDocument XmlDocument { get; private set; }
        public string PinCode { get; set; }
        public X509Certificate2 Certificate { get; set; }
        public byte[] HashBytes { get; set; }
        public string DigestValue { get; set; }


        /// <summary>
        /// Node cha cua cac node ki vao
        /// </summary>
        public static string SingleNodeTagPhieuGNHS
        {
            get
            {
                return "PhieuGNHS/CKyDTu";
            }
        }

        /// <summary>
        /// Thuc hien ki
        /// </summary>
        public static XmlSignature Instance
        {
            // Created on first read and returned on every later read, though the public
            // constructor still allows separate instances.
            get
            {
                if (instance == null)
                    instance = new XmlSignature();

                return instance;
            }
        }
        #endregion

        #region --- Method
        /// <summary>
        /// Contructor function
        /// </summary>
        public XmlSignature()
        {

        }

        /// <summary>
        /// Tiến hành băm nội dung XML cần ký.
        /// </summary>
        /// <param name="doc">xml doc.</param>
        public void HashFile(XmlDocument doc)
        {
            // Create a SignedXml object.
            doc.PreserveWhitespace = false;
            SignedXml signedXml = new SignedXml(doc);

            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigC14NTransformUrl;
            signedXml.SignedInfo.CanonicalizationMethodObject.Algorithm = SignedXml.XmlDsigC14NTransformUrl;
            // Add a signature element to the message.
            Signature xmlSignature = signedXml.Signature;

            // An empty URI references the whole document; the enveloped-signature transform drops
            // the Signature element before digesting, so the digest stays valid once the signature
            // is inserted.
            Reference reference = new Reference("");
            reference.DigestMethod = SignedXml.XmlDsigSHA1Url;
            XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
            reference.AddTransform(env);
            xmlSignature.SignedInfo.AddReference(reference);

            // Compute the signature.
            RSACryptoServiceProvider Key = new RSACryptoServiceProvider();
            signedXml.SigningKey = Key;
            signedXml.SignedInfo.SignatureMethod = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
            try
            {
                signedXml.ComputeSignature();
            }
            catch (System.Exception)
            {
            }

            // ComputeSignature fills the reference digest, the SHA-1 of the canonicalized document
            // without its Signature, kept as Base64 for the DigestValue element.
            this.DigestValue = Convert.ToBase64String(reference.DigestValue);

            // Looking up rsa-sha1 yields a description whose CreateDigest returns SHA-1, so
            // HashBytes ends up 20 bytes long.
            SignatureDescription signatureDescription = CryptoConfig.CreateFromName("http://www.w3.org/2000/09/xmldsig#rsa-sha1") as SignatureDescription;
            HashAlgorithm hashAlgorithm = signatureDescription.CreateDigest();

            // The canonicalization transform still holds the SignedInfo that ComputeSignature
            // loaded, so its output stream is the byte sequence a signer must sign.
            this.HashBytes = hashAlgorithm.ComputeHash(signedXml.SignedInfo.CanonicalizationMethodObject.GetOutput(typeof(System.IO.Stream)) as System.IO.Stream);
        }

        /// <summary>
        /// Thực hiện ghép chữ ký vào nội dung xml cần ký. 
        /// </summary>
        /// <param name="doc">xml doc.</param>
        /// <param name="DigestValueText">chuoi ma hoa.</param>
        /// <param name="HashReturn">du lieu dung lam chu ki.</param>
        /// <param name="cert">chung thu dung de ki (public cert)</param>
        /// <param name="root">Node dung de gan cu ki</param>
        /// <returns>Tra ve cai xml da gan nhung node ki</returns>
        public XmlDocument JoinSignatureXML(XmlDocument doc, string DigestValueText, byte[] HashReturn, X509Certificate2 cert, XmlNode root)
        {
            // The elements below repeat the algorithm values HashFile used (C14N, rsa-sha1, empty
            // URI, enveloped transform, SHA-1), so a verifier recomputes the digest the same way.
            XmlElement signature = doc.CreateElement("Signature");
            signature.SetAttribute("Id", "sigid");
            signature.SetAttribute("xmlns", "http://www.w3.org/2000/09/xmldsig#");

            XmlElement signedInfo = doc.CreateElement("SignedInfo");

            XmlElement canonicalizationMethod = doc.CreateElement("CanonicalizationMethod");
            canonicalizationMethod.SetAttribute("Algorithm", "http://www.w3.org/TR/2001/REC-xml-c14n-20010315");
            signedInfo.AppendChild(canonicalizationMethod);

            XmlElement signatureMethod = doc.CreateElement("SignatureMethod");
            signatureMethod.SetAttribute("Algorithm", "http://www.w3.org/2000/09/xmldsig#rsa-sha1");
            signedInfo.AppendChild(signatureMethod);

            XmlElement reference = doc.CreateElement("Reference");
            reference.SetAttribute("URI", "");

            XmlElement transforms = doc.CreateElement("Transforms");
            reference.AppendChild(transforms);

            XmlElement transform = doc.CreateElement("Transform");
            transform.SetAttribute("Algorithm", "http://www.w3.org/2000/09/xmldsig#enveloped-signature");
            transforms.AppendChild(transform);

            XmlElement digestMethod = doc.CreateElement("DigestMethod");
            digestMethod.SetAttribute("Algorithm", "http://www.w3.org/2000/09/xmldsig#sha1");
            reference.AppendChild(digestMethod);

            XmlElement digestValue = doc.CreateElement("DigestValue");
            // The caller supplies the Base64 digest, for example DigestValue from HashFile, and it
            // is inserted without any check.
            digestValue.InnerText = DigestValueText;
            reference.AppendChild(digestValue);

            signedInfo.AppendChild(reference);
            signature.AppendChild(signedInfo);

            XmlElement signatureValue = doc.CreateElement("SignatureValue");
            // HashReturn is only Base64-encoded here; no signing happens in this method, so it
            // must already be the RSA signature over the SignedInfo hash.
            signatureValue.InnerText = Convert.ToBase64String(HashReturn);
            signature.AppendChild(signatureValue);

            XmlElement keyInfo = doc.CreateElement("KeyInfo");

            XmlElement keyValue = doc.CreateElement("KeyValue");
            XmlDocumentFragment keyValueFragment = doc.CreateDocumentFragment();
            // Passing false exports only the public parameters, as an RSAKeyValue fragment.
            keyValueFragment.InnerXml = cert.PublicKey.Key.ToXmlString(false);
            keyValue.AppendChild(keyValueFragment);

            XmlElement x509Data = doc.CreateElement("X509Data");
            XmlDocumentFragment x509DataFragment = doc.CreateDocumentFragment();
            // RawData is the certificate's DER encoding.
            x509DataFragment.InnerXml = "<X509Certificate>" + Convert.ToBase64String(cert.RawData) + "</X509Certificate>";
            x509Data.AppendChild(x509DataFragment);

            keyInfo.AppendChild(keyValue);
            keyInfo.AppendChild(x509Data);
            signature.AppendChild(keyInfo);

            // Because the enveloped transform strips the signature wherever it sits, the signature
            // can go under root or, when root is null, become the last child of the document
            // element.
            if (root != null)
            {
                root.AppendChild(signature);
            }
            else
            {
                doc.DocumentElement.AppendChild(signature);
            }

            doc.PreserveWhitespace = false;
            // The document object that was passed in is modified in place and returned.
            return doc;
        }

        #endregion
    }
}
