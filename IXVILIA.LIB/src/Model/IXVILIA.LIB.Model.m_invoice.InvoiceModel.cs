/*
 * Validates invoice data received as a structured item and turns stored invoice rows into a
 * signed, packaged submission. _validDataByJson checks the item's invoice, customer, order and
 * file parts and returns the first failing rule's message. _createDataSendInvoice builds the
 * invoice XML and signs it with a certificate, a remote signer, an HsmMini device or a signing
 * service. It then checks the result against an XSD and saves a temporary copy. Finally it wraps
 * buyer, invoice and file data in one JSON string, returns that string through the data parameter
 * and normally passes it to _sendInvoice.
 */
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Library;
using static IXVILIA.LIB.Library.vAPI;
using static IXVILIA.LIB.Library.vAPI.InputData;
using static IXVILIA.LIB.Library.vAPI.OutputData;
using buyer = IXVILIA.LIB.Library.vAPI.InputData.buyer;
using invoice = IXVILIA.LIB.Library.vAPI.InputData.invoice;
using IXVILIA.LIB.Signer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Threading;
using IXVILIA.LIB.Database.MySql;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        /// <summary>
        /// Returns the message of the first rule that fails, or an empty string when all pass, so
        /// callers must compare with "" and not null. Rules run in a fixed order: invoice fields
        /// first, then customer and order fields (only for adjustment type "1"), then files. For
        /// example, an item whose invoice id is 40 characters long stops at the second check and
        /// nothing after it runs.
        /// </summary>
        public static string _validDataByJson(objSettings _objSettings, InvoiceCrmModel.item item)
        {
            // A null invoice returns at the matching else, which is why the later code can read
            // item.invoice.adjustment_type without a null check.
            if (item.invoice != null)
            {
                // An id that converts to an empty string is rejected before its length is checked,
                // so the 36-character limit only applies to ids that are present.
                if (vString._getValueToString(item.invoice.id) == "") return "Id hóa đơn không được để trống";
                else
                {
                    if (vString._getValueToString(item.invoice.id).Length > 36) return "Id hóa đơn ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.invoice.original_invoice_id).Length > 36) return "Id hóa đơn gốc ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.invoice.reson_cancel).Length > 300) return "Lý do hủy ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.invoice.id_form_release) == "") return "Id thông báo phát hành không được để trống";
                    if (vString._getValueToString(item.invoice.id_form_release).Length > 36) return "Id thông báo phát hành ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.invoice.adjustment_type) == "") return "Loại hóa đơn không được để trống";
                    if (vString._getValueToString(item.invoice.currency_code).Length > 10) return "Loại tiền ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.invoice.payment_option).Length > 50) return "Hình thức thanh toán ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.invoice.id_user_name) == "") return "Id người sử dụng không được để trống";
                    if (vString._getValueToString(item.invoice.id_user_name).Length > 36) return "Id người sử dụng ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.invoice.user_name).Length > 70) return "Tên người sử dụng ký tự vượt quá cho phép";
                    // Only negative amounts are rejected; zero passes this check.
                    if (NumberUtils._attemptConvertDecimal(item.invoice.total_payment) < 0) return "Tổng tiền thanh toán không được âm.";
                    if (vString._getValueToString(item.invoice.department_code).Length > 100) return "Mã phòng ban ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.invoice.department_medical_examination_code).Length > 50) return "Mã khoa khám chữa bệnh ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.invoice.invoice_type_code).Length > 50) return "Loại hóa đơn ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.invoice.additional_reference_desc).Length > 255) return "Số văn bản ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.invoice.receipts_no).Length > 50) return "Số phiếu ký tự vượt quá cho phép";
                    if(vString._getValueToString(item.invoice.book_no).Length > 50) return "Quyển số ký tự vượt quá cho phép";
                    // This extra rule applies only when the configured invoice-server user name
                    // equals the literal after dashes are removed, so a value written with dashes
                    // in a different place still matches. It then requires book_no when
                    // id_form_release is exactly "1".
                    if (vString._getValueToString(_objSettings._oServerConfigHoaDon.UserName).Replace("-","") == "0201060520")
                    {
                        if (vString._getValueToString(item.invoice.book_no).Length == 0 && vString._getValueToString(item.invoice.id_form_release) == "1") return "Quyển số không được để trống";
                    }    
                }
            }
            else return "Thông tin hóa đơn không được để trống";

            // Customer and order checks run only when adjustment_type is exactly "1"; any other
            // value, including null, skips straight to the file checks.
            if (item.invoice.adjustment_type == "1")
            {
                if (item.customer != null)
                {
                    // Either the unit name or the buyer name is enough; both empty fail.
                    if (vString._getValueToString(item.customer.unit_name) == "" && vString._getValueToString(item.customer.contact) == "") return "Tên đơn vị hoặc Tên người mua không được để trống";
                    if (vString._getValueToString(item.customer.id).Length > 36) return "Id khách hàng ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.customer.code).Length > 50) return "Mã khách hàng ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.customer.tax_number).Length > 15) return "Mã số thuế ký tự vượt quá cho phép";
                    // The format check runs only on a non-empty tax code that has already passed
                    // the 15-character limit.
                    if (vString._getValueToString(item.customer.tax_number) != "")
                    {
                        if (!vValidate.IsValidTaxCode(vString._getValueToString(item.customer.tax_number))) return "Mã số thuế không đúng định dạng";
                    }
                    if (vString._getValueToString(item.customer.unit_name).Length > 350) return "Tên đơn vị ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.customer.address).Length > 500) return "Địa chỉ ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.customer.contact).Length > 150) return "Tên người mua ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.customer.email).Length > 100) return "Email ký tự vượt quá cho phép";
                    // As with the tax code, an empty email is allowed and only a non-empty one
                    // must have a valid format.
                    if (vString._getValueToString(item.customer.email) != "")
                    {
                        if (!vValidate.IsValidEmail(vString._getValueToString(item.customer.email))) return "Email không đúng định dạng";
                    }
                    if (vString._getValueToString(item.customer.bank_name).Length > 300) return "Tên ngân hàng ký tự vượt quá cho phép";
                    if (vString._getValueToString(item.customer.bank_account).Length > 20) return "Tài khoản ngân hàng ký tự vượt quá cho phép";
                }
                else return "Thông tin khách hàng không được để trống";

                // At least one order line is required. Lines are checked in list order, and the
                // message names the offending code or name, so the first bad line is the one
                // reported.
                if (item.order != null && item.order.Count > 0)
                {
                    foreach (InvoiceCrmModel.orders o in item.order)
                    {
                        if (vString._getValueToString(o.item_code).Length > 50) return "Mã hàng hóa '" + vString._getValueToString(o.item_code) + "' ký tự vượt quá cho phép";
                        if (vString._getValueToString(o.item_name) == "") return "Tên hàng hóa không được để trống";
                        if (vString._getValueToString(o.item_name).Length > 500) return "Tên hàng hóa '" + vString._getValueToString(o.item_name) + "' ký tự vượt quá cho phép";
                    }
                }
                else return "Hàng hóa, sản phẩm không được để trống";
            }
            // Attachments are optional, but each one that is present needs both a name and base64
            // content.
            if (item.files != null && item.files.Count > 0)
            {
                foreach (InvoiceCrmModel.files o in item.files)
                {
                    if (vString._getValueToString(o.name) == "")
                    {
                        return "Tên tệp đính kèm không được để trống";
                    }
                    if (vString._getValueToString(o.base64_content) == "")
                    {
                        return "Nội dung base64 không được để trống";
                    }
                }
            }
            // An empty string means every rule passed.
            return "";
        }

        /// <summary>
        /// Returns true when the payload is built and either sending is deferred or _sendInvoice
        /// succeeds. Failures are reported through _dataOutError. The JSON payload is written to
        /// data once it is built, before any sending happens. Only the first element of _lstHoaDon
        /// supplies the header values.
        /// </summary>
        public static bool _createDataSendInvoice(objSettings _oSettings, List<InvoiceModel> _lstHoaDon, InvoiceModel _objHDGoc, List<GoodsRelateInvoiceModel> _lstSanPham
            , UnitModel _objUnitModel, FormTypeModel _oFormTypeModel, List<objGennerateSelectBox> _lstMaLoi, string _noiDungFile, ref dataOutError _dataOutError
            , ref dataOutSuccess _dataOutSuccess, X509Certificate2 cert, ref string data, List<AttachFileModel> _lstAttachFile, string _jsonDataInvoice, bool _isSignAfter)
        {
            // Declared outside the try so the temporary-file block can assign it.
            string path = "";
            try
            {
                string xmlns = "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1";
                // A null original invoice is replaced with an empty model, so reading
                // C_CERTIFIED_ID and FK_INVOICE_ID later yields blanks instead of throwing.
                if (_objHDGoc == null) _objHDGoc = new InvoiceModel();

                // Cached culture data is cleared before the culture is read. Its Name then decides
                // which number converter is used for every amount below, with "vi-VN" taking one
                // path and all other cultures the other.
                Thread.CurrentThread.CurrentCulture.ClearCachedData();
                var currentCulture = Thread.CurrentThread.CurrentCulture;

                // An empty list leaves a blank model here, but the form "A" branch below still
                // indexes _lstHoaDon[0] directly.
                var _objHoaDon = new InvoiceModel();
                if (_lstHoaDon.Count > 0)
                    _objHoaDon = _lstHoaDon[0];

                // The signing date falls back to the current time from vDateTime when the invoice
                // has no date. This value is used only for signing and the signing-service
                // request, while buy_date and issued_date still read the raw C_INVOICE_DATE.
                var C_INVOICE_DATE = _objHoaDon.C_INVOICE_DATE;
                if (!C_INVOICE_DATE.HasValue) C_INVOICE_DATE = vDateTime._getDateTime(_oSettings);

                // Each amount kind gets its own format from the same decimal structure and money
                // type. The variable names do not all match the keys passed, so when changing a
                // field, go by the key, not the variable name.
                var _soLuongFormat = Publib._formatTypeMoney(vString._getValueToString(_objHoaDon.C_STRUCTURE_DECIMAL), "SO_LUONG", _oSettings, _objHoaDon.C_MONEY_TYPE);
                var _donGiaFormat = Publib._formatTypeMoney(vString._getValueToString(_objHoaDon.C_STRUCTURE_DECIMAL), "DON_GIA", _oSettings, _objHoaDon.C_MONEY_TYPE);
                var _thanhTienFormat = Publib._formatTypeMoney(vString._getValueToString(_objHoaDon.C_STRUCTURE_DECIMAL), "THANH_TIEN", _oSettings, _objHoaDon.C_MONEY_TYPE);
                var _tienThueFormat = Publib._formatTypeMoney(vString._getValueToString(_objHoaDon.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _oSettings, _objHoaDon.C_MONEY_TYPE);
                var _tienCKFormat = Publib._formatTypeMoney(vString._getValueToString(_objHoaDon.C_STRUCTURE_DECIMAL), "TIEN_THUE", _oSettings, _objHoaDon.C_MONEY_TYPE);
                var _tongTienFormat = Publib._formatTypeMoney(vString._getValueToString(_objHoaDon.C_STRUCTURE_DECIMAL), "TONG_TIEN", _oSettings, _objHoaDon.C_MONEY_TYPE);
                var _tyGiaFormat = Publib._formatTypeMoney(vString._getValueToString(_objHoaDon.C_STRUCTURE_DECIMAL), "TY_GIA", _oSettings, _objHoaDon.C_MONEY_TYPE);

                // For form "A", the first invoice's number form and symbol are replaced with fixed
                // values before the XML is built, so the XML carries these values whatever was
                // stored.
                if (_oFormTypeModel.C_INVOICE_FORM == "A")
                {
                    _lstHoaDon[0].C_NUMBER_FORM = "01GTKT0/003";
                    _lstHoaDon[0].C_SYMBOL = "AA/17E";
                }

                // A missing type name is looked up from the template category by invoice type
                // code. If no code matches, it stays an empty string, which is later sent as
                // invoice_name.
                if (vString._getValueToString(_oFormTypeModel.InvoiceTypeName) == "")
                {
                    var _objCategory = vSelectBox._loadMauHDTemplace(_oSettings);
                    var _objMauHoaDon = _objCategory.FirstOrDefault(p => vString._getValueToString(p.C_CODE) == vString._getValueToString(_oFormTypeModel.C_INVOICE_TYPE));
                    _oFormTypeModel.InvoiceTypeName = _objMauHoaDon != null ? _objMauHoaDon.C_NAME : "";
                }

                // The XML is built only after the form "A" and type-name changes above, so it
                // includes them.
                var _xmlDocInvoice = InvoiceModel._createInvoiceXml(_oSettings, _lstHoaDon, _objHDGoc, _lstSanPham, _objUnitModel, _oFormTypeModel);

                //Ký hóa đơn
                string _dataXml = Security._base64Encode(_xmlDocInvoice.InnerXml);
                // Signing is skipped when either the system setting or the argument defers it;
                // _dataXml then stays the base64 of the unsigned XML. Otherwise the sources are
                // tried in order: certificate, remote signing, HsmMini, and finally the signing
                // service. Every path leaves _dataXml in base64 form.
                if (!_oSettings._oSystemPara.IsSignAfter && !_isSignAfter)
                {
                            if (cert != null)
                            {
                                // The enveloped signature is placed on the invoice node chosen by
                                // the XPath and is stamped with the signing date worked out above.
                                var _xmlSign = Xml.Sign_Enveloped_HD(_oSettings._oConnectionType, C_INVOICE_DATE, _xmlDocInvoice, cert, "//inv:transaction/inv:invoices/inv:invoice");
                                _dataXml = _xmlSign.InnerXml;
                                _dataXml = Security._base64Encode(_xmlSign.InnerXml);
                            }
                            else
                            {
                                try
                                {
                                    // The remote signer receives the base64 of the unsigned XML
                                    // and returns a document, which is re-encoded to base64.
                                    if (_oSettings._oSystemPara.IsRemoteSigning)
                                    {
                                        var _xmlSign = vRemoteSigning._signXml(_oSettings, Security._base64Encode(_xmlDocInvoice.InnerXml));
                                        _dataXml = Security._base64Encode(_xmlSign.InnerXml);
                                    }
                                    else if (_oSettings._oSystemPara.IsHSM && _oSettings._oSystemPara.HsmType == "HSMMini")
                                    {
                                        // The HsmMini result is used directly as _dataXml and may
                                        // also fill _dataOutError through the ref parameter.
                                        _dataXml = Xml.Sign_By_HsmMini(_oSettings, _xmlDocInvoice, _oFormTypeModel, _objHoaDon, ref _dataOutError);
                                    }    
                                    else
                                    {
                            // Creates an empty HSM settings object when none exists, so the slot
                            // and password reads below get empty strings instead of failing on
                            // null.
                            if (_oSettings._oSystemPara._objHsmUtimaco == null) _oSettings._oSystemPara._objHsmUtimaco = new objHsmUtimaco();

                                        // The request carries the base64 XML, the XPath of the
                                        // node to sign, the namespace, the sign date with
                                        // milliseconds, the HSM flag and slot, the password, and
                                        // the unit's tax code.
                                        var _objDataSigInput = JsonConvert.SerializeObject(new
                                        {
                                            content_file = _dataXml,
                                            extension_file = "xml",
                                            single_node_tag = "//inv:transaction/inv:invoices/inv:invoice",
                                            name_space = xmlns,
                                            app_code = "HD",
                                            sign_date = C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                            is_sign_hsm = _oSettings._oSystemPara.IsHSM,
                                            slot_id = vString._getValueToString(_oSettings._oSystemPara._objHsmUtimaco.SlotIdHSM),
                                            pass = vString._getValueToString(_oSettings._oSystemPara._objHsmUtimaco.PassHSM),
                                            mst = vString._getValueToString(_objUnitModel.C_TAX_CODE)
                                        });
                                        // The settings and their server config are cloned before
                                        // the URL and credentials are replaced. This way the
                                        // signing request uses the signing endpoint and API
                                        // credentials, while _oSettings keeps the invoice server
                                        // values that _sendInvoice uses later.
                                        var _oSettingSig = ((objSettings)_oSettings.Clone());
                                        _oSettingSig._oServerConfigHoaDon = (objServerConfig)_oSettings._oServerConfigHoaDon.Clone();
                                        _oSettingSig._oServerConfigHoaDon.Url = _oSettings._oSystemPara.AddressPortE;
                                        _oSettingSig._oServerConfigHoaDon.UserName = IXVILIA.LIB.Admin.Config.UserNameAuthorizationApi;
                                        _oSettingSig._oServerConfigHoaDon.Pass = IXVILIA.LIB.Admin.Config.PassAuthorizationApi;
                            // The response is parsed as dataOut. Only status "success" is
                            // accepted, and then message holds the signed base64 XML. Any other
                            // status returns false with code LOI_KY_FILE and the service's
                            // message.
                            var _dataResultSign = vAPI._putData(_oSettingSig, "POST", "sign", _objDataSigInput, false);

                                        dataOut _dataResultSignObj = JsonConvert.DeserializeObject<dataOut>(_dataResultSign);
                                        if (_dataResultSignObj.status == "success")
                                        {
                                            _dataXml = _dataResultSignObj.message;
                                        }
                                        else
                                        {
                                            _dataOutError.code = "LOI_KY_FILE";
                                            _dataOutError.message = _dataResultSignObj.message;
                                            return false;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any exception from the remote, HsmMini or service branches
                                    // ends the method with the full exception text. The code is
                                    // not set here, unlike the outer catch.
                                    _dataOutError.message = ex.ToString();
                                    return false;
                                }
                            }
                        }

                //Kiểm tra xml theo schema
                Xml _objXml = new Xml();
                // Schema checking is skipped when signing is deferred by argument. The schema is
                // looked up in PathFileXml, or in the default list path when that is empty. If the
                // file does not exist, the check is silently skipped, and an invalid result
                // returns PM_VALID_XML with the validator's message.
                string urlSchema = "";
                if (!_isSignAfter)
                {
                    urlSchema = vString._getValueToString(_oSettings.PathFileXml) == "" ? Publib.PathXMLDataList + "hoadon.xsd" : vString._getValueToString(_oSettings.PathFileXml) + "hoadon.xsd";
                    if (File.Exists(urlSchema))
                    {
                        if (!_objXml.IsValidXml(_dataXml, urlSchema, xmlns))
                        {
                            _dataOutError.code = "PM_VALID_XML";
                            _dataOutError.message = _objXml._messageValidXml;
                            return false;
                        }
                    }
                }

                //Lưu file xml hóa đơn tạm
                try
                {
                    // Form "E" invoices and all other forms are logged to different folders under
                    // PathFileTempt. The file name carries a timestamp to the second, so two saves
                    // within the same second use the same name. Any failure is swallowed, so a
                    // save error never stops the submission.
                    if (_oFormTypeModel.C_INVOICE_FORM == "E")
                        path = Files._getPathTemptLogs(_objHoaDon.C_INVOICE_DATE, "nhanHoaDon",_oSettings.PathFileTempt);
                    else
                        path = Files._getPathTemptLogs(_objHoaDon.C_INVOICE_DATE, "nhanHoaDonXacThuc", _oSettings.PathFileTempt);

                    string _pathTemp = path + "\\fileXML_" + DateTime.Now.ToString("ddMMyyyy HHmmss") + ".xml";
                    _xmlDocInvoice.Save(_pathTemp);
                }
                catch
                {

                }

                // Buyer details come from the invoice header. Postal code, district, city and
                // country are fixed literals, whatever the invoice says.
                var _objBuyer = new buyer();
                _objBuyer.display_name = vString._getValueToString(_objHoaDon.C_CONTACT_NAME);
                _objBuyer.tax_code = vString._getValueToString(_objHoaDon.C_TAX_CODE);
                _objBuyer.customer_code = vString._getValueToString(_objHoaDon.C_CUSTOMER_CODE);
                _objBuyer.email = vString._getValueToString(_objHoaDon.C_CONTACT_EMAIL);
                _objBuyer.legal_name = vString._getValueToString(_objHoaDon.C_CUSTOMER_NAME);
                _objBuyer.address_line = vString._getValueToString(_objHoaDon.C_CONTACT_ADRESS);
                _objBuyer.postal_code = "04";
                _objBuyer.district_name = "Cầu giấy";
                _objBuyer.city_name = "Hà Nội";
                _objBuyer.country_code = "VN";
                _objBuyer.phone_number = vString._getValueToString(_objHoaDon.C_CONTACT_MOBILE);
                _objBuyer.fax_number = "";
                _objBuyer.bank_name = vString._getValueToString(_objHoaDon.C_BANK_NUMBER);
                _objBuyer.bank_account = vString._getValueToString(_objHoaDon.C_ACCOUNT_NUMBER);
                //invoice
                var _objInvoice = new invoice();
                // id hóa đơn trong hệ thống.
                if ((_objHoaDon.C_STATUS == "GIU_SO" || _objHoaDon.C_STATUS == "CHO_KY" || (_objHoaDon.C_STATUS == "DA_XUAT" && vString._getValueToString(_objHoaDon.C_EXPORT_FORM) == "XUAT_VA_KY")) && _objHoaDon.adjustment_type != "7")
                {
                    // The system invoice id is sent only for statuses GIU_SO and CHO_KY, or for
                    // DA_XUAT exported as XUAT_VA_KY, and never for adjustment type "7". In all
                    // other cases id is left unset.
                    _objInvoice.id = _objHoaDon.FK_INVOICE_ID;
                }
                _objInvoice.invoice_form = _oFormTypeModel.C_INVOICE_FORM;

                if (_objHoaDon.C_INVOICE_DATE != null)
                {
                    // buy_date and issued_date use the same format with milliseconds. A missing
                    // date leaves buy_date unset but sets issued_date to an empty string.
                    _objInvoice.buy_date = ((DateTime)_objHoaDon.C_INVOICE_DATE).ToString("yyyy-MM-dd HH:mm:ss.fff");
                }

                _objInvoice.transfer_status = "";
                // The stored number is converted to an integer before _replaceSoHoaDon turns it
                // into the text that is sent.
                _objInvoice.invoice_number = _replaceSoHoaDon(NumberUtils._attemptConvertInt(_objHoaDon.C_INVOICE_NUMBER));
                _objInvoice.invoice_type = vString._getValueToString(_oFormTypeModel.C_INVOICE_TYPE);
                _objInvoice.template_code = vString._getValueToString(_oFormTypeModel.C_NUMBER_FORM);
                _objInvoice.invoice_series = vString._getValueToString(_oFormTypeModel.C_SYMBOL);
                _objInvoice.invoice_name = vString._getValueToString(_oFormTypeModel.InvoiceTypeName);

                if (_objHoaDon.C_INVOICE_DATE.HasValue)
                    _objInvoice.issued_date = _objHoaDon.C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff");
                else _objInvoice.issued_date = "";
                _objInvoice.signed_date = "";
                _objInvoice.submitted_date = "";
                _objInvoice.contract_number = "";
                _objInvoice.contract_date = "";

                _objInvoice.currency_code = vString._getValueToString(_objHoaDon.C_MONEY_TYPE);
                // When IsMoneyCurrency is on, the currency is always sent as VND, even if
                // C_MONEY_TYPE names another currency.
                if (_oSettings._oSystemPara.IsMoneyCurrency) _objInvoice.currency_code = "VND";

                // A rate stored as "0" is sent as "1". Any other rate is formatted with the rate
                // format and has its commas stripped, so a converter output of "23,500" would be
                // sent as "23500".
                if (vString._getValueToString(_objHoaDon.C_EXCHANG_RATE) == "0")
                    _objInvoice.exchange_rate = "1";
                else
                {
                    if (currentCulture.Name == "vi-VN")
                        _objInvoice.exchange_rate = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_objHoaDon.C_EXCHANG_RATE), _tyGiaFormat).Replace(",", "");
                    else
                        _objInvoice.exchange_rate = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_objHoaDon.C_EXCHANG_RATE), _tyGiaFormat).Replace(",", "");
                }

                _objInvoice.invoice_note = vString._getValueToString(_objHoaDon.C_NOTE_ON_INVOICE);
                _objInvoice.adjustment_type = vString._getValueToString(_objHoaDon.adjustment_type);
                // An invoice waiting for signature (CHO_KY), when signing is deferred by argument,
                // is sent with adjustment type "99" instead of its stored type.
                if (vString._getValueToString(_objHoaDon.C_STATUS) == "CHO_KY" & _isSignAfter)
                    _objInvoice.adjustment_type = "99";
                _objInvoice.adjustment_form = vString._getValueToString(_objHoaDon.C_ADJUSTED_FORM);
                // Both original-invoice references come from _objHDGoc and are blank when no
                // original was passed in.
                _objInvoice.original_invoice_id = vString._getValueToString(_objHDGoc.C_CERTIFIED_ID);
                _objInvoice.original_id = vString._getValueToString(_objHDGoc.FK_INVOICE_ID);//id hóa đơn gốc
                _objInvoice.additional_reference_desc = "";
                _objInvoice.additional_reference_date = "";
                _objInvoice.payment_method_name = "";
                _objInvoice.payment_note = "";

                // payment_amount and total_amount_with_VAT are both built from C_TOTAL_PAYMENT
                // with the total format, so they always carry the same text.
                if (currentCulture.Name == "vi-VN")
                    _objInvoice.payment_amount = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL_PAYMENT), _tongTienFormat).Replace(",", "");
                else
                    _objInvoice.payment_amount = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL_PAYMENT), _tongTienFormat).Replace(",", "");

                if (_objHoaDon.C_PAYMENT_TERM != null)
                {
                    // The due date uses day/month/year without time, unlike the other dates in the
                    // payload.
                    _objInvoice.payment_due_date = ((DateTime)_objHoaDon.C_PAYMENT_TERM).ToString("dd/MM/yyyy");
                }
                else _objInvoice.payment_due_date = "";

                _objInvoice.payment_term = "";
                _objInvoice.bank_name = vString._getValueToString(_objHoaDon.C_BANK_NUMBER);
                _objInvoice.bank_account_name = vString._getValueToString(_objHoaDon.C_ACCOUNT_NUMBER);


                if (currentCulture.Name == "vi-VN")
                    _objInvoice.total_amount_without_VAT = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL), _tongTienFormat).Replace(",", "");
                else
                    _objInvoice.total_amount_without_VAT = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL), _tongTienFormat).Replace(",", "");

                // When no overall VAT is stored but any per-rate VAT is, the overall VAT is the
                // sum of the 5, 8 and 10 percent amounts, each rounded first. The result is
                // written back to _objHoaDon, so the caller's list element changes too.
                if (_objHoaDon.C_TOTAL_VAT == null && (_objHoaDon.C_TOTAL_VAT5 != null || _objHoaDon.C_TOTAL_VAT8 != null || _objHoaDon.C_TOTAL_VAT10 != null))
                    _objHoaDon.C_TOTAL_VAT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL_VAT5), _tienCKFormat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL_VAT8), _tienCKFormat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL_VAT10), _tienCKFormat);

                if (currentCulture.Name == "vi-VN")
                    _objInvoice.total_VAT_amount = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL_VAT), _tienCKFormat).Replace(",", "");
                else
                    _objInvoice.total_VAT_amount = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL_VAT), _tienCKFormat).Replace(",", "");

                if (currentCulture.Name == "vi-VN")
                    _objInvoice.total_amount_with_VAT = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL_PAYMENT), _tongTienFormat).Replace(",", "");
                else
                    _objInvoice.total_amount_with_VAT = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL_PAYMENT), _tongTienFormat).Replace(",", "");
                // The foreign-currency total is built only for non-VND invoices; VND invoices send
                // "0". Each nullable amount is converted on its own before they are added, so a
                // null one counts as zero.
                if (_objHoaDon.C_MONEY_TYPE != "VND")
                {
                    if (currentCulture.Name == "vi-VN")
                        _objInvoice.total_amount_with_VAT_frn = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL_FOREIGN_CURRENCY) + NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL_VAT), _tienCKFormat).Replace(",", "");
                    else
                        _objInvoice.total_amount_with_VAT_frn = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL_FOREIGN_CURRENCY) + NumberUtils._attemptConvertDecimal(_objHoaDon.C_TOTAL_VAT), _tienCKFormat).Replace(",", "");
                }
                else _objInvoice.total_amount_with_VAT_frn = "0";

                _objInvoice.total_amount_with_VAT_in_words = _objHoaDon.C_TOTAL_PAYMENT_WORD;
                _objInvoice.stock_receive_object = "";
                _objInvoice.stock_receive_tax_code = vString._getValueToString(_objHoaDon.C_TAX_CODE);
                _objInvoice.stock_export_title = vString._getValueToString(_objHoaDon.C_DELIVERY_ORDER_CONTENT);
                _objInvoice.stock_transporter = vString._getValueToString(_objHoaDon.C_DELIVERY_BY);
                _objInvoice.stock_export_contract = vString._getValueToString(_objHoaDon.C_TRANSPORTATION_CONTRACT);
                _objInvoice.stock_export_instrument = vString._getValueToString(_objHoaDon.C_TRANSPORTATION_METHOD);
                _objInvoice.stock_export_store = vString._getValueToString(_objHoaDon.C_FROM_WAREHOUSE_NAME);
                _objInvoice.stock_import_store = vString._getValueToString(_objHoaDon.C_TO_WAREHOUSE_NAME);
                // Immediate email is requested only for units outside the prime group, and only
                // when IsAlwaysSendEmailAfterExport is on; a null system parameter object gives 0.
                if(!UnitModel._checkIsPrimeGroup(_objUnitModel.C_TAX_CODE))
                    _objInvoice.send_mail_now = _oSettings._oSystemPara != null ? (_oSettings._oSystemPara.IsAlwaysSendEmailAfterExport ? 1 : 0) : 0;
                else
                    _objInvoice.send_mail_now = 0;
                _objInvoice.invoice_release_id = vString._getValueToString(_objHoaDon.FK_FORM_RELEASE);

                _objInvoice.invoice_code = vString._getValueToString(_objHoaDon.C_VERIFY_INVOICE_CODE);

                _objInvoice.buyer_singnature_position = vString._getValueToString(_oFormTypeModel.C_BUYER_SIGN_POSITION);

                //json_invoice
                _objInvoice.json_invoice = _jsonDataInvoice;

                _objInvoice.crm = vString._getValueToString(_objHoaDon.C_INVOICE_SOURCE_CRM);
                // json_data is built from the header and the goods lines by _getJsonData.
                _objInvoice.json_data = _getJsonData(_objHoaDon, _lstSanPham);

                // The XML that is sent, whether signed or not, is stored on the header model, so
                // the caller can read it after this method returns.
                _objHoaDon.C_XML_DATA = _dataXml;

                // files
                List<files> _lstFile = new List<files>();
                // The XML is always the first file, with code HD01. A PDF (HD02) and extra
                // attachments (HD03) are added only for form "E" with non-empty PDF content, so
                // attachments for other forms, or with no PDF, are dropped.
                files oFiles = new files();
                oFiles.name = "hoadon.xml";
                oFiles.extension = "xml";
                oFiles.code = "HD01";
                oFiles.base64_content = _dataXml;
                _lstFile.Add(oFiles);

                if (_oFormTypeModel.C_INVOICE_FORM == "E" && vString._getValueToString(_noiDungFile) != "")
                {
                    oFiles = new files();
                    oFiles.name = "hoadon.pdf";
                    oFiles.extension = "pdf";
                    oFiles.code = "HD02";
                    oFiles.base64_content = _noiDungFile;
                    _lstFile.Add(oFiles);

                    if (_lstAttachFile != null && _lstAttachFile.Count > 0)
                    {
                        foreach (AttachFileModel _itemFile in _lstAttachFile)
                        {
                            oFiles = new files();
                            oFiles.name = _itemFile.FileName;
                            oFiles.extension = _itemFile.ExtensionFile;
                            oFiles.code = "HD03";
                            oFiles.base64_content = _itemFile.C_FILE_CONTENT;
                            _lstFile.Add(oFiles);
                        }
                    }
                }

                // The property names buyer, invoice and files form the top level of the submitted
                // JSON.
                var _objhdSend = JsonConvert.SerializeObject(new
                {
                    buyer = _objBuyer,
                    invoice = _objInvoice,
                    files = _lstFile
                });

                // data is set before any sending, so the caller holds the payload even when
                // sending is deferred or fails. With IsSynchronousInvoiceAfter on, the method
                // returns true without sending.
                data = _objhdSend;
                //Dùng để tạm thực hiện đồng bộ hóa đơn.
                if (_oSettings._oSystemPara.IsSynchronousInvoiceAfter) return true;
                // From here the result depends entirely on _sendInvoice, which receives the same
                // payload and error objects.
                return _sendInvoice(_oSettings, _oFormTypeModel, _objhdSend, _lstMaLoi, ref _dataOutError, ref _dataOutSuccess, null, _objHoaDon);
            }
            catch (Exception ex)
            {
                // Any unexpected exception sets code LOI_PM with the short message and keeps the
                // full exception text as the only entry in data. Execution then falls through to
                // the final false.
                _dataOutError.code = "LOI_PM";
                _dataOutError.message = ex.Message;
                _dataOutError.data = new List<string>();
                _dataOutError.data.Add(ex.ToString());
            }
            return false;
        }

    }
}
