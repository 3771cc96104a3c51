/*
 * Sends a request to a configured HTTP JSON API and returns the raw response text, in four
 * variants that differ in which server settings, headers and retry behaviour they use. Each
 * variant follows the same path: it optionally logs the input to a file, builds the URL,
 * optionally installs a global proxy, re-attaches the certificate validation callback for https
 * URLs, sends the request through a WebClient and optionally logs the output. The first three
 * variants also parse the reply and, on an error body with code "400", prompt for a password and
 * call themselves again. The proxy, the certificate callback and the protocol settings are
 * process-wide static state in WebRequest and ServicePointManager, so each call changes them for
 * every later request in the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Message;
using Newtonsoft.Json;

namespace IXVILIA.LIB.Library
{
    public partial class vAPI
    {
        /// <summary>
        /// Calls the server described by _oServerConfigHoaDon with Basic authentication and a
        /// TaxCode header. sNameAPI is appended to the configured Url as-is, so the Url must
        /// already end with any separator the API path needs. On a JSON reply with status "error"
        /// and code "400" it can ask the user for a new password, retry, and persist the new
        /// credentials.
        /// </summary>
        public static string _putData(objSettings _oSettings, string sMethod, string sNameAPI, string sData, bool _isGetTime)
        {
            string _getFileName = "";
            string _getFolderPath = "";
            // Input and output logs share one folder and one timestamped base name. They are
            // written before and after the call so the two files can be paired.
            if (_oSettings.IsLogFileApi)
            {
                DateTime _getNow = vDateTime._getDateTime(_oSettings, _isGetTime);
                // The name has second resolution only, so two calls to the same sNameAPI within
                // one second write to the same file names and the later call overwrites the
                // earlier logs.
                _getFileName = _getNow.ToString("ddMMyyyy HHmmss");
                _getFolderPath = Files._getPathTemptLogs(_getNow, sNameAPI, _oSettings.PathFileTempt);
                // Logging failures are swallowed so a bad log path never stops the request.
                try { File.WriteAllText(_getFolderPath + @"\" + _getFileName + "_input.json", sData); }
                catch { }
            }

            string _jsonOutput = "";
            string _getUrlConnect = "";
            string _getLogin = "";
            string _getBase64 = "";
            bool _getIsNotShowLogin = false;
            HttpWebRequest _request;

            _getUrlConnect = vString._getValueToString(_oSettings._oServerConfigHoaDon.Url) + sNameAPI;
            // Credentials are joined as "user:pass" and base64-encoded below for the Basic
            // Authorization header.
            _getLogin = vString._getValueToString(_oSettings._oServerConfigHoaDon.UserName) + ":" + vString._getValueToString(_oSettings._oServerConfigHoaDon.Pass);
            _getBase64 = Security._base64Encode(_getLogin);
            _getIsNotShowLogin = _oSettings._oServerConfigHoaDon.IsNotShowLogin;

            _request = (HttpWebRequest)WebRequest.Create(_getUrlConnect);
            if (_oSettings._oProxyClient != null && _oSettings._oProxyClient.IsUsProxy)
            {
                _request = (HttpWebRequest)WebRequest.Create(_getUrlConnect);
                string proxyAddress = vString._getValueToString(_oSettings._oProxyClient.AddressProxy);
                string proxyDomain = vString._getValueToString(_oSettings._oProxyClient.Domain);
                // The port is parsed without a guard, so a non-numeric PortProxy throws
                // FormatException out of this method before any request is sent.
                int proxyPort = Convert.ToInt32(_oSettings._oProxyClient.PortProxy.Trim());
                // Assigning WebRequest.DefaultWebProxy changes the proxy for the whole process.
                // The WebClient created below picks it up because its own Proxy is never set.
                WebRequest.DefaultWebProxy = new WebProxy(proxyAddress, proxyPort);
                // _request.Proxy now refers to the same WebProxy instance as DefaultWebProxy, so
                // the credentials set on _request.Proxy below land on the global proxy that the
                // WebClient uses.
                _request.Proxy = WebRequest.DefaultWebProxy;

                if (_oSettings._oProxyClient.RequireAuthentication)
                {
                    if (proxyDomain.Length > 0)
                    {
                        _request.Credentials = new NetworkCredential(proxyDomain + @"\" + vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                        _request.Proxy.Credentials = new NetworkCredential(proxyDomain + @"\" + vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                        _request.UseDefaultCredentials = true;
                    }
                    else
                    {
                        _request.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                        _request.Proxy.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                        _request.UseDefaultCredentials = true;
                    }
                }
                try
                {
                    // This request is created after DefaultWebProxy was replaced, so it goes out
                    // through the new proxy. Its body is read and discarded, and any failure is
                    // ignored, so it never affects the result.
                    HttpWebRequest requestTest = HttpWebRequest.Create("http://google.com.vn/") as HttpWebRequest;
                    using (WebResponse response = requestTest.GetResponse())
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            using (StreamReader sr = new StreamReader(stream))
                            {
                                string responseText = sr.ReadToEnd();
                            }
                        }
                    }
                }
                catch { }
            }
            try
            {
                // Removing the handler before adding it keeps ValidateServerCertificate attached
                // at most once across repeated calls. Removing a handler that is not attached does
                // nothing.
                ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
            }
            catch { }
            // The test is case-sensitive on the already built URL. For http URLs the handler stays
            // removed for the whole process until a later https call adds it again.
            if(_getUrlConnect.Contains("https:")) ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
            // WebClient throws WebException on HTTP error statuses and nothing here catches it, so
            // such failures reach the caller and the output log and password prompt below are
            // skipped.
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.UserAgent] = "YOUR_APP_ID";
                client.Headers[HttpRequestHeader.Accept] = "application/json; charset=UTF-8";
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=UTF-8";

                // A user name longer than ten characters gets a hyphen after the tenth one:
                // "012345678901" becomes "0123456789-01". Shorter names are sent unchanged.
                if (vString._getValueToString(_oSettings._oServerConfigHoaDon.UserName).Length > 10)
                {
                    string _getTaxCode = vString._getValueToString(_oSettings._oServerConfigHoaDon.UserName).Substring(0,10) + "-" + 
                        vString._getValueToString(_oSettings._oServerConfigHoaDon.UserName).Substring(10);
                    client.Headers["TaxCode"] = _getTaxCode;
                }
                else client.Headers["TaxCode"] = _oSettings._oServerConfigHoaDon.UserName;

                // The header carries the base64 of the "user:pass" pair built above.
                client.Headers[HttpRequestHeader.Authorization] = "Basic " + _getBase64 ?? "";
                client.Encoding = System.Text.Encoding.UTF8;
                // For GET, sData is treated as a query string appended after "?" and the response
                // bytes are decoded as UTF-8. Any other method string sends sData as the request
                // body with that verb.
                if(sMethod == "GET") _jsonOutput = System.Text.Encoding.UTF8.GetString(client.DownloadData(_getUrlConnect + "?" + sData));
                else _jsonOutput = client.UploadString(_getUrlConnect, sMethod, sData);

                // This output log is written only when the call returned normally and reuses the
                // folder and name computed for the input log.
                if (_oSettings.IsLogFileApi)
                {
                    try { File.WriteAllText(_getFolderPath + @"\" + _getFileName + "_output.json", _jsonOutput); }
                    catch { }
                }
                // The password prompt runs only when IsNotShowLogin is false. Otherwise the reply
                // is returned without being parsed.
                if (!_getIsNotShowLogin)
                {
                    OutputData.dataOut _oData = JsonConvert.DeserializeObject<OutputData.dataOut>(_jsonOutput);
                    // The check reads the "error" status and "400" code from the JSON body, not
                    // from the HTTP status code. A body that is not valid JSON makes
                    // DeserializeObject throw.
                    if (_oData != null && _oData.status == "error" && _oData.code == "400")
                    {
                        // The dialog is modal, so the request thread blocks until the user closes
                        // it.
                        MessageConfirmPass _oMessage = new MessageConfirmPass();
                        _oMessage.ShowDialog();
                        if (_oMessage._isOK)
                        {
                            // The typed password replaces Pass on the shared settings object, so
                            // the retry and every later call use it.
                            _oSettings._oServerConfigHoaDon.Pass = vString._getValueToString(_oMessage.txtPass.Text);
                            // The retry passes false for _isGetTime. If it gets another code
                            // "400", it can open another prompt, so retries continue for as long
                            // as the user keeps confirming.
                            _jsonOutput = _putData(_oSettings, sMethod, sNameAPI, sData, false);
                            _oData = JsonConvert.DeserializeObject<OutputData.dataOut>(_jsonOutput);
                            // The new credentials are persisted only after the retry reports
                            // "success", so a wrong password is never saved.
                            if (_oData != null && _oData.status == "success")
                            {
                                // Only the first CONFIG_ACCOUNT_INFO row is updated, with the same
                                // base64 "user:pass" form used for the Authorization header.
                                // Nothing is saved when no such row exists.
                                List<ConfigModel> _lstConfig = ConfigModel._loadDataByName(_oSettings, "CONFIG_ACCOUNT_INFO");
                                if (_lstConfig.Count > 0)
                                {
                                    _lstConfig[0].C_VALUE = Security._base64Encode(_oSettings._oServerConfigHoaDon.UserName + ":" + _oSettings._oServerConfigHoaDon.Pass);
                                    ConfigModel._update(_oSettings, _lstConfig[0], true);
                                }
                            }
                        }
                        // The dialog is closed on both the confirmed and the cancelled path.
                        _oMessage.Close();
                    }
                }
            }
            try
            {
            }
            catch { }
            // The result is the reply from the server, or from the last retry when a retry
            // happened.
            return _jsonOutput;
        }

        /// <summary>
        /// Follows the same flow as _putData, but first forces TLS 1.2 and Expect100Continue
        /// process-wide and sends no TaxCode header.
        /// </summary>
        public static string _putDataPrime(objSettings _oSettings, string sMethod, string sNameAPI, string sData, bool _isGetTime)
        {
            string _getFileName = "";
            string _getFolderPath = "";
            if (_oSettings.IsLogFileApi)
            {
                DateTime _getNow = vDateTime._getDateTime(_oSettings, _isGetTime);
                _getFileName = _getNow.ToString("ddMMyyyy HHmmss");
                _getFolderPath = Files._getPathTemptLogs(_getNow, sNameAPI, _oSettings.PathFileTempt);
                try { File.WriteAllText(_getFolderPath + @"\" + _getFileName + "_input.json", sData); }
                catch { }
            }

            string _jsonOutput = "";
            string _getUrlConnect = "";
            string _getLogin = "";
            string _getBase64 = "";
            bool _getIsNotShowLogin = false;
            HttpWebRequest _request;

            _getUrlConnect = vString._getValueToString(_oSettings._oServerConfigHoaDon.Url) + sNameAPI;
            _getLogin = vString._getValueToString(_oSettings._oServerConfigHoaDon.UserName) + ":" + vString._getValueToString(_oSettings._oServerConfigHoaDon.Pass);
            _getBase64 = Security._base64Encode(_getLogin);
            _getIsNotShowLogin = _oSettings._oServerConfigHoaDon.IsNotShowLogin;

            _request = (HttpWebRequest)WebRequest.Create(_getUrlConnect);
            if (_oSettings._oProxyClient != null && _oSettings._oProxyClient.IsUsProxy)
            {
                _request = (HttpWebRequest)WebRequest.Create(_getUrlConnect);
                string proxyAddress = vString._getValueToString(_oSettings._oProxyClient.AddressProxy);
                string proxyDomain = vString._getValueToString(_oSettings._oProxyClient.Domain);
                int proxyPort = Convert.ToInt32(_oSettings._oProxyClient.PortProxy.Trim());
                WebRequest.DefaultWebProxy = new WebProxy(proxyAddress, proxyPort);
                _request.Proxy = WebRequest.DefaultWebProxy;

                if (_oSettings._oProxyClient.RequireAuthentication)
                {
                    if (proxyDomain.Length > 0)
                    {
                        _request.Credentials = new NetworkCredential(proxyDomain + @"\" + vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                        _request.Proxy.Credentials = new NetworkCredential(proxyDomain + @"\" + vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                        _request.UseDefaultCredentials = true;
                    }
                    else
                    {
                        _request.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                        _request.Proxy.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                        _request.UseDefaultCredentials = true;
                    }
                }
                try
                {
                    HttpWebRequest requestTest = HttpWebRequest.Create("http://google.com.vn/") as HttpWebRequest;
                    using (WebResponse response = requestTest.GetResponse())
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            using (StreamReader sr = new StreamReader(stream))
                            {
                                string responseText = sr.ReadToEnd();
                            }
                        }
                    }
                }
                catch { }
            }
            try
            {
                // Both settings are static on ServicePointManager, so they apply to every later
                // connection in the process, not only this one.
                ServicePointManager.Expect100Continue = true;
                // Assigning Tls12 replaces the enabled protocol set rather than adding to it, so
                // later connections that need another protocol version fail.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
            }
            catch { }
            if (_getUrlConnect.Contains("https:")) ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.UserAgent] = "YOUR_APP_ID";
                client.Headers[HttpRequestHeader.Accept] = "application/json; charset=UTF-8";
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=UTF-8";

                // Only Basic authentication is sent here, with no TaxCode header, unlike _putData.
                client.Headers[HttpRequestHeader.Authorization] = "Basic " + _getBase64 ?? "";
                client.Encoding = System.Text.Encoding.UTF8;
                if (sMethod == "GET") _jsonOutput = System.Text.Encoding.UTF8.GetString(client.DownloadData(_getUrlConnect + "?" + sData));
                else _jsonOutput = client.UploadString(_getUrlConnect, sMethod, sData);

                if (_oSettings.IsLogFileApi)
                {
                    try { File.WriteAllText(_getFolderPath + @"\" + _getFileName + "_output.json", _jsonOutput); }
                    catch { }
                }
                if (!_getIsNotShowLogin)
                {
                    OutputData.dataOut _oData = JsonConvert.DeserializeObject<OutputData.dataOut>(_jsonOutput);
                    if (_oData != null && _oData.status == "error" && _oData.code == "400")
                    {
                        MessageConfirmPass _oMessage = new MessageConfirmPass();
                        _oMessage.ShowDialog();
                        if (_oMessage._isOK)
                        {
                            _oSettings._oServerConfigHoaDon.Pass = vString._getValueToString(_oMessage.txtPass.Text);
                            // The retry recurses into this same variant, so the TLS settings above
                            // are applied again.
                            _jsonOutput = _putDataPrime(_oSettings, sMethod, sNameAPI, sData, false);
                            _oData = JsonConvert.DeserializeObject<OutputData.dataOut>(_jsonOutput);
                            if (_oData != null && _oData.status == "success")
                            {
                                List<ConfigModel> _lstConfig = ConfigModel._loadDataByName(_oSettings, "CONFIG_ACCOUNT_INFO");
                                if (_lstConfig.Count > 0)
                                {
                                    _lstConfig[0].C_VALUE = Security._base64Encode(_oSettings._oServerConfigHoaDon.UserName + ":" + _oSettings._oServerConfigHoaDon.Pass);
                                    ConfigModel._update(_oSettings, _lstConfig[0], true);
                                }
                            }
                        }
                        _oMessage.Close();
                    }
                }
            }
            try
            {
            }
            catch { }
            return _jsonOutput;
        }

        /// <summary>
        /// Calls the server in _oServerConfigCrm and adds a KEY header taken from the system
        /// parameters. Its logs are always timestamped with false passed to vDateTime._getDateTime.
        /// </summary>
        public static string _putDataCrm(objSettings _oSettings, string sMethod, string sNameAPI, string sData)
        {
            string _getFileName = "";
            string _getFolderPath = "";
            if (_oSettings.IsLogFileApi)
            {
                DateTime _getNow = vDateTime._getDateTime(_oSettings, false);
                _getFileName = _getNow.ToString("ddMMyyyy HHmmss");
                _getFolderPath = Files._getPathTemptLogs(_getNow, sNameAPI, _oSettings.PathFileTempt);
                try { File.WriteAllText(_getFolderPath + @"\" + _getFileName + "_input.json", sData); }
                catch { }
            }

            string _jsonOutput = "";
            string _getUrlConnect = "";
            string _getLogin = "";
            string _getBase64 = "";
            bool _getIsNotShowLogin = false;
            HttpWebRequest _request;

            // URL and Basic credentials come from the Crm server settings here, not from
            // _oServerConfigHoaDon.
            _getUrlConnect = vString._getValueToString(_oSettings._oServerConfigCrm.Url) + sNameAPI;
            _getLogin = vString._getValueToString(_oSettings._oServerConfigCrm.UserName) + ":" + vString._getValueToString(_oSettings._oServerConfigCrm.Pass);
            _getBase64 = Security._base64Encode(_getLogin);
            _getIsNotShowLogin = _oSettings._oServerConfigCrm.IsNotShowLogin;

            _request = (HttpWebRequest)WebRequest.Create(_getUrlConnect);
            if (_oSettings._oProxyClient != null && _oSettings._oProxyClient.IsUsProxy)
            {
                _request = (HttpWebRequest)WebRequest.Create(_getUrlConnect);
                string proxyAddress = vString._getValueToString(_oSettings._oProxyClient.AddressProxy);
                string proxyDomain = vString._getValueToString(_oSettings._oProxyClient.Domain);
                int proxyPort = Convert.ToInt32(_oSettings._oProxyClient.PortProxy.Trim());
                WebRequest.DefaultWebProxy = new WebProxy(proxyAddress, proxyPort);
                _request.Proxy = WebRequest.DefaultWebProxy;

                if (_oSettings._oProxyClient.RequireAuthentication)
                {
                    if (proxyDomain.Length > 0)
                    {
                        _request.Credentials = new NetworkCredential(proxyDomain + @"\" + vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                        _request.Proxy.Credentials = new NetworkCredential(proxyDomain + @"\" + vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                    }
                    else
                    {
                        _request.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                        _request.Proxy.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                    }
                }
                try
                {
                    HttpWebRequest requestTest = HttpWebRequest.Create("http://google.com.vn/") as HttpWebRequest;
                    using (WebResponse response = requestTest.GetResponse())
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            using (StreamReader sr = new StreamReader(stream))
                            {
                                string responseText = sr.ReadToEnd();
                            }
                        }
                    }
                }
                catch { }
            }
            try
            {
                ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
            }
            catch { }
            if (_getUrlConnect.Contains("https:")) ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.UserAgent] = "YOUR_APP_ID";
                client.Headers[HttpRequestHeader.Accept] = "application/json; charset=UTF-8";
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=UTF-8";
                // The KEY header is empty when _oSystemPara is null, so the request is still sent
                // without a key value.
                client.Headers["KEY"] = _oSettings._oSystemPara != null ? _oSettings._oSystemPara.KeyCrm : "";
                client.Headers[HttpRequestHeader.Authorization] = "Basic " + _getBase64 ?? "";
                client.Encoding = Encoding.UTF8;
                if (sMethod == "GET") _jsonOutput = Encoding.UTF8.GetString(client.DownloadData(_getUrlConnect + "?" + sData));
                else _jsonOutput = client.UploadString(_getUrlConnect, sMethod, sData);

                if (_oSettings.IsLogFileApi)
                {
                    try { File.WriteAllText(_getFolderPath + @"\" + _getFileName + "_output.json", _jsonOutput); }
                    catch { }
                }
                if (!_getIsNotShowLogin)
                {
                    OutputData.dataOut _oData = JsonConvert.DeserializeObject<OutputData.dataOut>(_jsonOutput);
                    if (_oData != null && _oData.status == "error" && _oData.code == "400")
                    {
                        MessageConfirmPass _oMessage = new MessageConfirmPass();
                        _oMessage.ShowDialog();
                        if (_oMessage._isOK)
                        {
                            // The dialog's password field is not read here. The retry runs with
                            // the settings exactly as they were.
                            _jsonOutput = _putDataCrm(_oSettings, sMethod, sNameAPI, sData);
                            _oData = JsonConvert.DeserializeObject<OutputData.dataOut>(_jsonOutput);
                            if (_oData != null && _oData.status == "success")
                            {
                                List<ConfigModel> _lstConfig = ConfigModel._loadDataByName(_oSettings, "CONFIG_ACCOUNT_INFO");
                                if (_lstConfig.Count > 0)
                                {
                                    // The stored value is built from the Crm user name and
                                    // password, but it is written to the same CONFIG_ACCOUNT_INFO
                                    // row that _putData updates.
                                    _lstConfig[0].C_VALUE = Security._base64Encode(_oSettings._oServerConfigCrm.UserName + ":" + _oSettings._oServerConfigCrm.Pass);
                                    ConfigModel._update(_oSettings, _lstConfig[0], true);
                                }
                            }
                        }
                        _oMessage.Close();
                    }
                }
            }
            try
            {
            }
            catch { }
            return _jsonOutput;
        }

        /// <summary>
        /// Calls the server given by _oServerConfig using a Bearer token from the settings,
        /// optionally refreshing the session first. It has no password prompt and returns whatever
        /// the server replies.
        /// </summary>
        public static string _putDataIVAN(objSettings _oSettings, objServerConfig _oServerConfig, string sMethod, string sNameAPI, string sData, bool isGetSessionLogin)
        {
            string _getFileName = "";
            string _getFolderPath = "";
            if (_oSettings.IsLogFileApi)
            {
                DateTime _getNow = vDateTime._getDateTime(_oSettings, false);
                _getFileName = _getNow.ToString("ddMMyyyy HHmmss");
                _getFolderPath = Files._getPathTemptLogs(_getNow, sNameAPI, _oSettings.PathFileTempt);
                try { File.WriteAllText(_getFolderPath + @"\" + _getFileName + "_input.json", sData); }
                catch { }
            }

            string _jsonOutput = "";
            string _url = "";
            bool isShowLogin = true;
            //Url
            if (vString._getValueToString(_oServerConfig) != "")
            {
                _url = _oServerConfig.Url;
                if (_url.Substring(_url.Length - 1) != "/") _url += "/";
            }
            _url += sNameAPI;

            //Get SessionLogin
            if (isGetSessionLogin) _oSettings = _getSessionLogin(_oSettings, isGetSessionLogin, isShowLogin, sNameAPI);
            if (_oSettings._oProxyClient != null && _oSettings._oProxyClient.IsUsProxy)
            {
                HttpWebRequest _request = (HttpWebRequest)WebRequest.Create(_url);
                _request = (HttpWebRequest)WebRequest.Create(_url);
                string proxyAddress = vString._getValueToString(_oSettings._oProxyClient.AddressProxy);
                string proxyDomain = vString._getValueToString(_oSettings._oProxyClient.Domain);
                int proxyPort = Convert.ToInt32(_oSettings._oProxyClient.PortProxy.Trim());
                WebRequest.DefaultWebProxy = new WebProxy(proxyAddress, proxyPort);
                _request.Proxy = WebRequest.DefaultWebProxy;

                if (_oSettings._oProxyClient.RequireAuthentication)
                {
                    if (proxyDomain.Length > 0)
                    {
                        _request.Credentials = new NetworkCredential(proxyDomain + @"\" + vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                        _request.Proxy.Credentials = new NetworkCredential(proxyDomain + @"\" + vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                    }
                    else
                    {
                        _request.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                        _request.Proxy.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.UserName),
                            vString._getValueToString(_oSettings._oProxyClient.Pass));
                    }
                }
                try
                {
                    HttpWebRequest requestTest = HttpWebRequest.Create("http://google.com.vn/") as HttpWebRequest;
                    using (WebResponse response = requestTest.GetResponse())
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            using (StreamReader sr = new StreamReader(stream))
                            {
                                string responseText = sr.ReadToEnd();
                            }
                        }
                    }
                }
                catch { }
            }
            try
            {
                ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
            }
            catch { }
            if (_url.Contains("https:")) ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;

            // This is called on every IVAN request and switches on lenient HTTP header parsing for
            // the whole process. Its boolean result is ignored.
            SetUseUnsafeHeaderParsing(true);
            using (var client = new WebClientEx())
            {
                // The timeout is set on WebClientEx rather than the plain WebClient used by the
                // other variants.
                client.Timeout = 600000;
                client.Headers[HttpRequestHeader.UserAgent] = "YOUR_APP_ID";
                client.Headers[HttpRequestHeader.Accept] = "application/json; charset=UTF-8";
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=UTF-8";

                // The TaxCode still comes from _oServerConfigHoaDon, not from _oServerConfig, and
                // uses the same ten-character hyphen split as _putData.
                if (vString._getValueToString(_oSettings._oServerConfigHoaDon.UserName).Length > 10)
                {
                    string _getTaxCode = vString._getValueToString(_oSettings._oServerConfigHoaDon.UserName).Substring(0, 10) + "-" +
                        vString._getValueToString(_oSettings._oServerConfigHoaDon.UserName).Substring(10);
                    client.Headers["TaxCode"] = _getTaxCode;
                }
                else client.Headers["TaxCode"] = _oSettings._oServerConfigHoaDon.UserName;

                // An empty or missing jwt_token produces an empty Authorization header instead of
                // "Bearer " with no token.
                client.Headers[HttpRequestHeader.Authorization] = !vString._getValueToString(_oSettings.jwt_token).Equals("") ? "Bearer " + _oSettings.jwt_token: "";

                client.Encoding = System.Text.Encoding.UTF8;
                // The PUT branch and the final branch send the body the same way, so every method
                // other than GET goes through UploadString with its own verb.
                if (sMethod == "GET") _jsonOutput = System.Text.Encoding.UTF8.GetString(client.DownloadData(_url + "?" + sData));
                else if (sMethod == "PUT") _jsonOutput = client.UploadString(_url, sMethod, sData);
                else _jsonOutput = client.UploadString(_url, sMethod, sData);

                try
                {
                }
                catch { }
                

                // Unlike the other variants, this one returns the reply without parsing it and
                // without any retry.
                if (_oSettings.IsLogFileApi)
                {
                    try { File.WriteAllText(_getFolderPath + @"\" + _getFileName + "_output.json", _jsonOutput); }
                    catch { }
                }
            }
            try
            {
            }
            catch { }
            // Exceptions from the request itself, such as WebException for HTTP error statuses,
            // are not caught and propagate to the caller.
            return _jsonOutput;
        }

        /// <summary>
        /// Sets the internal useUnsafeHeaderParsing flag of the System.Net settings through
        /// reflection. It returns false as soon as the assembly, type, instance or field is not
        /// found, and true only after the value has been written.
        /// </summary>
        public static bool SetUseUnsafeHeaderParsing(bool b)
        {
            // SettingsSection is used only to locate the System.Net assembly that contains the
            // internal settings type.
            Assembly assembly = Assembly.GetAssembly(typeof(System.Net.Configuration.SettingsSection));
            if (assembly == null) return false;
            // The internal type is looked up by full name. A runtime without it returns false
            // instead of throwing.
            Type settingsSectionType = assembly.GetType("System.Net.Configuration.SettingsSectionInternal");
            if (settingsSectionType == null) return false;

            // The non-public static Section property is read to get the single settings instance
            // whose field is changed below.
            object anInstance = settingsSectionType.InvokeMember("Section",
                BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new object[] { });
            if (anInstance == null) return false;

            // The private instance field is read by the framework's HTTP response parser, so this
            // one write changes header validation for every later request in the process.
            FieldInfo aUseUnsafeHeaderParsing = settingsSectionType.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);
            if (aUseUnsafeHeaderParsing == null) return false;
            // The value is stored on the shared instance and stays in effect until this method is
            // called again with a different value.
            aUseUnsafeHeaderParsing.SetValue(anInstance, b);
            return true;
        }
    }
}
