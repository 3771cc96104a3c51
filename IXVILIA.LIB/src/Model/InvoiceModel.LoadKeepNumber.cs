/*
 * Builds SQL text against MySQL or SQL Server invoice tables and turns the returned rows into
 * InvoiceModel objects. Each loader picks the table names from
 * _objSettings._oConnectionType.ConnectionType and passes text filter values through
 * _escapeSqlText. It then runs the finished string through Db._querySqlStringDataSet and copies
 * only the selected columns into new models, so every other property keeps its default.
 * _checkInvoiceModel sits on top of _loadDataByNumberInvoice: it fetches the numbers just below
 * and above a candidate and compares their dates. Three loaders rewrite Find.TrangThai in place
 * into a quoted IN list. Every loader returns an empty list when the query yields a null table,
 * and rethrows any error.
 */
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Find;
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : IXVILIA.LIB.Database.MySql.mysql_t_ihd_invoice, ICloneable
    {
        #region convert data
        /// <summary>
        /// Loads numbered invoices dated up to the end of the day in Find.DenNgay, leaving out
        /// those whose form release belongs to a form type with C_INVOICE_TYPE '08HSPT'. Only five
        /// columns are selected and filled on each model.
        /// </summary>
        public static List<InvoiceModel> _loadDataBC26(objSettings _objSettings, FindInvoice Find)
        {
            try
            {
                List<InvoiceModel> _lstData = new List<InvoiceModel>();
                DataTable _dtData = new DataTable();

                DateTime _denngay = DateTime.MaxValue;
                string _denngaystr = "";

                // DenNgay is taken as day/month/year with two-digit day and month, so DD/MM/YYYY
                // becomes YYYY-MM-DD 23:59:59.000, which makes the whole last day count. Only the
                // length of 10 is checked; the characters at positions 2 and 5 are skipped
                // whatever they are. Any other length leaves the string empty.
                if (vString._getValueToString(Find.DenNgay).Length == 10)
                    _denngaystr = Find.DenNgay.Substring(6, 4) + "-" + Find.DenNgay.Substring(3, 2) + "-" + Find.DenNgay.Substring(0, 2) + " 23:59:59.000";

                if (_denngaystr.Length > 0)
                    if (!DateTime.TryParseExact(_denngaystr, "yyyy-MM-dd HH:mm:ss.fff", null, DateTimeStyles.None, out _denngay))
                        _denngay = DateTime.MaxValue;

                #region query
                string query = "SELECT A.C_INVOICE_NUMBER";
                query += ",A.FK_FORM_RELEASE";
                query += ",A.C_INVOICE_DATE";
                query += ",A.C_STATUS";
                query += ",A.C_PROCESS_INVOICE_STATUS FROM ";

                // Only "MySqlServer" and "SqlServer" are recognised. The two engines hold the same
                // columns under tables whose names differ only by the mysql_ or mssql_ prefix, and
                // any other value appends no table name at all.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        query += "mysql_t_ihd_invoice A";
                        break;
                    case "SqlServer":
                        query += "mssql_t_ihd_invoice A";
                        break;
                }

                // The subquery gathers every form release whose form type has C_INVOICE_TYPE
                // '08HSPT'. Invoices issued under those releases are dropped from the result.
                query += " Where A.FK_FORM_RELEASE NOT IN (SELECT C.PK_FORM_RELEASE FROM ";

                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        query += "mysql_t_ihd_form_release C";
                        break;
                    case "SqlServer":
                        query += "mssql_t_ihd_form_release C";
                        break;
                }

                query += " inner join ";

                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        query += "mysql_t_ihd_form_type D";
                        break;
                    case "SqlServer":
                        query += "mssql_t_ihd_form_type D";
                        break;
                }

                query += " on C.FK_FORM_TYPE = D.PK_FORM_TYPE ";

                query += " Where D.C_INVOICE_TYPE = '08HSPT')";

                
                query += " And (";
                      
                // A number above zero limits the result to invoices that have actually been given
                // a number. The date bound is compared as a quoted 'yyyy-MM-dd HH:mm:ss.fff'
                // literal.
                query += " A.C_INVOICE_NUMBER > 0";
                if (_denngay != DateTime.MaxValue)
                    query += " And A.C_INVOICE_DATE <= '" + _denngay.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";


                query += ")";
                #endregion

                _dtData = Db._querySqlStringDataSet(_objSettings, query);
                if (_dtData != null)
                {
                    // Field<T> needs the column's runtime type to match T; a database NULL becomes
                    // null in the nullable or string property. Only the five selected columns are
                    // read, so asking for any other column here would throw.
                    _lstData = (from row in _dtData.AsEnumerable()
                                select new InvoiceModel()
                                {
                                    C_INVOICE_NUMBER = row.Field<int?>("C_INVOICE_NUMBER"),
                                    FK_FORM_RELEASE = row.Field<string>("FK_FORM_RELEASE"),
                                    C_INVOICE_DATE = row.Field<DateTime?>("C_INVOICE_DATE"),
                                    C_STATUS = row.Field<string>("C_STATUS"),
                                    C_PROCESS_INVOICE_STATUS = row.Field<string>("C_PROCESS_INVOICE_STATUS")                                   
                                }).ToList();
                }
                return _lstData;
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the same exception with its stack trace intact, so callers
                // see the database error unchanged.
                throw;
            }
        }
        /// <summary>
        /// Returns every original (HD_GOC) invoice numbered above _sohoadon, optionally within one
        /// form release, whose status is in the semicolon-separated list in Find.TrangThai. The
        /// rows come back in whatever order the database returns them.
        /// </summary>
        public static List<InvoiceModel> _loadDataKeepNumber(objSettings _objSettings, string _fkFormRelease,int _sohoadon, FindInvoice Find)
        {
            try
            {
                List<InvoiceModel> _lstData = new List<InvoiceModel>();
                DataTable _dtData = new DataTable();
                #region tao trang thai
                // The status list is escaped first and then split on semicolons, so A;B becomes
                // 'A','B' and any quote inside a status is doubled before the separators are
                // added. Find.TrangThai itself is overwritten, so the caller's object holds the
                // quoted form after the call.
                if (vString._getValueToString(Find.TrangThai).Length > 0)
                    Find.TrangThai = "'" + _escapeSqlText(_objSettings, Find.TrangThai).Replace(";", @"','") + "'";
                #endregion

                #region query
                string query = "SELECT C_INVOICE_NUMBER";
                query += ",PK_INVOICE";
                query += ",C_CUSTOMER_NAME";
                query += ",FK_FORM_RELEASE";
                query += ",FK_INVOICE_ID";
                query += ",C_INVOICE_DATE";
                query += ",C_STATUS";
                query += ",C_TAX_CODE";

                // Neither branch matches for an unknown connection type, and the query then has no
                // FROM clause.
                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                    query += " FROM mysql_t_ihd_invoice Where";
                else if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    query += " FROM mssql_t_ihd_invoice Where";

                query += "(";
                // _sohoadon is an int and is appended as a bare number, so it needs no quoting.
                // Rows are kept only when their number is strictly greater.
                query += " C_INVOICE_NUMBER > " + _sohoadon;
                // A null or empty release key drops this condition, and the search then spans all
                // releases.
                if (vString._getValueToString(_fkFormRelease) != "")
                    query += " And FK_FORM_RELEASE = '" + _escapeSqlText(_objSettings, _fkFormRelease) + "'";
                // Find.TrangThai is inserted exactly as rewritten above, since the quoting has
                // already been done; an empty list adds no status condition.
                if (vString._getValueToString(Find.TrangThai).Length > 0)
                    query += " And C_STATUS in (" + Find.TrangThai + ")";
                query += " And C_PROCESS_INVOICE_STATUS = 'HD_GOC' ";
                query += ")";

                #endregion

                // The selected columns here match the eight properties filled below. Columns that
                // are not selected stay at their model defaults.
                _dtData = Db._querySqlStringDataSet(_objSettings, query);
                if (_dtData != null)
                {
                    _lstData = (from row in _dtData.AsEnumerable()
                                select new InvoiceModel()
                                {
                                    C_INVOICE_NUMBER = row.Field<int?>("C_INVOICE_NUMBER"),
                                    PK_INVOICE = row.Field<string>("PK_INVOICE"),
                                    FK_FORM_RELEASE = row.Field<string>("FK_FORM_RELEASE"),
                                    FK_INVOICE_ID = row.Field<string>("FK_INVOICE_ID"),
                                    C_CUSTOMER_NAME = row.Field<string>("C_CUSTOMER_NAME"),
                                    C_INVOICE_DATE = row.Field<DateTime?>("C_INVOICE_DATE"),
                                    C_STATUS = row.Field<string>("C_STATUS"),
                                    C_TAX_CODE = row.Field<string>("C_TAX_CODE")
                                }).ToList();
                }
                return _lstData;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Runs the same filter as _loadDataKeepNumber, but returns only the 50 lowest numbers
        /// above _sohoadon in ascending order.
        /// </summary>
        public static List<InvoiceModel> _loadDataKeepNumberPrime(objSettings _objSettings, string _fkFormRelease, int _sohoadon, FindInvoice Find)
        {
            try
            {
                List<InvoiceModel> _lstData = new List<InvoiceModel>();
                DataTable _dtData = new DataTable();
                #region tao trang thai
                if (vString._getValueToString(Find.TrangThai).Length > 0)
                    Find.TrangThai = "'" + _escapeSqlText(_objSettings, Find.TrangThai).Replace(";", @"','") + "'";
                #endregion

                #region query
                string query = "SELECT C_INVOICE_NUMBER";
                query += ",PK_INVOICE";
                query += ",C_CUSTOMER_NAME";
                query += ",FK_FORM_RELEASE";
                query += ",FK_INVOICE_ID";
                query += ",C_INVOICE_DATE";
                query += ",C_STATUS";
                query += ",C_TAX_CODE";

                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                    query += " FROM mysql_t_ihd_invoice Where";
                else if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    query += " FROM mssql_t_ihd_invoice Where";

                query += "(";
                query += " C_INVOICE_NUMBER > " + _sohoadon;
                if (vString._getValueToString(_fkFormRelease) != "")
                    query += " And FK_FORM_RELEASE = '" + _escapeSqlText(_objSettings, _fkFormRelease) + "'";
                if (vString._getValueToString(Find.TrangThai).Length > 0)
                    query += " And C_STATUS in (" + Find.TrangThai + ")";
                query += " And C_PROCESS_INVOICE_STATUS = 'HD_GOC' ";
                query += ")";

                #endregion

                _dtData = Db._querySqlStringDataSet(_objSettings, query);
                if (_dtData != null)
                {
                    // Sorting and the limit of 50 happen in memory after every matching row has
                    // been loaded and mapped. With rows numbered 101 to 180 above a threshold of
                    // 100, the list holds 101 to 150.
                    _lstData = (from row in _dtData.AsEnumerable()
                                select new InvoiceModel()
                                {
                                    C_INVOICE_NUMBER = row.Field<int?>("C_INVOICE_NUMBER"),
                                    PK_INVOICE = row.Field<string>("PK_INVOICE"),
                                    FK_FORM_RELEASE = row.Field<string>("FK_FORM_RELEASE"),
                                    FK_INVOICE_ID = row.Field<string>("FK_INVOICE_ID"),
                                    C_CUSTOMER_NAME = row.Field<string>("C_CUSTOMER_NAME"),
                                    C_INVOICE_DATE = row.Field<DateTime?>("C_INVOICE_DATE"),
                                    C_STATUS = row.Field<string>("C_STATUS"),
                                    C_TAX_CODE = row.Field<string>("C_TAX_CODE")
                                })
                                .ToList()
                                .OrderBy(p => p.C_INVOICE_NUMBER)
                                .Take(50)
                                .ToList();
                }
                return _lstData;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Selects original invoices by date instead of by number. It returns those dated on or
        /// after _ngayhoadonGoc, optionally within one release, whose status is in Find.TrangThai,
        /// unsorted.
        /// </summary>
        public static List<InvoiceModel> _loadDataKeepNumberOther(objSettings _objSettings, string _fkFormRelease, DateTime _ngayhoadonGoc,FindInvoice Find)
        {
            try
            {
                List<InvoiceModel> _lstData = new List<InvoiceModel>();
                DataTable _dtData = new DataTable();
                #region tao trang thai
                if (vString._getValueToString(Find.TrangThai).Length > 0)
                    Find.TrangThai = "'" + _escapeSqlText(_objSettings, Find.TrangThai).Replace(";", @"','") + "'";
                #endregion

                #region query
                string query = "SELECT C_INVOICE_NUMBER";
                query += ",PK_INVOICE";
                query += ",C_CUSTOMER_NAME";
                query += ",FK_FORM_RELEASE";
                query += ",FK_INVOICE_ID";
                query += ",C_INVOICE_DATE";
                query += ",C_STATUS";
                query += ",C_TAX_CODE";

                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                    query += " FROM mysql_t_ihd_invoice Where";
                else if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    query += " FROM mssql_t_ihd_invoice Where";

                query += "(";
                // The DateTime is formatted with the invariant culture and includes milliseconds,
                // so the literal has the same shape on either engine and the comparison includes
                // the time of day.
                query += " C_INVOICE_DATE >= '" + _ngayhoadonGoc.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                if (vString._getValueToString(_fkFormRelease) != "")
                    query += " And FK_FORM_RELEASE = '" + _escapeSqlText(_objSettings, _fkFormRelease) + "'";
                if (vString._getValueToString(Find.TrangThai).Length > 0)
                    query += " And C_STATUS in (" + Find.TrangThai + ")";
                query += " And C_PROCESS_INVOICE_STATUS = 'HD_GOC' ";
                query += ")";

                #endregion

                _dtData = Db._querySqlStringDataSet(_objSettings, query);
                if (_dtData != null)
                {
                    _lstData = (from row in _dtData.AsEnumerable()
                                select new InvoiceModel()
                                {
                                    C_INVOICE_NUMBER = row.Field<int?>("C_INVOICE_NUMBER"),
                                    PK_INVOICE = row.Field<string>("PK_INVOICE"),
                                    FK_FORM_RELEASE = row.Field<string>("FK_FORM_RELEASE"),
                                    FK_INVOICE_ID = row.Field<string>("FK_INVOICE_ID"),
                                    C_CUSTOMER_NAME = row.Field<string>("C_CUSTOMER_NAME"),
                                    C_INVOICE_DATE = row.Field<DateTime?>("C_INVOICE_DATE"),
                                    C_STATUS = row.Field<string>("C_STATUS"),
                                    C_TAX_CODE = row.Field<string>("C_TAX_CODE")
                                }).ToList();
                }
                return _lstData;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        
        /// <summary>
        /// Finds invoices waiting to be synchronised: those with no row in the syn_invoice table
        /// and not under an '08HSPT' form type. Each must also either have an FK_INVOICE_ID in the
        /// given semicolon list or meet one of the pending conditions further down. Every column is
        /// selected and mapped.
        /// </summary>
        public static List<InvoiceModel> _getListInvoiceByFkInvoiceId(objSettings _objSettings,string _arrFkInvoiceId)
        {
            try
            {
                List<InvoiceModel> _lstData = new List<InvoiceModel>();
                DataTable _dtData = new DataTable();
                #region string arrHIdInvoice
                // The list is escaped, then each semicolon becomes a quote-comma-quote, giving a
                // ready IN list such as 'x','y'.
                if (vString._getValueToString(_arrFkInvoiceId).Length > 0)
                    _arrFkInvoiceId = "'" + _escapeSqlText(_objSettings, _arrFkInvoiceId).Replace(";", @"','") + "'";
                #endregion
                #region query
                string query = "SELECT * FROM ";

                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        query += "mysql_t_ihd_invoice A";
                        break;
                    case "SqlServer":
                        query += "mssql_t_ihd_invoice A";
                        break;
                }

                // Any invoice whose PK_INVOICE already appears as FK_INVOICE in the syn_invoice
                // table is excluded.
                query += " Where A.PK_INVOICE NOT IN (SELECT B.FK_INVOICE FROM ";

                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        query += "mysql_t_ihd_syn_invoice B";
                        break;
                    case "SqlServer":
                        query += "mssql_t_ihd_syn_invoice B";
                        break;
                }

                query += " )";

                query += " and A.FK_FORM_RELEASE NOT IN (SELECT C.PK_FORM_RELEASE FROM ";

                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        query += "mysql_t_ihd_form_release C";
                        break;
                    case "SqlServer":
                        query += "mssql_t_ihd_form_release C";
                        break;
                }

                query += " inner join ";

                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        query += "mysql_t_ihd_form_type D";
                        break;
                    case "SqlServer":
                        query += "mssql_t_ihd_form_type D";
                        break;
                }

                query += " on C.FK_FORM_TYPE = D.PK_FORM_TYPE ";

                query += " Where D.C_INVOICE_TYPE = '08HSPT')";

                // The trailing "or" joins the ID list to the status conditions appended next, so
                // an invoice qualifies through either path. An empty list leaves only the
                // conditions.
                if (vString._getValueToString(_arrFkInvoiceId).Length > 0)
                    query += " And ( A.FK_INVOICE_ID in (" + _arrFkInvoiceId + ") or";
                else
                    query += " And (";
                

                // Hóa đơn gốc gửi lên để phát hành chưa được xử lý
                // Hóa đơn có số đã xử lý nhưng check ký số lỗi
                // Hóa đơn bị xuất lỗi
                query += "  (A.C_INVOICE_DATE is not null And A.C_INVOICE_NUMBER > 0 And (A.FK_INVOICE_ID = '' or A.FK_INVOICE_ID is null or A.C_DATA_ERROR_GW <>'')) or (A.C_INVOICE_DATE is not null And A.C_INVOICE_NUMBER = 0 And A.C_INVOICE_NUMBER_TEMPT > 0) or A.C_STATUS='XUAT_LOI' )";
                #endregion

                // Because SELECT * is used, every column named in the mapping below must exist in
                // the table; Field throws when a column is absent.
                _dtData = Db._querySqlStringDataSet(_objSettings, query);
                if (_dtData != null)
                {
                    // Each Field type must match the column's runtime type: money columns read as
                    // decimal and number columns as int.
                    _lstData = (from row in _dtData.AsEnumerable()
                                select new InvoiceModel()
                                {
                                    PK_INVOICE = row.Field<string>("PK_INVOICE"),
                                    FK_FORM_RELEASE = row.Field<string>("FK_FORM_RELEASE"),
                                    FK_INVOICE_ID = row.Field<string>("FK_INVOICE_ID"),
                                    C_INVOICE_NUMBER = row.Field<int?>("C_INVOICE_NUMBER"),
                                    C_INVOICE_NUMBER_TEMPT = row.Field<int?>("C_INVOICE_NUMBER_TEMPT"),
                                    C_LOT_INVOICE = row.Field<string>("C_LOT_INVOICE"),
                                    C_INVOICE_DATE = row.Field<DateTime?>("C_INVOICE_DATE"),
                                    C_TAX_CODE = row.Field<string>("C_TAX_CODE"),
                                    C_USER_DEPARTMENT = row.Field<string>("C_USER_DEPARTMENT"),
                                    C_CUSTOMER_CODE = row.Field<string>("C_CUSTOMER_CODE"),
                                    C_CUSTOMER_NAME = row.Field<string>("C_CUSTOMER_NAME"),
                                    C_CUSTOMER_TYPE = row.Field<string>("C_CUSTOMER_TYPE"),
                                    C_CONTACT_NAME = row.Field<string>("C_CONTACT_NAME"),
                                    C_CONTACT_ADRESS = row.Field<string>("C_CONTACT_ADRESS"),
                                    C_NOTE_ON_INVOICE = row.Field<string>("C_NOTE_ON_INVOICE"),
                                    C_STATUS = row.Field<string>("C_STATUS"),
                                    C_STATUS_RECEIVE_INV = row.Field<string>("C_STATUS_RECEIVE_INV"),
                                    C_CERTIFIED_ID = row.Field<string>("C_CERTIFIED_ID"),
                                    C_CREATE_DATE = row.Field<DateTime?>("C_CREATE_DATE"),
                                    C_PROCESS_INVOICE_STATUS = row.Field<string>("C_PROCESS_INVOICE_STATUS"),
                                    C_ADJUSTED_FORM = row.Field<string>("C_ADJUSTED_FORM"),
                                    C_TOTAL = row.Field<decimal?>("C_TOTAL"),
                                    C_TOTAL_VAT = row.Field<decimal?>("C_TOTAL_VAT"),
                                    C_TOTAL_PAYMENT = row.Field<decimal?>("C_TOTAL_PAYMENT"),
                                    C_MONEY_TYPE = row.Field<string>("C_MONEY_TYPE"),
                                    C_DELIVERY_ORDER_NUMBER = row.Field<string>("C_DELIVERY_ORDER_NUMBER"),
                                    C_DELIVERY_ORDER_DATE = row.Field<DateTime?>("C_DELIVERY_ORDER_DATE"),
                                    C_DELIVERY_ORDER_BY = row.Field<string>("C_DELIVERY_ORDER_BY"),
                                    C_DELIVERY_BY = row.Field<string>("C_DELIVERY_BY"),
                                    C_TRANSPORTATION_CONTRACT = row.Field<string>("C_TRANSPORTATION_CONTRACT"),
                                    C_DELIVERY_ORDER_CONTENT = row.Field<string>("C_DELIVERY_ORDER_CONTENT"),
                                    C_TRANSPORTATION_METHOD = row.Field<string>("C_TRANSPORTATION_METHOD"),
                                    C_FROM_WAREHOUSE_NAME = row.Field<string>("C_FROM_WAREHOUSE_NAME"),
                                    C_TO_WAREHOUSE_NAME = row.Field<string>("C_TO_WAREHOUSE_NAME"),
                                    C_DELIVERY_DATE = row.Field<DateTime?>("C_DELIVERY_DATE"),
                                    C_CONTENT = row.Field<string>("C_CONTENT"),
                                    C_LOCAL_NOTE = row.Field<string>("C_LOCAL_NOTE"),
                                    C_DELIVERY_USER = row.Field<string>("C_DELIVERY_USER"),
                                    FK_USER = row.Field<string>("FK_USER"),
                                    C_INVOICE_SOURCE = row.Field<string>("C_INVOICE_SOURCE"),
                                    C_NUMBER_PRINT = row.Field<int?>("C_NUMBER_PRINT"),
                                    C_REASON = row.Field<string>("C_REASON"),
                                    C_FREE_REDUCED = row.Field<string>("C_FREE_REDUCED"),
                                    FK_ORIGINAL_INVOICE_ID = row.Field<string>("FK_ORIGINAL_INVOICE_ID"),
                                    C_DATE_CONVERSION = row.Field<DateTime?>("C_DATE_CONVERSION"),
                                    C_USER_CONVERSION = row.Field<string>("C_USER_CONVERSION"),
                                    C_INVOICE_SOURCE_CRM = row.Field<string>("C_INVOICE_SOURCE_CRM"),
                                    C_PAY_TYPE = row.Field<string>("C_PAY_TYPE"),
                                    C_RECEIPTS_NO = row.Field<string>("C_RECEIPTS_NO"),
                                    C_ID_EXCEL = row.Field<string>("C_ID_EXCEL"),
                                    C_IS_ONLY_DISCOUNT = NumberUtils._attemptConvertBool(row.Field<object>("C_IS_ONLY_DISCOUNT"))
                                }).ToList();
                }
                return _lstData;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Decides whether invoice number _sohoadon may carry date _ngayHD by comparing it with the
        /// existing invoices numbered one below and one above. It returns true when there are no
        /// neighbours, or when the date does not fall before the lower neighbour or after the
        /// higher one.
        /// </summary>
        public static bool _checkInvoiceModel(objSettings _objSettings, string _fkFormRelease,int _sohoadon,DateTime? _ngayHD)
        {
            bool _check = false;
            try
            {
                // The neighbour query excludes GHI_TAM rows, so those never limit the date.
                List<InvoiceModel> _lstData = _loadDataByNumberInvoice(_objSettings, _fkFormRelease, _sohoadon);
                if (_lstData == null)
                {
                    _check = true;
                }
                else
                {
                    // Exactly one neighbour bounds the date on one side only; an equal number
                    // cannot appear because only the numbers one below and one above are fetched.
                    if (_lstData.Count == 0)
                        _check = true;
                    else if (_lstData.Count == 1)
                    {
                        // If the neighbour is higher, the new date must be on or before its date;
                        // if it is lower, on or after. Times are dropped by .Date, so dates on the
                        // same day always pass.
                        if (_sohoadon < _lstData[0].C_INVOICE_NUMBER)
                        {
                            if (_ngayHD.Value.Date <= _lstData[0].C_INVOICE_DATE.Value.Date)
                                _check = true;
                        }
                        else if (_sohoadon > _lstData[0].C_INVOICE_NUMBER)
                        {
                            if (_ngayHD.Value.Date >= _lstData[0].C_INVOICE_DATE.Value.Date)
                                _check = true;
                        }
                    }
                    else if (_lstData.Count == 2)
                    {
                        // With two rows, _min is normally number n-1 and _max is n+1. For 42,
                        // neighbours 41 on day D and 43 on day D+2 accept D, D+1 or D+2 and reject
                        // D+3.
                        InvoiceModel _min = _lstData.Where(p => p.C_INVOICE_NUMBER < _sohoadon).FirstOrDefault();
                        InvoiceModel _max = _lstData.Where(p => p.C_INVOICE_NUMBER > _sohoadon).FirstOrDefault();
                        // If both rows sit on the same side, for example the same number in two
                        // releases when no release is given, one of _min or _max is null. The
                        // exception that follows is caught and the method returns false.
                        if (_ngayHD.Value.Date >= _min.C_INVOICE_DATE.Value.Date && _ngayHD.Value.Date <= _max.C_INVOICE_DATE.Value.Date)
                            _check = true;
                    }
                }
            }
            catch
            {
                // Any exception, including a null _ngayHD or a neighbour with no date, returns
                // _check, which is still false at that point. More than two rows also falls
                // through to false.
                return _check;
            }
            return _check;
        }
        /// <summary>
        /// Loads invoices numbered exactly one below and one above _sohoadon, optionally within one
        /// release, leaving out GHI_TAM invoices. For 42 the filter is number 41 or 43.
        /// _checkInvoiceModel depends on this returning at most those two neighbours.
        /// </summary>
        public static List<InvoiceModel> _loadDataByNumberInvoice(objSettings _objSettings, string _fkFormRelease, int _sohoadon)
        {
            try
            {
                List<InvoiceModel> _lstData = new List<InvoiceModel>();
                DataTable _dtData = new DataTable();
                #region query
                string query = "SELECT C_INVOICE_NUMBER";
                query += ",PK_INVOICE";
                query += ",C_CUSTOMER_NAME";
                query += ",FK_FORM_RELEASE";
                query += ",FK_INVOICE_ID";
                query += ",C_INVOICE_DATE";
                query += ",C_STATUS";
                query += ",C_TAX_CODE";

                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                    query += " FROM mysql_t_ihd_invoice Where";
                else if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    query += " FROM mssql_t_ihd_invoice Where";

                query += "(";
                query += " ( C_INVOICE_NUMBER = " + (_sohoadon - 1);
                query += " Or C_INVOICE_NUMBER = " + (_sohoadon + 1);
                // The closing parenthesis of the OR pair is written in both branches, so the same
                // bracket nesting results with or without a release filter.
                if (vString._getValueToString(_fkFormRelease) != "")
                    query += " ) And FK_FORM_RELEASE = '" + _escapeSqlText(_objSettings, _fkFormRelease) + "'";
                else
                    query += " )";
                query += " And C_STATUS != 'GHI_TAM' ";
                query += ")";

                #endregion

                _dtData = Db._querySqlStringDataSet(_objSettings, query);
                if (_dtData != null)
                {
                    _lstData = (from row in _dtData.AsEnumerable()
                                select new InvoiceModel()
                                {
                                    C_INVOICE_NUMBER = row.Field<int?>("C_INVOICE_NUMBER"),
                                    PK_INVOICE = row.Field<string>("PK_INVOICE"),
                                    FK_FORM_RELEASE = row.Field<string>("FK_FORM_RELEASE"),
                                    FK_INVOICE_ID = row.Field<string>("FK_INVOICE_ID"),
                                    C_CUSTOMER_NAME = row.Field<string>("C_CUSTOMER_NAME"),
                                    C_INVOICE_DATE = row.Field<DateTime?>("C_INVOICE_DATE"),
                                    C_STATUS = row.Field<string>("C_STATUS"),
                                    C_TAX_CODE = row.Field<string>("C_TAX_CODE")
                                }).ToList();
                }
                return _lstData;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Makes a value usable inside a single-quoted SQL literal. Null becomes an empty string,
        /// and single quotes are doubled on both engines.
        /// </summary>
        private static string _escapeSqlText(objSettings _objSettings, string _value)
        {
            string _result = _value ?? "";
            // MySQL treats backslash as an escape character inside string literals by default, so
            // backslashes are doubled only there. The text a'b\c becomes a''b\\c on MySQL and
            // a''b\c on SQL Server.
            if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                _result = _result.Replace("\\", "\\\\");
            return _result.Replace("'", "''");
        }
        #endregion



    }
}
