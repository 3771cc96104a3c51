/*
 * Takes one invoice request as JSON from an external system and runs it through validation,
 * numbering, signing, sending, saving, customer and email handling and logging. The reply is a
 * JSON string with a status and a message, and on the main path also the invoice's identifiers and
 * download links. _exportInvoice is the single entry point. _getFileNamePart only cleans the
 * receipt number used in log file names. Failures and caught exceptions become an "error" reply
 * rather than being thrown. The request and the reply are written to a temp log folder, but the
 * early returns inside the checks skip the reply file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using DevExpress.XtraReports.UI;

namespace IXVILIA.REPORT.Library
{
    public partial class vReports
    {
        /// <summary>
        /// Replaces every character listed by Path.GetInvalidFileNameChars with an underscore, one
        /// character kind per pass, so a caller-supplied receipt number can sit inside a log file
        /// name. For example, "A/1" becomes "A_1". The value must not be null, because Replace is
        /// called on it directly, and an empty string comes back empty.
        /// </summary>
        private static string _getFileNamePart(string _value)
        {
            foreach (char _c in Path.GetInvalidFileNameChars())
            {
                _value = _value.Replace(_c, '_');
            }
            return _value;
        }

        /// <summary>
        /// Handles a request that carries exactly one invoice and answers with a JSON string.
        /// _jsonIn is deserialized into InvoiceCrmModel. _taxcode is passed to user creation and
        /// put into both download links, and _apiDownloadFile is the base address those links start
        /// with. Exceptions raised inside the body are caught and serialized into the reply, so
        /// callers must read its status field rather than rely on exceptions.
        /// </summary>
        public static string _exportInvoice(IXVILIA.LIB.Library.objSettings _objSettings, string _jsonIn, string _taxcode, string _apiDownloadFile)
        {
            // Locals are declared ahead of the try blocks so the catch handlers and the output-log
            // write at the end can still read them. _IsError receives the bool returned by
            // _createDataSendInvoice1, and a true value sends control into the branch that saves
            // the invoice. _strIdTraLoiBTH becomes "ERROR-SYS" when signing or sending fails.
            // _json_ketqua then carries the error JSON that later goes into the synchronization
            // log.
            string _return = "";
            bool _IsError = false;
            // _dtDate is the client-side current time taken from settings. It supplies the time
            // part of the log file name, the upper bound of the date check, the date used to pick
            // the active service package, the convert-PDF log folder and the system log date.
            DateTime _dtDate = IXVILIA.LIB.Library.vDateTime._getDateTimeClient(_objSettings);
            string _nameFileInput = "";
            string _pathTempt = "";
            string _strIdTraLoiBTH = "";
            IXVILIA.LIB.Model.InvoiceCrmModel jsonData = new IXVILIA.LIB.Model.InvoiceCrmModel();
            IXVILIA.LIB.Model.InvoiceModel _objInvoice = new LIB.Model.InvoiceModel();
            string _json_ketqua = "";
            string _xmlErrorSendToGateWay = "";
            // _invoiceOrther starts as an empty model, so the non-null check before numbering
            // passes unless a by-reference call replaces it with null. The delete path points it
            // at the same object as _objInvoice.
            LIB.Model.InvoiceModel _invoiceOrther = new LIB.Model.InvoiceModel();
            LIB.Model.FormTypeModel _objFormType = new LIB.Model.FormTypeModel();
            LIB.Model.UserModel _objUser = new LIB.Model.UserModel();
            // strid_SYN may be filled by reference when a new invoice number is taken. A non-empty
            // value makes _IsSyn true and is the key used to look up an existing synchronization
            // record; when no record is found it is replaced by a new GUID.
            string strid_SYN = "";
            List<IXVILIA.LIB.Category.objGennerateSelectBox> _lstDataInput = new List<LIB.Category.objGennerateSelectBox>();
            XmlDocument _xmlDoc;
            // _noPrintConvert keeps the request's no_print_convert value. When it converts to
            // true, no convert PDF is rendered and content_file_convert in the main-path reply is
            // an empty string.
            string _noPrintConvert = "";
            try
            {
                _dtDate = IXVILIA.LIB.Library.vDateTime._getDateTimeClient(_objSettings);
                try
                {
                    // A malformed body makes DeserializeObject throw, and the catch closing this
                    // block turns that into an error reply carrying the exception text.
                    jsonData = Newtonsoft.Json.JsonConvert.DeserializeObject<IXVILIA.LIB.Model.InvoiceCrmModel>(_jsonIn);
                    _xmlDoc = new XmlDocument();
                    // The error-code list DM_MA_LOI.xml is read from PathFileXml when that setting
                    // is non-empty, otherwise from Publib.PathXMLDataList. The file name is
                    // appended by plain concatenation, so the folder value must already end with a
                    // path separator.
                    _xmlDoc.Load((LIB.Library.vString._getValueToString(_objSettings.PathFileXml) == ""
                        ? IXVILIA.LIB.Library.Publib.PathXMLDataList : _objSettings.PathFileXml) + "DM_MA_LOI.xml");
                    // _lstDataInput is the list built from that XML under Xml._pathRootXml. It is
                    // only handed on to _createDataSendInvoice1 below.
                    _lstDataInput = IXVILIA.LIB.Library.Xml._createListObject(_xmlDoc.InnerXml, new IXVILIA.LIB.Category.objGennerateSelectBox(), IXVILIA.LIB.Library.Xml._pathRootXml);
                    _xmlErrorSendToGateWay = "";
                    // The request must carry a data object with at least one item. A missing data
                    // object yields the invalid-input reply near the end, while a null item list
                    // throws and is reported by the catch.
                    if (jsonData.data != null && jsonData.data.item.Count > 0)
                    {
                        // Only a single item is accepted; two or more items get the
                        // one-invoice-only error reply. The foreach below therefore runs exactly
                        // once.
                        if (jsonData.data.item.Count == 1)
                        {
                            #region
                            foreach (IXVILIA.LIB.Model.InvoiceCrmModel.item item in jsonData.data.item)
                            {
                                bool _isInvoice = true;
                                _noPrintConvert = item.invoice.no_print_convert;
                                // The log file stem is the invoice date in ddMMyyyy, falling back
                                // to _dtDate when invoice_date is null, then a space and the
                                // current time in HHmmss. Example: invoice date 5 March 2024
                                // processed at 14:07:09 gives "05032024 140709".
                                _nameFileInput = (item.invoice.invoice_date ?? _dtDate).ToString("ddMMyyyy") + " " + _dtDate.ToString("HHmmss");
                                // With a receipt number such as "A/1", the cleaned number is
                                // prefixed, giving "A_1_05032024 140709". The same stem names the
                                // input log, the output log and the convert PDF, which ties the
                                // three files of one request together.
                                if (LIB.Library.vString._getValueToString(item.invoice.receipts_no) != "")
                                {
                                    _nameFileInput = _getFileNamePart(LIB.Library.vString._getValueToString(item.invoice.receipts_no)) + "_" + _nameFileInput;
                                }
                                // The log folder for this request is derived from the invoice date
                                // and the "nhanHoaDonFromERP" category under PathFileTempt. The
                                // output log at the end goes to the same folder.
                                _pathTempt = LIB.Library.Files._getPathTemptLogs(item.invoice.invoice_date, "nhanHoaDonFromERP", _objSettings.PathFileTempt);
                                try
                                {
                                    // The raw request is saved before any check runs. A write
                                    // failure is swallowed, so this logging cannot stop the
                                    // export.
                                    System.IO.File.WriteAllText(_pathTempt + "\\" + _nameFileInput + "_input.json", _jsonIn);
                                }
                                catch
                                {

                                }

                                if (_isInvoice)
                                {
                                    #region 
                                    IXVILIA.LIB.Model.InvoiceModel _invoiceTrungSo = null;
                                    // A positive invoice_number means the caller refers to an
                                    // invoice that already holds a number. Held invoices with
                                    // status GIU_SO or CHO_KY are loaded for the form release,
                                    // with the filter passed as one semicolon-separated string,
                                    // and the one carrying the same number is picked.
                                    if (LIB.Library.NumberUtils._attemptConvertInt(item.invoice.invoice_number) > 0)
                                    {
                                        IXVILIA.LIB.Find.FindInvoice _find = new LIB.Find.FindInvoice();
                                        _find.TrangThai = "GIU_SO;CHO_KY";
                                        List<IXVILIA.LIB.Model.InvoiceModel> _lstInvx = IXVILIA.LIB.Model.InvoiceModel._loadDataKeepNumber(_objSettings, item.invoice.id_form_release, 0, _find);
                                        if (_lstInvx.Count > 0 && _lstInvx != null)
                                        {
                                            _invoiceTrungSo = _lstInvx.Where(p => p.C_INVOICE_NUMBER == LIB.Library.NumberUtils._attemptConvertInt(item.invoice.invoice_number)).FirstOrDefault();
                                        }
                                        // When no held invoice has that number, the call ends at
                                        // once with an error reply. Like every early return in
                                        // this method, this skips the output log written at the
                                        // end.
                                        if (_invoiceTrungSo == null)
                                        {
                                            _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Hóa đơn chờ ký không tồn tại" });
                                            return _return;
                                        }
                                        else if (item.invoice.invoice_date.Value.Date != _invoiceTrungSo.C_INVOICE_DATE.Value.Date)
                                        {
                                            _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Ngày hóa đơn chờ ký không khớp với ngày hóa đơn erp" });
                                            return _return;
                                        }
                                    }
                                    // _isInvoiceDieuChinh repeats the positive-number test above.
                                    // When it is true, the held invoice was found, because a
                                    // missing one has already returned.
                                    bool _isInvoiceDieuChinh = false;
                                    if (LIB.Library.NumberUtils._attemptConvertInt(item.invoice.invoice_number) > 0)
                                    {
                                        _isInvoiceDieuChinh = true;
                                    }
                                    string _validInv = "";
                                    // The form release is loaded for every path. A null result is
                                    // rejected later, together with the tax-authority status
                                    // check.
                                    IXVILIA.LIB.Model.FormReleaseModel _objFormRelease = IXVILIA.LIB.Model.FormReleaseModel._loadDataById(_objSettings, item.invoice.id_form_release);

                                    // Field and date validation applies only to a new invoice (no
                                    // number supplied) with adjustment_type "1". Other adjustment
                                    // types, and requests with a number, go straight to the
                                    // form-release check.
                                    if (!_isInvoiceDieuChinh && LIB.Library.vString._getValueToString(item.invoice.adjustment_type) == "1")
                                    {
                                        // The date checks below overwrite the message from
                                        // _validDataByJson. A date error is therefore reported in
                                        // preference to a field error, and the field error
                                        // survives only when the date passes.
                                        _validInv = IXVILIA.LIB.Model.InvoiceModel._validDataByJson(_objSettings, item);
                                        if (item.invoice.invoice_date == null || item.invoice.invoice_date.Value == DateTime.MinValue)
                                        {
                                            _validInv = "Ngày hóa đơn không được để trống hoặc ngày hóa đơn không hợp lệ";
                                        }
                                        else
                                        {
                                            // The date may not be later than today. It may be
                                            // earlier than today only when it is not earlier than
                                            // the latest invoice date already recorded for this
                                            // form release. Example: today is the 15th and the
                                            // latest recorded date is the 12th; the 10th is
                                            // rejected, the 13th and the 15th pass, and the 16th
                                            // is rejected as a future date.
                                            DateTime _maxDateInvoice = IXVILIA.LIB.Model.InvoiceModel._getInvoiceDateMax(_objSettings, _objFormRelease); //lay ngay lon nhat trong hoa don
                                            if (item.invoice.invoice_date.Value.Date > _dtDate.Date)
                                            {
                                                _validInv = "Ngày hóa đơn không được lớn hơn ngày hiện tại";
                                            }
                                            else if (item.invoice.invoice_date.Value.Date < _dtDate.Date
                                                && item.invoice.invoice_date.Value.Date < _maxDateInvoice.Date)
                                            {
                                                _validInv = "Ngày hóa đơn không được nhỏ hơn ngày hiện tại";
                                            }
                                        }
                                    }

                                    #endregion
                                    // An empty message means the request passed validation, or
                                    // that no validation was run for this path.
                                    if (_validInv == "")
                                    {


                                        #region
                                        // The form release must exist and its
                                        // C_TAX_AUTHORITIES_STATUS must equal "DA_TB_THUE";
                                        // otherwise the reply carries the form-release error.
                                        if (_objFormRelease != null && _objFormRelease.C_TAX_AUTHORITIES_STATUS == "DA_TB_THUE")
                                        {
                                            // The form type is resolved from the form release. It
                                            // supplies the number form, symbol, invoice type, unit
                                            // info and multi-page flag used below.
                                            _objFormType = IXVILIA.LIB.Model.FormTypeModel._loadDataByTPPH(_objSettings, _objFormRelease);
                                            XmlDocument _xmlZip = null;
                                            // Only the first unit returned by _loadData is used;
                                            // with none, the account error is returned. After
                                            // this, the user is created or fetched from the
                                            // request's user and department fields together with
                                            // _taxcode.
                                            IXVILIA.LIB.Model.UnitModel _objUnit = IXVILIA.LIB.Model.UnitModel._loadData(_objSettings).FirstOrDefault();
                                            if (_objUnit != null)
                                            {
                                                //lấy về user
                                                _objUser = IXVILIA.LIB.Model.UserModel._createUser(_objSettings, item.invoice.id_user_name, item.invoice.user_name, item.invoice.department_code, item.invoice.department_name, _taxcode);

                                                // _lstInvoiceForSend will hold just this invoice
                                                // when it is sent. The two output objects are passed
                                                // by reference to the sending call, which may
                                                // replace them. The success object is re-created
                                                // later if it comes back null.
                                                List<IXVILIA.LIB.Model.InvoiceModel> _lstInvoiceForSend = new List<LIB.Model.InvoiceModel>();
                                                IXVILIA.LIB.Library.vAPI.OutputData.dataOutSuccess _outPutSuccess = new LIB.Library.vAPI.OutputData.dataOutSuccess();
                                                IXVILIA.LIB.Library.vAPI.OutputData.dataOutError _outPutError = new LIB.Library.vAPI.OutputData.dataOutError();
                                                // The invoice model is obtained in one of three
                                                // ways. A request with a number rebuilds it from the
                                                // JSON over the held invoice. adjustment_type "7"
                                                // loads an existing invoice to delete. Anything else
                                                // builds a fresh model from the JSON.
                                                if (_isInvoiceDieuChinh)
                                                {
                                                    if (_invoiceTrungSo != null)
                                                    {
                                                        _objInvoice = IXVILIA.LIB.Model.InvoiceModel._getInvoiceByJson(_objInvoice, _objSettings, _objFormRelease, _objFormType,
                                                        item, ref _invoiceOrther, _objUnit, _objUser, _dtDate);
                                                        // The JSON-built model takes over the held invoice's
                                                        // keys, status, creation date, invoice date and
                                                        // number. The later update therefore writes over
                                                        // that existing record instead of creating a new
                                                        // one, and the JSON's own date and number are
                                                        // replaced.
                                                        _objInvoice.PK_INVOICE = _invoiceTrungSo.PK_INVOICE;
                                                        _objInvoice.FK_INVOICE_ID = _invoiceTrungSo.FK_INVOICE_ID;
                                                        _objInvoice.FK_ORIGINAL_INVOICE_ID = _invoiceTrungSo.FK_ORIGINAL_INVOICE_ID;
                                                        _objInvoice.C_STATUS = _invoiceTrungSo.C_STATUS;
                                                        _objInvoice.C_CREATE_DATE = _invoiceTrungSo.C_CREATE_DATE;
                                                        _objInvoice.C_INVOICE_DATE = _invoiceTrungSo.C_INVOICE_DATE;
                                                        _objInvoice.C_INVOICE_NUMBER = _invoiceTrungSo.C_INVOICE_NUMBER;
                                                        _objInvoice.C_INVOICE_NUMBER_TEMPT = _invoiceTrungSo.C_INVOICE_NUMBER;
                                                        _objInvoice.C_EXPORT_FORM = "XUAT_VA_KY";
                                                    }
                                                    else
                                                    {
                                                        //tạo từ đồng bộ
                                                        _objInvoice = IXVILIA.LIB.Model.InvoiceModel._getInvoiceById(_objSettings, item.invoice.id);
                                                        _objInvoice.C_INVOICE_DATE = item.invoice.invoice_date;
                                                        _objInvoice.QRCode = IXVILIA.LIB.Model.InvoiceModel._getQRCode(_objUnit, _objInvoice, _invoiceOrther);
                                                        _objInvoice._lstSanPham = IXVILIA.LIB.Model.GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, _objInvoice);
                                                    }
                                                }
                                                else
                                                {
                                                    // Delete path: the invoice is looked up by its CRM
                                                    // id within the form release. It is marked HD_XOA
                                                    // with the deleting user, its file link is cleared
                                                    // and its goods lines are loaded.
                                                    if (LIB.Library.vString._getValueToString(item.invoice.adjustment_type) == "7")//xóa hóa đơn
                                                    {
                                                        _objInvoice = IXVILIA.LIB.Model.InvoiceModel._getInvoiceByIdCrm(_objSettings, item.invoice.id, item.invoice.id_form_release);
                                                        _objInvoice.FK_USER_DELETE = item.invoice.id_user_name;
                                                        _objInvoice.C_LINK_FILE = "";
                                                        _objInvoice.C_PROCESS_INVOICE_STATUS = "HD_XOA";
                                                        _objInvoice._lstSanPham = IXVILIA.LIB.Model.GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, _objInvoice);
                                                        // _invoiceOrther now refers to the same object as
                                                        // _objInvoice, so every later change to one shows
                                                        // through the other.
                                                        _invoiceOrther = _objInvoice;
                                                        // The delete date is the machine's local
                                                        // DateTime.Now, not _dtDate. The checks below read
                                                        // it back from the dd/MM/yyyy display string, so the
                                                        // time of day is not carried into the comparison.
                                                        _objInvoice.C_DELETE_DATE = DateTime.Now;
                                                        _objInvoice.NgayHuy_Display = _objInvoice.C_DELETE_DATE.Value.ToString("dd/MM/yyyy");
                                                        // A deletion must happen before a cutoff that
                                                        // depends on the unit's report period. "quy",
                                                        // compared after lowercasing, selects quarterly
                                                        // cutoffs; any other value, including empty, selects
                                                        // the monthly rule. A delete date on or after the
                                                        // cutoff returns an error.
                                                        string reportPeriod = LIB.Library.vString._getValueToString(_objUnit.C_REPORT_PERIOD).ToLower();

                                                        switch (reportPeriod)
                                                        {
                                                            case "quy":
                                                                {
                                                                    // Quarterly cutoffs come from _getQuy on the invoice
                                                                    // date. Quarter "1" gives 30 April, "2" gives 30
                                                                    // July and "3" gives 30 October of the same year.
                                                                    // Example: an invoice of 10 February 2024 can be
                                                                    // deleted up to 29 April 2024; on 30 April the
                                                                    // deletion is refused.
                                                                    if (_getQuy(_objInvoice.C_INVOICE_DATE) == "1")
                                                                    {
                                                                        DateTime _nextDate = new DateTime(_objInvoice.C_INVOICE_DATE.Value.Year, 4, 30);
                                                                        if (LIB.Library.vDateTime._convertToDataTime(_objInvoice.NgayHuy_Display) >= _nextDate)
                                                                        {
                                                                            string _kq = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Ngày hủy trước ngày 30 của quý tiếp theo" });
                                                                            _return = _kq;
                                                                            return _return;
                                                                        }
                                                                    }
                                                                    if (_getQuy(_objInvoice.C_INVOICE_DATE) == "2")
                                                                    {
                                                                        DateTime _nextDate = new DateTime(_objInvoice.C_INVOICE_DATE.Value.Year, 7, 30);
                                                                        if (LIB.Library.vDateTime._convertToDataTime(_objInvoice.NgayHuy_Display) >= _nextDate)
                                                                        {
                                                                            string _kq = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Ngày hủy trước ngày 30 của quý tiếp theo" });
                                                                            _return = _kq;
                                                                            return _return;
                                                                        }
                                                                    }
                                                                    if (_getQuy(_objInvoice.C_INVOICE_DATE) == "3")
                                                                    {
                                                                        DateTime _nextDate = new DateTime(_objInvoice.C_INVOICE_DATE.Value.Year, 10, 30);
                                                                        if (LIB.Library.vDateTime._convertToDataTime(_objInvoice.NgayHuy_Display) >= _nextDate)
                                                                        {
                                                                            string _kq = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Ngày hủy trước ngày 30 của quý tiếp theo" });
                                                                            _return = _kq;
                                                                            return _return;
                                                                        }
                                                                    }
                                                                    if (_getQuy(_objInvoice.C_INVOICE_DATE) == "4")
                                                                    {
                                                                        // For quarter "4" the cutoff is 30 January of the
                                                                        // following year. Example: an invoice of 20 November
                                                                        // 2024 can be deleted until 29 January 2025.
                                                                        DateTime _nextDate = new DateTime(_objInvoice.C_INVOICE_DATE.Value.AddYears(1).Year, 1, 30);
                                                                        if (LIB.Library.vDateTime._convertToDataTime(_objInvoice.NgayHuy_Display) >= _nextDate)
                                                                        {
                                                                            string _kq = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Ngày hủy trước ngày 30 của quý tiếp theo" });
                                                                            _return = _kq;
                                                                            return _return;
                                                                        }
                                                                    }
                                                                }
                                                                break;
                                                            default:
                                                                {
                                                                    // Monthly rule: the cutoff is the 30th of the month
                                                                    // after the invoice month, or the 28th when that
                                                                    // month is February. Example: 15 January 2024 gives
                                                                    // 28 February 2024, and 31 March 2024 gives 30 April
                                                                    // 2024.
                                                                    int _month = _objInvoice.C_INVOICE_DATE.Value.AddMonths(1).Month;
                                                                    DateTime _nextDate = new DateTime(_objInvoice.C_INVOICE_DATE.Value.Year, _month, _month == 2 ? 28 : 30);
                                                                    // A December invoice yields month 1, so the year is
                                                                    // moved forward. Example: 10 December 2024 gives 30
                                                                    // January 2025 rather than 30 January 2024.
                                                                    if (_month == 1)
                                                                    {
                                                                        _nextDate = new DateTime(_objInvoice.C_INVOICE_DATE.Value.Year + 1, _month, _month == 2 ? 28 : 30);
                                                                    }
                                                                    if (LIB.Library.vDateTime._convertToDataTime(_objInvoice.NgayHuy_Display) >= _nextDate)
                                                                    {
                                                                        string _kq = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Ngày hủy trước ngày 30 của tháng tiếp theo" });
                                                                        _return = _kq;
                                                                        return _return;
                                                                    }
                                                                }
                                                                break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // New invoices and other adjustment types are built
                                                        // from the JSON using the request's own invoice
                                                        // date. A null invoice_date throws here and is
                                                        // reported by the catch.
                                                        _objInvoice = IXVILIA.LIB.Model.InvoiceModel._getInvoiceByJson(_objInvoice, _objSettings, _objFormRelease, _objFormType,
                                                        item, ref _invoiceOrther, _objUnit, _objUser, item.invoice.invoice_date.Value);
                                                    }
                                                }
                                                // Every path stamps the invoice with the user
                                                // resolved above.
                                                _objInvoice.FK_USER = _objUser.PK_USER;
                                                // An active service package at _dtDate is required,
                                                // and the package is also handed to the numbering
                                                // call. Without one, the package-expired error is
                                                // returned.
                                                IXVILIA.LIB.Model.ServicePackageModel _objPackage = IXVILIA.LIB.Model.ServicePackageModel._layGoiKichHoatDangSuDung(_objSettings, _objUnit, _dtDate);
                                                if (_objPackage != null)
                                                {
                                                    string _msgDeDem = "";
                                                    // Processing continues when _checkExistInvoiceCrm
                                                    // does not find this invoice. It also continues for
                                                    // deletes and for requests with a number, which
                                                    // refer to existing invoices. Otherwise the reply
                                                    // carries the code HE017:LOI_IHD.
                                                    if (!IXVILIA.LIB.Model.InvoiceModel._checkExistInvoiceCrm(_objSettings, _objInvoice)
                                                        || LIB.Library.vString._getValueToString(item.invoice.adjustment_type) == "7" || _isInvoiceDieuChinh
                                                        )
                                                    {
                                                        List<XtraReport> _lstReport = new List<XtraReport>();
                                                        XtraReport _report = new XtraReport();
                                                        // Only adjustment_type "1" renders the report here.
                                                        // For other types, _report stays the XtraReport
                                                        // constructed just above and is not null. _msgDeDem
                                                        // is filled by reference and passed on to PDF
                                                        // creation and sending.
                                                        if (LIB.Library.vString._getValueToString(item.invoice.adjustment_type) == "1"
                                                            )
                                                        {
                                                            _report = _loadReport(_objSettings, ref _lstReport, _objFormType,
                                                    _objUnit, _objUser, _objInvoice, _objInvoice._lstSanPham, new List<objLien>(), "", false, ref _msgDeDem);
                                                        }

                                                        // A rendered report may span more than one page only
                                                        // when the form type's C_IS_MULTI_PAGES converts to
                                                        // true; otherwise the page-overflow error is
                                                        // returned.
                                                        if (_report != null && (_report.Pages.Count <= 1 || LIB.Library.NumberUtils._attemptConvertBool(_objFormType.C_IS_MULTI_PAGES)))
                                                        {

                                                            // _invoiceOrther is non-null here unless a
                                                            // by-reference call above set it to null. In that
                                                            // case the original-invoice error is returned.
                                                            if (_invoiceOrther != null)
                                                            {
                                                                #region lấy hóa đơn
                                                                string messageNumber = "";
                                                                if (LIB.Library.vString._getValueToString(item.invoice.adjustment_type) == "1"
                                                                )
                                                                {
                                                                    // A number is taken only for type "1" without a
                                                                    // supplied number. _getNoInvoiceAndCreateInv returns
                                                                    // the number, reports a problem through
                                                                    // messageNumber and may fill strid_SYN. The unit
                                                                    // info text is copied from the form type afterwards.
                                                                    if (LIB.Library.NumberUtils._attemptConvertInt(item.invoice.invoice_number) == 0)

                                                                    {
                                                                        _xmlZip = null; _objInvoice.C_INVOICE_NUMBER = IXVILIA.LIB.Model.GetNoInvoice._getNoInvoiceAndCreateInv(_objSettings, _objFormRelease, _objInvoice, _objUnit, _objPackage,
                                                                            ref messageNumber, _isInvoiceDieuChinh, false, ref strid_SYN, ref _xmlZip, false, null);
                                                                        _objInvoice.C_UNIT_INFO = _objFormType.C_UNIT_INFO;
                                                                    }
                                                                    // When numbering reported a problem for a new
                                                                    // invoice, the invoice row is deleted by its key.
                                                                    // messageNumber then becomes the error reply below.
                                                                    if (!_isInvoiceDieuChinh && messageNumber != "")
                                                                    {
                                                                        string _messageErrDelete = "";
                                                                        IXVILIA.LIB.Model.InvoiceModel._deletes(_objSettings, _objInvoice.PK_INVOICE, ref _messageErrDelete);
                                                                    }
                                                                }
                                                                // C_INVOICE_NUMBER_TEMPT mirrors the final number on
                                                                // every path.
                                                                _objInvoice.C_INVOICE_NUMBER_TEMPT = _objInvoice.C_INVOICE_NUMBER;
                                                                if (messageNumber == "")
                                                                {
                                                                    // A number that does not convert to a positive int
                                                                    // gets the numbering-failure error instead of being
                                                                    // sent.
                                                                    if (LIB.Library.NumberUtils._attemptConvertInt(_objInvoice.C_INVOICE_NUMBER) > 0)
                                                                    {
                                                                        // IsSignAfter leaves the invoice waiting for
                                                                        // signature (CHO_KY). Otherwise it is marked DA_XUAT
                                                                        // with export form XUAT_VA_KY.
                                                                        _objInvoice.C_STATUS = _objSettings._oSystemPara.IsSignAfter ? "CHO_KY" : "DA_XUAT";
                                                                        if (_objInvoice.C_STATUS == "DA_XUAT")
                                                                        {
                                                                            _objInvoice.C_EXPORT_FORM = "XUAT_VA_KY";
                                                                        }
                                                                        string _xmlErrorSendToGateWay1 = "";
                                                                        try
                                                                        {
                                                                            // The send list holds this one invoice only.
                                                                            _lstInvoiceForSend.Add(_objInvoice);

                                                                            string _xmlDataInvoice = "";
                                                                            string _xmlInvoiceAfterSignForSupper = "";
                                                                            string _xmlInvoiceAfterSign2 = "";
                                                                            // Type "1" gets a verify code. Random strings of
                                                                            // LenghtVerifyInvoice characters are drawn until
                                                                            // _checkExitVerifyInvoice reports the code unused,
                                                                            // so the loop ends only when a free code is found.
                                                                            if (LIB.Library.vString._getValueToString(item.invoice.adjustment_type) == "1")
                                                                            {
                                                                                string _verifyCode = "";
                                                                                do
                                                                                {
                                                                                    _verifyCode = LIB.Library.vString._randomString(IXVILIA.LIB.Admin.Config.LenghtVerifyInvoice);
                                                                                }
                                                                                while (IXVILIA.LIB.Model.InvoiceModel._checkExitVerifyInvoice(_objSettings, null, _verifyCode));
                                                                                _objInvoice.C_VERIFY_INVOICE_CODE = _verifyCode;
                                                                            }

                                                                            //tạo file xml và ký rồi chuyển sang string
                                                                            _xmlInvoiceAfterSignForSupper = vPdf._createFilePDF(_objSettings, _objFormType, null,
                                                                           _objInvoice, _objInvoice._lstSanPham, _objUnit, new IXVILIA.LIB.Model.UserModel(), ref _xmlDataInvoice, ref _xmlInvoiceAfterSign2, ref _msgDeDem);
                                                                            // _createFilePDF, called just above, returns the
                                                                            // signed XML kept in _xmlInvoiceAfterSignForSupper
                                                                            // and fills _xmlDataInvoice and
                                                                            // _xmlInvoiceAfterSign2 by reference. A non-empty
                                                                            // _xmlInvoiceAfterSign2 is treated as failure text.
                                                                            // This flag becomes true after such a failure, so
                                                                            // the retry pass does not call the sending service.
                                                                            bool _isTryCreateFilePDFAgain = false;


                                                                            // Runs at most two passes. If signing produced no
                                                                            // failure text, the first pass does the work and
                                                                            // leaves with the break after the inner loop.
                                                                            // Otherwise the code after the if records the
                                                                            // failure as ERROR-SYS, sets _IsError to true and
                                                                            // clears the text, so the second pass skips sending
                                                                            // and goes straight to saving.
                                                                            while (true)//Xử lý timeout nếu có lỗi thì gửi lại
                                                                            {
                                                                                if (_xmlInvoiceAfterSign2 == "")
                                                                                {
                                                                                    if (!_isTryCreateFilePDFAgain)
                                                                                    {
                                                                                        // _createDataSendInvoice1 sends the signed invoice
                                                                                        // and returns the bool stored in _IsError. It fills
                                                                                        // the error and success outputs and
                                                                                        // _xmlErrorSendToGateWay by reference.
                                                                                        _IsError = IXVILIA.LIB.Model.InvoiceModel._createDataSendInvoice1(_objSettings, _lstInvoiceForSend, _invoiceOrther, _objInvoice._lstSanPham,
                                                                                   _objUnit, _objFormType, _lstDataInput, _xmlInvoiceAfterSignForSupper, ref _outPutError, ref _outPutSuccess, null,
                                                                                    ref _xmlErrorSendToGateWay, null, _msgDeDem, null, false, null);
                                                                                    }
                                                                                    // Also runs at most twice. A true _IsError saves the
                                                                                    // invoice, builds the reply and breaks. A false one
                                                                                    // either sets an error reply and leaves, for
                                                                                    // requests with a number, or records the error JSON,
                                                                                    // sets _IsError to true and loops once more, so a
                                                                                    // new invoice is still saved and logged as
                                                                                    // ERROR-SYS.
                                                                                    while (true)
                                                                                    {
                                                                                        if (_IsError)
                                                                                        {
                                                                                            // The success output may come back null from the
                                                                                            // by-reference call. It is re-created here because
                                                                                            // its data and message are read below.
                                                                                            if (_outPutSuccess == null) { _outPutSuccess = new LIB.Library.vAPI.OutputData.dataOutSuccess(); }
                                                                                            _objInvoice.C_STATUS = _objSettings._oSystemPara.IsSignAfter ? "CHO_KY" : "DA_XUAT";

                                                                                            // When the gateway answered with invoice data, its
                                                                                            // id and PDF download link are stored on the
                                                                                            // invoice.
                                                                                            if (_outPutSuccess.data != null && _outPutSuccess.data.invoice != null)
                                                                                            {
                                                                                                _objInvoice.FK_INVOICE_ID = _outPutSuccess.data.invoice.id;
                                                                                                _objInvoice.C_LINK_FILE = _outPutSuccess.data.invoice.link_download_pdf;
                                                                                            }
                                                                                            // The three flags start true and are cleared by the
                                                                                            // step they guard. Any false flag makes the reply
                                                                                            // status "error".
                                                                                            bool _IsUpdateOK = true;
                                                                                            bool _IsFileOK = true;
                                                                                            bool _IsSynOK = true;
                                                                                            try
                                                                                            {
                                                                                                // With IsSynchronousInvoiceAfter, the gateway's raw
                                                                                                // error text is stored base64-encoded on the
                                                                                                // invoice. An encoding failure is ignored.
                                                                                                if (_objSettings._oSystemPara.IsSynchronousInvoiceAfter)
                                                                                                {
                                                                                                    _objInvoice.C_DATA_ERROR_GW = IXVILIA.LIB.Library.Security._base64Encode(_xmlErrorSendToGateWay);
                                                                                                }
                                                                                            }
                                                                                            catch (Exception)
                                                                                            {

                                                                                            }
                                                                                            // The goods replacement, customer, email, file and
                                                                                            // attachment steps and both log regions run only
                                                                                            // when this save succeeds.
                                                                                            _IsUpdateOK = IXVILIA.LIB.Model.InvoiceModel._update(_objSettings, _objInvoice, true);

                                                                                            // For a request with a number, the held invoice's
                                                                                            // goods lines are deleted and the JSON-built lines
                                                                                            // are re-inserted one by one under the invoice key,
                                                                                            // so the stored lines match the request.
                                                                                            if (_IsUpdateOK && LIB.Library.NumberUtils._attemptConvertInt(item.invoice.invoice_number) > 0)
                                                                                            {
                                                                                                IXVILIA.LIB.Model.GoodsRelateInvoiceModel._deleteByInvoice(_objSettings, _objInvoice);
                                                                                                foreach (IXVILIA.LIB.Model.GoodsRelateInvoiceModel _objGoods in _objInvoice._lstSanPham)
                                                                                                {
                                                                                                    _objGoods.FK_INVOICE = _objInvoice.PK_INVOICE;
                                                                                                    IXVILIA.LIB.Model.GoodsRelateInvoiceModel._update(_objSettings, _objGoods, false);
                                                                                                }
                                                                                            }
                                                                                            if (_IsUpdateOK)
                                                                                            {
                                                                                                #region khach hang

                                                                                                IXVILIA.LIB.Model.CustomerModel _customerModel = null;

                                                                                                // A customer id in the request is looked up, and an
                                                                                                // unknown id creates a customer record from the
                                                                                                // request fields. Failures here are swallowed and do
                                                                                                // not change the reply.
                                                                                                if (LIB.Library.vString._getValueToString(item.customer.id) != "")
                                                                                                {
                                                                                                    try
                                                                                                    {
                                                                                                        _customerModel = IXVILIA.LIB.Model.CustomerModel._getDataById(_objSettings, LIB.Library.vString._getValueToString(item.customer.id));
                                                                                                        if (_customerModel == null)
                                                                                                        {
                                                                                                            // C_CUSTOMER_OBJECT is DOANH_NGHIEP when a tax
                                                                                                            // number is present and CA_NHAN otherwise. C_ORDER
                                                                                                            // comes from _getOrder.
                                                                                                            _customerModel = new LIB.Model.CustomerModel
                                                                                                            {
                                                                                                                PK_CUSTOMER=item.customer.id,
                                                                                                                C_CODE=item.customer.code,
                                                                                                                C_TAX_CODE=item.customer.tax_number,
                                                                                                                C_NAME=item.customer.unit_name,
                                                                                                                C_ADRESS=item.customer.address,
                                                                                                                C_CONTACT_NAME=item.customer.contact,
                                                                                                                C_EMAIL=item.customer.email,
                                                                                                                C_CUSTOMER_OBJECT = 
                                                                                                                LIB.Library.vString._getValueToString(item.customer.tax_number) != "" ? "DOANH_NGHIEP" : "CA_NHAN",
                                                                                                                C_STATUS="HOAT_DONG",
                                                                                                                C_ORDER=
                                                                                                                IXVILIA.LIB.Model.CustomerModel._getOrder(_objSettings)
                                                                                                            };
                                                                                                            IXVILIA.LIB.Model.CustomerModel._update(_objSettings, _customerModel, false);
                                                                                                        }
                                                                                                    }
                                                                                                    catch (Exception ex)
                                                                                                    {

                                                                                                    }

                                                                                                }
                                                                                                #endregion
                                                                                                #region Gửi mail cho khách hàng
                                                                                                try
                                                                                                {
                                                                                                    // Automatic email goes out only for type "1", when
                                                                                                    // email is configured (IsConigEmail) and
                                                                                                    // IsAlwaysSendEmailAfterExport is true. Any
                                                                                                    // exception in this region is swallowed.
                                                                                                    if (LIB.Library.vString._getValueToString(item.invoice.adjustment_type) == "1"
                                                                                                    )
                                                                                                    {
                                                                                                        if (_objSettings._oConfigEmail != null && _objSettings._oConfigEmail.IsConigEmail)
                                                                                                        {
                                                                                                            //Kiểm tra config thiết lập gửi mail tự động hay không nếu được thiết lập thì gửi mail cho khách hàng
                                                                                                            if (_objSettings._oSystemPara.IsAlwaysSendEmailAfterExport == true)
                                                                                                            {
                                                                                                                string _toEmail = "";
                                                                                                                // The stored customer's email wins. The request's
                                                                                                                // email is used when no customer was found or the
                                                                                                                // stored address is empty. With neither, nothing is
                                                                                                                // sent.
                                                                                                                if (_customerModel != null || LIB.Library.vString._getValueToString(item.customer.email) != "")
                                                                                                                {
                                                                                                                    if (_customerModel != null && LIB.Library.vString._getValueToString(_customerModel.C_EMAIL) != "")
                                                                                                                    {
                                                                                                                        _toEmail = LIB.Library.vString._getValueToString(_customerModel.C_EMAIL);
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        _toEmail = LIB.Library.vString._getValueToString(item.customer.email);
                                                                                                                    }
                                                                                                                }
                                                                                                                if (LIB.Library.vString._getValueToString(_toEmail) != "")
                                                                                                                {
                                                                                                                    // The recipient is written to the object returned by
                                                                                                                    // Clone. That object is what the mail, the
                                                                                                                    // receive-status update and the process log use.
                                                                                                                    IXVILIA.LIB.Model.InvoiceModel _objInvoiceNew = (IXVILIA.LIB.Model.InvoiceModel)_objInvoice.Clone();
                                                                                                                    _objInvoiceNew.C_CONTACT_EMAIL = _toEmail;
                                                                                                                    string _messageSend = IXVILIA.LIB.Model.objConfigEmail._sendMail(_objSettings, _objInvoiceNew);
                                                                                                                    // An empty message from _sendMail means success:
                                                                                                                    // C_STATUS_RECEIVE_INV becomes "1" and a process
                                                                                                                    // entry records the recipient. Otherwise the process
                                                                                                                    // entry records the mail error.
                                                                                                                    if (_messageSend == "")
                                                                                                                    {
                                                                                                                        _objInvoiceNew.C_STATUS_RECEIVE_INV = "1";
                                                                                                                        IXVILIA.LIB.Model.InvoiceModel._updateTrangThaiGuiMail(_objSettings, _objInvoiceNew);
                                                                                                                        IXVILIA.LIB.Model.ProcessModel._update(_objSettings, _objInvoiceNew, _objUser,
                                                                                                                            "Gửi hóa đơn tự động cho khách hàng (" + _toEmail + ")", null);
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        IXVILIA.LIB.Model.ProcessModel._update(_objSettings, _objInvoiceNew, _objUser, "Gửi mail lỗi: " + _messageSend, null);
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                                catch (Exception ex)
                                                                                                {

                                                                                                }
                                                                                                #endregion
                                                                                                #region thêm và cập nhật file
                                                                                                try
                                                                                                {
                                                                                                    // The signed XML is stored as an invoice file unless
                                                                                                    // the form type's C_INVOICE_TYPE is "08HSPT" or the
                                                                                                    // XML is empty. An exception clears _IsFileOK and so
                                                                                                    // turns the reply into an error.
                                                                                                    if (_objFormType.C_INVOICE_TYPE != "08HSPT" && _xmlInvoiceAfterSignForSupper != "")
                                                                                                    {
                                                                                                        IXVILIA.LIB.Model.InvoiceFileModel _objFile = new LIB.Model.InvoiceFileModel(_objInvoice, _xmlInvoiceAfterSignForSupper);
                                                                                                        _IsFileOK = IXVILIA.LIB.Model.InvoiceFileModel._update(_objSettings, _objFile, _objInvoice);
                                                                                                    }
                                                                                                }
                                                                                                catch (Exception ex)
                                                                                                {
                                                                                                    _IsFileOK = false;

                                                                                                }
                                                                                                #endregion

                                                                                                // Attachments from the request are stored on every
                                                                                                // path except deletes. Each file is saved in its own
                                                                                                // try, so one failing file does not stop the others.
                                                                                                if (_objInvoice.C_PROCESS_INVOICE_STATUS != "HD_XOA")
                                                                                                {
                                                                                                    #region thêm file đính kèm nếu có

                                                                                                    if (item.files != null && item.files.Count > 0)
                                                                                                    {
                                                                                                        int _order = 0;
                                                                                                        foreach (IXVILIA.LIB.Model.InvoiceCrmModel.files _objfile in item.files)
                                                                                                        {
                                                                                                            try
                                                                                                            {
                                                                                                                IXVILIA.LIB.Model.AttachFileModel _objattachFile = new LIB.Model.AttachFileModel();
                                                                                                                IXVILIA.LIB.Model.AttachFileModel _objattachFileReturn = null;
                                                                                                                _objattachFile.PK_ATTACH_FILE = Guid.NewGuid().ToString();
                                                                                                                _objattachFile.FK_INVOICE = _objInvoice.PK_INVOICE;
                                                                                                                // The stored path is the unit's user name, the
                                                                                                                // invoice creation date as ddMMyy and time as
                                                                                                                // HHmmss, a backslash, then the file name. Example:
                                                                                                                // user "u", created 5 March 2024 09:08:07, file
                                                                                                                // "a.pdf" gives "u_050324_090807\a.pdf".
                                                                                                                _objattachFile.C_PATH = _objUnit.C_USER_NAME + "_" + _objInvoice.C_CREATE_DATE.Value.ToString("ddMMyy") + "_" + _objInvoice.C_CREATE_DATE.Value.ToString("HHmmss") + "\\" + _objfile.name;
                                                                                                                _objattachFile.C_FILE_CONTENT = _objfile.base64_content;
                                                                                                                // C_ORDER counts 1, 2, 3 in request order, skipping
                                                                                                                // no number even when an earlier file failed.
                                                                                                                _objattachFile.C_ORDER = ++_order;
                                                                                                                _objattachFile.C_VALUE = "";
                                                                                                                _objattachFileReturn = _objattachFile;
                                                                                                                IXVILIA.LIB.Model.AttachFileModel._update(_objSettings, _objattachFileReturn, false);
                                                                                                            }
                                                                                                            catch (Exception ex)
                                                                                                            {

                                                                                                            }
                                                                                                        }
                                                                                                    }

                                                                                                    #endregion
                                                                                                }
                                                                                            }

                                                                                            // The synchronization and system logs are written
                                                                                            // only after a successful save, and each region
                                                                                            // swallows its own exceptions.
                                                                                            if (_IsUpdateOK)
                                                                                            {
                                                                                                #region thêm log 
                                                                                                try
                                                                                                {
                                                                                                    // A synchronization record is written when
                                                                                                    // IsSynchronousInvoiceAfter is on or when signing or
                                                                                                    // sending failed (ERROR-SYS). _IsSynOK is cleared
                                                                                                    // first, so an exception before the save result is
                                                                                                    // known leaves it false and makes the reply "error".
                                                                                                    if (_objSettings._oSystemPara.IsSynchronousInvoiceAfter
                                                                                                    || _strIdTraLoiBTH == "ERROR-SYS")
                                                                                                    {

                                                                                                        _IsSynOK = false;
                                                                                                        string _xmlErrorSynchronous = "";
                                                                                                        // On failure, the whole invoice is serialized as
                                                                                                        // JSON. This text is stored only when there is no
                                                                                                        // gateway error text, which takes precedence.
                                                                                                        if (_strIdTraLoiBTH == "ERROR-SYS")
                                                                                                        {
                                                                                                            _xmlErrorSynchronous = Newtonsoft.Json.JsonConvert.SerializeObject(new { invoice = _objInvoice });
                                                                                                        }
                                                                                                        bool _IsSyn = false;
                                                                                                        // _IsSyn is true when the numbering step supplied
                                                                                                        // strid_SYN, and it is passed to _update with the
                                                                                                        // record.
                                                                                                        if (strid_SYN != "")
                                                                                                        {
                                                                                                            _IsSyn = true;
                                                                                                        }
                                                                                                        IXVILIA.LIB.Model.InvoiceSynModel _objSyn = null;
                                                                                                        try
                                                                                                        {
                                                                                                            // A lookup failure is ignored and treated like a
                                                                                                            // missing record.
                                                                                                            _objSyn = IXVILIA.LIB.Model.InvoiceSynModel._loadDataById(_objSettings, strid_SYN);
                                                                                                        }
                                                                                                        catch
                                                                                                        {
                                                                                                        }
                                                                                                        if (_objSyn == null)
                                                                                                        {
                                                                                                            strid_SYN = Guid.NewGuid().ToString();
                                                                                                            // A new record gets a fresh GUID and status
                                                                                                            // CHUA_DONG_BO; for deletes it takes the key of
                                                                                                            // _invoiceOrther, which here is the same object as
                                                                                                            // _objInvoice. C_CONTENT_INVOICE is the base64
                                                                                                            // gateway error text when present, otherwise the
                                                                                                            // base64 of _xmlErrorSynchronous.
                                                                                                            _objSyn = new LIB.Model.InvoiceSynModel
                                                                                                            {
                                                                                                                PK_SYNCHRONOUS = strid_SYN,
                                                                                                                FK_INVOICE = _objInvoice.C_PROCESS_INVOICE_STATUS == "HD_XOA"
                                                                                                                ? _invoiceOrther.PK_INVOICE
                                                                                                               : _objInvoice.PK_INVOICE,
                                                                                                                C_CONTENT_INVOICE = _xmlErrorSendToGateWay == "" ? LIB.Library.Security._base64Encode(_xmlErrorSynchronous) : LIB.Library.Security._base64Encode(_xmlErrorSendToGateWay),
                                                                                                                C_USER_NAME = _objUser.PK_USER,
                                                                                                                C_STATUS = "CHUA_DONG_BO",
                                                                                                                C_PROCESS_INVOICE_STATUS = _objInvoice.C_PROCESS_INVOICE_STATUS,
                                                                                                                C_CREATE_DATE = LIB.Library.vDateTime._getDateTime(_objSettings),
                                                                                                                C_MESSAGE = _strIdTraLoiBTH
                                                                                                            };

                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            // An existing record keeps its key and status; only
                                                                                                            // the content, process status and message are
                                                                                                            // refreshed.
                                                                                                            _objSyn.C_CONTENT_INVOICE = _xmlErrorSendToGateWay == "" ? LIB.Library.Security._base64Encode(_xmlErrorSynchronous) : LIB.Library.Security._base64Encode(_xmlErrorSendToGateWay);
                                                                                                            _objSyn.C_PROCESS_INVOICE_STATUS = _objInvoice.C_PROCESS_INVOICE_STATUS;
                                                                                                            _objSyn.C_MESSAGE = _strIdTraLoiBTH;
                                                                                                        }

                                                                                                        // _IsSynOK follows the save result. A log row
                                                                                                        // follows only for deletes or recorded failures.
                                                                                                        bool _IsUpdate = IXVILIA.LIB.Model.InvoiceSynModel._update(_objSettings, _objSyn, _IsSyn);
                                                                                                        _IsSynOK = _IsUpdate;
                                                                                                        if (_IsUpdate)
                                                                                                        {
                                                                                                            if (_objInvoice.C_PROCESS_INVOICE_STATUS == "HD_XOA"
                                                                                                            || _strIdTraLoiBTH == "ERROR-SYS")
                                                                                                            {
                                                                                                                IXVILIA.LIB.Model.InvoiceSynchronousLogsModel _objSynLog = new IXVILIA.LIB.Model.InvoiceSynchronousLogsModel
                                                                                                                {
                                                                                                                    PK_SYNCHRONOUS_LOGS = Guid.NewGuid().ToString(),
                                                                                                                    FK_SYNCHRONOUS_INVOICE = strid_SYN,
                                                                                                                    C_CREATE_DATE = LIB.Library.vDateTime._getDateTime(_objSettings),
                                                                                                                    C_STATUS = "CHUA_DONG_BO",
                                                                                                                    C_USER_NAME = _objInvoice.FK_USER,
                                                                                                                    C_MESSAGE = _strIdTraLoiBTH == "" ? "" : _json_ketqua
                                                                                                                };
                                                                                                                // The log message is _json_ketqua when a failure was
                                                                                                                // recorded. Delete rows read as a plain or a failed
                                                                                                                // delete depending on whether a failure was
                                                                                                                // recorded, and other rows always describe a failed
                                                                                                                // export.
                                                                                                                if (_objInvoice.C_PROCESS_INVOICE_STATUS == "HD_XOA")
                                                                                                                {
                                                                                                                    _objSynLog.C_CONTENT = (_strIdTraLoiBTH == "" ? "Xóa hóa đơn" : "Xóa hóa đơn lỗi");
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    _objSynLog.C_CONTENT = "Xuất hóa đơn lỗi";
                                                                                                                }
                                                                                                                IXVILIA.LIB.Model.InvoiceSynchronousLogsModel._update(_objSettings, _objSynLog, false);
                                                                                                            }
                                                                                                        }

                                                                                                    }
                                                                                                }
                                                                                                catch (Exception ex)
                                                                                                {

                                                                                                }
                                                                                                #endregion

                                                                                                #region thêm log hệ thống
                                                                                                try
                                                                                                {
                                                                                                    // The system log description combines the display
                                                                                                    // number, number form, symbol and invoice date with
                                                                                                    // time. adjustment_type "7" switches the
                                                                                                    // description, action and menu texts to the delete
                                                                                                    // versions; the test reads adjustment_type directly,
                                                                                                    // so null counts as not "7".
                                                                                                    string _description = "Xuất hóa đơn số " + _objInvoice.Invoice_number_display
                                                                                                                        + ", mẫu số " + _objFormType.C_NUMBER_FORM
                                                                                                                        + ", ký hiệu " + _objFormType.C_SYMBOL + ", ngày "
                                                                                                                        + _objInvoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy HH:mm:ss");
                                                                                                    string _actionName = "Xuất";
                                                                                                    string _formName = "Xuất từ his";

                                                                                                    if (item.invoice.adjustment_type == "7")
                                                                                                    {
                                                                                                        _description = "Xóa hóa đơn số " + _objInvoice.Invoice_number_display
                                                                                                                        + ", mẫu số " + _objFormType.C_NUMBER_FORM
                                                                                                                        + ", ký hiệu " + _objFormType.C_SYMBOL + ", ngày "
                                                                                                                        + _objInvoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy HH:mm:ss");
                                                                                                        _actionName = "Xóa";
                                                                                                        _formName = "Xóa từ his";
                                                                                                    }


                                                                                                    // The log row records _dtDate, the current machine
                                                                                                    // name and the local IP, with empty session and menu
                                                                                                    // code.
                                                                                                    IXVILIA.LIB.Model.LogsModel _objLogs = new LIB.Model.LogsModel
                                                                                                    {
                                                                                                        PK_LOG = Guid.NewGuid().ToString(),
                                                                                                        FK_USER = _objUser.PK_USER,
                                                                                                        C_SESSION_LOGIN = "",
                                                                                                        C_DATE = _dtDate,
                                                                                                        C_MENU_CODE = "", //Mã chức năng
                                                                                                        C_MENU_NAME = _formName, //tên chức năng
                                                                                                        C_ACTION = _actionName, //là hành động
                                                                                                        C_COMPUTER_NAME = LIB.Library.vLogs._getComputerName(), //tên máy tính
                                                                                                        C_IP = LIB.Library.vLogs._getLocalIPAddress(), //ip
                                                                                                        C_DESCRIPTION = _description //mơ tả
                                                                                                    };
                                                                                                    IXVILIA.LIB.Model.LogsModel._addLogs(_objSettings, _objLogs);
                                                                                                }
                                                                                                catch (Exception ex)
                                                                                                {

                                                                                                }
                                                                                                #endregion
                                                                                            }

                                                                                            // Unless no_print_convert converts to true, the
                                                                                            // report is rendered again with the last flag set to
                                                                                            // true. It is exported as a PDF into a
                                                                                            // "printConvert" log folder dated by _dtDate, even
                                                                                            // when a save step above failed.
                                                                                            if (!LIB.Library.NumberUtils._attemptConvertBool(_noPrintConvert))
                                                                                            {
                                                                                                _report = _loadReport(_objSettings, ref _lstReport, _objFormType,
                                                                                            _objUnit, _objUser, _objInvoice, _objInvoice._lstSanPham, new List<objLien>(), "", true, ref _msgDeDem);
                                                                                                string _pathSignTempt = IXVILIA.LIB.Library.Files._getPathTemptLogs(_dtDate, "printConvert", _objSettings.PathFileTempt);
                                                                                                // _kyhieu holds the number form and _mausoo holds
                                                                                                // the symbol, each with every "/" removed.
                                                                                                string _kyhieu = _objFormType.C_NUMBER_FORM.Replace("/", "");
                                                                                                string _mausoo = _objFormType.C_SYMBOL.Replace("/", "");
                                                                                                // The PDF path is kept in _xmlErrorSendToGateWay1,
                                                                                                // and the reply reads the file back from it.
                                                                                                // Example: stem "05032024 140709", number 12, number
                                                                                                // form "1/001" and symbol "C24T" give a file ending
                                                                                                // in "05032024 140709_12_1001_C24T_convert.pdf".
                                                                                                _xmlErrorSendToGateWay1 = _pathSignTempt + "\\" + _nameFileInput + "_" + _objInvoice.C_INVOICE_NUMBER + "_" + _kyhieu + "_" + _mausoo + "_convert.pdf";
                                                                                                if (_report != null)
                                                                                                {
                                                                                                    // A null report skips the export, so no file is
                                                                                                    // written at that path.
                                                                                                    _report.ExportToPdf(_xmlErrorSendToGateWay1);
                                                                                                }
                                                                                            }

                                                                                            #region trả kết quả

                                                                                            string _linkPdf = "";
                                                                                            string _linkXML = "";
                                                                                            // The download links append the API path, taxcode
                                                                                            // and invoice key to _apiDownloadFile as they stand.
                                                                                            _linkPdf = _apiDownloadFile + "/api/ihd/downloadPdfInvoice?taxcode=" + _taxcode + "&id=" + _objInvoice.PK_INVOICE;
                                                                                            _linkXML = _apiDownloadFile + "/api/ihd/downloadXmlInvoice?taxcode=" + _taxcode + "&id=" + _objInvoice.PK_INVOICE;
                                                                                            // The status is "success" only when _IsError is true
                                                                                            // and the save, file and synchronization flags are
                                                                                            // all true; otherwise it is "error", though the
                                                                                            // invoice data is still returned. The number passes
                                                                                            // through _replaceSoHoaDon, and the date is the
                                                                                            // request's invoice_date as yyyy-MM-dd HH:mm:ss.
                                                                                            _return = Newtonsoft.Json.JsonConvert.SerializeObject(new
                                                                                            {
                                                                                                status = !_IsError || !_IsUpdateOK || !_IsFileOK || !_IsSynOK ? "error" : "success",
                                                                                                message = _outPutSuccess.message,
                                                                                                data = new
                                                                                                {
                                                                                                    invoice = new
                                                                                                    {
                                                                                                        id = _objInvoice.PK_INVOICE,
                                                                                                        his_id = _objInvoice.C_INVOICE_ID_CRM,
                                                                                                        invoice_code = _objInvoice.C_VERIFY_INVOICE_CODE,
                                                                                                        invoice_number = IXVILIA.LIB.Model.InvoiceModel._replaceSoHoaDon(_objInvoice.C_INVOICE_NUMBER),
                                                                                                        invoice_date = item.invoice.invoice_date.Value.ToString("yyyy-MM-dd HH:mm:ss"),
                                                                                                        number_form = _objFormType == null ? "" : _objFormType.C_NUMBER_FORM,
                                                                                                        symbol = _objFormType == null ? "" : _objFormType.C_SYMBOL,
                                                                                                        link_download_pdf = _linkPdf,
                                                                                                        link_download_xml = _linkXML,
                                                                                                        content_file_convert = LIB.Library.NumberUtils._attemptConvertBool(_noPrintConvert) ? "" : LIB.Library.Files._getContentFile(_xmlErrorSendToGateWay1)
                                                                                                    }
                                                                                                }
                                                                                            });
                                                                                            // Leaves the inner loop; the break after it then
                                                                                            // leaves the outer loop.
                                                                                            break;
                                                                                            #endregion
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // A failed send for a request with a number is not
                                                                                            // saved. The reply carries code ERROR-SYS and the
                                                                                            // gateway error message, and both loops end.
                                                                                            if (LIB.Library.NumberUtils._attemptConvertInt(item.invoice.invoice_number) > 0)
                                                                                            {
                                                                                                _strIdTraLoiBTH = "ERROR-SYS";
                                                                                                string _kq = "error";
                                                                                                string _kqerr = _outPutError == null ? "" : _outPutError.message;
                                                                                                _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = _kq, code = _strIdTraLoiBTH, message = _kqerr });
                                                                                                break;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                // For a new invoice the failure is only recorded,
                                                                                                // and _IsError is set to true so the next pass saves
                                                                                                // the invoice and writes the ERROR-SYS
                                                                                                // synchronization record with this JSON. If every
                                                                                                // other step then succeeds, the reply status is
                                                                                                // "success".
                                                                                                _strIdTraLoiBTH = "ERROR-SYS";
                                                                                                string _kq = "error";
                                                                                                string _kqerr = _outPutError == null ? "" : _outPutError.message;
                                                                                                _json_ketqua = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = _kq, code = _strIdTraLoiBTH, message = _kqerr });
                                                                                                _IsError = true;
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    // Ends the outer loop once the inner loop has
                                                                                    // finished.
                                                                                    break;
                                                                                }
                                                                                // Reached only when signing returned failure text.
                                                                                // The text is recorded as ERROR-SYS, then cleared,
                                                                                // and _IsError is set, so the next pass saves
                                                                                // without sending.
                                                                                _strIdTraLoiBTH = "ERROR-SYS";
                                                                                _json_ketqua = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", code = _strIdTraLoiBTH, message = _xmlInvoiceAfterSign2 });
                                                                                _isTryCreateFilePDFAgain = true;
                                                                                _IsError = true;
                                                                                _xmlInvoiceAfterSign2 = "";
                                                                            }
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                            // An exception during signing, sending or saving
                                                                            // gives a plain error reply with the full exception
                                                                            // text for a request with a number.
                                                                            if (LIB.Library.NumberUtils._attemptConvertInt(item.invoice.invoice_number) > 0)
                                                                            {
                                                                                _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = ex.ToString() });
                                                                            }
                                                                            else
                                                                            {
                                                                                // For a new invoice the reply still carries the
                                                                                // invoice data and links, with status "success" when
                                                                                // _IsError is true. _xmlErrorSendToGateWay1 is still
                                                                                // empty if the exception came before the convert PDF
                                                                                // path was set.
                                                                                string _linkPdf = "";
                                                                                string _linkXML = "";
                                                                                _linkPdf = _apiDownloadFile + "/api/ihd/downloadPdfInvoice?taxcode=" + _taxcode + "&id=" + _objInvoice.PK_INVOICE;
                                                                                _linkXML = _apiDownloadFile + "/api/ihd/downloadXmlInvoice?taxcode=" + _taxcode + "&id=" + _objInvoice.PK_INVOICE;
                                                                                _strIdTraLoiBTH = "ERROR_SYS";
                                                                                _return = Newtonsoft.Json.JsonConvert.SerializeObject(new
                                                                                {
                                                                                    status = !_IsError ? "error" : "success",
                                                                                    message = _outPutSuccess.message,
                                                                                    data = new
                                                                                    {
                                                                                        invoice = new
                                                                                        {
                                                                                            id = _objInvoice.PK_INVOICE,
                                                                                            his_id = _objInvoice.C_INVOICE_ID_CRM,
                                                                                            invoice_code = _objInvoice.C_VERIFY_INVOICE_CODE,
                                                                                            invoice_number = IXVILIA.LIB.Model.InvoiceModel._replaceSoHoaDon(_objInvoice.C_INVOICE_NUMBER),
                                                                                            invoice_date = item.invoice.invoice_date.Value.ToString("yyyy-MM-dd HH:mm:ss"),
                                                                                            number_form = _objFormType == null ? "" : _objFormType.C_NUMBER_FORM,
                                                                                            symbol = _objFormType == null ? "" : _objFormType.C_SYMBOL,
                                                                                            link_download_pdf = _linkPdf,
                                                                                            link_download_xml = _linkXML,
                                                                                            content_file_convert = LIB.Library.NumberUtils._attemptConvertBool(item.invoice.no_print_convert) ? "" : LIB.Library.Files._getContentFile(_xmlErrorSendToGateWay1)
                                                                                        }
                                                                                    }
                                                                                });
                                                                            }
                                                                            // The exception message is kept in _json_ketqua on
                                                                            // both branches.
                                                                            _json_ketqua = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", code = _strIdTraLoiBTH, message = ex.Message });
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Reached when the number does not convert to a
                                                                        // positive int after numbering.
                                                                        _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Có lỗi trong quá trình lấy số hóa đơn. Có thể hệ thống đang bị treo.\n Vui lòng kiểm tra lại hệ thống!" });
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // The problem reported by the numbering call becomes
                                                                    // the reply message as it stands.
                                                                    _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = messageNumber });
                                                                }
                                                                #endregion

                                                            }
                                                            else
                                                            {
                                                                _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Hóa đơn gốc không tồn tại" });
                                                            }
                                                        }
                                                        else
                                                        {
                                                            _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Hóa đơn bị tràn trang!\r\nVui lòng kiểm tra lại" });
                                                        }
                                                    }
                                                    else
                                                    {
                                                        _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", code = "HE017:LOI_IHD", message = "Hóa đơn đã tồn tại" });
                                                    }
                                                }
                                                else
                                                {
                                                    _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Gói dịch vụ đăng ký đã hết hạn hoặc hết Số hóa đơn được xuất" });
                                                }

                                            }
                                            else
                                            {
                                                _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Tài khoản chưa được kích hoạt" });
                                            }
                                        }
                                        else
                                        {
                                            _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Thông báo phát hành không tồn tại hoặc chưa đăng ký phát hành với cơ quan thuế.\r\n Vui lòng kiểm tra lại." });
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = _validInv });
                                    }
                                }
                                else
                                {
                                    _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Không thể xử lý hóa đơn đã chọn do hóa đơn chưa đồng bộ lên máy chủ được."
                                        + "\n Đề nghị đơn vị liên hệ với nhà cung cấp IXVILIA Việt Nam qua tổng đài 19000000 để được hỗ trợ." });
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Chỉ xuất được 1 hóa đơn" });
                        }
                    }
                    else
                    {
                        _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = "Dữ liệu đầu vào không hợp lệ" });
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions in the main processing, such as a null invoice_date read with
                    // .Value or a missing error-code XML file, become an error reply with the full
                    // exception text. The output log is still written below.
                    _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = ex.ToString() });
                }
            }
            catch (Exception ex)
            {
                // The outer handler builds its reply the same way for anything the inner handler
                // did not catch.
                _return = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = "error", message = ex.ToString() });
            }
            try
            {
                // The reply is saved next to the input log under the same stem. If processing
                // failed before the stem and folder were set, the path is built from the empty
                // values, and any write failure is swallowed.
                System.IO.File.WriteAllText(_pathTempt + "\\" + _nameFileInput + "_output.json", _return);
            }
            catch
            {

            }

            return _return;
        }
    }
}
