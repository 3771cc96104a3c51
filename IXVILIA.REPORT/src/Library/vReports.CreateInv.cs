/*
 * Takes a JSON invoice request, deserializes it into InvoiceCrmModel and saves it either as a
 * draft invoice (status GHI_TAM) or as an invoice waiting for signature (status CHO_KY), which
 * also gets a number, a rendered PDF, XML data and a stored file record. Both entry points first
 * write the raw input and finally the JSON reply to a dated temp log folder. They accept exactly
 * one item, validate it, load the form release, its form type and the first unit record, and
 * create the user. They then map the item onto an InvoiceModel with _getInvoiceByJson and look up
 * the CRM id to choose between inserting and updating. Every outcome, exceptions included, comes
 * back as a JSON string with a status and a message. _getQuy maps a date's month to a quarter
 * number as a string.
 */
using System;
using System.Collections.Generic;
using IXVILIA.LIB.Category;
using System.Linq;
using System.Data;
using System.IO;
using Newtonsoft.Json;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.Data.SqlClient;
using IXVILIA.LIB.Library;
using System.Security.Cryptography.X509Certificates;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Find;
using static IXVILIA.LIB.Library.vAPI.OutputData;

namespace IXVILIA.REPORT.Library
{
    public partial class vReports
    {
        /// <summary>
        /// Saves one CRM invoice item as a draft: it inserts a new invoice, or overwrites an
        /// existing one with the same CRM id only while that invoice has no number yet. Returns a
        /// JSON string with status "success" or "error" and a message, and never throws to the
        /// caller, because every failure is caught and turned into an error reply.
        /// </summary>
        public static string _createInv(objSettings _objSettings, string _jsonIn)
        {
            // Every branch below assigns _return, so the value that is logged and returned is
            // always a serialized status object.
            string _return = "";
            // Set here so the variable is defined before the try. It is read again inside the try,
            // and that second value is the one all later steps use.
            DateTime _dtNow = vDateTime._getDateTimeClient(_objSettings);
            // Both names stay empty if an exception happens before they are assigned. The
            // output-log write at the end then builds a path from the empty values, and any error
            // from that write is swallowed.
            string _fileName = "";
            string _pathSaveLog = "";

            // These start as empty objects rather than null. _objInvoice is passed into
            // _getInvoiceByJson, which returns the mapped invoice.
            InvoiceCrmModel _objInvoiceCrm = new InvoiceCrmModel();
            InvoiceModel _objInvoice = new InvoiceModel();
            FormTypeModel _objFormType = new FormTypeModel();
            UserModel _objUser = new UserModel();
            try
            {
                _dtNow = vDateTime._getDateTimeClient(_objSettings);
                // Day, month, year, then hour, minute and second in 24-hour form, separated by a
                // space. Two requests in the same second get the same base name, so the second
                // request overwrites the first one's log files.
                _fileName = _dtNow.ToString("ddMMyyyy HHmmss");
                // The log folder comes from the current time, the fixed tag "taoHoaDonNhap" and
                // the temp path in the settings. The wait-for-sign method uses its own tag.
                _pathSaveLog = Files._getPathTemptLogs(_dtNow, "taoHoaDonNhap", _objSettings.PathFileTempt);

                try
                {
                    // The input is logged before it is parsed, so a request that fails to
                    // deserialize is still recorded. The empty catch keeps a logging failure from
                    // stopping invoice creation.
                    System.IO.File.WriteAllText(_pathSaveLog + "\\" + _fileName + "_input.json", _jsonIn);
                }
                catch
                {
                }

                try
                {
                    // If the text is empty or the JSON literal null, Newtonsoft returns null.
                    // Reading .data on the next line then throws, and the inner catch turns that
                    // into an error reply carrying the exception text.
                    _objInvoiceCrm = JsonConvert.DeserializeObject<InvoiceCrmModel>(_jsonIn);
                    string _err = "";
                    // Requires a data block with at least one item. A missing data block or an
                    // empty list gets the invalid-input error at the end of this if.
                    if (_objInvoiceCrm.data != null && _objInvoiceCrm.data.item.Count > 0)
                    {
                        // Only a single item is accepted. With 2 or more items the request is
                        // rejected as a whole and nothing is saved.
                        if (_objInvoiceCrm.data.item.Count == 1)
                        {

                            // Because of the count check, this loop runs exactly once. Each branch
                            // inside it sets _return for that single item.
                            foreach (InvoiceCrmModel.item _inv in _objInvoiceCrm.data.item)
                            {
                                // An empty string means the item passed validation. Any other text
                                // is sent back as the error message exactly as returned.
                                _err = InvoiceModel._validDataByJson(_objSettings, _inv);
                                if (_err == "")
                                {
                                    // The form release is looked up by the id given in the JSON. A
                                    // null result gives the "release notice does not exist" style
                                    // error, and nothing is written.
                                    FormReleaseModel _objFormRelease = FormReleaseModel._loadDataById(_objSettings, _inv.invoice.id_form_release);
                                    if (_objFormRelease != null)
                                    {
                                        // The form type supplies C_UNIT_INFO, which is copied onto
                                        // the invoice below.
                                        _objFormType = FormTypeModel._loadDataByTPPH(_objSettings, _objFormRelease);

                                        // Only the first record returned by UnitModel._loadData is
                                        // used. An empty result gives the account-not-activated
                                        // error.
                                        UnitModel _objUnitInfo = UnitModel._loadData(_objSettings).FirstOrDefault();

                                        if (_objUnitInfo != null)
                                        {
                                            // The user is built from the user and department
                                            // fields in the JSON item. Its PK_USER becomes the
                                            // invoice's FK_USER.
                                            _objUser = UserModel._createUser(_objSettings, _inv.invoice.id_user_name, _inv.invoice.user_name, _inv.invoice.department_code, _inv.invoice.department_name, "");

                                            List<InvoiceModel> _lstInv = new List<InvoiceModel>();
                                            // Passed by ref so that _getInvoiceByJson can fill or
                                            // replace it.
                                            InvoiceModel _objNotReplace = new InvoiceModel();
                                            // Maps the JSON item onto the invoice using the
                                            // release, form type, unit, user and current time. The
                                            // goods lines saved below come from the _lstSanPham of
                                            // the returned object.
                                            _objInvoice = InvoiceModel._getInvoiceByJson(_objInvoice, _objSettings, _objFormRelease, _objFormType, _inv, ref _objNotReplace, _objUnitInfo, _objUser, _dtNow);

                                            // These assignments run after the mapping, so they
                                            // override anything _getInvoiceByJson set. A draft has
                                            // no invoice date, number 0, no conversion date or
                                            // user and an empty source.
                                            _objInvoice.FK_USER = _objUser.PK_USER;
                                            _objInvoice.C_CREATE_DATE = _dtNow;
                                            _objInvoice.C_INVOICE_DATE = null;
                                            _objInvoice.C_UNIT_INFO = _objFormType.C_UNIT_INFO;
                                            _objInvoice.C_INVOICE_NUMBER = 0;
                                            _objInvoice.C_DATE_CONVERSION = null;
                                            _objInvoice.C_USER_CONVERSION = "";
                                            _objInvoice.C_INVOICE_SOURCE = "";
                                            // GHI_TAM marks the draft status and HD_GOC the
                                            // process status. The wait-for-sign method instead
                                            // uses CHO_KY.
                                            _objInvoice.C_STATUS = "GHI_TAM";
                                            _objInvoice.C_PROCESS_INVOICE_STATUS = "HD_GOC";

                                            // The CRM id decides between the paths: null means
                                            // this CRM invoice has not been stored yet, so it is
                                            // inserted. Otherwise the existing row may be
                                            // overwritten.
                                            InvoiceModel _objCheckInv = InvoiceModel._getInvoiceByIdCrm(_objSettings, _objInvoice.C_INVOICE_ID_CRM);

                                            if (_objCheckInv == null)
                                            {
                                                // On this insert path the flag is false, while the
                                                // update path passes true after copying PK_INVOICE.
                                                // Goods lines are saved only if the header save
                                                // returns true.
                                                if (InvoiceModel._update(_objSettings, _objInvoice, false))
                                                {
                                                    // The result of each line save is not checked, so
                                                    // the success reply depends only on the header save.
                                                    foreach (GoodsRelateInvoiceModel _objSP in _objInvoice._lstSanPham) //Cap nhat chi tiet
                                                    {
                                                        GoodsRelateInvoiceModel._update(_objSettings, _objSP, false);
                                                    }

                                                    _return = JsonConvert.SerializeObject(new
                                                    {
                                                        status = "success",
                                                        message = ""
                                                    });
                                                }
                                                else
                                                {
                                                    _return = JsonConvert.SerializeObject(new
                                                    {
                                                        status = "error",
                                                        message = "Tạo hóa đơn không thành công."
                                                    });
                                                }
                                            }
                                            else
                                            {
                                                // An existing invoice may be overwritten only while
                                                // its number converts to 0, meaning it is still
                                                // unnumbered. For example, a stored number of 0 goes
                                                // to the update, while 15 goes to the already-issued
                                                // error and the row is left unchanged.
                                                if (NumberUtils._attemptConvertInt(_objCheckInv.C_INVOICE_NUMBER) == 0)
                                                {
                                                    // The existing primary key is reused so that _update
                                                    // with true targets the stored row instead of
                                                    // creating a new one.
                                                    _objInvoice.PK_INVOICE = _objCheckInv.PK_INVOICE;
                                                    if (InvoiceModel._update(_objSettings, _objInvoice, true))
                                                    {

                                                        // The old goods lines are deleted before the new
                                                        // ones are inserted, so the line list is replaced
                                                        // rather than merged. This runs only after the
                                                        // header update succeeds.
                                                        GoodsRelateInvoiceModel._deleteByInvoice(_objSettings, _objInvoice);
                                                        foreach (GoodsRelateInvoiceModel _objSP in _objInvoice._lstSanPham) //Cap nhat chi tiet
                                                        {
                                                            // Each line is linked to the reused key before it is
                                                            // saved, so the new lines belong to the existing
                                                            // invoice.
                                                            _objSP.FK_INVOICE = _objInvoice.PK_INVOICE;
                                                            GoodsRelateInvoiceModel._update(_objSettings, _objSP, false);
                                                        }

                                                        _return = JsonConvert.SerializeObject(new
                                                        {
                                                            status = "success",
                                                            message = ""
                                                        });

                                                    }
                                                    else
                                                    {
                                                        // The header update failed. The delete and re-insert
                                                        // of the goods lines did not run, so the old lines
                                                        // remain.
                                                        _return = JsonConvert.SerializeObject(new
                                                        {
                                                            status = "error",
                                                            message = "Cập nhật không thành công."
                                                        });
                                                    }
                                                }
                                                else
                                                {
                                                    // The stored invoice already has a number, so this
                                                    // request cannot change it.
                                                    _return = JsonConvert.SerializeObject(new
                                                    {
                                                        status = "error",
                                                        message = "Hóa đơn đã xuất. Không thể tạo thêm hóa đơn"
                                                    });
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // No unit record was found.
                                            _return = JsonConvert.SerializeObject(new
                                            {
                                                status = "error",
                                                message = "Tài khoản chưa được kích hoạt"
                                            });
                                        }
                                    }
                                    else
                                    {
                                        // No form release matches the id given in the JSON.
                                        _return = JsonConvert.SerializeObject(new
                                        {
                                            status = "error",
                                            message = "Thông báo phát hành không tồn tại"
                                        });
                                    }

                                }
                                else
                                {
                                    // The message returned by _validDataByJson is passed back
                                    // unchanged.
                                    _return = JsonConvert.SerializeObject(new
                                    {
                                        status = "error",
                                        message = _err
                                    });
                                }
                            }
                        }
                        else
                        {
                            // The request held more than one item.
                            _return = JsonConvert.SerializeObject(new
                            {
                                status = "error",
                                message = "Chỉ tạo được 1 hóa đơn"
                            });
                        }
                    }
                    else
                    {
                        // The data block is missing or holds no items.
                        _return = JsonConvert.SerializeObject(new
                        {
                            status = "error",
                            message = "Dữ liệu đầu vào không hợp lệ"
                        });
                    }

                }
                catch (Exception _ex)
                {
                    // The full exception text, including the stack trace from ToString, is sent
                    // back as the message.
                    var _error = _ex.ToString();
                    _return = JsonConvert.SerializeObject(new
                    {
                        status = "error",
                        message = _error
                    });
                }
            }
            catch (Exception _ex)
            {
                // Catches failures before parsing starts, such as getting the client time or
                // building the log path.
                _return = JsonConvert.SerializeObject(new
                {
                    status = "error",
                    message = _ex.ToString()
                });
            }

            try
            {
                // Written on every path that reaches this point. It shares the base name with the
                // input log, so the two files pair up.
                System.IO.File.WriteAllText(_pathSaveLog + "\\" + _fileName + "_output.json", _return);
            }
            catch
            {
            }
            return _return;
        }

        /// <summary>
        /// Builds one invoice in waiting-for-signature status. It assigns a number, renders and
        /// stores the PDF and XML, and returns the invoice details with download links built from
        /// _apiDownloadFile. It can also rebuild an existing invoice that is still waiting for
        /// signature or holding a reserved number. The setup, validation and lookup chain matches
        /// _createInv.
        /// </summary>
        public static string _createInvWaitSign(objSettings _objSettings, string _jsonIn, string _apiDownloadFile)
        {

            // As in _createInv, each branch fills _return, and the same value is logged and
            // returned.
            string _return = "";
            DateTime _dtNow = vDateTime._getDateTimeClient(_objSettings);
            string _fileName = "";
            string _pathSaveLog = "";

            InvoiceCrmModel _objInvoiceCrm = new InvoiceCrmModel();
            InvoiceModel _objInvoice = new InvoiceModel();
            FormTypeModel _objFormType = new FormTypeModel();
            UserModel _objUser = new UserModel();
            try
            {
                _dtNow = vDateTime._getDateTimeClient(_objSettings);
                _fileName = _dtNow.ToString("ddMMyyyy HHmmss");
                // The log folder tag "taoHoaDonChoKy" keeps these logs apart from the draft logs.
                _pathSaveLog = Files._getPathTemptLogs(_dtNow, "taoHoaDonChoKy", _objSettings.PathFileTempt);

                try
                {
                    // The raw input is logged before parsing, and any error from the write is
                    // ignored.
                    System.IO.File.WriteAllText(_pathSaveLog + "\\" + _fileName + "_input.json", _jsonIn);
                }
                catch
                {
                }

                try
                {
                    _objInvoiceCrm = JsonConvert.DeserializeObject<InvoiceCrmModel>(_jsonIn);
                    string _err = "";
                    // Same input checks as the draft path: data must exist and hold exactly one
                    // item.
                    if (_objInvoiceCrm.data != null && _objInvoiceCrm.data.item.Count > 0)
                    {
                        if (_objInvoiceCrm.data.item.Count == 1)
                        {
                            foreach (InvoiceCrmModel.item _inv in _objInvoiceCrm.data.item)
                            {
                                // An empty result means the item is valid. Any other text is
                                // returned as the error.
                                _err = InvoiceModel._validDataByJson(_objSettings, _inv);
                                if (_err == "")
                                {
                                    FormReleaseModel _objFormRelease = FormReleaseModel._loadDataById(_objSettings, _inv.invoice.id_form_release);
                                    if (_objFormRelease != null)
                                    {
                                        _objFormType = FormTypeModel._loadDataByTPPH(_objSettings, _objFormRelease);

                                        // Only the first unit record is used. The unit is also
                                        // needed later for the service package check and for
                                        // numbering.
                                        UnitModel _objUnitInfo = UnitModel._loadData(_objSettings).FirstOrDefault();
                                        if (_objUnitInfo != null)
                                        {
                                            _objUser = UserModel._createUser(_objSettings, _inv.invoice.id_user_name, _inv.invoice.user_name, _inv.invoice.department_code, _inv.invoice.department_name, "");

                                            // Refilled with this single invoice before each
                                            // _createDataInvoice call below.
                                            List<InvoiceModel> _lstInv = new List<InvoiceModel>();
                                            InvoiceModel _objNotReplace = new InvoiceModel();
                                            _objInvoice = InvoiceModel._getInvoiceByJson(_objInvoice, _objSettings, _objFormRelease, _objFormType, _inv, ref _objNotReplace, _objUnitInfo, _objUser, _dtNow);
                                            // Unlike a draft, the invoice date is set to now. The
                                            // number is not reset, so it keeps whatever the
                                            // mapping gave until numbering or a copy from the
                                            // stored invoice replaces it.
                                            _objInvoice.FK_USER = _objUser.PK_USER;
                                            _objInvoice.C_CREATE_DATE = _dtNow;
                                            _objInvoice.C_INVOICE_DATE = _dtNow;
                                            _objInvoice.C_DATE_CONVERSION = null;
                                            _objInvoice.C_USER_CONVERSION = "";
                                            _objInvoice.C_INVOICE_SOURCE = "";
                                            // CHO_KY status and the XUAT_CHO_KY export form mark
                                            // the invoice as waiting for signature.
                                            _objInvoice.C_STATUS = "CHO_KY";
                                            _objInvoice.C_EXPORT_FORM = "XUAT_CHO_KY";
                                            _objInvoice.C_PROCESS_INVOICE_STATUS = "HD_GOC";

                                            // The candidate stored invoice, looked up by CRM id. A
                                            // non-null value sends the flow to the rebuild branch
                                            // instead of new numbering.
                                            InvoiceModel _objInvoiceReplace = InvoiceModel._getInvoiceByIdCrm(_objSettings, _objInvoice.C_INVOICE_ID_CRM);

                                            // A positive invoice_number in the JSON means the
                                            // request targets an already-reserved number. In that
                                            // case the stored invoice is found by that number
                                            // instead of by the CRM id.
                                            if (NumberUtils._attemptConvertInt(_inv.invoice.invoice_number) > 0)
                                            {
                                                //Get so giu so + de tao lai hoa don giu so
                                                FindInvoice _objFindInvoice = new FindInvoice();
                                                // Two statuses separated by a semicolon, GIU_SO and
                                                // CHO_KY, are set as the filter.
                                                _objFindInvoice.TrangThai = "GIU_SO;CHO_KY";
                                                // Loads the reserved-number invoices for the form
                                                // release named in the JSON, using the filter above.
                                                List<InvoiceModel> _lstInvoice = InvoiceModel._loadDataKeepNumber(_objSettings
                                                                    , _inv.invoice.id_form_release
                                                                    , 0
                                                                    , _objFindInvoice);

                                                InvoiceModel _objInvoiceMoveToVoid = null;

                                                if (_lstInvoice.Count > 0 && _lstInvoice != null)
                                                {
                                                    // Picks the first invoice whose number equals the
                                                    // converted JSON number. For example, "15" converts
                                                    // to 15 and matches a stored C_INVOICE_NUMBER of 15.
                                                    _objInvoiceMoveToVoid = _lstInvoice.Where(p => p.C_INVOICE_NUMBER == NumberUtils._attemptConvertInt(_inv.invoice.invoice_number)).FirstOrDefault();
                                                }

                                                // With no match the error reply is returned at once.
                                                // This return skips the output-log write at the end
                                                // of the method.
                                                if (_objInvoiceMoveToVoid == null)
                                                {
                                                    _return = JsonConvert.SerializeObject(new
                                                    {
                                                        status = "error",
                                                        message = "Hóa đơn giữ số không tồn tại"
                                                    });
                                                    return _return;
                                                }
                                                // The matched invoice is reloaded in full by its key
                                                // and replaces the CRM-id lookup result. The flow
                                                // then goes to the rebuild branch, which checks its
                                                // status.
                                                _objInvoiceReplace = InvoiceModel._getInvoiceById(_objSettings, _objInvoiceMoveToVoid.PK_INVOICE);

                                            }

                                            // No stored invoice exists, so a new number has to be
                                            // assigned. That requires an active service package.
                                            if (_objInvoiceReplace == null)
                                            {
                                                //Check goi dich vu
                                                ServicePackageModel _objPackage = ServicePackageModel._layGoiKichHoatDangSuDung(_objSettings
                                                                                                                                , _objUnitInfo
                                                                                                                                , _dtNow);
                                                if (_objPackage != null)
                                                {
                                                    List<XtraReport> _lstXtraReport = new List<XtraReport>();
                                                    XtraReport _objXtraReport = new XtraReport();
                                                    string _xuatBanThe = "";
                                                    // This first render happens before a number is
                                                    // assigned and is used only to check the page count
                                                    // before a number is spent.
                                                    _objXtraReport = _loadReport(_objSettings, ref _lstXtraReport, _objFormType, _objUnitInfo, _objUser
                                                                            , _objInvoice, _objInvoice._lstSanPham, new List<objLien>(), "", false, ref _xuatBanThe);

                                                    // The invoice goes ahead if the report exists and
                                                    // has at most one page, or if the form type allows
                                                    // several pages. For example, 2 pages with
                                                    // C_IS_MULTI_PAGES false gives the page-overflow
                                                    // error, and no number is taken.
                                                    if (_objXtraReport != null && (_objXtraReport.Pages.Count <= 1 || NumberUtils._attemptConvertBool(_objFormType.C_IS_MULTI_PAGES)))
                                                    {
                                                        string _err_GetInvoiceNumber = "";
                                                        string _xmlNotTagError = "";
                                                        System.Xml.XmlDocument _xmlInvCopy = null;
                                                        // Returns the assigned number and reports any
                                                        // failure in _err_GetInvoiceNumber. It also fills
                                                        // _xmlInvCopy by ref, and that XML is encoded later
                                                        // for _createDataInvoice.
                                                        int _invoiceNumber = GetNoInvoice._getNoInvoiceAndCreateInv(_objSettings, _objFormRelease, _objInvoice, _objUnitInfo, _objPackage, ref _err_GetInvoiceNumber, false, false, ref _xmlNotTagError, ref _xmlInvCopy,true, null);
                                                        _objInvoice.C_INVOICE_NUMBER = _invoiceNumber;
                                                        _objInvoice.C_UNIT_INFO = _objFormType.C_UNIT_INFO;
                                                        // The same number is also stored in
                                                        // C_INVOICE_NUMBER_TEMPT, which the inline comment
                                                        // ties to report output.
                                                        _objInvoice.C_INVOICE_NUMBER_TEMPT = _invoiceNumber; //* de xu ly xuag bao cao


                                                        // A number of 0 or below means numbering failed, and
                                                        // the error text from the numbering call is
                                                        // returned.
                                                        if (_invoiceNumber > 0)
                                                        {
                                                            try
                                                            {

                                                                #region "Tạo hóa đơn"
                                                                // Rendered again so that the PDF shows the number
                                                                // that has just been assigned.
                                                                _objXtraReport = _loadReport(_objSettings, ref _lstXtraReport, _objFormType, _objUnitInfo, _objUser
                                                                        , _objInvoice, _objInvoice._lstSanPham, new List<objLien>(), "", false, ref _xuatBanThe);


                                                                string _fileNameTempt = "";
                                                                try
                                                                {
                                                                    // The PDF goes into the same log folder, named from
                                                                    // the invoice number and the current time.
                                                                    _fileNameTempt = _pathSaveLog + "\\hoadon_" + _objInvoice.C_INVOICE_NUMBER.ToString()
                                                                                    + "_" + _dtNow.ToString("ddMMyyyy HHmmss")
                                                                                    + ".pdf";
                                                                }
                                                                catch
                                                                {
                                                                }
                                                                // The PDF is written to disk because its content is
                                                                // read back from that path twice below.
                                                                _objXtraReport.ExportToPdf(_fileNameTempt);

                                                                #endregion

                                                                string _apiDownloadPDF = "";
                                                                string _apiDownloadXML = "";
                                                                // Download links are built only when a base URL was
                                                                // passed. Both use the invoice's PK_INVOICE as the
                                                                // id query value.
                                                                if (_apiDownloadFile._getValueToString() != "")
                                                                {
                                                                    _apiDownloadPDF = _apiDownloadFile + "/api/ihd/downloadPdfInvoice?id=" + _objInvoice.PK_INVOICE;
                                                                    _apiDownloadXML = _apiDownloadFile + "/api/ihd/downloadXmlInvoice?id=" + _objInvoice.PK_INVOICE;
                                                                }

                                                                X509Certificate2 _x509 = new X509Certificate2();

                                                                // The content of the exported PDF is read back and
                                                                // passed to _createDataInvoice.
                                                                string _dataFilePDF = Files._getContentFile(_fileNameTempt);

                                                                List<objGennerateSelectBox> _lstCatGennerateSelectBox = new List<objGennerateSelectBox>();
                                                                var _dataSuccess = new dataOutSuccess();
                                                                var _dataError = new dataOutError();

                                                                _lstInv = new List<InvoiceModel>();
                                                                _lstInv.Add(_objInvoice);

                                                                // The XML produced by the numbering call is
                                                                // base64-encoded before it is handed on.
                                                                string _base64DataXML = Security._base64Encode(_xmlInvCopy.InnerXml);

                                                                // A non-empty return means an error. That text is
                                                                // base64-encoded into C_DATA_ERROR_GW and saved with
                                                                // a second _update, and the reply is still built
                                                                // afterwards.
                                                                string _createInvErr = InvoiceModel._createDataInvoice(_objSettings, _lstInv, _objNotReplace, _objInvoice._lstSanPham, _objUnitInfo
                                                                                                        , _objFormType, _lstCatGennerateSelectBox, _dataFilePDF, ref _dataError, ref _dataSuccess, null, _xuatBanThe, _base64DataXML);
                                                                if (_createInvErr._getValueToString() != "")
                                                                {
                                                                    _objInvoice.C_DATA_ERROR_GW = Security._base64Encode(_createInvErr);
                                                                    InvoiceModel._update(_objSettings, _objInvoice, true);
                                                                }

                                                                // The stored file record is built from the PDF
                                                                // content. Whether it saves decides between
                                                                // "success" and "error" in the reply.
                                                                InvoiceFileModel _objInvFile = new InvoiceFileModel(_objInvoice, Files._getContentFile(_fileNameTempt));
                                                                bool _isFileOK = InvoiceFileModel._update(_objSettings, _objInvFile, _objInvoice);

                                                                // The reply carries the invoice key, CRM id, verify
                                                                // code, the formatted number, the date as
                                                                // year-month-day hour:minute:second, the form number
                                                                // and symbol, and both links.
                                                                _return = JsonConvert.SerializeObject(new
                                                                {
                                                                    status = _isFileOK ? "success" : "error",
                                                                    message = "",
                                                                    data = new
                                                                    {
                                                                        invoice = new
                                                                        {
                                                                            id = _objInvoice.PK_INVOICE,
                                                                            his_id = _objInvoice.C_INVOICE_ID_CRM,
                                                                            invoice_code = _objInvoice.C_VERIFY_INVOICE_CODE,
                                                                            invoice_number = InvoiceModel._replaceSoHoaDon(_objInvoice.C_INVOICE_NUMBER),
                                                                            invoice_date = _dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
                                                                            number_form = _objFormType != null ? _objFormType.C_NUMBER_FORM : "",
                                                                            symbol = _objFormType != null ? _objFormType.C_SYMBOL : "",
                                                                            link_download_pdf = _apiDownloadPDF,
                                                                            link_download_xml = _apiDownloadXML
                                                                        }
                                                                    }
                                                                });
                                                            }
                                                            catch
                                                            {
                                                                // Any exception after numbering still yields status
                                                                // "success" with the invoice details, an empty PDF
                                                                // link and no XML link field. By this point the
                                                                // number has already been assigned.
                                                                _return = JsonConvert.SerializeObject(new
                                                                {
                                                                    status = "success",
                                                                    message = "",
                                                                    data = new
                                                                    {
                                                                        invoice = new
                                                                        {
                                                                            id = _objInvoice.PK_INVOICE,
                                                                            his_id = _objInvoice.C_INVOICE_ID_CRM,
                                                                            invoice_code = _objInvoice.C_VERIFY_INVOICE_CODE,
                                                                            invoice_number = InvoiceModel._replaceSoHoaDon(_objInvoice.C_INVOICE_NUMBER),
                                                                            invoice_date = _dtNow.ToString("yyyy-MM-dd HH:mm:ss"),
                                                                            number_form = _objFormType != null ? _objFormType.C_NUMBER_FORM : "",
                                                                            symbol = _objFormType != null ? _objFormType.C_SYMBOL : "",
                                                                            link_download_pdf = ""
                                                                        }
                                                                    }
                                                                });
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Numbering returned no number, so its error text is
                                                            // passed on.
                                                            _return = JsonConvert.SerializeObject(new
                                                            {
                                                                status = "error",
                                                                message = _err_GetInvoiceNumber
                                                            });
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The rendered invoice has more pages than the form
                                                        // type allows.
                                                        _return = JsonConvert.SerializeObject(new
                                                        {
                                                            status = "error",
                                                            message = "Hóa đơn bị tràn trang!\r\nVui lòng kiểm tra lại"
                                                        });
                                                    }
                                                }
                                                else
                                                {
                                                    // No active service package, so no number is
                                                    // assigned.
                                                    _return = JsonConvert.SerializeObject(new
                                                    {
                                                        status = "error",
                                                        message = "Gói dịch vụ đăng ký đã hết hạn hoặc hết Số hóa đơn được xuất"
                                                    });
                                                }
                                            }
                                            else
                                            {
                                                //Xem hoa don nay da tao chua
                                                if (vString._getValueToString(_objInvoiceReplace.C_STATUS) == "CHO_KY" || vString._getValueToString(_objInvoiceReplace.C_STATUS) == "GIU_SO")
                                                {
                                                    // The key, form release, invoice date, number and
                                                    // FK_INVOICE_ID are copied from the stored invoice.
                                                    // The rebuilt invoice therefore keeps its existing
                                                    // number and date, replacing the current date set
                                                    // earlier.
                                                    _objInvoice.PK_INVOICE = _objInvoiceReplace.PK_INVOICE;
                                                    _objInvoice.FK_FORM_RELEASE = _objInvoiceReplace.FK_FORM_RELEASE;
                                                    _objInvoice.C_INVOICE_DATE = _objInvoiceReplace.C_INVOICE_DATE;
                                                    _objInvoice.C_INVOICE_NUMBER = _objInvoiceReplace.C_INVOICE_NUMBER;
                                                    _objInvoice.FK_INVOICE_ID = _objInvoiceReplace.FK_INVOICE_ID;

                                                    X509Certificate2 _x509 = new X509Certificate2();
                                                    List<objGennerateSelectBox> _lstCatGennerateSelectBox = new List<objGennerateSelectBox>();

                                                    var _dataSuccess = new dataOutSuccess();
                                                    var _dataError = new dataOutError();
                                                    string _createInvErr = "";
                                                    string _xmlData = "";
                                                    string _xmlNotTagError = "";
                                                    string _dataFilePDF = "";

                                                    _lstInv = new List<InvoiceModel>();
                                                    _lstInv.Add(_objInvoice);


                                                    string _base64DataXML = "";
                                                    // On this path the XML is built directly from the
                                                    // invoice data, not taken from a numbering call.
                                                    XmlDocument _xmlDoc = InvoiceModel._createInvoiceXml(_objSettings, _lstInv, _objNotReplace, _objInvoice._lstSanPham, _objUnitInfo, _objFormType);
                                                    _base64DataXML = Security._base64Encode(_xmlDoc.InnerXml);


                                                    // The PDF content is produced in memory with a blank
                                                    // UserModel. Any text this call writes into
                                                    // _createInvErr is replaced by the return of the
                                                    // next call.
                                                    _dataFilePDF = vPdf._createFilePDF(_objSettings, _objFormType, null, _objInvoice, _objInvoice._lstSanPham, _objUnitInfo, new UserModel(), ref _createInvErr
                                                        , ref _xmlData, ref _xmlNotTagError);

                                                    _createInvErr = InvoiceModel._createDataInvoice(_objSettings, _lstInv, _objNotReplace, _objInvoice._lstSanPham, _objUnitInfo
                                                                                                    , _objFormType, _lstCatGennerateSelectBox, _dataFilePDF, ref _dataError, ref _dataSuccess, null, _xmlNotTagError, _base64DataXML);
                                                    // The error text is set before the update, so the
                                                    // single _update below saves it together with the
                                                    // rest of the invoice.
                                                    if (_createInvErr._getValueToString() != "")
                                                        _objInvoice.C_DATA_ERROR_GW = Security._base64Encode(_createInvErr);

                                                    // The header is updated first. The goods lines are
                                                    // then deleted and re-inserted only if that
                                                    // succeeds.
                                                    if (InvoiceModel._update(_objSettings, _objInvoice, true))
                                                    {

                                                        GoodsRelateInvoiceModel._deleteByInvoice(_objSettings, _objInvoice);
                                                        foreach (GoodsRelateInvoiceModel _objSP in _objInvoice._lstSanPham) //Cap nhat chi tiet
                                                        {
                                                            _objSP.FK_INVOICE = _objInvoice.PK_INVOICE;
                                                            GoodsRelateInvoiceModel._update(_objSettings, _objSP, false);
                                                        }

                                                        // The success reply on this path has no data object,
                                                        // unlike the new-number path.
                                                        _return = JsonConvert.SerializeObject(new
                                                        {
                                                            status = "success",
                                                            message = ""
                                                        });

                                                    }
                                                    else
                                                    {
                                                        _return = JsonConvert.SerializeObject(new
                                                        {
                                                            status = "error",
                                                            message = "Cập nhật không thành công."
                                                        });
                                                    }

                                                }
                                                else
                                                {
                                                    // The stored invoice has a status other than CHO_KY
                                                    // or GIU_SO, so it is not changed.
                                                    _return = JsonConvert.SerializeObject(new
                                                    {
                                                        status = "error",
                                                        message = "Hóa đơn đã xuất. Không thể cập nhật dữ liệu"
                                                    });
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // No unit record was found.
                                            _return = JsonConvert.SerializeObject(new
                                            {
                                                status = "error",
                                                message = "Tài khoản chưa được kích hoạt"
                                            });
                                        }
                                    }
                                    else
                                    {
                                        // The form release id from the JSON does not exist.
                                        _return = JsonConvert.SerializeObject(new
                                        {
                                            status = "error",
                                            message = "Thông báo phát hành không tồn tại"
                                        });
                                    }

                                }
                                else
                                {
                                    // The validation message is returned as is.
                                    _return = JsonConvert.SerializeObject(new
                                    {
                                        status = "error",
                                        message = _err
                                    });
                                }
                            }
                        }
                        else
                        {
                            // The request held more than one item.
                            _return = JsonConvert.SerializeObject(new
                            {
                                status = "error",
                                message = "Chỉ tạo được 1 hóa đơn"
                            });
                        }
                    }
                    else
                    {
                        // The data block is missing or empty.
                        _return = JsonConvert.SerializeObject(new
                        {
                            status = "error",
                            message = "Dữ liệu đầu vào không hợp lệ"
                        });
                    }

                }
                catch (Exception _ex)
                {
                    // The full exception text is returned as the message.
                    var _error = _ex.ToString();
                    _return = JsonConvert.SerializeObject(new
                    {
                        status = "error",
                        message = _error
                    });
                }
            }
            catch (Exception _ex)
            {
                // Catches failures in the setup before parsing, such as getting the time or
                // building the log path.
                _return = JsonConvert.SerializeObject(new
                {
                    status = "error",
                    message = _ex.ToString()
                });
            }

            try
            {
                // The reply is logged beside the input file. It is not reached by the early return
                // for a reserved number that is not found.
                System.IO.File.WriteAllText(_pathSaveLog + "\\" + _fileName + "_output.json", _return);
            }
            catch
            {
            }
            
            return _return;
        }

       /// <summary>
       /// Maps the month to its quarter: months 1 to 3 give "1", 4 to 6 give "2", 7 to 9 give "3"
       /// and 10 to 12 give "4". For example, month 8 returns "3". The argument must have a value,
       /// because .Value is read directly.
       /// </summary>
       public static string _getQuy(DateTime? _dteInv)
        {
            // The four checks are independent, but since months run from 1 to 12 exactly one of
            // them matches. The result is therefore never left empty.
            string _strQuy = "";
            if (_dteInv.Value.Month == 1 || _dteInv.Value.Month == 2 || _dteInv.Value.Month == 3)
                _strQuy = "1";
            if (_dteInv.Value.Month == 4 || _dteInv.Value.Month == 5 || _dteInv.Value.Month == 6)
                _strQuy = "2";
            if (_dteInv.Value.Month == 7 || _dteInv.Value.Month == 8 || _dteInv.Value.Month == 9)
                _strQuy = "3";
            if (_dteInv.Value.Month == 10 || _dteInv.Value.Month == 11 || _dteInv.Value.Month == 12)
                _strQuy = "4";

            return _strQuy;
        }
    }
}
