/*
 * _signFile for the invoice round trip of MainForm.cs: it picks the
 * certificate from the store by the serial numbers the invoicing API lists, checks it against the
 * sign date and, when the objFile asks, its OCSP status, signs the XML with wSigner.Signer.SingServer
 * and hands back the signed XML or the error text.
 */
using IXVILIA.SocketServer.Library;
using IXVILIA.Signer.Lib;
using Security = IXVILIA.SocketServer.Library.Security;
using IXVILIA.WebSocket;
using Newtonsoft.Json;
using System;
using System.Security.Cryptography.X509Certificates;
using wSigner;
using wSigner.Revocation;

namespace IXVILIA.SocketServer
{
    public partial class MainForm
    {
        void _signFile(IWebSocketConnection socket, objFile _obj, string _appCode, string _SvcName, ref string _body, ref bool _isSuccess, bool _isSendSocket)
        {
            _isSuccess = false;
            try
            {
                // chứng thư theo danh sách serial API gửi, không có thì người dùng chọn
                X509Certificate2 _cert = null;
                string _listSerial = vString._getValueToString(_obj.ListSerialNumber);
                if (_listSerial.Length == 0) _cert = CertUtil.GetByDialog(StoreName.My, StoreLocation.CurrentUser, false, true);
                foreach (string _serial in _listSerial.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    _cert = CertUtil.GetBySerial(_serial, StoreName.My, StoreLocation.CurrentUser, false, true);
                    if (_cert != null) break;
                }

                DateTime dteSign = DateTime.Now;
                if (vString._getValueToString(_obj.DateSign).Length > 0) dteSign = Convert.ToDateTime(vString._getValueToString(_obj.DateSign));

                if (_cert == null)
                    _body = "Không tìm thấy chứng thư số " + _listSerial + "!";
                else if (_cert.NotBefore.Date > dteSign.Date || _cert.NotAfter.Date < dteSign.Date)
                    _body = "Thông tin chứng thư đã hết hạn.\r\nĐề nghị kiểm tra lại.";
                else
                {
                    _body = vString._getValueToString(_obj.isCheckOCSP) == "true" ? _checkOCSP(_cert) : "";
                    if (_body.Length == 0)
                    {
                        _obj.Content = Security._base64Encode(vString._getValueToString(_obj.Content));
                        string _friendlyName = "", _error = "";
                        string _content = wSigner.Signer.SingServer(_cert, dteSign, _appCode, _obj, ref _friendlyName, ref _error);
                        _isSuccess = _content.Length > 0;
                        _body = _isSuccess ? Security._base64Decodeutf8(_content) : _error;
                    }
                }
            }
            catch (Exception ex)
            {
                _body = ex.Message;
            }

            if (_isSendSocket)
            {
                if (_isSuccess) socket.Send(JsonConvert.SerializeObject(new { SvcName = _SvcName, Status = "success", Description = "Quá trình ký thành công!", Data = new objOuput { Name = _obj.Name, Content = _body } }));
                else _sendError(socket, "error", _body, _SvcName);
            }
        }

        /// <summary>
        /// Trạng thái OCSP của chứng thư: "" khi còn hiệu lực, ngược lại là thông báo lỗi
        /// </summary>
        static string _checkOCSP(X509Certificate2 _cert)
        {
            bool? _isGood = null;
            try
            {
                Org.BouncyCastle.X509.X509Certificate _bcCert = Org.BouncyCastle.Security.DotNetUtilities.FromX509Certificate(_cert);
                _isGood = OcspClient.IsGood(OcspClient.Query(_bcCert, OcspClient.FetchIssuerCert(_bcCert)));
            }
            catch { }
            if (_isGood == true) return "";
            return _isGood == false ? "Chứng thư số đã bị thu hồi!" : "Không kiểm tra được trạng thái chứng thư số (OCSP)!";
        }
    }
}
