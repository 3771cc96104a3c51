/*
 * Loads invoice rows as InvoiceModel lists from either a MySQL or a SQL Server store, choosing the
 * backend by the exact ConnectionType string in the settings. Most loaders filter the backend's
 * entity set with LINQ, materialise it with ToList and pass the rows to ConvertIEnumerate. A
 * connection type other than the two handled matches no case and yields an empty list. The two
 * sync loaders then copy form-type fields onto each invoice by following FK_FORM_RELEASE to a form
 * release and its form type, and keep only forms E and A. The search overload instead builds raw
 * SQL text with paging, runs it through Library.Db and maps the DataTable column by column,
 * passing user text through _escapeSqlValue.
 */
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Find;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        /// <summary>
        /// Returns the invoices whose FK_FORM_RELEASE equals ID; the comparison runs in the
        /// database because ToList executes the filtered query. No matching rows, or an unhandled
        /// connection type, give an empty list rather than null.
        /// </summary>
        public static List<InvoiceModel> _loadDataByTBPH(Library.objSettings _objSettings, System.String ID)
        {
            try
            {
                List<InvoiceModel> _objInfo = new List<InvoiceModel>();
                // The string must match a case label exactly, including letter case, or no query
                // runs and the empty list created above is returned.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        {
                            mysql_ihoadonEntities _db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                            List<mysql_t_ihd_invoice> _lstObjDatabase = _db.mysql_t_ihd_invoice.Where(p => p.FK_FORM_RELEASE == ID).ToList();
                            _objInfo = ConvertIEnumerate(_lstObjDatabase);
                            break;
                        }
                    case "SqlServer":
                        {
                            mssql_ihoadonEntities _db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                            List<mssql_t_ihd_invoice> _lstObjDatabase = _db.mssql_t_ihd_invoice.Where(p => p.FK_FORM_RELEASE == ID).ToList();
                            _objInfo = ConvertIEnumerate(_lstObjDatabase);
                            break;
                        }
                }
                return _objInfo;
            }
            catch (System.Exception)
            {
                // A bare throw rethrows the caught exception with its original stack trace, so
                // callers see database errors unchanged.
                throw;
            }
        }
        /// <summary>
        /// Loads the whole invoice table with no filter, so the cost grows with the table size.
        /// </summary>
        public static List<InvoiceModel> _loadData(Library.objSettings _objSettings)
        {
            try
            {
                List<InvoiceModel> _objInfo = new List<InvoiceModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        {
                            mysql_ihoadonEntities _db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                            List<mysql_t_ihd_invoice> _lstObjDatabase = _db.mysql_t_ihd_invoice.ToList();
                            _objInfo = ConvertIEnumerate(_lstObjDatabase);
                            break;
                        }
                    case "SqlServer":
                        {
                            mssql_ihoadonEntities _db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                            List<mssql_t_ihd_invoice> _lstObjDatabase = _db.mssql_t_ihd_invoice.ToList();
                            _objInfo = ConvertIEnumerate(_lstObjDatabase);
                            break;
                        }
                }
                return _objInfo;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Selects invoices numbered above zero that have a non-empty contact email, a receive
        /// status that is null or "1", and an invoice date at or after the cutoff below. It then
        /// fills the form-type fields from each invoice's release and returns only forms E and A.
        /// </summary>
        public static List<InvoiceModel> _loadDataSynchronous(Library.objSettings _objSettings)
        {
            try
            {
                List<InvoiceModel> _objInfo = new List<InvoiceModel>();
                var now = System.DateTime.Now;
                // The cutoff is local time now minus seven days, keeping the time of day: with now
                // at 14:00, an invoice dated seven days back at 13:59 falls outside the window.
                var date1Month = now.AddDays(-7);


                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        {
                            mysql_ihoadonEntities _db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                            // The null check on C_INVOICE_DATE comes before .Value, so the date
                            // comparison is only reached for dated rows.
                            List<mysql_t_ihd_invoice> _lstObjDatabase = _db.mysql_t_ihd_invoice.Where(p => p.C_INVOICE_NUMBER > 0 && (p.C_CONTACT_EMAIL != null && p.C_CONTACT_EMAIL != "") && (p.C_STATUS_RECEIVE_INV == null || p.C_STATUS_RECEIVE_INV == "1") && p.C_INVOICE_DATE != null && p.C_INVOICE_DATE.Value >= date1Month).ToList();
                            _objInfo = ConvertIEnumerate(_lstObjDatabase);
                            break;
                        }
                    case "SqlServer":
                        {
                            mssql_ihoadonEntities _db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                            List<mssql_t_ihd_invoice> _lstObjDatabase = _db.mssql_t_ihd_invoice.Where(p => p.C_INVOICE_NUMBER > 0 && (p.C_CONTACT_EMAIL != null && p.C_CONTACT_EMAIL != "") && (p.C_STATUS_RECEIVE_INV == null || p.C_STATUS_RECEIVE_INV == "1") && p.C_INVOICE_DATE != null && p.C_INVOICE_DATE.Value >= date1Month).ToList();
                            _objInfo = ConvertIEnumerate(_lstObjDatabase);
                            break;
                        }
                }


                // These hold the form-type values for the release currently processed. They are
                // cleared after each release, so a release whose form release or form type is not
                // found gets empty strings instead of the values carried over from the release
                // before it.
                string FK_FORM_TYPE = "";
                string C_NUMBER_FORM = "";
                string C_SYMBOL = "";
                string C_INVOICE_TYPE = "";
                string C_INVOICE_FORM = "";

                if (_objInfo != null && _objInfo.Count > 0)
                {
                    List<FormReleaseModel> _objFormRelease = new List<FormReleaseModel>();
                    List<FormTypeModel> _objFormType = new List<FormTypeModel>();
                    // Keeps one invoice per distinct FK_FORM_RELEASE, so each release is looked up
                    // once however many invoices share it.
                    var Group_BY_FormRelease = _objInfo.GroupBy(p => p.FK_FORM_RELEASE).Select(g => g.First()).ToList();
                    // Form types are loaded first because FormReleaseModel._loadData takes that
                    // list as an argument. Both tables are loaded in full, once per call.
                    _objFormType = FormTypeModel._loadData(_objSettings);
                    _objFormRelease = FormReleaseModel._loadData(_objSettings, _objFormType);
                    foreach (var item in Group_BY_FormRelease)
                    {
                        // The release key is compared as a string with the invoice's
                        // FK_FORM_RELEASE passed through _getValueToString. If several releases
                        // share a key, the first one wins.
                        var _objFormRelease_Item = _objFormRelease.Where(p => p.PK_FORM_RELEASE == Library.vString._getValueToString(item.FK_FORM_RELEASE)).FirstOrDefault();
                        if (_objFormRelease_Item != null)
                        {
                            var _objFormType_Item = _objFormType.Where(p => p.PK_FORM_TYPE == Library.vString._getValueToString(_objFormRelease_Item.FK_FORM_TYPE)).FirstOrDefault();
                            if (_objFormType_Item != null)
                            {
                                FK_FORM_TYPE = Library.vString._getValueToString(_objFormType_Item.PK_FORM_TYPE);
                                C_NUMBER_FORM = Library.vString._getValueToString(_objFormType_Item.C_NUMBER_FORM);
                                C_SYMBOL = Library.vString._getValueToString(_objFormType_Item.C_SYMBOL);
                                C_INVOICE_TYPE = Library.vString._getValueToString(_objFormType_Item.C_INVOICE_TYPE);
                                C_INVOICE_FORM = Library.vString._getValueToString(_objFormType_Item.C_INVOICE_FORM);
                            }
                        }

                        // Writes the values onto every invoice of this release, matching on the
                        // raw FK_FORM_RELEASE value that was used for grouping.
                        _objInfo.Where(itemUpdate => itemUpdate.FK_FORM_RELEASE == item.FK_FORM_RELEASE).ToList().ForEach(p =>
                        {
                            p.FK_FORM_TYPE = FK_FORM_TYPE;
                            p.C_NUMBER_FORM = C_NUMBER_FORM;
                            p.C_SYMBOL = C_SYMBOL;
                            p.C_INVOICE_TYPE = C_INVOICE_TYPE;
                            p.C_INVOICE_FORM = C_INVOICE_FORM;
                        });
                        FK_FORM_TYPE = "";
                        C_NUMBER_FORM = "";
                        C_SYMBOL = "";
                        C_INVOICE_TYPE = "";
                        C_INVOICE_FORM = "";
                    }
                    // Invoices whose form type was not resolved carry an empty C_INVOICE_FORM and
                    // are dropped here, along with every form other than E and A. For example, of
                    // three invoices with forms E, B and unresolved, only the E one is returned.
                    _objInfo = _objInfo.Where(p=>p.C_INVOICE_FORM == "E" || p.C_INVOICE_FORM == "A").ToList();
                }
                return _objInfo;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Selects numbered, dated invoices whose FK_INVOICE_ID is null or empty, with no date
        /// window and no email or receive-status condition. It then applies the same form-type copy
        /// and E/A filter as _loadDataSynchronous.
        /// </summary>
        public static List<InvoiceModel> _loadDataSynError(Library.objSettings _objSettings)
        {
            try
            {
                List<InvoiceModel> _objInfo = new List<InvoiceModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        {
                            mysql_ihoadonEntities _db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                            List<mysql_t_ihd_invoice> _lstObjDatabase = _db.mysql_t_ihd_invoice.Where(p => p.C_INVOICE_NUMBER > 0 && p.C_INVOICE_DATE != null && (p.FK_INVOICE_ID == null || p.FK_INVOICE_ID == "")).ToList();
                            _objInfo = ConvertIEnumerate(_lstObjDatabase);
                            break;
                        }
                    case "SqlServer":
                        {
                            mssql_ihoadonEntities _db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                            List<mssql_t_ihd_invoice> _lstObjDatabase = _db.mssql_t_ihd_invoice.Where(p => p.C_INVOICE_NUMBER > 0 && p.C_INVOICE_DATE != null && (p.FK_INVOICE_ID == null || p.FK_INVOICE_ID == "")).ToList();
                            _objInfo = ConvertIEnumerate(_lstObjDatabase);
                            break;
                        }
                }


                string FK_FORM_TYPE = "";
                string C_NUMBER_FORM = "";
                string C_SYMBOL = "";
                string C_INVOICE_TYPE = "";
                string C_INVOICE_FORM = "";

                if (_objInfo != null && _objInfo.Count > 0)
                {
                    List<FormReleaseModel> _objFormRelease = new List<FormReleaseModel>();
                    List<FormTypeModel> _objFormType = new List<FormTypeModel>();
                    // This block repeats the one in _loadDataSynchronous as separate code, so a
                    // change to the release or form-type rules must be made in both places.
                    var Group_BY_FormRelease = _objInfo.GroupBy(p => p.FK_FORM_RELEASE).Select(g => g.First()).ToList();
                    _objFormType = FormTypeModel._loadData(_objSettings);
                    _objFormRelease = FormReleaseModel._loadData(_objSettings, _objFormType);
                    foreach (var item in Group_BY_FormRelease)
                    {
                        var _objFormRelease_Item = _objFormRelease.Where(p => p.PK_FORM_RELEASE == Library.vString._getValueToString(item.FK_FORM_RELEASE)).FirstOrDefault();
                        if (_objFormRelease_Item != null)
                        {
                            var _objFormType_Item = _objFormType.Where(p => p.PK_FORM_TYPE == Library.vString._getValueToString(_objFormRelease_Item.FK_FORM_TYPE)).FirstOrDefault();
                            if (_objFormType_Item != null)
                            {
                                FK_FORM_TYPE = Library.vString._getValueToString(_objFormType_Item.PK_FORM_TYPE);
                                C_NUMBER_FORM = Library.vString._getValueToString(_objFormType_Item.C_NUMBER_FORM);
                                C_SYMBOL = Library.vString._getValueToString(_objFormType_Item.C_SYMBOL);
                                C_INVOICE_TYPE = Library.vString._getValueToString(_objFormType_Item.C_INVOICE_TYPE);
                                C_INVOICE_FORM = Library.vString._getValueToString(_objFormType_Item.C_INVOICE_FORM);
                            }
                        }

                        _objInfo.Where(itemUpdate => itemUpdate.FK_FORM_RELEASE == item.FK_FORM_RELEASE).ToList().ForEach(p =>
                        {
                            p.FK_FORM_TYPE = FK_FORM_TYPE;
                            p.C_NUMBER_FORM = C_NUMBER_FORM;
                            p.C_SYMBOL = C_SYMBOL;
                            p.C_INVOICE_TYPE = C_INVOICE_TYPE;
                            p.C_INVOICE_FORM = C_INVOICE_FORM;
                        });
                        FK_FORM_TYPE = "";
                        C_NUMBER_FORM = "";
                        C_SYMBOL = "";
                        C_INVOICE_TYPE = "";
                        C_INVOICE_FORM = "";
                    }
                    _objInfo = _objInfo.Where(p => p.C_INVOICE_FORM == "E" || p.C_INVOICE_FORM == "A").ToList();
                }
                return _objInfo;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Builds one SQL SELECT from the FindInvoice criteria, a creation-date range and optional
        /// paging, runs it, and maps a fixed column list into InvoiceModel objects. It writes
        /// normalised values back into Find's text fields and status list, so the caller's object
        /// is changed.
        /// </summary>
        public static List<InvoiceModel> _loadData(Library.objSettings _objSettings, FindInvoice Find)
        {
            try
            {
                List<InvoiceModel> _objInfo = new List<InvoiceModel>();

                DataTable dt = new DataTable();

                bool _ViewHD = false;
                bool _ViewPS_HDM = false;
                // Decides whether _escapeSqlValue also doubles backslashes.
                bool _isMySql = _objSettings._oConnectionType.ConnectionType == "MySqlServer";

                // The keyword is also read as a number. A positive value turns it into an
                // invoice-number-or-tax-code condition further down.
                int num_SoHoaDon = Library.NumberUtils._attemptConvertInt(Find.TuKhoa);



                Find.TenKhachHang = Library.vString._getValueToString(Find.TenKhachHang);
                Find.TuKhoa = Library.vString._getValueToString(Find.TuKhoa);
                Find.MaSoThue = Library.vString._getValueToString(Find.MaSoThue);
                Find.SoHoaDonXacThuc = Library.vString._getValueToString(Find.SoHoaDonXacThuc);
                if (Library.vString._getValueToString(Find.TrangThai).Length > 0)
                {
                    // Turns a semicolon-separated status list into a quoted SQL IN list, for
                    // example 1;3 becomes '1','3'. Escaping runs before the split, so quotes
                    // inside a status are doubled, while the separators inserted by Replace are
                    // not.
                    Find.TrangThai = "'" + _escapeSqlValue(Find.TrangThai, _isMySql).Replace(";", "','") + "'";
                }

                // These defaults leave either end of the creation-date range open when no usable
                // bound is given.
                DateTime _TuNgay = DateTime.MinValue;
                DateTime _DenNgay = DateTime.MaxValue;
                string TuNgay = "";
                string DenNgay = "";
                // A 10-character input is read by position: day from characters 0-1, month from
                // 3-4 and year from 6-9, while whatever sits at positions 2 and 5 is ignored. For
                // example, dd/MM/yyyy is rebuilt as yyyy-MM-dd 00:00:00.000. The end bound uses
                // 23:59:59.000, so the last day is included up to that second.
                if (Library.vString._getValueToString(Find.TuNgay).Length == 10)
                    TuNgay = Find.TuNgay.Substring(6, 4) + "-" + Find.TuNgay.Substring(3, 2) + "-" + Find.TuNgay.Substring(0, 2) + " 00:00:00.000";
                if (Library.vString._getValueToString(Find.DenNgay).Length == 10)
                    DenNgay = Find.DenNgay.Substring(6, 4) + "-" + Find.DenNgay.Substring(3, 2) + "-" + Find.DenNgay.Substring(0, 2) + " 23:59:59.000";
                // On failure TryParseExact sets the out value to DateTime.MinValue, so each bound
                // is reset explicitly. Without the reset, an unparsable end date would become
                // MinValue and the query would match nothing.
                if (TuNgay.Length > 0 && !DateTime.TryParseExact(TuNgay, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out _TuNgay))
                {
                    _TuNgay = DateTime.MinValue;
                }
                if (DenNgay.Length > 0 && !DateTime.TryParseExact(DenNgay, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out _DenNgay))
                {
                    _DenNgay = DateTime.MaxValue;
                }


                string Str = @"SELECT PK_INVOICE";
                Str += ",FK_FORM_RELEASE";
                Str += ",C_INVOICE_NUMBER";
                // Invoices numbered 0 get 999999999999 as their sort key, so the descending order
                // used below lists them first.
                Str += ",(CASE C_INVOICE_NUMBER";
                Str += @" WHEN 0   THEN 999999999999";
                Str += @" else C_INVOICE_NUMBER";
                Str += " END) as C_INVOICE_NUMBER_ORDER";
                Str += ",C_INVOICE_DATE";
                Str += ",C_TAX_CODE";
                Str += ",C_CUSTOMER_CODE";
                Str += ",C_CUSTOMER_NAME";
                Str += ",C_CUSTOMER_TYPE";
                Str += ",C_CONTACT_NAME";
                Str += ",C_CONTACT_ADRESS";

                Str += ",C_STATUS";
                Str += ",C_STATUS_RECEIVE_INV";

                Str += ",C_CERTIFIED_ID";
                Str += ",C_CREATE_DATE";
                Str += ",C_PROCESS_INVOICE_STATUS";

                Str += ",C_TOTAL_PAYMENT";

                Str += ",C_DELIVERY_ORDER_NUMBER";
                Str += ",C_DELIVERY_ORDER_DATE";
                Str += ",C_DELIVERY_ORDER_BY";
                Str += ",C_DELIVERY_BY";
                Str += ",C_TRANSPORTATION_CONTRACT";
                Str += ",C_DELIVERY_ORDER_CONTENT";
                Str += ",C_TRANSPORTATION_METHOD";
                Str += ",C_FROM_WAREHOUSE_NAME";
                Str += ",C_TO_WAREHOUSE_NAME";
                Str += ",C_DELIVERY_DATE";
                Str += ",C_CONTENT";
                Str += ",C_LOCAL_NOTE";

                Str += ",C_DELIVERY_USER";

                Str += ",FK_USER";

                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        {
                            Str += " FROM mysql_t_ihd_invoice Where";
                            break;
                        }
                    case "SqlServer":
                        {
                            // SQL Server pages with ROW_NUMBER over the same ordering inside a
                            // subquery, and the outer query then filters on row. The parenthesis
                            // opened here is closed, together with the condition group, by the
                            // SqlServer-only step after the filters.
                            Str += " FROM ( SELECT *, ROW_NUMBER() OVER (ORDER BY (CASE C_INVOICE_NUMBER WHEN 0 THEN 999999999999 else C_INVOICE_NUMBER END) DESC, C_CREATE_DATE DESC, C_INVOICE_DATE DESC) as row FROM mssql_t_ihd_invoice Where ";
                            break;
                        }
                }

                // Opens the condition group. Both bounds are formatted with the invariant culture,
                // so the literal does not depend on the machine's locale.
                Str += " (C_CREATE_DATE >= '" + _TuNgay.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + "'";
                Str += " And C_CREATE_DATE <= '" + _DenNgay.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + "'";

                if (Library.vString._getValueToString(Find.TrangThai).Length > 0)
                {
                    Str += " And C_STATUS in (" + Find.TrangThai + ")";
                }
                // Only the TraCuu search type adds a condition, which excludes invoices numbered
                // 0.
                switch (Find.LoaiTimKiem)
                {
                    case "TraCuu":
                        Str += " And C_INVOICE_NUMBER > 0";
                        break;
                }

                if (Find.TenKhachHang.Length > 0)
                    Str += " And C_CUSTOMER_NAME  LIKE '%" + _escapeSqlValue(Find.TenKhachHang, _isMySql) + "%'";
                if (Find.TuKhoa.Length > 0 && num_SoHoaDon == 0 && _ViewHD)
                    Str += " And C_CUSTOMER_NAME  LIKE '%" + _escapeSqlValue(Find.TuKhoa, _isMySql) + "%'";
                if (Find.MaSoThue.Length > 0)
                    Str += " And C_TAX_CODE  LIKE '%" + _escapeSqlValue(Find.MaSoThue, _isMySql) + "%'";

                // A numeric keyword such as 123 matches C_INVOICE_NUMBER = 123 or any tax code
                // containing 123.
                if (num_SoHoaDon > 0)
                    Str += " And (C_INVOICE_NUMBER = " + num_SoHoaDon + " Or C_TAX_CODE  LIKE '%" + _escapeSqlValue(Find.TuKhoa, _isMySql) + "%')";
                // SoHoaDon is numeric, so it is appended without quotes or escaping.
                if (Find.SoHoaDon > 0)
                    Str += " And C_INVOICE_NUMBER  = " + Find.SoHoaDon;
                if (Find.SoHoaDonXacThuc.Length > 0)
                    Str += " And C_CERTIFIED_ID  LIKE '%" + _escapeSqlValue(Find.SoHoaDonXacThuc, _isMySql) + "%'";

                if (_ViewPS_HDM)
                    Str += " And FK_USER = '" + _escapeSqlValue(Find.PkUsername, _isMySql) + "'";


                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    Str += ") ) a Where (1 = 1";
                // Each page fetches one row more than PageSize. Page 0 fetches PageSize*5+1 rows.
                // Page n fetches rows (n-1)*PageSize+1 through (n-1)*PageSize+PageSize+1, so with
                // PageSize 20, page 3 yields rows 41 to 61. A negative PageNumber adds no bound,
                // and every matching row is returned.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer" && Find.PageNumber >= 0)
                {
                    if (Find.PageNumber == 0)
                        Str += " And row > 0 and row <= " + ((Find.PageSize * 5) + 1);
                    else if (Find.PageNumber > 0)
                        Str += " And row > " + ((Find.PageNumber - 1) * Find.PageSize) + " and row <= " + (((Find.PageNumber - 1) * Find.PageSize) + Find.PageSize + 1);
                    else
                        return _objInfo;
                }

                Str += ")";
                // On SQL Server this ordering applies to the outer query, where
                // C_INVOICE_NUMBER_ORDER is a column of the subquery.
                Str += " Order by C_INVOICE_NUMBER_ORDER DESC, C_CREATE_DATE DESC, C_INVOICE_DATE DESC";

                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer" && Find.PageNumber >= 0)
                {
                    if (Find.PageNumber == 0)
                        Str += " limit " + ((Find.PageSize * 5) + 1) + ";";
                    else if (Find.PageNumber > 0)
                        Str += " limit " + ((Find.PageNumber - 1) * Find.PageSize) + "," + (Find.PageSize + 1) + ";";
                    else
                        return _objInfo;
                }

                // Both backends go through the same helper. For an unhandled connection type, dt
                // stays the empty DataTable created above and the method returns an empty list.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        {
                            dt = Library.Db._querySqlStringDataSet(_objSettings, Str);
                            break;
                        }
                    case "SqlServer":
                        {
                            dt = Library.Db._querySqlStringDataSet(_objSettings, Str);
                            break;
                        }
                }

                if (dt != null)
                {
                    // Field<T> requires each column's runtime type to match T, or DBNull for the
                    // nullable types, and throws InvalidCastException otherwise. A column type
                    // change in either database must therefore be reflected here.
                    // C_INVOICE_NUMBER_ORDER and the SQL Server row column are fetched but not
                    // mapped, and properties outside this list keep their defaults.
                    _objInfo = dt.AsEnumerable().Select(row => new InvoiceModel
                    {
                        PK_INVOICE = row.Field<System.String>("PK_INVOICE"),
                        FK_FORM_RELEASE = row.Field<System.String>("FK_FORM_RELEASE"),

                        C_INVOICE_NUMBER = row.Field<System.Int32?>("C_INVOICE_NUMBER"),
                        C_INVOICE_DATE = row.Field<System.DateTime?>("C_INVOICE_DATE"),
                        C_TAX_CODE = row.Field<System.String>("C_TAX_CODE"),
                        C_CUSTOMER_CODE = row.Field<System.String>("C_CUSTOMER_CODE"),
                        C_CUSTOMER_NAME = row.Field<System.String>("C_CUSTOMER_NAME"),
                        C_CUSTOMER_TYPE = row.Field<System.String>("C_CUSTOMER_TYPE"),
                        C_CONTACT_NAME = row.Field<System.String>("C_CONTACT_NAME"),
                        C_CONTACT_ADRESS = row.Field<System.String>("C_CONTACT_ADRESS"),

                        C_STATUS = row.Field<System.String>("C_STATUS"),
                        C_STATUS_RECEIVE_INV = row.Field<System.String>("C_STATUS_RECEIVE_INV"),

                        C_CERTIFIED_ID = row.Field<System.String>("C_CERTIFIED_ID"),
                        C_CREATE_DATE = row.Field<System.DateTime?>("C_CREATE_DATE"),
                        C_PROCESS_INVOICE_STATUS = row.Field<System.String>("C_PROCESS_INVOICE_STATUS"),

                        C_TOTAL_PAYMENT = row.Field<System.Decimal?>("C_TOTAL_PAYMENT"),

                        C_DELIVERY_ORDER_NUMBER = row.Field<System.String>("C_DELIVERY_ORDER_NUMBER"),
                        C_DELIVERY_ORDER_DATE = row.Field<System.DateTime?>("C_DELIVERY_ORDER_DATE"),
                        C_DELIVERY_ORDER_BY = row.Field<System.String>("C_DELIVERY_ORDER_BY"),
                        C_DELIVERY_BY = row.Field<System.String>("C_DELIVERY_BY"),
                        C_TRANSPORTATION_CONTRACT = row.Field<System.String>("C_TRANSPORTATION_CONTRACT"),
                        C_DELIVERY_ORDER_CONTENT = row.Field<System.String>("C_DELIVERY_ORDER_CONTENT"),
                        C_TRANSPORTATION_METHOD = row.Field<System.String>("C_TRANSPORTATION_METHOD"),
                        C_FROM_WAREHOUSE_NAME = row.Field<System.String>("C_FROM_WAREHOUSE_NAME"),
                        C_TO_WAREHOUSE_NAME = row.Field<System.String>("C_TO_WAREHOUSE_NAME"),
                        C_DELIVERY_DATE = row.Field<System.DateTime?>("C_DELIVERY_DATE"),
                        C_CONTENT = row.Field<System.String>("C_CONTENT"),
                        C_LOCAL_NOTE = row.Field<System.String>("C_LOCAL_NOTE"),

                        C_DELIVERY_USER = row.Field<System.String>("C_DELIVERY_USER"),

                        FK_USER = row.Field<System.String>("FK_USER")
                    }).ToList();
                }
                return _objInfo;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Prepares text for a single-quoted SQL literal by doubling each single quote, so a'b
        /// becomes a''b. For MySQL it also doubles backslashes, because MySQL treats a backslash in
        /// a string literal as an escape character by default. Null and empty input are returned
        /// unchanged.
        /// </summary>
        private static string _escapeSqlValue(string value, bool mySql)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            if (mySql)
                value = value.Replace("\\", "\\\\");
            return value.Replace("'", "''");
        }
    }
}
