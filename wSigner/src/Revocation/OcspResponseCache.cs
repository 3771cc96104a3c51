using System;
using System.Collections.Concurrent;
using System.Threading;
using Org.BouncyCastle.X509;

namespace wSigner.Revocation
{
    /// <summary>
    /// Cache kết quả OCSP theo serial chứng thư, refresh nền mỗi 12h vào 0h và 12h (giờ Việt Nam).
    ///
    /// Thư viện giữ sẵn một bản OCSP BasicResponse còn tươi, để lúc ký không phải hỏi lại OCSP
    /// và không phải chờ timeout nếu mạng chập chờn.
    ///
    /// Cấu trúc key-value của cache:
    ///   key   = serial chứng thư điểm ký dạng hex
    ///   value = byte[] của OCSP BasicOCSPResponse
    /// Mỗi chứng thư mới (ký bằng token khác) có serial mới nên tạo entry mới trước khi ký,
    /// entry cũ giữ nguyên nhưng không còn dùng tới nữa.
    /// </summary>
    public class OcspResponseCache
    {
        private const int REFRESH_PERIOD_MINUTES = 720;

        /// <summary>
        /// Singleton dùng chung trong cùng process, để mọi luồng cùng chung một cache và một timer.
        /// </summary>
        public static OcspResponseCache Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null) _instance = new OcspResponseCache();
                    }
                }
                return _instance;
            }
        }
        private static OcspResponseCache _instance;

        private readonly ConcurrentDictionary<string, CacheEntry> _cache = new ConcurrentDictionary<string, CacheEntry>();
        private readonly ConcurrentDictionary<string, CertPair> _registered = new ConcurrentDictionary<string, CertPair>();
        private System.Threading.Timer _scheduler;
        private static readonly object _syncRoot = new object();

        private OcspResponseCache()
        {
            // Timer được đặt để chạy đúng mốc 0h và 12h theo giờ Việt Nam, cứ 12 tiếng một lần.
            ScheduleRefresh();
        }

        /// <summary>
        /// Lấy byte[] của BasicOCSPResponse cho chứng thư, ưu tiên cache, fallback gọi OCSP
        /// trực tiếp nếu cache miss; trả null nếu không lấy được.
        /// </summary>
        public byte[] Get(X509Certificate cert, X509Certificate issuer)
        {
            string unused;
            return Get(cert, issuer, out unused);
        }

        /// <summary>
        /// Biến thể có trả thêm nguyên nhân thất bại, để caller đưa ra thông báo cụ thể.
        /// </summary>
        public byte[] Get(X509Certificate cert, X509Certificate issuer, out string error)
        {
            error = null;
            if (cert == null)
            {
                error = "không có chứng thư để hỏi OCSP";
                return null;
            }

            string key = KeyOf(cert);

            CacheEntry entry;
            if (_cache.TryGetValue(key, out entry)
                && (DateTime.UtcNow - entry.FetchedAtUtc).TotalMinutes < REFRESH_PERIOD_MINUTES) return entry.OcspBytes;

            return FetchAndCache(key, cert, issuer, out error);
        }

        /// <summary>
        /// Ép refresh OCSP của toàn bộ chứng thư đã từng được đưa vào cache, không chờ tới mốc
        /// refresh tiếp theo.
        /// </summary>
        public void ForceRefresh()
        {
            RefreshAll(null);
        }

        /// <summary>
        /// Dừng timer nền trước khi process tắt.
        /// </summary>
        public void Shutdown()
        {
            if (_scheduler != null)
            {
                _scheduler.Dispose();
                _scheduler = null;
            }
        }

        private void ScheduleRefresh()
        {
            try
            {
                double firstDueMinutes = MinutesUntilNextRun();
                _scheduler = new System.Threading.Timer(RefreshAll, null,
                    (long)(firstDueMinutes * 60000), (long)(REFRESH_PERIOD_MINUTES * 60000));
            }
            catch
            {
                // Nếu Timer không khởi tạo được, cache vẫn hoạt động ở chế độ lazy (áp dụng lần fetch
                // đầu tiên), chỉ mất cơ chế nền tự refresh.
            }
        }

        /// <summary>
        /// Tính số phút tới mốc refresh tiếp theo, theo giờ Việt Nam (UTC+7): 12h trưa nếu chưa qua,
        /// ngược lại 0h ngày kế tiếp. Tối thiểu 1 phút.
        /// </summary>
        private static double MinutesUntilNextRun()
        {
            DateTime now = NowVietnam();
            DateTime todayMidnight = now.Date;
            DateTime todayNoon = todayMidnight.AddHours(12);

            DateTime next;
            if (now < todayMidnight) next = todayMidnight;
            else if (now < todayNoon) next = todayNoon;
            else next = todayMidnight.AddDays(1);

            double minutes = (next - now).TotalMinutes;
            return minutes < 1 ? 1 : minutes;
        }

        /// <summary>
        /// Lấy giờ hiện tại theo múi giờ Việt Nam; fallback UTC+7 nếu không tra được múi giờ.
        /// </summary>
        private static DateTime NowVietnam()
        {
            try
            {
                TimeZoneInfo tz = TimeZoneInfo.FindSystemTimeZoneById("SE Asia Standard Time");
                return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, tz);
            }
            catch
            {
                return DateTime.UtcNow.AddHours(7);
            }
        }

        private void RefreshAll(object state)
        {
            try
            {
                foreach (var entry in _registered)
                {
                    try
                    {
                        X509Certificate issuer = entry.Value.Issuer ?? OcspClient.FetchIssuerCert(entry.Value.Cert);
                        byte[] ocspResponse = OcspClient.Query(entry.Value.Cert, issuer);
                        bool? good = OcspClient.IsGood(ocspResponse);
                        byte[] basic = good.HasValue ? OcspClient.ExtractBasicResponse(ocspResponse) : null;
                        if (basic != null)
                        {
                            _cache[entry.Key] = new CacheEntry(basic, DateTime.UtcNow);
                        }
                    }
                    catch
                    {
                        // Bỏ qua một chứng thư lỗi refresh, không ảnh hưởng refresh của chứng thư khác.
                    }
                }
            }
            catch
            {
                // Không cho timer thread throw ra ngoài.
            }
        }

        private byte[] FetchAndCache(string key, X509Certificate cert, X509Certificate issuer)
        {
            string unused;
            return FetchAndCache(key, cert, issuer, out unused);
        }

        private byte[] FetchAndCache(string key, X509Certificate cert, X509Certificate issuer, out string error)
        {
            error = null;
            string ocspUrl = OcspClient.GetOcspUrl(cert);
            if (string.IsNullOrEmpty(ocspUrl))
            {
                error = "chứng thư không khai báo OCSP URL trong AIA extension";
                return null;
            }

            X509Certificate issuerToUse = issuer;
            if (issuerToUse == null)
            {
                try { issuerToUse = OcspClient.FetchIssuerCert(cert); }
                catch (Exception issuerEx)
                {
                    error = "không tải được chứng thư CA để hỏi OCSP (" + issuerEx.Message + ")";
                    return null;
                }
            }

            try
            {
                byte[] ocspResponse = OcspClient.Query(cert, issuerToUse);
                bool? good = OcspClient.IsGood(ocspResponse);
                if (!good.HasValue)
                {
                    // Không cache, nên lần ký tiếp theo vẫn thử lại thay vì dính kẹt vào kết quả xấu.
                    error = "OCSP tại " + ocspUrl + " trả về UNKNOWN, không xác nhận được trạng thái chứng thư";
                    return null;
                }

                byte[] basic = OcspClient.ExtractBasicResponse(ocspResponse);
                if (basic == null)
                {
                    error = "không đọc được BasicOCSPResponse từ phản hồi của " + ocspUrl;
                    return null;
                }

                _cache[key] = new CacheEntry(basic, DateTime.UtcNow);
                _registered[key] = new CertPair(cert, issuerToUse);
                return basic;
            }
            catch (Exception ex)
            {
                // Giữ key đã register nếu entry này chỉ bị trượt một lần, lần refresh nền kế tiếp
                // sẽ thử lại; nếu register chưa có (lỗi trên lần fetch đầu tiên) thì không dính vào
                // registry để không làm phình danh sách những chứng thư không hỏi được OCSP.
                error = "gọi OCSP tới " + ocspUrl + " thất bại (" + ex.Message + ")";
                return null;
            }
        }

        private static string KeyOf(X509Certificate cert)
        {
            // Serial number đủ duy nhất trong phạm vi một CA. Cache chỉ lưu trên bộ nhớ của
            // process hiện tại.
            return cert.SerialNumber.ToString(16);
        }

        /// <summary>
        /// Chỉ lưu BasicOCSPResponse, không lưu wrapper OCSPResponse.
        /// </summary>
        private class CacheEntry
        {
            public readonly byte[] OcspBytes;
            public readonly DateTime FetchedAtUtc;
            public CacheEntry(byte[] ocspBytes, DateTime fetchedAtUtc)
            {
                OcspBytes = ocspBytes;
                FetchedAtUtc = fetchedAtUtc;
            }
        }

        /// <summary>
        /// Giữ lại cả chứng thư điểm ký và chứng thư CA cấp, vì lần refresh nền không gắn với một
        /// transaction ký nào cụ thể mà vẫn phải tạo được request OCSP hoàn chỉnh và ghi cache.
        /// </summary>
        private class CertPair
        {
            public readonly X509Certificate Cert;
            public readonly X509Certificate Issuer;
            public CertPair(X509Certificate cert, X509Certificate issuer)
            {
                Cert = cert;
                Issuer = issuer;
            }
        }
    }
}
