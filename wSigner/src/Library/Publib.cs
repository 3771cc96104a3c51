/*
 * Looks up the certificate file for an issuing CA and checks a user certificate's revocation
 * status over OCSP, using BouncyCastle for ASN.1 and OCSP parsing and HttpWebRequest for
 * transport. _query is the entry point. It reads both certificates with BouncyCastle and takes the
 * first OCSP URL from the user certificate's Authority Information Access extension. It then posts
 * a request built from the issuing certificate and the user serial, and hands the raw reply to
 * _processOcspResponse. That method runs the ID, responder and signature checks in order and stops
 * at the first non-zero code, so callers always get a single integer: 0 good, 1 revoked, 2
 * unknown, other values naming the failed step.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Text;
using IXVILIA.Signer.Lib;
using Org.BouncyCastle.X509;
using System.Net;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Ocsp;
using System.Collections.Generic;
using System.Linq;

namespace wSigner.Library
{
    public static class Publib
    {
        /// <summary>
        /// The root comes from the "PathRoot" app setting. PathCerIssuer appends "\CerIssuer\"
        /// straight onto it, so the setting should not end with a separator.
        /// </summary>
        public static string PathRootApplication
        {
            get { return AppConfig.GetKeyAppSetting("PathRoot"); }
        }

        /// <summary>
        /// Reading this property creates the folder if it is missing, so each access may touch the
        /// file system. The result ends with a backslash so that a file name can be appended
        /// directly.
        /// </summary>
        public static string PathCerIssuer
        {
            get
            {
                string _path = PathRootApplication + @"\CerIssuer\";
                if (!Directory.Exists(_path))
                    Directory.CreateDirectory(_path);
                return _path;
            }
        }

        /// <summary>
        /// Maps the issuer CN to a fixed .cer file name under PathCerIssuer. The match is exact and
        /// case-sensitive, and it does not check that the file exists. For example, an issuer
        /// "CN=Viettel-CA, O=..." gives PathCerIssuer + "Viettel-CA.cer". A CN not listed in the
        /// switch, or an issuer with no CN, returns the empty string.
        /// </summary>
        public static string _getPathCerIssuer(X509Certificate2 CertUserCer)
        {
            string _path = "";

            string _nameIssuer = _getIssuerName(CertUserCer);
            string _nameCerIssuer = "";
            string _pathCertIssuerGlobal = PathCerIssuer;
            switch (_nameIssuer)
            {
                case "BkavCA":
                    _nameCerIssuer = "BkavCA.cer";
                    break;
                case "Viettel-CA":
                    _nameCerIssuer = "Viettel-CA.cer";
                    break;
                case "VNPT Certification Authority":
                    _nameCerIssuer = "VNPT_Certification_Authority.cer";
                    break;
                case "FPT Certification Authority":
                    _nameCerIssuer = "FPT_Certification_Authority.cer";
                    break;
                case "CA2":
                    _nameCerIssuer = "CA2.cer";
                    break;
                case "CKCA":
                    _nameCerIssuer = "CKCA.cer";
                    break;
                case "NEWTEL-CA":
                    _nameCerIssuer = "NEWTEL-CA.cer";
                    break;
                case "SAFE-CA":
                    _nameCerIssuer = "SAFE-CA.cer";
                    break;
                case "SmartSign":
                    _nameCerIssuer = "SmartSign.cer";
                    break;
                default:
                    break;
            }
            if (_nameCerIssuer.Length > 0 && _nameCerIssuer != "Co quan chung thuc so Chinh phu")
                _path = PathCerIssuer + _nameCerIssuer;
            return _path;
        }

        /// <summary>
        /// Returns the trimmed ToString of the input. Null becomes the empty string, and so does
        /// any exception thrown by ToString.
        /// </summary>
        public static string _getValueToString(object input)
        {
            try
            {
                if (input == null)
                    return "";
                return input.ToString().Trim();
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Splits the issuer string on every comma and returns the first part containing "CN=",
        /// with that marker removed and the result trimmed. For example, "CN=VNPT Certification
        /// Authority, O=..." gives "VNPT Certification Authority". It returns the empty string when
        /// no part contains "CN=".
        /// </summary>
        public static string _getIssuerName(X509Certificate2 cert)
        {
            string issuerName = "";
            string issuer = cert.Issuer.Trim();

            //CN=VNPT-CA
            string[] issuerParts = System.Text.RegularExpressions.Regex.Split(issuer, ",");
            if (issuerParts.Length > 0)
            {
                for (int i = 0; i < issuerParts.Length; i++)
                {
                    if (issuerParts[i].Contains("CN="))
                    {
                        issuerName = issuerParts[i].Replace("CN=", "").Trim();
                        break;
                    }
                }

            }
            return issuerName;
        }

        /// <summary>
        /// SubCer is the issuing CA certificate, whose name and key hashes go into the request ID.
        /// The return codes are: 7 when either certificate is null, 8 when no OCSP URL is found, 9
        /// when the HTTP post fails, and 3 for any other exception. Otherwise it returns the code
        /// from _processOcspResponse.
        /// </summary>
        public static int _query(X509Certificate2 SubCer, X509Certificate2 UserCer)
        {
            try
            {
                if (SubCer == null || UserCer == null)
                    return 7;
                X509CertificateParser cp = new X509CertificateParser();
                Org.BouncyCastle.X509.X509Certificate _subCer = cp.ReadCertificate(SubCer.RawData);
                Org.BouncyCastle.X509.X509Certificate _userCer = cp.ReadCertificate(UserCer.RawData);
                //get list URL to push request
                List<String> urlList = _getAuthorityInformationAccessOcspUrl(_userCer);

                if (urlList == null || urlList.Count == 0)
                {
                    return 8;
                }

                // Only the first OCSP URL is tried. Any further responders listed in the AIA
                // extension are ignored.
                String url = urlList[0]; //get first one
                if (url.Length == 0)
                {
                    return 8;
                }
                //create request
                OcspReq request = checkOCSP.GenerateOcspRequest(_subCer, _userCer.SerialNumber);
                byte[] ocspResponse = null;
                // This inner catch separates transport failures (code 9) from errors in building
                // or parsing the request, which reach the outer catch as code 3.
                try
                {
                    ocspResponse = _postData(url, request.GetEncoded(), @"application/ocsp-request", @"application/ocsp-response");
                }
                catch (Exception ex)
                {
                    return 9;
                }
                // Parse response
                return _processOcspResponse(_subCer, _userCer, ocspResponse);
            }
            catch (Exception ex)
            {
                return 3;
            }
        }

        /// <summary>
        /// Walks each AccessDescription in the AIA extension and keeps the URIs whose access method
        /// is id-ad-ocsp. It returns null when the extension is absent, but an empty list when the
        /// extension has no OCSP entry, so callers must test for both, as _query does. Any
        /// malformed entry throws "Error parsing AIA." with the cause attached.
        /// </summary>
        public static List<String> _getAuthorityInformationAccessOcspUrl(Org.BouncyCastle.X509.X509Certificate cert)
        {
            List<String> ocspUrls = new List<String>();
            try
            {
                Asn1Object obj = _getExtensionValue(cert, X509Extensions.AuthorityInfoAccess.Id);
                if (obj == null)
                {
                    return null;
                }
                Asn1Sequence ASN1sequence = (Asn1Sequence)obj;
                var listOcsp = ASN1sequence.GetEnumerator();
                while (listOcsp.MoveNext())
                {
                    Asn1Sequence asn1Seq = (Asn1Sequence)listOcsp.Current;
                    DerObjectIdentifier methodDoi = (DerObjectIdentifier)asn1Seq[0];
                    if (methodDoi.Id.Equals("1.3.6.1.5.5.7.48.1"))
                    {
                        // The location is assumed to be a tagged GeneralName holding an IA5String
                        // URI. Any other form throws, and the whole list is lost through the catch
                        // below.
                        Asn1TaggedObject locationTagged = (Asn1TaggedObject)asn1Seq[1];
                        GeneralName name = GeneralName.GetInstance(locationTagged);
                        ocspUrls.Add((DerIA5String.GetInstance(name.Name)).GetString());
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error parsing AIA.", e);
            }
            return ocspUrls;
        }

        public static List<String> _getCrlDistributionPoints(X509Certificate2 cert_crl)
        {
            List<String> _result = new List<String>();
            System.Security.Cryptography.X509Certificates.X509Extension crlExtension = cert_crl.Extensions.Cast<System.Security.Cryptography.X509Certificates.X509Extension>().FirstOrDefault(e => e.Oid.Value == "2.5.29.31");
            if (crlExtension == null || crlExtension.RawData == null || crlExtension.RawData.Length < 11) { Console.WriteLine("Không tìm thấy Extension"); }
            else
            {
                // 1. Trích xuất toàn bộ 1 mảng byte
                byte[] crlExtensionRaw = crlExtension.RawData;
                AsnEncodedData asndata = new AsnEncodedData(crlExtensionRaw);
                X509ExtensionCollection crlExtensionCollection = cert_crl.Extensions;
                // 2. Convert sang dạng string
                var s = Encoding.UTF8.GetString(crlExtensionRaw);
                // 3. Tìm vị trí trong string phần có dạng 'http' là bắt đầu của crl distribution point
                int strStart = s.IndexOf("http");
                // Without an "http" marker there is no start point for the cut, so the empty list
                // is returned.
                if (strStart < 0)
                    return _result;
                // 4. Nếu http tồn tại, Trích xuất toàn bộ phần kết quả xuống 1 string
                if (s.Contains(".vn") && s.Contains(".crl"))
                {
                    // Vị trí .crl kết thúc + 4 ( .crl có 4 char )
                    int strEnd = s.IndexOf(".crl") + 4;
                    // 5. Trích xuất phần url thu được thành 1 mảng char
                    char[] chars = new char[strEnd - strStart];
                    s.CopyTo (strStart, chars, 0, strEnd - strStart);
                    // 6. Convert mảng char thành string
                    String str = new String(chars);
                    _result.Add(str);
                }
                else if (s.Contains(".vn"))
                {
                    // Vị trí .vn kết thúc + 3 ( .vn có 3 char )
                    int strEnd = s.IndexOf(".vn") + 3;
                    // 5. Trích xuất phần url thu được thành 1 mảng char
                    char[] chars = new char[strEnd - strStart];
                    s.CopyTo (strStart, chars, 0, strEnd - strStart);
                    // 6. Convert mảng char thành string
                    String str = new String(chars);
                    _result.Add(str);

                }
                else if (s.Contains(".crl"))
                {

                    // Vị trí .crl kết thúc + 4 ( .crl có 4 char )
                    int strEnd = s.IndexOf(".crl") + 4;
                    // 5. Trích xuất phần url thu được thành 1 mảng char
                    char[] chars = new char[strEnd - strStart];
                    s.CopyTo(strStart, chars, 0, strEnd - strStart);
                    // 6. Convert mảng char thành string
                    String str = new String(chars);
                    _result.Add(str);
                }

            }
            return _result;
        }

        /// <summary>
        /// Returns the parsed ASN.1 value of an extension, or null when the certificate is null or
        /// lacks the extension. GetExtensionValue yields the wrapping OCTET STRING, and GetOctets
        /// removes that layer before the inner bytes are parsed.
        /// </summary>
        public static Asn1Object _getExtensionValue(Org.BouncyCastle.X509.X509Certificate cert, string oid)
        {
            if (cert == null)
            {
                return null;
            }
            byte[] bytes = cert.GetExtensionValue(new DerObjectIdentifier(oid))?.GetOctets();
            if (bytes == null)
            {
                return null;
            }
            Asn1InputStream aIn = new Asn1InputStream(bytes);
            return aIn.ReadObject();
        }

        /// <summary>
        /// Uses the same AIA walk as _getAuthorityInformationAccessOcspUrl, but keeps
        /// id-ad-caIssuers entries: the URLs from which the issuing CA certificate can be
        /// downloaded. It accepts a .NET certificate and converts it first, and it keeps the same
        /// null-versus-empty contract and the same wrapped exception.
        /// </summary>
        public static List<String> _getSubCACertificateUrl(X509Certificate2 cert)
        {
            List<String> urlList = new List<String>();

            try
            {
                X509CertificateParser cp = new X509CertificateParser();
                Org.BouncyCastle.X509.X509Certificate _userCer = cp.ReadCertificate(cert.RawData); ;

                Asn1Object obj = _getExtensionValue(_userCer, X509Extensions.AuthorityInfoAccess.Id);
                if (obj == null)
                {
                    return null;
                }
                Asn1Sequence ASN1sequence = (Asn1Sequence)obj;
                var listOcsp = ASN1sequence.GetEnumerator();
                while (listOcsp.MoveNext())
                {
                    Asn1Sequence asn1Seq = (Asn1Sequence)listOcsp.Current;
                    DerObjectIdentifier methodDoi = (DerObjectIdentifier)asn1Seq[0];
                    if (methodDoi.Id.Equals("1.3.6.1.5.5.7.48.2"))
                    {
                        Asn1TaggedObject locationTagged = (Asn1TaggedObject)asn1Seq[1];
                        GeneralName name = GeneralName.GetInstance(locationTagged);
                        urlList.Add((DerIA5String.GetInstance(name.Name)).GetString());
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error parsing AIA.", e);
            }
            return urlList;
        }

        /// <summary>
        /// Posts the bytes synchronously and returns the whole response body. Any failure,
        /// including a WebException that GetResponse throws for an error HTTP status, is replaced
        /// by a generic exception that drops the cause; _query maps this to code 9.
        /// </summary>
        public static byte[] _postData(string url, byte[] data, string contentType, string accept)
        {
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = @"POST";
                httpWebRequest.ContentType = contentType;
                // ContentLength has to be set before GetRequestStream is called. After that the
                // request headers can no longer be changed.
                httpWebRequest.ContentLength = data.Length;
                httpWebRequest.Accept = accept;

                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(data, 0, data.Length);
                requestStream.Close();

                HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream postresponse = httpResponse.GetResponseStream();

                byte[] data_ = _toByteArray(postresponse);
                postresponse.Close();
                
                //return response result
                return data_;
            }
            catch
            {
                throw new Exception("Error Send data to OCSP server");
            }
        }

        /// <summary>
        /// Copies the stream in 32 KB chunks until Read returns 0 at end of stream, so the entire
        /// response is held in memory.
        /// </summary>
        private static readonly int BufferSize = 32768;
        public static byte[] _toByteArray(Stream stream)
        {
            byte[] buf = new byte[BufferSize];
            MemoryStream os = new MemoryStream();
            int n = 0;
            while ((n = stream.Read(buf, 0, buf.Length)) > 0)
            {
                os.Write(buf, 0, n);
            }
            return os.ToArray();
        }

        /// <summary>
        /// Decodes a full OCSPResponse. A responder status other than Successful returns 3. Only a
        /// reply with exactly one SingleResp is examined; zero or several fall through with result
        /// still 3. The checks run in order: certificate ID (5), responder certificate (4),
        /// signature (6), and freshness (3). The certificate status is read only after all of them
        /// pass.
        /// </summary>
        public static int _processOcspResponse(Org.BouncyCastle.X509.X509Certificate SubCer, Org.BouncyCastle.X509.X509Certificate UserCer, byte[] binaryResp)
        {
            try
            {
                OcspResp resp = new OcspResp(binaryResp);
                int result = 3;
                if(resp.Status!= OcspRespStatus.Successful)
                {
                    return 3;
                }
                else
                {
                    BasicOcspResp _basicResponse = (BasicOcspResp)resp.GetResponseObject();
                    if (_basicResponse.Responses.Length == 1)
                    {
                        SingleResp singleResp = _basicResponse.Responses[0];
                        // CA tự ký phản hồi thì có thể không kèm chứng thư: responder là chính CA
                        Org.BouncyCastle.X509.X509Certificate[] responderCerts = _basicResponse.GetCerts();
                        // The first embedded certificate is taken as the responder. If none is
                        // embedded, SubCer stands in, so the signature is checked with the CA's
                        // own key.
                        Org.BouncyCastle.X509.X509Certificate responderCert = responderCerts.Length > 0 ? responderCerts[0] : SubCer;
                        //validate id
                        int _validateResult = 0;
                        // This confirms that the reply is about this user certificate under this
                        // issuer before any other part of it is trusted.
                        _validateResult = _validateCertificateId(SubCer, UserCer, singleResp.GetCertID());
                        if (_validateResult != 0)
                        {
                            return _validateResult;
                        }

                        _validateResult = _validateResponderCert(SubCer, responderCert);
                        if (_validateResult != 0)
                        {
                            return _validateResult;
                        }

                        _validateResult = _validateResponseSignature(_basicResponse, responderCert.GetPublicKey());
                        if (_validateResult != 0)
                        {
                            return _validateResult;
                        }
                        // Đã quá nextUpdate: phản hồi cũ (phát lại), không cho biết trạng thái hiện tại
                        if (singleResp.NextUpdate != null && singleResp.NextUpdate.Value < DateTime.UtcNow)
                        {
                            return 3;
                        }
                        // Good is compared by reference, while revoked and unknown are told apart
                        // by type. Any other status object leaves result at 3.
                        Object status = singleResp.GetCertStatus();
                        if (status == (CertificateStatus.Good))
                        {
                            result = 0; // Certificate is good
                        }
                        else if (status is RevokedStatus)
                        {
                            result = 1; // Certificate is revoked
                        }
                        else if (status is UnknownStatus)
                        {
                            result = 2; // Absolutely unuse status
                        }
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                return 3;
            }
        }

        /// <summary>
        /// A responder equal to the CA certificate is accepted outright. Any other responder must
        /// be signed by the CA key and carry the OCSP-signing extended key usage. Verify throws on
        /// a bad signature, and the catch maps that to 4.
        /// </summary>
        private static int _validateResponderCert(Org.BouncyCastle.X509.X509Certificate SubCer, Org.BouncyCastle.X509.X509Certificate ResponderCert)
        {
            try
            {
                if (ResponderCert.Equals(SubCer))
                    return 0;
                ResponderCert.Verify(SubCer.GetPublicKey());
                var eku = ResponderCert.GetExtendedKeyUsage();
                if (eku == null || !eku.Contains(KeyPurposeID.IdKPOcspSigning))
                    return 4;
                return 0;
            }
            catch
            {
                return 4;
            }
        }

        /// <summary>
        /// Compares the responder's issuer DN and serial with two certificates loaded from
        /// ocsp_VNPT.cer and then ocsp_BKAV.cer in the application base directory. It returns 0 on
        /// the first match, 4 if neither matches, and 3 when a file is missing or cannot be parsed.
        /// </summary>
        public static int _validateSignerAuthorization(Org.BouncyCastle.X509.X509Certificate ResponseCert)
        {
            try
            {
                X509CertificateParser cp = new X509CertificateParser();
                string myBase = AppDomain.CurrentDomain.BaseDirectory;
                Org.BouncyCastle.X509.X509Certificate _userCer_;
                //certificate is VNPT-CA
                string _path1 = myBase + "ocsp_VNPT.cer";
                FileStream file = new FileStream(_path1, FileMode.Open, FileAccess.Read);
                _userCer_ = cp.ReadCertificate(file);
                if (_userCer_.IssuerDN.Equivalent(ResponseCert.IssuerDN) && _userCer_.SerialNumber.Equals(ResponseCert.SerialNumber))
                    return 0;
                else
                {
                    //certificate is Bkav-CA
                    string _path2 = myBase + "ocsp_BKAV.cer";
                    FileStream file_2 = new FileStream(_path2, FileMode.Open, FileAccess.Read);
                    _userCer_ = cp.ReadCertificate(file_2);
                    if (_userCer_.IssuerDN.Equivalent(ResponseCert.IssuerDN) && _userCer_.SerialNumber.Equals(ResponseCert.SerialNumber))
                        return 0;
                }
                return 4;
            }
            catch
            {
                return 3;
            }
        }

        /// <summary>
        /// Rebuilds a CertificateID with SHA-1 from the CA certificate and the user serial, then
        /// compares the serial and the issuer name hash with the response's ID. Because the rebuilt
        /// ID always uses SHA-1, a response whose ID was hashed with another algorithm gets a
        /// different name hash and returns 5.
        /// </summary>
        public static int _validateCertificateId(Org.BouncyCastle.X509.X509Certificate SubCert, Org.BouncyCastle.X509.X509Certificate UserCert, CertificateID certificateId)
        {
            try
            {
                CertificateID _id = new CertificateID(CertificateID.HashSha1, SubCert, UserCert.SerialNumber);
                if (!_id.SerialNumber.Equals(certificateId.SerialNumber))
                    return 5;
                if (!Org.BouncyCastle.Utilities.Arrays.AreEqual(_id.GetIssuerNameHash(), certificateId.GetIssuerNameHash()))
                    return 5;
            }
            catch (Exception e)
            {
                return 3;
            }
            return 0;
        }

        /// <summary>
        /// A signature that does not verify returns 6. An exception during verification, such as a
        /// key of an unexpected type, returns 3.
        /// </summary>
        public static int _validateResponseSignature(BasicOcspResp or, AsymmetricKeyParameter PublicKeyResponse)
        {
            try
            {
                if (!or.Verify(PublicKeyResponse))
                {
                    return 6;
                }
                return 0;
            }
            catch (Exception e)
            {
                return 3;
            }
        }
    }
}
