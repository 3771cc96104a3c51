/*
 * Builds and runs one hand-written SQL search over stored invoices, then turns the returned rows
 * into InvoiceModel objects. _loadData first rewrites a copy of the search criteria into quoted,
 * escaped SQL fragments. It narrows the supplied form types and releases in memory and returns an
 * empty list early if no release remains. It then assembles the query text clause by clause, with
 * separate FROM, paging and ordering shapes for MySQL and SQL Server, executes it through Db, maps
 * each row, and copies form-type details onto every invoice. _escapeSql and _sqlCompareOperator
 * keep user text and operators within the generated SQL, and any exception yields an empty list.
 */
namespace IXVILIA.LIB.Model
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using IXVILIA.LIB.Find;
    using IXVILIA.LIB.Library;
    using IXVILIA.LIB.Database.MySql;
    using IXVILIA.LIB.Database.SqlServer;
    using System.Globalization;
    using System.Text.RegularExpressions;
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        /// <summary>
        /// Returns the matching invoices for one page. It returns an empty list when no form type
        /// or release qualifies, or on any exception. lstFormType decides which releases may
        /// appear; lstFormRelease links releases to those types and is reused afterwards to fill in
        /// form details. Paging comes from PageNumber and PageSize on the criteria, and a negative
        /// PageNumber turns paging off.
        /// </summary>
        public static List<InvoiceModel> _loadData(objSettings _objSettings, FindInvoice _find,
                                                List<FormReleaseModel> lstFormRelease,
                                                List<FormTypeModel> lstFormType,
                                                List<CustomerModel> lstCustomer,
                                                string[] _arrNhomQuyen)
        {
            try
            {
                var lstInvoiceModel = new List<InvoiceModel>();
                var _dtbInvoice = new DataTable();
                // Runs before the Clone below, so a default current date is written onto the
                // caller's criteria object itself.
                if (_find._dteCurent == new DateTime()) _find._dteCurent = DateTime.Now;
                bool isSearch = false;

                // Every rewrite below is made on the object that Clone returns. The wrapping steps
                // add quotes and separators, so running them twice on the same values would quote
                // them twice.
                _find = (FindInvoice)_find.Clone();
                // Chooses the escaping dialect for _escapeSql; any other connection type is
                // escaped the SQL Server way, doubling quotes only.
                bool isMySql = _objSettings._oConnectionType.ConnectionType == "MySqlServer";
                // The keyword is parsed before it is escaped. Later branches treat 0 as a keyword
                // that is not an invoice number and a positive value as a number to match against
                // C_INVOICE_NUMBER.
                decimal _intSearch = NumberUtils._attemptConvertDecimal(_find.TuKhoa);
                _find.TenKhachHang = _escapeSql(vString._getValueToString(_find.TenKhachHang), isMySql);
                // TuKhoa is only normalized here, not escaped, because the Entity Framework probe
                // further down must search for the raw text; it is escaped right after that probe.
                _find.TuKhoa = vString._getValueToString(_find.TuKhoa);
                _find.MaSoThue = _escapeSql(vString._getValueToString(_find.MaSoThue), isMySql);
                _find.SoHoaDonXacThuc = _escapeSql(vString._getValueToString(_find.SoHoaDonXacThuc), isMySql);
                // Turns a semicolon-separated status list into a quoted SQL IN list. Escaping runs
                // first, so embedded quotes are doubled before the separators become quote
                // boundaries. Example: "CHO_KY;GHI_TAM" becomes 'CHO_KY','GHI_TAM'.
                if (vString._getValueToString(_find.TrangThai).Length > 0) _find.TrangThai = "'" + _escapeSql(_find.TrangThai, isMySql).Replace(";", "','") + "'";
                // These lists and PkUsername use commas instead of semicolons and also drop every
                // space. So "HD_GOC, HD_XOA" becomes 'HD_GOC','HD_XOA', and a space inside a
                // single item is removed as well.
                if (vString._getValueToString(_find.TrangThaiXuLyHoaDon).Length > 0)
                    _find.TrangThaiXuLyHoaDon = "'" + _escapeSql(_find.TrangThaiXuLyHoaDon, isMySql).Replace(",", "','").Replace(" ", "") + "'";
                if (vString._getValueToString(_find.MaPhongBan).Length > 0)
                    _find.MaPhongBan = "'" + _escapeSql(_find.MaPhongBan, isMySql).Replace(",", "','").Replace(" ", "") + "'";
                if (vString._getValueToString(_find.MaDoiTuong).Length > 0)
                    _find.MaDoiTuong = "'" + _escapeSql(_find.MaDoiTuong, isMySql).Replace(",", "','").Replace(" ", "") + "'";
                if (vString._getValueToString(_find.MaThanhToanBHYT).Length > 0)
                    _find.MaThanhToanBHYT = "'" + _escapeSql(_find.MaThanhToanBHYT, isMySql).Replace(",", "','").Replace(" ", "") + "'";
                // Wraps the type list in semicolons so the Contains test below matches whole items
                // only. With ";01;02;", type "01" matches through ";01;" while type "1" does not.
                if (vString._getValueToString(_find.LoaiHoaDon) != "") _find.LoaiHoaDon = ";" + _find.LoaiHoaDon + ";";
                if (vString._getValueToString(_find.PkUsername) != "")
                    _find.PkUsername = "'" + _escapeSql(_find.PkUsername, isMySql).Replace(",", "','").Replace(" ", "") + "'";
                // Keeps only digits, commas and quotes, so the value can be pasted directly into
                // an IN list; "1, 2" becomes "1,2".
                if (vString._getValueToString(_find.TrangThaiGuiHD) != "")
                    _find.TrangThaiGuiHD = Regex.Replace(_find.TrangThaiGuiHD.Replace(" ", ""), "[^0-9,']", "");
                // The ratio is escaped but not split; it is later compared as one quoted value.
                if (vString._getValueToString(_find.TyLeMienGiam) != "")
                    _find.TyLeMienGiam = _escapeSql(_find.TyLeMienGiam.Replace(" ", ""), isMySql);

                string _stringIN = "";
                // The release list is used unfiltered; only the form types are narrowed below.
                List<FormReleaseModel> lstFormReleaseResult = lstFormRelease;
                List<FormTypeModel> lstFormTypeResult = lstFormType;
                // An empty criterion means "match all". Form and type compare exactly, while the
                // number-form and symbol tests are case-insensitive substring matches. A null or
                // empty lstFormType skips this filter and then triggers the early return below.
                if (lstFormTypeResult != null && lstFormTypeResult.Count > 0)
                {
                    lstFormTypeResult = lstFormType.Where(p => (vString._getValueToString(_find.HinhThucHoaDon).Length > 0
                                                ? p.C_INVOICE_FORM == _find.HinhThucHoaDon
                                                : true) &&
                                                                (vString._getValueToString(_find.LoaiHoaDon).Length > 0
                                                ? _find.LoaiHoaDon.Contains(";" + p.C_INVOICE_TYPE + ";")
                                                : true) &&
                                                                (vString._getValueToString(_find.MauHoaDon).Length > 0
                                                ? p.C_NUMBER_FORM.ToUpper().Contains(_find.MauHoaDon.ToUpper())
                                                : true) &&
                                                                (vString._getValueToString(_find.KyHieu).Length > 0
                                                ? vString._getValueToString(p.C_SYMBOL).ToUpper().Contains(_find.KyHieu.ToUpper())
                                                : true))
                                           .ToList();
                }


                // No qualifying form type means no invoice can match, so the database is not
                // queried.
                if (lstFormTypeResult == null || lstFormTypeResult.Count == 0)
                {
                    return lstInvoiceModel;
                }
                // An in-memory inner join keeps only releases whose FK_FORM_TYPE points at a
                // surviving form type. Their keys become the FK_FORM_RELEASE filter of the SQL.
                var _FormRelease = (from c in lstFormReleaseResult
                                    join cn in lstFormTypeResult on c.FK_FORM_TYPE equals cn.PK_FORM_TYPE
                                    select new
                                    {
                                        PK_FORM_RELEASE = c.PK_FORM_RELEASE
                                    }).ToList();

                // Form types that have no release also end the search without a query.
                if (_FormRelease == null || _FormRelease.Count == 0)
                {
                    return lstInvoiceModel;
                }
                // Builds the quoted key list for the IN clause; keys R1 and R2 give 'R1','R2'.
                _stringIN = "'" + string.Join("','", _FormRelease.Select(p => p.PK_FORM_RELEASE).ToArray()) + "'";

                // These are the bounds used when no date is given. new DateTime() is 0001-01-01,
                // so adding 2016 years gives 2017-01-01 as the lower bound; the upper bound is a
                // hundred years from now.
                DateTime _dteFrom = new DateTime().AddYears(2016);
                DateTime _dteTo = DateTime.Now.AddYears(100);
                string _strDteFrom = "";
                string _strDteTo = "";
                // Accepts "dd/MM/yyyy" (10 characters) or "dd/MM/yyyy HH:mm" (16 characters) by
                // position only; the separators are never checked. Example: "05/03/2024" becomes
                // "2024-03-05 00:00:00.000", and "05/03/2024 14:30" becomes "2024-03-05
                // 14:30:00.000".
                if (vString._getValueToString(_find.TuNgay).Length == 10) _strDteFrom = _find.TuNgay.Substring(6, 4) + "-" + _find.TuNgay.Substring(3, 2) + "-" + _find.TuNgay.Substring(0, 2) + " 00:00:00.000";
                if (vString._getValueToString(_find.TuNgay).Length == 16) _strDteFrom = _find.TuNgay.Substring(6, 4) + "-" + _find.TuNgay.Substring(3, 2) + "-" + _find.TuNgay.Substring(0, 2) + " " + _find.TuNgay.Substring(11, 2) + ":" + _find.TuNgay.Substring(14, 2) + ":00.000";

                // The end date is widened to the last second of its day or minute: "05/03/2024"
                // gives 23:59:59 and "05/03/2024 14:30" gives 14:30:59. Any other length leaves
                // the default bound.
                if (vString._getValueToString(_find.DenNgay).Length == 10) _strDteTo = _find.DenNgay.Substring(6, 4) + "-" + _find.DenNgay.Substring(3, 2) + "-" + _find.DenNgay.Substring(0, 2) + " 23:59:59.000";
                if (vString._getValueToString(_find.DenNgay).Length == 16) _strDteTo = _find.DenNgay.Substring(6, 4) + "-" + _find.DenNgay.Substring(3, 2) + "-" + _find.DenNgay.Substring(0, 2) + " " + _find.DenNgay.Substring(11, 2) + ":" + _find.DenNgay.Substring(14, 2) + ":59.000";

                // A string of the right length with impossible parts, such as month 13, fails the
                // exact parse and falls back to the same default as an absent date.
                if (_strDteFrom.Length > 0)
                {
                    if (!DateTime.TryParseExact(_strDteFrom, "yyyy-MM-dd HH:mm:ss.fff", null, DateTimeStyles.None, out _dteFrom))
                    {
                        _dteFrom = new DateTime().AddYears(2016);
                    }
                }

                if (_strDteTo.Length > 0)
                {
                    if (!DateTime.TryParseExact(_strDteTo, "yyyy-MM-dd HH:mm:ss.fff", null, DateTimeStyles.None, out _dteTo))
                        _dteTo = DateTime.Now.AddYears(100);
                }


                // Probes the database through Entity Framework for any invoice whose customer
                // name, customer code or contact name contains the keyword, ignoring case.
                // isSearch only records whether such an invoice exists. When none does, the
                // keyword LIKE clause further down is left out, so the keyword stops narrowing the
                // result. An empty keyword matches any invoice, but the later length test still
                // keeps the clause out.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var _mysqlihd = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var _mysqlinvoice = (from p in _mysqlihd.mysql_t_ihd_invoice
                                             where p.C_CUSTOMER_NAME.ToUpper().Contains(_find.TuKhoa.ToUpper())
                                             || p.C_CUSTOMER_CODE.ToUpper().Contains(_find.TuKhoa.ToUpper())
                                             || p.C_CONTACT_NAME.ToUpper().Contains(_find.TuKhoa.ToUpper())
                                             select p).FirstOrDefault();
                        if (_mysqlinvoice != null) isSearch = true;
                        _mysqlihd.Dispose();

                        break;
                    case "SqlServer":
                        var _mssqlihd = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _mssqlinvoice = (from p in _mssqlihd.mssql_t_ihd_invoice
                                             where p.C_CUSTOMER_NAME.ToUpper().Contains(_find.TuKhoa.ToUpper())
                                             || p.C_CUSTOMER_CODE.ToUpper().Contains(_find.TuKhoa.ToUpper())
                                             || p.C_CONTACT_NAME.ToUpper().Contains(_find.TuKhoa.ToUpper())
                                             select p).FirstOrDefault();
                        if (_mssqlinvoice != null) isSearch = true;
                        _mssqlihd.Dispose();
                        break;
                }
                // From here on TuKhoa is used only inside SQL literals, so it is escaped now,
                // after the probe has used the raw text.
                _find.TuKhoa = _escapeSql(_find.TuKhoa, isMySql);


                // The same column list serves both servers. The computed C_INVOICE_NUMBER_ORDER
                // and, on SQL Server, the row number come back in the table but are not mapped
                // onto the model.
                string sql = "SELECT A.PK_INVOICE, \n";
                sql += "A.FK_INVOICE_ID, \n";
                sql += "A.FK_FORM_RELEASE, \n";
                sql += "A.C_LOT_INVOICE, \n";
                sql += "A.C_EXCHANG_RATE, \n";
                sql += "A.C_INVOICE_NUMBER, \n";
                // Gives unnumbered working states fixed sort keys above any real invoice number.
                // With the descending ORDER BY at the end, rows come out as GIU_SO, CHO_KY,
                // XUAT_LOI, GHI_TAM, CHO_DUYET, CHO_XUAT, then numbered invoices from highest to
                // lowest.
                sql += "(CASE A.C_STATUS \n";
                sql += " WHEN 'GIU_SO' THEN 999999999999 \n";
                sql += " WHEN 'CHO_KY' THEN 999999999998 \n";
                sql += " WHEN 'XUAT_LOI' THEN 999999999997 \n";
                sql += " WHEN 'GHI_TAM' THEN 999999999996 \n";
                sql += " WHEN 'CHO_DUYET' THEN 999999999995 \n";
                sql += " WHEN 'CHO_XUAT' THEN 999999999994 \n";
                sql += " else A.C_INVOICE_NUMBER \n";
                sql += " END) as C_INVOICE_NUMBER_ORDER, \n";
                sql += "A.C_INVOICE_DATE, \n";
                sql += "A.C_TAX_CODE, \n";
                sql += "A.C_USER_DEPARTMENT, \n";
                sql += "A.C_CUSTOMER_CODE, \n";
                sql += "A.C_CUSTOMER_NAME, \n";
                sql += "A.C_CUSTOMER_TYPE, \n";
                sql += "A.C_CONTACT_NAME, \n";
                sql += "A.C_CONTACT_ADRESS, \n";
                sql += "A.C_NOTE_ON_INVOICE, \n";
                sql += "A.C_STATUS, \n";
                sql += "A.C_STATUS_RECEIVE_INV, \n";
                sql += "A.C_CERTIFIED_ID, \n";
                sql += "A.C_CREATE_DATE, \n";
                sql += "A.C_ADDITIONAL_REFERENCE_DATE, \n";
                // In the QLHD_DBHD menu the processing status is read from the joined row B
                // instead of from the invoice.
                if (_find.MenuCurent == "QLHD_DBHD")
                    sql += "B.C_PROCESS_INVOICE_STATUS, \n";
                else
                    sql += "A.C_PROCESS_INVOICE_STATUS, \n";
                sql += "A.C_ADJUSTED_FORM, \n";
                sql += "A.C_TOTAL, \n";
                sql += "A.C_TOTAL_VAT, \n";
                sql += "A.C_TOTAL_ENVIRONMENT_PROTECTION, \n";
                sql += "A.C_TOTAL_PAYMENT, \n";
                sql += "A.C_MONEY_TYPE, \n";
                sql += "A.C_DELIVERY_ORDER_NUMBER, \n";
                sql += "A.C_DELIVERY_ORDER_DATE, \n";
                sql += "A.C_DELIVERY_ORDER_BY, \n";
                sql += "A.C_DELIVERY_BY, \n";
                sql += "A.C_TRANSPORTATION_CONTRACT, \n";
                sql += "A.C_DELIVERY_ORDER_CONTENT, \n";
                sql += "A.C_TRANSPORTATION_METHOD, \n";
                sql += "A.C_FROM_WAREHOUSE_NAME, \n";
                sql += "A.C_TO_WAREHOUSE_NAME, \n";
                sql += "A.C_DELIVERY_DATE, \n";
                sql += "A.C_CONTENT, \n";
                sql += "A.C_LOCAL_NOTE, \n";
                sql += "A.C_DELIVERY_USER, \n";
                sql += "A.FK_USER, \n";
                sql += "A.C_INVOICE_SOURCE, \n";
                sql += "A.C_NUMBER_PRINT, \n";
                sql += "A.C_PAY_TYPE, \n";
                sql += "A.C_RECEIPTS_NO, \n";
                sql += "A.C_ID_EXCEL, \n";
                sql += "A.C_IS_ONLY_DISCOUNT, \n";
                sql += "A.C_REASON, \n";
                sql += "A.C_FREE_REDUCED, \n";
                sql += "A.FK_ORIGINAL_INVOICE_ID, \n";
                sql += "A.C_DATE_CONVERSION, \n";
                sql += "A.C_USER_CONVERSION, \n";
                sql += "A.C_INVOICE_SOURCE_CRM, \n";
                // The last invoice column has no trailing comma. The QLHD_DBHD columns start with
                // their own comma, and on SQL Server the ROW_NUMBER column is appended after a
                // leading comma in the same way.
                sql += "A.C_TRANSPORT_NUMBER \n";
                if (_find.MenuCurent == "QLHD_DBHD")
                {
                    sql += ",B.C_STATUS as C_STATUS_SYNCHRONOUS, \n";
                    sql += "B.C_TIME_SYNCHRONOUS, \n";
                    sql += "B.PK_SYNCHRONOUS \n";
                }
                // MySQL gets a flat SELECT ... FROM ... WHERE. Every date branch below leaves one
                // parenthesis open around the whole filter, and the ")" added before the ORDER BY
                // closes it.
                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                {
                    if (_find.MenuCurent == "QLHD_DBHD")
                    {
                        // The inner join returns an invoice once for each B row whose FK_INVOICE
                        // points at it.
                        sql += " FROM mysql_t_ihd_invoice A \n";
                        sql += " INNER  join mysql_t_ihd_syn_invoice B \n";
                        sql += " On A.PK_INVOICE = B.FK_INVOICE where \n";
                    }
                    else
                    {
                        sql += " FROM mysql_t_ihd_invoice A Where \n";
                    }
                }
                else if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                {
                    // SQL Server gets no LIMIT here. Instead the query is wrapped in a derived
                    // table that numbers rows in the same order as the final sort, and paging
                    // filters on that number. In the QLHD_DBHD menu the whole column
                    // list, the join and the filter go inside "SELECT * FROM ( ... ) a".
                    if (_find.MenuCurent == "QLHD_DBHD")
                    {
                        if (_find.PageNumber >= 0)
                            sql = "SELECT * FROM ( " + sql + ", ROW_NUMBER() OVER \n(ORDER BY (CASE A.C_STATUS WHEN 'GIU_SO' THEN 999999999999 WHEN 'CHO_KY' THEN 999999999998 WHEN 'XUAT_LOI' THEN 999999999997 WHEN 'GHI_TAM' THEN 999999999996 WHEN 'CHO_DUYET' THEN 999999999995 WHEN 'CHO_XUAT' THEN 999999999994 else A.C_INVOICE_NUMBER END) DESC,\n A.C_INVOICE_NUMBER DESC,\n A.C_INVOICE_DATE ASC,\n A.C_CREATE_DATE DESC) as row \n FROM mssql_t_ihd_invoice A \n";
                        else
                            sql = "SELECT * FROM ( " + sql + " FROM mssql_t_ihd_invoice A \n";
                        sql += " INNER  join  mssql_t_ihd_syn_invoice B \n";
                        sql += " On A.PK_INVOICE = B.FK_INVOICE \n where";
                    }
                    else
                    {
                        // Outside QLHD_DBHD the derived table is the numbered invoice table
                        // itself, and the outer SELECT picks the listed columns from it. Without
                        // paging the row number is omitted.
                        if (_find.PageNumber >= 0)
                            sql += " FROM ( SELECT *, ROW_NUMBER() OVER \n(ORDER BY (CASE A.C_STATUS WHEN 'GIU_SO' THEN 999999999999 WHEN 'CHO_KY' THEN 999999999998 WHEN 'XUAT_LOI' THEN 999999999997 WHEN 'GHI_TAM' THEN 999999999996 WHEN 'CHO_DUYET' THEN 999999999995 WHEN 'CHO_XUAT' THEN 999999999994 else A.C_INVOICE_NUMBER END) DESC,\n A.C_INVOICE_NUMBER DESC,\n A.C_INVOICE_DATE ASC,\n A.C_CREATE_DATE DESC) as row \n FROM mssql_t_ihd_invoice A Where \n";

                        else
                            sql += " FROM ( SELECT * FROM mssql_t_ihd_invoice A Where \n";

                    }


                }

                // CRM searches filter by delivery date and keep only unnumbered CRM rows. They
                // skip the TheoNgay choice and the source and XUAT_LOI rules in the else branch.
                // The opening parenthesis stays open, as in every branch below.
                if (_find.InvoiceSource == "CRM")
                {
                    sql += " (A.C_DELIVERY_DATE >= '" + _dteFrom.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' \n";
                    sql += " And A.C_DELIVERY_DATE <= '" + _dteTo.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' \n";
                    sql += " And A.C_INVOICE_SOURCE = '" + _find.InvoiceSource + "' \n";
                    sql += " And A.C_INVOICE_NUMBER = 0 \n";
                }
                else
                {
                    // NGAY_TAO and NGAY_HOA_DON filter a single date column. Any other value,
                    // including empty, filters unnumbered invoices by creation date and numbered
                    // ones by invoice date.
                    switch (vString._getValueToString(_find.TheoNgay))
                    {
                        case "NGAY_TAO":
                            sql += " (A.C_CREATE_DATE >= '" + _dteFrom.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' \n";
                            sql += " And A.C_CREATE_DATE <= '" + _dteTo.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' \n";
                            break;
                        case "NGAY_HOA_DON":
                            sql += " (A.C_INVOICE_DATE >= '" + _dteFrom.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' \n";
                            sql += " And A.C_INVOICE_DATE <= '" + _dteTo.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' \n";
                            break;
                        default:
                            // This branch opens five parentheses and closes four, leaving the same
                            // single group open as the other branches.
                            sql += " (((A.C_CREATE_DATE >= '" + _dteFrom.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' \n";
                            sql += " And A.C_CREATE_DATE <= '" + _dteTo.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' And (C_INVOICE_NUMBER <= 0 or C_INVOICE_NUMBER = '' or C_INVOICE_NUMBER is null)) \n";
                            sql += " or (A.C_INVOICE_DATE >= '" + _dteFrom.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' \n";
                            sql += " And A.C_INVOICE_DATE <= '" + _dteTo.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                            // With isLoadFirst, CHO_KY rows are also accepted in the invoice-date
                            // part of the default filter.
                            if (_find.isLoadFirst)
                                sql += " or A.C_STATUS='CHO_KY' ";
                            sql += " And C_INVOICE_NUMBER > 0)) \n";
                            break;
                    }
                    // Outside XuLyHoaDon, only CRM invoices that already have a number or invoices
                    // with no source are listed, and XUAT_LOI rows are hidden unless they are
                    // HD_GOC. XuLyHoaDon instead hides XUAT_LOI rows that are HD_GOC.
                    if (_find.LoaiTimKiem != "XuLyHoaDon")
                    {
                        sql += " And((( A.C_INVOICE_SOURCE = 'CRM' And A.C_INVOICE_NUMBER>0)) or A.C_INVOICE_SOURCE ='' or A.C_INVOICE_SOURCE is null)";
                        sql += " And Not ( A.C_STATUS = 'XUAT_LOI' And A.C_PROCESS_INVOICE_STATUS <> 'HD_GOC' )";
                    }
                    else
                    {
                        sql += " And Not ( A.C_STATUS = 'XUAT_LOI' And A.C_PROCESS_INVOICE_STATUS = 'HD_GOC' )";
                    }
                }
                // TrangThai was already turned into a quoted list at the top, so it is pasted in
                // unchanged.
                if (vString._getValueToString(_find.TrangThai).Length > 0)
                    sql += " And A.C_STATUS in (" + _find.TrangThai + ")";
                if (vString._getValueToString(_find.TrangThaiGuiHD).Length > 0)
                {
                    // A list containing the digit 0 also accepts rows with a null receive status,
                    // so "0,1" returns rows with status 0, 1 or none.
                    if (vString._getValueToString(_find.TrangThaiGuiHD).Contains("0"))
                        sql += " And ( A.C_STATUS_RECEIVE_INV is null or A.C_STATUS_RECEIVE_INV in (" + _find.TrangThaiGuiHD + "))";
                    else
                        sql += " And A.C_STATUS_RECEIVE_INV in (" + _find.TrangThaiGuiHD + ")";
                }
                // Choosing both print options applies no filter. A single choice splits on
                // C_NUMBER_PRINT being above zero versus null or below one.
                if (vString._getValueToString(_find.InChuyenDoi).Length > 0)
                {
                    if (vString._getValueToString(_find.InChuyenDoi).Contains("HD_CHUYEN_DOI") && vString._getValueToString(_find.InChuyenDoi).Contains("HD_CHUA_CHUYEN_DOI"))
                    {

                    }
                    else
                    {
                        if (vString._getValueToString(_find.InChuyenDoi).Contains("HD_CHUYEN_DOI"))
                            sql += " And A.C_NUMBER_PRINT >0";
                        else
                            sql += " And ( A.C_NUMBER_PRINT is null or A.C_NUMBER_PRINT < 1 ) ";
                    }
                }
                // Buyer signing follows the same pattern. Both tokens mean no filter, CHUA_KY
                // alone keeps rows not flagged 1 (including null), and any other non-empty value
                // keeps only rows flagged 1.
                if (vString._getValueToString(_find.NguoiMuaKy).Length > 0)
                {
                    if (vString._getValueToString(_find.NguoiMuaKy).Contains("CHUA_KY") && vString._getValueToString(_find.NguoiMuaKy).Contains("DA_KY"))
                    {

                    }
                    else
                    {
                        if (vString._getValueToString(_find.NguoiMuaKy).Contains("CHUA_KY"))
                            sql += " And (A.C_IS_BUYER_SIGN is null or A.C_IS_BUYER_SIGN <> 1)";
                        else
                            sql += " And A.C_IS_BUYER_SIGN = 1 ";
                    }
                }
                //TuSo
                if (_find.TuSo != null)
                {
                    // The operator comes from the fixed set in _sqlCompareOperator and the bound
                    // is a converted decimal. Example: ToanTuSoSanhTuSo ">=" with TuSo "1000" adds
                    // "A.C_TOTAL_PAYMENT >= 1000".
                    sql += " And A.C_TOTAL_PAYMENT " + _sqlCompareOperator(_find.ToanTuSoSanhTuSo) + " " + NumberUtils._attemptConvertDecimal(_find.TuSo).ToString(CultureInfo.InvariantCulture);
                }
                //DenSo
                if (_find.DenSo != null)
                {
                    sql += " And A.C_TOTAL_PAYMENT " + _sqlCompareOperator(_find.ToanTuSoSanhDenSo) + " " + NumberUtils._attemptConvertDecimal(_find.DenSo).ToString(CultureInfo.InvariantCulture);
                }
                // The invoice-number range is inclusive at both ends.
                if (vString._getValueToString(_find.FromNumberInvoice) != "")
                {
                    sql = sql + " And A.C_INVOICE_NUMBER >= " + NumberUtils._attemptConvertDecimal(_find.FromNumberInvoice);
                }
                if (vString._getValueToString(_find.ToNumberInvoice) != "")
                {
                    sql = sql + " And A.C_INVOICE_NUMBER <= " + NumberUtils._attemptConvertDecimal(_find.ToNumberInvoice);
                }
                // A single CHO_KY or GHI_TAM value is a status, so only C_STATUS is checked. Any
                // other list is matched against both the processing status and the status column.
                // Setting this criterion replaces the LoaiTimKiem rules below.
                if (vString._getValueToString(_find.TrangThaiXuLyHoaDon) != "")
                {
                    if (_find.TrangThaiXuLyHoaDon == "'CHO_KY'" || _find.TrangThaiXuLyHoaDon == "'GHI_TAM'")
                    {
                        sql += " And (A.C_STATUS in (" + _find.TrangThaiXuLyHoaDon + "))";
                    }
                    else
                        sql += " And (A.C_PROCESS_INVOICE_STATUS in (" + _find.TrangThaiXuLyHoaDon + ")  or A.C_STATUS in (" + _find.TrangThaiXuLyHoaDon + "))";
                }
                else
                {
                    // Sets default visibility per screen when no processing state is picked.
                    // TraCuu shows numbered invoices only. LapHoaDon and PheDuyetHoaDon show
                    // HD_GOC plus numbered invoices in the listed processing states. XuLyHoaDon
                    // shows numbered invoices and unnumbered non-HD_GOC ones, and any other value
                    // adds nothing.
                    switch (_find.LoaiTimKiem)
                    {
                        case "TraCuu":
                            sql += " And A.C_INVOICE_NUMBER > 0 \n";
                            break;
                        case "LapHoaDon":
                        case "PheDuyetHoaDon":
                            // The QLHD_DBHD menu leaves HD_BI_THAY_THE out of the numbered states
                            // it shows.
                            if (_find.MenuCurent == "QLHD_DBHD")
                            {
                                sql += " And (A.C_PROCESS_INVOICE_STATUS ='HD_GOC'or (A.C_PROCESS_INVOICE_STATUS in('HD_DIEU_CHINH','HD_THAY_THE','HD_BI_DIEU_CHINH','HD_XOA') and A.C_INVOICE_NUMBER>0)) \n";
                            }
                            else
                            {
                                sql += " And (A.C_PROCESS_INVOICE_STATUS ='HD_GOC'or (A.C_PROCESS_INVOICE_STATUS in('HD_DIEU_CHINH','HD_THAY_THE','HD_BI_DIEU_CHINH','HD_XOA','HD_BI_THAY_THE') and A.C_INVOICE_NUMBER>0)) \n";
                            }
                            break;
                        case "XuLyHoaDon":
                            sql += " And ((( A.C_INVOICE_NUMBER = 0 or C_INVOICE_NUMBER = '' or C_INVOICE_NUMBER is null ) And A.C_PROCESS_INVOICE_STATUS <> 'HD_GOC') Or A.C_INVOICE_NUMBER>0)\n";
                            break;
                    }

                }
                // Always true at this point, since the early returns guarantee at least one key.
                // The clause keeps the result to the releases of the form types chosen above.
                if (_stringIN.Length > 0)
                    sql += " And A.FK_FORM_RELEASE in (" + _stringIN + ") \n";
                // The customer-name criterion is tested against name, code and contact. The N
                // prefix marks the pattern as Unicode text on SQL Server.
                if (vString._getValueToString(_find.TenKhachHang).Length > 0)
                    sql += " And (A.C_CUSTOMER_NAME  LIKE N'%" + _find.TenKhachHang + "%' or A.C_CUSTOMER_CODE  LIKE N'%" + _find.TenKhachHang + "%' or A.C_CONTACT_NAME  LIKE N'%" + _find.TenKhachHang + "%') \n";
                // Applied only when the keyword is not a number and the probe above found at least
                // one match.
                if (vString._getValueToString(_find.TuKhoa).Length > 0 && _intSearch == 0 && isSearch)
                    sql += " And (A.C_CUSTOMER_NAME  LIKE N'%" + _find.TuKhoa + "%' or A.C_CUSTOMER_CODE  LIKE N'%" + _find.TuKhoa + "%' or A.C_CONTACT_NAME  LIKE N'%" + _find.TuKhoa + "%') \n";
                if (vString._getValueToString(_find.MaSoThue).Length > 0)
                    sql += " And A.C_TAX_CODE  LIKE '%" + _find.MaSoThue + "%' \n";
                if (vString._getValueToString(_find.MaDoiTuong).Length > 0)
                    sql += " And A.C_CUSTOMER_TYPE in (" + _find.MaDoiTuong + ") \n";
                // The whole ratio is one literal; a comma-separated value is not split into
                // several items.
                if (vString._getValueToString(_find.TyLeMienGiam).Length > 0)
                    sql += " And A.C_FREE_REDUCED in ('" + _find.TyLeMienGiam + "') \n";
                // Batch number and customer code were not rewritten at the top, so they are
                // escaped here at the point of use.
                if (vString._getValueToString(_find.SoBienBan).Length > 0)
                    sql += " And A.C_LOT_INVOICE  LIKE '%" + _escapeSql(_find.SoBienBan, isMySql) + "%' \n";
                if (vString._getValueToString(_find.MaKhachHang).Length > 0)
                    sql += " And A.C_CUSTOMER_CODE  LIKE '%" + _escapeSql(_find.MaKhachHang, isMySql) + "%' \n";
                if (vString._getValueToString(_find.MaPhongBan).Length > 0)
                    sql += " And A.C_USER_DEPARTMENT in (" + _find.MaPhongBan + ") \n";
                if (vString._getValueToString(_find.MaThanhToanBHYT).Length > 0)
                    sql += " And A.C_INVOICE_SOURCE_CRM in (" + _find.MaThanhToanBHYT + ") \n";
                // A numeric keyword matches the exact invoice number or, depending on MaKhoiDonVi,
                // a customer code or tax code containing the keyword. For HS-SV a text keyword is
                // still applied here against customer codes, with invoice number 0 as the
                // alternative.
                if (_intSearch > 0)
                {
                    if (_find.MaKhoiDonVi == "HS-SV")
                        sql += " And (A.C_INVOICE_NUMBER = " + _intSearch + " Or A.C_CUSTOMER_CODE  LIKE '%" + _find.TuKhoa + "%') \n";
                    else sql += " And (A.C_INVOICE_NUMBER = " + _intSearch + " Or A.C_TAX_CODE  LIKE '%" + _find.TuKhoa + "%') \n";
                }
                else
                {
                    if (_find.MaKhoiDonVi == "HS-SV")
                    {
                        sql += " And (A.C_INVOICE_NUMBER = " + _intSearch + " Or A.C_CUSTOMER_CODE  LIKE '%" + _find.TuKhoa + "%') \n";
                    }
                }
                // SoHoaDon is numeric, so it is appended without quotes; zero or less means the
                // criterion is not set.
                if (_find.SoHoaDon > 0)
                    sql += " And A.C_INVOICE_NUMBER  = " + _find.SoHoaDon + " \n";
                if (_find.SoHoaDonXacThuc.Length > 0)
                    sql += " And A.C_CERTIFIED_ID  LIKE '%" + _find.SoHoaDonXacThuc + "%' \n";
                // Limits rows to the listed users. Outside XuLyHoaDon, when the status filter has
                // neither CHO_DUYET nor GHI_TAM, rows with status GIU_SO are also added through an
                // OR clause.
                if (vString._getValueToString(_find.PkUsername) != "")
                {
                    sql = sql + " And (A.FK_USER in (" + _find.PkUsername + ")  \n";
                    {
                        if (vString._getValueToString(_find.LoaiTimKiem) != "XuLyHoaDon"
                            && !vString._getValueToString(_find.TrangThai).Contains("CHO_DUYET")
                            && !vString._getValueToString(_find.TrangThai).Contains("GHI_TAM"))
                            sql += " Or A.C_STATUS = 'GIU_SO'  \n";
                    }
                    sql += ") \n";
                }

                // Closes both the filter group left open by the date clause and the derived table.
                // The table is named a so the row-number filter can follow.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    sql += " )) a  \n";

                // Page 0 loads five pages plus one row: with PageSize 20, rows 1 to 101. Page n
                // loads one row more than a page, starting after the previous pages: page 3 of
                // size 20 gives rows 41 to 61. A negative PageNumber skips this block.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer" && _find.PageNumber >= 0)
                {
                    if (_find.PageNumber == 0)
                        sql += " where row > 0 and row <= " + (_find.PageSize * 5 + 1) + " \n";
                    else if (_find.PageNumber > 0)
                        sql += " where row > " + ((_find.PageNumber - 1) * _find.PageSize) + " and row <= " + ((_find.PageNumber - 1) * _find.PageSize + _find.PageSize + 1) + " \n";
                    else return new List<InvoiceModel>();
                }
                // Sorting uses the status-based key first, so working states lead. It then orders
                // by invoice number descending, invoice date ascending and creation date
                // descending.
                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                {
                    sql += ")";
                    sql += " Order by C_INVOICE_NUMBER_ORDER DESC,A.C_INVOICE_NUMBER DESC, A.C_INVOICE_DATE, A.C_CREATE_DATE DESC \n";
                }
                else sql += " Order by C_INVOICE_NUMBER_ORDER DESC,A.C_INVOICE_NUMBER DESC,A.C_INVOICE_DATE,A.C_CREATE_DATE DESC";

                // LIMIT uses offset and count with the same sizes as the SQL Server row window:
                // page 0 of size 20 gives "limit 101", and page 3 gives "limit 40,21".
                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer" && _find.PageNumber >= 0)
                {
                    if (_find.PageNumber == 0)
                        sql += " limit " + (_find.PageSize * 5 + 1) + ";";
                    else if (_find.PageNumber > 0)
                        sql += " limit " + ((_find.PageNumber - 1) * _find.PageSize) + "," + (_find.PageSize + 1) + ";";
                    else return new List<InvoiceModel>();
                }

                // A null table leaves the list empty, and the form-detail step below is then
                // skipped.
                _dtbInvoice = Db._querySqlStringDataSet(_objSettings, sql);
                if (_dtbInvoice != null)
                {
                    // The QLHD_DBHD menu maps three extra columns from the joined table. Field<T>
                    // throws if a stored value does not fit T, and the catch below then returns an
                    // empty list. C_IS_ONLY_DISCOUNT is read as object and converted through
                    // NumberUtils rather than cast to one type.
                    if (_find.MenuCurent == "QLHD_DBHD")
                    {
                        lstInvoiceModel = _dtbInvoice.AsEnumerable().
                            Select(row => new InvoiceModel
                            {
                                PK_INVOICE = row.Field<string>("PK_INVOICE"),
                                FK_INVOICE_ID = row.Field<string>("FK_INVOICE_ID"),
                                FK_FORM_RELEASE = row.Field<string>("FK_FORM_RELEASE"),
                                C_INVOICE_NUMBER = row.Field<int?>("C_INVOICE_NUMBER"),
                                C_LOT_INVOICE = row.Field<string>("C_LOT_INVOICE"),
                                C_INVOICE_DATE = row.Field<DateTime?>("C_INVOICE_DATE"),
                                C_TAX_CODE = row.Field<string>("C_TAX_CODE"),
                                C_EXCHANG_RATE = row.Field<string>("C_EXCHANG_RATE"),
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
                                C_ADDITIONAL_REFERENCE_DATE = row.Field<DateTime?>("C_ADDITIONAL_REFERENCE_DATE"),
                                C_PROCESS_INVOICE_STATUS = row.Field<string>("C_PROCESS_INVOICE_STATUS"),
                                C_ADJUSTED_FORM = row.Field<string>("C_ADJUSTED_FORM"),
                                C_TOTAL = row.Field<decimal?>("C_TOTAL"),
                                C_TOTAL_VAT = row.Field<decimal?>("C_TOTAL_VAT"),
                                C_TOTAL_ENVIRONMENT_PROTECTION = row.Field<decimal?>("C_TOTAL_ENVIRONMENT_PROTECTION"),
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
                                C_STATUS_SYNCHRONOUS = row.Field<string>("C_STATUS_SYNCHRONOUS"),
                                C_TIME_SYNCHRONOUS = row.Field<int?>("C_TIME_SYNCHRONOUS"),
                                PK_SYNCHRONOUS = row.Field<string>("PK_SYNCHRONOUS"),
                                C_PAY_TYPE = row.Field<string>("C_PAY_TYPE"),
                                C_RECEIPTS_NO = row.Field<string>("C_RECEIPTS_NO"),
                                C_ID_EXCEL = row.Field<string>("C_ID_EXCEL"),
                                C_TRANSPORT_NUMBER = row.Field<string>("C_TRANSPORT_NUMBER"),
                                C_IS_ONLY_DISCOUNT = NumberUtils._attemptConvertBool(row.Field<object>("C_IS_ONLY_DISCOUNT")),
                            })
                      .ToList();
                    }
                    else
                    {
                        lstInvoiceModel = _dtbInvoice.AsEnumerable().
                        Select(row => new InvoiceModel
                        {
                            PK_INVOICE = row.Field<string>("PK_INVOICE"),
                            FK_INVOICE_ID = row.Field<string>("FK_INVOICE_ID"),
                            FK_FORM_RELEASE = row.Field<string>("FK_FORM_RELEASE"),
                            C_INVOICE_NUMBER = row.Field<int?>("C_INVOICE_NUMBER"),
                            C_LOT_INVOICE = row.Field<string>("C_LOT_INVOICE"),
                            C_EXCHANG_RATE = row.Field<string>("C_EXCHANG_RATE"),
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
                            C_ADDITIONAL_REFERENCE_DATE = row.Field<DateTime?>("C_ADDITIONAL_REFERENCE_DATE"),
                            C_PROCESS_INVOICE_STATUS = row.Field<string>("C_PROCESS_INVOICE_STATUS"),
                            C_ADJUSTED_FORM = row.Field<string>("C_ADJUSTED_FORM"),
                            C_TOTAL = row.Field<decimal?>("C_TOTAL"),
                            C_TOTAL_VAT = row.Field<decimal?>("C_TOTAL_VAT"),
                            C_TOTAL_ENVIRONMENT_PROTECTION = row.Field<decimal?>("C_TOTAL_ENVIRONMENT_PROTECTION"),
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
                            C_TRANSPORT_NUMBER = row.Field<string>("C_TRANSPORT_NUMBER"),
                            C_IS_ONLY_DISCOUNT = NumberUtils._attemptConvertBool(row.Field<object>("C_IS_ONLY_DISCOUNT")),


                        })
                                  .ToList();
                    }
                }

                // These variables carry the form details from each release lookup to the invoices
                // of that release.
                string FK_FORM_TYPE = "";
                string C_NUMBER_FORM = "";
                string C_SYMBOL = "";
                string C_INVOICE_TYPE = "";
                string C_INVOICE_FORM = "";

                if (lstInvoiceModel != null && lstInvoiceModel.Count > 0)
                {
                    // Takes one representative invoice per FK_FORM_RELEASE so each release is
                    // looked up once rather than once per invoice.
                    var lstInvoiceModelReturn = lstInvoiceModel.GroupBy(p => p.FK_FORM_RELEASE).Select(g => g.First()).ToList();
                    foreach (var item in lstInvoiceModelReturn)
                    {
                        // Finds the release in the full release list, then its form type in the
                        // filtered type list. The query only returns releases taken from the join
                        // of these two lists.
                        var _obj = lstFormReleaseResult.Where(p => p.PK_FORM_RELEASE == vString._getValueToString(item.FK_FORM_RELEASE)).FirstOrDefault();
                        if (_obj != null)
                        {
                            var _objFormType = lstFormTypeResult.Where(p => p.PK_FORM_TYPE == vString._getValueToString(_obj.FK_FORM_TYPE)).FirstOrDefault();
                            if (_objFormType != null)
                            {
                                FK_FORM_TYPE = vString._getValueToString(_objFormType.PK_FORM_TYPE);
                                C_NUMBER_FORM = vString._getValueToString(_objFormType.C_NUMBER_FORM);
                                C_SYMBOL = vString._getValueToString(_objFormType.C_SYMBOL);
                                C_INVOICE_TYPE = vString._getValueToString(_objFormType.C_INVOICE_TYPE);
                                C_INVOICE_FORM = vString._getValueToString(_objFormType.C_INVOICE_FORM);
                            }
                        }
                        // Copies the details onto every invoice of the same release, including the
                        // representative itself.
                        lstInvoiceModel.Where(itemUpdate => itemUpdate.FK_FORM_RELEASE == item.FK_FORM_RELEASE).ToList().ForEach(p =>
                        {
                            p.FK_FORM_TYPE = FK_FORM_TYPE;
                            p.C_NUMBER_FORM = C_NUMBER_FORM;
                            p.C_SYMBOL = C_SYMBOL;
                            p.C_INVOICE_TYPE = C_INVOICE_TYPE;
                            p.C_INVOICE_FORM = C_INVOICE_FORM;
                        });
                    }
                }


                return lstInvoiceModel;
            }
            catch (Exception ex)
            {
                // Every failure, from a bad cast to a database error, gives the caller an empty
                // list, the same result as a search with no matches.
                string message = ex.ToString();
                return new List<InvoiceModel>();
            }
        }

        /// <summary>
        /// Makes text fit inside a single-quoted SQL literal by doubling each quote, so O'Neil
        /// becomes O''Neil. MySQL also reads backslash as an escape character inside strings, so
        /// for it each backslash is doubled as well. On SQL Server a backslash stays as it is. Null
        /// passes through unchanged.
        /// </summary>
        private static string _escapeSql(string value, bool isMySql)
        {
            if (value == null) return value;
            if (isMySql) value = value.Replace("\\", "\\\\");
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Lets through only the listed comparison operators, after trimming. Anything else,
        /// including null, empty or "LIKE", falls back to "=", and " &gt;= " returns "&gt;=".
        /// </summary>
        private static string _sqlCompareOperator(string value)
        {
            string op = (value ?? "").Trim();
            switch (op)
            {
                case "=":
                case "<":
                case ">":
                case "<=":
                case ">=":
                case "<>":
                case "!=":
                    return op;
                default:
                    return "=";
            }
        }
    }
}
