using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

using System.Diagnostics;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

using MetroFramework.Forms;

using IXVILIA.SocketServer.Library;
using IXVILIA.WebSocket;
using IXVILIA.Signer.Lib;
using Publib = IXVILIA.SocketServer.Library.Publib;
using IXVILIA.Signatures;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace IXVILIA.SocketServer
{
    public partial class MainForm : MetroForm
    {
        #region "Private Varian"
        private void _getAllCertificate(IWebSocketConnection socket, string _SvcName)
        {
            string _Status = "success";
            string _Description = "";
            X509Certificate2Collection _AllCertificate = _getAllCertificateByUsbToken(false);
            if (_AllCertificate != null && _AllCertificate.Count > 0)
            {
                string _strReturn = "";
                string _arrData = "";
                List<objChungThu> lstChungThu = new List<objChungThu>();
                foreach (X509Certificate2 item in _AllCertificate)
                {
                    string _MST = "", _CMND = "", _CertContent = "", _DateFrom = "", _DateTo = "";
                    string _Subject = item.Subject.Trim();

                    string _FriendlyName = item.FriendlyName;

                    try
                    {
                        KeyInfo keyInfo = new KeyInfo();
                        KeyInfoX509Data keyInfoData = new KeyInfoX509Data(item);
                        keyInfo.AddClause(keyInfoData);
                        XmlNodeList nodeList = keyInfo.GetXml().GetElementsByTagName("X509Certificate");
                        if (nodeList.Count > 0) _CertContent = nodeList[0].InnerXml;
                    }
                    catch
                    {
                    }

                    _MST = Publib.thong_tin_chung_thu(_Subject, "MST");
                    _CMND = Publib.thong_tin_chung_thu(_Subject, "CMND");

                    //Get friendly name in Subject
                    if (_FriendlyName == "")
                    {
                        _FriendlyName = Publib.thong_tin_chung_thu(_Subject, "FRIENDLY_NAME");
                    }

                    //Get info date from certificate
                    DateTime _from = item.NotBefore;
                    DateTime _to = item.NotAfter;

                    _DateFrom = _from.Year.ToString();
                    _DateFrom += "-" + (_from.Month < 10 ? "0" : "") + _from.Month.ToString();
                    _DateFrom += "-" + (_from.Day < 10 ? "0" : "") + _from.Day.ToString();
                    _DateFrom += " " + (_from.Hour < 10 ? "0" : "") + _from.Hour.ToString();
                    _DateFrom += ":" + (_from.Minute < 10 ? "0" : "") + _from.Minute.ToString();
                    _DateFrom += ":" + (_from.Second < 10 ? "0" : "") + _from.Second.ToString();
                    _DateFrom += "." + (_from.Millisecond >= 100 ? "" : _from.Millisecond >= 10 ? "0" : "00") + _from.Millisecond.ToString();

                    _DateTo = _to.Year.ToString();
                    _DateTo += "-" + (_to.Month < 10 ? "0" : "") + _to.Month.ToString();
                    _DateTo += "-" + (_to.Day < 10 ? "0" : "") + _to.Day.ToString();
                    _DateTo += " " + (_to.Hour < 10 ? "0" : "") + _to.Hour.ToString();
                    _DateTo += ":" + (_to.Minute < 10 ? "0" : "") + _to.Minute.ToString();
                    _DateTo += ":" + (_to.Second < 10 ? "0" : "") + _to.Second.ToString();
                    _DateTo += "." + (_to.Millisecond >= 100 ? "" : _to.Millisecond >= 10 ? "0" : "00") + _to.Millisecond.ToString();

                    objChungThu itemChungThu = new objChungThu();
                    itemChungThu.SerialNumber = item.SerialNumber;
                    itemChungThu.Issuer = item.Issuer;
                    itemChungThu.FriendlyName = _FriendlyName;
                    itemChungThu.DateFrom = _DateFrom;
                    itemChungThu.DateTo = _DateTo;
                    itemChungThu.MST = _MST;
                    itemChungThu.CMND = _CMND;
                    itemChungThu.CertContent = _CertContent;

                    lstChungThu.Add(itemChungThu);
                }
                foreach (objChungThu item in lstChungThu)
                {
                    if (_arrData.Length == 0)
                        _arrData = Newtonsoft.Json.JsonConvert.SerializeObject(item);
                    else _arrData += "," + Newtonsoft.Json.JsonConvert.SerializeObject(item);
                }
                if (lstChungThu != null && lstChungThu.Count > 0) _arrData = "[" + _arrData + "]";
                _strReturn = Newtonsoft.Json.JsonConvert.SerializeObject(new { SvcName = _SvcName, Status = _Status, Description = _Description, Data = _arrData });
                if (_oConfig.c_logs)
                    vLogs._writeFileText(Publib.PathLogOutputs, _IdSessionCurrent + "_out.txt", _strReturn, _SvcName);
                socket.Send(_strReturn);
            }
            else
            {
                _sendError(socket, "error", "Lỗi không lấy được thông tin chứng thư!", _SvcName);
            }
        }
        #endregion

        #region "webBrowser"
        private void webBrower()
        {

        }
        private void _printFileHtml(IWebSocketConnection socket, string _SvcName, objFile _obj)
        {
            try
            {
                string _Status = "success";
                string _Description = "";
                try
                {
                    _obj.Content = Security._decodeBase64Zlib(vString._getValueToString(_obj.Content));

                }
                catch
                {
                    try
                    {
                        _obj.Content = Security._base64Decodeutf8(vString._getValueToString(_obj.Content));
                    }
                    catch
                    {
                        _obj.Content = vString._getValueToString(_obj.Content);
                    }
                }

                webBrowser1.DocumentText = _obj.Content;
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer", true))
                {
                    using (RegistryKey keyPageSetup = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\PageSetup", true))
                    {
                        if (keyPageSetup == null)
                        {
                            //Tạo mới key
                            RegistryKey keyNewPageSetup = key.CreateSubKey("PageSetup");
                            keyNewPageSetup.SetValue("Print_Background", "yes", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("Shrink_To_Fit", "yes", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("font", "", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("footer", "", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("header", "", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("margin_bottom", "0", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("margin_left", "0", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("margin_right", "0", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("margin_top", "0", RegistryValueKind.String);
                        }
                        else
                        {
                            string _print_Background = (string)keyPageSetup.GetValue("Print_Background");
                            string _shrink_To_Fit = (string)keyPageSetup.GetValue("Shrink_To_Fit");
                            string _font = (string)keyPageSetup.GetValue("font");
                            string _footer = (string)keyPageSetup.GetValue("footer");
                            string _header = (string)keyPageSetup.GetValue("header");
                            string _margin_bottom = (string)keyPageSetup.GetValue("margin_bottom");
                            string _margin_left = (string)keyPageSetup.GetValue("margin_left");
                            string _margin_right = (string)keyPageSetup.GetValue("margin_right");
                            string _margin_top = (string)keyPageSetup.GetValue("margin_top");



                            if (_getValueToString(_print_Background) != "yes")
                                keyPageSetup.SetValue("Print_Background", "yes", RegistryValueKind.String);
                            if (_getValueToString(_shrink_To_Fit) != "yes")
                                keyPageSetup.SetValue("Shrink_To_Fit", "yes", RegistryValueKind.String);

                            if (_font == null || _font != null && _getValueToString(_font) != "")
                                keyPageSetup.SetValue("font", "", RegistryValueKind.String);

                            if (_footer == null || _footer != null && _getValueToString(_footer) != "")
                                keyPageSetup.SetValue("footer", "", RegistryValueKind.String);

                            if (_header == null || _header != null && _getValueToString(_header) != "")
                                keyPageSetup.SetValue("header", "", RegistryValueKind.String);

                            if (_margin_bottom == null || _margin_bottom != null && _getValueToString(_margin_bottom) != "0")
                                keyPageSetup.SetValue("margin_bottom", "0", RegistryValueKind.String);

                            if (_margin_left == null || _margin_left != null && _getValueToString(_margin_left) != "0")
                                keyPageSetup.SetValue("margin_left", "0", RegistryValueKind.String);

                            if (_margin_right == null || _margin_right != null && _getValueToString(_margin_right) != "0")
                                keyPageSetup.SetValue("margin_right", "0", RegistryValueKind.String);

                            if (_margin_top == null || _margin_top != null && _getValueToString(_margin_top) != "0")
                                keyPageSetup.SetValue("margin_top", "0", RegistryValueKind.String);
                        }
                    }
                }
                webBrowser1.Print();
                socket.Send(Newtonsoft.Json.JsonConvert.SerializeObject(new { SvcName = _SvcName, Status = _Status, Description = _Description }));
            }
            catch
            {
                _sendError(socket, "error", "Lỗi in hóa đơn", _SvcName);
            }
        }

        public static void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            WebBrowser _webBrowser = (WebBrowser)sender;
            if (_webBrowser.ReadyState.Equals(WebBrowserReadyState.Complete))
            {
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer", true))
                {
                    using (RegistryKey keyPageSetup = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\PageSetup", true))
                    {
                        if (keyPageSetup == null)
                        {
                            //Tạo mới key
                            RegistryKey keyNewPageSetup = key.CreateSubKey("PageSetup");
                            keyNewPageSetup.SetValue("Print_Background", "yes", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("Shrink_To_Fit", "yes", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("font", "", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("footer", "", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("header", "", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("margin_bottom", "0", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("margin_left", "0", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("margin_right", "0", RegistryValueKind.String);
                            keyNewPageSetup.SetValue("margin_top", "0", RegistryValueKind.String);
                        }
                        else
                        {
                            string _print_Background = (string)keyPageSetup.GetValue("Print_Background");
                            string _shrink_To_Fit = (string)keyPageSetup.GetValue("Shrink_To_Fit");
                            string _font = (string)keyPageSetup.GetValue("font");
                            string _footer = (string)keyPageSetup.GetValue("footer");
                            string _header = (string)keyPageSetup.GetValue("header");
                            string _margin_bottom = (string)keyPageSetup.GetValue("margin_bottom");
                            string _margin_left = (string)keyPageSetup.GetValue("margin_left");
                            string _margin_right = (string)keyPageSetup.GetValue("margin_right");
                            string _margin_top = (string)keyPageSetup.GetValue("margin_top");



                            if (_getValueToString(_print_Background) != "yes")
                                keyPageSetup.SetValue("Print_Background", "yes", RegistryValueKind.String);
                            if (_getValueToString(_shrink_To_Fit) != "yes")
                                keyPageSetup.SetValue("Shrink_To_Fit", "yes", RegistryValueKind.String);

                            if (_font == null || _font != null && _getValueToString(_font) != "")
                                keyPageSetup.SetValue("font", "", RegistryValueKind.String);

                            if (_footer == null || _footer != null && _getValueToString(_footer) != "")
                                keyPageSetup.SetValue("footer", "", RegistryValueKind.String);

                            if (_header == null || _header != null && _getValueToString(_header) != "")
                                keyPageSetup.SetValue("header", "", RegistryValueKind.String);

                            if (_margin_bottom == null || _margin_bottom != null && _getValueToString(_margin_bottom) != "0")
                                keyPageSetup.SetValue("margin_bottom", "0", RegistryValueKind.String);

                            if (_margin_left == null || _margin_left != null && _getValueToString(_margin_left) != "0")
                                keyPageSetup.SetValue("margin_left", "0", RegistryValueKind.String);

                            if (_margin_right == null || _margin_right != null && _getValueToString(_margin_right) != "0")
                                keyPageSetup.SetValue("margin_right", "0", RegistryValueKind.String);

                            if (_margin_top == null || _margin_top != null && _getValueToString(_margin_top) != "0")
                                keyPageSetup.SetValue("margin_top", "0", RegistryValueKind.String);
                        }
                    }
                }
                _webBrowser.Print();
            }
        }
        #endregion
        #region Process
        private X509Certificate2Collection _getAllCertificateByUsbToken(bool isAll)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection storeCollection = new X509Certificate2Collection();
            try
            {
                foreach (X509Certificate2 item in store.Certificates)
                {
                    if (item.HasPrivateKey)
                    {
                        if (_isChungThuPhanCung(item))
                            storeCollection.Add(item);
                    }
                }
            }
            catch
            {
                storeCollection = new X509Certificate2Collection();
                foreach (X509Certificate2 item in store.Certificates)
                {
                    if (item.HasPrivateKey)
                    {
                        storeCollection.Add(item);
                    }
                }
            }
            if (isAll && (storeCollection == null || storeCollection.Count == 0))
            {
                X509Store storeAll = null;
                try
                {
                    StoreName _StoreName;
                    StoreLocation _StoreLocation;
                    _StoreName = StoreName.My;
                    _StoreLocation = StoreLocation.CurrentUser;
                    storeAll = new X509Store(_StoreName, _StoreLocation);
                    storeAll.Open(OpenFlags.ReadOnly);
                    storeCollection = storeAll.Certificates;
                }
                finally
                {
                    if (storeAll != null)
                    {
                        storeAll.Close();
                    }
                }
            }
            if (store != null)
            {
                store.Close();
            }
            return storeCollection;
        }

        /// <summary>
        /// Hàm kiểm tra chứng thư đang sử dụng có được cất trong usb hay không
        /// </summary>
        /// <param name="item">X509Certificate2</param>
        /// <returns>bool</returns>
        private bool _isChungThuPhanCung(X509Certificate2 item)
        {
            string _thumbprint = vString._getValueToString(item.Thumbprint);
            bool result = false;
            if (_thumbprint.Length > 0)
            {
                lock (_cacheChungThuPhanCung)
                {
                    if (_cacheChungThuPhanCung.TryGetValue(_thumbprint, out result))
                        return result;
                }
            }

            System.Security.Cryptography.RSACryptoServiceProvider rsa = (System.Security.Cryptography.RSACryptoServiceProvider)item.PrivateKey;
            result = rsa.CspKeyContainerInfo.HardwareDevice;

            if (_thumbprint.Length > 0)
            {
                lock (_cacheChungThuPhanCung)
                {
                    _cacheChungThuPhanCung[_thumbprint] = result;
                }
            }
            return result;
        }

        public static string _getTaxcodeByCertificate(X509Certificate2 _cert)
        {
            string _taxcode = "";
            string _Subject = _cert.Subject.Trim();
            _taxcode = Publib.thong_tin_chung_thu(_Subject, "MST");

            if (_taxcode.Length == 0)
            {
                //Nếu trong chứng thư số không có MST thì đi lấy MST trùng với đơn vị phát hành
                string _dvphathanh = _cert.Issuer;
                string[] arrDonViCC = System.Text.RegularExpressions.Regex.Split(_dvphathanh, "O=");
                if (arrDonViCC != null && arrDonViCC.Length > 1)
                {
                    string strDoiViCC = arrDonViCC[1];
                    string[] arrCCDonVi = System.Text.RegularExpressions.Regex.Split(strDoiViCC, ",");
                    if (arrCCDonVi != null && arrCCDonVi.Length != 0)
                    {
                        string strDonVi = arrCCDonVi[0].Trim();
                        strDonVi = strDonVi.Replace(" ", "");
                        if (strDonVi.ToUpper() == "BANCOYEUCHINHPHU") _taxcode = "BANCOYEUCHINHPHU";
                    }
                }
            }

            return _taxcode;
        }
        #endregion
        #region HELPER
        //Hàm Gui Thông tin PC
        public static void _getComputerInfo(IWebSocketConnection socket, string _SvcName)
        {
            try
            {
                string _strReturn = Newtonsoft.Json.JsonConvert.SerializeObject(new { SvcName = _SvcName, Status = "success", Description = "", Data = new { Environment.MachineName } });
                socket.Send(_strReturn);
            }
            catch (Exception ex)
            {
                string _strReturn = Newtonsoft.Json.JsonConvert.SerializeObject(new { SvcName = _SvcName, Status = "error", Description = ex.ToString() });
                socket.Send(_strReturn);
            }
        }
        private void _sendError(IWebSocketConnection socket, string _Status, string _Description, string _SvcName)
        {
            string _strReturn = "";
            if (_curentPath == "/")
            {
                _strReturn = Newtonsoft.Json.JsonConvert.SerializeObject(new { SvcName = _SvcName, Status = _Status, Description = _Description });
            }
            else
            {
                _strReturn = Newtonsoft.Json.JsonConvert.SerializeObject(new { code = "ESIGN", status = _Status, message = _Description });
            }
            if (_oConfig.c_logs)
                vLogs._writeFileText(Publib.PathLogOutputs, _IdSessionCurrent + "_out.txt", _strReturn, _SvcName);
            socket.Send(_strReturn);
        }
        private void _deleteLogs()
        {
            try
            {
                DateTime _now = DateTime.Now;
                string _path = Publib.PathLogInputs;
                DirectoryInfo _directoryInfo = new DirectoryInfo(_path);
                DirectoryInfo[] _childDirectories = _directoryInfo.GetDirectories();
                foreach (DirectoryInfo item in _childDirectories)
                {
                    try
                    {
                        DateTime _folderCreateDate = item.LastWriteTime;
                        DateTime _folderCreateDateNext = _folderCreateDate.AddDays(1);
                        if (_folderCreateDateNext <= _now)
                            System.IO.Directory.Delete(item.FullName, true);
                    }
                    catch
                    {
                    }
                }
                FileInfo[] _File = _directoryInfo.GetFiles();
                foreach (FileInfo item in _File)
                {
                    try
                    {
                        DateTime _folderCreateDate = item.CreationTime;
                        DateTime _folderCreateDateNext = _folderCreateDate.AddDays(1);
                        if (_folderCreateDateNext <= _now)
                            System.IO.File.Delete(item.FullName);
                    }
                    catch
                    {
                    }
                }

                _path = Publib.PathLogOutputs;
                _directoryInfo = new DirectoryInfo(_path);
                _childDirectories = _directoryInfo.GetDirectories();
                foreach (DirectoryInfo item in _childDirectories)
                {
                    try
                    {
                        DateTime _folderCreateDate = item.LastWriteTime;
                        DateTime _folderCreateDateNext = _folderCreateDate.AddDays(1);
                        if (_folderCreateDateNext <= _now)
                            System.IO.Directory.Delete(item.FullName, true);
                    }
                    catch
                    {
                    }
                }
                _File = _directoryInfo.GetFiles();
                foreach (FileInfo item in _File)
                {
                    try
                    {
                        DateTime _folderCreateDate = item.CreationTime;
                        DateTime _folderCreateDateNext = _folderCreateDate.AddDays(1);
                        if (_folderCreateDateNext <= _now)
                            System.IO.File.Delete(item.FullName);
                    }
                    catch
                    {
                    }
                }


                _path = Publib.PathDataFilesTempt;
                _directoryInfo = new DirectoryInfo(_path);
                _childDirectories = _directoryInfo.GetDirectories();
                foreach (DirectoryInfo item in _childDirectories)
                {
                    try
                    {
                        DateTime _folderCreateDate = item.CreationTime;
                        DateTime _folderCreateDateNext = _folderCreateDate.AddDays(1);
                        if (_folderCreateDateNext <= _now)
                            System.IO.Directory.Delete(item.FullName, true);
                    }
                    catch
                    {
                    }
                }
                _File = _directoryInfo.GetFiles();
                foreach (FileInfo item in _File)
                {
                    try
                    {
                        DateTime _folderCreateDate = item.CreationTime;
                        DateTime _folderCreateDateNext = _folderCreateDate.AddDays(1);
                        if (_folderCreateDateNext <= _now)
                            System.IO.File.Delete(item.FullName);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {

            }
        }
        #endregion

        #region Setup browser
        private void _setupBrowser()
        {

            RegistryKey mainKey;
            string browserName = "";
            mainKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Clients\StartMenuInternet");
            if (mainKey == null)
                mainKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet");
            // Get all browser subkeys
            string[] subKeys = mainKey.GetSubKeyNames();
            // For each subkey get the browser name
            foreach (string browser in subKeys)
            {
                RegistryKey browserKey = mainKey.OpenSubKey(browser);
                browserName = (string)browserKey.GetValue(null);
                if (browserName != null && browserName == "Google Chrome")
                {
                    Process[] chromeInstances = Process.GetProcessesByName("chrome");
                    try
                    {
                        if (WindowSystemHelper._checkAccessFileFolder(Environment.GetEnvironmentVariable("LocalAppData") + @"\Google\Chrome\User Data\", true))
                        {
                            string text = System.IO.File.ReadAllText(Environment.GetEnvironmentVariable("LocalAppData") + @"\Google\Chrome\User Data\Local State");
                            if (!text.Contains("allow-insecure-localhost"))
                            {
                                if (chromeInstances.Length == 0)
                                {
                                    if (!text.Contains("enabled_labs_experiments"))
                                    {
                                        text = text.Replace("\"browser\":{", "\"browser\":{\"enabled_labs_experiments\": [\"allow-insecure-localhost\"],");
                                        //tạo mới
                                    }
                                    else if (text.Contains("\"enabled_labs_experiments\":\"\""))
                                    {
                                        text = text.Replace("\"enabled_labs_experiments\":\"\"", "\"enabled_labs_experiments\":[\"allow-insecure-localhost\"]");
                                        //thêm mới
                                    }
                                    else if (text.Contains("\"enabled_labs_experiments\":[]"))
                                    {
                                        text = text.Replace("\"enabled_labs_experiments\":[]", "\"enabled_labs_experiments\":[\"allow-insecure-localhost\"]");
                                        //thêm mới
                                    }
                                    else
                                    {
                                        text = text.Replace("\"enabled_labs_experiments\":[", "\"enabled_labs_experiments\":[\"allow-insecure-localhost\",");
                                        //thêm mới
                                    }
                                    System.IO.File.WriteAllText(Environment.GetEnvironmentVariable("LocalAppData") + @"\Google\Chrome\User Data\Local State", text);
                                }
                                else if (chromeInstances.Length != 0)
                                {
                                    //Trình duyệt Chrome đang được mở, hệ thống không thể tự động cấu hình để sử dụng.
                                    //Xin vui lòng tắt trình duyệt trước khi chạy phần mềm hoặc mở trình duyệt và vào đường dẫn chrome://flags/#allow-insecure-localhost để cấu hình thủ công
                                }
                            }
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        ManualConfigChrome = true;
                    }
                    catch (Exception ex)
                    {
                        Publib._showError("Lỗi :" + ex, "Thông báo lỗi");
                    }
                }
                else if (browserName != null && browserName == "Mozilla Firefox")
                {
                    Process[] firefoxInstances = Process.GetProcessesByName("firefox");

                    string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Mozilla\Firefox\Profiles\";
                    try
                    {
                        if (WindowSystemHelper._checkAccessFileFolder(path, true))
                        {
                            string[] file = System.IO.Directory.GetFiles(path, "*.js*", SearchOption.AllDirectories);
                            string text = "";
                            string pathFileText = "";
                            foreach (string item in file)
                            {
                                if (item.Contains("prefs.js"))
                                {
                                    text = System.IO.File.ReadAllText(item);
                                    pathFileText = item;
                                    break;
                                }
                            }
                            if (text != "")
                            {
                                if (!text.Contains("user_pref(\"network.websocket.allowInsecureFromHTTPS\", true);"))
                                {
                                    if (firefoxInstances.Length == 0)
                                    {
                                        text = text + "user_pref(\"network.websocket.allowInsecureFromHTTPS\", true);" + "\n";
                                        System.IO.File.WriteAllText(pathFileText, text);
                                    }
                                    else if (firefoxInstances.Length != 0)
                                    {
                                        //Trình duyệt Firefox đang được mở, hệ thống không thể tự động cấu hình để sử dụng.
                                        //Xin vui lòng tắt trình duyệt trước khi chạy phần mềm hoặc mở trình duyệt và vào đường dẫn about:config  để cấu hình thủ công.
                                    }
                                }
                            }
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        ManualConfigFireFox = true;
                    }
                    catch (Exception ex)
                    {
                        Publib._showError("Lỗi :" + ex, "Thông báo lỗi");
                        return;
                    }
                }
                else if (browserName != null && browserName == "Cốc Cốc")
                {
                    Process[] chromeInstances = Process.GetProcessesByName("browser");
                    try
                    {
                        if (WindowSystemHelper._checkAccessFileFolder(Environment.GetEnvironmentVariable("LocalAppData") + @"\CocCoc\Browser\User Data", true))
                        {
                            string text = System.IO.File.ReadAllText(Environment.GetEnvironmentVariable("LocalAppData") + @"\CocCoc\Browser\User Data\Local State");
                            if (!text.Contains("allow-insecure-localhost"))
                            {
                                if (chromeInstances.Length == 0)
                                {
                                    if (!text.Contains("enabled_labs_experiments"))
                                    {
                                        text = text.Replace("\"browser\":{", "\"browser\":{\"enabled_labs_experiments\": [\"allow-insecure-localhost\"],");
                                        //tạo mới
                                    }
                                    else if (text.Contains("\"enabled_labs_experiments\":\"\""))
                                    {
                                        text = text.Replace("\"enabled_labs_experiments\":\"\"", "\"enabled_labs_experiments\":[\"allow-insecure-localhost\"]");
                                        //thêm mới
                                    }
                                    else if (text.Contains("\"enabled_labs_experiments\":[]"))
                                    {
                                        text = text.Replace("\"enabled_labs_experiments\":[]", "\"enabled_labs_experiments\":[\"allow-insecure-localhost\"]");
                                        //thêm mới
                                    }
                                    else
                                    {
                                        text = text.Replace("\"enabled_labs_experiments\":[", "\"enabled_labs_experiments\":[\"allow-insecure-localhost\",");
                                        //thêm mới
                                    }
                                    System.IO.File.WriteAllText(Environment.GetEnvironmentVariable("LocalAppData") + @"\CocCoc\Browser\User Data\Local State", text);
                                }
                                else if (chromeInstances.Length != 0)
                                {
                                    //Trình duyệt Cốc Cốc đang được mở, hệ thống không thể tự động cấu hình để sử dụng.
                                    //Xin vui lòng tắt trình duyệt trước khi chạy phần mềm hoặc mở trình duyệt và vào đường dẫn coccoc://flags/#allow-insecure-localhost  để cấu hình thủ công
                                }
                            }
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        ManualConfigCocCoc = true;
                    }
                    catch (Exception ex)
                    {
                        Publib._showError("Lỗi :" + ex, "Thông báo lỗi");
                    }
                }
            }

            if (ManualConfigChrome == true && ManualConfigFireFox == true && ManualConfigCocCoc == true)
            {
                Publib._showError("Không thể tự động cấu hình trình duyệt Firefox, Chrome, Cốc cốc, xin vui lòng cấu hình thủ công", "Thông báo");
                SupportForm _SupportForm = new SupportForm("Chrome-CocCoc-Firefox");
                _SupportForm.ShowDialog();
            }
            else if (ManualConfigChrome == true && ManualConfigFireFox == true)
            {
                Publib._showError("Không thể tự động cấu hình trình duyệt Chrome và Firefox, xin vui lòng cấu hình thủ công", "Thông báo");
                SupportForm _SupportForm = new SupportForm("Chrome-Firefox");
                _SupportForm.ShowDialog();
            }
            else if (ManualConfigChrome == true && ManualConfigCocCoc == true)
            {
                Publib._showError("Không thể tự động cấu hình trình duyệt Chrome và Cốc cốc, xin vui lòng cấu hình thủ công", "Thông báo");
                SupportForm _SupportForm = new SupportForm("Chrome-CocCoc");
                _SupportForm.ShowDialog();
            }
            else if (ManualConfigFireFox == true && ManualConfigCocCoc == true)
            {
                Publib._showError("Không thể tự động cấu hình trình duyệt Firefox và Cốc cốc, xin vui lòng cấu hình thủ công", "Thông báo");
                SupportForm _SupportForm = new SupportForm("Firefox-CocCoc");
                _SupportForm.ShowDialog();
            }
            else if (ManualConfigChrome == true)
            {
                Publib._showError("Không thể tự động cấu hình trình duyệt Chrome, xin vui lòng cấu hình thủ công", "Thông báo");
                SupportForm _SupportForm = new SupportForm("Chrome");
                _SupportForm.ShowDialog();
            }
            else if (ManualConfigFireFox == true)
            {
                Publib._showError("Không thể tự động cấu hình trình duyệt Firefox, xin vui lòng cấu hình thủ công", "Thông báo");
                SupportForm _SupportForm = new SupportForm("FireFox");
                _SupportForm.ShowDialog();
            }
            else if (ManualConfigCocCoc == true)
            {
                Publib._showError("Không thể tự động cấu hình trình duyệt Cốc cốc, xin vui lòng cấu hình thủ công", "Thông báo");
                SupportForm _SupportForm = new SupportForm("CocCoc");
                _SupportForm.ShowDialog();
            }
        }

        // ===========================================================
        // CHROME PNA POLICY (HKLM/HKCU) -------------------------
        // ===========================================================
        private void _setupPnaPolicy()
        {
            // Origin cho phép kết nối
            string[] urls = new string[]
            {
                "https://*.vendor.example",
                "https://*.insurance-portal.example",
                "https://*.insurance-portal.com.example",
                "https://einvoice.example",
                "https://*.einvoice.example",
                "http://einvoice.example"
            };

            // Chrome + Edge
            string[] roots = new string[] {
                @"SOFTWARE\Policies\Google\Chrome\InsecurePrivateNetworkRequestsAllowedForUrls",
                @"SOFTWARE\Policies\Microsoft\Edge\InsecurePrivateNetworkRequestsAllowedForUrls"
            };

            bool changed = false;
            foreach (var root in roots)
            {
                // Ghi HKLM trước, sau đó HKCU
                changed |= _writePnaUrls(RegistryHive.LocalMachine, root, urls);
                changed |= _writePnaUrls(RegistryHive.CurrentUser, root, urls);
            }

            // Nếu có thay đổi -> phát thông báo thay đổi Policy
            if (changed)
            {
                IntPtr _;
                SendMessageTimeout((IntPtr)(-1), 0x001A /* WM_SETTINGCHANGE */, IntPtr.Zero, "Policy", 0x0002, 2000, out _);
            }
        }

        private bool _writePnaUrls(RegistryHive hive, string path, string[] urls)
        {
            try
            {
                using (var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
                using (var key = baseKey.CreateSubKey(path, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (key == null) return false;

                    // So sánh giá trị hiện có để tránh ghi đè vô ích
                    var existing = new HashSet<string>();
                    foreach (var name in key.GetValueNames())
                    {
                        var v = key.GetValue(name) as string;
                        if (v != null) existing.Add(v);
                    }

                    bool same = true;
                    foreach (var u in urls)
                        if (!existing.Contains(u)) { same = false; break; }

                    if (same) return false;

                    // Xoá sạch giá trị cũ và ghi lại theo thứ tự 1..N
                    foreach (var name in key.GetValueNames())
                        key.DeleteValue(name, false);

                    for (int i = 0; i < urls.Length; i++)
                        key.SetValue((i + 1).ToString(), urls[i]);

                    return true;
                }
            }
            catch
            {
                // Bỏ qua lỗi ghi registry nếu bị hạn chế
                return false;
            }
        }
        #endregion
    }
}
