/*
 * Builds and runs one raw SQL query that lists invoices joined to their synchronisation rows, then
 * copies form-type details onto each result. The form types passed in are first narrowed in memory
 * by the criteria, and the releases of the remaining types become an IN list; if nothing is left,
 * an empty list is returned and no query runs. Text criteria go through _escapeSqlValue and
 * _quoteSqlList before being spliced into the statement. Paging differs by engine: a LIMIT clause
 * for MySQL, and a ROW_NUMBER subquery for SQL Server.
 */
#region System
using System;
using System.Data;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
#endregion

#region IXVILIA

using IXVILIA.LIB.Library;
using IXVILIA.LIB.Find;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
#endregion

namespace IXVILIA.LIB.Model {
    /// <summary>
    /// The <see cref="InvoiceModel" /> class.
    /// </summary>
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable {
        /// <summary>
        /// _loadInvoiceSynchronous
        /// </summary>
        public static List<InvoiceModel> _loadInvoiceSynchronous(objSettings _objSettings, FindInvoice _find, List<FormReleaseModel> lstFormRelease, List<FormTypeModel> lstFormType, List<CustomerModel> lstCustomer, string[] _arrNhomQuyen) {
            // Every early return below hands back an empty list, never null.
            List<InvoiceModel> lstResult = new List<InvoiceModel>();
            DataTable dtbFields = new DataTable();
            // This default is written to the caller's object, because the Clone below has not
            // happened yet.
            _find._dteCurent = _find._dteCurent == DateTime.MinValue ? DateTime.Now : _find._dteCurent;
            // Set only by the engine-specific probe further down; it gates the customer-name
            // keyword filter, which also requires a non-numeric keyword.
            var bHinhThucTimKiem = false;
            // When true, results are limited to the caller's own invoices (plus held-number rows
            // in some cases) in the FK_USER block near the end.
            var bKeToanVien = false;
            #region NormalFind
            _find = (FindInvoice)_find.Clone();
            #region preFindData
            // Later branches treat a value greater than 0 as an invoice-number search and a value
            // of exactly 0 as a text keyword.
            decimal dInvoiceNumber = NumberUtils._attemptConvertDecimal(_find.TuKhoa);
            _find.TenKhachHang = _escapeSqlValue(_objSettings, vString._getValueToString(_find.TenKhachHang));
            _find.TuKhoa = vString._getValueToString(_find.TuKhoa);
            string sTuKhoa = _escapeSqlValue(_objSettings, _find.TuKhoa);
            _find.MaSoThue = _escapeSqlValue(_objSettings, vString._getValueToString(_find.MaSoThue));
            _find.SoHoaDonXacThuc = _escapeSqlValue(_objSettings, vString._getValueToString(_find.SoHoaDonXacThuc));
            // A semicolon-separated status list becomes a quoted IN list: "CHO_DUYET;GHI_TAM"
            // becomes "'CHO_DUYET','GHI_TAM'". Escaping runs before the quotes are added, so the
            // added quotes are not doubled.
            if (vString._getValueToString(_find.TrangThai).Length > 0) _find.TrangThai = "'" + _escapeSqlValue(_objSettings, _find.TrangThai).Replace(";", "','") + "'";
            // Spaces are removed after splitting: "P1, P2" becomes "P1',' P2", then "P1','P2", and
            // is then wrapped as "'P1','P2'". Spaces inside a code are removed as well.
            if (vString._getValueToString(_find.MaPhongBan).Length > 0) _find.MaPhongBan = "'" + _escapeSqlValue(_objSettings, _find.MaPhongBan).Replace(",", "','").Replace(" ", "") + "'";
            if (vString._getValueToString(_find.MaDoiTuong).Length > 0) _find.MaDoiTuong = "'" + _escapeSqlValue(_objSettings, _find.MaDoiTuong).Replace(",", "','").Replace(" ", "") + "'";
            // Unlike the lists above, this one accepts both comma and semicolon separators and
            // trims any quotes the caller already added.
            if (vString._getValueToString(_find.TrangThaiGuiHD).Length > 0) _find.TrangThaiGuiHD = _quoteSqlList(_objSettings, _find.TrangThaiGuiHD);
            // Wrapping in semicolons makes the Contains check below match whole entries. For
            // example, ";01;02;" contains ";01;" but not ";1;".
            if (vString._getValueToString(_find.LoaiHoaDon) != "") _find.LoaiHoaDon = ";" + _find.LoaiHoaDon + ";";
            string FK_FORM_RELEASE = "";
            #endregion

            var fr = lstFormRelease;
            var ft = lstFormType;
            // Each criterion applies only when it is non-empty. Form must match exactly, type must
            // be a whole entry of the list, and form number and symbol are case-insensitive
            // substring matches.
            if (ft != null && ft.Count > 0) ft = ft.Where(p => (vString._getValueToString(_find.HinhThucHoaDon).Length > 0 ? p.C_INVOICE_FORM == _find.HinhThucHoaDon : true) && (vString._getValueToString(_find.LoaiHoaDon).Length > 0 ? _find.LoaiHoaDon.Contains(";" + p.C_INVOICE_TYPE + ";") : true) && (vString._getValueToString(_find.MauHoaDon).Length > 0 ? p.C_NUMBER_FORM.ToUpper().Contains(_find.MauHoaDon.ToUpper()) : true) && (vString._getValueToString(_find.KyHieu).Length > 0 ? vString._getValueToString(p.C_SYMBOL).ToUpper().Contains(_find.KyHieu.ToUpper()) : true)).ToList();
            // With no matching form type there can be no matching release, so the method returns
            // before touching the database.
            if (ft == null || ft.Count == 0) return lstResult;
            // Keeps only the releases whose FK_FORM_TYPE belongs to a form type that survived the
            // filter.
            var formFilter = (from c in fr
                              join cn in ft
                              on c.FK_FORM_TYPE equals cn.PK_FORM_TYPE
                              select new
                              {
                                  PK_FORM_RELEASE = c.PK_FORM_RELEASE
                              }).ToList();
            if (formFilter == null || formFilter.Count == 0) return lstResult;
            // For releases R1 and R2 this gives "'R1','R2'", which the WHERE clause uses as an IN
            // list.
            FK_FORM_RELEASE = "'" + string.Join("','", formFilter.Select(p => p.PK_FORM_RELEASE).ToArray()) + "'";
            // The MinValue and MaxValue defaults leave a side of the range open when that date is
            // missing or cannot be parsed.
            DateTime dtFrom = DateTime.MinValue, dtTo = DateTime.MaxValue;
            string sTuNgay = "", sDenNgay = "";
            // Only a 10-character value is used. Characters 6–9 are read as the year, 3–4 as the
            // month and 0–1 as the day, whatever separators sit between them.
            if (vString._getValueToString(_find.TuNgay).Length == 10)
                sTuNgay = _find.TuNgay.Substring(6, 4) + "-" + _find.TuNgay.Substring(3, 2) + "-" + _find.TuNgay.Substring(0, 2) + " 00:00:00.000";

            // The end date gets 23:59:59.000 so that rows from the whole final day fall inside the
            // range.
            if (vString._getValueToString(_find.DenNgay).Length == 10)
                sDenNgay = _find.DenNgay.Substring(6, 4) + "-" + _find.DenNgay.Substring(3, 2) + "-" + _find.DenNgay.Substring(0, 2) + " 23:59:59.000";

            // TryParseExact is given a null provider, so the current culture is used; the fixed
            // numeric pattern is what is matched.
            if (sTuNgay.Length > 0 && !DateTime.TryParseExact(sTuNgay, "yyyy-MM-dd HH:mm:ss.fff", null, DateTimeStyles.None, out dtFrom))
                dtFrom = DateTime.MinValue;
            // TryParseExact writes DateTime.MinValue to dtTo on failure. This reset is what keeps
            // an unparsable end date open-ended instead of excluding everything.
            if (sDenNgay.Length > 0 && !DateTime.TryParseExact(sDenNgay, "yyyy-MM-dd HH:mm:ss.fff", null, DateTimeStyles.None, out dtTo))
                dtTo = DateTime.MaxValue;
            // This value is compared with C_PROCESS_INVOICE_STATUS in the LapHoaDon,
            // PheDuyetHoaDon and XuLyHoaDon presets below.
            string MaHoaDonMTT = (_find.MaKhoiDonVi == "HS-SV" ? "HD_GOC" : "HD_GOC");

            // The restriction applies only outside TraCuu searches, and only when the roles
            // include KE_TOAN_VIEN but not KE_TOAN_TRUONG.
            if (_find.LoaiTimKiem != "TraCuu" && _arrNhomQuyen.Contains("KE_TOAN_VIEN") == true && _arrNhomQuyen.Contains("KE_TOAN_TRUONG") == false)
                bKeToanVien = true;
            // A probe query through Entity Framework checks whether any invoice's customer name
            // contains the keyword, ignoring case. Any other connection type leaves
            // bHinhThucTimKiem false.
            switch (_objSettings._oConnectionType.ConnectionType) {
                case "MySqlServer":
                    mysql_ihoadonEntities _mysqlIhoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                    mysql_t_ihd_invoice _mysqlCheck = _mysqlIhoadonEntities.mysql_t_ihd_invoice
                    .Where(p => p.C_CUSTOMER_NAME.ToUpper().Contains(_find.TuKhoa.ToUpper())).FirstOrDefault();
                    if (_mysqlCheck != null) bHinhThucTimKiem = true;
                    break;
                case "SqlServer":
                    mssql_ihoadonEntities _mssqlIhoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                    mssql_t_ihd_invoice _mssqlCheck = _mssqlIhoadonEntities.mssql_t_ihd_invoice
                    .Where(p => p.C_CUSTOMER_NAME.ToUpper().Contains(_find.TuKhoa.ToUpper())).FirstOrDefault();
                    if (_mssqlCheck != null) bHinhThucTimKiem = true;
                    break;
            }


            // Both engines share this column list. B.C_STATUS is aliased as C_STATUS_SYNCHRONOUS
            // so that it does not collide with A.C_STATUS when the rows are mapped.
            string sSelect = "SELECT A.PK_INVOICE";
            sSelect += ",A.FK_FORM_RELEASE";
            sSelect += ",A.C_LOT_INVOICE";
            sSelect += ",A.C_INVOICE_NUMBER";
            sSelect += ",A.C_INVOICE_DATE";
            sSelect += ",A.C_TAX_CODE";
            sSelect += ",A.C_USER_DEPARTMENT";
            sSelect += ",A.C_CUSTOMER_CODE";
            sSelect += ",A.C_CUSTOMER_NAME";
            sSelect += ",A.C_CUSTOMER_TYPE";
            sSelect += ",A.C_CONTACT_NAME";
            sSelect += ",A.C_CONTACT_ADRESS";
            sSelect += ",A.C_STATUS";
            sSelect += ",A.C_STATUS_RECEIVE_INV";
            sSelect += ",A.C_CERTIFIED_ID";
            sSelect += ",A.C_CREATE_DATE";
            sSelect += ",A.C_PROCESS_INVOICE_STATUS";
            sSelect += ",A.C_ADJUSTED_FORM";
            sSelect += ",A.C_TOTAL_PAYMENT";
            sSelect += ",A.C_DELIVERY_ORDER_NUMBER";
            sSelect += ",A.C_DELIVERY_ORDER_DATE";
            sSelect += ",A.C_DELIVERY_ORDER_BY";
            sSelect += ",A.C_DELIVERY_BY";
            sSelect += ",A.C_TRANSPORTATION_CONTRACT";
            sSelect += ",A.C_DELIVERY_ORDER_CONTENT";
            sSelect += ",A.C_TRANSPORTATION_METHOD";
            sSelect += ",A.C_FROM_WAREHOUSE_NAME";
            sSelect += ",A.C_TO_WAREHOUSE_NAME";
            sSelect += ",A.C_DELIVERY_DATE";
            sSelect += ",A.C_CONTENT";
            sSelect += ",A.C_LOCAL_NOTE";
            sSelect += ",A.C_DELIVERY_USER";
            sSelect += ",A.FK_USER";
            sSelect += ",A.C_INVOICE_SOURCE";
            sSelect += ",A.C_NUMBER_PRINT";
            sSelect += ",A.C_REASON";
            sSelect += ",A.C_FREE_REDUCED";
            sSelect += ",A.C_DATE_CONVERSION";
            sSelect += ",A.C_USER_CONVERSION";
            sSelect += ",A.C_INVOICE_SOURCE_CRM";
            sSelect += ",B.C_STATUS as C_STATUS_SYNCHRONOUS";
            #region viewNormal
            // On MySQL the date condition below opens a parenthesis, which is closed just before
            // ORDER BY.
            if (_objSettings._oConnectionType.ConnectionType == "MySqlServer") {
                sSelect += " FROM mysql_t_ihd_invoice A";
                sSelect += " INNER  join  mysql_t_ihd_syn_invoice B";
                sSelect += " On A.PK_INVOICE = B.FK_INVOICE where";
            }
            else if (_objSettings._oConnectionType.ConnectionType == "SqlServer") {
                // On SQL Server the whole select becomes a subquery that numbers rows by creation
                // date, then invoice date, then delivery date. The paging clause filters on that
                // row number, and the subquery is closed after the last filter.
                sSelect = "SELECT * FROM ( " + sSelect + ", ROW_NUMBER() OVER (ORDER BY A.C_CREATE_DATE DESC,A.C_INVOICE_DATE DESC,A.C_DELIVERY_DATE ASC) as row";
                sSelect += " FROM mssql_t_ihd_invoice A";
                sSelect += " INNER  join  mssql_t_ihd_syn_invoice B";
                sSelect += " On A.PK_INVOICE = B.FK_INVOICE where";
            }
            // CRM rows are filtered on delivery date and must still have invoice number 0.
            if (_find.InvoiceSource == "CRM") {
                sSelect += " (A.C_DELIVERY_DATE >= '" + dtFrom.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                sSelect += " And A.C_DELIVERY_DATE <= '" + dtTo.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                sSelect += " And A.C_INVOICE_SOURCE = '" + _find.InvoiceSource + "'";
                sSelect += " And A.C_INVOICE_NUMBER = 0";

            }
            else {
                // TheoNgay picks the date column. Any other value matches rows whose creation date
                // or invoice date falls in the range.
                switch (vString._getValueToString(_find.TheoNgay)) {
                    case "NGAY_TAO":
                        sSelect += " (A.C_CREATE_DATE >= '" + dtFrom.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                        sSelect += " And A.C_CREATE_DATE <= '" + dtTo.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                        break;
                    case "NGAY_HOA_DON":
                        sSelect += " (A.C_INVOICE_DATE >= '" + dtFrom.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                        sSelect += " And A.C_INVOICE_DATE <= '" + dtTo.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                        break;
                    default:
                        sSelect += " (((A.C_CREATE_DATE >= '" + dtFrom.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                        sSelect += " And A.C_CREATE_DATE <= '" + dtTo.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "')";
                        sSelect += " or (A.C_INVOICE_DATE >= '" + dtFrom.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                        sSelect += " And A.C_INVOICE_DATE <= '" + dtTo.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'" + "))";
                        break;
                }
                // Outside XuLyHoaDon, this keeps invoices with an empty or null source, plus CRM
                // invoices that already have a number.
                if (_find.LoaiTimKiem != "XuLyHoaDon")
                    sSelect += " And((( A.C_INVOICE_SOURCE = 'CRM' And A.C_INVOICE_NUMBER>0)) or A.C_INVOICE_SOURCE ='' or A.C_INVOICE_SOURCE is null)";
            }
            // TrangThai was already turned into a quoted list during preprocessing.
            if (vString._getValueToString(_find.TrangThai).Length > 0) sSelect += " And A.C_STATUS in (" + _find.TrangThai + ")";
            if (vString._getValueToString(_find.TrangThaiGuiHD).Length > 0) {
                // When the quoted list contains the character 0, rows whose receive status is null
                // are also targeted.
                if (vString._getValueToString(_find.TrangThaiGuiHD).Contains("0"))
                    sSelect += " And (A.C_STATUS_RECEIVE_INV is null or A.C_STATUS_RECEIVE_INV in (" + _find.TrangThaiGuiHD + "))";
                else
                    sSelect += " And A.C_STATUS_RECEIVE_INV in (" + _find.TrangThaiGuiHD + ")";
            }
            // An explicit process status replaces the LoaiTimKiem presets below. It is sent as a
            // single quoted value.
            if (vString._getValueToString(_find.TrangThaiXuLyHoaDon) != "") {
                sSelect += " And A.C_PROCESS_INVOICE_STATUS in ('" + _escapeSqlValue(_objSettings, _find.TrangThaiXuLyHoaDon) + "')";
            }
            else {
                // LoaiTimKiem values other than these three add no process-status condition.
                switch (_find.LoaiTimKiem) {
                    case "TraCuu":
                        sSelect += " And A.C_INVOICE_NUMBER > 0";
                        break;

                    // Matches invoices in the MaHoaDonMTT status, or numbered invoices in an
                    // adjusting, replacing or adjusted status.
                    case "LapHoaDon":
                    case "PheDuyetHoaDon":
                        sSelect += " And (";
                        sSelect += "A.C_PROCESS_INVOICE_STATUS ='" + MaHoaDonMTT + "'";
                        sSelect += "or";
                        sSelect += " (A.C_PROCESS_INVOICE_STATUS in('HD_DIEU_CHINH','HD_THAY_THE','HD_BI_DIEU_CHINH') and A.C_INVOICE_NUMBER>0) )";
                        break;

                    // Matches unnumbered invoices that are not in the MaHoaDonMTT status, plus
                    // every numbered invoice.
                    case "XuLyHoaDon":
                        sSelect += " And ((A.C_INVOICE_NUMBER = 0 And A.C_PROCESS_INVOICE_STATUS <> '" + MaHoaDonMTT + "') Or A.C_INVOICE_NUMBER>0)";
                        break;
                }
            }
            // FK_FORM_RELEASE always holds at least one quoted entry here, because an empty
            // release list returned earlier.
            if (FK_FORM_RELEASE.Length > 0) sSelect += " And A.FK_FORM_RELEASE in (" + FK_FORM_RELEASE + ")";
            if (vString._getValueToString(_find.TenKhachHang).Length > 0) sSelect += " And A.C_CUSTOMER_NAME  LIKE '%" + _find.TenKhachHang + "%'";
            // The keyword is matched against customer name only when it is not numeric and the
            // probe found at least one matching name.
            if (vString._getValueToString(_find.TuKhoa).Length > 0 && dInvoiceNumber == 0 && bHinhThucTimKiem) sSelect += " And A.C_CUSTOMER_NAME  LIKE '%" + sTuKhoa + "%'";
            if (vString._getValueToString(_find.MaSoThue).Length > 0) sSelect += " And A.C_TAX_CODE  LIKE '%" + _find.MaSoThue + "%'";
            if (vString._getValueToString(_find.MaDoiTuong).Length > 0) sSelect += " And A.C_CUSTOMER_TYPE in (" + _find.MaDoiTuong + ")";
            if (vString._getValueToString(_find.SoBienBan).Length > 0) sSelect += " And A.C_LOT_INVOICE  LIKE '%" + _escapeSqlValue(_objSettings, _find.SoBienBan) + "%'";
            if (vString._getValueToString(_find.MaKhachHang).Length > 0) sSelect += " And A.C_CUSTOMER_CODE  LIKE '%" + _escapeSqlValue(_objSettings, _find.MaKhachHang) + "%'";
            if (vString._getValueToString(_find.MaPhongBan).Length > 0) sSelect += " And A.C_USER_DEPARTMENT in (" + _find.MaPhongBan + ")";
            if (vString._getValueToString(_find.MaThanhToanBHYT).Length > 0) sSelect += " And A.C_INVOICE_SOURCE_CRM  LIKE '%" + _escapeSqlValue(_objSettings, _find.MaThanhToanBHYT) + "%'";
            #region Đặc thù khoi don vi
            // For a numeric keyword such as "123", this adds "C_INVOICE_NUMBER = 123 Or C_TAX_CODE
            // LIKE '%123%'". For HS-SV, customer code replaces tax code.
            if (dInvoiceNumber > 0) {
                if (_find.MaKhoiDonVi == "HS-SV")
                    sSelect += " And (A.C_INVOICE_NUMBER = " + dInvoiceNumber + " Or A.C_CUSTOMER_CODE  LIKE '%" + sTuKhoa + "%')";
                else
                    sSelect += " And (A.C_INVOICE_NUMBER = " + dInvoiceNumber + " Or A.C_TAX_CODE  LIKE '%" + sTuKhoa + "%')";
            }
            else if (_find.MaKhoiDonVi == "HS-SV") {
                // For HS-SV a non-numeric keyword is still matched against customer code, combined
                // in the same OR clause with the invoice-number comparison.
                sSelect += " And (A.C_INVOICE_NUMBER = " + dInvoiceNumber + " Or A.C_CUSTOMER_CODE  LIKE '%" + sTuKhoa + "%')";
            }
            #endregion
            // SoHoaDon is an exact-number filter, separate from the keyword search.
            if (_find.SoHoaDon > 0) sSelect += " And A.C_INVOICE_NUMBER  = " + _find.SoHoaDon;
            // SoHoaDonXacThuc was escaped during preprocessing, so it is spliced here as it
            // stands.
            if (_find.SoHoaDonXacThuc.Length > 0) sSelect += " And A.C_CERTIFIED_ID  LIKE '%" + _find.SoHoaDonXacThuc + "%'";
            // For YTE, a supplied user always limits results to that user's invoices. Otherwise
            // the limit applies only under the role rule set earlier.
            if (_find.KhoiDonVi == "YTE" && vString._getValueToString(_find.PkUsername) != "") {
                sSelect += " And A.FK_USER = '" + _escapeSqlValue(_objSettings, _find.PkUsername) + "'";
            }
            else {
                if (bKeToanVien && vString._getValueToString(_find.PkUsername) != "") {
                    sSelect += " And (A.FK_USER = '" + _escapeSqlValue(_objSettings, _find.PkUsername) + "'";
                    // Rows with status GIU_SO are added, except in XuLyHoaDon searches or when the
                    // status filter names CHO_DUYET or GHI_TAM.
                    if (_find.LoaiTimKiem != "XuLyHoaDon" 
                        && vString._getValueToString(_find.TrangThai).Contains("CHO_DUYET") == false 
                        && vString._getValueToString(_find.TrangThai).Contains("GHI_TAM") == false)
                        sSelect += " Or A.C_STATUS = 'GIU_SO'";
                    sSelect += ")";
                }

            }
            // Closes the date-condition parenthesis and the row-numbered subquery, which is
            // aliased a.
            if (_objSettings._oConnectionType.ConnectionType == "SqlServer") sSelect += " )) a";
            // Page 0 fetches the first PageSize*5+1 rows. Page n fetches PageSize+1 rows after
            // (n-1)*PageSize. For example, PageSize 20 and page 3 give "row > 40 and row <= 61". A
            // negative page adds no paging.
            if (_objSettings._oConnectionType.ConnectionType == "SqlServer" && _find.PageNumber >= 0) {
                if (_find.PageNumber == 0)
                    sSelect += " where row > 0 and row <= " + (_find.PageSize * 5 + 1);
                else if (_find.PageNumber > 0)
                    sSelect += " where row > " + ((_find.PageNumber - 1) * _find.PageSize) + " and row <= " + ((_find.PageNumber - 1) * _find.PageSize + _find.PageSize + 1);
                else
                    return new List<InvoiceModel>();
            }
            // This closes the parenthesis opened by the date condition before the ORDER BY is
            // added.
            if (_objSettings._oConnectionType.ConnectionType == "MySqlServer") {
                sSelect += ")";
                sSelect += " Order by A.C_INVOICE_NUMBER DESC, A.C_CREATE_DATE DESC, A.C_INVOICE_DATE";
            }
            else
                sSelect += " Order by A.C_INVOICE_NUMBER DESC,A.C_CREATE_DATE DESC,A.C_INVOICE_DATE";
            // Page numbers map to the same windows as on SQL Server through LIMIT offset,count.
            // For example, PageSize 20 gives "limit 101" for page 0 and "limit 40,21" for page 3.
            if (_objSettings._oConnectionType.ConnectionType == "MySqlServer" && _find.PageNumber >= 0) {
                if (_find.PageNumber == 0)
                    sSelect += " limit " + (_find.PageSize * 5 + 1) + ";";
                else if (_find.PageNumber > 0)
                    sSelect += " limit " + ((_find.PageNumber - 1) * _find.PageSize) + "," + (_find.PageSize + 1) + ";";
                else
                    return new List<InvoiceModel>();
            }


            #endregion
            #endregion

            // If the query returns null, the list stays empty and the form-type pass is skipped.
            dtbFields = Db._querySqlStringDataSet(_objSettings, sSelect);
            // Each Field<T> call needs the column to come back as that type or as DBNull. For
            // example, C_INVOICE_NUMBER must be an int and C_TOTAL_PAYMENT a decimal, or
            // DataRowExtensions.Field throws InvalidCastException.
            if (dtbFields != null) lstResult = dtbFields.AsEnumerable().Select(row => new InvoiceModel {
                PK_INVOICE = row.Field<string>("PK_INVOICE"),
                FK_FORM_RELEASE = row.Field<string>("FK_FORM_RELEASE"),
                C_INVOICE_NUMBER = row.Field<int?>("C_INVOICE_NUMBER"),
                C_LOT_INVOICE = row.Field<string>("C_LOT_INVOICE"),
                C_INVOICE_DATE = row.Field<DateTime?>("C_INVOICE_DATE"),
                C_TAX_CODE = row.Field<string>("C_TAX_CODE"),
                C_USER_DEPARTMENT = row.Field<string>("C_USER_DEPARTMENT"),
                C_CUSTOMER_CODE = row.Field<string>("C_CUSTOMER_CODE"),
                C_CUSTOMER_NAME = row.Field<string>("C_CUSTOMER_NAME"),
                C_CUSTOMER_TYPE = row.Field<string>("C_CUSTOMER_TYPE"),
                C_CONTACT_NAME = row.Field<string>("C_CONTACT_NAME"),
                C_CONTACT_ADRESS = row.Field<string>("C_CONTACT_ADRESS"),
                C_STATUS = row.Field<string>("C_STATUS"),
                C_STATUS_RECEIVE_INV = row.Field<string>("C_STATUS_RECEIVE_INV"),
                C_CERTIFIED_ID = row.Field<string>("C_CERTIFIED_ID"),
                C_CREATE_DATE = row.Field<DateTime?>("C_CREATE_DATE"),
                C_PROCESS_INVOICE_STATUS = row.Field<string>("C_PROCESS_INVOICE_STATUS"),
                C_ADJUSTED_FORM = row.Field<string>("C_ADJUSTED_FORM"),
                C_TOTAL_PAYMENT = row.Field<decimal?>("C_TOTAL_PAYMENT"),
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
                C_DATE_CONVERSION = row.Field<DateTime?>("C_DATE_CONVERSION"),
                C_USER_CONVERSION = row.Field<string>("C_USER_CONVERSION"),
                C_INVOICE_SOURCE_CRM = row.Field<string>("C_INVOICE_SOURCE_CRM"),
                C_STATUS_SYNCHRONOUS = row.Field<string>("C_STATUS_SYNCHRONOUS")
            }).ToList();
            // These variables are declared outside the loop and are overwritten only when a form
            // type is found for a release.
            string FK_FORM_TYPE = "";
            string C_NUMBER_FORM = "";
            string C_SYMBOL = "";
            string C_INVOICE_TYPE = "";
            string C_INVOICE_FORM = "";
            if (lstResult != null && lstResult.Count > 0) {
                // One representative row per FK_FORM_RELEASE, so each release is looked up only
                // once, however many invoices share it.
                var groups = lstResult.GroupBy(p => p.FK_FORM_RELEASE).Select(g => g.First()).ToList();
                foreach (var item in groups) {
                    // The release is searched in the full list passed in, and its form type in the
                    // already filtered list ft.
                    var objFormRelease = fr.Where(p => p.PK_FORM_RELEASE == vString._getValueToString(item.FK_FORM_RELEASE)).FirstOrDefault();
                    if (objFormRelease != null) {
                        var objFormType = ft.Where(p => p.PK_FORM_TYPE == vString._getValueToString(objFormRelease.FK_FORM_TYPE)).FirstOrDefault();
                        if (objFormType != null) {
                            FK_FORM_TYPE = vString._getValueToString(objFormType.PK_FORM_TYPE);
                            C_NUMBER_FORM = vString._getValueToString(objFormType.C_NUMBER_FORM);
                            C_SYMBOL = vString._getValueToString(objFormType.C_SYMBOL);
                            C_INVOICE_TYPE = vString._getValueToString(objFormType.C_INVOICE_TYPE);
                            C_INVOICE_FORM = vString._getValueToString(objFormType.C_INVOICE_FORM);
                        }
                    }
                    // The form details are copied onto every result row that shares this release,
                    // including the representative row itself.
                    lstResult.Where(itemUpdate => itemUpdate.FK_FORM_RELEASE == item.FK_FORM_RELEASE).ToList().ForEach(p => {
                        p.FK_FORM_TYPE = FK_FORM_TYPE;
                        p.C_NUMBER_FORM = C_NUMBER_FORM;
                        p.C_SYMBOL = C_SYMBOL;
                        p.C_INVOICE_TYPE = C_INVOICE_TYPE;
                        p.C_INVOICE_FORM = C_INVOICE_FORM;
                    });
                }
            }           

            // Rows come back in the query's ORDER BY order, with the form-type fields filled in.
            return lstResult;
        }

        /// <summary>
        /// Escapes a text value for use inside a quoted SQL literal.
        /// </summary>
        private static string _escapeSqlValue(objSettings _objSettings, string value) {
            // Null passes through unchanged, so callers that need a string wrap the value with
            // _getValueToString first.
            if (value == null) return null;
            // MySQL treats a backslash as an escape inside string literals by default, so
            // backslashes are doubled there. SQL Server leaves them as they are.
            if (_objSettings != null && _objSettings._oConnectionType != null && _objSettings._oConnectionType.ConnectionType == "MySqlServer")
                value = value.Replace("\\", "\\\\");
            // Doubling single quotes keeps the value inside its literal on both engines. For
            // example, a'b becomes a''b; on MySQL, a\'b becomes a\\''b.
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Builds a list of quoted SQL literals from a comma or semicolon separated value.
        /// </summary>
        private static string _quoteSqlList(objSettings _objSettings, string value) {
            // Pieces made only of spaces survive RemoveEmptyEntries but are dropped after
            // trimming. For example, " A; 'B' ,, " yields the items A and B.
            string[] items = value.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Trim().Trim('\'').Trim())
                .Where(p => p.Length > 0)
                .Select(p => _escapeSqlValue(_objSettings, p))
                .ToArray();
            // For the items A and B this returns "'A','B'". If no item survives, the result is
            // "''".
            return "'" + string.Join("','", items) + "'";
        }
    }
}
