/*
 * Looks up invoice rows by original, server or CRM id and reads an invoice's synchronization
 * status, for either a MySQL or a SQL Server database. The choice of backend comes from the exact
 * string in _objSettings._oConnectionType.ConnectionType. Entity contexts serve the id lookups,
 * which copy or convert rows into InvoiceModel instances. Raw SQL serves the status reads and the
 * transactional read, with values escaped by _escapeSqlValue. The two validators check a date
 * typed into a TextEdit, show a message, focus the box and return false on the first check that
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using System.Data;
using DevExpress.XtraEditors;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        /// <summary>
        /// Returns every invoice whose FK_ORIGINAL_INVOICE_ID equals invoiceOregionId, converted
        /// through ConvertIEnumerate. An unknown connection type, or no matching rows, gives an
        /// empty list rather than null.
        /// </summary>
        public static List<InvoiceModel> _getListInvoiceByOregionId(objSettings _objSettings, String invoiceOregionId)
        {
            List<InvoiceModel> lstInvoice = new List<InvoiceModel>();

            // Only the exact strings "MySqlServer" and "SqlServer" are matched. Any other value
            // skips both cases and leaves the list empty.
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    using (var mysqlInvoice = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        var mysqlLstInvoice = mysqlInvoice.mysql_t_ihd_invoice.Where(p => p.FK_ORIGINAL_INVOICE_ID == invoiceOregionId ).ToList();
                        lstInvoice = ConvertIEnumerate(mysqlLstInvoice);
                    }
                    break;
                case "SqlServer":
                    using (var mssqlInvoice = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        var mssqlLstInvoice = mssqlInvoice.mssql_t_ihd_invoice.Where(p => p.FK_ORIGINAL_INVOICE_ID == invoiceOregionId).ToList();
                        lstInvoice = ConvertIEnumerate(mssqlLstInvoice);
                    }
                    break;
            }
            return lstInvoice;
        }
        /// <summary>
        /// Reads one invoice by PK_INVOICE through the caller's _vTransaction instead of opening a
        /// new entity context. It returns null when the table is null, when no row matches, or when
        /// any exception is thrown, so a caller cannot tell a failure from a missing invoice.
        /// </summary>
        public static InvoiceModel _getTransactionInvoiceById(objSettings _objSettings, vTransaction _vTransaction, string invoiceId)
        {
            try
            {
                InvoiceModel iInvoiceModel = new InvoiceModel();

                // Every connection type other than "MySqlServer" selects the mssql table here. The
                // switch-based lookups instead return nothing for an unknown type.
                string strSql = "select * from " +
                            (_objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice") + "";
                // The id is escaped before it is placed between quotes. For example, ab'c becomes
                // ab''c, which keeps the literal closed at the intended quote.
                strSql += " where PK_INVOICE ='" + _escapeSqlValue(_objSettings, vString._getValueToString(invoiceId)) + "'";

                DataTable dt = _vTransaction._executeDataSet(strSql);
                if (dt == null) return null;

                if (dt.Rows.Count > 0)
                {
                    // Only the first converted row is kept, because PK_INVOICE is expected to
                    // match at most one row.
                    iInvoiceModel = vDataTable._convertDataTableToListDecimal<InvoiceModel>(dt, iInvoiceModel).FirstOrDefault();
                }
                else
                    return null;

                return iInvoiceModel;
            }
            catch
            {
                // Every exception, including a conversion failure, ends here as null.
                return null;
            }
        }


        /// <summary>
        /// Joins the invoice with its sync rows and returns the sync C_STATUS of the first row
        /// whose process status is CHO_KY, HD_GOC or empty. It returns "" when rows exist but none
        /// matches. It returns "DA_DONG_BO" when no row comes back, because the inner join needs
        /// both the invoice and a sync row.
        /// </summary>
        public static string _getStatusInvoiceSync(objSettings _objSettings, string invoiceId)
        {
            string strResult = "";

            DataTable dt = new DataTable();
            List<InvoiceModel> LstInvoice = new List<InvoiceModel>();

            string strSql = "SELECT A.PK_INVOICE";
            strSql += ",B.C_STATUS as C_STATUS_SYNCHRONOUS";
            strSql += ",B.C_PROCESS_INVOICE_STATUS";

            if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
            {
                strSql += " FROM mysql_t_ihd_invoice A";
                strSql += " INNER  join  mysql_t_ihd_syn_invoice B";
                strSql += " On A.PK_INVOICE = B.FK_INVOICE where";
            }
            else if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
            {
                strSql += " FROM mssql_t_ihd_invoice A";
                strSql += " INNER  join  mssql_t_ihd_syn_invoice B";
                strSql += " On A.PK_INVOICE = B.FK_INVOICE where";
            }

            // invoiceId is escaped here, but unlike in _getTransactionInvoiceById it is not passed
            // through vString._getValueToString first.
            strSql += " A.PK_INVOICE = '" + _escapeSqlValue(_objSettings, invoiceId) + "'";

            dt = Db._querySqlStringDataSet(_objSettings, strSql);
            if (dt != null)
            {
                // Field<string> needs these columns to be string-typed in the returned table.
                // Another column type throws InvalidCastException.
                LstInvoice = dt.AsEnumerable().Select(row => new InvoiceModel
                {
                    PK_INVOICE = row.Field<string>("PK_INVOICE"),
                    C_STATUS_SYNCHRONOUS = row.Field<string>("C_STATUS_SYNCHRONOUS"),
                    C_PROCESS_INVOICE_STATUS = row.Field<string>("C_PROCESS_INVOICE_STATUS"),

                }).ToList();
            }

            // A null table leaves LstInvoice empty, so it reaches the same "DA_DONG_BO" result as
            // a query that found no rows.
            if (LstInvoice != null && LstInvoice.Count > 0)
            {
                // Each process status is compared after vString._getValueToString. When several
                // rows qualify, the first in result order wins.
                InvoiceModel oInvoice = LstInvoice.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "CHO_KY" || vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "" || vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_GOC").FirstOrDefault();
                if (oInvoice != null)
                    strResult = oInvoice.C_STATUS_SYNCHRONOUS;

                return strResult;
            }
            else
            {
                return "DA_DONG_BO";
            }

        }


        /// <summary>
        /// Applies the same selection rule as _getStatusInvoiceSync, but it reads the sync table
        /// alone by FK_INVOICE and returns C_STATUS. The invoice row itself therefore does not have
        /// to exist. No matching rows gives "DA_DONG_BO", and rows with none qualifying give "".
        /// </summary>
        public static string _getStatusSyncOfInvoice(objSettings _objSettings, string invoiceId)
        {

            string strResult = "";

            DataTable dt = new DataTable();
            List<InvoiceSynModel> LstInvoice = new List<InvoiceSynModel>();

            string strSql = "SELECT C_STATUS";
            strSql += ",C_PROCESS_INVOICE_STATUS";

            if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
            {
                strSql += " FROM mysql_t_ihd_syn_invoice where";
            }
            else if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
            {
                strSql += " FROM  mssql_t_ihd_syn_invoice where";
            }

            strSql += " FK_INVOICE = '" + _escapeSqlValue(_objSettings, invoiceId) + "'";

            dt = Db._querySqlStringDataSet(_objSettings, strSql);
            if (dt != null)
            {
                // As above, C_STATUS and C_PROCESS_INVOICE_STATUS must come back as strings, or
                // Field<string> throws.
                LstInvoice = dt.AsEnumerable().Select(row => new InvoiceSynModel
                {
                    C_STATUS = row.Field<string>("C_STATUS"),
                    C_PROCESS_INVOICE_STATUS = row.Field<string>("C_PROCESS_INVOICE_STATUS"),

                }).ToList();
            }

            if (LstInvoice != null && LstInvoice.Count > 0)
            {
                InvoiceSynModel oInvoice = LstInvoice.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "CHO_KY" || vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "" || vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_GOC").FirstOrDefault();
                if (oInvoice != null)
                    strResult = oInvoice.C_STATUS;

                return strResult;
            }
            else
            {
                return "DA_DONG_BO";
            }

        }

        /// <summary>
        /// Finds the first invoice whose FK_INVOICE_ID equals invoiceId and copies its properties
        /// into a new InvoiceModel. It returns null when nothing matches or the connection type is
        /// unknown.
        /// </summary>
        public static InvoiceModel _getInvoiceByIdServer(objSettings _objSettings, String invoiceId)
        {
            InvoiceModel oModel = new InvoiceModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
               
                case "MySqlServer":
                    using (var mysqlInvoice = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var mysqlModel= mysqlInvoice.mysql_t_ihd_invoice.Where(p => p.FK_INVOICE_ID == invoiceId).FirstOrDefault();
                    if(mysqlModel != null)
                    {
                        oModel = CloneObject._copyPropertiesTo(mysqlModel, oModel);
                        return oModel;
                    }
                    }
                    break;
                case "SqlServer":
                    using (var mssqlInvoice = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var mssqlModel = mssqlInvoice.mssql_t_ihd_invoice.Where(p => p.FK_INVOICE_ID == invoiceId).FirstOrDefault();
                    if (mssqlModel != null)
                    {
                        oModel = CloneObject._copyPropertiesTo(mssqlModel, oModel);
                        return oModel;
                    }
                    }
                        break;
            }
            return null;
        }

        //kiểm tra ngày hóa đơn
        public static bool _validInvoiceDateForSignAfter(TextEdit txtNgayHD, objSettings _objSettings,  FormReleaseModel _oFormReleaseModel, DateTime _dteCurrent, InvoiceModel _oInvoiceModel)
        {
          
            // Checks the date of an invoice that already holds a number, meaning its status is
            // GIU_SO or CHO_KY. Invoices with any other status, including a null model replaced
            // here by an empty one, skip every check and return true.
            if (_oInvoiceModel == null)
                _oInvoiceModel = new InvoiceModel();

            // The invoice's own number is used to place it between the neighbouring invoices
            // loaded below.
            int _sohoadon = NumberUtils._attemptConvertInt(_oInvoiceModel.C_INVOICE_NUMBER);
            DateTime _ngayxuat;

            if (_oInvoiceModel.C_INVOICE_DATE.HasValue)
                _ngayxuat = _oInvoiceModel.C_INVOICE_DATE.Value;


            if (vString._getValueToString(_oInvoiceModel.C_STATUS) == "GIU_SO" || vString._getValueToString(_oInvoiceModel.C_STATUS) == "CHO_KY"  )
            {
                // For these statuses a blank date box is rejected with the invalid-date message.
                if (vString._getValueToString(txtNgayHD.Text) != "")
                {
                    // A conversion result of DateTime.MinValue is treated as text that could not
                    // be read as a date.
                    DateTime ngayXuatChiTiet = vDateTime._convertToDataTime(txtNgayHD.Text);
                    if (ngayXuatChiTiet != DateTime.MinValue)
                    {

                        // The branches below treat the result as neighbours of _sohoadon in the
                        // same form release. The count decides which bounds apply: none, one
                        // neighbour on one side, or one neighbour on each side.
                        List<InvoiceModel> lstInvoice = _loadDataByNumberInvoice(_objSettings, vString._getValueToString(_oFormReleaseModel.PK_FORM_RELEASE), _sohoadon).ToList();
                        if (lstInvoice == null)
                        {

                            if (ngayXuatChiTiet < _oFormReleaseModel.C_START_DATE.Value.Date)
                            {
                                Library.Publib._showError("Ngày hóa đơn không được nhỏ hơn ngày bắt đầu sử dụng.", "Thông báo");
                                txtNgayHD.Focus();
                                return false;
                            }
                            if (ngayXuatChiTiet.Date > _dteCurrent.Date)
                            {
                                Library.Publib._showError("Ngày hóa đơn không được lớn hơn ngày hiện tại.", "Thông báo");
                                txtNgayHD.Focus();
                                return false;
                            }

                        }
                        else
                        {
                            // With no neighbours, the date only has to lie between the release's
                            // C_START_DATE and _dteCurrent, both compared by date.
                            if (lstInvoice.Count == 0)
                            {
                                if (ngayXuatChiTiet.Date < _oFormReleaseModel.C_START_DATE.Value.Date)
                                {
                                    Library.Publib._showError("Ngày hóa đơn không được nhỏ hơn ngày bắt đầu sử dụng.", "Thông báo");
                                    txtNgayHD.Focus();
                                    return false;
                                }
                                if (ngayXuatChiTiet.Date > _dteCurrent.Date)
                                {
                                    Library.Publib._showError("Ngày hóa đơn không được lớn hơn ngày hiện tại.", "Thông báo");
                                    txtNgayHD.Focus();
                                    return false;
                                }

                            }
                            else if (lstInvoice.Count == 1)
                            {
                                // A neighbour with a higher number caps the date at that
                                // neighbour's date. For example, if #12 is dated 10/03, then #11
                                // is rejected on 11/03 but accepted on 10/03. The start date and
                                // today also bound it.
                                if (_sohoadon < lstInvoice[0].C_INVOICE_NUMBER && lstInvoice[0].C_INVOICE_NUMBER != null)
                                {
                                    if (ngayXuatChiTiet.Date < _oFormReleaseModel.C_START_DATE.Value.Date)
                                    {
                                        Library.Publib._showError("Ngày hóa đơn không được nhỏ hơn ngày bắt đầu sử dụng.", "Thông báo");
                                        txtNgayHD.Focus();
                                        return false;
                                    }
                                    if (ngayXuatChiTiet.Date > _dteCurrent.Date)
                                    {
                                        Library.Publib._showError("Ngày hóa đơn không được lớn hơn ngày hiện tại.", "Thông báo");
                                        txtNgayHD.Focus();
                                        return false;
                                    }
                                    if (ngayXuatChiTiet.Date > lstInvoice[0].C_INVOICE_DATE.Value.Date)
                                    {
                                        Library.Publib._showError("Ngày hóa đơn phải nhỏ hơn hoặc bằng ngày xuất hóa đơn gần nhất.\r\nCụ thể là ngày " + lstInvoice[0].C_INVOICE_DATE.Value.ToString("dd/MM/yyyy") + " .", "Thông báo");
                                        txtNgayHD.Focus();
                                        return false;
                                    }

                                }
                                else if (_sohoadon > lstInvoice[0].C_INVOICE_NUMBER && lstInvoice[0].C_INVOICE_NUMBER != null)
                                {
                                    if (ngayXuatChiTiet.Date > _dteCurrent.Date)
                                    {
                                        Library.Publib._showError("Ngày hóa đơn không được lớn hơn ngày hiện tại.", "Thông báo");
                                        txtNgayHD.Focus();
                                        return false;
                                    }
                                    if (ngayXuatChiTiet.Date < lstInvoice[0].C_INVOICE_DATE.Value.Date)
                                    {
                                        Library.Publib._showError("Ngày hóa đơn phải lớn hơn hoặc bằng ngày xuất hóa đơn gần nhất.\r\nCụ thể là ngày " + lstInvoice[0].C_INVOICE_DATE.Value.ToString("dd/MM/yyyy") + " .", "Thông báo");
                                        txtNgayHD.Focus();
                                        return false;
                                    }
                                }

                            }
                            else if (lstInvoice.Count == 2)
                            {
                                // One neighbour is expected below _sohoadon and one above. The
                                // date must fall between their dates inclusive. For example, if
                                // #10 is dated 05/03 and #12 is dated 08/03, then #11 accepts any
                                // date from 05/03 to 08/03, provided it is not after today.
                                InvoiceModel ngayXuatHoaDonTruoc = lstInvoice.Where(p => p.C_INVOICE_NUMBER < _sohoadon).FirstOrDefault();
                                InvoiceModel ngayXuatHoaDonSau = lstInvoice.Where(p => p.C_INVOICE_NUMBER > _sohoadon).FirstOrDefault();

                                if (ngayXuatChiTiet.Date > _dteCurrent.Date)
                                {
                                    Library.Publib._showError("Ngày hóa đơn không được lớn hơn ngày hiện tại.", "Thông báo");
                                    txtNgayHD.Focus();
                                    return false;
                                }

                                if (ngayXuatChiTiet.Date < ngayXuatHoaDonTruoc.C_INVOICE_DATE.Value.Date)
                                {
                                    Library.Publib._showError("Ngày hóa đơn phải lớn hơn hoặc bằng ngày xuất hóa đơn gần nhất.\r\nCụ thể là ngày " 
                                                                + ngayXuatHoaDonTruoc.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy") + " .", "Thông báo");
                                    txtNgayHD.Focus();
                                    return false;
                                }

                                if (ngayXuatChiTiet.Date > ngayXuatHoaDonSau.C_INVOICE_DATE.Value.Date)
                                {
                                    Library.Publib._showError("Ngày hóa đơn phải nhỏ hơn hoặc bằng ngày xuất hóa đơn gần nhất.\r\nCụ thể là ngày " 
                                                                + ngayXuatHoaDonSau.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy") + " .", "Thông báo");
                                    txtNgayHD.Focus();
                                    return false;
                                }

                            }


                        }

                    }
                    else
                    {
                        // Text that could not be converted to a date.
                        Library.Publib._showError("Ngày hóa đơn không hợp lệ.", "Thông báo");
                        txtNgayHD.Focus();
                        return false;
                    }
                }
                else
                {
                    // A blank date box for an invoice that holds a number.
                    Library.Publib._showError("Ngày hóa đơn không hợp lệ.", "Thông báo");
                    txtNgayHD.Focus();
                    return false;
                }

            }

            // Reached when the status needs no check or when every applicable bound passed.
            return true;
        }

        //kiểm tra ngày hóa đơn
        public static bool _validInvoiceDate(TextEdit txtNgayHD, objSettings _objSettings,  FormReleaseModel _oFormReleaseModel, DateTime _dteCurrent,InvoiceModel _oInvoiceModel)
        {
            // Checks the date of an invoice that has not yet been numbered. That means its status
            // is not GIU_SO and its number converts to zero or less. Every other invoice returns
            // true without any check.
            if (_oInvoiceModel == null)
                _oInvoiceModel = new InvoiceModel();


            if (vString._getValueToString(_oInvoiceModel.C_STATUS) != "GIU_SO" && NumberUtils._attemptConvertInt(_oInvoiceModel.C_INVOICE_NUMBER)  <= 0)
            {
                // Unlike the sign-after check, a blank date box is accepted here and returns true.
                if (vString._getValueToString(txtNgayHD.Text) != "")
                {
                    // The date from _getInvoiceDateMax for this form release is the lower bound. A
                    // new invoice may not be dated before it.
                    DateTime ngayXuatLonNhat = _getInvoiceDateMax(_objSettings, _oFormReleaseModel);
                    DateTime ngayCT = vDateTime._convertToDataTime(txtNgayHD.Text);

                    if (ngayCT != DateTime.MinValue)
                    {
                        // The checks run in a fixed order: the latest-date floor, then today as
                        // ceiling, then the release start date. Only the first failure is shown.
                        if (ngayCT.Date < ngayXuatLonNhat.Date)
                        {
                            Library.Publib._showError("Ngày hóa đơn phải lớn hơn hoặc bằng ngày xuất hóa đơn gần nhất.\r\nCụ thể là ngày " + ngayXuatLonNhat.ToString("dd/MM/yyyy") + " .", "Thông báo");
                            txtNgayHD.Focus();
                            return false;
                        }
                        if (ngayCT.Date > _dteCurrent.Date)
                        {
                            Library.Publib._showError("Ngày hóa đơn không được lớn hơn ngày hiện tại.", "Thông báo");
                            txtNgayHD.Focus();
                            return false;
                        }
                        if (ngayCT < _oFormReleaseModel.C_START_DATE.Value.Date)
                        {
                            Library.Publib._showError("Ngày hóa đơn không được nhỏ hơn ngày bắt đầu sử dụng.", "Thông báo");
                            txtNgayHD.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        Library.Publib._showError("Ngày hóa đơn không hợp lệ.", "Thông báo");
                        txtNgayHD.Focus();
                        return false;
                    }

                }
                else
                    return true;

            }

            return true;
        }

        /// <summary>
        /// Returns the first invoice whose FK_ORIGINAL_INVOICE_ID equals invoiceId, unlike
        /// _getListInvoiceByOregionId, which returns all of them. It returns null when nothing
        /// matches or the connection type is unknown.
        /// </summary>
        public static InvoiceModel _getInvoiceByIdOriginal(objSettings _objSettings, String invoiceId)
        {
            InvoiceModel oModel = new InvoiceModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {

                case "MySqlServer":
                    using (var mysqlInvoice = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var mysqlModel = mysqlInvoice.mysql_t_ihd_invoice.Where(p => p.FK_ORIGINAL_INVOICE_ID == invoiceId).FirstOrDefault();
                    if (mysqlModel != null)
                    {
                        oModel = CloneObject._copyPropertiesTo(mysqlModel, oModel);
                        return oModel;
                    }
                    }
                    break;
                case "SqlServer":
                    using (var mssqlInvoice = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var mssqlModel = mssqlInvoice.mssql_t_ihd_invoice.Where(p => p.FK_ORIGINAL_INVOICE_ID == invoiceId).FirstOrDefault();
                    if (mssqlModel != null)
                    {
                        oModel = CloneObject._copyPropertiesTo(mssqlModel, oModel);
                        return oModel;
                    }
                    }
                    break;
            }
            return null;
        }



        /// <summary>
        /// Returns the first invoice whose C_INVOICE_ID_CRM equals invoiceId, in whichever form
        /// release it sits. It returns null when none matches.
        /// </summary>
        public static InvoiceModel _getInvoiceByIdCrm(objSettings _objSettings, String invoiceId)
        {
            InvoiceModel oModel = new InvoiceModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {

                case "MySqlServer":
                    using (var mysqlInvoice = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var mysqlModel = mysqlInvoice.mysql_t_ihd_invoice.Where(p => p.C_INVOICE_ID_CRM == invoiceId).FirstOrDefault();
                    if (mysqlModel != null)
                    {
                        oModel = CloneObject._copyPropertiesTo(mysqlModel, oModel);
                        return oModel;
                    }
                    }
                    break;
                case "SqlServer":
                    using (var mssqlInvoice = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var mssqlModel = mssqlInvoice.mssql_t_ihd_invoice.Where(p => p.C_INVOICE_ID_CRM == invoiceId).FirstOrDefault();
                    if (mssqlModel != null)
                    {
                        oModel = CloneObject._copyPropertiesTo(mssqlModel, oModel);
                        return oModel;
                    }
                    }
                    break;
            }
            return null;
        }


        /// <summary>
        /// Narrows the CRM lookup to one form release. An invoice with the same CRM id under a
        /// different FK_FORM_RELEASE is not matched, and null comes back instead.
        /// </summary>
        public static InvoiceModel _getInvoiceByIdCrm(objSettings _objSettings, String idCrm, String idFormRelease)
        {
            InvoiceModel oModel = new InvoiceModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {

                case "MySqlServer":
                    using (var mysqlInvoice = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var mysqlModel = mysqlInvoice.mysql_t_ihd_invoice.Where(p => p.C_INVOICE_ID_CRM == idCrm && p.FK_FORM_RELEASE == idFormRelease).FirstOrDefault();
                    if (mysqlModel != null)
                    {
                        oModel = CloneObject._copyPropertiesTo(mysqlModel, oModel);
                        return oModel;
                    }
                    }
                    break;
                case "SqlServer":
                    using (var mssqlInvoice = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var mssqlModel = mssqlInvoice.mssql_t_ihd_invoice.Where(p => p.C_INVOICE_ID_CRM == idCrm && p.FK_FORM_RELEASE == idFormRelease).FirstOrDefault();
                    if (mssqlModel != null)
                    {
                        oModel = CloneObject._copyPropertiesTo(mssqlModel, oModel);
                        return oModel;
                    }
                    }
                    break;
            }
            return null;
        }
    }

    
}
