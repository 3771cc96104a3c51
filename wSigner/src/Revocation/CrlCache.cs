/*
 * Keeps one process-wide cache of certificate revocation lists (CRLs), keyed by the HTTP
 * distribution-point URL found in each certificate, so that signing threads share downloads.
 * Public lookups read the in-memory dictionary and fetch through FetchAndCache on a miss. They
 * return null instead of a list whose nextUpdate has passed. A one-minute timer refetches entries
 * whose NextFetchUtc is due. Each successful fetch replaces the entry, clears the URL's last
 * error, and writes the bytes plus a .url sidecar into a cache folder, which the constructor
 * reloads at start. Timing and timeout settings come from a key=value file that a file watcher
 * reloads when it changes.
 */
using IXVILIA.Signer.Lib;
using Newtonsoft.Json;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace wSigner.Revocation
{
    /// <summary>
    /// Dùng chung giữa các luồng ký
    /// (mỗi tài liệu ký trên luồng riêng -> nhiều luồng cùng đụng tới một CA).
    ///
    /// CA phát hành CRL mới tại đúng nextUpdate của CRL cũ nên ngay tại thời điểm đó
    /// ``nextUpdate'' thường chưa kịp cập nhật trên máy chủ CA, ``thisUpdate'' là bản cũ. Ký vào lúc ``đó,
    /// chứng thư vẫn hợp lệ trong CRL mới đang chay trên mạng
    /// </summary>
    public class CrlCache
    {
        private const string OID_CRL_DIST_POINTS = "2.5.29.31";
        private const string CONFIG_FILE_NAME = "crl-cache.properties";

        /// <summary>
        /// Timer period of one minute. A due entry is therefore fetched up to about sixty seconds
        /// after its NextFetchUtc, not exactly at it.
        /// </summary>
        private const int SCHEDULER_TICK_MS = 60000;

        #region CONFIG VARIABLE
        private static CrlCache _instance;
        private static readonly object _syncRoot = new object();

        /// <summary>
        /// Lazy double-checked creation. The first caller pays for the constructor, which reads the
        /// disk cache and starts the timer and the config watcher.
        /// </summary>
        public static CrlCache Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new CrlCache();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Key is the CRL URL returned by GetCrlUrl, so every certificate pointing at the same URL
        /// shares one entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, CacheEntry> _cache =
            new ConcurrentDictionary<string, CacheEntry>();
        /// <summary>
        /// One lock object per URL, so fetches of the same URL run one at a time while different
        /// URLs download in parallel. Entries are added but never removed.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> _fetchLocks =
            new ConcurrentDictionary<string, object>();
        /// <summary>
        /// Holds the exception message of the most recent failed fetch per URL. A successful fetch
        /// removes it. GetCrlBytes appends it to its error text.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _lastErrors =
            new ConcurrentDictionary<string, string>();
        private readonly string _cacheDir;
        private readonly string _configFile;

        /// <summary>
        /// These defaults hold until LoadConfig reads the file, and they stay if a key is missing
        /// or not an integer.
        /// </summary>
        private int _postFetchDelayMinutes = 10;
        private int _retryIntervalHours = 1;
        private int _connectTimeoutMs = 10000;
        private int _readTimeoutMs = 30000;

        private System.Threading.Timer _scheduler;
        private FileSystemWatcher _configWatcher;
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// The order matters. The directory must exist before the default config is written. The
        /// config must be loaded before LoadFromDisk, because ComputeNextFetchUtc uses the delay
        /// and retry values. The timer starts only after the disk entries are in the dictionary.
        /// </summary>
        private CrlCache()
        {
            _cacheDir = GetCacheDir();
            _configFile = Path.Combine(_cacheDir, CONFIG_FILE_NAME);

            InitCacheDir();
            LoadConfig();
            LoadFromDisk();
            ScheduleRefresh();
            StartConfigWatcher();
        }
        #endregion

        #region PUBLIC
        /// <summary>
        /// Returns true or false only when a non-expired CRL is available for the certificate's
        /// URL. It returns null when the certificate has no HTTP distribution point, when the first
        /// fetch fails, or when the list is past nextUpdate. Only a cache miss triggers a download
        /// here. An expired cached entry is left to the scheduler.
        /// </summary>
        public bool? IsRevoked(X509Certificate cert)
        {
            string url = GetCrlUrl(cert);

            if (url == null)
            {
                return null;
            }

            CacheEntry entry;

            if (!_cache.TryGetValue(url, out entry))
            {
                entry = FetchAndCache(url);
                // The null checks come before entry.Crl is used: FetchAndCache returns null on a
                // failed first fetch.
                return entry == null || IsCrlExpired(entry.Crl) ? null : (bool?)entry.Crl.IsRevoked(cert);
            }

            if (IsCrlExpired(entry.Crl))
            {
                return null;
            }

            return entry.Crl.IsRevoked(cert);
        }

        public byte[] GetCrlBytes(X509Certificate cert)
        {
            string error;
            return GetCrlBytes(cert, out error);
        }

        /// <summary>
        /// Gives the raw DER bytes of a current CRL for embedding, or null together with a readable
        /// reason in error.
        /// </summary>
        public byte[] GetCrlBytes(X509Certificate cert, out string error)
        {
            error = null;

            string url = GetCrlUrl(cert);

            if (url == null)
            {
                error = "chứng thư không khai báo CRL Distribution Point dạng http";
                return null;
            }

            CacheEntry entry;

            if (!_cache.TryGetValue(url, out entry))
            {
                entry = FetchAndCache(url);
            }
            else if (IsCrlExpired(entry.Crl) && entry.NextFetchUtc <= DateTime.UtcNow)
            {
                entry = FetchAndCache(url) ?? entry;
            }

            if (entry == null)
            {
                string lastError;
                error = "không tải được CRL từ " + url +
                    (_lastErrors.TryGetValue(url, out lastError) ? " (" + lastError + ")" : "");
                return null;
            }

            // Reached when the list on hand, even a freshly fetched one, has a nextUpdate in the
            // past. The message reports thisUpdate and nextUpdate so the caller can see the CA has
            // not yet published a newer list.
            if (IsCrlExpired(entry.Crl))
            {
                error = "CRL từ " + url + " đã hết hạn (thisUpdate=" + entry.Crl.ThisUpdate.ToString("yyyy-MM-dd") +
                    ", nextUpdate=" + (entry.Crl.NextUpdate == null ? "(không có)" : entry.Crl.NextUpdate.Value.ToString("yyyy-MM-dd")) +
                    "), CA chưa phát hành bản mới";
                return null;
            }

            return entry.Raw;
        }

        /// <summary>
        /// Same fetch-on-miss rule as IsRevoked. An expired entry yields null and is not refetched
        /// here.
        /// </summary>
        public X509Crl GetCrl(X509Certificate cert)
        {
            string url = GetCrlUrl(cert);

            if (url == null)
            {
                return null;
            }

            CacheEntry entry;

            if (!_cache.TryGetValue(url, out entry))
            {
                entry = FetchAndCache(url);
            }

            return entry == null || IsCrlExpired(entry.Crl) ? null : entry.Crl;
        }


        /// <summary>
        /// Never downloads anything. It returns whatever is cached, including a list whose
        /// nextUpdate has passed, so callers must check dates themselves.
        /// </summary>
        public X509Crl GetCrlFromCache(X509Certificate cert)
        {
            string url = GetCrlUrl(cert);

            if (url == null)
            {
                return null;
            }

            CacheEntry entry;

            return _cache.TryGetValue(url, out entry) ? entry.Crl : null;
        }

        public void ForceRefresh()
        {
            // Takes a snapshot of the keys first, so entries written by FetchAndCache do not
            // disturb the loop. Fetches run one after another on the calling thread, each bounded
            // by the configured timeouts.
            foreach (string url in new System.Collections.Generic.List<string>(_cache.Keys))
            {
                FetchAndCache(url);
            }
        }

        /// <summary>
        /// Stops the timer and the config watcher only. Cached entries stay usable, but nothing
        /// refreshes them afterwards, and the singleton does not start them again.
        /// </summary>
        public void Shutdown()
        {
            if (_scheduler != null)
            {
                _scheduler.Dispose();
                _scheduler = null;
            }

            if (_configWatcher != null)
            {
                _configWatcher.EnableRaisingEvents = false;
                _configWatcher.Dispose();
                _configWatcher = null;
            }
        }

        #endregion

        #region STATIC
        public static bool IsCrlExpired(X509Crl crl)
        {
            // A CRL without nextUpdate is treated as never expiring. A null CRL also counts as not
            // expired, so callers must check for null separately.
            if (crl == null || crl.NextUpdate == null)
            {
                return false;
            }

            // The comparison is strict: at the exact nextUpdate instant the list still counts as
            // current.
            return DateTime.UtcNow > ToUtc(crl.NextUpdate.Value);
        }


        public static bool IsCrlValidNow(X509Crl crl)
        {
            if (crl == null)
            {
                return false;
            }

            // Both bounds are inclusive. A list is valid from thisUpdate through nextUpdate, and
            // valid indefinitely after thisUpdate when nextUpdate is absent.
            DateTime now = DateTime.UtcNow;

            if (now < ToUtc(crl.ThisUpdate))
            {
                return false;
            }

            return crl.NextUpdate == null || now <= ToUtc(crl.NextUpdate.Value);
        }


        /// <summary>
        /// signingTimeUtc is compared as given, so the caller must pass a UTC value. Example: with
        /// thisUpdate at 08:00 and nextUpdate at 20:00, a signing time of 20:00 is covered and
        /// 20:01 is not.
        /// </summary>
        public static bool CoversSigTime(X509Crl crl, DateTime signingTimeUtc)
        {
            if (crl == null)
            {
                return false;
            }

            if (signingTimeUtc < ToUtc(crl.ThisUpdate))
            {
                return false;
            }

            return crl.NextUpdate == null || signingTimeUtc <= ToUtc(crl.NextUpdate.Value);
        }

        /// <summary>CRL có đúng do CA cấp (issuer) ký không: kiểm chữ ký CRL bằng khóa công khai của CA.</summary>
        public static bool IsCrlSignedBy(X509Crl crl, X509Certificate issuer)
        {
            // Any exception, including a signature mismatch or a null crl or issuer, becomes
            // false.
            try
            {
                crl.Verify(issuer.GetPublicKey());
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string GetCrlUrl(X509Certificate cert)
        {
            try
            {
                Asn1OctetString ext = cert.GetExtensionValue(new DerObjectIdentifier(OID_CRL_DIST_POINTS));

                if (ext == null)
                {
                    return null;
                }

                // The extension value is an OCTET STRING that wraps the DER sequence, so its
                // contents are parsed again before being read as CRL distribution points.
                CrlDistPoint dp = CrlDistPoint.GetInstance(
                    Asn1Object.FromByteArray(ext.GetOctets()));

                foreach (DistributionPoint point in dp.GetDistributionPoints())
                {
                    DistributionPointName name = point.DistributionPointName;

                    // Only fullName points are used. Points given as a name relative to the
                    // issuer, and points with no name, are skipped.
                    if (name == null || name.PointType != DistributionPointName.FullName)
                    {
                        continue;
                    }

                    foreach (GeneralName gn in GeneralNames.GetInstance(name.Name).GetNames())
                    {
                        if (gn.TagNo != GeneralName.UniformResourceIdentifier)
                        {
                            continue;
                        }

                        string uri = DerIA5String.GetInstance(gn.Name).GetString();

                        // Returns the first URI starting with http, which also matches https.
                        // Other schemes such as ldap are passed over. Any parsing error yields
                        // null, the same as a certificate without the extension.
                        if (uri != null && uri.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                        {
                            return uri;
                        }
                    }
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        public static X509Certificate ToBouncyCastle(System.Security.Cryptography.X509Certificates.X509Certificate2 cert)
        {
            // Re-parses the DER bytes of the .NET certificate, so the BouncyCastle object holds
            // the same certificate content.
            X509CertificateParser parser = new X509CertificateParser();
            return parser.ReadCertificate(cert.RawData);
        }

        private static string GetCacheDir()
        {
            try
            {
                // If reading Publib.PathRootApplication throws, the cache folder is placed under
                // the application base directory instead.
                return Path.Combine(Publib.PathRootApplication, "CrlCache");
            }
            catch
            {
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CrlCache");
            }
        }

        /// <summary>
        /// Local values are converted. Unspecified values are relabeled as UTC without shifting, so
        /// a CRL time parsed without a kind is assumed to already be UTC.
        /// </summary>
        private static DateTime ToUtc(DateTime value)
        {
            if (value.Kind == DateTimeKind.Utc)
            {
                return value;
            }

            if (value.Kind == DateTimeKind.Local)
            {
                return value.ToUniversalTime();
            }

            return DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }

        /// <summary>
        /// Crl and Raw come from the same downloaded bytes. NextFetchUtc is the only mutable field:
        /// a failed fetch pushes it forward, and the timer reads it.
        /// </summary>
        private class CacheEntry
        {
            public readonly X509Crl Crl;
            public readonly byte[] Raw;
            public readonly DateTime FetchedAtUtc;
            public DateTime NextFetchUtc;

            public CacheEntry(X509Crl crl, byte[] raw, DateTime fetchedAtUtc, DateTime nextFetchUtc)
            {
                Crl = crl;
                Raw = raw;
                FetchedAtUtc = fetchedAtUtc;
                NextFetchUtc = nextFetchUtc;
            }
        }
        #endregion

        #region INIT CONFIG
        /// <summary>Tạo thư mục cache nếu chưa có.</summary>
        private void InitCacheDir()
        {
            try
            {
                // SaveToDisk calls this again before each write, so a cache folder deleted at
                // runtime is recreated.
                if (!Directory.Exists(_cacheDir))
                {
                    Directory.CreateDirectory(_cacheDir);
                }
            }
            catch
            {
                // không tạo được vẫn chạy, chỉ không có cache trên đĩa
            }
        }

        /// <summary>
        /// Đọc thời gian chậm trễ fetch SAU nextUpdate của CRL đã hết hạn.
        /// File key=value. Đổi file có hiệu lực ngay không cần restart.
        /// </summary>
        private void LoadConfig()
        {
            try
            {
                // When the file is missing, a default file is written and the current field values
                // are kept. The written values match the defaults in the fields.
                if (!File.Exists(_configFile))
                {
                    WriteDefaultConfig();
                    return;
                }

                // Each integer key falls back to the value already in its field, so a bad line on
                // reload keeps the previous setting, not the initial default. Zero and negative
                // numbers are accepted as given.
                Dictionary<string, string> props = ReadProperties(_configFile);

                _postFetchDelayMinutes = IntProp(props, "post.fetch.delay.minutes", _postFetchDelayMinutes);
                _retryIntervalHours = IntProp(props, "retry.interval.hours", _retryIntervalHours);
                _connectTimeoutMs = IntProp(props, "connect.timeout.ms", _connectTimeoutMs);
                _readTimeoutMs = IntProp(props, "read.timeout.ms", _readTimeoutMs);
            }
            catch
            {
                // config hỏng -> giữ giá trị mặc định, cache vẫn chạy được
            }
        }

        /// <summary>
        /// Đọc file cấu hình theo định dạng key=value
        /// </summary>
        private static Dictionary<string, string> ReadProperties(string path)
        {
            Dictionary<string, string> props = new Dictionary<string, string>();

            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();

                // Lines starting with # or ! are comments, as in Java properties files.
                if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("!"))
                {
                    continue;
                }

                int eq = line.IndexOf('=');

                // Skips lines with no '=' and lines whose key would be empty. Example: "a = 5"
                // gives key "a" and value "5". A repeated key keeps its last value.
                if (eq <= 0)
                {
                    continue;
                }

                props[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }

            return props;
        }

        private static int IntProp(Dictionary<string, string> props, string key, int defaultVal)
        {
            string raw;

            if (!props.TryGetValue(key, out raw))
            {
                return defaultVal;
            }

            int val;
            // A value that does not parse as an integer, such as "10m", yields the supplied
            // default.
            return int.TryParse(raw.Trim(), out val) ? val : defaultVal;
        }

        /// <summary>
        /// Tạo file config mặc định,
        /// người dùng mở ra biết tham số nào điều chỉnh thời gian sau khi tài crl
        /// </summary>
        private void WriteDefaultConfig()
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("# =============================================================");
                sb.AppendLine("# Cau hinh CrlCache - tu dong tao boi ung dung");
                sb.AppendLine("# Chinh sua file nay roi luu, ung dung tu reload ngay (khong can restart).");
                sb.AppendLine("# =============================================================");
                sb.AppendLine();
                sb.AppendLine("# -------------------------------------------------------------");
                sb.AppendLine("# post.fetch.delay.minutes  (so phut, mac dinh: 10)");
                sb.AppendLine("# -------------------------------------------------------------");
                sb.AppendLine("# CA publish CRL moi tai thoi diem nextUpdate trong CRL cu.");
                sb.AppendLine("# Ung dung cho them so phut nay SAU nextUpdate roi moi fetch,");
                sb.AppendLine("# phong truong hop CA co do tre upload va tra ve CRL cu.");
                sb.AppendLine("#");
                sb.AppendLine("# Vi du: nextUpdate = 08:00, post.fetch.delay.minutes = 10");
                sb.AppendLine("#   -> ung dung fetch luc 08:10");
                sb.AppendLine("#");
                sb.AppendLine("# Neu fetch ve van la CRL cu (CA delay lau hon buffer), viec ky se");
                sb.AppendLine("# tu fallback sang OCSP va scheduler retry sau retry.interval.hours.");
                sb.AppendLine("post.fetch.delay.minutes=10");
                sb.AppendLine();
                sb.AppendLine("# -------------------------------------------------------------");
                sb.AppendLine("# retry.interval.hours  (so gio, mac dinh: 1)");
                sb.AppendLine("# -------------------------------------------------------------");
                sb.AppendLine("# Khoang thoi gian retry khi:");
                sb.AppendLine("#   - Fetch that bai (CA khong phan hoi, loi mang)");
                sb.AppendLine("#   - Fetch thanh cong nhung CRL tra ve van la ban cu");
                sb.AppendLine("#     (nextUpdate da qua, CA chua kip publish ban moi)");
                sb.AppendLine("#");
                sb.AppendLine("# Trong thoi gian cho retry, enrichLT tu dong fallback sang OCSP.");
                sb.AppendLine("retry.interval.hours=1");
                sb.AppendLine();
                sb.AppendLine("# -------------------------------------------------------------");
                sb.AppendLine("# connect.timeout.ms  (milliseconds, mac dinh: 10000)");
                sb.AppendLine("# -------------------------------------------------------------");
                sb.AppendLine("# Thoi gian toi da cho thiet lap ket noi TCP toi CA.");
                sb.AppendLine("connect.timeout.ms=10000");
                sb.AppendLine();
                sb.AppendLine("# -------------------------------------------------------------");
                sb.AppendLine("# read.timeout.ms  (milliseconds, mac dinh: 30000)");
                sb.AppendLine("# -------------------------------------------------------------");
                sb.AppendLine("# Thoi gian toi da cho nhan toan bo body CRL tu CA.");
                sb.AppendLine("# File CRL thuong 0.5-2 MB; tang neu duong truyen cham.");
                sb.AppendLine("read.timeout.ms=30000");

                File.WriteAllText(_configFile, sb.ToString(), System.Text.Encoding.UTF8);
            }
            catch
            {
                // Không tạo được file (quyền truy cập, đĩa đầy, v.v.) → bỏ qua
            }
        }

        /// <summary>
        /// Watch file config,
        /// sửa không cần restart.
        /// </summary>
        private void StartConfigWatcher()
        {
            try
            {
                // Watches only this file name, for size and write-time changes. Created also
                // triggers a reload, so a deleted file written back is read again.
                _configWatcher = new FileSystemWatcher(_cacheDir, CONFIG_FILE_NAME);
                _configWatcher.NotifyFilter = NotifyFilters.Size | NotifyFilters.LastWrite;
                _configWatcher.Changed += OnConfigChanged;
                _configWatcher.Created += OnConfigChanged;
                _configWatcher.EnableRaisingEvents = true;
            }
            catch
            {
                // Không watch được → vẫn chạy với giá trị đang có, không reload
            }
        }

        /// <summary>
        /// Runs on a watcher thread. One save can raise several events, and each one simply reloads
        /// the whole file.
        /// </summary>
        private void OnConfigChanged(object sender, FileSystemEventArgs e)
        {
            try
            {
                // Editor thường ghi file tạm rồi rename, chờ ổn định trước khi đọc
                System.Threading.Thread.Sleep(200);

                LoadConfig();
            }
            catch
            {
                // IO
            }
        }

        private void LoadFromDisk()
        {
            try
            {
                if (!Directory.Exists(_cacheDir))
                {
                    return;
                }

                string[] crlFiles = Directory.GetFiles(_cacheDir, "*.crl");

                foreach (string crlFile in crlFiles)
                {
                    try
                    {
                        // The sidecar name is derived by swapping the extension, which mirrors how
                        // SaveToDisk writes the pair.
                        string urlFile = Path.ChangeExtension(crlFile, ".url");

                        if (!File.Exists(urlFile))
                        {
                            continue; // mất url sidecar -> bỏ qua, không nhận CRL mồ côi
                        }

                        string url = File.ReadAllText(urlFile).Trim();
                        byte[] raw = File.ReadAllBytes(crlFile);

                        X509CrlParser parser = new X509CrlParser();
                        X509Crl crl = parser.ReadCrl(raw);

                        // The file's write time stands in for the fetch time. Because NextFetchUtc
                        // is computed from the loaded list, a list already past nextUpdate at
                        // startup is retried after the retry interval, not at the first tick.
                        _cache[url] = new CacheEntry(crl, raw, File.GetLastWriteTimeUtc(crlFile), ComputeNextFetchUtc(crl));
                    }
                    catch
                    {
                        // file hỏng, bỏ qua để scheduler tải lại
                    }
                }
            }
            catch
            {
                // Lỗi tổng → bỏ qua, fetch mới lần đầu sẽ tự tạo cache
            }
        }
        #endregion

        #region PROCESS
        /// <summary>
        /// Tick mỗi 60 giây, duyệt cache và fetch những entry đến hạn.
        /// </summary>
        private void ScheduleRefresh()
        {
            _scheduler = new System.Threading.Timer(OnSchedulerTick, null, SCHEDULER_TICK_MS, SCHEDULER_TICK_MS);
        }

        /// <summary>Kiểm tra từng entry đã đến giờ fetch chưa.</summary>
        private void OnSchedulerTick(object state)
        {
            try
            {
                // A single now is used for every entry in this tick. Enumerating a
                // ConcurrentDictionary does not throw while fetches write to it, and due entries
                // are fetched one after another on the timer's thread.
                DateTime now = DateTime.UtcNow;

                foreach (KeyValuePair<string, CacheEntry> kv in _cache)
                {
                    if (kv.Value.NextFetchUtc <= now)
                    {
                        FetchAndCache(kv.Key);
                    }
                }
            }
            catch
            {
                // không ném tiếp vào timer, lần tick sau thử lại
            }
        }

        /// <summary>
        /// Tính thời điểm fetch kế tiếp.
        /// CRL rỗng (không nextUpdate) hoặc nextUpdate đã qua
        /// -> chỉ fetch lại sau retry interval thôi.
        /// </summary>
        private DateTime ComputeNextFetchUtc(X509Crl crl)
        {
            // Example with delay 10 and retry 1: if nextUpdate is 08:00 UTC and now is 07:00, the
            // next fetch is at 08:10. If now is 09:00, nextUpdate is past, so the next fetch is at
            // 10:00.
            DateTime now = DateTime.UtcNow;

            if (crl == null || crl.NextUpdate == null)
            {
                return now.AddHours(_retryIntervalHours);
            }

            DateTime next = ToUtc(crl.NextUpdate.Value);

            if (next <= now)
            {
                return now.AddHours(_retryIntervalHours);
            }

            return next.AddMinutes(_postFetchDelayMinutes);
        }

        /// <summary>
        /// Tải CRL về thay thế trong cache và đẩy cache xuống đĩa
        /// </summary>
        private CacheEntry FetchAndCache(string crlUrl)
        {
            // The same URL always maps to the same lock object. A second caller waits, then
            // performs its own download when the first finishes.
            object fetchLock = _fetchLocks.GetOrAdd(crlUrl, k => new object());

            lock (fetchLock)
            {
                try
                {
                    Stopwatch sw = Stopwatch.StartNew();
                    byte[] raw = RevocationHttp.Get(crlUrl, _connectTimeoutMs, _readTimeoutMs, "application/pkix-crl, application/x-pkcs7-crl");
                    wSigner.Library.PerfLog.Add("tai_crl", sw.ElapsedMilliseconds, raw.Length + " byte tu " + crlUrl);

                    X509CrlParser parser = new X509CrlParser();
                    X509Crl crl = parser.ReadCrl(raw);

                    // The new entry replaces any older one even if the CA served the same list
                    // again. In that case ComputeNextFetchUtc sees nextUpdate in the past and
                    // schedules a retry.
                    CacheEntry entry = new CacheEntry(crl, raw, DateTime.UtcNow, ComputeNextFetchUtc(crl));

                    _cache[crlUrl] = entry;

                    string oldErr;
                    _lastErrors.TryRemove(crlUrl, out oldErr);

                    // The disk write happens after the in-memory update. A failure there is
                    // swallowed inside SaveToDisk, so it never turns a good fetch into an error.
                    SaveToDisk(crlUrl, raw);

                    return entry;
                }
                catch (Exception ex)
                {
                    // On any failure, whether network, timeout, or parse, the message is recorded.
                    // An existing entry is kept and its next attempt is pushed one retry interval
                    // ahead. Only a URL never fetched before yields null.
                    _lastErrors[crlUrl] = ex.Message;

                    CacheEntry old;

                    if (_cache.TryGetValue(crlUrl, out old))
                    {
                        old.NextFetchUtc = DateTime.UtcNow.AddHours(_retryIntervalHours);
                        return old;
                    }

                    return null;
                }
            }
        }

        private void SaveToDisk(string crlUrl, byte[] bytes)
        {
            try
            {
                InitCacheDir();

                // The file name comes from UrlToFileName, and the .url sidecar next to it stores
                // the exact URL, because the name alone cannot be turned back into it.
                string filePath = Path.Combine(_cacheDir, UrlToFileName(crlUrl));

                File.WriteAllBytes(filePath, bytes);

                //sidecar url,
                //Khi nạp lại sau restart,
                //map được bytes về đúng url gốc
                File.WriteAllText(Path.ChangeExtension(filePath, ".url"), crlUrl);
            }
            catch
            {
                // Không ghi được vẫn còn cache trên RAM, phiên ký hiện tại vẫn dùng được
            }
        }

        private static string UrlToFileName(string url)
        {
            string name = url;

            // Drops the scheme so that only the host and path form the name.
            int schemeEnd = name.IndexOf("://", StringComparison.Ordinal);

            if (schemeEnd >= 0)
            {
                name = name.Substring(schemeEnd + 3);
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder(name.Length);

            foreach (char c in name)
            {
                // Replaces the characters / : \ ? & = with underscores. For example, host/get?id=3
                // becomes host_get_id_3 and host/a/b.crl becomes host_a_b.crl.
                sb.Append(@"/:\?&=".IndexOf(c) >= 0 ? '_' : c);
            }

            name = sb.ToString();

            // Strips a trailing .crl before appending it, so the name always ends in exactly one
            // .crl, which LoadFromDisk's *.crl search relies on.
            if (name.EndsWith(".crl", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(0, name.Length - 4);
            }

            return name + ".crl";
        }
        #endregion
    }
}
