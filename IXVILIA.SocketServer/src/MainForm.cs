/*
 * Handles one invoice request over a socket: it asks the invoicing web API for the invoice XML,
 * has it signed, then posts the signed XML back to either issue or cancel the invoice. The service
 * name picks the mode. The export service issues, and any other name takes the cancel path. One
 * settings object with the caller's credentials serves both API calls. Each path ends with a reply
 * on the socket, either an API body or an error through _sendError, and exceptions become error
 * replies instead of propagating.
 */
using IXVILIA.Signer.Lib;
using Publib = IXVILIA.SocketServer.Library.Publib;
using IXVILIA.SocketServer.Library;
using MetroFramework.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows.Forms;
using IXVILIA.WebSocket;

namespace IXVILIA.SocketServer
{
    /// <summary>
    /// Socket server ký xml.
    /// </summary>
    public partial class MainForm : MetroForm
    {
        
        private void _sendInvoice(IWebSocketConnection socket, string request, string UserName, string Pass, string _SvcName)
        {
            // Filled by _signFile through ref. It decides whether the signed XML is posted back
            // and whether the final reply goes out as-is or as an error.
            bool _statusInvoice = false;
            string _setListSerialCode = "";
            string _setMessageCodeApi = "";
            // Only this exact service name selects issue mode. The JSON layout read below and both
            // endpoint choices hinge on this flag.
            bool _is_sendInvoiceFromTool = _SvcName == "efyvn_exportInvoice";
            try
            {
                // Blank input never reaches the API and gets the error reply in the else branch.
                if (vString._getValueToString(request) != "")
                {
                    objSettings _oInvoiceSettings = new objSettings()
                    {
                        _oServerConfig = new objServerConfig()
                        {
                            UserName = UserName,
                            Pass = Pass,
                            Url = _oConfig.c_link_api_ihd_v3,
                        },
                    };

                    // First API call: issue mode calls the create endpoint and cancel mode calls
                    // the get-XML endpoint, passing the raw request through as the body.
                    var _body = vAPI._putDataConfig(_oInvoiceSettings, "POST", (_is_sendInvoiceFromTool ? "efyvn_createInvoiceFromTool": "efyvn_getXmlFromTool"), request);
                    dynamic _jBody = JsonConvert.DeserializeObject(_body);

                    // Accepts XML found either at data.xml_string or at data.invoice.xml_string,
                    // together with a success status. Either layout satisfies this check, and the
                    // reads below pick the one that matches the mode.
                    if (_jBody != null
                        && ((_jBody["data"] != null && vString._getValueToString(_jBody["data"]["xml_string"]) != "")
                            || (_jBody["data"] != null && _jBody["data"]["invoice"] != null && vString._getValueToString(_jBody["data"]["invoice"]["xml_string"]) != ""))
                        && _jBody["status"] == "success")
                    {
                        string _bodySign = "";
                        // Issue mode reads these fields directly under data, and cancel mode reads
                        // them under data.invoice.
                        _setListSerialCode = (!_is_sendInvoiceFromTool ? _jBody["data"]["invoice"]["list_serial_number"] : _jBody["data"]["list_serial_number"]);
                        string _setNodeSign = (!_is_sendInvoiceFromTool ? _jBody["data"]["invoice"]["node_sign"] : _jBody["data"]["node_sign"]);
                        _setMessageCodeApi = (!_is_sendInvoiceFromTool ? _jBody["data"]["invoice"]["message_code"] : _jBody["data"]["message_code"]);

                        #region [_sendSignFile]
                        // The node to sign falls back to a default XPath when the API sends none.
                        // The sign date comes from invoice_sign_date in cancel mode but from
                        // invoice_date in issue mode.
                        objFile _oFileInvoice = new objFile()
                        {
                            Content = (!_is_sendInvoiceFromTool ? _jBody["data"]["invoice"]["xml_string"] : _jBody["data"]["xml_string"]),
                            Extension = "xml",
                            isTT78 = "true",
                            isCheckOCSP = "true",
                            IdSigner = "InvoiceData",
                            SignXmlByTax = "taxhcm",
                            NodeSign = (vString._getValueToString(_setNodeSign) != "" ? _setNodeSign : "//HDon/DSCKS/NBan"),
                            Name = "hoadon.xml",
                            DateSign = (!_is_sendInvoiceFromTool ? _jBody["data"]["invoice"]["invoice_sign_date"] : _jBody["data"]["invoice_date"]),
                            ListSerialNumber = _setListSerialCode,
                            AppCode = "IHDTT78"
                        };
                        // When the API gave no serial list and the configured link contains this
                        // host, the configured test serial is used, or the fixed value when none
                        // is configured.
                        if (vString._getValueToString(_setListSerialCode) == "" && vString._getValueToString(_oConfig.c_link_api_ihd_v3).Contains("203.0.113.10"))
                        {
                            if (vString._getValueToString(_oConfig.c_list_serial_number_test) != "")
                                _oFileInvoice.ListSerialNumber = vString._getValueToString(_oConfig.c_list_serial_number_test);
                            else
                                _oFileInvoice.ListSerialNumber = "54010AFA784BB358AA57BD29E539967C";
                        }
                        // When logging is on, the signer input is written to a file named with the
                        // session id plus _in.txt.
                        if (_oConfig.c_logs) { vLogs._writeFileText(Publib.PathLogInputs, this._IdSessionCurrent + "_in.txt", JsonConvert.SerializeObject(_oFileInvoice), _SvcName); }
                        #region [Auto Signer]
                        
                        // Puts the signed XML or error text into _bodySign and the success flag
                        // into _statusInvoice. The endpoint name passed matches the first call.
                        _signFile(socket, _oFileInvoice, "IHDTT78", (_is_sendInvoiceFromTool ? "efyvn_createInvoiceFromTool": "efyvn_getXmlFromTool"), ref _bodySign, ref _statusInvoice, false);
                        if (_statusInvoice)
                        {
                            string _postData = "";
                            if (_is_sendInvoiceFromTool)
                            {
                                // The issue payload carries the invoice id, the signed XML and the
                                // message code from the first response.
                                var _setData = new
                                {
                                        id = _jBody["data"]["id"],
                                        xml_string = _bodySign,
                                        message_code = _setMessageCodeApi
                                };
                                _postData = JsonConvert.SerializeObject(new { data = _setData });
                            }
                            else
                            {
                                // The cancel payload echoes other_id, the destroy date and reason,
                                // and the id from the first response alongside the signed XML.
                                var _setData = new
                                {
                                        other_id = _jBody["data"]["invoice"]["other_id"],
                                        destroy_date = _jBody["data"]["invoice"]["destroy_date"],
                                        destroy_reason = _jBody["data"]["invoice"]["destroy_reason"],
                                        id = _jBody["data"]["invoice"]["id"],
                                        xml_string = _bodySign
                                };
                                _postData = JsonConvert.SerializeObject(new { data = _setData });
                            }
                            // Reuses _oInvoiceSettings, so the post goes to the same server with the same
                            // credentials. Its response replaces _body.
                            _body = vAPI._putDataConfig(_oInvoiceSettings, "POST", (_is_sendInvoiceFromTool ? "efyvn_exportInvoiceFromTool": "efyvn_cancelInvoiceFromTool"), _postData);
                        }
                        else
                        {
                            // After a signing failure, the signer's output becomes the body that
                            // is sent through _sendError below.
                            _body = _bodySign;
                        }
                        #endregion
                        #endregion
                    }
                    else
                    {
                        // A rejected first response is forwarded unchanged and logged, and signing
                        // is skipped.
                        socket.Send(_body);
                        if (_oConfig.c_logs) { vLogs._writeFileText(Publib.PathLogOutputs, this._IdSessionCurrent + "_out.txt", _body, _SvcName); }
                        return;
                    }
                    if (_oConfig.c_logs) { vLogs._writeFileText(Publib.PathLogOutputs, this._IdSessionCurrent + "_out.txt", _body, _SvcName); }
                    // The choice here depends only on signing success. The second API response is
                    // sent unchanged, whatever status it reports.
                    if (_statusInvoice)
                        socket.Send(_body);
                    else
                        _sendError(socket, "error", _body, _SvcName);


                }
                else
                    _sendError(socket, "error", "Dữ liệu đầu vào không được để trống", _SvcName);
            }
            catch (Exception ex)
            {
                // Any exception thrown along the way becomes an error reply carrying the full
                // exception text.
                _sendError(socket, "error", ex.ToString(), _SvcName);
            }
        }
    }
}
