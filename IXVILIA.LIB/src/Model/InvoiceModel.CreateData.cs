/*
 * Builds the JSON request body for an electronic-invoice service from one saved invoice, and
 * returns an empty string with an error code if any step throws. The first element of the invoice
 * list supplies the header, and the form-type model supplies the template, series and type name.
 * Amounts are rounded to per-field decimal counts, formatted by one of two converters chosen by
 * the current culture, and stripped of commas. Buyer, invoice and file parts are filled in turn
 * and then serialized together as one object.
 */
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using static IXVILIA.LIB.Library.vAPI.InputData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Model {
  public partial class InvoiceModel: mysql_t_ihd_invoice, ICloneable {
    /// <summary>
    /// Returns the serialized request, or "" after filling _dataOutError when anything fails. The
    /// first element of _lstHoaDon is changed in place (C_XML_DATA, and also form and symbol for
    /// form "A"), so callers see those changes after the call.
    /// </summary>
    public static string _createDataInvoice(objSettings _oSettings,
                                                        List < InvoiceModel > _lstHoaDon, InvoiceModel _objHDGoc,
                                                        List < GoodsRelateInvoiceModel > _lstSanPham, UnitModel _objUnitModel, FormTypeModel _oFormTypeModel, List < IXVILIA.LIB.Category.objGennerateSelectBox > _lstMaLoi,
                                                        string _noiDungFile, ref IXVILIA.LIB.Library.vAPI.OutputData.dataOutError _dataOutError, ref IXVILIA.LIB.Library.vAPI.OutputData.dataOutSuccess _dataOutSuccess,
                                                        List < AttachFileModel > _lstAttachFile, string _jsonDataInvoice, string _xmlData) {
      try {
        // A missing original invoice becomes an empty model, so the original_invoice_id and
        // original_id reads further down get empty values instead of throwing.
        if (_objHDGoc == null) _objHDGoc = new InvoiceModel();
        // Cached culture data is cleared before the culture is read, so every later culture.Name
        // check chooses the formatter from fresh settings.
        System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        InvoiceModel _oDataHeader = new InvoiceModel();
        // With an empty list the header stays a blank InvoiceModel. With a non-empty list it is
        // the same object as _lstHoaDon[0], so writes to either one show in both.
        if (_lstHoaDon.Count > 0) {
          _oDataHeader = _lstHoaDon[0];
        }
        // The fallback date only feeds issued_date, and issued_date is only set when
        // C_INVOICE_DATE has a value.
        DateTime? _dNgayHoaDon = _oDataHeader.C_INVOICE_DATE;
        if (!_dNgayHoaDon.HasValue) _dNgayHoaDon = Library.vDateTime._getDateTime(_oSettings, false);
        // Each amount kind gets its own decimal count, looked up from C_STRUCTURE_DECIMAL, a field
        // key, the settings and the currency. Several of these counts are used below when rounding
        // and formatting.
        int _iDecimalQuantity = IXVILIA.LIB.Library.Publib._formatTypeMoney(IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_STRUCTURE_DECIMAL), "SO_LUONG", _oSettings, _oDataHeader.C_MONEY_TYPE);
        int _iDecimalUnitPrice = Library.Publib._formatTypeMoney(IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_STRUCTURE_DECIMAL), "DON_GIA", _oSettings, _oDataHeader.C_MONEY_TYPE);
        int _iDecimalIntoMoney = Library.Publib._formatTypeMoney(IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_STRUCTURE_DECIMAL), "THANH_TIEN", _oSettings, _oDataHeader.C_MONEY_TYPE);
        int _iDecimalDiscountAmount = Library.Publib._formatTypeMoney(IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _oSettings, _oDataHeader.C_MONEY_TYPE);
        int _iDecimalVat = Library.Publib._formatTypeMoney(IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_STRUCTURE_DECIMAL), "TIEN_THUE", _oSettings, _oDataHeader.C_MONEY_TYPE);
        int _iDecimalMoney = Library.Publib._formatTypeMoney(IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_STRUCTURE_DECIMAL), "TONG_TIEN", _oSettings, _oDataHeader.C_MONEY_TYPE);
        int _iDecimalExchangRate = Library.Publib._formatTypeMoney(IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_STRUCTURE_DECIMAL), "TY_GIA", _oSettings, _oDataHeader.C_MONEY_TYPE);
        // Form "A" invoices get a fixed number form and symbol on the header object. template_code
        // and invoice_series are still read from _oFormTypeModel.
        if (_oFormTypeModel.C_INVOICE_FORM == "A") {
          _oDataHeader.C_NUMBER_FORM = "01GTKT0/003";
          _oDataHeader.C_SYMBOL = "AA/17E";
        }
        // A blank type name is filled by matching C_INVOICE_TYPE against the template select-box
        // codes. If nothing matches, it stays "".
        if (Library.vString._getValueToString(_oFormTypeModel.InvoiceTypeName) == "") {
          var _objLoaiHoaDon = Library.vSelectBox._loadMauHDTemplace(_oSettings).Where(p => Library.vString._getValueToString(p.C_CODE) == vString._getValueToString(_oFormTypeModel.C_INVOICE_TYPE)).FirstOrDefault();
          _oFormTypeModel.InvoiceTypeName = _objLoaiHoaDon != null ? _objLoaiHoaDon.C_NAME : "";
        }
        // Most buyer fields are copied from the header contact and customer data through
        // _getValueToString. Postal code, district, city and country are always the fixed values
        // below.
        var _objBuyer = new IXVILIA.LIB.Library.vAPI.InputData.buyer();
        _objBuyer.display_name = IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_CONTACT_NAME);
        _objBuyer.tax_code = IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_TAX_CODE);
        _objBuyer.customer_code = IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_CUSTOMER_CODE);
        _objBuyer.email = IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_CONTACT_EMAIL);
        _objBuyer.legal_name = IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_CUSTOMER_NAME);
        _objBuyer.address_line = IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_CONTACT_ADRESS);
        _objBuyer.postal_code = "04";
        _objBuyer.district_name = "Cầu giấy";
        _objBuyer.city_name = "Hà Nội";
        _objBuyer.country_code = "VN";
        _objBuyer.phone_number = IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_CONTACT_MOBILE);
        _objBuyer.fax_number = "";
        _objBuyer.bank_name = IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_BANK_NUMBER);
        _objBuyer.bank_account = IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_ACCOUNT_NUMBER);
        var _objInvoice = new IXVILIA.LIB.Library.vAPI.InputData.invoice();
        // The existing id is sent only for the statuses GIU_SO and CHO_KY, or for DA_XUAT with
        // export form XUAT_VA_KY, and never when adjustment_type is "7". In every other case id is
        // left unset.
        if ((_oDataHeader.C_STATUS == "GIU_SO" || _oDataHeader.C_STATUS == "CHO_KY" || (_oDataHeader.C_STATUS == "DA_XUAT" && vString._getValueToString(_oDataHeader.C_EXPORT_FORM) == "XUAT_VA_KY")) && _oDataHeader.adjustment_type != "7") _objInvoice.id = _oDataHeader.FK_INVOICE_ID;
        _objInvoice.invoice_form = _oFormTypeModel.C_INVOICE_FORM;

        // Dates sent to the service use the format "yyyy-MM-dd HH:mm:ss.fff". A null invoice date
        // leaves buy_date unset and issued_date as "".
        if (_oDataHeader.C_INVOICE_DATE.HasValue) _objInvoice.buy_date = _oDataHeader.C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff");
        _objInvoice.transfer_status = "";
        // The stored invoice number is converted to an int and then to a decimal before
        // _replaceSoHoaDon builds the string that is sent.
        _objInvoice.invoice_number = _replaceSoHoaDon(new decimal?((decimal)NumberUtils._attemptConvertInt(_oDataHeader.C_INVOICE_NUMBER)));
        _objInvoice.invoice_type = IXVILIA.LIB.Library.vString._getValueToString(_oFormTypeModel.C_INVOICE_TYPE);
        _objInvoice.template_code = IXVILIA.LIB.Library.vString._getValueToString(_oFormTypeModel.C_NUMBER_FORM);
        _objInvoice.invoice_series = IXVILIA.LIB.Library.vString._getValueToString(_oFormTypeModel.C_SYMBOL);
        _objInvoice.invoice_name = IXVILIA.LIB.Library.vString._getValueToString(_oFormTypeModel.InvoiceTypeName);
        if (_oDataHeader.C_INVOICE_DATE.HasValue) _objInvoice.issued_date = _dNgayHoaDon.Value.ToString("yyyy-MM-dd HH:mm:ss.fff");
        else _objInvoice.issued_date = "";
        _objInvoice.signed_date = "";
        _objInvoice.submitted_date = "";
        _objInvoice.contract_number = "";
        _objInvoice.contract_date = "";
        _objInvoice.currency_code = vString._getValueToString(_oDataHeader.C_MONEY_TYPE);
        // When IsMoneyCurrency is on, the code sent is always "VND", whatever C_MONEY_TYPE holds.
        if (_oSettings._oSystemPara != null && _oSettings._oSystemPara.IsMoneyCurrency) _objInvoice.currency_code = "VND";
        _objInvoice.order_code = vString._getValueToString(_oDataHeader.C_ORDER_CODE);
        // A rate whose string form is "0" is sent as "1". Any other rate is rounded to the TY_GIA
        // decimal count.
        if (IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_EXCHANG_RATE) == "0")
          _objInvoice.exchange_rate = "1";
        else {
          // The same pattern repeats for every amount below. vi-VN uses _convertDecimalToStringN
          // and every other culture uses _convertDecimalDisplayInvoice, and each result then has
          // its commas removed, so a formatted "12,500" is sent as "12500".
          if (culture.Name == "vi-VN")
            _objInvoice.exchange_rate = IXVILIA.LIB.Library.ConvertObject._convertDecimalToStringN("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_oDataHeader.C_EXCHANG_RATE), _iDecimalExchangRate).Replace(",", "");
          else
            _objInvoice.exchange_rate = IXVILIA.LIB.Library.ConvertObject._convertDecimalDisplayInvoice("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_oDataHeader.C_EXCHANG_RATE), _iDecimalExchangRate).Replace(",", "");
        }
        _objInvoice.invoice_note = vString._getValueToString(_oDataHeader.C_NOTE_ON_INVOICE);
        _objInvoice.adjustment_type = vString._getValueToString(_oDataHeader.adjustment_type);
        // The export form XUAT_CHO_KY overrides any stored adjustment type with "99".
        if (vString._getValueToString(_oDataHeader.C_EXPORT_FORM) == "XUAT_CHO_KY") _objInvoice.adjustment_type = "99";
        _objInvoice.adjustment_form = vString._getValueToString(_oDataHeader.C_ADJUSTED_FORM);
        // Both original-invoice references come from _objHDGoc, so they are empty when no original
        // invoice was passed.
        _objInvoice.original_invoice_id = vString._getValueToString(_objHDGoc.C_CERTIFIED_ID);
        _objInvoice.original_id = vString._getValueToString(_objHDGoc.FK_INVOICE_ID);
        _objInvoice.additional_reference_desc = "";
        _objInvoice.additional_reference_date = "";
        _objInvoice.payment_method_name = "";
        _objInvoice.payment_note = "";
        // payment_amount and total_amount_with_VAT are both built from C_TOTAL_PAYMENT with the
        // TONG_TIEN decimal count.
        if (culture.Name == "vi-VN")
          _objInvoice.payment_amount = IXVILIA.LIB.Library.ConvertObject._convertDecimalToStringN("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_oDataHeader.C_TOTAL_PAYMENT), _iDecimalMoney).Replace(",", "");
        else
          _objInvoice.payment_amount = IXVILIA.LIB.Library.ConvertObject._convertDecimalDisplayInvoice("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_oDataHeader.C_TOTAL_PAYMENT), _iDecimalMoney).Replace(",", "");
        // The due date uses "dd/MM/yyyy", unlike the other dates in this request.
        if (_oDataHeader.C_PAYMENT_TERM.HasValue) _objInvoice.payment_due_date = _oDataHeader.C_PAYMENT_TERM.Value.ToString("dd/MM/yyyy");
        else _objInvoice.payment_due_date = "";
        _objInvoice.payment_term = "";
        _objInvoice.bank_name = IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_BANK_NUMBER);
        _objInvoice.bank_account_name = IXVILIA.LIB.Library.vString._getValueToString(_oDataHeader.C_ACCOUNT_NUMBER);
        if (culture.Name == "vi-VN")
          _objInvoice.total_amount_without_VAT = IXVILIA.LIB.Library.ConvertObject._convertDecimalToStringN("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_oDataHeader.C_TOTAL), _iDecimalMoney).Replace(",", "");
        else
          _objInvoice.total_amount_without_VAT = IXVILIA.LIB.Library.ConvertObject._convertDecimalDisplayInvoice("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_oDataHeader.C_TOTAL), _iDecimalMoney).Replace(",", "");
        // The overall VAT is rebuilt only when it is null and at least one per-rate total exists.
        // Each part is rounded to the TIEN_THUE decimal count before the parts are added, so 500
        // at 5% plus 1000 at 10% gives 1500. A stored total of zero is not null, so it is kept as
        // is. This step must run before the two VAT-based fields below, because they read the
        // rebuilt value.
        if (_oDataHeader.C_TOTAL_VAT == null && (_oDataHeader.C_TOTAL_VAT5 != null || _oDataHeader.C_TOTAL_VAT8 != null || _oDataHeader.C_TOTAL_VAT10 != null)) _oDataHeader.C_TOTAL_VAT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_oDataHeader.C_TOTAL_VAT5), _iDecimalVat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_oDataHeader.C_TOTAL_VAT8), _iDecimalVat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_oDataHeader.C_TOTAL_VAT10), _iDecimalVat);

        if (culture.Name == "vi-VN")
          _objInvoice.total_VAT_amount = IXVILIA.LIB.Library.ConvertObject._convertDecimalToStringN("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_oDataHeader.C_TOTAL_VAT), _iDecimalVat).Replace(",", "");
        else
          _objInvoice.total_VAT_amount = IXVILIA.LIB.Library.ConvertObject._convertDecimalDisplayInvoice("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_oDataHeader.C_TOTAL_VAT), _iDecimalVat).Replace(",", "");

        if (culture.Name == "vi-VN")
          _objInvoice.total_amount_with_VAT = IXVILIA.LIB.Library.ConvertObject._convertDecimalToStringN("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_oDataHeader.C_TOTAL_PAYMENT), _iDecimalMoney).Replace(",", "");
        else
          _objInvoice.total_amount_with_VAT = IXVILIA.LIB.Library.ConvertObject._convertDecimalDisplayInvoice("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_oDataHeader.C_TOTAL_PAYMENT), _iDecimalMoney).Replace(",", "");
        // For any currency other than VND, the foreign total is C_TOTAL_FOREIGN_CURRENCY plus the
        // VAT total, formatted with the VAT decimal count. For VND the literal "0" is sent.
        if (_oDataHeader.C_MONEY_TYPE != "VND") {
          if (culture.Name == "vi-VN")
            _objInvoice.total_amount_with_VAT_frn = IXVILIA.LIB.Library.ConvertObject._convertDecimalToStringN("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_oDataHeader.C_TOTAL_FOREIGN_CURRENCY + (_oDataHeader.C_TOTAL_VAT ?? 0)), _iDecimalVat).Replace(",", "");
          else
            _objInvoice.total_amount_with_VAT_frn = IXVILIA.LIB.Library.ConvertObject._convertDecimalDisplayInvoice("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_oDataHeader.C_TOTAL_FOREIGN_CURRENCY + (_oDataHeader.C_TOTAL_VAT ?? 0)), _iDecimalVat).Replace(",", "");
        }
        else _objInvoice.total_amount_with_VAT_frn = "0";
        // The amount in words is sent exactly as stored, without passing through
        // _getValueToString.
        _objInvoice.total_amount_with_VAT_in_words = _oDataHeader.C_TOTAL_PAYMENT_WORD;
        _objInvoice.stock_receive_object = "";
        // The stock receiver's tax code repeats the buyer's tax code. The remaining stock fields
        // are copied from the delivery and warehouse fields of the header.
        _objInvoice.stock_receive_tax_code = vString._getValueToString(_oDataHeader.C_TAX_CODE);
        _objInvoice.stock_export_title = vString._getValueToString(_oDataHeader.C_DELIVERY_ORDER_CONTENT);
        _objInvoice.stock_transporter = vString._getValueToString(_oDataHeader.C_DELIVERY_BY);
        _objInvoice.stock_export_contract = vString._getValueToString(_oDataHeader.C_TRANSPORTATION_CONTRACT);
        _objInvoice.stock_export_instrument = vString._getValueToString(_oDataHeader.C_TRANSPORTATION_METHOD);
        _objInvoice.stock_export_store = vString._getValueToString(_oDataHeader.C_FROM_WAREHOUSE_NAME);
        _objInvoice.stock_import_store = vString._getValueToString(_oDataHeader.C_TO_WAREHOUSE_NAME);

        // An active email configuration always sends 0. Otherwise the value follows
        // IsAlwaysSendEmailAfterExport, and it is 0 when _oSystemPara is null.
        if (_oSettings._oConfigEmail != null && _oSettings._oConfigEmail.IsConigEmail) _objInvoice.send_mail_now = 0;
        else _objInvoice.send_mail_now = _oSettings._oSystemPara != null ? (_oSettings._oSystemPara.IsAlwaysSendEmailAfterExport ? 1 : 0) : 0;

        _objInvoice.invoice_release_id = vString._getValueToString(_oDataHeader.FK_FORM_RELEASE);
        _objInvoice.invoice_code = vString._getValueToString(_oDataHeader.C_VERIFY_INVOICE_CODE);
        _objInvoice.buyer_singnature_position = vString._getValueToString(_oFormTypeModel.C_BUYER_SIGN_POSITION);
        _objInvoice.json_invoice = _jsonDataInvoice;
        _objInvoice.crm = vString._getValueToString(_oDataHeader.C_INVOICE_SOURCE_CRM);
        // The line-item payload is built from the header and the product list by _getJsonData and
        // embedded as a field, next to the caller's own JSON string in json_invoice.
        _objInvoice.json_data = _getJsonData(_oDataHeader, _lstSanPham);
        // The XML is stored back onto the header object, which is the caller's first list element
        // whenever the list was non-empty.
        _oDataHeader.C_XML_DATA = _xmlData;
        var _lstFiles = new List<IXVILIA.LIB.Library.vAPI.InputData.files>();
        //XML
        var _objFile = new IXVILIA.LIB.Library.vAPI.InputData.files();
        // The XML entry is always added first, with code HD01, and its content is _xmlData exactly
        // as passed in.
        _objFile.name = "hoadon.xml";
        _objFile.extension = "xml";
        _objFile.code = "HD01";
        _objFile.base64_content = _xmlData;
        _lstFiles.Add(_objFile);
        //PDF
        if (_oFormTypeModel.C_INVOICE_FORM == "E" && IXVILIA.LIB.Library.vString._getValueToString(_noiDungFile) != "") {
          _objFile = new IXVILIA.LIB.Library.vAPI.InputData.files();
          _objFile.name = "hoadon.pdf";
          _objFile.extension = "pdf";
          _objFile.code = "HD02";
          _objFile.base64_content = _noiDungFile;
          _lstFiles.Add(_objFile);
          // Attachments sit inside the PDF branch, so they are sent only together with a PDF, each
          // with code HD03.
          if (_lstAttachFile != null && _lstAttachFile.Count > 0) {
            foreach (var item in _lstAttachFile) {
              _objFile = new IXVILIA.LIB.Library.vAPI.InputData.files();
              _objFile.name = item.FileName;
              _objFile.extension = item.ExtensionFile;
              _objFile.code = "HD03";
              _objFile.base64_content = item.C_FILE_CONTENT;
              _lstFiles.Add(_objFile);
            }
          }
        }
        // The anonymous object's property names, buyer, invoice and files, become the top-level
        // JSON keys.
        string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(new {
          buyer = _objBuyer,
          invoice = _objInvoice,
          files = _lstFiles
        });
        return jsonString;
      } catch(Exception ex) {
        // Any exception yields code LOI_PM with the exception message, and the full exception text
        // as the only data entry. Callers tell failure apart by the empty return value.
        _dataOutError.code = "LOI_PM";
        _dataOutError.message = ex.Message;
        _dataOutError.data = new List<string>();
        _dataOutError.data.Add(ex.ToString());
        return "";
      }
    }
  }
}
