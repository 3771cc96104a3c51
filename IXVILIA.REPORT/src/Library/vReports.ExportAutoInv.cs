using System.Collections.Generic;
using IXVILIA.LIB.Admin;
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Database;
using IXVILIA.LIB.Find;
using IXVILIA.LIB.Library;
using static IXVILIA.LIB.Library.vAPI.OutputData;
using IXVILIA.LIB.Model;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Xml;
using System.IO;
using DevExpress.XtraReports.UI;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;
using DevExpress.DataAccess;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using Newtonsoft.Json.Linq;

namespace IXVILIA.REPORT.Library
{
    /// <summary>
    /// Class Name	: vReports.
    ///	Description: Một số hàm chung trong thư viện
    /// </summary>
    public partial class vReports
    {
        #region Xuat hoa don tu dong

        /// <summary>
        /// Xuất hóa đơn tự động từ dữ liệu JSON
        /// </summary>
        /// <param name="_jsonIn">dữ liệu truyền vào</param>
        /// <returns></returns>
        public static string _exportAutoInv(
            objSettings _objSettings,
            vTransaction _vTransaction,
            string _jsonIn,string _apiDownloadFile)
        {
            // The JSON answer returned to the caller. Every branch below assigns it, and the
            // normal path leaves it set after the output log is written at the end.
            string _dataOut = "";
            // Whether the invoice counts as sent. It starts from the gateway result, can be set to
            // true by the retry paths below, and is set back to false when storing the hash file
            // or sync data fails; together with changeInvoice it decides success or error.
            bool _isSendInvoice = false;
            // Client-side current time from the settings. It becomes the invoice date for loaded
            // invoices, the audit log date and the response invoice_date, and it also names the
            // log files.
            DateTime _dateNow = vDateTime._getDateTimeClient(_objSettings);
            // Shared file-name prefix, so the _input.json and _output.json logs of one call, and
            // the convert PDF, share a timestamp.
            string fileTemptLogs = "";
            string pathFileTemptLogs = "";
            // Becomes ERROR-SYS when sending or PDF creation fails. That value forces a sync
            // record to be written and selects the error wording of the sync log.
            string _codeSyn = "";
            // Error JSON kept for the sync log's C_MESSAGE. It is filled only on failure paths and
            // stored only when _codeSyn is non-empty.
            string _messageExit = "";
            // Filled by reference during number allocation and used as the primary key of the sync
            // record. When it stays empty, a new GUID is used instead.
            string _fileHash = "";
            // Outer guard for the timestamp and log-path setup, which runs before the inner try
            // starts.
            try
            {
                // Error code list read from DM_MA_LOI.xml and handed to the send step.
                var _listDataError = new List<objGennerateSelectBox>();
                _dateNow = vDateTime._getDateTimeClient(_objSettings);
                // Format ddMMyyyy HHmmss: 5 March at 14:07:09 gives a prefix such as "05032024
                // 140709" with the current year, so two calls in the same second share a prefix.
                fileTemptLogs = _dateNow.ToString("ddMMyyyy HHmmss");
                // Folder for this call's logs, derived from the date, the "nhanHoaDon" key and
                // PathFileTempt.
                pathFileTemptLogs = Files._getPathTemptLogs(_dateNow, "nhanHoaDon", _objSettings.PathFileTempt);

                // The raw request is saved before any parsing, so even malformed JSON can be
                // inspected later.
                if (_objSettings.IsLogFileApi)
                {
                    try
                    {
                        // Write failures are ignored so that logging never blocks the export.
                        File.WriteAllText(pathFileTemptLogs + "\\" + fileTemptLogs + "_input.json", _jsonIn);
                    }
                    catch { }
                }
                // Any exception from here on becomes an error JSON holding the full exception
                // text. Early returns inside skip the output log at the end.
                try
                {
                    // Deserialises the whole request. Only data.item is read afterwards, and each
                    // item carries invoice fields and optional files.
                    InvoiceCrmModel _invoiceCrm = JsonConvert.DeserializeObject<InvoiceCrmModel>(_jsonIn);
                    XmlDocument _xmlDocument = new XmlDocument();
                    // With no resolver, external DTDs or entities referenced by the XML file are
                    // not fetched while it loads.
                    _xmlDocument.XmlResolver = null;

                    // Takes PathFileXml, or Publib.PathXMLDataList when that setting is empty, and
                    // appends the file name directly, so the folder value must already end in a
                    // separator.
                    _xmlDocument.Load((vString._getValueToString(_objSettings.PathFileXml) == "" ? Publib.PathXMLDataList : _objSettings.PathFileXml) + @"DM_MA_LOI.xml");
                    // Converts the XML's rows under the configured root into select-box objects
                    // that describe error codes.
                    _listDataError = Xml._createListObject<objGennerateSelectBox>(_xmlDocument.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);
                    // Filled by reference during sending with the data to keep for
                    // synchronisation. It is stored base64-encoded on the invoice and in the sync
                    // record, or written to a file.
                    var _dataSyn = "";
                    // A request with no data or an empty item list gets the invalid-input error at
                    // the bottom.
                    if (_invoiceCrm.data != null && _invoiceCrm.data.item.Count > 0)
                    {
                        // Exactly one item is accepted. Two or more items get an error without any
                        // item being processed, so the loop below runs a single time.
                        if (_invoiceCrm.data.item.Count == 1)
                        {
                            foreach (var item in _invoiceCrm.data.item)
                            {
                                // When true, the converted PDF is neither produced nor returned in
                                // content_file_convert.
                                var no_print_convert = NumberUtils._attemptConvertBool(item.invoice.no_print_convert);
                                // Stays null unless the request names a reserved invoice number
                                // that is found among the held invoices.
                                InvoiceModel _invoiceConvert = null;
                                // A positive invoice_number means the caller is filling a number
                                // already reserved, rather than asking for a new one.
                                if (NumberUtils._attemptConvertInt(item.invoice.invoice_number) > 0)
                                {
                                    FindInvoice _find = new FindInvoice();
                                    // Looks only at invoices in status GIU_SO or CHO_KY; the two
                                    // values are separated by a semicolon in one filter string.
                                    _find.TrangThai = "GIU_SO;CHO_KY";
                                    // Loads the held invoices of the requested form release
                                    // through the FindInvoice filter.
                                    var _keepNumbers = InvoiceModel._loadDataKeepNumber(_objSettings, item.invoice.id_form_release,0, _find);
                                    var isHo = _keepNumbers.Count > 0 && _keepNumbers != null;
                                    if (isHo)
                                    {
                                        // Picks the held invoice whose number equals
                                        // invoice_number, compared as decimal. With several
                                        // matches the first is taken.
                                        _invoiceConvert = _keepNumbers.Where(each => each.C_INVOICE_NUMBER == NumberUtils._attemptConvertDecimal(item.invoice.invoice_number)).FirstOrDefault();
                                    }
                                    // A positive number that matches no held invoice stops here.
                                    var isConvert = _invoiceConvert == null;
                                    if (isConvert)
                                    {
                                        var _mesexit = JsonConvert.SerializeObject(new
                                        {
                                            status = "error",
                                            message = "Hóa đơn giữ số không tồn tại"
                                        });
                                        _dataOut = _mesexit;
                                        // Returns at once, so this and the deadline errors below
                                        // skip the _output.json log.
                                        return _dataOut;
                                    }

                                }

                                //Nếu hệ thống tự động xuất hóa đơn hoặc hóa đơn giữ số thì không cần kiểm tra
                                bool _isExist = false;
                                // Because && binds tighter than ||, this reads as (integrated CRM
                                // via API with automatic export) or (positive invoice_number). For
                                // example, IsIntegratedCrm false with invoice_number 15 still sets
                                // _isExist.
                                if (_objSettings._oSystemPara.IsIntegratedCrm && _objSettings._oSystemPara.TypeIntegratedCrm == "API"
                                    && _objSettings._oSystemPara.IsAutoExportInvoice == true || NumberUtils._attemptConvertInt(item.invoice.invoice_number) > 0)
                                {
                                    _isExist = true;
                                }
                                //Kiểm tra dữ liệu đầu vào
                                string _checkDataJson = "";
                                // JSON validation runs only for invoices that do not count as
                                // existing. An empty string means the item passed.
                                if (_isExist == false)
                                {
                                    _checkDataJson = InvoiceModel._validDataByJson(_objSettings, item);
                                }
                                if (_checkDataJson == "")
                                {
                                    //-Lấy thông báo phát hành
                                    var _formReleaseModel = FormReleaseModel._loadDataById(_objSettings, item.invoice.id_form_release);
                                    // Only a form release whose tax authority status is DA_TB_THUE
                                    // can be used. A missing form release fails the same way.
                                    var isSend = (_formReleaseModel != null && _formReleaseModel.C_TAX_AUTHORITIES_STATUS == "DA_TB_THUE");
                                    if (isSend)
                                    {
                                        // Form type (number form, symbol, invoice type, page
                                        // rules) that matches this release.
                                        var _formTypeModel = FormTypeModel._loadDataByTPPH(_objSettings, _formReleaseModel);
                                        // The first unit record is treated as the issuing unit. No
                                        // unit means the account-not-activated error.
                                        var _unitModel = UnitModel._loadData(_objSettings).FirstOrDefault();
                                        var isNotNull = (_unitModel != null);
                                        if (isNotNull)
                                        {
                                            //-Lấy thông tin người dùng
                                            UserModel _user = UserModel._createUser(_objSettings, item.invoice.id_user_name, item.invoice.user_name,
                                                item.invoice.department_code, item.invoice.department_name, "");
                                            // Carries only this invoice into the send call, which
                                            // takes a list.
                                            List<InvoiceModel> _invSends = new List<InvoiceModel>();
                                            // Filled by reference during sending. They supply the
                                            // gateway's invoice id, the PDF link and the messages
                                            // that go into the response.
                                            var _dataOutSuccess = new dataOutSuccess();
                                            var _dataOutError = new dataOutError();

                                            // Start values only; every branch below replaces
                                            // _invoiceModel. _invoiceModelDeletes may be reset
                                            // through the ref argument of _getInvoiceByJson.
                                            InvoiceModel _invoiceModel = new InvoiceModel();
                                            InvoiceModel _invoiceModelDeletes = new InvoiceModel();
                                            // Existing invoices are taken over, either from a
                                            // reserved number or from the stored invoice; other
                                            // requests build a new invoice or a deletion.
                                            if (_isExist == true)
                                            {
                                                // Reserved-number case: the invoice content comes
                                                // from the request, while its identity comes from
                                                // the held invoice found earlier.
                                                if (_invoiceConvert != null)
                                                {
                                                    _invoiceModel = InvoiceModel._getInvoiceByJson(_invoiceModel, _objSettings, _formReleaseModel, _formTypeModel, item, ref _invoiceModelDeletes, _unitModel, _user, _dateNow);

                                                    // Keeps the held invoice's key, links, dates and
                                                    // number, so the update below overwrites that row
                                                    // instead of creating a new one.
                                                    _invoiceModel.PK_INVOICE = _invoiceConvert.PK_INVOICE;
                                                    _invoiceModel.FK_INVOICE_ID = _invoiceConvert.FK_INVOICE_ID;
                                                    _invoiceModel.C_CREATE_DATE = _invoiceConvert.C_CREATE_DATE;
                                                    _invoiceModel.C_INVOICE_DATE = _invoiceConvert.C_INVOICE_DATE;
                                                    _invoiceModel.C_INVOICE_NUMBER = _invoiceConvert.C_INVOICE_NUMBER;
                                                    // The display or temporary number mirrors the
                                                    // reserved number.
                                                    _invoiceModel.C_INVOICE_NUMBER_TEMPT = _invoiceConvert.C_INVOICE_NUMBER;
                                                }
                                                else
                                                {
                                                    // Without a transaction the invoice is read
                                                    // directly; with one it is read through
                                                    // _vTransaction, so uncommitted changes of that
                                                    // transaction are included.
                                                    if (_vTransaction == null)
                                                    {
                                                        _invoiceModel = InvoiceModel._getInvoiceById(_objSettings, item.invoice.id);
                                                    }
                                                    else
                                                    {
                                                        _invoiceModel = InvoiceModel._getTransactionInvoiceById(_objSettings, _vTransaction, item.invoice.id);
                                                    }
                                                    // A loaded invoice is dated now, using the client
                                                    // time from the settings.
                                                    _invoiceModel.C_INVOICE_DATE = _dateNow;

                                                    // The QR code is computed from the unit, the invoice
                                                    // and the deletion model, which is still the empty
                                                    // start value here.
                                                    _invoiceModel.QRCode = InvoiceModel._getQRCode(_unitModel, _invoiceModel, _invoiceModelDeletes);
                                                    //Lay hang hoa theo hoa don
                                                    _invoiceModel._lstSanPham = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, _invoiceModel);
                                                }

                                            }
                                            else
                                            {
                                                // Adjustment type 7 is handled as a deletion of an
                                                // invoice already issued.
                                                if (vString._getValueToString(item.invoice.adjustment_type) == "7")
                                                {
                                                    // Looks up the invoice by the CRM id inside the form
                                                    // release, then by the API id when the first lookup
                                                    // finds nothing.
                                                    _invoiceModel = InvoiceModel._getInvoiceByIdCrm(_objSettings, item.invoice.id, item.invoice.id_form_release);
                                                    if (_invoiceModel == null)
                                                    {
                                                        _invoiceModel = InvoiceModel._getInvoiceByIdAPI(_objSettings, item.invoice.id, item.invoice.id_form_release);
                                                    }
                                                    // Marks the invoice as deleted by the requesting
                                                    // user and clears its stored file link. The process
                                                    // status HD_XOA steers the numbering and sync
                                                    // branches later on.
                                                    _invoiceModel.FK_USER_DELETE = item.invoice.id_user_name;
                                                    _invoiceModel.C_LINK_FILE = "";
                                                    _invoiceModel.C_PROCESS_INVOICE_STATUS = "HD_XOA";
                                                    //Lay hang hoa theo hoa don
                                                    _invoiceModel._lstSanPham = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, _invoiceModel);
                                                    // Both variables now refer to the same object, so
                                                    // changes through either name apply to one invoice.
                                                    _invoiceModelDeletes = _invoiceModel;
                                                    // The deletion time comes from the machine clock,
                                                    // not from the client time used elsewhere.
                                                    _invoiceModel.C_DELETE_DATE = System.DateTime.Now;
                                                    // The display text holds only dd/MM/yyyy, so the
                                                    // deadline checks below compare dates with the time
                                                    // of day dropped.
                                                    _invoiceModel.NgayHuy_Display = _invoiceModel.C_DELETE_DATE.Value.ToString("dd/MM/yyyy");

                                                    // A unit whose report period is "quy" (any letter
                                                    // case) is checked per quarter; every other value
                                                    // falls to the monthly rule.
                                                    switch (vString._getValueToString(_unitModel.C_REPORT_PERIOD).ToLower())
                                                    {
                                                        case "quy":
                                                            // Quarter 1 per _getQuy: the deletion must happen
                                                            // before 30 April of the invoice's year. A deletion
                                                            // dated 30 April or later is rejected and returns
                                                            // immediately.
                                                            if (_getQuy(_invoiceModel.C_INVOICE_DATE) == "1")
                                                            {
                                                                var _newDate = new DateTime(_invoiceModel.C_INVOICE_DATE.Value.Year, 04, 30);
                                                                if (vDateTime._convertToDataTime(_invoiceModel.NgayHuy_Display) >= _newDate)
                                                                {
                                                                    string _messageErro = JsonConvert.SerializeObject(new
                                                                    {
                                                                        status = "error",
                                                                        message = "Ngày hủy trước ngày 30 của quý tiếp theo"
                                                                    });
                                                                    _dataOut = _messageErro;
                                                                    return _dataOut;
                                                                }
                                                            }
                                                            else if (_getQuy(_invoiceModel.C_INVOICE_DATE) == "2")
                                                            {
                                                                // Quarter 2: the deadline is 30 July of the same
                                                                // year.
                                                                var _newDate = new DateTime(_invoiceModel.C_INVOICE_DATE.Value.Year, 07, 30);
                                                                if (vDateTime._convertToDataTime(_invoiceModel.NgayHuy_Display) >= _newDate)
                                                                {
                                                                    string _messageErro = JsonConvert.SerializeObject(new
                                                                    {
                                                                        status = "error",
                                                                        message = "Ngày hủy trước ngày 30 của quý tiếp theo"
                                                                    });
                                                                    _dataOut = _messageErro;
                                                                    return _dataOut;
                                                                }
                                                            }
                                                            else if (_getQuy(_invoiceModel.C_INVOICE_DATE) == "3")
                                                            {
                                                                // Quarter 3: the deadline is 30 October of the same
                                                                // year.
                                                                var _newDate = new DateTime(_invoiceModel.C_INVOICE_DATE.Value.Year, 10, 30);
                                                                if (vDateTime._convertToDataTime(_invoiceModel.NgayHuy_Display) >= _newDate)
                                                                {
                                                                    string _messageErro = JsonConvert.SerializeObject(new
                                                                    {
                                                                        status = "error",
                                                                        message = "Ngày hủy trước ngày 30 của quý tiếp theo"
                                                                    });
                                                                    _dataOut = _messageErro;
                                                                    return _dataOut;
                                                                }
                                                            }
                                                            else if (_getQuy(_invoiceModel.C_INVOICE_DATE) == "4")
                                                            {
                                                                // Quarter 4: the deadline moves to 30 January of the
                                                                // following year.
                                                                var _newDate = new DateTime(_invoiceModel.C_INVOICE_DATE.Value.AddYears(1).Year, 01, 30);
                                                                if (vDateTime._convertToDataTime(_invoiceModel.NgayHuy_Display) >= _newDate)
                                                                {
                                                                    string _messageErro = JsonConvert.SerializeObject(new
                                                                    {
                                                                        status = "error",
                                                                        message = "Ngày hủy trước ngày 30 của quý tiếp theo"
                                                                    });
                                                                    _dataOut = _messageErro;
                                                                    return _dataOut;
                                                                }
                                                            }
                                                            // A quarter value other than 1 to 4 passes without
                                                            // any deadline check.
                                                            break;
                                                        // Monthly rule: the deadline is the 30th of the
                                                        // month after the invoice month, or the 28th when
                                                        // that month is February.
                                                        default:
                                                            // Example: an invoice of 15 January gives month 2
                                                            // and a deadline of 28 February. An invoice of 31
                                                            // March gives 30 April in the same year.
                                                            var _monthNext = _invoiceModel.C_INVOICE_DATE.Value.AddMonths(1).Month;
                                                            var _newDateMonth = new DateTime(_invoiceModel.C_INVOICE_DATE.Value.AddMonths(1).Year, _monthNext, _monthNext == 2 ? 28 : 30);
                                                            // For December invoices AddMonths(1) already lands
                                                            // in January of the next year. This branch rebuilds
                                                            // the same date from Year + 1, so 10 December gives
                                                            // 30 January of the following year.
                                                            if (_monthNext == 1)
                                                            {
                                                                _newDateMonth = new DateTime((_invoiceModel.C_INVOICE_DATE.Value.Year + 1), _monthNext, _monthNext == 2 ? 28 : 30);
                                                            }
                                                            // A deletion on or after the computed day is
                                                            // refused, and the function returns immediately.
                                                            if (vDateTime._convertToDataTime(_invoiceModel.NgayHuy_Display) >= _newDateMonth)
                                                            {
                                                                string _messageErro = JsonConvert.SerializeObject(new
                                                                {
                                                                    status = "error",
                                                                    message = "Ngày hủy trước ngày 30 của tháng tiếp theo"
                                                                });
                                                                _dataOut = _messageErro;
                                                                return _dataOut;
                                                            }
                                                            break;
                                                    }
                                                }
                                                else
                                                {
                                                    // Plain new invoice built from the JSON.
                                                    // _getInvoiceByJson may also fill or clear
                                                    // _invoiceModelDeletes through its ref argument.
                                                    _invoiceModel = InvoiceModel._getInvoiceByJson(_invoiceModel, _objSettings, _formReleaseModel, _formTypeModel, item, ref _invoiceModelDeletes, _unitModel, _user, _dateNow);

                                                }
                                            }
                                            // Every path records the acting user as owner of the
                                            // invoice.
                                            _invoiceModel.FK_USER = _user.PK_USER;
                                            //lấy gói kích hoạt lớn nhất
                                            var _packageActive = ServicePackageModel._layGoiKichHoatDangSuDung(_objSettings, _unitModel, _dateNow);
                                            if (_packageActive != null)
                                            {
                                                // Filled by reference when the report or PDF is
                                                // built, and passed on to sending.
                                                var _messageInvoiceCrm = "";
                                                // Valid when no invoice with these CRM references is
                                                // stored yet, or when the request is a deletion,
                                                // which targets an existing invoice by design.
                                                var isValidHisRef = !InvoiceModel._checkExistInvoiceCrm(_objSettings, _invoiceModel) || (vString._getValueToString(item.invoice.adjustment_type) == "7");

                                                // Existing and reserved-number invoices skip the
                                                // duplicate check. Otherwise a duplicate gets the
                                                // HE017:LOI_IHD error.
                                                if (isValidHisRef == true || _isExist == true)
                                                {
                                                    // Receives report pages from _loadReport by
                                                    // reference.
                                                    List<DevExpress.XtraReports.UI.XtraReport> _listPdf = new List<DevExpress.XtraReports.UI.XtraReport>();
                                                    // Other adjustment types keep this empty report, so
                                                    // only type 1 is rendered before numbering.
                                                    XtraReport _xtraReport = new XtraReport();
                                                    // Type 1 invoices are rendered now with an empty
                                                    // copy list and false as the final flag, so the page
                                                    // count can be checked before a number is spent.
                                                    if (vString._getValueToString(item.invoice.adjustment_type) == "1")
                                                    {
                                                        _xtraReport = _loadReport(_objSettings, ref _listPdf, _formTypeModel, _unitModel, _user, _invoiceModel,
                                                            _invoiceModel._lstSanPham, new List<objLien>(), "", false, ref _messageInvoiceCrm);
                                                    }
                                                    // Goes ahead when the report exists and has at most
                                                    // one page, or when the form type allows multiple
                                                    // pages; otherwise the page-overflow error is
                                                    // returned.
                                                    var isNotOverPage = _xtraReport != null && (_xtraReport.Pages.Count <= 1 || NumberUtils._attemptConvertBool(_formTypeModel.C_IS_MULTI_PAGES));
                                                    if (isNotOverPage)
                                                    {
                                                        // A null deletion model, which can come back from
                                                        // _getInvoiceByJson, is reported as the original
                                                        // invoice not existing.
                                                        if (_invoiceModelDeletes != null)
                                                        {
                                                            string _messageGetNumber = "";
                                                            int _invoiceNumber = 0;

                                                            //Nếu hóa đơn hủy thì lấy số từ hóa đơn gốc
                                                            if (_invoiceModel.C_PROCESS_INVOICE_STATUS == "HD_XOA")
                                                            {

                                                                // A deleted invoice keeps the number, dates, key,
                                                                // verification code and file link of the invoice
                                                                // being deleted, so no new number is allocated.
                                                                _invoiceModel.PK_INVOICE = _invoiceModelDeletes.PK_INVOICE;
                                                                _invoiceModel.C_INVOICE_NUMBER = _invoiceModelDeletes.C_INVOICE_NUMBER;

                                                                _invoiceModel.C_CREATE_DATE = _invoiceModelDeletes.C_CREATE_DATE;

                                                                _invoiceModel.C_INVOICE_DATE = _invoiceModelDeletes.C_INVOICE_DATE;

                                                                _invoiceModel.FK_INVOICE_ID = _invoiceModelDeletes.FK_INVOICE_ID;

                                                                _invoiceModel.C_VERIFY_INVOICE_CODE = _invoiceModelDeletes.C_VERIFY_INVOICE_CODE;

                                                                //hủy xong trả lại file hash
                                                                _invoiceModel.C_LINK_FILE = _invoiceModelDeletes.C_LINK_FILE;

                                                                _invoiceModel.C_PROCESS_INVOICE_STATUS = "HD_XOA";

                                                                // Both models carry HD_XOA, which later selects the
                                                                // deletion wording in the sync log and the _HDXOA
                                                                // file name.
                                                                _invoiceModelDeletes.C_PROCESS_INVOICE_STATUS = "HD_XOA";
                                                            }
                                                            else
                                                            {
                                                                // Numbers are allocated only for invoices that
                                                                // arrived without one. Reserved-number and loaded
                                                                // invoices keep the number they already have.
                                                                if (NumberUtils._attemptConvertInt(item.invoice.invoice_number) == 0)
                                                                {
                                                                    XmlDocument _listLayMa = null;

                                                                    // The status must be set before allocation: CHO_KY
                                                                    // when IsSignAfter is on, otherwise DA_XUAT.
                                                                    _invoiceModel.C_STATUS = _objSettings._oSystemPara.IsSignAfter ? "CHO_KY" : "DA_XUAT";

                                                                    // Allocates the next number for this release, unit
                                                                    // and package. It reports a problem through
                                                                    // _messageGetNumber, fills _fileHash and an XML
                                                                    // document by reference, and is also given _isExist
                                                                    // twice and the transaction.
                                                                    _invoiceNumber = GetNoInvoice._getNoInvoiceAndCreateInv(_objSettings, _formReleaseModel, _invoiceModel, _unitModel,
                                                                        _packageActive, ref _messageGetNumber, _isExist, _isExist, ref _fileHash, ref _listLayMa, false, _vTransaction);
                                                                    _invoiceModel.C_INVOICE_NUMBER = _invoiceNumber;

                                                                    // Copies the unit details printed on the form type
                                                                    // onto the invoice.
                                                                    _invoiceModel.C_UNIT_INFO = _formTypeModel.C_UNIT_INFO;
                                                                }

                                                                //Hủy nếu có mess nhảy vào đây
                                                                if (_isExist == false && _messageGetNumber != "")
                                                                {
                                                                    // On an allocation message, a new invoice is removed
                                                                    // by its PK_INVOICE, so no unnumbered record stays
                                                                    // behind. Existing invoices are never removed here.
                                                                    var _msdn = "";
                                                                    InvoiceModel._deletes(_objSettings, _invoiceModel.PK_INVOICE, ref _msdn);
                                                                }

                                                            }
                                                            // The temporary number now equals the final one for
                                                            // every branch.
                                                            _invoiceModel.C_INVOICE_NUMBER_TEMPT = _invoiceModel.C_INVOICE_NUMBER;

                                                            // Any allocation message ends the request with that
                                                            // message as the error.
                                                            if (_messageGetNumber == "")
                                                            {
                                                                // No message but no positive number either gets the
                                                                // generic number-allocation error below.
                                                                if (NumberUtils._attemptConvertInt(_invoiceModel.C_INVOICE_NUMBER) > 0)
                                                                {
                                                                    // Set again here because the deletion and
                                                                    // reserved-number branches did not pass through the
                                                                    // allocation step that sets it.
                                                                    _invoiceModel.C_STATUS = _objSettings._oSystemPara.IsSignAfter ? "CHO_KY" : "DA_XUAT";
                                                                    if (_invoiceModel.C_STATUS == "DA_XUAT")
                                                                    {
                                                                        // Invoices not waiting for a signature are marked as
                                                                        // exported and signed in one step.
                                                                        _invoiceModel.C_EXPORT_FORM = "XUAT_VA_KY";
                                                                    }

                                                                    // Path of the converted PDF. It stays empty when
                                                                    // no_print_convert is set, and in that case the file
                                                                    // is never read.
                                                                    string fileUrlConvert = "";
                                                                    try
                                                                    {
                                                                        // This list is what the send call sends, and it
                                                                        // holds only this invoice.
                                                                        _invSends.Add(_invoiceModel);
                                                                        string _hashPdf = "";
                                                                        string _messagePdf = "";
                                                                        string _verifyInvoiceCode = "";
                                                                        // Draws random codes of Config.LenghtVerifyInvoice
                                                                        // characters until one is not already used. The
                                                                        // check runs only without a transaction, so inside
                                                                        // one the first code drawn is kept.
                                                                        while (true)
                                                                        {
                                                                            _verifyInvoiceCode = vString._randomString(Config.LenghtVerifyInvoice);
                                                                            if (_vTransaction == null)
                                                                            {
                                                                                if (InvoiceModel._checkExitVerifyInvoice(_objSettings, null, _verifyInvoiceCode))
                                                                                    continue;
                                                                            }
                                                                            break;
                                                                        }
                                                                        _invoiceModel.C_VERIFY_INVOICE_CODE = _verifyInvoiceCode;

                                                                        string _fileHashs = "";
                                                                        // Builds the invoice PDF from the form type,
                                                                        // invoice, goods and unit, with a blank user. It
                                                                        // returns the hash string used later for sending and
                                                                        // for the file record, and reports problems in
                                                                        // _messagePdf, which the loop below checks.
                                                                        _fileHashs = vPdf._createFilePDF(_objSettings, _formTypeModel, null, _invoiceModel, _invoiceModel._lstSanPham,
                                                                            _unitModel, new UserModel(), ref _hashPdf, ref _messagePdf, ref _messageInvoiceCrm);

                                                                        // Inside a transaction, a process row noting that
                                                                        // the invoice file was created is inserted. A failed
                                                                        // insert is ignored.
                                                                        if (_vTransaction != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // MySqlServer writes to mysql_t_process; every other
                                                                                // connection type writes to mssql_t_process.
                                                                                var _nameTransaction = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_process" : "mssql_t_process";
                                                                                var _insertProcessCreateFileInvoice = "INSERT INTO " + _nameTransaction;
                                                                                _insertProcessCreateFileInvoice += "(PK_PROCESS";
                                                                                _insertProcessCreateFileInvoice += ",FK_INVOICE";
                                                                                _insertProcessCreateFileInvoice += ",FK_USER";
                                                                                _insertProcessCreateFileInvoice += ",C_DATE";
                                                                                _insertProcessCreateFileInvoice += ",C_DESCRIPTION";
                                                                                _insertProcessCreateFileInvoice += ",C_USER_NAME";
                                                                                _insertProcessCreateFileInvoice += ",FK_ACCOUNT)";
                                                                                _insertProcessCreateFileInvoice += "VALUES";
                                                                                _insertProcessCreateFileInvoice += "('" + Guid.NewGuid() + "'";
                                                                                // Values are embedded as SQL string literals with
                                                                                // every single quote doubled, and null becomes empty
                                                                                // text.
                                                                                _insertProcessCreateFileInvoice += ",'" + (_invoiceModel.PK_INVOICE ?? "").Replace("'", "''") + "'";
                                                                                _insertProcessCreateFileInvoice += ",'" + (_invoiceModel.FK_USER ?? "").Replace("'", "''") + "'";
                                                                                // Only the exact value SqlServer gets GETDATE().
                                                                                // Every other type, including MySqlServer, gets
                                                                                // NOW().
                                                                                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                                                                                {
                                                                                    _insertProcessCreateFileInvoice += ",GETDATE() ";
                                                                                }
                                                                                else
                                                                                {
                                                                                    _insertProcessCreateFileInvoice += ",NOW() ";
                                                                                }
                                                                                // The description is an N-prefixed Unicode literal
                                                                                // holding the text "Tạo file hóa đơn" and the
                                                                                // formatted invoice number.
                                                                                _insertProcessCreateFileInvoice += ",N'Tạo file hóa đơn " + InvoiceModel._replaceSoHoaDon(NumberUtils._attemptConvertInt(_invoiceModel.C_INVOICE_NUMBER)) + "'";
                                                                                _insertProcessCreateFileInvoice += ",'" + (_user == null ? "" : (_user.C_NAME ?? "").Replace("'", "''")) + "'";
                                                                                _insertProcessCreateFileInvoice += ",'" + (_unitModel.C_USER_NAME ?? "").Replace("'", "''") + "')";
                                                                                _vTransaction._executeNonQuery(_insertProcessCreateFileInvoice);
                                                                            }
                                                                            catch { }
                                                                        }

                                                                        // Set after a PDF failure, so the second pass of the
                                                                        // loop below skips the send call.
                                                                        var _isLoop = false;
                                                                        // Runs at most twice. With no PDF message, the
                                                                        // invoice is sent and the inner loop handles the
                                                                        // result. If the PDF step reported a message, the
                                                                        // block after this if records it as ERROR-SYS, sets
                                                                        // _isLoop and _isSendInvoice and clears _messagePdf.
                                                                        // The second pass then skips sending and goes
                                                                        // straight to saving, so the invoice is stored and
                                                                        // recorded for synchronisation.
                                                                        while (true)
                                                                        {
                                                                            if (_messagePdf == "")
                                                                            {
                                                                                if (_isLoop == false)
                                                                                {
                                                                                    // Sends the invoice once. It fills _dataOutSuccess
                                                                                    // or _dataOutError and _dataSyn by reference, and
                                                                                    // returns whether sending succeeded.
                                                                                    _isSendInvoice = InvoiceModel._createDataSendInvoice1(_objSettings, _invSends, _invoiceModelDeletes, _invoiceModel._lstSanPham,
                                                                                        _unitModel, _formTypeModel, _listDataError, _fileHashs, ref _dataOutError, ref _dataOutSuccess,
                                                                                        null, ref _dataSyn, null, _messageInvoiceCrm, null, _objSettings._oSystemPara.IsSignAfter, _vTransaction);
                                                                                }

                                                                                // Runs once when sending succeeded. On failure, a
                                                                                // new invoice records ERROR-SYS and sets
                                                                                // _isSendInvoice to true, so the second pass saves
                                                                                // it with a sync record carrying the error; a
                                                                                // reserved-number invoice leaves with an error and
                                                                                // is not saved.
                                                                                while (true)
                                                                                {
                                                                                    if (_isSendInvoice == true)
                                                                                    {
                                                                                        // Inside a transaction, a second process row records
                                                                                        // the successful send, built the same way as the
                                                                                        // file-creation row.
                                                                                        if (_vTransaction != null)
                                                                                        {
                                                                                            try
                                                                                            {
                                                                                                var _nameTransaction = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_process" : "mssql_t_process";
                                                                                                var _insertProcessCreateFileInvoice = "INSERT INTO " + _nameTransaction;
                                                                                                _insertProcessCreateFileInvoice += "(PK_PROCESS";
                                                                                                _insertProcessCreateFileInvoice += ",FK_INVOICE";
                                                                                                _insertProcessCreateFileInvoice += ",FK_USER";
                                                                                                _insertProcessCreateFileInvoice += ",C_DATE";
                                                                                                _insertProcessCreateFileInvoice += ",C_DESCRIPTION";
                                                                                                _insertProcessCreateFileInvoice += ",C_USER_NAME";
                                                                                                _insertProcessCreateFileInvoice += ",FK_ACCOUNT)";
                                                                                                _insertProcessCreateFileInvoice += "VALUES";
                                                                                                _insertProcessCreateFileInvoice += "('" + Guid.NewGuid() + "'";
                                                                                                _insertProcessCreateFileInvoice += ",'" + (_invoiceModel.PK_INVOICE ?? "").Replace("'", "''") + "'";
                                                                                                _insertProcessCreateFileInvoice += ",'" + (_invoiceModel.FK_USER ?? "").Replace("'", "''") + "'";
                                                                                                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                                                                                                {
                                                                                                    _insertProcessCreateFileInvoice += ",GETDATE() ";
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    _insertProcessCreateFileInvoice += ",NOW() ";
                                                                                                }
                                                                                                _insertProcessCreateFileInvoice += ",N'Gửi hóa đơn thành công " + InvoiceModel._replaceSoHoaDon(NumberUtils._attemptConvertInt(_invoiceModel.C_INVOICE_NUMBER)) + "'";
                                                                                                _insertProcessCreateFileInvoice += ",'" + (_user == null ? "" : (_user.C_NAME ?? "").Replace("'", "''")) + "'";
                                                                                                _insertProcessCreateFileInvoice += ",'" + (_unitModel.C_USER_NAME ?? "").Replace("'", "''") + "')";
                                                                                                _vTransaction._executeNonQuery(_insertProcessCreateFileInvoice);
                                                                                            }
                                                                                            catch { }
                                                                                        }

                                                                                        // The send call may reset this through ref. An empty
                                                                                        // object keeps the reads of .data and .message below
                                                                                        // from failing.
                                                                                        if (_dataOutSuccess == null)
                                                                                        {
                                                                                            _dataOutSuccess = new dataOutSuccess();
                                                                                        }

                                                                                        // Recomputed from IsSignAfter, so a failed send that
                                                                                        // continues here gets the same status as a
                                                                                        // successful one.
                                                                                        _invoiceModel.C_STATUS = _objSettings._oSystemPara.IsSignAfter ? "CHO_KY" : "DA_XUAT";

                                                                                        // The gateway's invoice id and PDF link replace the
                                                                                        // local values only when the response carries an
                                                                                        // invoice.
                                                                                        if (_dataOutSuccess.data != null && _dataOutSuccess.data.invoice != null)
                                                                                        {
                                                                                            _invoiceModel.FK_INVOICE_ID = _dataOutSuccess.data.invoice.id;

                                                                                            _invoiceModel.C_LINK_FILE = _dataOutSuccess.data.invoice.link_download_pdf;
                                                                                        }

                                                                                        Boolean changeInvoice = true;
                                                                                        try
                                                                                        {
                                                                                            // In sync-after mode, the data to synchronise is
                                                                                            // kept on the invoice row in base64. An encoding
                                                                                            // failure is ignored.
                                                                                            if (_objSettings._oSystemPara.IsSynchronousInvoiceAfter)
                                                                                                _invoiceModel.C_DATA_ERROR_GW = Security._base64Encode(_dataSyn);
                                                                                        }
                                                                                        catch { }
                                                                                        // Outside a transaction _update is called with true;
                                                                                        // inside one, the row is written through
                                                                                        // _vTransaction. The boolean result gates every
                                                                                        // later write and the final status.
                                                                                        if (_vTransaction == null)
                                                                                        {
                                                                                            changeInvoice = InvoiceModel._update(_objSettings, _invoiceModel, true);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            changeInvoice = InvoiceModel._updateTransaction(_objSettings, _vTransaction, _invoiceModel);
                                                                                        }

                                                                                        //Update hanghoa
                                                                                        if (changeInvoice && NumberUtils._attemptConvertInt(item.invoice.invoice_number) > 0)
                                                                                        {
                                                                                            // Only for reserved-number invoices: all goods rows
                                                                                            // of the invoice are deleted, then each item is
                                                                                            // re-inserted with FK_INVOICE set to the saved
                                                                                            // PK_INVOICE. This happens only after the invoice
                                                                                            // update has succeeded.
                                                                                            GoodsRelateInvoiceModel._deleteByInvoice(_objSettings, _invoiceModel);
                                                                                            foreach (var items in _invoiceModel._lstSanPham)
                                                                                            {
                                                                                                items.FK_INVOICE = _invoiceModel.PK_INVOICE;
                                                                                                GoodsRelateInvoiceModel._update(_objSettings, items, false);
                                                                                            }

                                                                                        }

                                                                                        // When the invoice update failed, the file,
                                                                                        // attachment, sync and audit records are all
                                                                                        // skipped, and the response reports an error.
                                                                                        if (changeInvoice)
                                                                                        {
                                                                                            try
                                                                                            {
                                                                                                // The hash file record is skipped for invoice type
                                                                                                // 08HSPT and when PDF creation returned no hash. A
                                                                                                // failing or throwing update turns the response to
                                                                                                // error while the invoice row stays saved.
                                                                                                if (_formTypeModel.C_INVOICE_TYPE != "08HSPT" && _fileHashs != "")
                                                                                                {
                                                                                                    InvoiceFileModel _modelFile = new InvoiceFileModel(_invoiceModel, _fileHashs);
                                                                                                    if (!InvoiceFileModel._update(_objSettings, _modelFile, _invoiceModel)) _isSendInvoice = false;
                                                                                                }
                                                                                            }
                                                                                            catch { _isSendInvoice = false; }
                                                                                            // Attachments from the request are stored only for
                                                                                            // issued invoices, never for deletions.
                                                                                            if (_invoiceModel.C_PROCESS_INVOICE_STATUS != "HD_XOA")
                                                                                            {
                                                                                                if (item.files != null && item.files.Count > 0)
                                                                                                {
                                                                                                    // Attachments are numbered 1, 2, 3 in request order.
                                                                                                    // A failure on one is ignored and the next is still
                                                                                                    // tried.
                                                                                                    int _orders = 0;
                                                                                                    foreach (var itemFile in item.files)
                                                                                                    {
                                                                                                        try
                                                                                                        {
                                                                                                            AttachFileModel _attachFile = new AttachFileModel();
                                                                                                            _attachFile.PK_ATTACH_FILE = Guid.NewGuid().ToString(); ;
                                                                                                            _attachFile.FK_INVOICE = _invoiceModel.PK_INVOICE;
                                                                                                            // Path made of the unit user name, the invoice
                                                                                                            // creation date as ddMMyy and HHmmss, and the file
                                                                                                            // name. For user u1 and a file a.pdf this gives
                                                                                                            // u1_<ddMMyy>_<HHmmss>\a.pdf. The content stays
                                                                                                            // base64 as received.
                                                                                                            _attachFile.C_PATH = _unitModel.C_USER_NAME + "_" + _invoiceModel.C_CREATE_DATE.Value.ToString("ddMMyy") + "_" + _invoiceModel.C_CREATE_DATE.Value.ToString("HHmmss") + @"\" + itemFile.name;
                                                                                                            _attachFile.C_FILE_CONTENT = itemFile.base64_content;
                                                                                                            _attachFile.C_ORDER = ++_orders;
                                                                                                            _attachFile.C_VALUE = "";
                                                                                                            AttachFileModel._update(_objSettings, _attachFile, false);
                                                                                                        }
                                                                                                        catch { }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                            //Ghi logs đồng bộ
                                                                                            try
                                                                                            {
                                                                                                // Sync data is written when sync-after mode is on,
                                                                                                // or when this run hit ERROR-SYS above, so failed
                                                                                                // sends are kept with status CHUA_DONG_BO.
                                                                                                if (_objSettings._oSystemPara.IsSynchronousInvoiceAfter || _codeSyn == "ERROR-SYS")
                                                                                                {
                                                                                                    // Units with this exact tax code get no sync row;
                                                                                                    // their _dataSyn goes to a file in PathFileSyn
                                                                                                    // instead.
                                                                                                    if (_unitModel.C_TAX_CODE != "0101451859")
                                                                                                    {
                                                                                                        string _jsonInvoice = "";

                                                                                                        // The full invoice model wrapped as {"data": ...} is
                                                                                                        // prepared only for ERROR-SYS. It is stored only
                                                                                                        // when _dataSyn is empty.
                                                                                                        if (_codeSyn == "ERROR-SYS")
                                                                                                        {
                                                                                                            _jsonInvoice = JsonConvert.SerializeObject(new
                                                                                                            {
                                                                                                                data = _invoiceModel
                                                                                                            });
                                                                                                        }
                                                                                                        var isNotNullFileHash = false;
                                                                                                        // The hash from number allocation keys the sync row.
                                                                                                        // Without one, a fresh GUID is used and
                                                                                                        // isNotNullFileHash stays false; that flag is passed
                                                                                                        // to InvoiceSynModel._update.
                                                                                                        if (_fileHash != "")
                                                                                                        {
                                                                                                            isNotNullFileHash = true;
                                                                                                        }
                                                                                                        else { _fileHash = Guid.NewGuid().ToString(); }

                                                                                                        InvoiceSynModel _myInvoiceSyn = null;
                                                                                                        try
                                                                                                        {
                                                                                                            // A lookup failure counts as not found, and a new
                                                                                                            // row is built below.
                                                                                                            _myInvoiceSyn = InvoiceSynModel._loadDataById(_objSettings, _fileHash);
                                                                                                        }
                                                                                                        catch { }

                                                                                                        if (_myInvoiceSyn == null)
                                                                                                        {
                                                                                                            // A new sync row points at the deleted invoice's key
                                                                                                            // for deletions and at the current invoice
                                                                                                            // otherwise. Its content is base64 of _dataSyn, or
                                                                                                            // of _jsonInvoice when _dataSyn is empty, its status
                                                                                                            // starts as CHUA_DONG_BO, and its message holds
                                                                                                            // _codeSyn.
                                                                                                            _myInvoiceSyn = new InvoiceSynModel()
                                                                                                            {
                                                                                                                PK_SYNCHRONOUS = _fileHash,
                                                                                                                FK_INVOICE = _invoiceModel.C_PROCESS_INVOICE_STATUS == "HD_XOA" ? _invoiceModelDeletes.PK_INVOICE : _invoiceModel.PK_INVOICE,
                                                                                                                C_CONTENT_INVOICE = _dataSyn == "" ? Security._base64Encode(_jsonInvoice) : Security._base64Encode(_dataSyn),
                                                                                                                C_USER_NAME = _user.PK_USER,
                                                                                                                C_STATUS = "CHUA_DONG_BO",
                                                                                                                C_PROCESS_INVOICE_STATUS = _invoiceModel.C_PROCESS_INVOICE_STATUS,
                                                                                                                C_CREATE_DATE = vDateTime._getDateTime(_objSettings, false),
                                                                                                                C_MESSAGE = _codeSyn
                                                                                                            };
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            // An existing row gets only new content, process
                                                                                                            // status and message. Its status, user and creation
                                                                                                            // date stay as stored.
                                                                                                            _myInvoiceSyn.C_CONTENT_INVOICE = _dataSyn == "" ? Security._base64Encode(_jsonInvoice) : Security._base64Encode(_dataSyn);
                                                                                                            _myInvoiceSyn.C_PROCESS_INVOICE_STATUS = _invoiceModel.C_PROCESS_INVOICE_STATUS;
                                                                                                            _myInvoiceSyn.C_MESSAGE = _codeSyn;
                                                                                                        }

                                                                                                        // A failed save of the sync row makes the response
                                                                                                        // an error. The invoice itself stays saved.
                                                                                                        if (InvoiceSynModel._update(_objSettings, _myInvoiceSyn, isNotNullFileHash))
                                                                                                        {
                                                                                                            // A sync log entry is added only for deletions or
                                                                                                            // for ERROR-SYS runs. A plain successful export adds
                                                                                                            // none.
                                                                                                            if (_invoiceModel.C_PROCESS_INVOICE_STATUS == "HD_XOA" || _codeSyn == "ERROR-SYS")
                                                                                                            {
                                                                                                                //Ghi logs tải ls
                                                                                                                InvoiceSynchronousLogsModel _modelLogs = new InvoiceSynchronousLogsModel()
                                                                                                                {
                                                                                                                    PK_SYNCHRONOUS_LOGS = Guid.NewGuid().ToString(),
                                                                                                                    FK_SYNCHRONOUS_INVOICE = _fileHash,
                                                                                                                    C_CREATE_DATE = vDateTime._getDateTime(_objSettings, false),
                                                                                                                    C_STATUS = "CHUA_DONG_BO",
                                                                                                                    C_USER_NAME = _invoiceModel.FK_USER,
                                                                                                                    C_MESSAGE = _codeSyn == "" ? "" : _messageExit
                                                                                                                };

                                                                                                                // Deletions log "Xóa hóa đơn", or "Xóa hóa đơn lỗi"
                                                                                                                // when a sync error code is set. Any other case
                                                                                                                // reaching here is a failed export and logs "Xuất
                                                                                                                // hóa đơn lỗi".
                                                                                                                if (_invoiceModel.C_PROCESS_INVOICE_STATUS == "HD_XOA")
                                                                                                                {
                                                                                                                    _modelLogs.C_CONTENT = _codeSyn == "" ? "Xóa hóa đơn" : "Xóa hóa đơn lỗi";
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    _modelLogs.C_CONTENT = "Xuất hóa đơn lỗi";
                                                                                                                }
                                                                                                                InvoiceSynchronousLogsModel._update(_objSettings, _modelLogs, false);
                                                                                                            }
                                                                                                        }
                                                                                                        else _isSendInvoice = false;
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        // For that unit, the file is written only when
                                                                                                        // PathFileSyn is set and the folder exists. Write
                                                                                                        // errors are ignored.
                                                                                                        if (vString._getValueToString(_objSettings.PathFileSyn) != "" && Directory.Exists(_objSettings.PathFileSyn))
                                                                                                        {
                                                                                                            try
                                                                                                            {
                                                                                                                // The folder and the file name are joined with no
                                                                                                                // separator, so PathFileSyn must end in one. The
                                                                                                                // name has the form <PK_INVOICE>_<number>.json, with
                                                                                                                // _HDXOA added for deletions.
                                                                                                                string _pathRoot = _objSettings.PathFileSyn + @"" + _invoiceModel.PK_INVOICE + "_" + _invoiceModel.C_INVOICE_NUMBER + ".json";
                                                                                                                if (_invoiceModel.C_PROCESS_INVOICE_STATUS == "HD_XOA")
                                                                                                                {
                                                                                                                    _pathRoot = _objSettings.PathFileSyn + @"" + _invoiceModel.PK_INVOICE + "_" + _invoiceModel.C_INVOICE_NUMBER + "_HDXOA.json";
                                                                                                                }
                                                                                                                // Opens in append mode, so a repeated call for the
                                                                                                                // same invoice adds to the existing file.
                                                                                                                using (StreamWriter _file = new StreamWriter(_pathRoot, true))
                                                                                                                {
                                                                                                                    _file.Write(_dataSyn);
                                                                                                                }
                                                                                                            }
                                                                                                            catch { }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                            catch
                                                                                            {
                                                                                                // Any exception while writing sync data marks the
                                                                                                // response as an error.
                                                                                                _isSendInvoice = false;
                                                                                            }

                                                                                            //logs
                                                                                            try
                                                                                            {
                                                                                                // Audit text built as "Xuất hóa đơn số <number>, mẫu
                                                                                                // số <form>, ký hiệu <symbol>, ngày <dd/MM/yyyy
                                                                                                // HH:mm:ss>".
                                                                                                string _contentLogs = "Xuất hóa đơn số " + _invoiceModel.Invoice_number_display
                                                                                                    + ", mẫu số " + _formTypeModel.C_NUMBER_FORM + ", ký hiệu " + _formTypeModel.C_SYMBOL
                                                                                                    + ", ngày " + _invoiceModel.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy HH:mm:ss");
                                                                                                var _actions = "Xuất";
                                                                                                var _menuNameLog = "Xuất từ his";
                                                                                                // Adjustment type 7 changes the text, the action and
                                                                                                // the menu name to their deletion forms.
                                                                                                if (item.invoice.adjustment_type == "7")
                                                                                                {
                                                                                                    _contentLogs = "Xóa hóa đơn số " + _invoiceModel.Invoice_number_display
                                                                                                        + ", mẫu số " + _formTypeModel.C_NUMBER_FORM + ", ký hiệu " + _formTypeModel.C_SYMBOL
                                                                                                        + ", ngày " + _invoiceModel.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy HH:mm:ss");
                                                                                                    _actions = "Xóa";
                                                                                                    _menuNameLog = "Xóa từ his";
                                                                                                }
                                                                                                // The audit entry carries the acting user, the
                                                                                                // client time, this machine's name and local IP
                                                                                                // address. A failure to write it is ignored.
                                                                                                LogsModel _logModel = new LogsModel()
                                                                                                {
                                                                                                    PK_LOG = Guid.NewGuid().ToString(),
                                                                                                    FK_USER = _user.PK_USER,
                                                                                                    C_SESSION_LOGIN = "",
                                                                                                    C_DATE = _dateNow,
                                                                                                    C_MENU_CODE = "",
                                                                                                    C_MENU_NAME = _menuNameLog,
                                                                                                    C_ACTION = _actions,
                                                                                                    C_COMPUTER_NAME = vLogs._getComputerName(),
                                                                                                    C_IP = vLogs._getLocalIPAddress(),
                                                                                                    C_DESCRIPTION = _contentLogs
                                                                                                };
                                                                                                LogsModel._addLogs(_objSettings, _logModel);
                                                                                            }
                                                                                            catch { }
                                                                                        }

                                                                                        //In chuyển đổi
                                                                                        if (no_print_convert == false)
                                                                                        {
                                                                                            // The report is rebuilt with the final number and
                                                                                            // the last argument set to true. It is exported as a
                                                                                            // PDF whose content is returned in
                                                                                            // content_file_convert.
                                                                                            _xtraReport = vReports._loadReport(_objSettings, ref _listPdf, _formTypeModel, _unitModel, _user, _invoiceModel,
                                                                                                _invoiceModel._lstSanPham, new List<objLien>(), "", true, ref _messageInvoiceCrm);
                                                                                            // Convert PDFs go to a date-based folder under the
                                                                                            // "printConvert" key.
                                                                                            string _pathConvert = Files._getPathTemptLogs(_dateNow, "printConvert", _objSettings.PathFileTempt);
                                                                                            // Slashes are removed from the form number and the
                                                                                            // symbol, so they cannot create subfolders in the
                                                                                            // file name.
                                                                                            string numberForm = _formTypeModel.C_NUMBER_FORM.Replace(@"/", "");
                                                                                            String sysbomol = _formTypeModel.C_SYMBOL.Replace(@"/", "");

                                                                                            // For example, form number 1/2 with symbol XY and
                                                                                            // invoice 15 gives <timestamp>_15_12_XY_convert.pdf.
                                                                                            fileUrlConvert = _pathConvert + @"\" + fileTemptLogs + "_" + _invoiceModel.C_INVOICE_NUMBER + "_" + numberForm + "_" + sysbomol + @"" + "_convert.pdf";

                                                                                            if (_xtraReport != null)
                                                                                            {
                                                                                                // With a null report, no file is written, yet the
                                                                                                // path is still read for the response below.
                                                                                                _xtraReport.ExportToPdf(fileUrlConvert);
                                                                                            }
                                                                                        }

                                                                                        // Download links for the response.
                                                                                        string _linkPdf = "";
                                                                                        string _linkXml = "";
                                                                                        // When the gateway returned an invoice, its PDF link
                                                                                        // is used, and the XML link is built from
                                                                                        // _apiDownloadFile.
                                                                                        if (_dataOutSuccess.data != null && _dataOutSuccess.data.invoice != null)
                                                                                        {
                                                                                            _linkPdf = _dataOutSuccess.data.invoice.link_download_pdf;
                                                                                            _linkXml = _apiDownloadFile + "/api/ihd/downloadXmlInvoice?id=" + _invoiceModel.PK_INVOICE;
                                                                                        }
                                                                                        else if (vString._getValueToString(_apiDownloadFile) != "")
                                                                                        {
                                                                                            // Otherwise both links come from _apiDownloadFile
                                                                                            // when that is set. Without it, both links stay
                                                                                            // empty.
                                                                                            _linkPdf = _apiDownloadFile + "/api/ihd/downloadPdfInvoice?id=" + _invoiceModel.PK_INVOICE;
                                                                                            _linkXml = _apiDownloadFile + "/api/ihd/downloadXmlInvoice?id=" + _invoiceModel.PK_INVOICE;
                                                                                        }
                                                                                        // Success needs both a sent flag and a saved
                                                                                        // invoice. invoice_date is the current client time,
                                                                                        // or the held invoice's date for reserved numbers,
                                                                                        // formatted yyyy-MM-dd HH:mm:ss.
                                                                                        _dataOut = JsonConvert.SerializeObject(new
                                                                                        {
                                                                                            status = _isSendInvoice && changeInvoice ? "success" : "error",
                                                                                            message = _dataOutSuccess.message,
                                                                                            data = new
                                                                                            {
                                                                                                data = new
                                                                                                {
                                                                                                    id = _invoiceModel.PK_INVOICE,
                                                                                                    his_id = _invoiceModel.C_INVOICE_ID_CRM,
                                                                                                    invoice_code = _invoiceModel.C_VERIFY_INVOICE_CODE,
                                                                                                    invoice_number = InvoiceModel._replaceSoHoaDon(_invoiceModel.C_INVOICE_NUMBER),
                                                                                                    invoice_date = _invoiceConvert == null ? _dateNow.ToString("yyyy-MM-dd HH:mm:ss") : _invoiceConvert.C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss"),
                                                                                                    number_form = _formTypeModel == null ? "" : _formTypeModel.C_NUMBER_FORM,
                                                                                                    symbol = _formTypeModel == null ? "" : _formTypeModel.C_SYMBOL,
                                                                                                    link_download_pdf = _linkPdf,
                                                                                                    link_download_xml = _linkXml,
                                                                                                    content_file_convert = no_print_convert ? "" : Files._getContentFile(fileUrlConvert)
                                                                                                }
                                                                                            }
                                                                                        });
                                                                                        // Leaves the inner loop; the outer loop is then left
                                                                                        // by the break further down.
                                                                                        break;
                                                                                    }

                                                                                    // A reserved-number invoice whose send failed
                                                                                    // returns an error with code ERROR-SYS and the
                                                                                    // gateway message, and is not saved.
                                                                                    if (NumberUtils._attemptConvertInt(item.invoice.invoice_number) > 0)
                                                                                    {
                                                                                        _codeSyn = "ERROR-SYS";
                                                                                        _dataOut = JsonConvert.SerializeObject(new
                                                                                        {
                                                                                            status = "error",
                                                                                            code = _codeSyn,
                                                                                            message = _dataOutError == null ? "" : _dataOutError.message
                                                                                        });
                                                                                        break;
                                                                                    }

                                                                                    // Any other failed send keeps the error for the sync
                                                                                    // log and is treated as sent, so the next pass saves
                                                                                    // it as ERROR-SYS.
                                                                                    _codeSyn = "ERROR-SYS";
                                                                                    string _mesErro = JsonConvert.SerializeObject(new
                                                                                    {
                                                                                        status = "error",
                                                                                        code = _codeSyn,
                                                                                        message = _dataOutError == null ? "" : _dataOutError.message
                                                                                    });
                                                                                    _messageExit = _mesErro;
                                                                                    _isSendInvoice = true;
                                                                                }
                                                                                // Ends the outer loop after the inner loop has
                                                                                // finished.
                                                                                break;
                                                                            }

                                                                            // Reached only when PDF creation reported a message.
                                                                            // It is recorded as ERROR-SYS, and the loop repeats
                                                                            // on the saving path.
                                                                            _codeSyn = "ERROR-SYS";
                                                                            String _str = JsonConvert.SerializeObject(new
                                                                            {
                                                                                status = "error",
                                                                                code = _codeSyn,
                                                                                message = _messagePdf
                                                                            });
                                                                            _messageExit = _str;
                                                                            _isLoop = true;
                                                                            _isSendInvoice = true;
                                                                            // Cleared so the next pass takes the branch above,
                                                                            // and _isLoop keeps it from sending again.
                                                                            _messagePdf = "";
                                                                        }
                                                                    }
                                                                    catch (Exception ex)
                                                                    {
                                                                        //catch lỗi bên trong vòng for từng dòng dữ liệu
                                                                        if (NumberUtils._attemptConvertInt(item.invoice.invoice_number) > 0)
                                                                        {
                                                                            // For a reserved-number invoice, the whole exception
                                                                            // text, including the stack trace, is returned.
                                                                            _dataOut = JsonConvert.SerializeObject(new
                                                                            {
                                                                                status = "error",
                                                                                message = ex.ToString()
                                                                            });
                                                                        }
                                                                        else
                                                                        {
                                                                            // Other invoices get the normal response shape built
                                                                            // from whatever was done before the exception. Links
                                                                            // are chosen the same way as on the success path.
                                                                            string _linkPdf = "";
                                                                            string _linkXml = "";
                                                                            if (_dataOutSuccess.data != null && _dataOutSuccess.data.invoice != null)
                                                                            {
                                                                                _linkPdf = _dataOutSuccess.data.invoice.link_download_pdf;
                                                                                _linkXml = _apiDownloadFile + "/api/ihd/downloadXmlInvoice?id=" + _invoiceModel.PK_INVOICE;
                                                                            }
                                                                            else if (vString._getValueToString(_apiDownloadFile) != "")
                                                                            {
                                                                                _linkPdf = _apiDownloadFile + "/api/ihd/downloadPdfInvoice?id=" + _invoiceModel.PK_INVOICE;
                                                                                _linkXml = _apiDownloadFile + "/api/ihd/downloadXmlInvoice?id=" + _invoiceModel.PK_INVOICE;
                                                                            }
                                                                            // This code value is used only in _messageExit
                                                                            // below.
                                                                            _codeSyn = "ERROR_SYS";
                                                                            // Status here depends only on _isSendInvoice, so an
                                                                            // exception thrown after a successful send still
                                                                            // reports success.
                                                                            _dataOut = JsonConvert.SerializeObject(new
                                                                            {
                                                                                status = _isSendInvoice ? "success" : "error",
                                                                                message = _dataOutSuccess.message,
                                                                                data = new
                                                                                {
                                                                                    data = new
                                                                                    {
                                                                                        id = _invoiceModel.PK_INVOICE,
                                                                                        his_id = _invoiceModel.C_INVOICE_ID_CRM,
                                                                                        invoice_code = _invoiceModel.C_VERIFY_INVOICE_CODE,
                                                                                        invoice_number = InvoiceModel._replaceSoHoaDon(_invoiceModel.C_INVOICE_NUMBER),
                                                                                        invoice_date = _invoiceConvert == null ? _dateNow.ToString("yyyy-MM-dd HH:mm:ss") : _invoiceConvert.C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss"),
                                                                                        number_form = _formTypeModel == null ? "" : _formTypeModel.C_NUMBER_FORM,
                                                                                        symbol = _formTypeModel == null ? "" : _formTypeModel.C_SYMBOL,
                                                                                        link_download_pdf = _linkPdf,
                                                                                        link_download_xml = _linkXml,
                                                                                        content_file_convert = NumberUtils._attemptConvertBool(item.invoice.no_print_convert) ? "" : Files._getContentFile(fileUrlConvert)
                                                                                    }
                                                                                }
                                                                            });
                                                                        }
                                                                        // Short error form holding only ex.Message.
                                                                        _messageExit = JsonConvert.SerializeObject(new
                                                                        {
                                                                            status = "error",
                                                                            code = _codeSyn,
                                                                            message = ex.Message
                                                                        });
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // Reached when allocation returned no message and
                                                                    // still no positive number.
                                                                    string _messageErro = JsonConvert.SerializeObject(new
                                                                    {
                                                                        status = "error",
                                                                        message = "Có lỗi trong quá trình lấy số hóa đơn. Có thể hệ thống đang bị treo.\n Vui lòng kiểm tra lại hệ thống!"
                                                                    });
                                                                    _dataOut = _messageErro;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // The allocation message is returned as is; for a
                                                                // new invoice, its record was removed above.
                                                                string _messageErro = JsonConvert.SerializeObject(new
                                                                {
                                                                    status = "error",
                                                                    message = _messageGetNumber
                                                                });

                                                                _dataOut = _messageErro;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // The deletion or original invoice model came back
                                                            // null from building the invoice.
                                                            string _messageErro = JsonConvert.SerializeObject(new
                                                            {
                                                                status = "error",
                                                                message = "Hóa đơn gốc không tồn tại"
                                                            });
                                                            _dataOut = _messageErro;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The rendered invoice needs more than one page and
                                                        // the form type does not allow that.
                                                        string _messageErro = JsonConvert.SerializeObject(new
                                                        {
                                                            status = "error",
                                                            message = "Hóa đơn bị tràn trang!\r\nVui lòng kiểm tra lại"
                                                        });
                                                        _dataOut = _messageErro;
                                                    }
                                                }
                                                else
                                                {
                                                    // A new invoice whose CRM references are already
                                                    // stored is refused with code HE017:LOI_IHD.
                                                    string _messageErro = JsonConvert.SerializeObject(new
                                                    {
                                                        status = "error",
                                                        code = "HE017:LOI_IHD",
                                                        message = "Hóa đơn đã tồn tại"
                                                    });
                                                    _dataOut = _messageErro;
                                                }

                                            }
                                            else
                                            {
                                                //k cần thiết đă validate trước đó (nếu số lượng gói # null thì cũng true => số hóa đơn > 0)
                                                string _messageErro = JsonConvert.SerializeObject(new
                                                {
                                                    status = "error",
                                                    message = "Gói dịch vụ đăng ký đã hết hạn hoặc hết Số hóa đơn được xuất"
                                                });
                                                // No service package is active on the current date.
                                                _dataOut = _messageErro;
                                            }
                                        }
                                        else
                                        {
                                            string _messageErro = JsonConvert.SerializeObject(new
                                            {
                                                status = "error",
                                                message = "Tài khoản chưa được kích hoạt"
                                            });
                                            // No unit record was found.
                                            _dataOut = _messageErro;
                                        }

                                    }
                                    else
                                    {
                                        string _messageErro = JsonConvert.SerializeObject(new
                                        {
                                            status = "error",
                                            message = "Thông báo phát hành không tồn tại hoặc chưa đăng ký phát hành với cơ quan thuế.\r\n Vui lòng kiểm tra lại."
                                        });
                                        // The form release is missing or is not in status
                                        // DA_TB_THUE.
                                        _dataOut = _messageErro;
                                    }
                                }
                                else
                                {
                                    string _dataError = JsonConvert.SerializeObject(new
                                    {
                                        status = "error",
                                        message = _checkDataJson
                                    });
                                    // Returns the text produced by _validDataByJson.
                                    _dataOut = _dataError;
                                }
                            }
                        }
                        else
                        {
                            string E_Messages = JsonConvert.SerializeObject(new
                            {
                                status = "error",
                                message = "Chỉ xuất được 1 hóa đơn"
                            });
                            // The request holds more than one item.
                            _dataOut = E_Messages;
                        }
                    }
                    else
                    {
                        string E_Messages = JsonConvert.SerializeObject(new
                        {
                            status = "error",
                            message = "Dữ liệu đầu vào không hợp lệ"
                        });
                        // The data node is missing or holds no items.
                        _dataOut = E_Messages;
                    }
                }
                catch (Exception ex)
                {
                    // Full exception text including the stack trace, covering deserialisation, the
                    // XML load and every step not caught further in.
                    string _mesErro = ex.ToString();
                    string _errorData = JsonConvert.SerializeObject(new
                    {
                        status = "error",
                        message = _mesErro
                    });
                    _dataOut = _errorData;
                }
            }
            catch (Exception ex)
            {
                // Covers failures while computing the timestamp or the log path before the inner
                // try.
                _dataOut = JsonConvert.SerializeObject(new
                {
                    status = "error",
                    message = ex.ToString()
                });
            }

            // The response is logged with the same prefix as the request, so both files of one
            // call sit side by side. Early returns never reach this point.
            if (_objSettings.IsLogFileApi)
            {
                try
                {
                    // Write failures are ignored, and the response is still returned.
                    File.WriteAllText(pathFileTemptLogs + "\\" + fileTemptLogs + "_output.json", _dataOut);
                }
                catch { }
            }

            // Always a JSON string with at least a status field.
            return _dataOut;
        }

        #endregion
    }
}
