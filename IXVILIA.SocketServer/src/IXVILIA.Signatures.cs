using IXVILIA.SocketServer.API.Output;
using IXVILIA.SocketServer.Library;
using IXVILIA.Signer.Lib;
using Publib = IXVILIA.SocketServer.Library.Publib;
using Security = IXVILIA.SocketServer.Library.Security;
using IXVILIA.WebSocket;
using MetroFramework;
using MetroFramework.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using wSigner;

namespace IXVILIA.SocketServer
{
    public partial class MainForm : MetroForm
    {
        const long BUFFER_SIZE = 10485760; // 10MB

        #region Var
        ASCIIEncoding encoding = new ASCIIEncoding();
        /// <summary>
        /// Certificate kept across requests: _signFile replaces it when the user picks a different
        /// serial number, and clears it when the chosen one has expired on the signing date.
        /// </summary>
        private X509Certificate2 cert = null;
        /// <summary>
        /// Gate for MainForm_FormClosing: while false, closing only hides the form to the tray.
        /// menuExit_Click and the update path set it before Application.Exit so the form really
        /// closes.
        /// </summary>
        bool _isClose = false;
        /// <summary>
        /// Per-user Run key opened writable (second argument true) because _runAppWidthWindows
        /// writes the IXVILIA_Signatures value and menuExit_Click deletes it.
        /// </summary>
        Microsoft.Win32.RegistryKey rkApp = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);

        /// <summary>
        /// Holds defaults until _loadDanhMuc replaces it with the first stored config. Its c_port,
        /// c_logs and proxy fields choose the listening port, turn request/response logging on and
        /// route the version check.
        /// </summary>
        objConfig _oConfig = new objConfig();
        objSettings _oSettings = new objSettings();
        /// <summary>
        /// Time of the last successful version check; MinValue makes the first check run at once.
        /// </summary>
        DateTime _dteGetLastVersion = DateTime.MinValue;
        // phiên và đường dẫn của kết nối đang xử lý (MainForm.cs, MainForm.Commands.cs)
        string _IdSessionCurrent = "";
        string _curentPath = "/";
        Dictionary<string, bool> _cacheChungThuPhanCung = new Dictionary<string, bool>();
        bool ManualConfigChrome = false, ManualConfigFireFox = false, ManualConfigCocCoc = false;

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern IntPtr SendMessageTimeout(IntPtr hWnd, uint Msg, IntPtr wParam, string lParam, uint fuFlags, uint uTimeout, out IntPtr lpdwResult);
        #endregion
        #region Event

        const int PORT_NUMBER = 7826;

        public MainForm()
        {
            InitializeComponent();
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {

            // Order matters: the config must be loaded before _saveSignInfo, which reads c_port to
            // pick the port, and before any handler reads c_logs.
            _loadDanhMuc();
            // Runs on every load, so the Run entry always points at the current executable path.
            _runAppWidthWindows();
            // cấu hình trình duyệt và policy chỉ có trên Windows
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                _setupBrowser();
                _setupPnaPolicy();
            }
            _saveSignInfo();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Unless an exit path has set _isClose, the close is cancelled and the window goes to
            // the tray, so the WebSocket server keeps running.
            if (!_isClose)
            {
                e.Cancel = true;
                base.OnClosing(e);
                _visibleNotify();
            }
        }

        private void MainForm_Move(object sender, EventArgs e)
        {
            if (this == null) return;
            //When the form is minimized and notifyIcon has the Visible property to false
            if (this.WindowState == FormWindowState.Minimized)
            {
                // Minimizing takes the same path as closing: hide and show the tray icon.
                _visibleNotify();
            }
        }
        private void notifyIconMain_DoubleClick(object sender, EventArgs e)
        {
            // Restores the window and hides the tray icon again; _visibleNotify is the reverse
            // step.
            this.Show();
            notifyIconMain.Visible = false;
        }

        private void menuExit_Click(object sender, EventArgs e)
        {
            try
            {
                // Removes the autostart entry before exiting, so an explicit exit also stops
                // launch at sign-in. The false argument keeps DeleteValue from throwing if the
                // value is missing.
                if (rkApp.GetValue("IXVILIA_Signatures") != null) rkApp.DeleteValue("IXVILIA_Signatures", false);
                _isClose = true;
                Application.Exit();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Thông báo lỗi", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void menuOpen_Click(object sender, EventArgs e)
        {
            this.Show();
            notifyIconMain.Visible = false;
        }

        #endregion
        #region DisplayForms

        void _loadDanhMuc()
        {
            // Only the first record is used; a null or empty list leaves the field's default
            // instance in place.
            List<objConfig> lst = Xml._xmlReadConfig();

            if (lst != null && lst.Count > 0) _oConfig = lst[0];
        }

        void _checkVersion()
        {
            // Throttle: after a success at 10:00, connections before 10:30 skip the request. A
            // failed check leaves the timestamp unchanged, so the next connection tries again.
            if (_dteGetLastVersion.AddMinutes(30) < DateTime.Now)
            {
                string vCurrent = Publib.VersionCurrentFull;
                string _return = "";

                objGetVersion _oData = new objGetVersion();
                try
                {
                    // Request body has the shape {"data":{"version":…,"app_code":…}} with the
                    // running version and the app code.
                    string _sJsonData = JsonConvert.SerializeObject(new { data = new { version = vCurrent, app_code = Admin.Config.AppCode } });

                    // _oSettings is rebuilt on each check from Admin.Config and the proxy fields
                    // of _oConfig, so config changes apply on the next check.
                    _oSettings = new objSettings();
                    _oSettings._oServerConfig = new objServerConfig();
                    _oSettings._oServerConfig.Url = Admin.Config.ApiAddressConfig;
                    _oSettings._oServerConfig.UserName = Admin.Config.UserNameAuthorizationApi;
                    _oSettings._oServerConfig.Pass = Admin.Config.PassAuthorizationApi;

                    _oSettings._oProxyClient = new objProxyClient();
                    _oSettings._oProxyClient.c_is_use_proxy = _oConfig.c_is_use_proxy;
                    _oSettings._oProxyClient.c_address_proxy = _oConfig.c_address_proxy;
                    _oSettings._oProxyClient.c_port_proxy = _oConfig.c_port_proxy;
                    _oSettings._oProxyClient.c_require_authentication_proxy = _oConfig.c_require_authentication_proxy;
                    _oSettings._oProxyClient.c_domain_proxy = _oConfig.c_domain_proxy;
                    _oSettings._oProxyClient.c_user_name_proxy = _oConfig.c_user_name_proxy;
                    _oSettings._oProxyClient.c_pass_proxy = _oConfig.c_pass_proxy;

                    // Any failure in the call or the parse is swallowed, and _oData then fails the
                    // status test below, so no update starts.
                    _return = vAPI._putDataConfig(_oSettings, "POST", vAPI.Method.getVersion, _sJsonData);
                    _oData = JsonConvert.DeserializeObject<objGetVersion>(_return);
                }
                catch { }
                if (_oData != null && _oData.status == "success" && _oData.data != null)
                {
                    // Stamped before the versions are compared, so a successful reply with no
                    // newer version also suppresses checks for 30 minutes.
                    _dteGetLastVersion = DateTime.Now;
                    try
                    {
                        List<objUpdateVersion> _lstUpdate = new List<objUpdateVersion>();
                        string vNew = vString._getValueToString(_oData.data.version);
                        // Updates only when the reply names a different version whose
                        // _convertVersionToInt value is higher; an older server version is
                        // ignored.
                        if (vNew.Length > 0 && vCurrent != vNew && ConvertObject._convertVersionToInt(vCurrent) < ConvertObject._convertVersionToInt(vNew))
                        {
                            objUpdateVersion _oUdt = new objUpdateVersion();
                            _oUdt.auto_update = Convert.ToBoolean(_oData.data.auto);
                            _oUdt.version_start = vCurrent;
                            _oUdt.version_end = vNew;
                            _oUdt.link_update = vString._getValueToString(_oData.data.link_update);
                            _oUdt.status_update = "Start";
                            _oUdt.major_version = Environment.Version.Major.ToString();

                            _lstUpdate = new List<objUpdateVersion>();
                            _lstUpdate.Add(_oUdt);
                            // The single update record (start/end version, link, auto flag,
                            // runtime major version) is written to version_log.xml under
                            // Publib.PathVersionLog before the external program starts.
                            XmlDocument doc = Xml._createXML(_lstUpdate, "root/data_list/item");
                            File.WriteAllText(Publib.PathVersionLog + "version_log.xml", doc.InnerXml);

                            try
                            {
                                Process[] prIXVILIAUpdater;
                                try
                                {
                                    // Any running IXVILIA-UPDATE and IXVILIA-GETVERSION processes
                                    // are asked to close their main windows first; failures there
                                    // are ignored so the launch still happens.
                                    prIXVILIAUpdater = Process.GetProcessesByName("IXVILIA-UPDATE");
                                    if (prIXVILIAUpdater != null && prIXVILIAUpdater.Length > 0)
                                    {
                                        foreach (Process p in prIXVILIAUpdater) p.CloseMainWindow();
                                    }
                                }
                                catch { }
                                Process[] prIXVILIAGetVersion;
                                try
                                {
                                    prIXVILIAGetVersion = Process.GetProcessesByName("IXVILIA-GETVERSION");
                                    if (prIXVILIAGetVersion != null && prIXVILIAGetVersion.Length > 0)
                                    {
                                        foreach (Process p in prIXVILIAGetVersion) p.CloseMainWindow();
                                    }
                                }
                                catch { }
                                // After starting the program, this app exits with _isClose set, so
                                // FormClosing does not cancel the shutdown.
                                Process.Start(Publib.PathApplicationGetVersion);
                                _isClose = true;
                                Application.Exit();
                            }
                            catch (Exception ex)
                            {
                                Publib._showError(ex.Message, "Thông báo");
                            }
                        }
                    }
                    catch { }
                }
            }
        }

        public void _saveSignInfo()
        {
            WebSocketServer server;

            try
            {
                server = new WebSocketServer("ws://127.0.0.1:" + (_oConfig.c_port > 0 ? _oConfig.c_port.ToString() : "6868"));
                server.Start(socket =>
                {
                    socket.OnOpen = () =>
                    {
                        // Every new connection triggers log cleanup and the throttled version
                        // check, and that check may exit the app.
                        _deleteLogs();
                        _checkVersion();
                    };

                    socket.OnClose = () => {};

                    // Path and session id are written to shared fields, overwritten by each
                    // message from any connection, for other handlers of the class to read.
                    socket.OnMessage = message =>
                    {
                        string _SvcName = "";
                        _curentPath = socket.ConnectionInfo.Path;
                        _IdSessionCurrent = socket.ConnectionInfo.Id.ToString();
                        try
                        {
                            // An empty message, JSON that deserializes to null, and an unknown
                            // SvcName each get their own error reply; only a recognised SvcName
                            // reaches a handler.
                            string strMessage = message ?? "";
                            if (strMessage.Length > 0)
                            {
                                objInput oInput = JsonConvert.DeserializeObject<objInput>(strMessage);
                                if (oInput != null)
                                {
                                    // Raw input is logged under a fresh GUID file name only when
                                    // c_logs is on.
                                    if (_oConfig.c_logs) vLogs._writeFileText(Publib.PathLogInputs, Guid.NewGuid().ToString() + ".txt", strMessage);

                                    _SvcName = vString._getValueToString(oInput.SvcName);
                                    switch (_SvcName)
                                    {
                                        case "ixvilia_Sign":
                                            _signFile(socket, oInput.Data, vString._getValueToString(oInput.SvcName));
                                            break;
                                        case "ixvilia_Getversion":
                                            _getVersion(socket, vString._getValueToString(oInput.SvcName));
                                            break;
                                        case "ixvilia_GetComputerInfo":
                                            _getComputerInfo(socket, _SvcName);
                                            break;
                                        case "ixvilia_GetAllCertificate":
                                            _getAllCertificate(socket, _SvcName);
                                            break;
                                        case "ixvilia_PrintFileHtml":
                                            _printFileHtml(socket, _SvcName, oInput.Data);
                                            break;
                                        // Both invoice services reparse the whole message as
                                        // dynamic to read its top-level UserName and Pass, and
                                        // hand the raw text on unchanged.
                                        case "efyvn_exportInvoice":
                                        case "efyvn_cancelInvoice":
                                            // tài khoản API hóa đơn đi kèm SvcName trong yêu cầu
                                            dynamic _jInput = JsonConvert.DeserializeObject(strMessage);
                                            _sendInvoice(socket, strMessage, vString._getValueToString(_jInput["UserName"]), vString._getValueToString(_jInput["Pass"]), _SvcName);
                                            break;
                                        default:
                                            _sendError(socket, "error", "Dữ liệu đầu vào không hợp lệ!", _SvcName);
                                            break;
                                    }
                                }
                                else _sendError(socket, "error", "Dữ liệu đầu vào không hợp lệ!", _SvcName);
                            }
                            else _sendError(socket, "error", "Dữ liệu đầu vào chưa có!", _SvcName);
                        }
                        catch (Exception ex)
                        {
                            // Newtonsoft conversion failures are reported as invalid input, and
                            // other exceptions return their own message. _SvcName is still empty
                            // if the failure came before it was read.
                            if (ex.Message.Contains("Error converting value")) _sendError(socket, "error", "Dữ liệu đầu vào không hợp lệ!", _SvcName);
                            else _sendError(socket, "error", ex.Message, _SvcName);
                        }
                    };
                });
            }
            catch (Exception ex)
            {
                Publib._showError(ex.Message, "Thông báo");
            }
        }

        #endregion
        #region DisplayEvent 

        void _visibleNotify()
        {
            // Hides the window and shows the tray icon with a short balloon tip; the tray
            // double-click or the Open menu reverses this.
            this.Hide();
            notifyIconMain.Visible = true;
            notifyIconMain.Text = "Công cụ ký số IXVILIA-Signatures";
            notifyIconMain.BalloonTipText = " ";
            notifyIconMain.ShowBalloonTip(800, "Công cụ ký số IXVILIA-Signatures", " ", ToolTipIcon.None);
        }
        #endregion
        #region Process
        /// <summary>
        /// Loops the certificate picker until the user cancels or picks a certificate valid on the
        /// signing date. It then normalises Content, signs through wSigner.Signer.SingServer and
        /// replies with the signed content or the signer's error text.
        /// </summary>
        void _signFile(IWebSocketConnection socket, objFile _obj, string _SvcName)
        {
            string _status = "";
            string _mess = "";

            bool _requirePrivateKey = true;
            X509Certificate2 _certClick;
            DateTime dteSign;
            while (true)
            {
                _requirePrivateKey = true;
                // The dialog lists the current user's personal store and requires a private key;
                // null means the user cancelled, which ends the request with an error.
                _certClick = CertUtil.GetByDialog(StoreName.My, StoreLocation.CurrentUser, false, _requirePrivateKey);
                if (_certClick == null)
                {
                    _sendError(socket, "error", "Chưa chọn chữ ký số!", _SvcName);
                    return;
                }

                if (cert == null || _certClick.SerialNumber != cert.SerialNumber) cert = _certClick;

                dteSign = DateTime.Now;
                // A non-empty DateSign overrides the current time. Convert.ToDateTime throws on
                // unparsable text, and that exception reaches the OnMessage catch as an error
                // reply.
                if (vString._getValueToString(_obj.DateSign).Length > 0) dteSign = Convert.ToDateTime(vString._getValueToString(_obj.DateSign));
                DateTime dteCert = cert.NotAfter;
                // Only calendar dates are compared: a certificate expiring later on the signing
                // day passes, while one that expired the day before reopens the picker.
                if (dteCert.Date >= dteSign.Date) break;
                else
                {
                    Publib._showError("Thông tin chứng thư đã hết hạn.\r\nĐề nghị kiểm tra lại.", "Thông báo");
                    // Clearing the field makes the next pick become the certificate regardless of
                    // serial number.
                    cert = null;
                }
            }
            try
            {
                // Content is first read as base64 of zlib data and re-encoded as plain base64. If
                // that decoding throws, the text is kept unchanged.
                _obj.Content = Security._base64Encode(Security._decodeBase64Zlib(vString._getValueToString(_obj.Content)));
            }
            catch
            {
                _obj.Content = vString._getValueToString(_obj.Content);
            }
            string _friendlyName = "", _error = "";
            string _content = wSigner.Signer.SingServer(cert, dteSign, vString._getValueToString(_obj.AppCode), _obj, ref _friendlyName, ref _error);
            // An empty result means signing failed, and the signer's reason in _error is sent back
            // instead.
            if (_content.Length > 0)
            {
                _status = "success";
                _mess = "Quá trình ký thành công!";
                string _sJson = ""; 
                objOuput _oOut = new objOuput();
                _oOut.Name = _obj.Name;
                _oOut.Content = _content;
                
                _sJson = JsonConvert.SerializeObject(new { SvcName = _SvcName, Status = _status, Description = _mess, Data = _oOut });
                // The response is logged only when c_logs is on, then sent on the same connection
                // that made the request.
                if (_oConfig.c_logs) vLogs._writeFileText(Publib.PathLogOutputs, Guid.NewGuid().ToString() + ".txt", _sJson);
                socket.Send(_sJson);
            }
            else _sendError(socket, "error", _error, _SvcName);
        }
        void _getVersion(IWebSocketConnection socket, string _SvcName)
        {
            string _status = "success";
            string _mess = "";

            objPhienBan _oOut = new objPhienBan();
            // Data.Name carries the full version string of the running app.
            _oOut.Name = Publib.VersionCurrentFull;

            string _sJson = JsonConvert.SerializeObject(new { SvcName = _SvcName, Status = _status, Description = _mess, Data = _oOut });

            if (_oConfig.c_logs) vLogs._writeFileText(Publib.PathLogOutputs, Guid.NewGuid().ToString() + ".txt", _sJson);

            socket.Send(_sJson);
        }
        /// <summary>
        /// chuẩn hóa chuỗi (MainForm.Commands.cs)
        /// </summary>
        static string _getValueToString(object input)
        {
            return vString._getValueToString(input);
        }

        void _runAppWidthWindows()
        {
            // Delete-then-set leaves exactly one entry pointing at
            // Publib.PathApplicationSocketServer.
            if (rkApp.GetValue("IXVILIA_Signatures") != null) rkApp.DeleteValue("IXVILIA_Signatures", false);
            rkApp.SetValue("IXVILIA_Signatures", Publib.PathApplicationSocketServer, Microsoft.Win32.RegistryValueKind.String);
        }

        #endregion
        #region Designer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container, which owns the tray icon and its context menu, along
        /// with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a fixed-size form with a logo and title header, a main picture, a hidden
        /// zero-size WebBrowser and a tray icon whose menu holds Open and Exit. It also wires the
        /// Load, Move and FormClosing handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.pnTooltip = new System.Windows.Forms.Panel();
            this.pcIcon = new System.Windows.Forms.PictureBox();
            this.notifyIconMain = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.pcMain = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.pnTooltip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcIcon)).BeginInit();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcMain)).BeginInit();
            this.SuspendLayout();
            // 
            // pnTooltip
            // 
            this.pnTooltip.Controls.Add(this.lblTitle);
            this.pnTooltip.Controls.Add(this.pcIcon);
            this.pnTooltip.Location = new System.Drawing.Point(0, 6);
            this.pnTooltip.Name = "pnTooltip";
            this.pnTooltip.Size = new System.Drawing.Size(410, 23);
            this.pnTooltip.TabIndex = 3;
            // 
            // pcIcon
            // 
            this.pcIcon.Image = IXVILIA.Signatures.Properties.Resources.Logo;
            this.pcIcon.Location = new System.Drawing.Point(3, 1);
            this.pcIcon.Name = "pcIcon";
            this.pcIcon.Size = new System.Drawing.Size(26, 21);
            this.pcIcon.TabIndex = 4;
            this.pcIcon.TabStop = false;
            // 
            // notifyIconMain
            // 
            this.notifyIconMain.ContextMenuStrip = this.contextMenu;
            this.notifyIconMain.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconMain.Icon")));
            this.notifyIconMain.Text = "Công cụ ký số IXVILIA-Signatures";
            this.notifyIconMain.DoubleClick += new System.EventHandler(this.notifyIconMain_DoubleClick);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOpen,
            this.menuExit});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenu.Size = new System.Drawing.Size(165, 48);
            // 
            // menuOpen
            // 
            this.menuOpen.Name = "menuOpen";
            this.menuOpen.Size = new System.Drawing.Size(164, 22);
            this.menuOpen.Text = "Mở chương trình";
            this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
            // 
            // menuExit
            // 
            this.menuExit.Name = "menuExit";
            this.menuExit.Size = new System.Drawing.Size(164, 22);
            this.menuExit.Text = "Thoát";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // pcMain
            // 
            this.pcMain.Image = IXVILIA.Signatures.Properties.Resources.Main;
            this.pcMain.Location = new System.Drawing.Point(0, 30);
            this.pcMain.Name = "pcMain";
            this.pcMain.Size = new System.Drawing.Size(461, 184);
            this.pcMain.TabIndex = 5;
            this.pcMain.TabStop = false;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblTitle.Location = new System.Drawing.Point(32, 4);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(189, 16);
            this.lblTitle.TabIndex = 5;
            this.lblTitle.Text = "Công cụ ký số IXVILIA-Signatures";
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(0, 0);
            this.webBrowser1.Visible = false;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(460, 213);
            this.Controls.Add(this.pcMain);
            this.Controls.Add(this.pnTooltip);
            this.Controls.Add(this.webBrowser1);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.DisplayHeader = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Padding = new System.Windows.Forms.Padding(20, 30, 20, 20);
            this.Resizable = false;
            this.Text = "Công cụ ký số IXVILIA-SocketServer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Move += new System.EventHandler(this.MainForm_Move);
            this.pnTooltip.ResumeLayout(false);
            this.pnTooltip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcIcon)).EndInit();
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcMain)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnTooltip;
        private System.Windows.Forms.PictureBox pcIcon;
        private System.Windows.Forms.NotifyIcon notifyIconMain;
        private System.Windows.Forms.PictureBox pcMain;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem menuOpen;
        private System.Windows.Forms.ToolStripMenuItem menuExit;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.WebBrowser webBrowser1;

        #endregion
    }
}
