/*
 * Calls HTTP JSON services with WebClient and logs each exchange to files. _putDataConfig builds
 * the URL and Basic authorization from the settings object, writes the request body to an
 * _input.json file and can install a process-wide default proxy. It then sends the data as a query
 * string for GET, or as the body for any other verb, and writes the reply to an _output.json file.
 * _getTimeServer reads a fixed endpoint and takes the time field from an objGetVersion reply. Both
 * methods reset the shared certificate callback so that ValidateServerCertificate is registered
 * once, and only for https addresses.
 */
using IXVILIA.SocketServer.Admin;
using IXVILIA.WebSocket;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace IXVILIA.SocketServer.Library
{
    public static class vAPI
    {
        public class Method
        {
            /// <summary>
            /// lấy version
            /// </summary>
            public const string getVersion = "getVersion";
        }

        /// <summary>
        /// gọi ws trung gian để hứng thông tin
        /// </summary>
        public static string _putDataConfig(objSettings _oSettings, string sMethod, string sNameAPI, string sData)
        {
            //thời gian log
            DateTime _dteLog = DateTime.Now;
            // This second-precision stamp names both the input and the output log. Two calls for
            // the same API name within one second use the same pair of files, and
            // File.WriteAllText replaces the earlier content.
            string _strDate = _dteLog.ToString("ddMMyyyy HHmmss");

            // The log folder comes from the call time, the API name and the configured temp path,
            // and both JSON files are written directly inside it.
            string _pathFileLog = Files._getPathTemptLogs(_dteLog, sNameAPI, _oSettings.PathFileTempt);

            #region ghi ra file
            // Logging here is best effort: a failed write is swallowed and the request is still
            // sent.
            try
            {
                //ghi dữ liệu vào file để lấy ra xử lý
                File.WriteAllText(_pathFileLog + "\\" + _strDate + "_input.json", sData);
            }
            catch { }
            #endregion

            string apiResponse = "";

            string apiAddress = "";
            // For user "u1" and password "p1", the text "u1:p1" is Base64-encoded and later sent
            // as "Basic " followed by that encoding.
            string apiAuth = "";
            //GET-POST
            apiAddress = vString._getValueToString(_oSettings._oServerConfig.Url + sNameAPI);
            //lay API authorization
            apiAuth = vString._getValueToString(_oSettings._oServerConfig.UserName) + ":" + vString._getValueToString(_oSettings._oServerConfig.Pass);

            //mã hóa authorization
            apiAuth = Security._base64Encode(apiAuth);

            HttpWebRequest _httpWebRequest = (HttpWebRequest)WebRequest.Create(apiAddress);

            #region sử dụng proxy
            //thông tin proxy
            if (_oSettings._oProxyClient != null && _oSettings._oProxyClient.c_is_use_proxy)
            {
                _httpWebRequest = (HttpWebRequest)WebRequest.Create(apiAddress);
                string address = vString._getValueToString(_oSettings._oProxyClient.c_address_proxy);
                string domain = vString._getValueToString(_oSettings._oProxyClient.c_domain_proxy);
                // Convert.ToInt32 throws on an empty or non-numeric port, and a null port throws
                // from Trim. Either exception leaves the method before any request is sent.
                int port = Convert.ToInt32(_oSettings._oProxyClient.c_port_proxy.Trim());

                // This sets the proxy for the whole process, not only for this call. The WebClient
                // below has no proxy of its own, so it uses WebRequest.DefaultWebProxy. The proxy
                // also stays in place for later calls, because nothing here clears it.
                WebRequest.DefaultWebProxy = new WebProxy(address, port);

                _httpWebRequest.Proxy = WebRequest.DefaultWebProxy;
                if (_oSettings._oProxyClient.c_require_authentication_proxy)
                {
                    if (domain.Length > 0)
                    {
                        _httpWebRequest.Credentials = new NetworkCredential(domain + "\\" + vString._getValueToString(_oSettings._oProxyClient.c_user_name_proxy), vString._getValueToString(_oSettings._oProxyClient.c_pass_proxy));
                        // _httpWebRequest.Proxy is the same WebProxy object that DefaultWebProxy
                        // now holds. These credentials therefore travel with the process-wide
                        // proxy and also apply to the WebClient call.
                        _httpWebRequest.Proxy.Credentials = new NetworkCredential(domain + "\\" + vString._getValueToString(_oSettings._oProxyClient.c_user_name_proxy), vString._getValueToString(_oSettings._oProxyClient.c_pass_proxy));
                    }
                    else
                    {
                        _httpWebRequest.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.c_user_name_proxy), vString._getValueToString(_oSettings._oProxyClient.c_pass_proxy));
                        _httpWebRequest.Proxy.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.c_user_name_proxy), vString._getValueToString(_oSettings._oProxyClient.c_pass_proxy));
                    }
                }
                try
                {
                    // Sends one request through the new default proxy to a fixed external address.
                    // The body is read and thrown away, and any failure is ignored, so the real
                    // call still goes ahead.
                    HttpWebRequest httpReq = WebRequest.Create("http://google.com.vn/") as HttpWebRequest;

                    using (WebResponse response = httpReq.GetResponse())
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                string responseFromServer = reader.ReadToEnd();
                            }
                        }
                    }
                }
                catch { }
            }
            #endregion

            //xóa cert để không bị ghi đè
            try
            {
                // Delegate.Remove matches a delegate for the same static method, so this drops any
                // copy added by an earlier call. Without this step, each call would add one more
                // copy to the shared multicast callback. For an http address the callback is left
                // removed.
                ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Remove(ServicePointManager.ServerCertificateValidationCallback, new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate));
            }
            catch { }

            //apiAddress 
            if (apiAddress.Contains("https:"))
                ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Combine(ServicePointManager.ServerCertificateValidationCallback, new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate));

            // WebClient throws WebException on a connection failure or an error status. It is not
            // caught here, so it reaches the caller and no output log is written.
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.UserAgent] = "YOUR_APP_ID";
                client.Headers[HttpRequestHeader.Accept] = "application/json; charset=UTF-8";
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=UTF-8";
                client.Headers[HttpRequestHeader.Authorization] = "Basic " + apiAuth;
                client.Encoding = Encoding.UTF8;

                // The comparison is case-sensitive, so "get" goes through UploadString as that
                // verb. For GET, data "a=1&b=2" becomes "?a=1&b=2" after the address, and an empty
                // sData still adds a bare "?".
                if (sMethod == "GET")
                    //call API
                    apiResponse = Encoding.UTF8.GetString(client.DownloadData(apiAddress + "?" + sData));
                else
                {
                    //call API
                    apiResponse = client.UploadString(apiAddress, sMethod, sData);
                }
                // Like the input log, the output log is best effort and never changes the returned
                // value.
                try
                {
                    //ghi log trả dữ liệu lên websocket ra file để chẩn đoán
                    File.WriteAllText(_pathFileLog + "\\" + _strDate + "_output.json", apiResponse);
                }
                catch { }
            }

            // Returns the raw reply text without parsing it.
            return apiResponse;
        }

        /// <summary>
        /// lấy thời gian máy chủ
        /// </summary>
        public static string _getTimeServer()
        {
            // The result stays empty when the reply is not "success" or has no data. Network and
            // JSON errors are not caught and reach the caller.
            string result = "";

            string apiAddress = "";
            //GET-POST
            apiAddress = "https://ihdapi.vendor.example/api/v1/" + "layThoiGian";

            HttpWebRequest _httpWebRequest = (HttpWebRequest)WebRequest.Create(apiAddress);

            //xóa cert để không bị ghi đè
            try
            {
                // Same remove-then-add step as in _putDataConfig. The address here is fixed and
                // uses https, so the callback is always added again.
                ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Remove(ServicePointManager.ServerCertificateValidationCallback, new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate));
            }
            catch { }

            //apiAddress 
            if (apiAddress.Contains("https:"))
                ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Combine(ServicePointManager.ServerCertificateValidationCallback, new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate));

            // Unlike _putDataConfig, this request sends no Authorization header.
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.UserAgent] = "YOUR_APP_ID";
                client.Headers[HttpRequestHeader.Accept] = "application/json; charset=UTF-8";
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=UTF-8";
                client.Encoding = Encoding.UTF8;

                //call API
                string _json = Encoding.UTF8.GetString(client.DownloadData(apiAddress));
                // The reply is read through the version DTO, and only its status and data.time are
                // used.
                IXVILIA.SocketServer.API.Output.objGetVersion _oGetVersion = JsonConvert.DeserializeObject<IXVILIA.SocketServer.API.Output.objGetVersion>(_json);
                // status must equal "success" exactly. A body of JSON null deserializes to null
                // and returns the empty result.
                if (_oGetVersion != null && _oGetVersion.status == "success" && _oGetVersion.data != null)
                {
                    result = vString._getValueToString(_oGetVersion.data.time);
                }
            }

            return result;
        }

        /// <summary>
        /// class output
        /// </summary>
        public class OutputData
        {
            /// <summary>
            /// These reply shapes carry status, message and code fields with the same names as the
            /// JSON. dataOutError also carries a gateway error string and a list of items.
            /// </summary>
            public class dataOut
            {
                public string status { get; set; }
                public string message { get; set; }
                public string code { get; set; }
            }

            public class dataOutError
            {
                public string status { get; set; }
                public string message { get; set; }
                public string code { get; set; }
                public string dataErrorGW { get; set; }
                public List<String> data { get; set; }
            }

            public class dataOutSuccess
            {
                /// <summary>
                /// trạng thái trả về
                /// </summary>
                public string status { get; set; }
                /// <summary>
                /// thông báo kết quả
                /// </summary>
                public string message { get; set; }
            }
        }
        /// <summary>
        /// Returns true only when SslPolicyErrors is None. Because the shared callback is
        /// multicast, the framework uses the result of the last delegate in the chain.
        /// </summary>
        public static bool ValidateServerCertificate(
                                                  object sender,
                                                  X509Certificate certificate,
                                                  System.Security.Cryptography.X509Certificates.X509Chain chain,
                                                  System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
    }
}
