/*
 * Sends JSON to the configured HTTP API and returns the raw reply text, writing the input and
 * output to log files stamped with the call time. _putDataConfig joins the server Url with an API
 * name, adds Basic credentials, optionally routes through the configured proxy, and uses WebClient
 * for GET (data as query) or any other method (data as body). ValidateServerCertificate is
 * attached to ServicePointManager for https URLs and accepts only certificates with no SSL policy
 * errors. Method holds endpoint names, and OutputData holds status/message/code reply shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.IO;

namespace IXVILIA.SocketServer.Library
{
    public static class vAPI
    {
        /// <summary>
        /// Needs _oSettings._oServerConfig set, or it throws a NullReferenceException. Only
        /// log-file failures are swallowed; network and HTTP errors from WebClient propagate to the
        /// caller.
        /// </summary>
        public static string _putDataConfig(objSettings _oSettings, string sMethod, string sNameAPI, string sData)
        {
            DateTime dte = DateTime.Now;
            // The same stamp prefixes the _input and _output files, so a request and its reply
            // pair up.
            string sDateTime = dte.ToString("ddMMyyyy HHmmss");

            string pathTempt = Files._getPathTemptLogs(dte, sNameAPI, _oSettings.PathFileTempt);
            try
            {
                // A failed input log is ignored so the call still goes out.
                File.WriteAllText(pathTempt + @"\" + sDateTime + "_input.json", sData);
            }
            catch { }

            string _Return = "";

            string sPath = "";
            string UserPass = "";

            // Plain concatenation, so Url must end with a separator: a Url ending in "/api/" plus
            // getVersion gives …/api/getVersion.
            sPath = vString._getValueToString(_oSettings._oServerConfig.Url + sNameAPI);
            UserPass = vString._getValueToString(_oSettings._oServerConfig.UserName) + ":" + vString._getValueToString(_oSettings._oServerConfig.Pass);
            // Basic token is base64 of "user:pass"; for example, user a and pass b encode the text
            // a:b.
            UserPass = Security._base64Encode(UserPass);

            HttpWebRequest er = (HttpWebRequest)WebRequest.Create(sPath);
            if (_oSettings._oProxyClient != null && _oSettings._oProxyClient.c_is_use_proxy)
            {
                er = (HttpWebRequest)HttpWebRequest.Create(sPath);
                string sAddressProxy = vString._getValueToString(_oSettings._oProxyClient.c_address_proxy);
                string sDomainProxy = vString._getValueToString(_oSettings._oProxyClient.c_domain_proxy);
                // c_port_proxy is text: Trim then Convert.ToInt32 throws on null, empty or
                // non-numeric values, which aborts the call.
                int iPortProxy = Convert.ToInt32(_oSettings._oProxyClient.c_port_proxy.Trim());
                // Assigning WebRequest.DefaultWebProxy makes the proxy process-wide, so the
                // WebClient below, which does not set its own proxy, also goes through it.
                WebRequest.DefaultWebProxy = new WebProxy(sAddressProxy, iPortProxy);
                er.Proxy = WebRequest.DefaultWebProxy;
                if (_oSettings._oProxyClient.c_require_authentication_proxy)
                {
                    if (sDomainProxy.Length > 0)
                    {
                        er.Credentials = new NetworkCredential(sDomainProxy + "\\" + vString._getValueToString(_oSettings._oProxyClient.c_user_name_proxy), vString._getValueToString(_oSettings._oProxyClient.c_pass_proxy));
                        er.Proxy.Credentials = new NetworkCredential(sDomainProxy + "\\" + vString._getValueToString(_oSettings._oProxyClient.c_user_name_proxy), vString._getValueToString(_oSettings._oProxyClient.c_pass_proxy));
                    }
                    else
                    {
                        er.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.c_user_name_proxy), vString._getValueToString(_oSettings._oProxyClient.c_pass_proxy));
                        er.Proxy.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.c_user_name_proxy), vString._getValueToString(_oSettings._oProxyClient.c_pass_proxy));
                    }
                }
                try
                {
                    HttpWebRequest request = WebRequest.Create("http://google.com.vn/") as HttpWebRequest;
                    using (WebResponse response = request.GetResponse()) using (Stream s = response.GetResponseStream()) using (StreamReader sr = new StreamReader(s)) { var contributorsHtml = sr.ReadToEnd(); }
                }
                catch { }
            }

            try
            {
                // Removing first keeps repeated calls from stacking the same handler; removing a
                // delegate that is not attached does nothing.
                ServicePointManager.ServerCertificateValidationCallback -= new RemoteCertificateValidationCallback(ValidateServerCertificate);
            }
            catch { }

            if (sPath.Contains("https:")) ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(ValidateServerCertificate);
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.UserAgent] = "YOUR_CLIENT_ID";
                client.Headers[HttpRequestHeader.Accept] = "application/json; charset=UTF-8";
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=UTF-8";
                client.Headers[HttpRequestHeader.Authorization] = "Basic " + UserPass;
                client.Encoding = System.Text.Encoding.UTF8;

                // GET appends sData as the raw query string, so "a=1" gives Url+name?a=1. Other
                // methods send sData as the UTF-8 request body.
                if (sMethod == "GET") _Return = Encoding.UTF8.GetString(client.DownloadData(sPath + "?" + sData));
                else _Return = client.UploadString(sPath, sMethod, sData);
                try
                {
                    // The reply is logged before it is returned, and a logging failure does not
                    // lose the result.
                    File.WriteAllText(pathTempt + @"\" + sDateTime + "_output.json", _Return);
                }
                catch { }
            }
            return _Return;
        }

        public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Any policy error, such as a name mismatch or an untrusted chain, rejects the
            // connection.
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        #region method
        public class Method
        {
            /// <summary>
            /// Appended to the server Url as the endpoint name; MainForm._checkVersion posts to it.
            /// </summary>
            public const string getVersion = "getVersion";
        }
        #endregion

        #region OutputData
        public class OutputData
        {
            public class dataOut
            {
                private string _status;
                private string _message;
                private string _code;

                public string status { get => _status; set => _status = value; }
                public string message { get => _message; set => _message = value; }
                public string code { get => _code; set => _code = value; }
            }

            /// <summary>
            /// Error shape adds a gateway error string and a list of error strings to status,
            /// message and code.
            /// </summary>
            public class dataOutError
            {
                private string _status;
                private string _message;
                private string _code;
                private string _dataErrorGW;

                private List<string> _data;

                public string status { get => _status; set => _status = value; }
                public string message { get => _message; set => _message = value; }
                public string code { get => _code; set => _code = value; }
                public string dataErrorGW { get => _dataErrorGW; set => _dataErrorGW = value; }
                public List<string> data { get => _data; set => _data = value; }
            }
            public class dataOutSuccess
            {
                private string _status;
                private string _message;

                public string status { get => _status; set => _status = value; }
                public string message { get => _message; set => _message = value; }
            }
        }
        #endregion
    }
}
