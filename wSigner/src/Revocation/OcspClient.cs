using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.X509;
using System;
using System.Diagnostics;
using System.Security.Cryptography;

namespace wSigner.Revocation
{
    /// <summary>
    /// CA có feed OCSP thực tế ít hoặc không cho OCSP
    /// </summary>
    public static class OcspClient
    {
        private const int CONNECT_TIMEOUT_MS = 10000;
        private const int READ_TIMEOUT_MS = 15000;

        private const string OID_AIA = "1.3.6.1.5.5.7.1.1";
        private const string OID_AD_OCSP = "1.3.6.1.5.5.7.48.1";
        private const string OID_AD_CA_ISSUERS = "1.3.6.1.5.5.7.48.2";

        /// <summary>
        /// Dùng SHA-1 làm hash duy nhất trong CertID cho mọi phía,
        /// Responder chỉ cần khớp issuerNameHash/issuerKeyHash/serial, miễn các trường đó.
        /// Dùng chung sha-1 nên sẽ phải ra nonce cho chóng.
        /// </summary>
        public static byte[] Query(X509Certificate cert, X509Certificate issuer)
        {
            if (cert == null)
            {
                throw new ArgumentNullException("cert");
            }

            if (issuer == null)
            {
                throw new ArgumentNullException("issuer");
            }

            string ocspUrl = GetOcspUrl(cert);

            if (string.IsNullOrEmpty(ocspUrl))
            {
                throw new Exception("Cert không có OCSP URL trong AIA extension");
            }

            OcspReq request = BuildRequest(cert, issuer);

            Stopwatch sw = Stopwatch.StartNew();
            byte[] response = RevocationHttp.Post(ocspUrl, request.GetEncoded(),
                "application/ocsp-request", "application/ocsp-response",
                CONNECT_TIMEOUT_MS, READ_TIMEOUT_MS);
            wSigner.Library.PerfLog.Add("goi_ocsp", sw.ElapsedMilliseconds, ocspUrl);

            // Phản hồi phải do CA cấp (hoặc responder CA ủy quyền) ký, đúng chứng thư, chưa quá nextUpdate,
            // và nonce responder trả về (nếu có) phải đúng nonce đã gửi
            OcspResp ocspResp = new OcspResp(response);
            if (ocspResp.Status == OcspRespStatus.Successful)
            {
                Asn1OctetString nonce = ((BasicOcspResp)ocspResp.GetResponseObject()).GetExtensionValue(OcspObjectIdentifiers.PkixOcspNonce);
                if (wSigner.Library.Publib._processOcspResponse(issuer, cert, response) > 2
                    || (nonce != null && !nonce.Equals(request.GetExtensionValue(OcspObjectIdentifiers.PkixOcspNonce))))
                {
                    throw new Exception("Phản hồi OCSP từ " + ocspUrl + " không hợp lệ (sai chữ ký responder, đã cũ hoặc không khớp nonce)");
                }
            }

            return response;
        }

        /// <summary>
        /// Trích BasicOCSPResponse (DER) từ trả lời OCSP chi tiết.
        /// </summary>
        public static byte[] ExtractBasicResponse(byte[] ocspResponse)
        {
            try
            {
                OcspResp ocspResp = new OcspResp(ocspResponse);

                if (ocspResp.Status != OcspRespStatus.Successful)
                {
                    return null;
                }

                BasicOcspResp basic = (BasicOcspResp)ocspResp.GetResponseObject();

                return basic == null ? null : basic.GetEncoded();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Trả về true nếu chứng thư chưa bị thu hồi.
        /// Trả về false nếu đã bị thu hồi.
        /// Trả về null nếu không chắc chắn (lần chưa cấp, OCSP lỗi, parse lỗi)
        /// </summary>
        public static bool? IsGood(byte[] ocspResponse)
        {
            try
            {
                OcspResp ocspResp = new OcspResp(ocspResponse);

                if (ocspResp.Status != OcspRespStatus.Successful)
                {
                    return null;
                }

                BasicOcspResp resp = (BasicOcspResp)ocspResp.GetResponseObject();

                if (resp == null)
                {
                    return null;
                }

                SingleResp[] responses = resp.Responses;

                if (responses == null || responses.Length == 0)
                {
                    return null;
                }

                // Hầu hết responder chỉ trả 1 SingleResp cho 1 cert,lấy cái đầu
                object status = responses[0].GetCertStatus();

                if (status == null)
                {
                    return true;
                }

                if (status is RevokedStatus)
                {
                    return false;
                }

                // UnknownStatus -> responder không biết cert này, không suy diễn
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// CA thường trả PKCS#7``SignedData'' đóng gói chuỗi,
        /// crt che sts la cert ca gốc
        /// </summary>
        public static X509Certificate FetchIssuerCert(X509Certificate cert)
        {
            string caIssuerUrl = GetCaIssuersUrl(cert);

            if (string.IsNullOrEmpty(caIssuerUrl))
            {
                throw new Exception("Cert không có caIssuers URL trong AIA extension");
            }

            Stopwatch sw = Stopwatch.StartNew();
            byte[] raw = RevocationHttp.Get(caIssuerUrl, CONNECT_TIMEOUT_MS, READ_TIMEOUT_MS, null);
            wSigner.Library.PerfLog.Add("tai_chung_thu_ca", sw.ElapsedMilliseconds, caIssuerUrl);

            X509CertificateParser parser = new X509CertificateParser();

            X509Certificate candidate = null;

            foreach (X509Certificate c in parser.ReadCertificates(raw))
            {
                if (candidate == null || IsIssuerOf(c, cert))
                {
                    candidate = c;
                }
            }

            if (!IsIssuerOf(candidate, cert))
            {
                throw new Exception("caIssuers tại " + caIssuerUrl + " trả về chứng thư của \"" +
                    (candidate == null ? null : candidate.SubjectDN) + "\", không phải CA đã cấp chứng thư này (\"" + cert.IssuerDN + "\")");
            }

            return candidate;
        }


        /// <summary>
        /// Trả về true nếu candidate là CA cấp cert.
        /// Kiểm tra bằng cách verify chữ ký của cert bằng public key của candidate, chắc chắn hơn so sánh DN
        /// </summary>
        public static bool IsIssuerOf(X509Certificate candidate, X509Certificate cert)
        {
            if (candidate == null || cert == null)
            {
                return false;
            }

            try
            {
                if (!candidate.SubjectDN.Equivalent(cert.IssuerDN))
                {
                    return false;
                }

                cert.Verify(candidate.GetPublicKey());
                return true;
            }
            catch
            {
                return false;
            }
        }


        public static string GetOcspUrl(X509Certificate cert)
        {
            return GetAccessLocation(cert, OID_AD_OCSP);
        }

        public static string GetCaIssuersUrl(X509Certificate cert)
        {
            return GetAccessLocation(cert, OID_AD_CA_ISSUERS);
        }

        /// <summary>
        /// Tạo OCSP request với CertID dùng SHA-1.
        /// </summary>
        private static OcspReq BuildRequest(X509Certificate cert, X509Certificate issuer)
        {
            // Tạo certid bằng sha-1, 
            // trường issuerNameHash và issuerKeyHash là hash của cả CA chứ ko chỉ phần subject
            CertificateID certId = new CertificateID(CertificateID.HashSha1, issuer, cert.SerialNumber);

            OcspReqGenerator generator = new OcspReqGenerator();

            generator.AddRequest(certId);

            // Tạo nonce,
            // không gắn nonce thì dễ bị replay, trả lại cái cũ
            //             nonce là một chuỗi bytes ngẫu nhiên, 
            // client gửi nonce lên; server (OCSP responder) phải nhúng y nguyên nonce này vào phần payload (ResponseData) trước khi ký. 
            // Sau khi nhận về, client kiểm tra nonce đó xem:
            //Nếu khớp hoàn toàn: Có thể tin tưởng phản hồi này là mới (tươi) và được tạo riêng cho mình.
            //Nếu không khớp hoặc lỗi: Đây c coi là phàn hổi cũ, phản hồi này có thể phải tạo bởi một server khác không đồng bộ dữ liệu.
            
            byte[] nonce = new byte[16];

#pragma warning disable CS0618
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
#pragma warning restore CS0618
                rng.GetBytes(nonce);
            }

            var oids = new System.Collections.Generic.List<DerObjectIdentifier>();
            var values = new System.Collections.Generic.Dictionary<DerObjectIdentifier, X509Extension>();
            oids.Add(OcspObjectIdentifiers.PkixOcspNonce);
            values.Add(OcspObjectIdentifiers.PkixOcspNonce,
                new X509Extension(false, new DerOctetString(new DerOctetString(nonce))));
            generator.SetRequestExtensions(new X509Extensions(oids, values));

            return generator.Generate();
        }

        private static string GetAccessLocation(X509Certificate cert, string accessMethodOid)
        {
            try
            {
                Asn1OctetString ext = cert.GetExtensionValue(new DerObjectIdentifier(OID_AIA));

                if (ext == null)
                {
                    return null;
                }

                Asn1Sequence aia = (Asn1Sequence)Asn1Object.FromByteArray(ext.GetOctets());

                foreach (Asn1Encodable item in aia)
                {
                    Asn1Sequence accessDescription = item as Asn1Sequence;

                    if (accessDescription == null || accessDescription.Count < 2)
                    {
                        continue;
                    }

                    DerObjectIdentifier method = accessDescription[0] as DerObjectIdentifier;

                    if (method == null || !method.Id.Equals(accessMethodOid))
                    {
                        continue;
                    }

                    GeneralName gn = GeneralName.GetInstance(accessDescription[1]);

                    if (gn.TagNo != GeneralName.UniformResourceIdentifier)
                    {
                        continue;
                    }

                    string uri = DerIA5String.GetInstance(gn.Name).GetString();

                    if (uri != null && uri.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    {
                        return uri;
                    }
                }
            }
            catch
            {
                return null;
            }

            return null;
        }
    }
}
