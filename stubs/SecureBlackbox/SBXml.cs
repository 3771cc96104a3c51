// Stand-in for SecureBlackbox (EldoS/nsoftware) XML-DSig: the members that 006 Signer.Sign_Enveloped_BHXH and
// Sign_Enveloped_HD_TT78 call. The DOM types wrap System.Xml; TElXMLSigner.Save builds the enveloped signature
// with System.Security.Cryptography.Xml.SignedXml (references, transforms, key info and objects as set on it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace SBUtils
{
    public static class __Global
    {
        public static string LicenseKey { get; private set; }
        public static void SetLicenseKey(string key) { LicenseKey = key; }
        public static void Initialize() { }
    }
}

namespace SBX509
{
    public class TElX509Certificate
    {
        public X509Certificate2 Certificate { get; private set; }
        public void FromX509Certificate2(X509Certificate2 cert, bool copyPrivateKey) { Certificate = cert; }
    }
}

namespace SBXMLCore
{
    public class TElXMLDOMNode
    {
        public TElXMLDOMNode(XmlNode node) { Node = node; }
        public XmlNode Node { get; }
        public TElXMLDOMNode AppendChild(TElXMLDOMNode child) { Node.AppendChild(child.Node); return child; }
    }

    public class TElXMLDOMElement : TElXMLDOMNode
    {
        public TElXMLDOMElement(XmlElement el) : base(el) { }
        public XmlElement Element { get { return (XmlElement)Node; } }
        public void SetAttribute(string name, string value) { Element.SetAttribute(name, value); }
        public string TextContent { get { return Element.InnerText; } set { Element.InnerText = value; } }
    }

    public class TElXMLNodeSet
    {
        private readonly XmlNodeList _list;
        public TElXMLNodeSet(XmlNodeList list) { _list = list; }
        public int Count { get { return _list.Count; } }
        public TElXMLDOMNode this[int index] { get { return new TElXMLDOMNode(_list[index]); } }
    }

    public class TElXMLDOMDocument
    {
        public XmlDocument Document { get; private set; } = new XmlDocument { PreserveWhitespace = true };
        public void LoadFromFile(string fileName) { Document.Load(fileName); }
        public void LoadFromStream(Stream stream, string encoding, bool preserveWhitespace)
        {
            Document.PreserveWhitespace = true;
            Document.Load(stream);
        }
        public void SaveToFile(string fileName) { Document.Save(fileName); }
        public TElXMLNodeSet SelectNodes(string xpath) { return new TElXMLNodeSet(Document.SelectNodes(xpath)); }
        public TElXMLDOMNode SelectFirstNode(string xpath)
        {
            XmlNode n = Document.SelectSingleNode(xpath);
            return n == null ? null : new TElXMLDOMNode(n);
        }
        public TElXMLDOMElement CreateElement(string name) { return new TElXMLDOMElement(Document.CreateElement(name)); }
        public TElXMLDOMElement CreateElementNS(string namespaceURI, string name) { return new TElXMLDOMElement(Document.CreateElement(name, namespaceURI)); }
    }
}

namespace SBXMLTransform
{
    public class TElXMLTransform { }
    public class TElXMLEnvelopedSignatureTransform : TElXMLTransform { }
}

namespace SBXMLUtils
{
    public enum TSBXMLDateTimeFormat { dfLocal, dfUTC }

    public static class __Global
    {
        public static string DateTimeToXMLString(DateTime value, TSBXMLDateTimeFormat format)
        {
            return format == TSBXMLDateTimeFormat.dfUTC
                ? value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ")
                : value.ToString("yyyy-MM-ddTHH:mm:ss");
        }
    }
}

namespace SBXMLSec
{
    public enum System_SignatureMethod { smRSASHA1, smRSASHA256, smRSASHA384, smRSASHA512 }
    public enum MAC_Algorithm { mtSHA1, mtSHA256, mtSHA384, mtSHA512 }
    public enum Hash_Algorithm { daSHA1, daSHA256, daSHA384, daSHA512 }
    public enum TSBXMLSignatureType { stEnveloped, stEnveloping, stDetached }
    public enum Canonicalization_Method { cmCanonicalXMLWithoutComments, cmCanonicalXMLWithComments, cmExclusiveCanonicalXMLWithoutComments, cmExclusiveCanonicalXMLWithComments }
    public enum Signature_Method_Type { smByKey, smByMAC }
    public enum IncludeDataParams { kdCertificate, kdKeyValue, kdSubjectName, kdIssuerSerial }

    public class TElXMLTransformChain : List<SBXMLTransform.TElXMLTransform> { }

    public class TElXMLReference
    {
        public short DigestMethod { get; set; }
        public string URI { get; set; } = "";
        public TElXMLTransformChain TransformChain { get; } = new TElXMLTransformChain();
    }

    public class TElXMLReferenceList : List<TElXMLReference> { }

    public class TElXMLKeyInfoX509Data
    {
        public TElXMLKeyInfoX509Data(bool ownCertificate) { }
        public bool IncludeKeyValue { get; set; }
        public short IncludeDataParams { get; set; }
        public SBX509.TElX509Certificate Certificate { get; set; }
    }
}

namespace SBXMLSig
{
    using SBXMLCore;
    using SBXMLSec;

    public class TElXMLObject
    {
        public string ID { get; set; }
        public List<TElXMLDOMElement> DataList { get; } = new List<TElXMLDOMElement>();
    }

    public class TElXMLSignature
    {
        public string ID { get; set; }
        public string SignaturePrefix { get; set; }
        public List<TElXMLObject> Objects { get; } = new List<TElXMLObject>();
    }

    public class TElXMLSigner
    {
        public short SignatureMethod { get; set; }
        public short MACMethod { get; set; }
        public short SignatureType { get; set; }
        public short CanonicalizationMethod { get; set; }
        public short SignatureMethodType { get; set; }
        public TElXMLReferenceList References { get; set; } = new TElXMLReferenceList();
        public string KeyName { get; set; }
        public bool IncludeKey { get; set; }
        public TElXMLKeyInfoX509Data KeyData { get; set; }
        public TElXMLSignature Signature { get; } = new TElXMLSignature();

        private static readonly string[] _signatureUrls = { SignedXml.XmlDsigRSASHA1Url, "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256", "http://www.w3.org/2001/04/xmldsig-more#rsa-sha384", "http://www.w3.org/2001/04/xmldsig-more#rsa-sha512" };
        private static readonly string[] _digestUrls = { SignedXml.XmlDsigSHA1Url, "http://www.w3.org/2001/04/xmlenc#sha256", "http://www.w3.org/2001/04/xmldsig-more#sha384", "http://www.w3.org/2001/04/xmlenc#sha512" };
        private static readonly string[] _c14nUrls = { SignedXml.XmlDsigC14NTransformUrl, SignedXml.XmlDsigC14NWithCommentsTransformUrl, SignedXml.XmlDsigExcC14NTransformUrl, SignedXml.XmlDsigExcC14NWithCommentsTransformUrl };

        private bool _ready;

        /// <summary>The digests are computed in Save, once the objects and the place of the signature are known.</summary>
        public void UpdateReferencesDigest()
        {
            if (References == null || References.Count == 0) throw new InvalidOperationException("No references to sign.");
            _ready = true;
        }

        public void GenerateSignature()
        {
            X509Certificate2 cert = KeyData?.Certificate?.Certificate;
            if (cert == null || !cert.HasPrivateKey) throw new CryptographicException("No signing certificate with a private key.");
            if (!_ready) UpdateReferencesDigest();
        }

        /// <summary>Signs and appends the Signature element under node (enveloped).</summary>
        public void Save(ref TElXMLDOMNode node)
        {
            GenerateSignature();
            XmlElement parent = (XmlElement)node.Node;
            XmlDocument doc = parent.OwnerDocument;
            X509Certificate2 cert = KeyData.Certificate.Certificate;
            RSA key = (RSA)cert.PrivateKey;

            SignedXml signedXml = new SignedXml(parent);
            signedXml.SigningKey = key;
            signedXml.SignedInfo.CanonicalizationMethod = _c14nUrls[CanonicalizationMethod];
            signedXml.SignedInfo.SignatureMethod = _signatureUrls[SignatureMethod];
            foreach (TElXMLReference r in References)
            {
                Reference reference = new Reference(r.URI ?? "") { DigestMethod = _digestUrls[r.DigestMethod] };
                foreach (var t in r.TransformChain)
                    if (t is SBXMLTransform.TElXMLEnvelopedSignatureTransform) reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                signedXml.AddReference(reference);
            }

            KeyInfo keyInfo = new KeyInfo();
            if (KeyData.IncludeKeyValue) keyInfo.AddClause(new RSAKeyValue((RSA)cert.PublicKey.Key));
            keyInfo.AddClause(new KeyInfoX509Data(cert));
            signedXml.KeyInfo = keyInfo;
            if (!string.IsNullOrEmpty(Signature.ID)) signedXml.Signature.Id = Signature.ID;

            foreach (TElXMLObject o in Signature.Objects)
            {
                XmlElement holder = doc.CreateElement("holder");
                foreach (TElXMLDOMElement d in o.DataList) holder.AppendChild(d.Element);
                DataObject data = new DataObject { Data = holder.ChildNodes };
                if (!string.IsNullOrEmpty(o.ID)) data.Id = o.ID;
                signedXml.AddObject(data);
            }

            signedXml.ComputeSignature();
            parent.AppendChild(doc.ImportNode(signedXml.GetXml(), true));
        }
    }
}
