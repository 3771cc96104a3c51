/*
 * The program's signing commands, in the switch of _saveSignInfo through _signCommand: ixvilia_Sign
 * (the old _signFile, moved here from IXVILIA.Signatures.cs) and the invoice round trip of
 * MainForm.cs (efyvn_exportInvoice, efyvn_cancelInvoice) with the _signFile it calls.
 */
using IXVILIA.SocketServer.Library;
using IXVILIA.Signer.Lib;
using Publib = IXVILIA.SocketServer.Library.Publib;
using IXVILIA.WebSocket;
using Newtonsoft.Json;
using System;
using System.Security.Cryptography.X509Certificates;
using wSigner;

namespace IXVILIA.SocketServer
{
    public partial class MainForm
    {
        partial void _signCommand(IWebSocketConnection socket, objInput oInput, string strMessage, string _SvcName, ref bool _isSign)
        {
            _isSign = true;
            switch (_SvcName)
            {
                case "ixvilia_Sign":
                    _signFile(socket, oInput.Data, vString._getValueToString(oInput.SvcName));
                    break;
                default:
                    _isSign = false;
                    break;
            }
        }

        void _signFile(IWebSocketConnection socket, objFile _obj, string _SvcName)
        {
            string _status = "";
            string _mess = "";

            bool _isSer = true;
            X509Certificate2 _certClick;
            DateTime dteSign;
            while (true)
            {
                _isSer = true;
                _certClick = CertUtil.GetByDialog(StoreName.My, StoreLocation.CurrentUser, false, _isSer);
                if (_certClick == null)
                {
                    _sendError(socket, "error", "Chưa chọn chữ ký số!", _SvcName);
                    return;
                }

                if (cert == null || _certClick.SerialNumber != cert.SerialNumber) cert = _certClick;

                dteSign = DateTime.Now;
                if (vString._getValueToString(_obj.DateSign).Length > 0) dteSign = Convert.ToDateTime(vString._getValueToString(_obj.DateSign));
                DateTime dteCert = cert.NotAfter;
                if (dteCert.Date >= dteSign.Date) break;
                else
                {
                    Publib._showError("Thông tin chứng thư đã hết hạn.\r\nĐề nghị kiểm tra lại.", "Thông báo");
                    cert = null;
                }
            }
            try
            {
                _obj.Content = Security._decodeBase64Zlib(vString._getValueToString(_obj.Content));
            }
            catch
            {
                _obj.Content = vString._getValueToString(_obj.Content);
            }
            string _content = Signer.SingServer(cert, dteSign, vString._getValueToString(_obj.Content), vString._getValueToString(_obj.Extension), vString._getValueToString(_obj.NodeSign));
            if (_content.Length > 0)
            {
                _status = "success";
                _mess = "Quá trình ký thành công!";
                string _sJson = ""; 
                objOuput _oOut = new objOuput();
                _oOut.Name = _obj.Name;
                _oOut.Content = _content;
                
                _sJson = JsonConvert.SerializeObject(new { SvcName = _SvcName, Status = _status, Description = _mess, Data = _oOut });
                if (_oConfig.c_logs) vLogs._writeFileText(Publib.PathLogOutputs, Guid.NewGuid().ToString() + ".txt", _sJson);
                socket.Send(_sJson);
            }
        }
    }
}
