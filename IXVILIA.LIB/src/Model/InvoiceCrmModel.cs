/*
 * Pulls pending sales invoices from a CRM and turns them into local e-invoices with customers,
 * goods lines, units of measure and VAT totals, then sends issue status back. The CRM is reached
 * either through the web API or through a shared intermediate database, chosen by
 * TypeIntegratedCrm being "DBTRUNGGIAN". _layDanhSachHoaDonChoXuat drives the import: it fetches
 * the CRM items (from the API, or from _getDataFromDBMediate, which builds SQL from XML column
 * maps through _getListModel), then creates or refreshes each local invoice. Invoices that already
 * carry a number are not rebuilt; their status is pushed back through _update, which either posts
 * to the API or writes the reference columns through _updateToDBMediate. The nested classes mirror
 * the CRM JSON and the aliased database columns, so their property names must match those keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Message;
using IXVILIA.LIB.Category;
using System.Xml;
using System.Data;
using System.Globalization;
using MySql.Data.MySqlClient;
using System.Windows.Forms;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Serves two roles: a static service for the import and status updates, and the root object
    /// that the CRM's invoice list response (or _getDataFromDBMediate) is deserialized into.
    /// </summary>
    public class InvoiceCrmModel
    {
        /// <summary>
        /// Only "success" lets the import proceed; the intermediate-database path sets it itself,
        /// because that source has no status field.
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// Error code from the CRM, shown in the error dialog title when status is not "success".
        /// </summary>
        public string code { get; set; }
        public string message { get; set; }
        /// <summary>
        /// Stays null when the intermediate database has no pending invoices, which the import
        /// treats the same as an empty list.
        /// </summary>
        public dataItem data { get; set; }
        public InvoiceCrmModel()
        {
        }

        //upate xac nhan hoa don cho CRM
        public static bool _update(objSettings oSettings, UnitModel _oUnitModel, InvoiceModel _objHDGoc, InvoiceModel _obj, string person_name, string _noiDungFile, bool _showError)
        {
            // Reports an invoice's outcome (number, status, file) back to the CRM and returns true
            // unless the CRM answers "error", the response is empty, or any exception occurs. In
            // the intermediate-database mode the return values of the two table updates are not
            // checked, so only an exception makes it false there. _showError controls only the
            // dialogs; the return value is set either way.
            bool _isSave = true;
            try
            {
                // Picks the id the CRM knows. When an original invoice with a key is given it wins
                // over _obj. Units passing _checkIsValsatra or _checkIsMelnoTro get a fresh GUID as
                // local PK_INVOICE on import, so the CRM id must come from C_INVOICE_ID_CRM for
                // them; other units store the CRM id directly as PK_INVOICE. The import loop
                // passes an empty InvoiceModel as the original, so there _obj supplies the id.
                string _idInvoice = "";
                if (_objHDGoc != null && vString._getValueToString(_objHDGoc.PK_INVOICE) != "")
                {
                    if (UnitModel._checkIsValsatra(_oUnitModel.C_TAX_CODE) || UnitModel._checkIsMelnoTro(_oUnitModel.C_TAX_CODE))
                    {
                        _idInvoice = vString._getValueToString(_objHDGoc.C_INVOICE_ID_CRM);
                    }
                    else
                    {
                        _idInvoice = vString._getValueToString(_objHDGoc.PK_INVOICE);
                    }
                }
                else
                {
                    if (UnitModel._checkIsValsatra(_oUnitModel.C_TAX_CODE) || UnitModel._checkIsMelnoTro(_oUnitModel.C_TAX_CODE))
                    {
                        _idInvoice = vString._getValueToString(_obj.C_INVOICE_ID_CRM);
                    }
                    else
                    {
                        _idInvoice = vString._getValueToString(_obj.PK_INVOICE);
                    }
                }
                // The invoice number goes through an integer conversion before formatting, so a
                // non-numeric number becomes whatever _attemptConvertInt yields for it.
                string inInvNo = InvoiceModel._replaceSoHoaDon(NumberUtils._attemptConvertInt(_obj.C_INVOICE_NUMBER));
                // Builds the content text as form, comma, symbol, dash, number: form F, symbol S
                // and formatted number N give "F, S-N".
                string _invoiceNoNumberStr = _obj.C_NUMBER_FORM + ", " + _obj.C_SYMBOL + "-" + inInvNo;
                string _noForm = _obj.C_NUMBER_FORM;
                string _notationSystem = _obj.C_SYMBOL;

                // When either the form or the symbol is blank, both are taken from the form type
                // of the invoice's form release, and they are also written back to _obj so the
                // caller's object carries them. _invoiceNoNumberStr is then composed again with
                // the resolved values.
                if (vString._getValueToString(_noForm) == "" || vString._getValueToString(_notationSystem) == "")
                {
                    FormReleaseModel _objFormRelease = FormReleaseModel._loadDataById(oSettings, _obj.FK_FORM_RELEASE);
                    if (_objFormRelease != null)
                    {
                        FormTypeModel _objFormtype = FormTypeModel._loadDataById(oSettings, _objFormRelease.FK_FORM_TYPE);
                        if (_objFormtype != null)
                        {
                            _noForm = _objFormtype.C_NUMBER_FORM;
                            _notationSystem = _objFormtype.C_SYMBOL;
                            _obj.C_SYMBOL = _objFormtype.C_SYMBOL;
                            _obj.C_NUMBER_FORM = _objFormtype.C_NUMBER_FORM;
                            _invoiceNoNumberStr = _noForm + ", " + _notationSystem + "-" + inInvNo;
                        }
                    }
                }
                // In database mode the same update runs against the header table and the detail
                // table; each table's XML column map decides which reference columns exist, so
                // either table may receive fewer columns. Person name and file content are not
                // written in this mode.
                if (oSettings._oSystemPara.TypeIntegratedCrm == "DBTRUNGGIAN")
                {
                    _updateToDBMediate(oSettings, _obj, oSettings._oSystemPara.TableInvoiceDB);
                    _updateToDBMediate(oSettings, _obj, oSettings._oSystemPara.TableInvoiceDetailDB);
                }
                else
                {
                    // A deleted invoice (C_PROCESS_INVOICE_STATUS "HD_XOA") sends its reason as
                    // content; every other status sends the number string. The time is formatted
                    // "yyyy-MM-dd HH:mm:ss" and is empty when the invoice has no date. The PDF
                    // content travels inline as attach_file under the fixed name "invoice.pdf".
                    string _data = Newtonsoft.Json.JsonConvert.SerializeObject(new
                    {
                        data = new
                        {
                            id = _idInvoice,
                            person_name = person_name,
                            template_code = _noForm,
                            content = _obj.C_PROCESS_INVOICE_STATUS == "HD_XOA" ? _obj.C_REASON : _invoiceNoNumberStr,
                            money = _obj.C_TOTAL_PAYMENT,
                            time = _obj.C_INVOICE_DATE.HasValue ? _obj.C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss") : "",
                            item_code = inInvNo,
                            attach_file_name = "invoice.pdf",
                            attach_file = _noiDungFile,
                            link_file = vString._getValueToString(_obj.C_LINK_FILE),
                            type = vString._getValueToString(_obj.C_PROCESS_INVOICE_STATUS),
                            type_name = vString._getValueToString(_obj.ProcessInvoiceStatusName),
                            symbol = vString._getValueToString(_obj.C_SYMBOL),
                            crm = vString._getValueToString(_obj.C_INVOICE_SOURCE_CRM),
                        }
                    });
                    // Only a non-empty reply whose parsed status is "error" counts as a CRM
                    // rejection; any other status, or a reply that parses to null, leaves the
                    // result true.
                    string _rsUpdate = vAPI._putDataCrm(oSettings, "POST", "capNhatHoaDon", _data);
                    if (vString._getValueToString(_rsUpdate) != "")
                    {
                        vAPI.OutputData.dataOut dataCrms = Newtonsoft.Json.JsonConvert.DeserializeObject<vAPI.OutputData.dataOut>(_rsUpdate);
                        if (dataCrms != null)
                        {
                            if (dataCrms.status == "error")
                            {
                                if (_showError)
                                    Publib._showError(vString._getValueToString(dataCrms.message), "Thông báo lỗi: " + dataCrms.code);
                                _isSave = false;
                            }
                        }
                    }
                    else
                    {
                        // An empty reply is treated as failure because nothing confirms the CRM
                        // accepted the update.
                        if (_showError)
                            Publib._showError("Server không trả về dữ liệu", "iHD: Thông báo lỗi");
                        _isSave = false;
                    }
                }
            }
            catch (System.Exception)
            {
                // Malformed JSON, a failed database write or any other exception ends here and
                // returns false without a dialog, even when _showError is true.
                _isSave = false;
            }
            return _isSave;
        }

        //Lấy hđ từ csdl trung gian
        public static InvoiceCrmModel _getDataFromDBMediate(objSettings oSettings)
        {
            // Builds the same shape the CRM API returns: one item per pending invoice with its
            // customer and its order lines. Errors are shown and an object is still returned, so
            // callers never receive null from this method; data stays null when nothing is pending
            // or the first queries fail.
            InvoiceCrmModel _objModel = new InvoiceCrmModel();
            try
            {
                string _arrInvoice = "";
                // With an empty master-id list, _getListModel filters on the invoice_number column
                // being 0, empty or null, so only invoices not yet numbered are read.
                List<InvoiceCrmModel.invoice> _lstInvoice = _getListModel<InvoiceCrmModel.invoice>(oSettings, new InvoiceCrmModel.invoice(), oSettings._oSystemPara.TableInvoiceDB, "");
                // Customer fields are read from the same invoice table with the same filter, so
                // each customer row corresponds to one pending invoice and joins back to it
                // through id_invoice.
                List<InvoiceCrmModel.customer> _lstCustomer = _getListModel<InvoiceCrmModel.customer>(oSettings, new InvoiceCrmModel.customer(), oSettings._oSystemPara.TableInvoiceDB, "");
                if (_lstInvoice != null && _lstInvoice.Count > 0)
                {
                    _objModel.data = new InvoiceCrmModel.dataItem();
                    _objModel.data.item = new List<InvoiceCrmModel.item>();
                    // Builds a quoted, escaped IN list from the invoice ids; ids 7 and 9 give
                    // "'7','9'".
                    _arrInvoice = "'" + string.Join("','", _lstInvoice.Select(p => _escapeSql(p.id)).ToArray()) + "'";
                    // Order lines come from the detail table, restricted to the pending invoices
                    // by their id_invoice column.
                    List<InvoiceCrmModel.orders> _lstOrders = _getListModel<InvoiceCrmModel.orders>(oSettings, new InvoiceCrmModel.orders(), oSettings._oSystemPara.TableInvoiceDetailDB, _arrInvoice);
                    foreach (var _inv in _lstInvoice)
                    {
                        InvoiceCrmModel.item _objItem = new InvoiceCrmModel.item();
                        _objItem.invoice = _inv;
                        // Takes the first customer row whose id_invoice equals the invoice id, or
                        // null when none matches.
                        _objItem.customer = _lstCustomer.Where(p => p.id_invoice == _inv.id).FirstOrDefault();
                        // All detail rows of this invoice form its order list; an invoice with no
                        // detail rows gets an empty list.
                        _objItem.order = _lstOrders.Where(p => p.id_invoice == _inv.id).ToList();
                        _objModel.data.item.Add(_objItem);
                    }
                }
            }
            catch (Exception _ex)
            {
                Publib._showError(_ex);
            }
            return _objModel;
        }
        /// <summary>
        /// Reads rows of a mapped table into objects of type T. The file named after the table
        /// lists source columns (C_NAME) and their aliases (C_CODE); each column is selected as
        /// "C_NAME as C_CODE", so the aliases must match T's property names for vDataTable to fill
        /// them. _obj is only passed through to the conversion.
        /// </summary>
        public static List<T> _getListModel<T>(objSettings oSettings, T _obj, string _tableName, string _arrMasterId) where T : new()
        {
            List<T> _lstReturn = new List<T>();
            XmlDocument _xml = new XmlDocument();
            _xml.Load(Publib.PathXMLDataList + _tableName + ".xml");
            List<objGennerateSelectBox> _lstXml = Xml._createListObject<objGennerateSelectBox>(_xml.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);
            string _query = "";
            _query = "select ";
            int _num = 0;
            foreach (objGennerateSelectBox _oCol in _lstXml)
            {
                _num++;
                // The last mapped column is written without a trailing comma; entries with an
                // empty C_NAME add nothing to the column list.
                if (_num == _lstXml.Count)
                    _query += (_oCol.C_NAME == "" ? "" : _oCol.C_NAME + " as " + _oCol.C_CODE);
                else
                    _query += (_oCol.C_NAME == "" ? "" : _oCol.C_NAME + " as " + _oCol.C_CODE + ",");
            }
            _query += " from " + _tableName;
            // A non-empty master-id list selects detail rows by the column aliased id_invoice; an
            // empty list selects pending headers instead. If the needed alias is not mapped, no
            // WHERE clause is added and every row is read.
            if (_arrMasterId != "")
            {
                objGennerateSelectBox _colMaster = _lstXml.Where(p => p.C_CODE == "id_invoice").FirstOrDefault();
                if (_colMaster != null)
                    _query += " where " + _colMaster.C_NAME + " in (" + _arrMasterId + ")";
            }
            else
            {
                objGennerateSelectBox colInvoiceNumber = _lstXml.Where(p => p.C_CODE == "invoice_number").FirstOrDefault();
                // Treats 0, an empty string and NULL in the mapped invoice number column all as
                // "not yet issued".
                if (colInvoiceNumber != null)
                    _query += " where " + colInvoiceNumber.C_NAME + " = 0 or " + colInvoiceNumber.C_NAME + " = '' or " + colInvoiceNumber.C_NAME + " is null";
            }

            DataTable _dtbl = Db._querySqlString(oSettings._oSystemPara.ConnStringDb, _query);
            // Rows are converted to T by vDataTable._convertDataTableToListDecimal; the result
            // replaces the empty list created above.
            _lstReturn = vDataTable._convertDataTableToListDecimal(_dtbl, _obj);
            return _lstReturn;
        }

        /// <summary>
        /// Writes issue details back to one intermediate table with a single UPDATE built from the
        /// XML column map. Each value is written only when the map has the matching "_ref" alias,
        /// and the row is found through the id_invoice alias. The " set " keyword is added only
        /// with symbol_ref, so the map must contain symbol_ref for the following ", column=value"
        /// parts to form a valid statement.
        /// </summary>
        public static bool _updateToDBMediate(objSettings _objSettings, InvoiceModel _obj, string _tableName)
        {
            bool _isOK = false;
            try
            {
                _isOK = false;

                XmlDocument _xml = new XmlDocument();
                _xml.Load(Publib.PathXMLDataList + _tableName + ".xml");
                List<objGennerateSelectBox> _lstXml = Xml._createListObject<objGennerateSelectBox>(_xml.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);
                string _query = "update " + _tableName;

                // Every value is escaped with _escapeSql and wrapped in single quotes, including
                // numbers and dates, so the text form of each value is what the database receives.
                objGennerateSelectBox _oColSymbolRef = _lstXml.Where(p => p.C_CODE == "symbol_ref").FirstOrDefault();
                if (_oColSymbolRef != null)
                    _query += " set " + _oColSymbolRef.C_NAME + "='" + _escapeSql(vString._getValueToString(_obj.C_SYMBOL)) + "'";

                objGennerateSelectBox _oColInvoiceNumberRef = _lstXml.Where(p => p.C_CODE == "invoice_number_ref").FirstOrDefault();
                if (_oColInvoiceNumberRef != null)
                    _query += ", " + _oColInvoiceNumberRef.C_NAME + "='" + _escapeSql(_obj.C_INVOICE_NUMBER) + "'";

                objGennerateSelectBox _oColOriginalIdRef = _lstXml.Where(p => p.C_CODE == "original_invoice_id_ref").FirstOrDefault();
                if (_oColOriginalIdRef != null)
                    _query += ", " + _oColOriginalIdRef.C_NAME + "='" + _escapeSql(_obj.FK_ORIGINAL_INVOICE_ID) + "'";

                objGennerateSelectBox _oColNumberFormRef = _lstXml.Where(p => p.C_CODE == "number_form_ref").FirstOrDefault();
                if (_oColNumberFormRef != null)
                    _query += ", " + _oColNumberFormRef.C_NAME + "='" + _escapeSql(_obj.C_NUMBER_FORM) + "'";

                // The invoice date fills three reference columns: invoice date here, and also the
                // sign date and update date below.
                objGennerateSelectBox _oColInvoiceDateRef = _lstXml.Where(p => p.C_CODE == "invoice_date_ref").FirstOrDefault();
                if (_oColInvoiceDateRef != null)
                    _query += ", " + _oColInvoiceDateRef.C_NAME + "='" + _escapeSql(_obj.C_INVOICE_DATE.HasValue ? _obj.C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : "") + "'";

                objGennerateSelectBox _oColSignDateRef = _lstXml.Where(p => p.C_CODE == "sign_date_ref").FirstOrDefault();
                if (_oColSignDateRef != null)
                    _query += ", " + _oColSignDateRef.C_NAME + "='" + _escapeSql(_obj.C_INVOICE_DATE.HasValue ? _obj.C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : "") + "'";

                objGennerateSelectBox _oColModifiedDateRef = _lstXml.Where(p => p.C_CODE == "update_date_ref").FirstOrDefault();
                if (_oColModifiedDateRef != null)
                    _query += ", " + _oColModifiedDateRef.C_NAME + "='" + _escapeSql(_obj.C_INVOICE_DATE.HasValue ? _obj.C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : "") + "'";

                // The row key is PK_INVOICE; without an id_invoice alias the statement has no
                // WHERE clause.
                objGennerateSelectBox _oColIdRef = _lstXml.Where(p => p.C_CODE == "id_invoice").FirstOrDefault();
                if (_oColIdRef != null)
                    _query += " where " + _oColIdRef.C_NAME + "='" + _escapeSql(_obj.PK_INVOICE) + "'";

                // Returns the outcome of the execution; a false result is not reported to the user
                // here.
                _isOK = Db._execSqlString(_objSettings._oSystemPara.ConnStringDb, _query);
            }
            catch (Exception)
            {
                // Rethrows so the caller's catch decides the outcome; _update turns it into a
                // false result.
                throw;
            }
            return _isOK;
        }

        /// <summary>
        /// Converts any value to text (null becomes an empty string through Convert.ToString) and
        /// escapes quotes and backslashes with MySqlHelper.EscapeString; callers still add the
        /// surrounding quotes.
        /// </summary>
        private static string _escapeSql(object _value)
        {
            return MySqlHelper.EscapeString(Convert.ToString(_value));
        }

        /// <summary>
        /// Line money less its percentage discount, applied only when the percentage converts to
        /// an integer above 0, as the saved lines do.
        /// </summary>
        internal static decimal? _moneyAfterDiscount(InvoiceCrmModel.orders _order)
        {
            if (NumberUtils._attemptConvertInt(_order.discount_percentage) > 0)
                return _order.money - _order.money * _order.discount_percentage / 100;
            return _order.money;
        }

        //lay danh sach hoa don cho xuat
        public static void _layDanhSachHoaDonChoXuat(objSettings _objSettings, List<CustomerModel> _lstCustomer, InvoiceModel _objInvoice, UnitModel _oUnitModel, UserModel _oUserModel, DateTime _dteCurent, DateTime _time)
        {
            // VAT rates handled by name are 5 and 10 percent, with 100 as the percentage divisor;
            // any other positive rate is treated as the single "other" rate in the totals.
            int _CONST_NUMBER_MONEY_VAT = 5;
            int _numberDivideVAT100 = 100;
            int _CONST_NUMBER_MONEY_VAT10 = 10;
            try
            {
                List<CategorysTypeModel> _lstType = new List<CategorysTypeModel>();
                // Loads the unit-of-measure catalog; _lstType is filled by ref and is needed later
                // to add units the catalog lacks.
                List<objGennerateSelectBox> _lstDVT = vSelectBox._loadDanhMuc(_objSettings, "DM_DON_VI_TINH", ref _lstType);
                try
                {
                    // The wait form is optional: any failure to show or update it is swallowed so
                    // the import runs without progress display.
                    DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(typeof(WaitActiveForm));
                    DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarVisible, true);
                }
                catch { }
                // The invoice argument only supplies the decimal structure and money type for
                // rounding, so a null is replaced by an empty invoice before those lookups.
                if (_objInvoice == null)
                    _objInvoice = new InvoiceModel();
                // Each value is the number of decimal places used later with NumberUtils.Round for
                // that amount kind: quantity, unit price, line amount, tax and total. Discounts
                // are rounded with the tax setting.
                int _iSLuong = Publib._formatTypeMoney(vString._getValueToString(_objInvoice.C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _objInvoice.C_MONEY_TYPE);
                int _iDonGia = Publib._formatTypeMoney(vString._getValueToString(_objInvoice.C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _objInvoice.C_MONEY_TYPE);
                int _iThanhTien = Publib._formatTypeMoney(vString._getValueToString(_objInvoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _objInvoice.C_MONEY_TYPE);
                int _iTienCKhau = Publib._formatTypeMoney(vString._getValueToString(_objInvoice.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _objInvoice.C_MONEY_TYPE);
                int _iTienThue = Publib._formatTypeMoney(vString._getValueToString(_objInvoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _objInvoice.C_MONEY_TYPE);
                int _iTongTien = Publib._formatTypeMoney(vString._getValueToString(_objInvoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _objInvoice.C_MONEY_TYPE);
                int _iTienThue5 = Publib._formatTypeMoney(vString._getValueToString(_objInvoice.C_STRUCTURE_DECIMAL), "VAT", _objSettings, _objInvoice.C_MONEY_TYPE);
                // Every imported invoice is bound to the default form release, so the import stops
                // before fetching anything when none is configured.
                string _fkFormRelease = _objSettings._oSystemPara.FormReleaseDefault;
                if (vString._getValueToString(_fkFormRelease) == "")
                {
                    vWaiForm._closeWaiForm();
                    Publib._showError("Bạn chưa chọn thông báo phát hành!\r\nVui lòng vào menu \"Tham số hệ thống\" để chọn mẫu thông báo phát hành", "Thông báo");
                    return;
                }
                InvoiceCrmModel _oInvoice = new InvoiceCrmModel();
                if (_objSettings._oSystemPara.TypeIntegratedCrm == "DBTRUNGGIAN")
                {
                    // _getDataFromDBMediate always returns an object, so status is forced to
                    // "success" here; an empty source is caught by the data check below.
                    _oInvoice = _getDataFromDBMediate(_objSettings);
                    if (_oInvoice != null)
                        _oInvoice.status = "success";
                }
                else
                {
                    string _data = "";
                    string _rsInvoice = "";
                    // Units passing _checkIsValsatra or _checkIsMelnoTro use a GET query string
                    // with the date range from _time to _dteCurent and a unit code.
                    if (UnitModel._checkIsValsatra(_oUnitModel.C_TAX_CODE) || UnitModel._checkIsMelnoTro(_oUnitModel.C_TAX_CODE))
                    {
                        _data = "Dfrom=" + _time.ToString("yyyy-MM-dd") ?? "";
                        _data += "&Dto=" + _dteCurent.ToString("yyyy-MM-dd");
                        // The unit code value in Cma_dvcs depends on the unit's tax code; tax
                        // codes not listed send an empty Cma_dvcs.
                        switch (vString._getValueToString(_oUnitModel.C_TAX_CODE))
                        {
                            case "0700525789":
                                _data += "&Cma_dvcs=VALSATRA1";
                                break;
                            case "0105284398":
                                _data += "&Cma_dvcs=VALSATRA2";
                                break;
                            case "0105315261-002":
                                _data += "&Cma_dvcs=VALSATRA3";
                                break;
                            case "0109067450":
                                _data += "&Cma_dvcs=VALSATRA4";
                                break;
                            case "0109067450-001":
                                _data += "&Cma_dvcs=VALSATRA5";
                                break;
                            case "0311938695":
                                _data += "&Cma_dvcs=03";
                                break;
                            case "0311938695-004":
                                _data += "&Cma_dvcs=04";
                                break;
                            case "0313257606":
                                _data += "&Cma_dvcs=05";
                                break;
                            case "5801247086":
                                _data += "&Cma_dvcs=07";
                                break;
                            default:
                                _data += "&Cma_dvcs=";
                                break;
                        }
                        // The two unit kinds call different CRM actions with the same query
                        // string.
                        if (UnitModel._checkIsValsatra(_oUnitModel.C_TAX_CODE))
                            _rsInvoice = vAPI._putDataCrm(_objSettings, "GET", "layDanhSachHoaDonChoXuat", _data);
                        else
                            _rsInvoice = vAPI._putDataCrm(_objSettings, "GET", "layDanhSachHoaDonXuat", _data);
                    }
                    else
                    {
                        // Other units POST JSON with the start of _time's day and the configured
                        // CRM key; _dteCurent is not sent.
                        _data = Newtonsoft.Json.JsonConvert.SerializeObject(new
                        {
                            time = _time.ToString("yyyy-MM-dd 00:00:00"),
                            key = vString._getValueToString(_objSettings._oSystemPara.KeyCrm),
                        });
                        _rsInvoice = vAPI._putDataCrm(_objSettings, "POST", "layDanhSachHoaDonChoXuat", _data);
                    }
                    // An empty or null reply deserializes to null, which falls through to the
                    // error dialog below with an empty message and code.
                    _oInvoice = Newtonsoft.Json.JsonConvert.DeserializeObject<InvoiceCrmModel>(_rsInvoice);
                }

                if (_oInvoice != null && _oInvoice.status == "success")
                {
                    // data.item must be present when data is; a non-null data without item would
                    // throw and reach the outer catch.
                    if (_oInvoice.data != null && _oInvoice.data.item.Count > 0)
                    {
                        // Counter for the progress bar, ranging 1.._max over the items.
                        int _intNumber = 0;
                        int _max = _oInvoice.data.item.Count;
                        try
                        {
                            DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarMaximum, _max);
                            DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormCaption("Đang lấy hóa đơn...");
                        }
                        catch { }
                        foreach (var _item in _oInvoice.data.item)
                        {
                            string _noiDungLuuBz = "";
                            try
                            {
                                // The counter is incremented inside the format call, so the first
                                // item shows "1/_max" and the bar moves to 1.
                                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription(string.Format("Số bản ghi: {0}/{1}", (_intNumber = _intNumber + 1), _max));
                                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarPosition, _intNumber);
                            }
                            catch { }

                            //new InvoiceModel
                            InvoiceModel _objInvoiceLocal = new InvoiceModel();

                            #region set hd
                            // Units passing _checkIsValsatra or _checkIsMelnoTro keep the CRM id in
                            // C_INVOICE_ID_CRM and get a new GUID key; other units use the CRM id
                            // itself as local key, which is why the existence check differs below.
                            if (UnitModel._checkIsValsatra(_oUnitModel.C_TAX_CODE) || UnitModel._checkIsMelnoTro(_oUnitModel.C_TAX_CODE))
                            {
                                _objInvoiceLocal.PK_INVOICE = Guid.NewGuid().ToString();
                                _objInvoiceLocal.C_INVOICE_ID_CRM = vString._getValueToString(_item.invoice.id);
                            }
                            else
                                _objInvoiceLocal.PK_INVOICE = vString._getValueToString(_item.invoice.id);
                            // Account is the configured invoice server user name, or empty when no
                            // server config is loaded.
                            _objInvoiceLocal.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");

                            // For units passing _checkIsValsatra or _checkIsMelnoTro, an invoice
                            // exists when a local copy by CRM id is found either not yet issued or
                            // already issued. A deleted invoice that exists only as an issued copy
                            // counts as not existing, so the CRM item is imported again as a new
                            // invoice.
                            bool _isExistInvoice = false;
                            bool _isExistInvoiceValsatraSuaHd = false;
                            bool _isExistInvoiceValsatraDaCapSo = false;
                            if (UnitModel._checkIsValsatra(_oUnitModel.C_TAX_CODE) || UnitModel._checkIsMelnoTro(_oUnitModel.C_TAX_CODE))
                            {
                                _isExistInvoiceValsatraSuaHd = InvoiceModel._checkExistInvoiceCrmEMCHUAXUAT(_objSettings, _objInvoiceLocal);
                                _isExistInvoiceValsatraDaCapSo = InvoiceModel._checkExistInvoiceCrmEMDAXUAT(_objSettings, _objInvoiceLocal);
                                if (_isExistInvoiceValsatraSuaHd || _isExistInvoiceValsatraDaCapSo)
                                    _isExistInvoice = true;

                                if (_isExistInvoice)
                                {
                                    if (InvoiceModel._checkIsDeleteInvoice(_objSettings, _objInvoiceLocal) && _isExistInvoiceValsatraDaCapSo && !_isExistInvoiceValsatraSuaHd)
                                        _isExistInvoice = false;
                                }
                            }
                            else
                                _isExistInvoice = InvoiceModel._checkExistInvoice(_objSettings, _objInvoiceLocal);

                            // Stays true unless an existing invoice already has a number and its
                            // form type is found; every other case rebuilds the invoice from CRM
                            // data.
                            bool _isNewInvoice = true;
                            //Nếu tồn tại hóa đơn trong csdl
                            if (_isExistInvoice)
                            {
                                //Load thông tin hóa đơn trong csdl lên
                                if (UnitModel._checkIsValsatra(_oUnitModel.C_TAX_CODE) || UnitModel._checkIsMelnoTro(_oUnitModel.C_TAX_CODE))
                                {
                                    // When both copies exist the issued one is loaded last and
                                    // wins.
                                    if (_isExistInvoiceValsatraSuaHd)
                                        _objInvoiceLocal = InvoiceModel._getInvoiceByIdGocCrmEMCHUAXUAT(_objSettings, _objInvoiceLocal.C_INVOICE_ID_CRM);
                                    if (_isExistInvoiceValsatraDaCapSo)
                                        _objInvoiceLocal = InvoiceModel._getInvoiceByIdGocCrmEMDAXUAT(_objSettings, _objInvoiceLocal.C_INVOICE_ID_CRM);
                                }
                                else
                                    _objInvoiceLocal = InvoiceModel._getInvoiceById(_objSettings, _objInvoiceLocal.PK_INVOICE);

                                // In both unit branches this is true exactly when the stored
                                // invoice number converts to a positive integer, meaning the
                                // invoice has already been issued.
                                bool _isUpdate = NumberUtils._attemptConvertInt(_objInvoiceLocal.C_INVOICE_NUMBER) > 0 && !(UnitModel._checkIsValsatra(_oUnitModel.C_TAX_CODE) || UnitModel._checkIsMelnoTro(_oUnitModel.C_TAX_CODE))
                                    || ((UnitModel._checkIsValsatra(_oUnitModel.C_TAX_CODE) || UnitModel._checkIsMelnoTro(_oUnitModel.C_TAX_CODE)) && NumberUtils._attemptConvertInt(_objInvoiceLocal.C_INVOICE_NUMBER) > 0);
                                if (_isUpdate)
                                {
                                    FormReleaseModel _objFormReleaseLocal = FormReleaseModel._loadDataById(_objSettings, _objInvoiceLocal.FK_FORM_RELEASE);
                                    if (_objFormReleaseLocal != null)
                                    {
                                        FormTypeModel _objFormtypeLocal = FormTypeModel._loadDataById(_objSettings, _objFormReleaseLocal.FK_FORM_TYPE);
                                        if (_objFormtypeLocal != null)
                                        {
                                            _objInvoiceLocal.C_SYMBOL = _objFormtypeLocal.C_SYMBOL;
                                            // The CRM source name is copied from the item's
                                            // customer before the status is pushed back.
                                            _objInvoiceLocal.C_INVOICE_SOURCE_CRM = _item.customer.crm;
                                            // view hoa don
                                            if (vString._getValueToString(_objInvoiceLocal.C_LINK_FILE) == "")
                                            {
                                                vAPI.OutputData.dataOutSuccess _objView = InvoiceModel._getInvoiceByInvoiceNumber(_objSettings, _objFormtypeLocal, NumberUtils._attemptConvertInt(_objInvoiceLocal.C_INVOICE_NUMBER));
                                                if (_objView != null)
                                                {
                                                    if (vString._getValueToString(_objInvoiceLocal.C_LINK_FILE) == "")
                                                    {
                                                        _objInvoiceLocal.C_LINK_FILE = _objView.data.invoice.link_download_pdf;
                                                    }

                                                }
                                            }
                                            // Sends the issued status back without dialogs. The
                                            // first stored file's content is attached, or an empty
                                            // string when none exists. The empty original invoice
                                            // makes _update take the id from _objInvoiceLocal. The
                                            // update result is ignored, and the invoice is not
                                            // rebuilt.
                                            InvoiceFileModel _file = InvoiceFileModel._loadData(_objSettings, _objInvoiceLocal).FirstOrDefault();
                                            _update(_objSettings, _oUnitModel, new InvoiceModel(), _objInvoiceLocal, _oUserModel.C_NAME, _file != null ? _file.C_FILE_CONTENT : "", false);
                                            _isNewInvoice = false;
                                        }
                                    }
                                }
                            }
                            #endregion

                            // Reached for new invoices and for existing ones that still have no
                            // number; for the latter the loaded record is overwritten with the CRM
                            // data and saved as an update.
                            if (_isNewInvoice)
                            {
                                #region set hd
                                GoodsRelateInvoiceModel _objSanPham = new GoodsRelateInvoiceModel();
                                // The CRM's user id wins; the current user's key is the fallback.
                                _objInvoiceLocal.FK_USER = vString._getValueToString(_item.invoice.id_user_name) != "" ? vString._getValueToString(_item.invoice.id_user_name) : _oUserModel.PK_USER;
                                _objInvoiceLocal.FK_FORM_RELEASE = _fkFormRelease;
                                _objInvoiceLocal.C_CREATE_DATE = _dteCurent;
                                _objInvoiceLocal.C_DELIVERY_USER = vString._getValueToString(_item.invoice.user_name);
                                // Number 0 marks the invoice as not yet issued; it is the value
                                // the pending-invoice filter in _getListModel looks for.
                                _objInvoiceLocal.C_INVOICE_NUMBER = 0;
                                // An unparsable CRM time yields DateTime.MinValue, which is
                                // replaced by the current date.
                                _objInvoiceLocal.C_DELIVERY_DATE = vDateTime._convertToDataTime(_item.invoice.time);
                                if (_objInvoiceLocal.C_DELIVERY_DATE == DateTime.MinValue)
                                    _objInvoiceLocal.C_DELIVERY_DATE = _dteCurent;
                                _objInvoiceLocal.C_PAY_TYPE = vString._getValueToString(_item.invoice.payment_option);
                                _objInvoiceLocal.C_ORDER_CODE = vString._getValueToString(_item.invoice.order_code);
                                // These units always get the pay type "TM/CK", overriding the CRM
                                // payment option set just above.
                                if (UnitModel._checkIsValsatra(_oUnitModel.C_TAX_CODE) || UnitModel._checkIsMelnoTro(_oUnitModel.C_TAX_CODE)) _objInvoiceLocal.C_PAY_TYPE = "TM/CK";
                                _objInvoiceLocal.C_RECEIPTS_NO = vString._getValueToString(_item.invoice.receipts_no);
                                _objInvoiceLocal.C_CUSTOMER_TYPE = vString._getValueToString(_item.invoice.register_type);
                                // New imports wait for approval as original invoices (HD_GOC)
                                // sourced from the CRM.
                                _objInvoiceLocal.C_STATUS = "CHO_DUYET";
                                _objInvoiceLocal.C_PROCESS_INVOICE_STATUS = "HD_GOC";
                                _objInvoiceLocal.C_INVOICE_SOURCE = "CRM";
                                _objInvoiceLocal.C_INVOICE_SOURCE_CRM = _item.customer.crm;
                                // Money type defaults to "VND" when the CRM sends none.
                                _objInvoiceLocal.C_MONEY_TYPE = vString._getValueToString(_item.invoice.money_type) == "" ? "VND" : vString._getValueToString(_item.invoice.money_type);
                                // Units passing _checkIsValsatra or _checkIsMelnoTro are exported
                                // for later signing ("XUAT_CHO_KY"); others are exported and
                                // signed ("XUAT_VA_KY").
                                _objInvoiceLocal.C_EXPORT_FORM = UnitModel._checkIsValsatra(_oUnitModel.C_TAX_CODE) || UnitModel._checkIsMelnoTro(_oUnitModel.C_TAX_CODE) ? "XUAT_CHO_KY" : "XUAT_VA_KY";
                                _objInvoiceLocal.C_TRAIN_NAME = vString._getValueToString(_item.invoice.train_name);
                                _objInvoiceLocal.C_TRANSPORT_NUMBER = vString._getValueToString(_item.invoice.transport_number);
                                //tien hoa don
                                if (_objSettings._oSystemPara.TypeIntegratedCrm == "DBTRUNGGIAN")
                                {
                                    // In database mode totals are taken as stored. The 10% and 5%
                                    // VAT totals start null and are summed from the lines later,
                                    // because the line loop adds each line's tax onto them.
                                    _objInvoiceLocal.C_TOTAL = NumberUtils._attemptConvertDecimal(_item.invoice.total);
                                    _objInvoiceLocal.C_TOTAL_DISCOUNT = NumberUtils._attemptConvertDecimal(_item.invoice.total_discount);
                                    _objInvoiceLocal.C_TOTAL_VAT10 = null;
                                    _objInvoiceLocal.C_TOTAL_VAT5 = null;
                                    _objInvoiceLocal.C_TOTAL_OTHER = NumberUtils._attemptConvertDecimal(_item.invoice.total_other);
                                    _objInvoiceLocal.C_TOTAL_PAYMENT = NumberUtils._attemptConvertDecimal(_item.invoice.total_payment);
                                    _objInvoiceLocal.C_TOTAL_PAYMENT_WORD = vString._getValueToString(_item.invoice.total_payment_word);

                                    // The amount in words is generated only when the database row
                                    // has none: the first letter is upper-cased and " đồng chẵn."
                                    // appended, so a text "mười nghìn" becomes "Mười nghìn đồng
                                    // chẵn.".
                                    if (_objInvoiceLocal.C_TOTAL_PAYMENT_WORD == "")
                                    {
                                        string _strDocso = Publib._docTienBangChu(NumberUtils._attemptConvertDecimal(_objInvoiceLocal.C_TOTAL_PAYMENT), _objSettings);
                                        if (vString._getValueToString(_strDocso) != "")
                                        {
                                            string _tienBangChu = vString._getValueToString(_strDocso).Substring(0, 1).ToUpper() + vString._getValueToString(_strDocso).Substring(1);
                                            _objInvoiceLocal.C_TOTAL_PAYMENT_WORD = vString._getValueToString(_tienBangChu) + " đồng chẵn.";
                                        }
                                    }
                                }
                                else
                                {
                                    // When the CRM flags its values as self-calculated, its totals
                                    // are copied unchanged, including the 8% total.
                                    if (NumberUtils._attemptConvertBool(_item.invoice.is_crm_auto_value))//true=>tu Tinh
                                    {
                                        _objInvoiceLocal.C_TOTAL = _item.invoice.total;
                                        _objInvoiceLocal.C_TOTAL_VAT5 = _item.invoice.total_vat_5;
                                        _objInvoiceLocal.C_TOTAL_VAT8 = _item.invoice.total_vat_8;
                                        _objInvoiceLocal.C_TOTAL_VAT10 = _item.invoice.total_vat_10;
                                        _objInvoiceLocal.C_TOTAL_VAT = _item.invoice.total_vat;
                                        _objInvoiceLocal.C_TOTAL_DISCOUNT = _item.invoice.total_discount;
                                        _objInvoiceLocal.C_TOTAL_PAYMENT = _item.invoice.total_payment;
                                    }
                                    else
                                    {
                                        // Otherwise the pre-tax total is the sum of line money,
                                        // rounded through the unit's culture and
                                        // vChargeMoney._lamTronTien.
                                        decimal _iSumMoneyOrder = 0;
                                        _iSumMoneyOrder = NumberUtils._attemptConvertDecimal(_item.order.Sum(p => p.money));
                                        decimal _itotalMNy = NumberUtils._attemptConvertDecimal(ConvertObject._convertDecimalToStringN(_oUnitModel.SpecificCulture, _iSumMoneyOrder, vChargeMoney._lamTronTien));
                                        _objInvoiceLocal.C_TOTAL = _itotalMNy;

                                        // Only lines whose rate converts to 5 count; lines of
                                        // 200,000 and 100,000 at 5% give 300,000 × 5 / 100 =
                                        // 15,000 before rounding.
                                        decimal? _nAmount5 = _item.order.Where(p => NumberUtils._attemptConvertInt(p.vat_percentage) == _CONST_NUMBER_MONEY_VAT).Sum(p => _moneyAfterDiscount(p)) * _CONST_NUMBER_MONEY_VAT / _numberDivideVAT100;
                                        decimal _totalVat5 = NumberUtils._attemptConvertDecimal(_nAmount5);
                                        decimal _totalVat5LamTron = NumberUtils._attemptConvertDecimal(ConvertObject._convertDecimalToStringN(_oUnitModel.SpecificCulture, _totalVat5, vChargeMoney._lamTronTien));
                                        _objInvoiceLocal.C_TOTAL_VAT5 = _totalVat5LamTron;

                                        // Same rule at 10%: lines of 1,000,000 and 500,000 give
                                        // 150,000 before rounding.
                                        decimal? _nAmount10 = _item.order.Where(p => NumberUtils._attemptConvertInt(p.vat_percentage) == _CONST_NUMBER_MONEY_VAT10).Sum(p => _moneyAfterDiscount(p)) * _CONST_NUMBER_MONEY_VAT10 / _numberDivideVAT100;
                                        decimal _totalVat10 = NumberUtils._attemptConvertDecimal(_nAmount10);
                                        decimal _totalVat10LamTron = NumberUtils._attemptConvertDecimal(ConvertObject._convertDecimalToStringN(_oUnitModel.SpecificCulture, _totalVat10, vChargeMoney._lamTronTien));
                                        _objInvoiceLocal.C_TOTAL_VAT10 = _totalVat10LamTron;

                                        // Any line with a rate other than -1, 0, 5 or 10 supplies
                                        // the rate for all such lines: lines of 100,000 and 50,000
                                        // at 8% give 150,000 × 8 / 100 = 12,000. When several
                                        // other rates are present, all of those lines are taxed at
                                        // the first one's rate. This amount goes into the payment
                                        // only; C_TOTAL_VAT8 is not set in this branch.
                                        var _nVat = _item.order.Where(p => NumberUtils._attemptConvertInt(p.vat_percentage) != -1 && NumberUtils._attemptConvertInt(p.vat_percentage) != 0 && NumberUtils._attemptConvertInt(p.vat_percentage) != _CONST_NUMBER_MONEY_VAT && NumberUtils._attemptConvertInt(p.vat_percentage) != _CONST_NUMBER_MONEY_VAT10).FirstOrDefault();
                                        decimal _totalVat8LamTron = 0;
                                        if (_nVat != null)
                                        {
                                            decimal? _nAmount = _item.order.Where(p => NumberUtils._attemptConvertInt(p.vat_percentage) != -1 && NumberUtils._attemptConvertInt(p.vat_percentage) != 0 && NumberUtils._attemptConvertInt(p.vat_percentage) != _CONST_NUMBER_MONEY_VAT && NumberUtils._attemptConvertInt(p.vat_percentage) != _CONST_NUMBER_MONEY_VAT10).Sum(p => _moneyAfterDiscount(p)) * NumberUtils._attemptConvertDecimal(_nVat.vat_percentage) / _numberDivideVAT100;
                                            decimal _totalVat8 = NumberUtils._attemptConvertDecimal(_nAmount);
                                            _totalVat8LamTron = NumberUtils._attemptConvertDecimal(ConvertObject._convertDecimalToStringN(_oUnitModel.SpecificCulture, _totalVat8, vChargeMoney._lamTronTien));
                                        }
                                        // Payment is the rounded total plus the three tax amounts
                                        // minus discount and other charges, each read through an
                                        // integer conversion. Example: 300,000 + 15,000 + 0 +
                                        // 12,000 − 0 − 0 = 327,000.
                                        _objInvoiceLocal.C_TOTAL_DISCOUNT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_item.order.Sum(p => p.money - _moneyAfterDiscount(p))), _iTienThue);
                                        _objInvoiceLocal.C_TOTAL_PAYMENT = _itotalMNy + _totalVat5LamTron + _totalVat10LamTron + _totalVat8LamTron - NumberUtils._attemptConvertInt(_objInvoiceLocal.C_TOTAL_DISCOUNT) - NumberUtils._attemptConvertInt(_objInvoiceLocal.C_TOTAL_OTHER);
                                    }
                                    //doc tien bang chu
                                    string _strDocso = Publib._docTienBangChu(NumberUtils._attemptConvertDecimal(_objInvoiceLocal.C_TOTAL_PAYMENT), _objSettings);
                                    if (vString._getValueToString(_strDocso) != "")
                                    {
                                        string _tienBangChu = vString._getValueToString(_strDocso).Substring(0, 1).ToUpper() + vString._getValueToString(_strDocso).Substring(1);
                                        _objInvoiceLocal.C_TOTAL_PAYMENT_WORD = vString._getValueToString(_tienBangChu) + " đồng chẵn.";
                                    }
                                }
                                // The customer is matched by tax code in the local customer list;
                                // a missing customer is created unless IsNotCustomer is set.
                                // FK_CUSTOMER is assigned only when a customer is found or
                                // created, so with IsNotCustomer and no match the invoice keeps
                                // whatever key it already had.
                                _objInvoiceLocal.C_TAX_CODE = vString._getValueToString(_item.customer.tax_number);
                                CustomerModel _objCustomer = CustomerModel._getDataByTaxcode(_objSettings, vString._getValueToString(_objInvoiceLocal.C_TAX_CODE));
                                if (_objCustomer == null)
                                {
                                    try
                                    {
                                        if (!_objSettings._oSystemPara.IsNotCustomer)
                                        {
                                            _objCustomer = new CustomerModel();
                                            _objCustomer.PK_CUSTOMER = Guid.NewGuid().ToString();
                                            _objCustomer.C_CODE = vString._getValueToString(_item.customer.code);
                                            _objCustomer.C_TAX_CODE = _objInvoiceLocal.C_TAX_CODE;
                                            _objCustomer.C_NAME = vString._getValueToString(_item.customer.unit_name);
                                            _objCustomer.C_ADRESS = vString._getValueToString(_item.customer.address);
                                            _objCustomer.C_CONTACT_NAME = vString._getValueToString(_item.customer.contact);
                                            _objCustomer.C_EMAIL = vString._getValueToString(_item.customer.email);
                                            _objCustomer.C_MOBILE = vString._getValueToString(_item.customer.mobile);
                                            _objCustomer.C_STATUS = "HOAT_DONG";
                                            _objCustomer.C_CUSTOMER_OBJECT = "DOANH_NGHIEP";
                                            _objCustomer.C_BANK_NAME = vString._getValueToString(_item.customer.bank_name);
                                            _objCustomer.C_ACCOUNT_BANK = vString._getValueToString(_item.customer.bank_account);
                                            // The new customer's order is one above the highest in
                                            // the passed list, or 1 for an empty list; adding the
                                            // saved customer to the list keeps later invoices in
                                            // the same run numbering upward.
                                            if (_lstCustomer != null && _lstCustomer.Count > 0)
                                            {
                                                int _iMaxOrder = _lstCustomer.Max(p => p.C_ORDER);
                                                _objCustomer.C_ORDER = _iMaxOrder + 1;
                                            }
                                            else
                                                _objCustomer.C_ORDER = 1;
                                            if (CustomerModel._update(_objSettings, _objCustomer, false))
                                            {
                                                _objInvoiceLocal.FK_CUSTOMER = _objCustomer.PK_CUSTOMER;
                                                _lstCustomer.Add(_objCustomer);
                                            }
                                        }
                                    }
                                    catch { }
                                }
                                else
                                    _objInvoiceLocal.FK_CUSTOMER = _objCustomer.PK_CUSTOMER;

                                // The buyer fields on the invoice always come from the CRM item,
                                // even when an existing local customer was matched.
                                _objInvoiceLocal.C_CUSTOMER_CODE = vString._getValueToString(_item.customer.code);
                                _objInvoiceLocal.C_CUSTOMER_NAME = vString._getValueToString(_item.customer.unit_name);
                                _objInvoiceLocal.C_CONTACT_ADRESS = vString._getValueToString(_item.customer.address);
                                _objInvoiceLocal.C_CONTACT_NAME = vString._getValueToString(_item.customer.contact);
                                _objInvoiceLocal.C_CONTACT_EMAIL = vString._getValueToString(_item.customer.email);
                                _objInvoiceLocal.C_CONTACT_MOBILE = vString._getValueToString(_item.customer.mobile);

                                // đồng bộ email từ ddanh mục khách hàng sang hoá đơn nếu là email
                                if ((UnitModel._checkIsValsatra(_oUnitModel.C_TAX_CODE) || UnitModel._checkIsMelnoTro(_oUnitModel.C_TAX_CODE)) && _objInvoiceLocal.C_CONTACT_EMAIL == "" && _objCustomer != null && vString._getValueToString(_objCustomer.C_EMAIL) != "")
                                {
                                    _objInvoiceLocal.C_CONTACT_EMAIL = vString._getValueToString(_objCustomer.C_EMAIL);
                                }

                                // The bank name and account from the CRM go into the invoice's
                                // bank fields.
                                _objInvoiceLocal.C_BANK_NUMBER = vString._getValueToString(_item.customer.bank_name);
                                _objInvoiceLocal.C_ACCOUNT_NUMBER = vString._getValueToString(_item.customer.bank_account);
                                // First save of the header: an insert for new invoices, an update
                                // for existing ones. Lines are written only if it succeeds; for
                                // existing invoices the old lines are deleted first so a re-import
                                // does not duplicate them.
                                if (InvoiceModel._update(_objSettings, _objInvoiceLocal, _isExistInvoice))
                                {
                                    if (_isExistInvoice)
                                        GoodsRelateInvoiceModel._deleteByInvoice(_objSettings, _objInvoiceLocal);
                                    // order is a string, so lines sort as text: "10" comes before
                                    // "2".
                                    foreach (var order in _item.order.OrderBy(p => p.order))
                                    {
                                        // Collects item names, each followed by a line break and a
                                        // space, to become the invoice content.
                                        _noiDungLuuBz += (vString._getValueToString(order.item_name) != "" ? vString._getValueToString(order.item_name) + "\r\n " : "");
                                        //set SP
                                        _objSanPham = new GoodsRelateInvoiceModel();
                                        _objSanPham.PK_GOODS_RELATE_INVOICE = Guid.NewGuid().ToString();
                                        _objSanPham.FK_INVOICE = vString._getValueToString(_objInvoiceLocal.PK_INVOICE);
                                        _objSanPham.C_GOODS_CODE = vString._getValueToString(order.item_code);
                                        _objSanPham.C_GOODS_NAME = vString._getValueToString(order.item_name);
                                        _objSanPham.C_CAL_UNIT_CODE = vString._getValueToString(order.unit_name);
                                        _objSanPham.C_PO_NO = vString._getValueToString(order.po_no);

                                        _objSanPham.C_ITEMS_NUMBER = vString._getValueToString(order.items_number);
                                        // These units number lines by stt; others by the order
                                        // text converted to an integer.
                                        if (UnitModel._checkIsValsatra(_oUnitModel.C_TAX_CODE) || UnitModel._checkIsMelnoTro(_oUnitModel.C_TAX_CODE))
                                        {
                                            _objSanPham.C_ORDER = NumberUtils._attemptConvertInt(order.stt);
                                            _objSanPham.C_STT = NumberUtils._attemptConvertInt(order.stt);
                                        }
                                        else
                                        {
                                            _objSanPham.C_ORDER = NumberUtils._attemptConvertInt(order.order);
                                            _objSanPham.C_STT = NumberUtils._attemptConvertInt(order.order);
                                        }

                                        // For these two unit user names the CRM unit text is
                                        // matched against catalog codes, and only the display name
                                        // is taken from the catalog; with no match the unit name
                                        // stays empty while the code keeps the CRM text.
                                        if (_oUnitModel.C_USER_NAME == "0102519041" || _oUnitModel.C_USER_NAME == "0105890046")//tạm fix do lỗi chuỗi mã đơn vị tính, muốn lấy text...
                                        {
                                            var _oDVT = _lstDVT.Where(p => vString._getValueToString(p.C_CODE) == _objSanPham.C_CAL_UNIT_CODE).FirstOrDefault();//đơn vị tính của crm
                                            if (_oDVT != null)
                                                _objSanPham.C_CAL_UNIT = _oDVT.C_NAME;
                                        }
                                        else
                                        {
                                            // Other units match the CRM unit text against catalog
                                            // names ignoring case. A missing unit is added to the
                                            // DM_DON_VI_TINH catalog with a code from
                                            // vString._convertVNtoEN and appended to _lstDVT so
                                            // later lines reuse it; the line gets the new code and
                                            // name even when saving the catalog entry fails.
                                            var _oDVT = _lstDVT.Where(p => vString._getValueToString(p.C_NAME).ToUpper() == vString._getValueToString(order.unit_name).ToUpper()).FirstOrDefault();//đơn vị tính của crm
                                            if (_oDVT == null)
                                            {
                                                //bổ sung thêm danh mục
                                                CategorysTypeModel _objType = _lstType.Where(p => p.C_CODE == "DM_DON_VI_TINH").FirstOrDefault();
                                                if (_objType != null)
                                                {
                                                    CategorysListModel _objDVT = new CategorysListModel()
                                                    {
                                                        PK_LISTTYPE = Guid.NewGuid().ToString(),
                                                        FK_LISTTYPE = _objType.PK_LISTTYPE,
                                                        C_CODE = vString._convertVNtoEN(order.unit_name),
                                                        C_NAME = order.unit_name,
                                                        C_STATUS = "HOAT_DONG",
                                                        C_ORDER = CategorysListModel._getOrder(_objSettings, _objType)
                                                    };
                                                    try
                                                    {
                                                        if (CategorysListModel._update(_objSettings, _objDVT, false))
                                                            _lstDVT.Add(new objGennerateSelectBox()
                                                            {
                                                                C_CODE = _objDVT.C_CODE,
                                                                C_NAME = _objDVT.C_NAME,
                                                                C_STATUS = _objDVT.C_STATUS
                                                            });
                                                    }
                                                    catch { }
                                                    _objSanPham.C_CAL_UNIT_CODE = vString._getValueToString(_objDVT.C_CODE);
                                                    _objSanPham.C_CAL_UNIT = _objDVT.C_NAME;
                                                }
                                            }
                                            else
                                            {
                                                _objSanPham.C_CAL_UNIT_CODE = vString._getValueToString(_oDVT.C_CODE);
                                                _objSanPham.C_CAL_UNIT = _oDVT.C_NAME;
                                            }
                                        }
                                        if (_objSettings._oSystemPara.TypeIntegratedCrm == "DBTRUNGGIAN")
                                        {
                                            // In database mode the line amounts are rounded as
                                            // given. A line without a rate falls back to the
                                            // invoice-level vat.
                                            _objSanPham.C_NUMBER = NumberUtils.Round(NumberUtils._attemptConvertDecimal(order.amount), _iSLuong);
                                            _objSanPham.C_PRICE = NumberUtils.Round(NumberUtils._attemptConvertDecimal(order.price), _iDonGia);
                                            _objSanPham.C_MONEY = NumberUtils.Round(NumberUtils._attemptConvertDecimal(order.money), _iThanhTien);
                                            if (vString._getValueToString(order.vat_percentage) == "")
                                                _objSanPham.C_VAT = _item.invoice.vat;
                                            else
                                                _objSanPham.C_VAT = order.vat_percentage;
                                            // Tax and line payment pass through an integer
                                            // conversion before rounding.
                                            _objSanPham.C_TOTAL_VAT = NumberUtils.Round(NumberUtils._attemptConvertInt(order.money_vat), _iTienThue);
                                            // Each line's tax is added to the 10% or 5% invoice
                                            // total that was reset to null above; taxes at other
                                            // rates are not added to any invoice total here.
                                            if (_objSanPham.C_VAT == _CONST_NUMBER_MONEY_VAT10)
                                            {
                                                _objInvoiceLocal.C_TOTAL_VAT10 = NumberUtils._attemptConvertDecimal(_objInvoiceLocal.C_TOTAL_VAT10) + _objSanPham.C_TOTAL_VAT;
                                            }
                                            else
                                            {
                                                if (_objSanPham.C_VAT == _CONST_NUMBER_MONEY_VAT)
                                                {
                                                    _objInvoiceLocal.C_TOTAL_VAT5 = NumberUtils._attemptConvertDecimal(_objInvoiceLocal.C_TOTAL_VAT5) + _objSanPham.C_TOTAL_VAT;
                                                }
                                            }
                                            _objSanPham.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertInt(order.total_payment), _iTongTien);
                                        }
                                        else
                                        {
                                            _objSanPham.C_NUMBER = NumberUtils.Round(NumberUtils._attemptConvertDecimal(order.amount), _iSLuong);
                                            // A line without a unit price uses its money as the
                                            // price.
                                            if (order.price != null)
                                                _objSanPham.C_PRICE = NumberUtils.Round(NumberUtils._attemptConvertDecimal(order.price), _iDonGia);
                                            else
                                                _objSanPham.C_PRICE = NumberUtils.Round(NumberUtils._attemptConvertDecimal(order.money), _iDonGia);
                                            // Self-calculated CRM values keep the CRM line money;
                                            // otherwise money is quantity × price, so quantity 3
                                            // at price 250,000 gives 750,000.
                                            if (NumberUtils._attemptConvertBool(_item.invoice.is_crm_auto_value))//true=>tu Tinh
                                                _objSanPham.C_MONEY = NumberUtils.Round(NumberUtils._attemptConvertDecimal(order.money), _iThanhTien);
                                            else
                                                _objSanPham.C_MONEY = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_objSanPham.C_NUMBER * _objSanPham.C_PRICE), _iThanhTien);
                                            _objSanPham.C_DISCOUNT = order.discount_percentage;
                                            // A discount is computed only when the percentage
                                            // converts to an integer above 0; otherwise
                                            // C_TOTAL_DISCOUNT stays unset. Money 1,000,000 at 10%
                                            // gives 100,000.
                                            if (NumberUtils._attemptConvertInt(_objSanPham.C_DISCOUNT) > 0)
                                            {
                                                if (NumberUtils._attemptConvertBool(_item.invoice.is_crm_auto_value))//true=>tu Tinh
                                                    _objSanPham.C_TOTAL_DISCOUNT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(order.money_discount), _iTienThue);
                                                else
                                                    _objSanPham.C_TOTAL_DISCOUNT = NumberUtils.Round(NumberUtils._attemptConvertDecimal((_objSanPham.C_MONEY * _objSanPham.C_DISCOUNT) / _numberDivideVAT100), _iTienThue);
                                            }
                                            _objSanPham.C_VAT = order.vat_percentage;
                                            // A null or negative rate means no tax and leaves
                                            // C_TOTAL_VAT null. Otherwise tax is charged on money
                                            // minus discount: (1,000,000 − 100,000) × 10 / 100 =
                                            // 90,000.
                                            if (_objSanPham.C_VAT != null && NumberUtils._attemptConvertDecimal(_objSanPham.C_VAT) >= 0)
                                            {
                                                if (NumberUtils._attemptConvertBool(_item.invoice.is_crm_auto_value))//true=>tu Tinh
                                                    _objSanPham.C_TOTAL_VAT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(order.money_vat), _iTienThue);
                                                else
                                                    _objSanPham.C_TOTAL_VAT = NumberUtils.Round(NumberUtils._attemptConvertDecimal((_objSanPham.C_MONEY - (_objSanPham.C_TOTAL_DISCOUNT == null ? 0 : _objSanPham.C_TOTAL_DISCOUNT)) * _objSanPham.C_VAT / _numberDivideVAT100), _iTienThue);
                                            }
                                            else
                                            {
                                                _objSanPham.C_TOTAL_VAT = null;
                                            }
                                            // Line payment is money minus discount plus tax,
                                            // treating null parts as 0: 1,000,000 − 100,000 +
                                            // 90,000 = 990,000.
                                            if (NumberUtils._attemptConvertBool(_item.invoice.is_crm_auto_value))//true=>tu Tinh
                                                _objSanPham.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(order.total_payment), _iTongTien);
                                            else
                                                _objSanPham.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_objSanPham.C_MONEY - (_objSanPham.C_TOTAL_DISCOUNT == null ? 0 : _objSanPham.C_TOTAL_DISCOUNT) + (_objSanPham.C_TOTAL_VAT == null ? 0 : _objSanPham.C_TOTAL_VAT)), _iTongTien);
                                        }
                                        _objSanPham.C_STATUS = "HOAT_DONG";
                                        _objSanPham.C_PROVISIONS_ON_ACCOUNTS = vString._getValueToString(order.ma_dinh_khoan);
                                        // Each line is saved as a new record; its save result is
                                        // not checked.
                                        GoodsRelateInvoiceModel._update(_objSettings, _objSanPham, false);
                                    }

                                    // The content and note can only be set after the lines are
                                    // read, so the header is saved a second time, now always as an
                                    // update because the record exists.
                                    _objInvoiceLocal.C_CONTENT = _noiDungLuuBz;
                                    _objInvoiceLocal.C_LOCAL_NOTE = _item.invoice.note;
                                    InvoiceModel._update(_objSettings, _objInvoiceLocal, true);
                                    #endregion
                                }

                                //Ghi log
                                if (!_isExistInvoice)
                                {
                                    ProcessModel._update(_objSettings, _objInvoiceLocal, _oUserModel, "Lấy hóa đơn từ hệ thống CRM", null);
                                }
                            }
                        }
                    }
                    // Closes the wait form once every item has been processed.
                    vWaiForm._closeWaiForm();
                }
                else
                {
                    vWaiForm._closeWaiForm();
                    Publib._showError(_oInvoice != null ? _oInvoice.message : "", "Thông báo lỗi: " + (_oInvoice != null ? _oInvoice.code : ""));
                }

            }
            catch (Exception ex)
            {
                // An exception stops the loop, so items after the failing one are not imported in
                // this run.
                try { vWaiForm._closeWaiForm(); } catch { }
                Publib._showError(ex);
            }
        }

        /// <summary>
        /// Payload part of the CRM response: a timestamp and the list of invoice items.
        /// </summary>
        public class dataItem
        {
            public string time { get; set; }
            public List<InvoiceCrmModel.item> item { get; set; }
        }

        /// <summary>
        /// One CRM invoice with its buyer and lines. The import reads invoice, customer and order
        /// for every item.
        /// </summary>
        public class item
        {
            public InvoiceCrmModel.invoice invoice { get; set; }
            public InvoiceCrmModel.customer customer { get; set; }
            public List<InvoiceCrmModel.orders> order { get; set; }
            public List<InvoiceCrmModel.files> files { get; set; }
        }

        /// <summary>
        /// Invoice header as sent by the CRM. In database mode the same properties are filled from
        /// columns aliased to these names.
        /// </summary>
        public class invoice
        {
            /// <summary>
            /// Becomes the local key or the stored CRM id, depending on the unit.
            /// </summary>
            public string id { get; set; }
            public string invoice_number { get; set; }
            public string receipts_no { get; set; }
            public string book_no { get; set; }
            public DateTime? invoice_date { get; set; }
            public string money_type { get; set; }
            public decimal? exchang_rate { get; set; }
            public string time { get; set; }
            public string user_name { get; set; }
            public string id_user_name { get; set; }
            public string id_form_release { get; set; }
            public string payment_option { get; set; }
            public string register_type { get; set; }
            public string note { get; set; }
            public string adjustment_type { get; set; }
            public string original_invoice_id { get; set; }
            public string reson_cancel { get; set; }
            public string additional_reference_date { get; set; }
            public string additional_reference_desc { get; set; }
            public string currency_code { get; set; }
            public decimal? exchange_rate { get; set; }
            public string department_code { get; set; }
            public string department_name { get; set; }
            public string department_medical_examination_code { get; set; }
            public string department_medical_examination_name { get; set; }
            /// <summary>
            /// Text read with NumberUtils._attemptConvertBool; when true the CRM's own totals and
            /// line amounts are used instead of being computed locally.
            /// </summary>
            public string is_crm_auto_value { get; set; }
            public string invoice_type_code { get; set; }
            public string no_print_convert { get; set; }
            public decimal? total { get; set; }
            /// <summary>
            /// Used as the line rate in database mode when a line has no vat_percentage.
            /// </summary>
            public decimal? vat { get; set; }
            public decimal? total_vat_5 { get; set; }
            public decimal? total_vat_8 { get; set; }
            public decimal? total_vat_10 { get; set; }
            public decimal? total_vat_x { get; set; }
            public decimal? total_vat { get; set; }
            public decimal? total_other { get; set; }
            public decimal? total_discount { get; set; }
            public decimal? total_payment { get; set; }
            public decimal? total_number { get; set; }
            public string total_payment_word { get; set; }
            public string month { get; set; }
            public DateTime? from_date { get; set; }
            public DateTime? to_date { get; set; }
            public string train_name { get; set; }
            public string transport_number { get; set; }
            public string car_registered_no { get; set; }
            public string drivers_name { get; set; }
            public string order_code { get; set; }
        }

        /// <summary>
        /// Buyer details. In database mode they are read from the invoice table and joined back
        /// through id_invoice.
        /// </summary>
        public class customer
        {
            public string id { get; set; }
            /// <summary>
            /// Join key to the invoice id in database mode.
            /// </summary>
            public string id_invoice { get; set; }
            public string tax_number { get; set; }
            public string code { get; set; }
            public string unit_code { get; set; }
            public string unit_name { get; set; }
            public string unit_type { get; set; }
            public string address { get; set; }
            public string contact { get; set; }
            public string email { get; set; }
            public string bank_name { get; set; }
            public string bank_account { get; set; }
            public string clock_code { get; set; }
            public string people_num { get; set; }
            public string point_num { get; set; }
            /// <summary>
            /// Copied to C_INVOICE_SOURCE_CRM on the local invoice and sent back as "crm" in status
            /// updates.
            /// </summary>
            public string crm { get; set; }
            public string mobile { get; set; }
            public string dob { get; set; }
        }

        /// <summary>
        /// One goods or service line of a CRM invoice.
        /// </summary>
        public class orders
        {
            public string id { get; set; }
            /// <summary>
            /// Join key used to attach detail rows to their invoice in database mode.
            /// </summary>
            public string id_invoice { get; set; }
            public string item_code { get; set; }
            public string item_name { get; set; }
            public string previous_index { get; set; }
            public string current_index { get; set; }
            public decimal? factor { get; set; }
            public string meter_name { get; set; }
            public string po_no { get; set; }
            public string items_number { get; set; }
            public decimal? amount { get; set; }
            public decimal? price { get; set; }
            public string unit_name { get; set; }
            /// <summary>
            /// Rates 5 and 10 feed the named VAT totals; -1 and 0 are left out of the "other rate"
            /// total; a null or negative rate means the line has no tax.
            /// </summary>
            public decimal? vat_percentage { get; set; }
            public decimal? money_vat { get; set; }
            public decimal? discount_percentage { get; set; }
            public decimal? money_discount { get; set; }
            /// <summary>
            /// Summed for the invoice total when CRM values are not self-calculated.
            /// </summary>
            public decimal? money { get; set; }
            public string service_type { get; set; }
            /// <summary>
            /// Text order used to sort lines and, for most units, as their line number.
            /// </summary>
            public string order { get; set; }
            /// <summary>
            /// Line number used instead of order for units passing _checkIsValsatra or
            /// _checkIsMelnoTro.
            /// </summary>
            public int? stt { get; set; }
            public string ma_dinh_khoan { get; set; }
            public decimal? total_payment { get; set; }
        }

        /// <summary>
        /// Attachment carried in the CRM payload with its name, extension and content.
        /// </summary>
        public class files
        {
            public string name { get; set; }
            public string extension { get; set; }
            public string base64_content { get; set; }
        }
    }
}
