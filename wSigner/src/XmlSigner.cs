/*
 * Signs XML documents with an RSA key from a certificate, and checks the signatures and
 * certificates found in signed XML. Each signing overload hashes the loaded document through the
 * shared XmlSignature instance, signs that hash with SHA-1 through CAPI, and hands the signature,
 * digest and certificate back to that instance to insert a Signature block under a chosen node.
 * Verification reads the embedded X509Certificate elements. For each one it can query OCSP and
 * CRLs, validates the matching Signature element, and returns one result record per certificate.
 * Checks are retried on a whitespace-altered copy of the document, so reindented signed text can
 * still pass.
 */
using IXVILIA.Signer.Lib;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using wSigner.Library;

namespace wSigner
{
    class XmlSigner : DocumentSigner
    {
        public override void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer)
        {
            CheckInputOutputAndCertificate(input, output, certificate);

            // The key comes from CertUtil and is disposed when the block ends, after the signed
            // document has been saved.
            using (RSA rsa = _getPrivateKey(certificate))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(input);
                // HashFile leaves HashBytes and DigestValue on the shared instance, so it must run
                // before both are read below; the digest passed to JoinSignatureXML comes from
                // this same call.
                XmlSignature.Instance.HashFile(doc);
                // Hash the data
                byte[] hash = XmlSignature.Instance.HashBytes;
                // Sign hash
                byte[] signature = _signHash(rsa, hash);
                Console.WriteLine("byte signature:::" + Convert.ToBase64String(signature));
                // The Signature block goes under the node matched by the XPath constant held on
                // XmlSignature.
                XmlNode nodeParent = doc.SelectSingleNode(XmlSignature.SingleNodeTagPhieuGNHS);
                XmlDocument signedDoc = XmlSignature.Instance.JoinSignatureXML(doc, XmlSignature.Instance.DigestValue, signature, certificate, nodeParent);
                signedDoc.Save(output);
            }
        }

        /// <summary>
        /// Runs the same hash, sign and insert steps as the first overload.
        /// </summary>
        public override void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer, objFile _obj)
        {
            CheckInputOutputAndCertificate(input, output, certificate);

            using (RSA rsa = _getPrivateKey(certificate))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(input);
                XmlSignature.Instance.HashFile(doc);
                // Hash the data
                byte[] hash = XmlSignature.Instance.HashBytes;
                // Sign hash
                byte[] signature = _signHash(rsa, hash);
                Console.WriteLine("byte signature:::" + Convert.ToBase64String(signature));
                XmlNode nodeParent = doc.SelectSingleNode(XmlSignature.SingleNodeTagPhieuGNHS);
                XmlDocument signedDoc = XmlSignature.Instance.JoinSignatureXML(doc, XmlSignature.Instance.DigestValue, signature, certificate, nodeParent);
                signedDoc.Save(output);
            }
        }

        /// <summary>
        /// Same steps again; the hash is still signed under SHA-1 by _signHash.
        /// </summary>
        public override void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer, objFile _obj, string hasAl)
        {
            CheckInputOutputAndCertificate(input, output, certificate);

            using (RSA rsa = _getPrivateKey(certificate))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(input);
                XmlSignature.Instance.HashFile(doc);
                // Hash the data
                byte[] hash = XmlSignature.Instance.HashBytes;
                // Sign hash
                byte[] signature = _signHash(rsa, hash);
                Console.WriteLine("byte signature:::" + Convert.ToBase64String(signature));
                XmlNode nodeParent = doc.SelectSingleNode(XmlSignature.SingleNodeTagPhieuGNHS);
                XmlDocument signedDoc = XmlSignature.Instance.JoinSignatureXML(doc, XmlSignature.Instance.DigestValue, signature, certificate, nodeParent);
                signedDoc.Save(output);
            }
        }

        /// <summary>
        /// Same flow, except that the caller's XPath in SingleNodeTag chooses the parent node for
        /// the Signature block.
        /// </summary>
        public override void Sign(Stream input, Stream output, X509Certificate2 certificate, DateTime dteServer, string SingleNodeTag)
        {
            CheckInputOutputAndCertificate(input, output, certificate);

            using (RSA rsa = _getPrivateKey(certificate))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(input);
                XmlSignature.Instance.HashFile(doc);
                // Hash the data
                byte[] hash = XmlSignature.Instance.HashBytes;
                // Sign hash
                byte[] signature = _signHash(rsa, hash);
                Console.WriteLine("byte signature:::" + Convert.ToBase64String(signature));
                XmlNode nodeParent = doc.SelectSingleNode(SingleNodeTag);
                XmlDocument signedDoc = XmlSignature.Instance.JoinSignatureXML(doc, XmlSignature.Instance.DigestValue, signature, certificate, nodeParent);
                signedDoc.Save(output);
            }
        }

        public override void AddImageToFooter(string input, string output, string image, string signname)
        {
        }

        /// <summary>
        /// Returns true only when the document has at least one Signature element and each of them
        /// verifies in at least one of the two whitespace forms; a document without Signature gives
        /// false. Each check uses the key embedded in its own signature.
        /// </summary>
        public override bool Verify(Stream input, string serial = null)
        {
            Boolean sig = false;
            XmlDocument xmldoc = new XmlDocument() { PreserveWhitespace = true };
            xmldoc.Load(input);
            SignedXml signedXml = new SignedXml(xmldoc);
            XmlNodeList nodeList = xmldoc.GetElementsByTagName("Signature");
            if (nodeList != null && nodeList.Count > 0)
            {
                sig = true;
                // như Verify(Stream): thử cả bản bỏ khoảng trắng (file ký 2 bước được lưu thụt dòng)
                XmlDocument xmldoc2 = new XmlDocument();
                // Reloading OuterXml without PreserveWhitespace drops insignificant whitespace,
                // which gives the second form. Both documents hold the same Signature elements in
                // the same order, so index i names the same signature in each.
                xmldoc2.LoadXml(xmldoc.OuterXml);
                XmlNodeList nodeList2 = xmldoc2.GetElementsByTagName("Signature");
                for (int i = 0; i < nodeList.Count; i++)
                {
                    SignedXml nodeSignedXml = new SignedXml(xmldoc);
                    nodeSignedXml.LoadXml((XmlElement)nodeList[i]);
                    SignedXml nodeSignedXml2 = new SignedXml(xmldoc2);
                    nodeSignedXml2.LoadXml((XmlElement)nodeList2[i]);
                    if (!nodeSignedXml.CheckSignature() && !nodeSignedXml2.CheckSignature())
                        sig = false;
                }
            }
            return sig;
        }
        /// <summary>
        /// Builds one objCerticificate per embedded certificate, holding revocation results and
        /// whether the matching Signature verifies; a document with no certificate gives an empty
        /// list.
        /// </summary>
        public override List<objCerticificate> Verify(Stream iStream)
        {
            List<objCerticificate> _x509 = new List<objCerticificate>();
            CspParameters cspParams = new CspParameters();
            cspParams.KeyContainerName = "XML_DSIG_RSA_KEY";
            RSACryptoServiceProvider Key = new RSACryptoServiceProvider(cspParams);
            XmlDocument Doc2 = new XmlDocument();
            XmlDocument Doc = new XmlDocument();
            // Doc2 keeps whitespace exactly as saved. Doc is a copy with every CR and LF removed,
            // including those inside text nodes, so a signature made over either form can match.
            Doc2.PreserveWhitespace = true;
            Doc2.Load(iStream);
            string xmlString = Doc2.InnerXml.Trim();
            xmlString = xmlString.Replace("\r", "");
            xmlString = xmlString.Replace("\n", "");
            Doc.LoadXml(xmlString);
            // The string "1" turns on the OCSP and CRL checks. Any other value marks each
            // certificate GOOD in both statuses without network access.
            string _checkOCSP = IXVILIA.Signer.Lib.Publib.checkOCSP;
            // For each Signature, takes the first X509Certificate of the first X509Data that has
            // one, matching by local name so any namespace prefix works. Two signatures yield two
            // certificates, not the whole chain.
            XmlNodeList _certlist = Doc.SelectNodes("//*[local-name()='Signature']/*[local-name()='KeyInfo']/*[local-name()='X509Data'][*[local-name()='X509Certificate']][1]/*[local-name()='X509Certificate'][1]");

            if (_certlist == null || _certlist.Count == 0)
                _certlist = Doc.GetElementsByTagName("X509Certificate", "http://www.w3.org/2000/09/xmldsig#");

            if (_certlist != null && _certlist.Count > 0)
            {
                // Walks backward, so the list ends in reverse document order. k also indexes the
                // Signature elements, pairing the k-th certificate with the k-th signature.
                for (int k = _certlist.Count - 1; k >= 0; k--)
                {
                    objCerticificate certInfo = new objCerticificate();
                    X509CertificateParser myCertParser = new X509CertificateParser();
                    System.Security.Cryptography.X509Certificates.X509Certificate2 dcert2 =
                        new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(
                        _certlist[k].InnerText));


                    // Codes from VerifyOcspCertXml: 1 revoked, 3 on any error, 8 when no Signature
                    // exists, 0 when no issuer certificate path is known, and otherwise whatever
                    // Publib._query returns.
                    int checkStatus = _checkOCSP == "1" ? VerifyOcspCertXml(Doc2, dcert2) : 0;

                    if (_checkOCSP == "1")
                    {
                        Org.BouncyCastle.X509.X509Certificate _objCert = myCertParser.ReadCertificate(dcert2.RawData);
                        List<string> _crl = wSigner.Library.Publib._getCrlDistributionPoints(dcert2);
                        // Each distribution point overwrites the status until one says REVOKED: a
                        // GOOD list followed by an unreachable one ends as UNKNOW.
                        foreach (string strCrl in _crl)
                        {
                            if (certInfo.certStatusCRL == "REVOKED") break;
                            try
                            {
                                byte[] crlBytes = new WebClient().DownloadData(strCrl);

                                X509CrlParser myCRLParser = new X509CrlParser();
                                X509Crl myCRL = myCRLParser.ReadCrl(crlBytes);
                                // Verify throws when the CRL is not signed by the issuer key, and
                                // the catch records UNKNOW, so an unverified list never counts as
                                // GOOD.
                                myCRL.Verify(_getCrlIssuerKey(dcert2, _objCert));
                                if (myCRL.IsRevoked(_objCert))
                                    certInfo.certStatusCRL = "REVOKED";
                                else certInfo.certStatusCRL = "GOOD";
                            }
                            catch
                            {
                                certInfo.certStatusCRL = "UNKNOW";
                            }
                        }
                        // Still null only when the certificate names no distribution point. A
                        // fixed CRL location is then chosen by issuer name; an unlisted issuer or
                        // any failure leaves the CRL status null.
                        if (certInfo.certStatusCRL == null)
                        {
                            try
                            {
                                string _Issuer = wSigner.Library.Publib._getIssuerName(dcert2);
                                string _path = "";
                                switch (_Issuer)
                                {
                                    case "BkavCA":
                                        {
                                            _path = "http://crl.bkavca.vn/BkavCA.crl";
                                            break;
                                        }
                                    case "Viettel-CA":
                                        {
                                            _path = "http://crl.viettel-ca.vn/Viettel-CA.crl";
                                            break;
                                        }
                                }
                                if (_path.Length > 0)
                                {
                                    byte[] crlBytes = new WebClient().DownloadData(_path);

                                    X509CrlParser myCRLParser = new X509CrlParser();
                                    X509Crl myCRL = myCRLParser.ReadCrl(crlBytes);
                                    myCRL.Verify(_getCrlIssuerKey(dcert2, _objCert));
                                    if (myCRL.IsRevoked(_objCert))
                                        certInfo.certStatusCRL = "REVOKED";
                                    else certInfo.certStatusCRL = "GOOD";
                                }
                            }
                            catch { }

                        }

                    }
                    else certInfo.certStatusCRL = "GOOD";
                    certInfo.serialNumber = dcert2.SerialNumber;
                    certInfo.subjectDN = dcert2.Subject;
                    certInfo.issuer = dcert2.Issuer;
                    certInfo.expriteDate = dcert2.NotAfter.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    certInfo.effectDate = dcert2.NotBefore.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    // The stripped copy is tried first and the whitespace-preserving one only on
                    // failure, so either form can pass.
                    certInfo.signatureStatus = CheckIntegrity(Doc, Key, dcert2, k);
                    if (!certInfo.signatureStatus)
                        certInfo.signatureStatus = CheckIntegrity(Doc2, Key, dcert2, k);
                    // Maps OCSP codes: 0 to GOOD, 1 to REVOKED, 2 to 9 to UNKNOW; any other code
                    // leaves certStatus null.
                    switch (checkStatus)
                    {
                        case 0:
                            {
                                certInfo.certStatus = "GOOD";
                                break;
                            }
                        case 1:
                            {
                                certInfo.certStatus = "REVOKED";
                                break;
                            }
                        case 2:
                        case 3:
                        case 8:
                        case 4: case 5: case 6: case 7: case 9:
                            {
                                certInfo.certStatus = "UNKNOW";
                                break;
                            }
                    }
                    _x509.Add(certInfo);
                }

            }
            return _x509;
        }

        /// <summary>
        /// True for null, empty or whitespace-only text, since Trim removes the whitespace and the
        /// emptiness check decides.
        /// </summary>
        public override bool IsNullOrWhiteSpace(string value)
        {
            if (value == null) return true;
            return String.IsNullOrEmpty(value.Trim());
        }

        private static RSA _getPrivateKey(X509Certificate2 cert) => CertUtil.GetRsaPrivateKey(cert);

        // Khóa CA đã cấp chứng thư để kiểm chữ ký CRL: chứng thư CA trong CerIssuer, không có thì tải qua AIA caIssuers
        private static Org.BouncyCastle.Crypto.AsymmetricKeyParameter _getCrlIssuerKey(X509Certificate2 dcert2, Org.BouncyCastle.X509.X509Certificate _objCert)
        {
            string _path = wSigner.Library.Publib._getPathCerIssuer(dcert2);
            if (_path.Length > 0 && File.Exists(_path))
                return new X509CertificateParser().ReadCertificate(new X509Certificate2(_path).RawData).GetPublicKey();
            return wSigner.Revocation.OcspClient.FetchIssuerCert(_objCert).GetPublicKey();
        }

        /// <summary>
        /// Accepts only CAPI keys, and signs the hash under the SHA-1 OID, so the hash must be a
        /// 20-byte SHA-1 digest or SignHash throws.
        /// </summary>
        private static byte[] _signHash(RSA rsa, byte[] hash)
        {
            RSACryptoServiceProvider RSAalg = rsa as RSACryptoServiceProvider;
            if (RSAalg != null) return RSAalg.SignHash(hash, CryptoConfig.MapNameToOID("SHA1"));
            throw new NotSupportedException(
                "Chỉ hỗ trợ ký XML với USB token (CAPI) trên .NET 4.0.");
        }

        /// <summary>
        /// Returns a status code instead of throwing: 8 when neither lookup finds a Signature, 3
        /// for a null Doc or any failure loading the issuer certificate or querying, 0 when no
        /// issuer certificate path is known, otherwise the result of Publib._query.
        /// </summary>
        public static int VerifyOcspCertXml(XmlDocument Doc, X509Certificate2 _Cert)
        {
            {
                int statusCert = 0;
                try
                {
                    if (Doc == null) throw new ArgumentException("Doc");
                    SignedXml eSignedXml = new SignedXml(Doc);
                    XmlNodeList nodeList = Doc.GetElementsByTagName("Signature");
                    // Retries in the XML-DSig namespace when no element with the plain name
                    // Signature exists.
                    if (nodeList == null || nodeList.Count == 0)
                        nodeList = Doc.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#");

                    if (nodeList.Count > 0)
                    {
                        string _path = wSigner.Library.Publib._getPathCerIssuer(_Cert);

                        if (_path.Length > 0)
                        {
                            X509Certificate2 cert = new X509Certificate2(_path);
                            statusCert = wSigner.Library.Publib._query(cert, _Cert);
                        }
                    }
                    else
                    {
                        return 8;
                    }
                }
                catch (Exception)
                {
                    return 3;
                }
                return statusCert;
            }
        }

        /// <summary>
        /// Copies in 16 KB chunks, starting at each stream's current position, until Read returns
        /// 0; neither stream is rewound, flushed or closed.
        /// </summary>
        public override void CopyTo(Stream input, Stream output)
        {
            byte[] buffer = new byte[16 * 1024];
            int bytesRead;

            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }

        /// <summary>
        /// Reads the Authority Information Access extension and collects the URLs of its caIssuers
        /// entries (access method 1.3.6.1.5.5.7.48.2). Returns null when the extension is absent
        /// and an empty list when no entry is caIssuers, and wraps any parse error in one
        /// exception.
        /// </summary>
        public static List<string> GetSubCACertificateUrl(X509Certificate2 cert)
        {
            List<string> retVal = new List<string>();

            try
            {
                X509CertificateParser cp = new X509CertificateParser();
                Org.BouncyCastle.X509.X509Certificate bouncyCert = cp.ReadCertificate(cert.RawData);
                Asn1Object obj = GetExtensionValue(bouncyCert, X509Extensions.AuthorityInfoAccess.Id);
                if (obj == null)
                {
                    return null;
                }
                Asn1Sequence AIA = (Asn1Sequence)obj;

                System.Collections.IEnumerator enumerator = AIA.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Asn1Sequence oids = (Asn1Sequence)enumerator.Current;
                    DerObjectIdentifier oid = (DerObjectIdentifier)oids[0];
                    if (oid.Id.Equals("1.3.6.1.5.5.7.48.2"))
                    {
                        // The access location is a tagged GeneralName. The cast and the IA5String
                        // read expect a URI, and any other form throws into the wrapper below.
                        Asn1TaggedObject taggedObject = (Asn1TaggedObject)oids[1];
                        GeneralName generalName = GeneralName.GetInstance(taggedObject);
                        retVal.Add(DerIA5String.GetInstance(generalName.Name).GetString());
                    }
                }
            }
            catch (System.Exception e)
            {
                throw new Exception("Error parsing AIA.", e);
            }
            return retVal;
        }
        /// <summary>
        /// Extension values are DER wrapped in an OCTET STRING; this removes that layer and parses
        /// the inner object. It returns null for a null certificate, a missing extension or missing
        /// octets.
        /// </summary>
        protected static Asn1Object GetExtensionValue(Org.BouncyCastle.X509.X509Certificate cert, string oid)
        {
            if (cert == null)
            {
                return null;
            }

            Asn1OctetString extension = cert.GetExtensionValue(new DerObjectIdentifier(oid));
            if (extension == null)
            {
                return null;
            }

            byte[] bytes = extension.GetOctets();

            if (bytes == null)
            {
                return null;
            }

            Asn1InputStream aIn = new Asn1InputStream(bytes);
            return aIn.ReadObject();
        }

        /// <summary>
        /// Loads the Signature element at index and verifies it against dcert2's public key alone;
        /// passing true to CheckSignature skips chain validation. An index past the last signature,
        /// or no signature at all, gives false.
        /// </summary>
        public static bool CheckIntegrity(XmlDocument Doc, System.Security.Cryptography.RSA Key,
            X509Certificate2 dcert2, int index)
        {
            {
                if (Doc == null) throw new System.ArgumentException("Doc");
                if (Key == null) throw new System.ArgumentException("Key");
                SignedXml eSignedXml = new SignedXml(Doc);
                XmlNodeList nodeList = Doc.GetElementsByTagName("Signature");
               
                if (nodeList.Count <= 0 || index >= nodeList.Count)
                {
                    return false;
                }

                XmlNode currentNode = nodeList[index];
                eSignedXml.LoadXml((XmlElement)currentNode);
                return eSignedXml.CheckSignature(dcert2, true);
            }
        }
    }
}
