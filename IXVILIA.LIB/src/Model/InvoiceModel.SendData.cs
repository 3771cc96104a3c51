/*
 * Builds the JSON request that submits one VAT invoice to the invoice service, as part of a model
 * class that extends the invoice record with form and product data. _createDataSendInvoice1 takes
 * the first invoice in the list and either builds the invoice XML or adds number and date elements
 * to an XML passed in. Unless signing is deferred, it signs that XML with a certificate, the
 * remote signer, a mini HSM or the sign API. It then checks the result against the schema, saves
 * the XML to a temp log folder, and packs buyer details, invoice fields and files into one JSON
 * object. That JSON is handed back through data and is either sent with _sendInvoice or left for a
 * later step.
 */
using IXVILIA.LIB.Admin;
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using static IXVILIA.LIB.Library.vAPI.InputData;
using static IXVILIA.LIB.Library.vAPI.OutputData;
using buyer = IXVILIA.LIB.Library.vAPI.InputData.buyer;
using invoice = IXVILIA.LIB.Library.vAPI.InputData.invoice;
using IXVILIA.LIB.Signer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Security.Cryptography.X509Certificates;
using System.Threading;


/// <summary>
///Content:
///Model: Class chứa dữ liệu tương ứng 1 bản ghi
///</summary>
namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// class Hóa đơn.
    /// <para>Được tạo lúc: 19/04/2017 2:33:24</para>
    /// </summary>
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {

        /// <summary>
        /// Returns true when the JSON was sent, or when it was only built because sending is
        /// deferred. On failure it returns false and fills _dataOutError with a code and message.
        /// The built JSON comes back through data, and C_XML_DATA of the first invoice receives the
        /// encoded or signed XML. When xmlDoc is null the invoice XML is built here. Otherwise the
        /// caller's document gets number and date elements inserted.
        /// </summary>
        public static bool _createDataSendInvoice1(objSettings _oSettings, List<InvoiceModel> _lstHoaDon, InvoiceModel _objHDGoc, List<GoodsRelateInvoiceModel> _lstSanPham, UnitModel _objUnitModel, FormTypeModel _oFormTypeModel, List<objGennerateSelectBox> _lstMaLoi, string _noiDungFile, ref dataOutError _dataOutError, ref dataOutSuccess _dataOutSuccess, X509Certificate2 cert, ref string data, List<AttachFileModel> _lstAttachFile, string _jsonDataInvoice, XmlDocument xmlDoc, bool _isSignAfter, vTransaction _vTransaction)
        {
            // Folder for the XML log copy. It is filled only inside the save step near the end.
            string strFolder = "";
            // Namespace of the invoice XML. It is used for schema validation and is sent to the
            // sign API as name_space.
            string _namespace = "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1";
            try
            {
                // A missing original invoice becomes an empty model. This lets original_invoice_id
                // and original_id later read as empty strings instead of failing on null.
                if (_objHDGoc == null) _objHDGoc = new InvoiceModel();
                // Clears cached culture data before reading the current culture. ec.Name then
                // decides, for every amount below, whether the vi-VN formatter or the general
                // display formatter is used.
                Thread.CurrentThread.CurrentCulture.ClearCachedData();
                CultureInfo ec = Thread.CurrentThread.CurrentCulture;
                InvoiceModel _objHD = new InvoiceModel();
                // _objHD is the same object as the first list entry, so changes to it also reach
                // the caller's list. When the list is empty, _objHD is a blank model.
                if (_lstHoaDon.Count > 0) _objHD = _lstHoaDon[0];
                // Captures the invoice number at entry. It is written back after the XML and
                // signing steps, so the JSON always carries this value.
                int? C_INVOICE_NUMBER = _objHD.C_INVOICE_NUMBER;
                DateTime? C_INVOICE_DATE = _objHD.C_INVOICE_DATE;
                // A missing invoice date falls back to the current time from vDateTime. This date
                // is later passed as the sign date to both the certificate signer and the sign
                // API.
                if (C_INVOICE_DATE == null)
                    C_INVOICE_DATE = vDateTime._getDateTime(_oSettings, false);
                // Decimal-place counts for each kind of amount, derived from the invoice's decimal
                // structure and currency. Only the exchange rate, total and tax counts are used
                // further down.
                int intNumberSL = Publib._formatTypeMoney(vString._getValueToString(_objHD.C_STRUCTURE_DECIMAL), "SO_LUONG", _oSettings, _objHD.C_MONEY_TYPE);
                int intNumberDonGia = Publib._formatTypeMoney(vString._getValueToString(_objHD.C_STRUCTURE_DECIMAL), "DON_GIA", _oSettings, _objHD.C_MONEY_TYPE);
                int intNumberThanhTien = Publib._formatTypeMoney(vString._getValueToString(_objHD.C_STRUCTURE_DECIMAL), "THANH_TIEN", _oSettings, _objHD.C_MONEY_TYPE);
                int intNumberTienChietKhau = Publib._formatTypeMoney(vString._getValueToString(_objHD.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _oSettings, _objHD.C_MONEY_TYPE);
                int intNumberTienThue = Publib._formatTypeMoney(vString._getValueToString(_objHD.C_STRUCTURE_DECIMAL), "TIEN_THUE", _oSettings, _objHD.C_MONEY_TYPE);
                int intNumberTongTien = Publib._formatTypeMoney(vString._getValueToString(_objHD.C_STRUCTURE_DECIMAL), "TONG_TIEN", _oSettings, _objHD.C_MONEY_TYPE);
                int intNumberTiGia = Publib._formatTypeMoney(vString._getValueToString(_objHD.C_STRUCTURE_DECIMAL), "TY_GIA", _oSettings, _objHD.C_MONEY_TYPE);
                // Form "A" forces a fixed template code and series onto the first invoice before
                // the XML is built.
                if (_oFormTypeModel.C_INVOICE_FORM == "A")
                {
                    _lstHoaDon[0].C_NUMBER_FORM = "01GTKT0/003";
                    _lstHoaDon[0].C_SYMBOL = "AA/17E";
                }
                // If the form has no type name, it looks the name up by C_INVOICE_TYPE in the
                // template select-box list. When no entry matches, the name becomes an empty
                // string, so invoice_name is sent empty.
                if (vString._getValueToString(_oFormTypeModel.InvoiceTypeName) == "")
                {
                    objGennerateSelectBox _objGenSelectBox = vSelectBox._loadMauHDTemplace(_oSettings).Where(p => vString._getValueToString(p.C_CODE) == vString._getValueToString(_oFormTypeModel.C_INVOICE_TYPE)).FirstOrDefault();
                    _oFormTypeModel.InvoiceTypeName = _objGenSelectBox != null ? _objGenSelectBox.C_NAME : "";
                }
                // Without a caller-supplied document, the whole invoice XML is generated from the
                // models. With one, only number and date elements are added.
                if (xmlDoc == null)
                    xmlDoc = _createInvoiceXml(_oSettings, _lstHoaDon, _objHDGoc, _lstSanPham, _objUnitModel, _oFormTypeModel);
                else
                {
                    // Signed and submitted dates both take the first invoice's date, or the
                    // current time when that date is null. The same value is used for every
                    // invoice in the loop.
                    DateTime? signedDateValue;
                    if (_lstHoaDon[0].C_INVOICE_DATE == null)
                    {
                        signedDateValue = vDateTime._getDateTime(_oSettings, false);
                    }
                    else signedDateValue = _lstHoaDon[0].C_INVOICE_DATE;
                    string prefix = "inv";
                    string namespaceUri = "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1";
                    // Registers the "inv" prefix so the XPath expressions below can match elements
                    // in the invoice namespace.
                    XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
                    ns.AddNamespace(prefix, namespaceUri);
                    string xpath_transaction = "//inv:transaction/inv:invoices/inv:invoice/inv:invoiceData";
                    string xpath_invoiceSeries = "//inv:transaction/inv:invoices/inv:invoice/inv:invoiceData/inv:invoiceSeries";
                    string xpath_invoiceName = "//inv:transaction/inv:invoices/inv:invoice/inv:invoiceData/inv:invoiceName";
                    string xpath_invoiceIssuedDate = "//inv:transaction/inv:invoices/inv:invoice/inv:invoiceData/inv:invoiceIssuedDate";
                    string xpath_signedDate = "//inv:transaction/inv:invoices/inv:invoice/inv:invoiceData/inv:signedDate";
                    XmlNodeList productList = xmlDoc.SelectNodes(xpath_transaction, ns);
                    XmlNode invoiceSeries = xmlDoc.SelectSingleNode(xpath_invoiceSeries, ns);
                    XmlNode invoiceName = xmlDoc.SelectSingleNode(xpath_invoiceName, ns);
                    // All inserts go into the first invoiceData node found. With several invoices
                    // in the list, each one adds its elements to this same node.
                    XmlNode parent = productList[0];
                    foreach (InvoiceModel o in _lstHoaDon)
                    {
                        // The number element is inserted right after invoiceSeries, and only when
                        // the formatted number is not empty.
                        XmlElement invoiceNumber = xmlDoc.CreateElement("invoiceNumber", namespaceUri);
                        invoiceNumber.Prefix = prefix;
                        invoiceNumber.InnerText = _replaceSoHoaDon(NumberUtils._attemptConvertInt(o.C_INVOICE_NUMBER));
                        if (vString._getValueToString(invoiceNumber.InnerText).Length > 0)
                            parent.InsertAfter(invoiceNumber, invoiceSeries);

                        // The issued-date element goes right after invoiceName. It is left out
                        // when the invoice has no date, because its text then stays empty.
                        XmlElement invoiceIssuedDate = xmlDoc.CreateElement("invoiceIssuedDate", namespaceUri);
                        invoiceIssuedDate.Prefix = prefix;
                        if (o.C_INVOICE_DATE != null)
                            invoiceIssuedDate.InnerText = o.C_INVOICE_DATE.Value.ToString("yyyy-MM-ddTHH:mm:ss");
                        if (vString._getValueToString(invoiceIssuedDate.InnerText).Length > 0)
                            parent.InsertAfter(invoiceIssuedDate, invoiceName);

                        // The issued-date node is selected again from the document so that
                        // signedDate can be placed right after it. If no such node exists,
                        // InsertAfter with a null reference puts signedDate first among parent's
                        // children.
                        XmlNode invoiceIssuedDate1 = xmlDoc.SelectSingleNode(xpath_invoiceIssuedDate, ns);
                        XmlElement signedDate = xmlDoc.CreateElement("signedDate", namespaceUri);
                        signedDate.Prefix = prefix;
                        signedDate.InnerText = signedDateValue.Value.ToString("yyyy-MM-ddTHH:mm:ss");
                        if (vString._getValueToString(signedDate.InnerText).Length > 0)
                            parent.InsertAfter(signedDate, invoiceIssuedDate1);

                        // The same chaining places submittedDate right after the signedDate node
                        // selected from the document. The required order is series, number, then
                        // name, issued, signed and submitted dates.
                        XmlNode signedDate1 = xmlDoc.SelectSingleNode(xpath_signedDate, ns);
                        XmlElement submittedDate = xmlDoc.CreateElement("submittedDate", namespaceUri);
                        submittedDate.Prefix = prefix;
                        submittedDate.InnerText = signedDateValue.Value.ToString("yyyy-MM-ddTHH:mm:ss");
                        if (vString._getValueToString(submittedDate.InnerText).Length > 0)
                            parent.InsertAfter(submittedDate, signedDate1);
                    }
                }
                // By default xmlData is the Base64 of the unsigned XML. It stays that way when
                // signing is deferred, either by the system parameter or by the _isSignAfter
                // argument.
                string xmlData = Security._base64Encode(xmlDoc.InnerXml);
                if (!_oSettings._oSystemPara.IsSignAfter && !_isSignAfter)
                {
                    // Signing is chosen in this order: a supplied certificate, then remote
                    // signing, then a mini HSM, and otherwise the sign API. The certificate path
                    // signs the invoice node enveloped, using the invoice date as sign time, and
                    // stores the signed XML as Base64.
                    if (cert != null)
                    {
                        XmlDocument signedXml = Xml.Sign_Enveloped_HD(_oSettings._oConnectionType, C_INVOICE_DATE, xmlDoc, cert, "//inv:transaction/inv:invoices/inv:invoice");
                        xmlData = signedXml.InnerXml;
                        xmlData = Security._base64Encode(signedXml.InnerXml);
                    }
                    else
                    {
                        try
                        {
                            // The remote signer receives the unsigned XML as Base64 and returns a
                            // signed document. That document is Base64-encoded again for xmlData.
                            if (_oSettings._oSystemPara.IsRemoteSigning)
                            {
                                XmlDocument signedXml = vRemoteSigning._signXml(_oSettings, Security._base64Encode(xmlDoc.InnerXml));
                                xmlData = Security._base64Encode(signedXml.InnerXml);
                            }
                            else if (_oSettings._oSystemPara.IsHSM && _oSettings._oSystemPara.HsmType == "HSMMini")
                            {
                                // The mini HSM signer returns the content for xmlData directly and
                                // may report its own errors through _dataOutError.
                                xmlData = Xml.Sign_By_HsmMini(_oSettings, xmlDoc, _oFormTypeModel, _objHD, ref _dataOutError);
                            }
                            else
                            {
                                // Creates an empty Utimaco HSM settings object when none exists.
                                // This lets the slot and password reads below yield empty strings
                                // instead of failing on null.
                                if(_oSettings._oSystemPara._objHsmUtimaco == null)_oSettings._oSystemPara._objHsmUtimaco = new objHsmUtimaco();
                                // Request for the sign API. It carries the Base64 XML, the XPath
                                // of the node to sign, the namespace, the invoice date formatted
                                // with milliseconds, the HSM slot and password, and the seller tax
                                // code.
                                string data_partial = Newtonsoft.Json.JsonConvert.SerializeObject(new
                                {
                                    content_file = xmlData,
                                    extension_file = "xml",
                                    single_node_tag = "//inv:transaction/inv:invoices/inv:invoice",
                                    name_space = _namespace,
                                    app_code = "HD",
                                    sign_date = C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                    is_sign_hsm = _oSettings._oSystemPara.IsHSM,
                                    slot_id = vString._getValueToString(_oSettings._oSystemPara._objHsmUtimaco.SlotIdHSM),
                                    pass = vString._getValueToString(_oSettings._oSystemPara._objHsmUtimaco.PassHSM),
                                    mst = vString._getValueToString(_objUnitModel.C_TAX_CODE)
                                });
                                // Works on clones of the settings and of the server config, so
                                // that pointing the URL and credentials at the signing service
                                // does not change the shared settings used later by _sendInvoice.
                                objSettings _objSetting = (objSettings)_oSettings.Clone();
                                _objSetting._oServerConfigHoaDon = (objServerConfig)(_oSettings._oServerConfigHoaDon.Clone());
                                _objSetting._oServerConfigHoaDon.Url = _oSettings._oSystemPara.AddressPortE;
                                _objSetting._oServerConfigHoaDon.UserName = Config.UserNameAuthorizationApi;
                                _objSetting._oServerConfigHoaDon.Pass = Config.PassAuthorizationApi;
                                string rs = vAPI._putData(_objSetting, "POST", "sign", data_partial, false);
                                dataOut _oOutSign = Newtonsoft.Json.JsonConvert.DeserializeObject<dataOut>(rs);
                                // On "success" the response message is taken as the signed
                                // content. Any other status stops the method with code LOI_KY_FILE
                                // and the service's message.
                                if (_oOutSign.status == "success")
                                {
                                    xmlData = _oOutSign.message;
                                }
                                else
                                {
                                    _dataOutError.code = "LOI_KY_FILE";
                                    _dataOutError.message = _oOutSign.message;
                                    return false;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from any non-certificate signer end the method here. Only
                            // the message is filled, and _dataOutError.code is left as it was.
                            _dataOutError.message = ex.ToString();
                            return false;
                        }
                    }
                }
                Xml xml_valid = new Xml();
                string path_xsd_valid = "";
                // Validation is skipped when _isSignAfter is true, or when hoadon.xsd is not
                // found. The schema comes from PathFileXml when it is set, and from
                // Publib.PathXMLDataList otherwise.
                if (!_isSignAfter)
                {
                    path_xsd_valid = vString._getValueToString(_oSettings.PathFileXml) == "" ? Publib.PathXMLDataList + "hoadon.xsd" : vString._getValueToString(_oSettings.PathFileXml) + "hoadon.xsd";
                    if (File.Exists(path_xsd_valid))
                    {
                        // xmlData is passed to the validator exactly as the signing step produced
                        // it. A failure returns PM_VALID_XML with the validator's message.
                        if (!xml_valid.IsValidXml(xmlData, path_xsd_valid, _namespace))
                        {
                            _dataOutError.code = "PM_VALID_XML";
                            _dataOutError.message = xml_valid._messageValidXml;
                            return false;
                        }
                    }
                }
                string path_save_file_xml = "";
                // Saves xmlDoc to a timestamped file in a temp log folder: nhanHoaDon for form "E"
                // and nhanHoaDonXacThuc otherwise. Any failure here is swallowed, so logging never
                // stops the send.
                try
                {                   
                    if (_oFormTypeModel.C_INVOICE_FORM == "E")
                        strFolder = Files._getPathTemptLogs(_objHD.C_INVOICE_DATE, "nhanHoaDon", _oSettings.PathFileTempt);
                    else
                        strFolder = Files._getPathTemptLogs(_objHD.C_INVOICE_DATE, "nhanHoaDonXacThuc", _oSettings.PathFileTempt);
                    path_save_file_xml = strFolder + "\\fileXML_" + DateTime.Now.ToString("ddMMyyyy HHmmss") + ".xml";
                    xmlDoc.Save(path_save_file_xml);
                }
                catch { }
                // Writes back the invoice number captured at entry before the JSON fields are
                // filled from _objHD.
                _objHD.C_INVOICE_NUMBER = C_INVOICE_NUMBER;
                buyer _oBuyer = new buyer();
                _oBuyer.display_name = vString._getValueToString(_objHD.C_CONTACT_NAME);
                _oBuyer.tax_code = vString._getValueToString(_objHD.C_TAX_CODE);
                _oBuyer.customer_code = vString._getValueToString(_objHD.C_CUSTOMER_CODE);
                _oBuyer.email = vString._getValueToString(_objHD.C_CONTACT_EMAIL);
                _oBuyer.legal_name = vString._getValueToString(_objHD.C_CUSTOMER_NAME);
                _oBuyer.address_line = vString._getValueToString(_objHD.C_CONTACT_ADRESS);
                // Postal code, district, city and country are fixed values. Only the street line
                // of the address comes from the invoice.
                _oBuyer.postal_code = "04";
                _oBuyer.district_name = "Cầu giấy";
                _oBuyer.city_name = "Hà Nội";
                _oBuyer.country_code = "VN";
                _oBuyer.phone_number = vString._getValueToString(_objHD.C_CONTACT_MOBILE);
                _oBuyer.fax_number = "";
                _oBuyer.bank_name = vString._getValueToString(_objHD.C_BANK_NUMBER);
                _oBuyer.bank_account = vString._getValueToString(_objHD.C_ACCOUNT_NUMBER);
                invoice _oinvoice = new invoice();
                // The existing invoice id is sent only for status GIU_SO or CHO_KY, or for DA_XUAT
                // with export form XUAT_VA_KY, and only when adjustment_type is not "7". Otherwise
                // id is left unset.
                if (((_objHD.C_STATUS == "GIU_SO") || (_objHD.C_STATUS == "CHO_KY") || (_objHD.C_STATUS == "DA_XUAT" && vString._getValueToString(_objHD.C_EXPORT_FORM) == "XUAT_VA_KY")) && _objHD.adjustment_type != "7")
                    _oinvoice.id = _objHD.FK_INVOICE_ID;
                _oinvoice.invoice_form = _oFormTypeModel.C_INVOICE_FORM;
                if (_objHD.C_INVOICE_DATE != null)
                    _oinvoice.buy_date = _objHD.C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff");
                _oinvoice.transfer_status = "";
                // The invoice number goes through the same _replaceSoHoaDon formatting used for
                // the invoiceNumber element in the XML.
                _oinvoice.invoice_number = _replaceSoHoaDon(NumberUtils._attemptConvertInt(_objHD.C_INVOICE_NUMBER));
                _oinvoice.invoice_type = vString._getValueToString(_oFormTypeModel.C_INVOICE_TYPE);
                _oinvoice.template_code = vString._getValueToString(_oFormTypeModel.C_NUMBER_FORM);
                _oinvoice.invoice_series = vString._getValueToString(_oFormTypeModel.C_SYMBOL);
                _oinvoice.invoice_name = vString._getValueToString(_oFormTypeModel.InvoiceTypeName);

                if (_objHD.C_INVOICE_DATE != null)
                    _oinvoice.issued_date = _objHD.C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff");
                else _oinvoice.issued_date = "";

                _oinvoice.signed_date = "";
                _oinvoice.submitted_date = "";
                _oinvoice.contract_number = "";
                _oinvoice.contract_date = "";
                _oinvoice.currency_code = vString._getValueToString(_objHD.C_MONEY_TYPE);
                // When IsMoneyCurrency is on, the currency code is always sent as "VND", whatever
                // C_MONEY_TYPE holds.
                if (_oSettings._oSystemPara.IsMoneyCurrency)
                    _oinvoice.currency_code = "VND";
                _oinvoice.order_code = vString._getValueToString(_objHD.C_ORDER_CODE);
                // An exchange rate that reads "0" is sent as "1". Any other rate is formatted to
                // intNumberTiGia decimals with commas removed. For example, a formatted
                // "23,450.00" is sent as "23450.00".
                if (vString._getValueToString(_objHD.C_EXCHANG_RATE) == "0")
                    _oinvoice.exchange_rate = "1";
                else
                {
                    if (ec.Name == "vi-VN")
                        _oinvoice.exchange_rate = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_objHD.C_EXCHANG_RATE), intNumberTiGia).Replace(",", "");
                    else
                        _oinvoice.exchange_rate = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_objHD.C_EXCHANG_RATE), intNumberTiGia).Replace(",", "");
                }
                _oinvoice.invoice_note = vString._getValueToString(_objHD.C_NOTE_ON_INVOICE);
                _oinvoice.adjustment_type = vString._getValueToString(_objHD.adjustment_type);
                // A CHO_KY invoice sent with _isSignAfter gets adjustment_type "99", which
                // replaces the model's own value.
                if (vString._getValueToString(_objHD.C_STATUS) == "CHO_KY" & _isSignAfter)
                    _oinvoice.adjustment_type = "99";
                _oinvoice.adjustment_form = vString._getValueToString(_objHD.C_ADJUSTED_FORM);
                _oinvoice.original_invoice_id = vString._getValueToString(_objHDGoc.C_CERTIFIED_ID);
                _oinvoice.original_id = vString._getValueToString(_objHDGoc.FK_INVOICE_ID);
                _oinvoice.additional_reference_desc = "";
                _oinvoice.additional_reference_date = "";
                _oinvoice.payment_method_name = "";
                _oinvoice.payment_note = "";
                // payment_amount and, further down, total_amount_with_VAT are both formatted from
                // C_TOTAL_PAYMENT with the total-amount precision, so they always carry the same
                // figure.
                if (ec.Name == "vi-VN")
                    _oinvoice.payment_amount = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_PAYMENT), intNumberTongTien).Replace(",", "");
                else
                    _oinvoice.payment_amount = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_PAYMENT), intNumberTongTien).Replace(",", "");
                // The payment due date uses the day/month/year pattern, unlike the other dates,
                // which are sent year first.
                if (_objHD.C_PAYMENT_TERM != null)
                    _oinvoice.payment_due_date = _objHD.C_PAYMENT_TERM.Value.ToString("dd/MM/yyyy");
                else
                    _oinvoice.payment_due_date = "";
                _oinvoice.payment_term = "";
                _oinvoice.bank_name = vString._getValueToString(_objHD.C_BANK_NUMBER);
                _oinvoice.bank_account_name = vString._getValueToString(_objHD.C_ACCOUNT_NUMBER);
                if (ec.Name == "vi-VN")
                    _oinvoice.total_amount_without_VAT = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL), intNumberTongTien).Replace(",", "");
                else
                    _oinvoice.total_amount_without_VAT = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL), intNumberTongTien).Replace(",", "");
                // When no overall VAT is stored but at least one of the 5, 8 or 10 percent totals
                // is, each part is rounded to intNumberTienThue decimals and the parts are added
                // together. For example, VAT5 present with VAT8 and VAT10 null takes this branch.
                // A stored C_TOTAL_VAT, even zero, is left as it is.
                if (_objHD.C_TOTAL_VAT == null && (_objHD.C_TOTAL_VAT5 != null || _objHD.C_TOTAL_VAT8 != null || _objHD.C_TOTAL_VAT10 != null))
                    _objHD.C_TOTAL_VAT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_VAT5), intNumberTienThue)
                    + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_VAT8), intNumberTienThue)
                    + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_VAT10), intNumberTienThue);
                if (ec.Name == "vi-VN")
                    _oinvoice.total_VAT_amount = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_VAT), intNumberTienThue).Replace(",", "");
                else
                    _oinvoice.total_VAT_amount = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_VAT), intNumberTienThue).Replace(",", "");
                if (ec.Name == "vi-VN")
                    _oinvoice.total_amount_with_VAT = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_PAYMENT), intNumberTongTien).Replace(",", "");
                else
                    _oinvoice.total_amount_with_VAT = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_PAYMENT), intNumberTongTien).Replace(",", "");
                // For a currency other than VND, the foreign total plus VAT is formatted with the
                // tax precision. For VND it is sent as "0".
                if (_objHD.C_MONEY_TYPE != "VND")
                {
                    if (ec.Name == "vi-VN")
                        _oinvoice.total_amount_with_VAT_frn = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_FOREIGN_CURRENCY + (_objHD.C_TOTAL_VAT ?? 0)), intNumberTienThue).Replace(",", "");
                    else
                        _oinvoice.total_amount_with_VAT_frn = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_FOREIGN_CURRENCY + (_objHD.C_TOTAL_VAT ?? 0)), intNumberTienThue).Replace(",", "");
                }
                else
                    _oinvoice.total_amount_with_VAT_frn = "0";
                _oinvoice.total_amount_with_VAT_in_words = _objHD.C_TOTAL_PAYMENT_WORD;
                _oinvoice.stock_receive_object = "";
                _oinvoice.stock_receive_tax_code = vString._getValueToString(_objHD.C_TAX_CODE);
                _oinvoice.stock_export_title = vString._getValueToString(_objHD.C_DELIVERY_ORDER_CONTENT);
                _oinvoice.stock_transporter = vString._getValueToString(_objHD.C_DELIVERY_BY);
                _oinvoice.stock_export_contract = vString._getValueToString(_objHD.C_TRANSPORTATION_CONTRACT);
                _oinvoice.stock_export_instrument = vString._getValueToString(_objHD.C_TRANSPORTATION_METHOD);
                _oinvoice.stock_export_store = vString._getValueToString(_objHD.C_FROM_WAREHOUSE_NAME);
                _oinvoice.stock_import_store = vString._getValueToString(_objHD.C_TO_WAREHOUSE_NAME);
                // An enabled email configuration sets send_mail_now to 0. Otherwise it is 1 only
                // when IsAlwaysSendEmailAfterExport is set, and 0 when system parameters are
                // missing.
                if (_oSettings._oConfigEmail != null && _oSettings._oConfigEmail.IsConigEmail)
                    _oinvoice.send_mail_now = 0;
                else
                    _oinvoice.send_mail_now = _oSettings._oSystemPara != null ? (_oSettings._oSystemPara.IsAlwaysSendEmailAfterExport ? 1 : 0) : 0;
                _oinvoice.invoice_release_id = vString._getValueToString(_objHD.FK_FORM_RELEASE);
                _oinvoice.invoice_code = vString._getValueToString(_objHD.C_VERIFY_INVOICE_CODE);
                _oinvoice.buyer_singnature_position = vString._getValueToString(_oFormTypeModel.C_BUYER_SIGN_POSITION);
                _oinvoice.json_invoice = _jsonDataInvoice;
                _oinvoice.crm = vString._getValueToString(_objHD.C_INVOICE_SOURCE_CRM);
                // Lưu mặt hàng hóa đơn
                _oinvoice.json_data = _getJsonData(_objHD, _lstSanPham);
                // The first invoice keeps the final signed or encoded XML text, which is the same
                // text sent as the HD01 file.
                _objHD.C_XML_DATA = xmlData;
                // The XML is always sent as file HD01. The PDF (HD02) and attachments (HD03) are
                // added only for form "E" with non-empty PDF content. Without a PDF, attachments
                // are not sent even when present.
                List<files> files = new List<files>();
                files _file = new files();
                _file.name = "hoadon.xml";
                _file.extension = "xml";
                _file.code = "HD01";
                _file.base64_content = xmlData;
                files.Add(_file);
                if (_oFormTypeModel.C_INVOICE_FORM == "E" && vString._getValueToString(_noiDungFile) != "")
                {
                    _file = new files();
                    _file.name = "hoadon.pdf";
                    _file.extension = "pdf";
                    _file.code = "HD02";
                    _file.base64_content = _noiDungFile;
                    files.Add(_file);
                    if (_lstAttachFile != null && _lstAttachFile.Count > 0)
                    {
                        foreach (AttachFileModel _oAttachFileModel in _lstAttachFile)
                        {
                            _file = new files();
                            _file.name = _oAttachFileModel.FileName;
                            _file.extension = _oAttachFileModel.ExtensionFile;
                            _file.code = "HD03";
                            _file.base64_content = _oAttachFileModel.C_FILE_CONTENT;
                            files.Add(_file);
                        }
                    }
                }
                // The request body has three top-level members: buyer, invoice and files.
                string json_data_send = Newtonsoft.Json.JsonConvert.SerializeObject(new
                {
                    buyer = _oBuyer,
                    invoice = _oinvoice,
                    files = files
                });
                data = json_data_send;
                // With IsSynchronousInvoiceAfter set, the method stops after handing back the JSON
                // in data and returns true without calling the service.
                if (_oSettings._oSystemPara.IsSynchronousInvoiceAfter)
                    return true;
                return _sendInvoice(_oSettings, _oFormTypeModel, json_data_send, _lstMaLoi, ref _dataOutError, ref _dataOutSuccess, _vTransaction, _objHD);
            }
            catch (Exception ex)
            {
                // Unexpected errors return code LOI_PM with the short message, and the full
                // exception text goes into the data list.
                _dataOutError.code = "LOI_PM";
                _dataOutError.message = ex.Message;
                _dataOutError.data = new List<string>();
                _dataOutError.data.Add(ex.ToString());
                return false;
            }
        }
    }
}
