/*
 * Fetches revocation data over HTTP. GET and POST each build an HttpWebRequest with the caller's
 * connect and read/write timeouts and an optional Accept header, then return the whole body as
 * bytes through ReadAll. Both first widen the process-wide TLS setting and throw when the status
 * is not 200.
 */
using System;
using System.IO;
using System.Net;

namespace wSigner.Revocation
{
    /// <summary>
    /// Tải dữ liệu kiểm tra thu hồi qua HTTP, với timeout kết nối và timeout đọc do caller truyền vào.
    /// </summary>
    internal static class RevocationHttp
    {
        internal static void EnsureSecurityProtocol()
        {
            try
            {
            // Changes the AppDomain-wide ServicePointManager, so every later request in the
            // process is affected; if the runtime rejects a flag, the error is swallowed and the
            // existing setting stays.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            catch
            {
            }
        }

        internal static byte[] Get(string url, int connectTimeoutMs, int readTimeoutMs, string accept)
        {
            EnsureSecurityProtocol();
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            // Timeout limits GetRequestStream and GetResponse; ReadWriteTimeout limits each stream
            // read or write afterwards.
            request.Timeout = connectTimeoutMs;
            request.ReadWriteTimeout = readTimeoutMs;
            if (!string.IsNullOrEmpty(accept)) request.Accept = accept;

            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                // GetResponse already throws WebException for error statuses, so this check only
                // catches other success codes such as 204.
                if (response.StatusCode != HttpStatusCode.OK)
                    throw new Exception("HTTP " + ((int)response.StatusCode) + " khi tải từ " + url);
                return ReadAll(response);
            }
        }

        internal static byte[] Post(string url, byte[] body, string contentType, string accept,
                                    int connectTimeoutMs, int readTimeoutMs)
        {
            EnsureSecurityProtocol();
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = contentType;
            // Must equal the bytes written below and be set before GetRequestStream.
            request.ContentLength = body.Length;
            request.Timeout = connectTimeoutMs;
            request.ReadWriteTimeout = readTimeoutMs;
            if (!string.IsNullOrEmpty(accept)) request.Accept = accept;

            // The stream has to be closed, which the using block does, before GetResponse, so that
            // the body is fully sent.
            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(body, 0, body.Length);
            }

            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                if (response.StatusCode != HttpStatusCode.OK)
                    throw new Exception("HTTP " + ((int)response.StatusCode) + " từ " + url);
                return ReadAll(response);
            }
        }

        private static byte[] ReadAll(HttpWebResponse response)
        {
            using (Stream responseStream = response.GetResponseStream())
            using (MemoryStream ms = new MemoryStream())
            {
                if (responseStream == null) return new byte[0];
                byte[] buffer = new byte[8192];
                int n;
                while ((n = responseStream.Read(buffer, 0, buffer.Length)) > 0) ms.Write(buffer, 0, n);
                return ms.ToArray();
            }
        }
    }
}
