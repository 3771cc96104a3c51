using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using wSigner.Library;
using wSigner.Revocation;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace wSigner
{
    /// <summary>
    /// Hậu xử lý PDF sau khi ký số để nhúng dữ liệu thu hồi chứng thư (DSS / VRI) - PAdES-LT.
    /// </summary>
    public static class PdfEnrichLT
    {
        /// <summary>
        /// Số tầng chứng thư tối đa khi dựng chuỗi chứng thư đầy đủ.
        /// </summary>
        private const int MaxChainDepth = 5;

        public enum RevocationMode
        {
            CRL,   // Ưu tiên CRL
            OCSP   // Ưu tiên OCSP
        }

        /// <summary>
        /// Bật/tắt nhúng DSS từ cấu hình ENRICH_LT (0/1 hoặc true/false).
        /// </summary>
        public static bool IsEnabled(string isEnrichLT)
        {
            return NumberUtils._attemptConvertBool(isEnrichLT);
        }

        /// <summary>
        /// Nhúng DSS (Document Security Store) chứng minh chữ ký còn hợp lệ tại thời điểm ký:
        /// lấy CRL trước, lỗi thì fallback OCSP.
        /// </summary>
        /// <param name="signedPdf">nội dung byte của file PDF đã ký</param>
        /// <returns>byte của file PDF mới đã có DSS nhúng thêm</returns>
        public static byte[] Enrich(byte[] signedPdf)
        {
            return Enrich(signedPdf, new List<RevocationMode> { RevocationMode.CRL, RevocationMode.OCSP });
        }

        /// <summary>
        /// Nhúng DSS với danh sách chế độ nguồn thu hồi ưu tiên do người dùng chọn.
        /// Thử từng chế độ theo thứ tự: chế độ nào lấy được CRL/OCSP thì dừng thử chế độ khác.
        /// </summary>
        public static byte[] Enrich(byte[] signedPdf, IList<RevocationMode> modes)
        {
            if (signedPdf == null || signedPdf.Length == 0)
            {
                throw new ArgumentNullException("signedPdf");
            }
            if (modes == null || modes.Count == 0)
            {
                modes = new List<RevocationMode> { RevocationMode.CRL };
            }

            PdfReader reader = null;
            PdfStamper stamper = null;

            // bytes gốc không bao giờ bị ghi đè
            MemoryStream buffer = new MemoryStream();
            bool changed = false;

            try
            {
                reader = new PdfReader(signedPdf);

                AcroFields fields = reader.AcroFields;
                IList<string> names = fields.GetSignatureNames();
                if (names.Count == 0)
                {
                    // File không có chữ ký số - trả nguyên bản, không lỗi
                    return signedPdf;
                }

                // Chữ ký số cuối cùng trong file
                string lastName = names[names.Count - 1];

                string reason;
                RevocationData data = Resolve(fields, lastName, modes, out reason);
                if (data == null)
                {
                    // Không lấy được thu hồi -> huỷ toàn bộ enrich, không trả byte hỏng/không đầy đủ
                    throw new Exception("Không lấy được thông tin thu hồi để bổ sung DSS (PAdES-LT). " + reason);
                }

                // append=true giữ nguyên bytes cũ + ghi revision DSS mới phía sau (incremental update)
                // để không phá chữ ký có sẵn của người ký.
                stamper = new PdfStamper(reader, buffer, '\0', true);
                LtvVerification v = new LtvVerification(stamper);
                changed = v.AddVerification(lastName, data.Ocsps, data.Crls, data.Certs);
                if (changed)
                {
                    // Bổ sung DSS cho các chữ ký trước đó (nếu có).

                    for (int i = 0; i < names.Count - 1; i++)
                    {
                        try
                        {
                            string unused;
                            RevocationData priorData = Resolve(fields, names[i], modes, out unused);
                            if (priorData != null)
                            {
                                v.AddVerification(names[i], priorData.Ocsps, priorData.Crls, priorData.Certs);
                            }
                        }
                        catch
                        {
                            // Không lấy được thu hồi cho chữ ký cũ - bỏ qua, vẫn giữ được DSS cho chữ ký mới nhất ở trên.
                        }
                    }
                    v.Merge();
                }
            }
            finally
            {
                if (stamper != null)
                {
                    stamper.Close();
                }
                if (reader != null)
                {
                    reader.Close();
                }
            }

            if (!changed)
            {
                throw new Exception("Không ghi được DSS vào file PDF");
            }

            return buffer.ToArray();
        }

        /// <summary>
        /// Dựng chuỗi chứng thư đầy đủ (leaf -> ... -> CA gốc): lấy từ kho chứng thư Windows rồi tải thêm
        /// CA cha qua AIA caIssuers. Dừng khi gặp self-signed root, KHÔNG tải được certificate của CA cha
        /// hoặc đã đủ MaxChainDepth tầng.
        /// </summary>
        public static X509Certificate[] BuildFullChain(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }
            X509CertificateParser parser = new X509CertificateParser();
            List<X509Certificate2> chain = BuildChainFromStore(certificate);
            int attempts = 0;
            while (chain.Count < MaxChainDepth && attempts < MaxChainDepth)
            {
                attempts++;
                X509Certificate2 top = chain[chain.Count - 1];
                if (IsSelfSigned(top))
                {
                    break;
                }
                X509Certificate2 issuer = DownloadIssuer(top);
                if (issuer == null)
                {
                    break;
                }
                chain.Add(issuer);
            }

            List<X509Certificate> result = new List<X509Certificate>();
            foreach (X509Certificate2 c in chain)
            {
                result.Add(parser.ReadCertificate(c.RawData));
            }
            return result.ToArray();
        }

        private class RevocationData
        {
            public readonly ICollection<byte[]> Ocsps;
            public readonly ICollection<byte[]> Crls;
            public readonly ICollection<byte[]> Certs;

            public RevocationData(ICollection<byte[]> ocsps, ICollection<byte[]> crls, ICollection<byte[]> certs)
            {
                Ocsps = ocsps;
                Crls = crls;
                Certs = certs;
            }
        }

        private static RevocationData Resolve(AcroFields fields, string sigName, IList<RevocationMode> modes, out string diagnostic)
        {
            diagnostic = "";
            List<string> reasons = new List<string>();

            PdfPKCS7 pkcs7 = fields.VerifySignature(sigName);

            List<X509Certificate> chain = EffectiveChain(pkcs7);
            if (chain.Count == 0)
            {
                diagnostic = "Không đọc được chuỗi chứng thư của chữ ký.";
                return null;
            }

            // Chain của timestamp token - chứng thư được nhúng vào DSS.Certs và dùng để lấy thu hồi của TSA.
            List<X509Certificate> tsaChain = TimestampChain(pkcs7);

            // Khởi tạo chain nhúng vào DSS.Certs = union các CA từ chữ ký và TS
            List<byte[]> certsForDss = new List<byte[]>();
            foreach (X509Certificate h in chain)
            {
                AddUnique(certsForDss, h.GetEncoded());
            }
            foreach (X509Certificate h in tsaChain)
            {
                AddUnique(certsForDss, h.GetEncoded());
            }

            List<byte[]> crls = new List<byte[]>();
            List<byte[]> ocsps = new List<byte[]>();
            bool ok = false;

            foreach (RevocationMode mode in modes)
            {
                string reason;
                try
                {
                    List<byte[]> got = (mode == RevocationMode.CRL)
                        ? TryCrl(chain, out reason)
                        : TryOcsp(chain, out reason);
                    if (got != null)
                    {
                        AddAllUnique((mode == RevocationMode.CRL) ? crls : ocsps, got);
                        ok = true;
                        break; // thành công với chế độ này - không thử chế độ sau
                    }
                }
                catch (Exception e)
                {
                    reason = e.Message;
                }
                reasons.Add(mode.ToString() + ": " + (reason == null ? "không rõ nguyên nhân" : reason));
            }

            if (!ok)
            {
                diagnostic = String.Join(" | ", reasons.ToArray());
                return null;
            }

            // Nhúng thêm thu hồi của TSA nếu có: CRL trước, không được thì OCSP.
            if (tsaChain.Count > 0)
            {
                try
                {
                    string unused;
                    List<byte[]> tsaCrl = TryCrl(tsaChain, out unused);
                    if (tsaCrl != null)
                    {
                        AddAllUnique(crls, tsaCrl);
                    }
                    else
                    {
                        List<byte[]> tsaOcsp = TryOcsp(tsaChain, out unused);
                        if (tsaOcsp != null)
                        {
                            AddAllUnique(ocsps, tsaOcsp);
                        }
                    }
                }
                catch
                {
                    // Không lấy được thu hồi của TSA - bỏ qua (đã nhúng chứng thư TSA ở trên).
                }
            }

            return new RevocationData(
                (ocsps.Count > 0) ? ocsps : null,
                (crls.Count > 0) ? crls : null,
                certsForDss);
        }

        /// <summary>Chuỗi chứng thư của timestamp token (RFC 3161), rỗng nếu không có.</summary>
        private static List<X509Certificate> TimestampChain(PdfPKCS7 pkcs7)
        {
            List<X509Certificate> chain = new List<X509Certificate>();
            try
            {
                TimeStampToken tok = pkcs7.TimeStampToken;
                if (tok == null)
                {
                    return chain;
                }
                foreach (X509Certificate c in tok.GetCertificates().EnumerateMatches(null))
                {
                    chain.Add(c);
                }
                if (chain.Count == 1)
                {
                    // Token chỉ có chứng thư TSA - tìm thêm issuer
                    X509Certificate issuer = ResolveIssuer(chain[0]);
                    if (issuer != null)
                    {
                        chain.Add(issuer);
                    }
                }
            }
            catch
            {
                chain.Clear(); // lỗi đọc cert TSA ⇒ không thu thập thu hồi
            }
            return chain;
        }

        private static void AddUnique(List<byte[]> list, byte[] item)
        {
            if (item != null && !ContainsBytes(list, item))
            {
                list.Add(item);
            }
        }

        private static void AddAllUnique(List<byte[]> list, List<byte[]> items)
        {
            foreach (byte[] i in items)
            {
                AddUnique(list, i);
            }
        }

        private static List<byte[]> TryCrl(List<X509Certificate> chain, out string reason)
        {
            Stopwatch sw = Stopwatch.StartNew();
            X509Certificate leaf = chain[0];
            byte[] primary = CrlCache.Instance.GetCrlBytes(leaf, out reason);
            if (primary == null)
            {
                PerfLog.Add("enrich_lt", sw.ElapsedMilliseconds, "CRL: that bai: " + reason);
                return null;
            }

            // Kiểm tra hiệu lực CRL tại thời điểm hiện tại: không hợp lệ thì trả null để thử chế độ khác
            if (!CrlCache.IsCrlValidNow(CrlCache.Instance.GetCrl(leaf)))
            {
                reason = "CRL lấy được không có hiệu lực tại thời điểm hiện tại";
                PerfLog.Add("enrich_lt", sw.ElapsedMilliseconds, "CRL: that bai: " + reason);
                return null;
            }

            // CRL phải do CA đã cấp chứng thư ký (chain[1]) ký: không thì trả null để thử chế độ khác
            if (chain.Count > 1 && !CrlCache.IsCrlSignedBy(CrlCache.Instance.GetCrl(leaf), chain[1]))
            {
                reason = "CRL lấy được không do CA đã cấp chứng thư ký";
                PerfLog.Add("enrich_lt", sw.ElapsedMilliseconds, "CRL: that bai: " + reason);
                return null;
            }

            List<byte[]> crls = new List<byte[]>();
            crls.Add(primary);

            // Chuỗi CA cũng có thể có CRL riêng
            for (int i = 1; i < chain.Count; i++)
            {
                try
                {
                    byte[] caCrl = CrlCache.Instance.GetCrlBytes(chain[i]);
                    if (caCrl != null && (i + 1 == chain.Count || CrlCache.IsCrlSignedBy(CrlCache.Instance.GetCrl(chain[i]), chain[i + 1])) && !ContainsBytes(crls, caCrl))
                    {
                        crls.Add(caCrl);
                    }
                }
                catch
                {
                    // CRL của CA không lấy được thì bỏ qua
                }
            }
            PerfLog.Add("enrich_lt", sw.ElapsedMilliseconds, "CRL: lay duoc " + crls.Count + " CRL");
            return crls;
        }

        private static List<byte[]> TryOcsp(List<X509Certificate> chain, out string reason)
        {
            Stopwatch sw = Stopwatch.StartNew();
            reason = null;
            if (chain.Count < 2)
            {
                reason = "không tìm được chứng thư của CA đã cấp chứng thư ký (kho chứng thư Windows không có, AIA caIssuers cũng không trả về đúng CA)";
                PerfLog.Add("enrich_lt", sw.ElapsedMilliseconds, "OCSP: that bai: " + reason);
                return null;
            }

            byte[] primary = OcspResponseCache.Instance.Get(chain[0], chain[1], out reason);
            if (primary == null)
            {
                PerfLog.Add("enrich_lt", sw.ElapsedMilliseconds, "OCSP: that bai: " + reason);
                return null;
            }

            List<byte[]> ocsps = new List<byte[]>();
            ocsps.Add(primary);

            // Chuỗi CA - nếu CA trung gian có OCSP -> nhúng thêm, không thì bỏ qua.
            for (int i = 1; i < chain.Count - 1; i++)
            {
                try
                {
                    byte[] caOcsp = OcspResponseCache.Instance.Get(chain[i], chain[i + 1]);
                    if (caOcsp != null && !ContainsBytes(ocsps, caOcsp))
                    {
                        ocsps.Add(caOcsp);
                    }
                }
                catch
                {
                    // Không lấy OCSP của CA con thì bỏ qua - vẫn giữ được OCSP của leaf
                }
            }
            PerfLog.Add("enrich_lt", sw.ElapsedMilliseconds, "OCSP: lay duoc " + ocsps.Count + " phan hoi");
            return ocsps;
        }

        /// <summary>
        /// Chuỗi chứng thư của chữ ký: các cert đã nhúng trong chữ ký, thêm CA cấp nếu chỉ có leaf.
        /// </summary>
        private static List<X509Certificate> EffectiveChain(PdfPKCS7 pkcs7)
        {
            List<X509Certificate> chain = new List<X509Certificate>();
            X509Certificate[] embedded = pkcs7.SignCertificateChain;
            if (embedded != null)
            {
                chain.AddRange(embedded);
            }
            if (chain.Count == 0 && pkcs7.SigningCertificate != null)
            {
                // SignCertificateChain có thể rỗng, chỉ leaf trong field SigningCertificate
                chain.Add(pkcs7.SigningCertificate);
            }

            // Chỉ có leaf, không có CA -> tìm thêm issuer
            if (chain.Count == 1)
            {
                X509Certificate issuer = ResolveIssuer(chain[0]);
                if (issuer != null)
                {
                    chain.Add(issuer);
                }
            }
            return chain;
        }

        // Tra kho chứng thư trước - rồi mới tải AIA caIssuers.
        private static X509Certificate ResolveIssuer(X509Certificate leaf)
        {
            X509Certificate local = FindIssuerInStore(leaf);
            if (local != null)
            {
                return local;
            }
            // fallback: OcspClient.FetchIssuerCert - tải AIA caIssuers.
            try
            {
                return OcspClient.FetchIssuerCert(leaf); // may be null
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Tìm đúng CA issuer của <paramref name="leaf"/> trong kho chứng thư Windows (CurrentUser/LocalMachine):
        /// ưu tiên CertificateAuthority, sau đó Root/AuthRoot, cuối cùng My.
        /// So khớp bằng OcspClient.IsIssuerOf.
        /// </summary>
        private static X509Certificate FindIssuerInStore(X509Certificate leaf)
        {
            StoreName[] storeNames = new StoreName[]
            {
                StoreName.CertificateAuthority,
                StoreName.Root,
                StoreName.AuthRoot,
                StoreName.My,
            };
            StoreLocation[] locations = new StoreLocation[]
            {
                StoreLocation.CurrentUser,
                StoreLocation.LocalMachine,
            };
            X509CertificateParser parser = new X509CertificateParser();
            foreach (StoreLocation location in locations)
            {
                foreach (StoreName storeName in storeNames)
                {
                    X509Store store = new X509Store(storeName, location);
                    try
                    {
                        store.Open(OpenFlags.ReadOnly);
                        foreach (X509Certificate2 candidate in store.Certificates)
                        {
                            X509Certificate bcCert = parser.ReadCertificate(candidate.RawData);
                            if (OcspClient.IsIssuerOf(bcCert, leaf))
                            {
                                return bcCert;
                            }
                        }
                    }
                    catch
                    {
                        // Mở store lỗi (quyền/không tồn tại) - bỏ qua, thử store/vị trí khác
                    }
                    finally
                    {
                        try
                        {
                            store.Close();
                        }
                        catch
                        {
                            // nothing to do
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>So sánh từng byte - equals của byte[] so sánh reference, không so sánh nội dung!</summary>
        private static bool ContainsBytes(List<byte[]> list, byte[] candidate)
        {
            foreach (byte[] b in list)
            {
                if (b.Length != candidate.Length)
                {
                    continue;
                }
                bool same = true;
                for (int i = 0; i < b.Length; i++)
                {
                    if (b[i] != candidate[i])
                    {
                        same = false;
                        break;
                    }
                }
                if (same)
                {
                    return true;
                }
            }
            return false;
        }
        #region Chuỗi chứng thư từ kho Windows

        /// <summary>
        /// Dựng chuỗi chứng thư (leaf -> ... -> CA gốc) từ Windows cert store.
        /// Không dựng được thì chỉ trả về leaf.
        /// </summary>
        private static List<X509Certificate2> BuildChainFromStore(X509Certificate2 certificate)
        {
            List<X509Certificate2> chain = new List<X509Certificate2>();
            try
            {
                X509Chain buildChain = new X509Chain();
                buildChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck; // không kiểm tra thu hồi ở đây
                buildChain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllFlags; // bỏ qua lỗi kiểm tra chuỗi
                buildChain.Build(certificate);

                foreach (X509ChainElement element in buildChain.ChainElements)
                {
                    chain.Add(element.Certificate);
                }
            }
            catch
            {
                chain.Clear();
            }

            // fallback cuối: chỉ có leaf
            if (chain.Count == 0)
            {
                chain.Add(certificate);
            }
            return chain;
        }

        /// <summary>
        /// Tải chứng thư CA đã cấp <paramref name="certificate"/> qua AIA caIssuers; null nếu không tải được.
        /// </summary>
        private static X509Certificate2 DownloadIssuer(X509Certificate2 certificate)
        {
            try
            {
                X509Certificate bc = OcspClient.FetchIssuerCert(CrlCache.ToBouncyCastle(certificate));
                return bc == null ? null : new X509Certificate2(bc.GetEncoded());
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Subject == Issuer, so bằng chuỗi DN.
        /// </summary>
        private static bool IsSelfSigned(X509Certificate2 certificate)
        {
            return String.Equals(
                certificate.SubjectName.Name, certificate.IssuerName.Name, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
    }
}
