/*
 * Loads and looks up invoice rows from either a MySQL or a SQL Server entity context, choosing
 * between them by the configured connection type string, and copies them into InvoiceModel
 * objects. The load methods return rows whose C_SWITCH_STATUS is null or empty, optionally limited
 * to an inclusive invoice-date range. _getInvoiceNumber combines the release range from the
 * form-release table, the highest number already used in that release and the suppression records
 * from ProcessSuppressModel to pick the next number. _layMaXacThuc draws random codes until
 * _checkExitVerifyInvoice rejects none. Any connection type other than "MySqlServer" or
 * "SqlServer" falls through every switch and gives an empty or default result.
 */
using IXVILIA.LIB.Admin;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {


        #region Load
        /// <summary>
        /// Returns every invoice whose switch status is null or empty, with no date filter; the
        /// query is materialised with ToList before ConvertIEnumerate maps it, and an unrecognised
        /// connection type yields an empty list.
        /// </summary>
        public static List<InvoiceModel> _loadDataConvert(objSettings _objSettings)
        {
            try
            {
                List<InvoiceModel> lst = new List<InvoiceModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities fdc = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mysql_t_ihd_invoice> lstmysql = fdc.mysql_t_ihd_invoice.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                        lst = ConvertIEnumerate(lstmysql);
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities fdh = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_ihd_invoice> lstmssql = fdh.mssql_t_ihd_invoice.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                        lst = ConvertIEnumerate(lstmssql);
                        break;
                }
                return lst;
            }
            catch (Exception)
            {

                throw;
            }
        }
        public static List<InvoiceModel> _loadDataConvertIXVILIA(objSettings _objSettings, objDanhMucChuyenDoi _objDMChuyenDoi)
        {
            try
            {
                // The built-in default range applies unless _objDMChuyenDoi is non-null and both
                // TuNgay and DenNgay are non-empty; if only one bound is supplied, both defaults
                // are kept.
                string tuNgay = "", denNgay = "", tuNgayInput = "01/12/2021", denNgayInput = "31/12/2021";
                if (_objDMChuyenDoi != null && vString._getValueToString(_objDMChuyenDoi.TuNgay) != "" && vString._getValueToString(_objDMChuyenDoi.DenNgay) != "")
                {
                    tuNgayInput = vString._getValueToString(_objDMChuyenDoi.TuNgay);
                    denNgayInput = vString._getValueToString(_objDMChuyenDoi.DenNgay);
                }

                // These start as open bounds so that a bound whose text cannot be reformatted or
                // parsed leaves that side of the range unrestricted.
                DateTime _dteCreateFrom = DateTime.MinValue, _dteCreateTo = DateTime.MaxValue;
                // Only a 10-character dd/MM/yyyy string is reformatted: Substring(6,4) is the
                // year, (3,2) the month and (0,2) the day, producing yyyy-MM-dd with a
                // start-of-day time, while any other length leaves tuNgay empty.
                if (vString._getValueToString(tuNgayInput).Length == 10) tuNgay = tuNgayInput.Substring(6, 4) + "-" + tuNgayInput.Substring(3, 2) + "-" + tuNgayInput.Substring(0, 2) + " 00:00:00.000";
                // The end bound gets 23:59:59 so that invoices later on the last day still fall
                // inside the inclusive <= comparison below.
                if (vString._getValueToString(denNgayInput).Length == 10) denNgay = denNgayInput.Substring(6, 4) + "-" + denNgayInput.Substring(3, 2) + "-" + denNgayInput.Substring(0, 2) + " 23:59:59.000";

                // TryParseExact writes its out parameter even on failure, so the failed case is
                // reset to MinValue here; the same applies to MaxValue on the next line.
                if (tuNgay.Length > 0 && !DateTime.TryParseExact(tuNgay, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out _dteCreateFrom)) _dteCreateFrom = DateTime.MinValue;
                if (denNgay.Length > 0 && !DateTime.TryParseExact(denNgay, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out _dteCreateTo)) _dteCreateTo = DateTime.MaxValue;
                //Tình trạng hóa đơn: C_SWITCH_STATUS != convert, thut
                List<InvoiceModel> lst = new List<InvoiceModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities fdc = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // Both bounds are inclusive, and the filter runs in the database because
                        // it is applied before ToList.
                        List<mysql_t_ihd_invoice> lstmysql = fdc.mysql_t_ihd_invoice.Where(p => (p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "") && p.C_INVOICE_DATE >= _dteCreateFrom && p.C_INVOICE_DATE <= _dteCreateTo).ToList();
                        lst = ConvertIEnumerate(lstmysql);
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities fdh = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_ihd_invoice> lstmssql = fdh.mssql_t_ihd_invoice.Where(p => (p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "") && p.C_INVOICE_DATE >= _dteCreateFrom && p.C_INVOICE_DATE <= _dteCreateTo).ToList();
                        lst = ConvertIEnumerate(lstmssql);
                        break;
                }
                return lst;
            }
            catch (Exception)
            {

                throw;
            }
        }
        #endregion


        /// <summary>
        /// Produces a verification code of Config.LenghtVerifyInvoice characters, drawing a new
        /// random string for as long as _checkExitVerifyInvoice returns true for the current
        /// candidate, so the loop only ends once the check reports false.
        /// </summary>
        public static string _layMaXacThuc(objSettings _objSettings, vTransaction _vTransaction)
        {
            string _maXacThuc;
            bool _exit;
            do
            {
                _maXacThuc = vString._randomString(Config.LenghtVerifyInvoice);
                _exit = _checkExitVerifyInvoice(_objSettings, _vTransaction, _maXacThuc);
            } while (_exit);
            return _maXacThuc;

        }
        /// <summary>
        /// Returns the next invoice number for the form release of obj, or 0 with messageError set
        /// when the release is fully cancelled, unknown, or has no number left in its range.
        /// </summary>
        public static int _getInvoiceNumber(objSettings _objSettings, InvoiceModel obj, ref string messageError)
        {
            int _intReturn = 0, _from = 0, _to = 0;
            // An empty FK_FORM_RELEASE is replaced by a fresh GUID that matches no release, so
            // _from and _to stay 0 and the _to == 0 check below returns 0.
            string FK_FORM_RELEASE = vString._getValueToString(obj.FK_FORM_RELEASE).Length > 0 ? vString._getValueToString(obj.FK_FORM_RELEASE) : Guid.NewGuid().ToString();
            List<ProcessSuppressModel> _lstProcessSuppress = ProcessSuppressModel._loadDataByTBPH(_objSettings, FK_FORM_RELEASE);
            // A single suppression record of type HUY_TOAN_BO ends the method before any number is
            // computed.
            ProcessSuppressModel _pr = _lstProcessSuppress.Where(p => p.C_TYPE == "HUY_TOAN_BO").FirstOrDefault();
            if (_pr != null)
            {
                messageError = "Mẫu hóa đơn này đã hết số !";
                return 0;
            }
            //Lấy ra các số bỏ qua khi phát hành 
            int[] lstSupperss = new int[] { };
            if (_lstProcessSuppress.Count > 0)
            {
                // Each record's C_SUPPRESS_NUMBER can hold several semicolon-separated numbers, so
                // all records are joined and split again, blanks and duplicates are dropped, and
                // the rest are parsed and sorted ascending; a non-numeric token makes int.Parse
                // throw.
                string[] strSupperss = string.Join(";", _lstProcessSuppress.Select(p => p.C_SUPPRESS_NUMBER).ToArray()).Split(';');
                strSupperss = strSupperss.Where(p => vString._getValueToString(p) != "").Distinct().ToArray();
                lstSupperss = Array.ConvertAll(strSupperss, s => int.Parse(s));
                lstSupperss = lstSupperss.OrderBy(i => i).ToArray();
            }


            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    //Xác định số của hóa đơn tiếp theo
                    mysql_ihoadonEntities fdn = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                    mysql_t_ihd_form_release releaseMySql = fdn.mysql_t_ihd_form_release.Where(p => p.PK_FORM_RELEASE == FK_FORM_RELEASE).FirstOrDefault();
                    if (releaseMySql != null)
                    {
                        _from = releaseMySql.C_FROM_NUMBER;
                        _to = releaseMySql.C_TO_NUMBER ?? 0;
                    }
                    // Only positive, non-null numbers already issued in this release count toward
                    // the maximum.
                    List<mysql_t_ihd_invoice> lst_1 = fdn.mysql_t_ihd_invoice.Where(p => p.FK_FORM_RELEASE == FK_FORM_RELEASE && p.C_INVOICE_NUMBER != null && p.C_INVOICE_NUMBER > 0).ToList();
                    if (lst_1 != null && lst_1.Count > 0) _intReturn = (int)lst_1.Max(x => x.C_INVOICE_NUMBER);
                    // With no issued numbers the first candidate is the start of the range;
                    // otherwise it is the current maximum plus one, for example maximum 5 gives 6.
                    if (_intReturn == 0) _intReturn = _from;
                    else _intReturn += 1;
                    break;
                case "SqlServer":
                    //Xác định số của hóa đơn tiếp theo
                    mssql_ihoadonEntities fdh = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                    mssql_t_ihd_form_release releaseSql = fdh.mssql_t_ihd_form_release.Where(p => p.PK_FORM_RELEASE == FK_FORM_RELEASE).FirstOrDefault();
                    if (releaseSql != null)
                    {
                        _from = releaseSql.C_FROM_NUMBER;
                        _to = releaseSql.C_TO_NUMBER ?? 0;
                    }
                    List<mssql_t_ihd_invoice> lst_2 = fdh.mssql_t_ihd_invoice.Where(p => p.FK_FORM_RELEASE == FK_FORM_RELEASE && p.C_INVOICE_NUMBER != null && p.C_INVOICE_NUMBER > 0).ToList();
                    if (lst_2 != null && lst_2.Count > 0) _intReturn = (int)lst_2.Max(x => x.C_INVOICE_NUMBER);
                    if (_intReturn == 0) _intReturn = _from;
                    else _intReturn += 1;
                    break;
            }
            //Kiểm tra xem nếu số hóa đơn này nằm trong danh sách lstSupperss thì đẩy lên lớn

            if (_lstProcessSuppress.Count > 0)
            {
                // Walks the sorted suppressed numbers within the range and moves the candidate up
                // while it equals the current one, skipping lower ones and stopping at the first
                // higher one; with candidate
                // 6 and suppressed 6, 7, 9 the candidate becomes 7, then 8, and 9 stops the walk,
                // giving 8.
                foreach (int _number in lstSupperss.Where(p => p >= _from && p <= _to))
                {
                    if (_intReturn == _number) _intReturn += 1;
                    else if (_number > _intReturn) break;
                }
            }
            // A zero upper bound means no matching form-release row was found or its range ends at
            // 0.
            if (_to == 0)
            {
                messageError = "Mẫu hóa đơn này đã hết số !";
                return 0;
            }
            // Returns 0 when the candidate lies outside the release range, for example 101 when
            // the range is 1 to 100.
            if (_intReturn < _from || _intReturn > _to)
            {
                messageError = "Mẫu hóa đơn này đã hết số !";
                return 0;
            }
            return _intReturn;

        }
        /// <summary>
        /// Looks up an invoice by primary key and copies its properties into a new InvoiceModel;
        /// when nothing matches, or the connection type is not recognised, it returns that empty
        /// new instance rather than null.
        /// </summary>
        public static InvoiceModel _getInvoiceById(objSettings _objSettings, string invoiceId)
        {
            InvoiceModel invoice = new InvoiceModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    mysql_ihoadonEntities fdd = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                    mysql_t_ihd_invoice _obj = fdd.mysql_t_ihd_invoice.Where(p => p.PK_INVOICE == invoiceId).FirstOrDefault();
                    if (_obj != null)
                    {
                        invoice = CloneObject._copyPropertiesTo(_obj, invoice);
                        return invoice;
                    }
                    break;
                case "SqlServer":
                    mssql_ihoadonEntities fdh = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                    mssql_t_ihd_invoice _objx = fdh.mssql_t_ihd_invoice.Where(p => p.PK_INVOICE == invoiceId).FirstOrDefault();
                    if (_objx != null)
                    {
                        invoice = CloneObject._copyPropertiesTo(_objx, invoice);
                        return invoice;
                    }
                    break;
            }
            return invoice;
        }
        /// <summary>
        /// Matches on C_INVOICE_NUMBER alone across all form releases and returns the first row
        /// found, or an empty new InvoiceModel when none matches.
        /// </summary>
        public static InvoiceModel _getInvoiceByNumber(objSettings _objSettings, int numberInvoice)
        {
            InvoiceModel invoice  = new InvoiceModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    mysql_ihoadonEntities fdh = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                    mysql_t_ihd_invoice obj = fdh.mysql_t_ihd_invoice.Where(p => p.C_INVOICE_NUMBER == numberInvoice).FirstOrDefault();
                    if (obj != null)
                    {
                        invoice = CloneObject._copyPropertiesTo(obj, invoice);
                        return invoice;
                    }
                    break;
                case "SqlServer":
                    mssql_ihoadonEntities fdh1 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                    mssql_t_ihd_invoice _objx = fdh1.mssql_t_ihd_invoice.Where(p => p.C_INVOICE_NUMBER == numberInvoice).FirstOrDefault();
                    if (_objx != null)
                    {
                        invoice = CloneObject._copyPropertiesTo(_objx, invoice);
                        return invoice;
                    }
                    break;
            }
            return invoice;
        }
        /// <summary>
        /// Unlike the two-argument overload, this returns null when no row matches or the
        /// connection type is not recognised.
        /// </summary>
        public static InvoiceModel _getInvoiceById(objSettings _objSettings, vTransaction _vTransaction, string invoiceId)
        {
            InvoiceModel invoice = new InvoiceModel();
            if (_vTransaction == null)
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities fdd = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_ihd_invoice _obj = fdd.mysql_t_ihd_invoice.Where(p => p.PK_INVOICE == invoiceId).FirstOrDefault();
                        if (_obj != null)
                        {
                            invoice = CloneObject._copyPropertiesTo(_obj, invoice);
                            return invoice;
                        }
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities fdh = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        mssql_t_ihd_invoice _objx = fdh.mssql_t_ihd_invoice.Where(p => p.PK_INVOICE == invoiceId).FirstOrDefault();
                        if (_objx != null)
                        {
                            invoice = CloneObject._copyPropertiesTo(_objx, invoice);
                            return invoice;
                        }
                        break;
                }
            }
            else
            {
                // With a transaction supplied, the row is read through _vTransaction as a raw
                // select on the table for the current connection type, instead of through a new
                // entity context.
                string tblName = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice";
                string _safeId = invoiceId ?? "";
                if (tblName == "mysql_t_ihd_invoice") _safeId = _safeId.Replace("\\", "\\\\");
                _safeId = _safeId.Replace("'", "''");
                string _query = "select * from " + tblName + " where PK_INVOICE ='" + _safeId + "'";
                System.Data.DataTable _dt = _vTransaction._executeDataSet(_query);
                // The DataTable is mapped to InvoiceModel objects, and only the first row is
                // returned.
                List<InvoiceModel> lst = vDataTable._convertDataTableToList<InvoiceModel>(_dt, new InvoiceModel());
                if (lst.Count > 0) return lst[0];
                return null;
            }
            return null;
        }
    }
}
