/*
 * Loads, caches and updates service-package rows for one user, against either a MySQL or a SQL
 * Server database chosen by the connection-type string in the settings. Rows are stored with their
 * date and invoice-count columns base64-encoded as "prefix~value": _update encodes them on write,
 * while _loadData and _getDataById decode them and keep the text after the last '~'.
 * _layThongTinDichVuDangKyTrenVAN pulls the registered services from the remote VAN API, replaces
 * part of the local rows and re-inserts the rest. _layGoiKichHoatDangSuDung builds on it to pick
 * the package in use, resyncing or asking the API to activate another package when none is valid.
 * The computed properties (ExpireDate, NumberInvoice, _isHieuLuc, _isExpireDate) only make sense
 * on decoded rows whose _dteCurent has been set, which _loadData does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.API.Output;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Inherits every column property from the MySQL entity type, so one model serves both
    /// databases; the SQL Server entity is mapped field by field in the constructors and in
    /// _convert2Entity.
    /// </summary>
    public class ServicePackageModel : mysql_t_efyvn_service, ICloneable
    {
        public bool Select { get; set; }

        /// <summary>
        /// One-based row number, assigned by _loadData and _getDataById in the order of the list
        /// they return.
        /// </summary>
        public int STT { get; set; }

        /// <summary>
        /// Parses the decoded C_ACTIVE_DATE and returns DateTime.MinValue when it is empty; on a
        /// row still in stored (base64) form the parse gets encoded text.
        /// </summary>
        public DateTime ActiveDate
        {
            get
            {
                return vString._getValueToString(C_ACTIVE_DATE) != "" ? vDateTime._convertToDataTime(C_ACTIVE_DATE) : DateTime.MinValue;
            }
        }
        /// <summary>
        /// Subscriber expiration wins over the package's own C_EXPIRED_DATE whenever it is set;
        /// when both are empty the result is DateTime.MinValue, which is before any real
        /// _dteCurent.
        /// </summary>
        public DateTime ExpireDate
        {
            get
            {
                if (vString._getValueToString(C_SUBSCRIBER_EXPIRATION_DATE) != "")
                {
                    return vDateTime._convertToDataTime(C_SUBSCRIBER_EXPIRATION_DATE);
                }
                else if (vString._getValueToString(C_EXPIRED_DATE) != "")
                {
                    return vDateTime._convertToDataTime(C_EXPIRED_DATE);
                }
                else
                    return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Invoice cap of the package, parsed from the decoded C_NUMBER_INVOICE text through
        /// _attemptConvertDecimal.
        /// </summary>
        public decimal NumberInvoice
        {
            get
            {
                return NumberUtils._attemptConvertDecimal(C_NUMBER_INVOICE);
            }
        }
        /// <summary>
        /// Invoices already used, parsed the same way; _updateUsedNumber raises the stored value
        /// one at a time.
        /// </summary>
        public decimal NumberInvoiceUse
        {
            get
            {
                return NumberUtils._attemptConvertDecimal(C_NUMBER_INVOICE_USE);
            }
        }
        /// <summary>
        /// Months the package lasts, regulation plus promotion; for example 12 + 2 gives 14, which
        /// _kichHoatGoiDichVuTrenVan adds to the activation date when it computes an expiry.
        /// </summary>
        public int TotalMonth
        {
            get
            {
                return NumberUtils._attemptConvertInt(C_NUMBER_MONTH_REGULATION) + NumberUtils._attemptConvertInt(C_NUMBER_MONTH_PROMOTION);
            }
        }
        /// <summary>
        /// True only when the status is DA_KICH_HOAT or DUNG_TRUOC, fewer invoices are used than
        /// the cap, and the package is either unlimited in time or expires on or after _dteCurent
        /// (dates only, time ignored). Example: cap 100, used 99, expiring today gives true, while
        /// used 100 gives false. If _dteCurent was never set it is DateTime.MinValue, so the date
        /// test passes for any expiry.
        /// </summary>
        public Boolean _isHieuLuc
        {
            get
            {
                if (vString._getValueToString(C_STATUS) == "DA_KICH_HOAT" || vString._getValueToString(C_STATUS) == "DUNG_TRUOC")
                    if (NumberInvoiceUse < NumberInvoice)
                        if (NumberUtils._attemptConvertBool(C_UNLIMITED_TIME) || (ExpireDate.Date >= _dteCurent.Date))
                            return true;
                return false;
            }
        }
        /// <summary>
        /// True for a DA_KICH_HOAT or DUNG_TRUOC package whose quota is used up, or whose time is
        /// limited and whose expiry date is before _dteCurent. It is not the plain negation of
        /// _isHieuLuc: rows with any other status are false for both flags.
        /// </summary>
        public Boolean _isExpireDate
        {
            get
            {
                if ((vString._getValueToString(C_STATUS) == "DA_KICH_HOAT" || vString._getValueToString(C_STATUS) == "DUNG_TRUOC")
                    && (NumberInvoiceUse >= NumberInvoice || ((!NumberUtils._attemptConvertBool(C_UNLIMITED_TIME)) && (ExpireDate.Date < _dteCurent.Date))))
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Reference day for _isHieuLuc and _isExpireDate; _loadData and the VAN sync copy the
        /// caller's date into it.
        /// </summary>
        public DateTime _dteCurent { get; set; }
        /// <summary>
        /// Used by object initializers, and as the placeholder result in the selection methods.
        /// </summary>
        public ServicePackageModel()
        {

        }
        /// <summary>
        /// Copies every column of a MySQL row, normalising the string columns through
        /// _getValueToString. Encoded columns stay encoded here; decoding happens later in
        /// _loadData and _getDataById.
        /// </summary>
        public ServicePackageModel(mysql_t_efyvn_service _item)
        {
            PK_IVAN_SERVICE = vString._getValueToString(_item.PK_IVAN_SERVICE);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_IVAN_SERVICE = vString._getValueToString(_item.FK_IVAN_SERVICE);
            C_TRANSACTION_CODE = vString._getValueToString(_item.C_TRANSACTION_CODE);
            C_REGISTER_DATE = _item.C_REGISTER_DATE;
            C_ACTIVE_DATE = vString._getValueToString(_item.C_ACTIVE_DATE);
            C_EXPIRED_DATE = vString._getValueToString(_item.C_EXPIRED_DATE);
            C_SUBSCRIBER_EXPIRATION_DATE = vString._getValueToString(_item.C_SUBSCRIBER_EXPIRATION_DATE);
            C_SERVICE_PACKAGE = vString._getValueToString(_item.C_SERVICE_PACKAGE);
            C_MONEY = _item.C_MONEY;
            C_NUMBER_INVOICE = _item.C_NUMBER_INVOICE;
            C_NUMBER_INVOICE_USE = _item.C_NUMBER_INVOICE_USE;
            C_NUMBER_MONTH_REGULATION = _item.C_NUMBER_MONTH_REGULATION;
            C_NUMBER_MONTH_PROMOTION = _item.C_NUMBER_MONTH_PROMOTION;
            C_ORDER = _item.C_ORDER;
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_STATUS_CONTRACT = vString._getValueToString(_item.C_STATUS_CONTRACT);
            C_CONTENT_CONTRACT = vString._getValueToString(_item.C_CONTENT_CONTRACT);
            C_LINK_INVOICE = vString._getValueToString(_item.C_LINK_INVOICE);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
            C_UNLIMITED_TIME = _item.C_UNLIMITED_TIME;
        }

        /// <summary>
        /// SQL Server twin of the constructor above; the two constructors and both _convert2Entity
        /// overloads have to list the same columns, or a field is silently lost on one database.
        /// </summary>
        public ServicePackageModel(mssql_t_efyvn_service _item)
        {
            PK_IVAN_SERVICE = vString._getValueToString(_item.PK_IVAN_SERVICE);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_IVAN_SERVICE = vString._getValueToString(_item.FK_IVAN_SERVICE);
            C_TRANSACTION_CODE = vString._getValueToString(_item.C_TRANSACTION_CODE);
            C_REGISTER_DATE = _item.C_REGISTER_DATE;
            C_ACTIVE_DATE = vString._getValueToString(_item.C_ACTIVE_DATE);
            C_EXPIRED_DATE = vString._getValueToString(_item.C_EXPIRED_DATE);
            C_SUBSCRIBER_EXPIRATION_DATE = vString._getValueToString(_item.C_SUBSCRIBER_EXPIRATION_DATE);
            C_SERVICE_PACKAGE = vString._getValueToString(_item.C_SERVICE_PACKAGE);
            C_MONEY = _item.C_MONEY;
            C_NUMBER_INVOICE = _item.C_NUMBER_INVOICE;
            C_NUMBER_INVOICE_USE = _item.C_NUMBER_INVOICE_USE;
            C_NUMBER_MONTH_REGULATION = _item.C_NUMBER_MONTH_REGULATION;
            C_NUMBER_MONTH_PROMOTION = _item.C_NUMBER_MONTH_PROMOTION;
            C_ORDER = _item.C_ORDER;
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_STATUS_CONTRACT = vString._getValueToString(_item.C_STATUS_CONTRACT);
            C_CONTENT_CONTRACT = vString._getValueToString(_item.C_CONTENT_CONTRACT);
            C_LINK_INVOICE = vString._getValueToString(_item.C_LINK_INVOICE);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
            C_UNLIMITED_TIME = _item.C_UNLIMITED_TIME;
        }
        /// <summary>
        /// Writes the model's columns into a MySQL entity, creating one when none is passed, and
        /// returns it, so a caller passing null must use the return value. STT, Select and
        /// _dteCurent are not columns and are not copied.
        /// </summary>
        public static mysql_t_efyvn_service _convert2Entity(mysql_t_efyvn_service _in, ServicePackageModel _item)
        {
            if (_in == null)
                _in = new mysql_t_efyvn_service();
            _in.PK_IVAN_SERVICE = vString._getValueToString(_item.PK_IVAN_SERVICE);
            _in.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            _in.FK_IVAN_SERVICE = vString._getValueToString(_item.FK_IVAN_SERVICE);
            _in.C_TRANSACTION_CODE = vString._getValueToString(_item.C_TRANSACTION_CODE);
            _in.C_REGISTER_DATE = _item.C_REGISTER_DATE;
            _in.C_ACTIVE_DATE = vString._getValueToString(_item.C_ACTIVE_DATE);
            _in.C_EXPIRED_DATE = vString._getValueToString(_item.C_EXPIRED_DATE);
            _in.C_SUBSCRIBER_EXPIRATION_DATE = vString._getValueToString(_item.C_SUBSCRIBER_EXPIRATION_DATE);
            _in.C_SERVICE_PACKAGE = vString._getValueToString(_item.C_SERVICE_PACKAGE);
            _in.C_MONEY = _item.C_MONEY;
            _in.C_NUMBER_INVOICE = _item.C_NUMBER_INVOICE;
            _in.C_NUMBER_INVOICE_USE = _item.C_NUMBER_INVOICE_USE;
            _in.C_NUMBER_MONTH_REGULATION = _item.C_NUMBER_MONTH_REGULATION;
            _in.C_NUMBER_MONTH_PROMOTION = _item.C_NUMBER_MONTH_PROMOTION;
            _in.C_ORDER = _item.C_ORDER;
            _in.C_STATUS = vString._getValueToString(_item.C_STATUS);
            _in.C_STATUS_CONTRACT = vString._getValueToString(_item.C_STATUS_CONTRACT);
            _in.C_CONTENT_CONTRACT = vString._getValueToString(_item.C_CONTENT_CONTRACT);
            _in.C_LINK_INVOICE = vString._getValueToString(_item.C_LINK_INVOICE);
            _in.C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
            _in.C_UNLIMITED_TIME = _item.C_UNLIMITED_TIME;
            return _in;
        }
        /// <summary>
        /// SQL Server counterpart of the MySQL _convert2Entity, with the same null handling and the
        /// same column list.
        /// </summary>
        public static mssql_t_efyvn_service _convert2Entity(mssql_t_efyvn_service _in, ServicePackageModel _item)
        {
            if (_in == null)
                _in = new mssql_t_efyvn_service();
            _in.PK_IVAN_SERVICE = vString._getValueToString(_item.PK_IVAN_SERVICE);
            _in.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            _in.FK_IVAN_SERVICE = vString._getValueToString(_item.FK_IVAN_SERVICE);
            _in.C_TRANSACTION_CODE = vString._getValueToString(_item.C_TRANSACTION_CODE);
            _in.C_REGISTER_DATE = _item.C_REGISTER_DATE;
            _in.C_ACTIVE_DATE = vString._getValueToString(_item.C_ACTIVE_DATE);
            _in.C_EXPIRED_DATE = vString._getValueToString(_item.C_EXPIRED_DATE);
            _in.C_SUBSCRIBER_EXPIRATION_DATE = vString._getValueToString(_item.C_SUBSCRIBER_EXPIRATION_DATE);
            _in.C_SERVICE_PACKAGE = vString._getValueToString(_item.C_SERVICE_PACKAGE);
            _in.C_MONEY = _item.C_MONEY;
            _in.C_NUMBER_INVOICE = _item.C_NUMBER_INVOICE;
            _in.C_NUMBER_INVOICE_USE = _item.C_NUMBER_INVOICE_USE;
            _in.C_NUMBER_MONTH_REGULATION = _item.C_NUMBER_MONTH_REGULATION;
            _in.C_NUMBER_MONTH_PROMOTION = _item.C_NUMBER_MONTH_PROMOTION;
            _in.C_ORDER = _item.C_ORDER;
            _in.C_STATUS = vString._getValueToString(_item.C_STATUS);
            _in.C_STATUS_CONTRACT = vString._getValueToString(_item.C_STATUS_CONTRACT);
            _in.C_CONTENT_CONTRACT = vString._getValueToString(_item.C_CONTENT_CONTRACT);
            _in.C_LINK_INVOICE = vString._getValueToString(_item.C_LINK_INVOICE);
            _in.C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
            _in.C_UNLIMITED_TIME = _item.C_UNLIMITED_TIME;
            return _in;
        }
        /// <summary>
        /// Shallow copy. Because the copied fields are strings, numbers, dates or booleans,
        /// reassigning a field on the copy leaves the original untouched; _update relies on this to
        /// encode values without changing the caller's object.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Clone danh sách chi tiết
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<ServicePackageModel> _cloneList(List<ServicePackageModel> lst)
        {
            // Returns a new list holding one clone per element; a null input gives an empty list
            // rather than null.
            List<ServicePackageModel> lstIn = new List<ServicePackageModel>();
            if (lst != null)
            {
                foreach (var item in lst)
                {
                    lstIn.Add((ServicePackageModel)item.Clone());
                }
            }
            return lstIn;
        }


        /// <summary>
        /// Lấy về danh sách chi tiết Gói dịch vụ.
        /// </summary>
        /// <returns>danh sách chi tiết gói dịch vụ.</returns>
        public static List<ServicePackageModel> _loadData(objSettings _objSettings, UnitModel obj, DateTime _dte)
        {
            try
            {
                // Only rows whose C_TRANSACTION_CODE equals the unit's C_USER_NAME are read. An
                // unknown connection type matches neither case and leaves the list empty.
                List<ServicePackageModel> lstIn = new List<ServicePackageModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities DbMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstAllMySql = DbMySql.mysql_t_efyvn_service.Where(p => p.C_TRANSACTION_CODE == obj.C_USER_NAME).ToList();
                        lstIn = ConvertIEnumerate(lstAllMySql);
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities DbSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstAllSql = DbSql.mssql_t_efyvn_service.Where(p => p.C_TRANSACTION_CODE == obj.C_USER_NAME).ToList();
                        lstIn = ConvertIEnumerate(lstAllSql);
                        break;
                    default:
                        break;
                }

                // Sorting by registration date first makes g.First() below the earliest-registered
                // row of each service. It also makes the outer loop emit services in order of
                // their first registration.
                lstIn = lstIn.OrderBy(p => p.C_REGISTER_DATE).ToList();
                List<ServicePackageModel> _lstServicePackageByLoaiDichVu = new List<ServicePackageModel>();
                // One representative row per distinct FK_IVAN_SERVICE, used only to order and
                // drive the per-service loop.
                var _lstFK_IVAN_SERVICE = lstIn.GroupBy(p => p.FK_IVAN_SERVICE).Select(g => g.First()).ToList();
                foreach (var itemLoaiDichVu in _lstFK_IVAN_SERVICE.OrderBy(p => p.C_REGISTER_DATE).ToList())
                {
                    // Packages of one service, ordered by C_ORDER. Example: service A registered
                    // first with orders 2 and 1, then service B with order 1, gives the output A1,
                    // A2, B1. Each row belongs to exactly one group, so every row appears once.
                    var _lstServicePackage = lstIn.Where(p => p.FK_IVAN_SERVICE == itemLoaiDichVu.FK_IVAN_SERVICE).OrderBy(p => p.C_ORDER).ToList();
                    _lstServicePackageByLoaiDichVu.AddRange(_lstServicePackage);
                }
                //** Tính số thứ tự cho lưới
                int _index = 0;
                List<string> _lstString = new List<string>();
                // The copied list holds the same objects as the returned list, so the changes made
                // here appear in the result.
                _lstServicePackageByLoaiDichVu.Select(item => item).ToList().ForEach(p =>
                {
                    // Gives every row the caller's reference day, so _isHieuLuc and _isExpireDate
                    // are evaluated against _dte.
                    p._dteCurent = _dte;
                    p.STT = ++_index;
                    // Each encoded column is base64 of "prefix~value". After decoding, the text
                    // after the last '~' is kept, for example "u1~2025-01-31" becomes
                    // "2025-01-31". Text without a '~' is kept whole, since Split always returns
                    // at least one element. Empty columns are left as they are.
                    if (vString._getValueToString(p.C_ACTIVE_DATE) != "")
                    {
                        p.C_ACTIVE_DATE = Security._base64Decode(p.C_ACTIVE_DATE);
                        _lstString = p.C_ACTIVE_DATE.Split('~').ToList();
                        if (_lstString.Count > 0)
                            p.C_ACTIVE_DATE = _lstString.LastOrDefault();
                    }
                    if (vString._getValueToString(p.C_EXPIRED_DATE) != "")
                    {
                        p.C_EXPIRED_DATE = Security._base64Decode(p.C_EXPIRED_DATE);
                        _lstString = p.C_EXPIRED_DATE.Split('~').ToList();
                        if (_lstString.Count > 0)
                            p.C_EXPIRED_DATE = _lstString.LastOrDefault();
                    }
                    if (vString._getValueToString(p.C_SUBSCRIBER_EXPIRATION_DATE) != "")
                    {
                        p.C_SUBSCRIBER_EXPIRATION_DATE = Security._base64Decode(p.C_SUBSCRIBER_EXPIRATION_DATE);
                        _lstString = p.C_SUBSCRIBER_EXPIRATION_DATE.Split('~').ToList();
                        if (_lstString.Count > 0)
                            p.C_SUBSCRIBER_EXPIRATION_DATE = _lstString.LastOrDefault();
                    }
                    // The cap and the used count are decoded as well, so NumberInvoice and
                    // NumberInvoiceUse parse plain numbers such as "150" rather than encoded text.
                    if (vString._getValueToString(p.C_NUMBER_INVOICE) != "")
                    {
                        p.C_NUMBER_INVOICE = Security._base64Decode(p.C_NUMBER_INVOICE);
                        _lstString = p.C_NUMBER_INVOICE.Split('~').ToList();
                        if (_lstString.Count > 0)
                            p.C_NUMBER_INVOICE = _lstString.LastOrDefault();
                    }
                    if (vString._getValueToString(p.C_NUMBER_INVOICE_USE) != "")
                    {
                        p.C_NUMBER_INVOICE_USE = Security._base64Decode(p.C_NUMBER_INVOICE_USE);
                        _lstString = p.C_NUMBER_INVOICE_USE.Split('~').ToList();
                        if (_lstString.Count > 0)
                            p.C_NUMBER_INVOICE_USE = _lstString.LastOrDefault();
                    }
                });
                // Any exception, such as a failed connection, reaches the caller unchanged.
                return _lstServicePackageByLoaiDichVu;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Lấy về toàn bộ danh sách Gói dịch vụ.
        /// </summary>
        /// <returns>danh sách gói dịch vụ.</returns>
        public static List<ServicePackageModel> _loadData(objSettings _objSettings)
        {
            try
            {
                // Returns every row of the table with no user filter, no ordering, no numbering
                // and no decoding, so encoded columns stay encoded and _dteCurent stays unset on
                // these objects.
                List<ServicePackageModel> lstIn = new List<ServicePackageModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities DbMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstAllMySql = DbMySql.mysql_t_efyvn_service.ToList();
                        lstIn = ConvertIEnumerate(lstAllMySql);
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities DbSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstAllSql = DbSql.mssql_t_efyvn_service.ToList();
                        lstIn = ConvertIEnumerate(lstAllSql);
                        break;
                    default:
                        break;
                }

                return lstIn;
            }
            catch (Exception)
            {
                throw;
            }
        }
        //** Lấy thông tin 1 gói dịch vụ
        public static ServicePackageModel _getDataById(objSettings _objSettings, UnitModel obj, string Id)
        {
            try
            {
                // Selects by both the unit's user name and the package key, so a key owned by
                // another user gives null.
                List <ServicePackageModel> lstIn = new List<ServicePackageModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities DbMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstAllMySql = DbMySql.mysql_t_efyvn_service.Where(p => p.C_TRANSACTION_CODE == obj.C_USER_NAME && vString._getValueToString(p.PK_IVAN_SERVICE) == vString._getValueToString(Id)).ToList();
                        lstIn = ConvertIEnumerate(lstAllMySql);
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities DbSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstAllSql = DbSql.mssql_t_efyvn_service.Where(p => p.C_TRANSACTION_CODE == obj.C_USER_NAME && vString._getValueToString(p.PK_IVAN_SERVICE) == vString._getValueToString(Id)).ToList();
                        lstIn = ConvertIEnumerate(lstAllSql);
                        break;
                    default:
                        break;
                }
                // Orders, numbers and decodes the rows the same way as _loadData, but never sets
                // _dteCurent, so the validity flags on the returned object compare against
                // DateTime.MinValue unless the caller sets it.
                lstIn = lstIn.OrderBy(p => p.C_REGISTER_DATE).ToList();
                //** Tính số thứ tự cho lưới
                int _index = 0;
                List<string> _lstString = new List<string>();
                lstIn.Select(item => item).ToList().ForEach(p =>
                {
                    p.STT = ++_index;
                    if (vString._getValueToString(p.C_ACTIVE_DATE) != "")
                    {
                        p.C_ACTIVE_DATE = Security._base64Decode(p.C_ACTIVE_DATE);
                        _lstString = p.C_ACTIVE_DATE.Split('~').ToList();
                        if (_lstString.Count > 0)
                            p.C_ACTIVE_DATE = _lstString.LastOrDefault();
                    }
                    if (vString._getValueToString(p.C_EXPIRED_DATE) != "")
                    {
                        p.C_EXPIRED_DATE = Security._base64Decode(p.C_EXPIRED_DATE);
                        _lstString = p.C_EXPIRED_DATE.Split('~').ToList();
                        if (_lstString.Count > 0)
                            p.C_EXPIRED_DATE = _lstString.LastOrDefault();
                    }
                    if (vString._getValueToString(p.C_SUBSCRIBER_EXPIRATION_DATE) != "")
                    {
                        p.C_SUBSCRIBER_EXPIRATION_DATE = Security._base64Decode(p.C_SUBSCRIBER_EXPIRATION_DATE);
                        _lstString = p.C_SUBSCRIBER_EXPIRATION_DATE.Split('~').ToList();
                        if (_lstString.Count > 0)
                            p.C_SUBSCRIBER_EXPIRATION_DATE = _lstString.LastOrDefault();
                    }
                    if (vString._getValueToString(p.C_NUMBER_INVOICE) != "")
                    {
                        p.C_NUMBER_INVOICE = Security._base64Decode(p.C_NUMBER_INVOICE);
                        _lstString = p.C_NUMBER_INVOICE.Split('~').ToList();
                        if (_lstString.Count > 0)
                            p.C_NUMBER_INVOICE = _lstString.LastOrDefault();
                    }
                    if (vString._getValueToString(p.C_NUMBER_INVOICE_USE) != "")
                    {
                        p.C_NUMBER_INVOICE_USE = Security._base64Decode(p.C_NUMBER_INVOICE_USE);
                        _lstString = p.C_NUMBER_INVOICE_USE.Split('~').ToList();
                        if (_lstString.Count > 0)
                            p.C_NUMBER_INVOICE_USE = _lstString.LastOrDefault();
                    }
                });
                // First matching row, or null when nothing matched or the connection type is
                // unknown.
                if (lstIn != null && lstIn.Count > 0)
                    return lstIn.FirstOrDefault();
                else
                    return null;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static List<ServicePackageModel> _layThongTinDichVuDangKyTrenVAN(objSettings _objSettings, UnitModel obj,DateTime _dte)
        {
            try
            {
                // _lst is what the method returns: the packages reported by the server plus
                // synthetic rows. It stays empty when the call does not succeed.
                List<ServicePackageModel> _lst = new List<ServicePackageModel>();
                List<ServicePackageModel> _lstServicePackage = new List<ServicePackageModel>();
                // The request body is {"account":{"code":FK_ACCOUNT}}, posted to the
                // "layThongTinDichVu" action.
                string _strData = JsonConvert.SerializeObject(new { account = new { code = vString._getValueToString(obj.FK_ACCOUNT) } });
                string _result = vAPI._putDataIVAN(_objSettings, _objSettings._oServerConfigVan, "POST", "layThongTinDichVu", _strData, true);
                // Only a response whose status is "success" leads to any change in the local
                // table; any other status returns the empty list.
                ServicePackage _dataOut = JsonConvert.DeserializeObject<ServicePackage>(_result);
                if (_dataOut != null && _dataOut.status == "success")
                {
                    // Every package of every service becomes one model. Service-level values
                    // (registration date, contract status and content, and the invoice file URLs
                    // joined with ';') repeat on each of that service's packages, and the
                    // account's subscriber expiration is copied onto every package.
                    if (_dataOut.data != null && _dataOut.data.service != null && _dataOut.data.service.Count > 0)
                    {
                        //** Lây danh sách đăng ký package
                        _lst = _dataOut.data.service.SelectMany(sv => sv.package, (sv, package) => new ServicePackageModel
                        {
                            PK_IVAN_SERVICE = vString._getValueToString(package.id),
                            FK_ACCOUNT=vString._getValueToString(obj.FK_ACCOUNT),
                            FK_IVAN_SERVICE = vString._getValueToString(sv.id),
                            C_TRANSACTION_CODE = vString._getValueToString(obj.C_USER_NAME),
                            C_REGISTER_DATE = vDateTime._convertToDataTime(sv.registration_date),
                            C_LINK_INVOICE = string.Join(";", sv.invoice.Select(p => p.file_url).ToArray()),
                            C_SERVICE_PACKAGE = vString._getValueToString(package.code),
                            C_NUMBER_MONTH_REGULATION = NumberUtils._attemptConvertInt(package.number_month_regulation),
                            C_NUMBER_MONTH_PROMOTION = NumberUtils._attemptConvertInt(package.number_month_promotion),
                            C_NUMBER_INVOICE = package.maximum_order_amount.ToString(),
                            C_ACTIVE_DATE =vString._getValueToString(package.activation_date),
                            C_EXPIRED_DATE = vString._getValueToString(package.expiration_date),
                            C_SUBSCRIBER_EXPIRATION_DATE =_dataOut.data.account != null? vString._getValueToString(_dataOut.data.account.subscriber_expiration_date):"",
                            C_ORDER = NumberUtils._attemptConvertInt(package.order),
                            C_STATUS = vString._getValueToString(package.status),
                            C_STATUS_CONTRACT = vString._getValueToString(sv.contract_status),
                            C_CONTENT_CONTRACT = vString._getValueToString(sv.file_contract_content),
                            C_UNLIMITED_TIME=NumberUtils._attemptConvertBool(package.unlimited_time),
                            _dteCurent=_dte
                        }).ToList();
                        //** Lây danh sách đăng ký subscriber
                        if (_lst != null && _lst.Count > 0)
                        {
                            // Synthetic rows are added for each service's subscriber and
                            // hoadonMuaVao entries that carry a code. They get fresh Guid keys, so
                            // they never match existing local rows by key. Their C_ORDER is the
                            // package count plus one, so with 3 packages they get order 4 and sort
                            // after that service's packages.
                            foreach (var itemSv in _dataOut.data.service)
                            {
                                if (itemSv.subscriber != null && vString._getValueToString(itemSv.subscriber.code) != "")
                                {
                                    _lst.Add(new ServicePackageModel()
                                    {
                                        PK_IVAN_SERVICE =Guid.NewGuid().ToString(),
                                        FK_ACCOUNT = vString._getValueToString(obj.FK_ACCOUNT),
                                        FK_IVAN_SERVICE = vString._getValueToString(itemSv.id),
                                        C_TRANSACTION_CODE = vString._getValueToString(obj.C_USER_NAME),
                                        C_REGISTER_DATE = vDateTime._convertToDataTime(itemSv.registration_date),
                                        C_SERVICE_PACKAGE = vString._getValueToString(itemSv.subscriber.code),
                                        C_NUMBER_MONTH_REGULATION = NumberUtils._attemptConvertInt(itemSv.subscriber.total_amount),
                                        C_ACTIVE_DATE = vString._getValueToString(itemSv.subscriber.activation_date),
                                        C_EXPIRED_DATE = vString._getValueToString(itemSv.subscriber.expiration_date),
                                        C_ORDER =NumberUtils._attemptConvertInt(itemSv.package.Count)+1,
                                        C_STATUS = "THUE_BAO"
                                    });
                                }
                                //** Lây danh sách đăng ký hoadonMuaVao
                                if (itemSv.hoadonMuaVao != null && vString._getValueToString(itemSv.hoadonMuaVao.code) != "")
                                {
                                    // This row takes its name as C_SERVICE_PACKAGE and
                                    // input_expiration_date as C_EXPIRED_DATE; it has no
                                    // subscriber expiration, so its ExpireDate comes from that
                                    // column.
                                    _lst.Add(new ServicePackageModel()
                                    {
                                        PK_IVAN_SERVICE = Guid.NewGuid().ToString(),
                                        FK_ACCOUNT = vString._getValueToString(obj.FK_ACCOUNT),
                                        FK_IVAN_SERVICE = vString._getValueToString(itemSv.id),
                                        C_TRANSACTION_CODE = vString._getValueToString(obj.C_USER_NAME),
                                        C_REGISTER_DATE = vDateTime._convertToDataTime(itemSv.registration_date),
                                        C_SERVICE_PACKAGE = vString._getValueToString(itemSv.hoadonMuaVao.name),
                                        C_NUMBER_MONTH_REGULATION = NumberUtils._attemptConvertInt(itemSv.hoadonMuaVao.total_amount),
                                        C_ACTIVE_DATE = vString._getValueToString(itemSv.hoadonMuaVao.activation_date),
                                        C_EXPIRED_DATE = vString._getValueToString(itemSv.hoadonMuaVao.input_expiration_date),
                                        C_STATUS_CONTRACT = vString._getValueToString(itemSv.contract_status),
                                        C_CONTENT_CONTRACT = vString._getValueToString(itemSv.file_contract_content),
                                        C_ORDER = NumberUtils._attemptConvertInt(itemSv.package.Count) + 1,
                                        C_STATUS = "HD_MUA_VAO"
                                    });
                                }
                            }
                        }

                        //** Lấy dữ liệu gói dịch vụ hiện có dưới máy
                        var _lstServicePackageData = _loadData(_objSettings,obj,_dte);
                        // Decoded local rows for the same user, read after the remote list is
                        // built. CHUA_DUYET, THUE_BAO and HD_MUA_VAO rows are collected for
                        // removal and replaced by what the server reports.
                        var _lstServicePackageDuyet = _lstServicePackageData.Where(p => p.C_STATUS == "CHUA_DUYET").ToList();
                        var _lstServicePackageSubscriber = _lstServicePackageData.Where(p => p.C_STATUS == "THUE_BAO").ToList();
                        var _lstServicePackageHoadon = _lstServicePackageData.Where(p => p.C_STATUS == "HD_MUA_VAO").ToList();
                        // Local data is only replaced when the server returned at least one row;
                        // an empty remote list leaves the table untouched.
                        if (_lst != null && _lst.Count > 0)
                        {
                            //** Làm mới dữ liệu
                            _lstServicePackageDuyet.AddRange(_lstServicePackageSubscriber);
                            // The combined list is passed to _deletes, which returns true or
                            // throws. A throw is caught below and turns the whole result into
                            // null.
                            _lstServicePackageDuyet.AddRange(_lstServicePackageHoadon);

                            //** Xoá dữ liệu dưới máy trước khi thêm mới
                            if (_deletes(_objSettings, _lstServicePackageDuyet))
                            {
                                //** Chèn danh sách đăng ký vào dưới máy
                                foreach (var item in _lst)
                                {
                                    // A remote row whose key matches a local row with any status
                                    // other than CHUA_DUYET is updated in place, keeping the
                                    // locally counted invoices used, because the server does not
                                    // report that count. Every other remote row is inserted,
                                    // including the synthetic rows with new Guid keys and the
                                    // CHUA_DUYET rows just deleted.
                                    var _dataItem = _lstServicePackageData.Where(p => vString._getValueToString(p.PK_IVAN_SERVICE)== item.PK_IVAN_SERVICE && p.C_STATUS != "CHUA_DUYET").FirstOrDefault();//** Lấy giá trị được kích hoạt trên máy
                                    if(_dataItem !=null)
                                    {
                                        item.C_NUMBER_INVOICE_USE = _dataItem.C_NUMBER_INVOICE_USE;
                                        // With _isUpdate true, _update looks the row up by key and
                                        // writes nothing if it is not there.
                                        _update(_objSettings, item, obj, true);
                                    }
                                    else
                                        _update(_objSettings, item, obj, false);
                                }
                            }
                        }
                    }
                }
                // Callers read a non-empty result as "the sync produced data" and re-read the
                // local table.
                return _lst;
            }
            catch (Exception)
            {
                // Any failure (network, deserialisation, database) yields null, which callers
                // treat as "nothing synced".
                return null;
            }
        }

        /// <summary>
        /// Lấy gói kích hoạt dịch vụ được sử dụng
        /// </summary>
        /// <returns></returns>
        public static ServicePackageModel _layGoiKichHoatDangSuDung(objSettings _objSettings, UnitModel obj, DateTime _dte)
        {
            try
            {
                // Counts resync attempts. The remote sync can only start while _index is still 0,
                // so it runs at most once per call, and the loop ends after at most two passes.
                int _index = 0;
                while (true)
                {
                    //** Lấy dữ liệu gói dịch vụ hiện có dưới máy
                    var _lstServicePackageData = _loadData(_objSettings, obj, _dte);
                    // Only whether a THUE_BAO row or an unlimited-time row exists matters here;
                    // both flags decide the expiry sent by _kichHoatGoiDichVuTrenVan.
                    var _lstServicePackageSubscriber = _lstServicePackageData.Where(p => p.C_STATUS == "THUE_BAO").FirstOrDefault();
                    var _lstServicePackageSubscriberUnlimited = _lstServicePackageData.Where(p => NumberUtils._attemptConvertBool(p.C_UNLIMITED_TIME)).FirstOrDefault();
                    // A still-valid DUNG_TRUOC package is returned before any other rule is
                    // applied.
                    var _lstServicePackageSwitchOff = _lstServicePackageData.Where(p => p._isHieuLuc && vString._getValueToString(p.C_STATUS) == "DUNG_TRUOC").FirstOrDefault();
                    if (_lstServicePackageSwitchOff != null)
                    {
                        return _lstServicePackageSwitchOff;
                    }
                    else
                    {
                        //** Lấy danh sách gói hợp lệ, sáp xếp về thứ tự gói đăng ký
                        List<ServicePackageModel> _lstServicePackageByLoaiDichVu = new List<ServicePackageModel>();
                        // Rows with an empty FK_IVAN_SERVICE are dropped. The first row of each
                        // service in _loadData order (its lowest C_ORDER) represents the service,
                        // and services are ordered by that row's registration date.
                        var _lstFK_IVAN_SERVICE = _lstServicePackageData.Where(p => vString._getValueToString(p.FK_IVAN_SERVICE) != "").GroupBy(p => p.FK_IVAN_SERVICE).Select(g => g.First()).OrderBy(p => p.C_REGISTER_DATE).ToList();
                        foreach (var itemLoaiDichVu in _lstFK_IVAN_SERVICE)
                        {
                            // Within a service, packages are ordered by C_ORDER parsed as an
                            // integer.
                            var _lstServicePackage = _lstServicePackageData.Where(p => vString._getValueToString(p.FK_IVAN_SERVICE) == itemLoaiDichVu.FK_IVAN_SERVICE).OrderBy(p =>NumberUtils._attemptConvertInt(p.C_ORDER)).ToList();

                            _lstServicePackageByLoaiDichVu.AddRange(_lstServicePackage);
                        }
                        ServicePackageModel _ServicePackageByLoaiDichVu = new ServicePackageModel();
                        //** Lấy danh sách gói hợp lệ
                        var _lstServicePackageHopLe = _lstServicePackageByLoaiDichVu.Where(p => p._isHieuLuc).OrderBy(p => p.C_ORDER).ToList();
                        if (_lstServicePackageHopLe != null && _lstServicePackageHopLe.Count > 0)
                        {
                            _ServicePackageByLoaiDichVu = _lstServicePackageHopLe.FirstOrDefault();
                            return _ServicePackageByLoaiDichVu;
                        }
                        else
                        {
                            //** Lần đầu đồng bộ lại thông tin gói trên portal
                            if (_index == 0)
                            {
                                _index++;
                                var _lstServicePackageDongBo = _layThongTinDichVuDangKyTrenVAN(_objSettings, obj, _dte);
                                if (_lstServicePackageDongBo != null && _lstServicePackageDongBo.Count > 0)
                                    continue;
                            }
                            //** Kích hoạt gói tiếp theo
                            var _lstServicePackageKiHoatTiepTheo = _lstServicePackageByLoaiDichVu.Where(p => p._isExpireDate).OrderBy(p => p.C_ORDER).ToList();
                            if (_lstServicePackageKiHoatTiepTheo != null && _lstServicePackageKiHoatTiepTheo.Count > 0)
                            {
                                _ServicePackageByLoaiDichVu = _lstServicePackageKiHoatTiepTheo.LastOrDefault();
                                return _kichHoatGoiDichVuTrenVan(_objSettings, _ServicePackageByLoaiDichVu, _lstServicePackageSubscriber != null, _lstServicePackageSubscriberUnlimited != null, _dte, _lstServicePackageByLoaiDichVu, obj);
                            }
                            else
                            {
                                //** Lấy các gói đã duyệt hoặc chưa kích hoạt
                                var _lstServicePackage = _lstServicePackageByLoaiDichVu.Where(p => vString._getValueToString(p.C_STATUS) == "DA_DUYET" || vString._getValueToString(p.C_STATUS)== "CHUA_KICH_HOAT").OrderBy(p => p.C_ORDER).ToList();
                                // Packages still CHUA_DUYET cannot be activated; when only those
                                // remain the method ends with null.
                                var _lstServicePackageNeedDuyet = _lstServicePackageByLoaiDichVu.Where(p => vString._getValueToString(p.C_STATUS) == "CHUA_DUYET").OrderBy(p => p.C_ORDER).ToList(); ;
                                if (_lstServicePackage != null && _lstServicePackage.Count > 0)
                                {
                                    _ServicePackageByLoaiDichVu = _lstServicePackage.FirstOrDefault();
                                    return _kichHoatGoiDichVuTrenVan(_objSettings, _ServicePackageByLoaiDichVu, _lstServicePackageSubscriber != null, _lstServicePackageSubscriberUnlimited != null, _dte, _lstServicePackageByLoaiDichVu, obj);
                                }
                                else if (_lstServicePackageNeedDuyet != null && _lstServicePackageNeedDuyet.Count > 0)//** Lần 2 kiểm tra và lây thong tin gói trên portal
                                {
                                    _index++;
                                    if (_index == 1)
                                    {
                                        var _lstServicePackageDangKy = _layThongTinDichVuDangKyTrenVAN(_objSettings, obj, _dte);
                                        if (_lstServicePackageDangKy != null && _lstServicePackageDangKy.Count > 0)
                                            continue;
                                    }
                                    return null;
                                }
                                else
                                    return null;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions from _loadData and _update reach the caller; the sync and activation
                // calls catch their own.
                throw;
            }
        }
        /// <summary>
        /// Kích hoạt gói hợp lệ trên hệ thống VAN
        /// </summary>
        /// <returns></returns>
        public static ServicePackageModel _kichHoatGoiDichVuTrenVan(objSettings _objSettings, ServicePackageModel _obj, bool _isThueBao, bool _isKhongGioiHan
            , DateTime _dte, List<ServicePackageModel> _lstServiceOrder, UnitModel _oUnitModel)
        {
            try
            {
                // Sends the package id, an activation date equal to _dte, and the used and maximum
                // invoice counts. The expiry is empty when an unlimited-time row exists; otherwise
                // it is the package's own ExpireDate when a subscriber row exists, or _dte plus
                // TotalMonth months, so 12 + 2 months gives _dte plus 14 months.
                string _strData = JsonConvert.SerializeObject(new { package = new { id = _obj.PK_IVAN_SERVICE, activation_date = _dte.ToString("yyyy-MM-dd HH:mm:ss.fff"), expiration_date = (_isKhongGioiHan?"": _isThueBao ? _obj.ExpireDate.ToString("yyyy-MM-dd HH:mm:ss.fff")
                                                                                                : _dte.AddMonths(_obj.TotalMonth).ToString("yyyy-MM-dd HH:mm:ss.fff")), used_amount = _obj.NumberInvoiceUse, maximum_order_amount = _obj.NumberInvoice } });
                string _result = vAPI._putDataIVAN(_objSettings, _objSettings._oServerConfigVan, "POST", "kichHoatGoiDichVu", _strData, true);
                // An empty response means no activation, and null is returned.
                if (vString._getValueToString(_result) !="")
                {
                    dynamic _dataOut = JsonConvert.DeserializeObject(_result);
                    string _status = vString._getValueToString(_dataOut["status"]);
                    if (vString._getValueToString(_status) == "success")
                    {
                        
                        // The server reports which package it activated, which can differ from the
                        // one requested.
                        string id = vString._getValueToString(_dataOut["data"]["id"]);
                        //** Cập nhật lại thời gian kích hoạt của gói dịch vụ
                        if (vString._getValueToString(_obj.PK_IVAN_SERVICE) == id)
                        {
                            _obj.C_ACTIVE_DATE = vString._getValueToString(_dataOut["data"]["activation_date"]);
                            _obj.C_EXPIRED_DATE = vString._getValueToString(_dataOut["data"]["expiration_date"]);
                            _obj.C_NUMBER_INVOICE = vString._getValueToString(_dataOut["data"]["maximum_order_amount"]);
                            //** Update lại dưới database
                            _update(_objSettings, _obj, _oUnitModel,true);
                            return _obj;
                        }
                        else
                        {
                            // Another package was activated: it is looked up in the ordered list,
                            // marked DA_KICH_HOAT and saved, then the requested package is marked
                            // HET_HAN and saved, and the activated one is returned. If the id is
                            // not in the list, null is returned.
                            var _dataFind = _lstServiceOrder.Where(p => p.PK_IVAN_SERVICE == id).FirstOrDefault();
                            if (_dataFind != null)
                            {
                                _dataFind.C_ACTIVE_DATE = vString._getValueToString(_dataOut["data"]["activation_date"]);
                                _dataFind.C_EXPIRED_DATE = vString._getValueToString(_dataOut["data"]["expiration_date"]);
                                _dataFind.C_NUMBER_INVOICE = vString._getValueToString(_dataOut["data"]["maximum_order_amount"]);
                                _dataFind.C_STATUS = "DA_KICH_HOAT";
                                //** Update lại dưới database
                                _update(_objSettings, _dataFind, _oUnitModel,true);
                                _obj.C_STATUS = "HET_HAN";
                                //** Update lại dưới database
                                _update(_objSettings, _obj, _oUnitModel,true);
                                return _dataFind;
                            }
                        }
                    }

                    return null;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Errors are shown through Publib._showError and end in null, so the caller cannot
                // tell a failure from "nothing activated".
                Publib._showError(ex);
                return null;
            }
        }
        /// <summary>
        /// Cập nhật nội dung file hợp đồng đã ký
        /// </summary>
        /// <returns></returns>
        public static Boolean _capNhatFileHopDong(objSettings _objSettings, UnitModel obj, string noiDungFile)
        {
            // Empty content sends nothing and returns false.
            bool _result = false;
            if (vString._getValueToString(noiDungFile) != "")
            {
                // Posts the customer code with the contract content to "kyHopDong"; only a
                // "success" status gives true. Errors from the call or from deserialisation are
                // not caught here.
                string _strData = JsonConvert.SerializeObject(new { customer = new { code = vString._getValueToString(obj.FK_ACCOUNT) }, service = new { file_contract_content = vString._getValueToString(noiDungFile) } });
                string _resultApi = vAPI._putDataIVAN(_objSettings, _objSettings._oServerConfigVan, "POST", "kyHopDong", _strData, false);
                ServicePackage _dataOut = JsonConvert.DeserializeObject<ServicePackage>(_resultApi);
                if (_dataOut != null)
                {
                    if (_dataOut.status == "success")
                    {
                        _result = true;
                    }
                }
            }

            return _result;
        }

        public static List<ApiPackage.packages> _layDanhMucGoiDichVu(objSettings _objSettings)
        {
            // Fetches the package catalogue with a GET and an empty body; any status other than
            // "success", or missing data, returns the empty list.
            List<ApiPackage.packages> _result = new List<ApiPackage.packages>();
            string _resultApi = vAPI._putDataIVAN(_objSettings, _objSettings._oServerConfigVan, "GET", "layDanhMucGoiDichVu", "", false);
            if (vString._getValueToString(_resultApi) != "")
            {
                ApiPackage _dataOut = JsonConvert.DeserializeObject<ApiPackage>(_resultApi);
                if (_dataOut.status == "success"&&_dataOut.data!=null)
                    _result = _dataOut.data.package;
            }
            return _result;
        }

        public static ApiPackage _layDanhMucGoiDichVuVaThueBao(objSettings _objSettings, bool _isExtension)
        {
            ApiPackage _result = new ApiPackage();
            // The action is GIA_HAN when _isExtension is set and DK_MOI otherwise, posted to the
            // same "layDanhMucGoiDichVu" action that the GET above uses.
            string _strData = JsonConvert.SerializeObject(new { account = new { action = _isExtension ? "GIA_HAN" : "DK_MOI" } });
            string _resultApi = vAPI._putDataIVAN(_objSettings, _objSettings._oServerConfigVan, "POST", "layDanhMucGoiDichVu", _strData, false);
            if (vString._getValueToString(_resultApi) != "")
            {
                ApiPackage _dataOut = JsonConvert.DeserializeObject<ApiPackage>(_resultApi);
                if (_dataOut.status == "success" && _dataOut.data != null)
                    _result.data = _dataOut.data;
                // An entry with an empty amount is put at position 0 of the subscriber list
                // whenever a response arrived, so the server's entries start at index 1.
                _result.data.subscriber.Insert(0, new ApiPackage.subscriber()
                {
                    amount = ""
                });
            }
            return _result;
        }

        public static Boolean _kichHoatDungTruoc(objSettings _objSettings, DateTime? _dteTBPH)
        {
            try
            {
                // Sends the subscriber expiration date in "yyyy-MM-dd HH:mm:ss.fff" form, or an
                // empty string when no date is given.
                string _strData = JsonConvert.SerializeObject(new { account = new { subscriber_expiration_date = _dteTBPH.HasValue ? _dteTBPH.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") : "" } });
                string _result = vAPI._putDataIVAN(_objSettings, _objSettings._oServerConfigVan, "POST", "kichHoatDungTruoc", _strData, true);
                ServicePackage _dataOut = JsonConvert.DeserializeObject<ServicePackage>(_result);
                // True only on a "success" status; any exception, including an unparsable
                // response, gives false.
                if (_dataOut != null && _dataOut.status == "success")
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Cập nhật gói dịch vụ
        /// </summary>
        /// <returns>_result</returns>
        public static Boolean _update(objSettings _objSettings, ServicePackageModel _obj, UnitModel _oUnitModel,bool _isUpdate)
        {
            try
            {
                // A missing FK_ACCOUNT is filled from the invoice server config's user name, or an
                // empty string without that config. This happens before cloning, so the caller's
                // object keeps the filled value.
                if(vString._getValueToString( _obj.FK_ACCOUNT )=="")
                _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null? _objSettings._oServerConfigHoaDon.UserName:"");
                if (_obj != null)
                {
                    // Only the clone is encoded. Each non-empty column becomes base64 of
                    // C_USER_NAME + "~" + value, the inverse of the decoding in _loadData.
                    // Example: user "u1" and cap "150" are stored as base64 of "u1~150" and read
                    // back as "150".
                    _obj =(ServicePackageModel) _obj.Clone();
                    if (vString._getValueToString(_obj.C_ACTIVE_DATE) != "")
                        _obj.C_ACTIVE_DATE = Security._base64Encode(_oUnitModel.C_USER_NAME + "~" + _obj.C_ACTIVE_DATE);
                    if (vString._getValueToString(_obj.C_EXPIRED_DATE) != "")
                        _obj.C_EXPIRED_DATE = Security._base64Encode(_oUnitModel.C_USER_NAME + "~" + _obj.C_EXPIRED_DATE);
                    if (vString._getValueToString(_obj.C_SUBSCRIBER_EXPIRATION_DATE) != "")
                        _obj.C_SUBSCRIBER_EXPIRATION_DATE = Security._base64Encode(_oUnitModel.C_USER_NAME + "~" + _obj.C_SUBSCRIBER_EXPIRATION_DATE);
                    if (vString._getValueToString(_obj.C_NUMBER_INVOICE) != "")
                        _obj.C_NUMBER_INVOICE = Security._base64Encode(_oUnitModel.C_USER_NAME + "~" + _obj.C_NUMBER_INVOICE);
                    if (vString._getValueToString(_obj.C_NUMBER_INVOICE_USE) != "")
                        _obj.C_NUMBER_INVOICE_USE = Security._base64Encode(_oUnitModel.C_USER_NAME + "~" + _obj.C_NUMBER_INVOICE_USE);
                }
                Boolean _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities DbMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        //** Kiểm tra nếu id có dưới máy chưa
                        var _serviceMySql = new mysql_t_efyvn_service();
                        // Insert path: a new entity is filled from the encoded clone and added.
                        // Nothing here checks whether the key already exists.
                        if (!_isUpdate)
                        {
                            _convert2Entity(_serviceMySql, _obj);
                            DbMySql.mysql_t_efyvn_service.Add(_serviceMySql);
                        }
                        else
                        {
                            // Update path: the row is found by key and overwritten. If no row
                            // matches, nothing changes and the call still reports success.
                            _serviceMySql = DbMySql.mysql_t_efyvn_service.Where(p => p.PK_IVAN_SERVICE == _obj.PK_IVAN_SERVICE).FirstOrDefault();
                            if (_serviceMySql != null)
                                _convert2Entity(_serviceMySql, _obj);
                        }
                        // SaveChanges returns the number of rows written, never negative, so any
                        // call that does not throw returns true. An unknown connection type
                        // returns false.
                        if (DbMySql.SaveChanges() >= 0)
                            _result = true;

                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities DbSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        //** Kiểm tra nếu id có dưới máy chưa
                        var _serviceSql = new mssql_t_efyvn_service();
                        if (!_isUpdate)
                        {
                            _convert2Entity(_serviceSql, _obj);
                            DbSql.mssql_t_efyvn_service.Add(_serviceSql);
                        }
                        else
                        {
                            _serviceSql = DbSql.mssql_t_efyvn_service.Where(p => p.PK_IVAN_SERVICE == _obj.PK_IVAN_SERVICE).FirstOrDefault();
                            if (_serviceSql != null)
                                _convert2Entity(_serviceSql, _obj);
                        }
                        if (DbSql.SaveChanges() >= 0)
                            _result = true;
                        break;
                    default:
                        break;
                }
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Tăng số hóa đơn đã sử dụng của gói dịch vụ
        /// </summary>
        public static void _updateUsedNumber(objSettings _objSettings, string id)
        {
            // Chooses the table from the connection type. This first statement assigns the column
            // to itself, so the row is written, and thus locked, inside the transaction before it
            // is read.
            string _cmd = "update " + (_objSettings._oConnectionType.ConnectionType == "SqlServer" ? "mssql_t_efyvn_service" : "mysql_t_efyvn_service");
            _cmd += " set C_NUMBER_INVOICE_USE = C_NUMBER_INVOICE_USE" +
            " where PK_IVAN_SERVICE= @id";
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "SqlServer":
                    //** Kiểm tra và cập nhật kiểm tra đăng ký
                    using (SqlConnection con = new SqlConnection(_objSettings._oConnectionType.ConnectionString))
                    {
                        con.Open();

                        //khởi tạo transaction
                        SqlTransaction objTrans = con.BeginTransaction();

                        //khởi tạo command
                        SqlCommand cmd = con.CreateCommand();
                        cmd.Connection = con;
                        cmd.Transaction = objTrans;
                        // A null id is bound as an empty string, which matches no normal key.
                        cmd.Parameters.AddWithValue("@id", id ?? "");

                        try
                        {
                            cmd.CommandText = _cmd;
                            cmd.ExecuteNonQuery();
                            _cmd = "select C_NUMBER_INVOICE_USE from mssql_t_efyvn_service where PK_IVAN_SERVICE = @id";
                            cmd.CommandText = _cmd;
                            // Reads the stored, still encoded used count for the package.
                            string _strC_NUMBER_INVOICE_USE = vString._getValueToString(cmd.ExecuteScalar());
                            // A stored value "u1~41" decodes, has its second part parsed and
                            // incremented, and is re-encoded as "u1~42". Index 1 is read, so the
                            // value must have the two-part form _update writes. An empty stored
                            // value starts the counter at 1, prefixed with the invoice server
                            // config's user name.
                            if (_strC_NUMBER_INVOICE_USE != "")
                            {
                                var _lstString = Security._base64Decode(_strC_NUMBER_INVOICE_USE).Split('~').ToList();
                                if (_lstString.Count > 1)
                                {
                                    _strC_NUMBER_INVOICE_USE = _lstString[0] + "~" + (NumberUtils._attemptConvertInt(_lstString[1]) + 1);
                                    _strC_NUMBER_INVOICE_USE = Security._base64Encode(_strC_NUMBER_INVOICE_USE);
                                }
                                else
                                    Db._rollBackTran(objTrans, null);
                            }
                            else
                                _strC_NUMBER_INVOICE_USE = Security._base64Encode(_objSettings._oServerConfigHoaDon.UserName + "~" + (1));
                            _cmd = "update " + (_objSettings._oConnectionType.ConnectionType == "SqlServer" ? "mssql_t_efyvn_service" : "mysql_t_efyvn_service");
                            _cmd += " set C_NUMBER_INVOICE_USE = @value where PK_IVAN_SERVICE= @id";
                            // @value is added beside @id on the same command, so the second UPDATE
                            // addresses the same row.
                            cmd.Parameters.AddWithValue("@value", _strC_NUMBER_INVOICE_USE);
                            cmd.CommandText = _cmd;
                            cmd.ExecuteNonQuery();
                            //commit transaction
                            Db._commitTran(objTrans, null);
                        }
                        catch
                        {
                            //rollback nếu có lỗi xảy ra
                            Db._rollBackTran(objTrans, null);
                        }
                    }
                    // Errors inside the transaction are rolled back and swallowed; the method
                    // returns nothing, so callers cannot tell whether the count rose.
                    return;
                // MySQL mirror of the SQL Server branch above; the Db transaction helpers take the
                // MySQL transaction in their second argument.
                case "MySqlServer":
                    //** Kiểm tra và cập nhật kiểm tra đăng ký
                    using (MySqlConnection con = new MySqlConnection(_objSettings._oConnectionType.ConnectionString))
                    {
                        con.Open();

                        //khởi tạo transaction
                        MySqlTransaction objTrans = con.BeginTransaction();

                        //khởi tạo command
                        MySqlCommand cmd = con.CreateCommand();
                        cmd.Connection = con;
                        cmd.Transaction = objTrans;
                        cmd.Parameters.AddWithValue("@id", id ?? "");

                        try
                        {
                            cmd.CommandText = _cmd;
                            cmd.ExecuteNonQuery();
                            _cmd = "select C_NUMBER_INVOICE_USE from mysql_t_efyvn_service where PK_IVAN_SERVICE = @id";
                            cmd.CommandText = _cmd;
                            string _strC_NUMBER_INVOICE_USE = vString._getValueToString(cmd.ExecuteScalar());
                            if (_strC_NUMBER_INVOICE_USE != "")
                            {
                                var _lstString = Security._base64Decode(_strC_NUMBER_INVOICE_USE).Split('~').ToList();
                                if (_lstString.Count > 1)
                                {
                                    _strC_NUMBER_INVOICE_USE = _lstString[0] + "~" + (NumberUtils._attemptConvertInt(_lstString[1]) + 1);
                                    _strC_NUMBER_INVOICE_USE = Security._base64Encode(_strC_NUMBER_INVOICE_USE);
                                }
                                else
                                    Db._rollBackTran(null, objTrans);
                            }
                            else
                                _strC_NUMBER_INVOICE_USE = Security._base64Encode(_objSettings._oServerConfigHoaDon.UserName + "~" + (1));
                            _cmd = "update " + (_objSettings._oConnectionType.ConnectionType == "SqlServer" ? "mssql_t_efyvn_service" : "mysql_t_efyvn_service");
                            _cmd += " set C_NUMBER_INVOICE_USE = @value where PK_IVAN_SERVICE= @id";
                            cmd.Parameters.AddWithValue("@value", _strC_NUMBER_INVOICE_USE);
                            cmd.CommandText = _cmd;
                            cmd.ExecuteNonQuery();
                            //commit transaction
                            Db._commitTran(null, objTrans);
                        }
                        catch
                        {
                            //rollback nếu có lỗi xảy ra
                            Db._rollBackTran(null, objTrans);
                        }
                    }
                    return;
                // Any other connection type changes nothing.
                default:
                    break;
            }
            
        }
        //** Xoá gói dịch vụ
        public static Boolean _deletes(objSettings _objSettings,List<ServicePackageModel> _lst)
        {
            try
            {
                // Every row sharing each model's key is removed, and all removals are saved in one
                // SaveChanges at the end. An empty list still returns true, an unknown connection
                // type returns false, and database errors propagate.
                Boolean _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities DbMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        foreach (var item in _lst)
                        {
                            var _serviceMySql = DbMySql.mysql_t_efyvn_service.Where(p => p.PK_IVAN_SERVICE == item.PK_IVAN_SERVICE).ToList();
                            if (_serviceMySql.Count > 0)
                                foreach (var item2 in _serviceMySql)
                                {
                                    DbMySql.mysql_t_efyvn_service.Remove(item2);
                                }
                        }
                        DbMySql.SaveChanges();
                        _result = true;
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities DbSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        foreach (var item in _lst)
                        {
                            var _serviceSql = DbSql.mssql_t_efyvn_service.Where(p => p.PK_IVAN_SERVICE==item.PK_IVAN_SERVICE).ToList();
                            if (_serviceSql.Count > 0)
                                foreach (var item2 in _serviceSql)
                                {
                                    DbSql.mssql_t_efyvn_service.Remove(item2);
                                }
                        }
                        DbSql.SaveChanges();
                        _result = true;
                        break;
                    default:
                        break;
                }
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }


        public static Boolean _checkGiaHan(objSettings _objSettings, UnitModel obj, DateTime _dte)
        {
            //** Kiểm tra gia hạn
            var _lstServicePackageData = _loadData(_objSettings, obj, _dte);
            // Counts packages in normal use: DA_KICH_HOAT only (DUNG_TRUOC and the unlimited flag
            // are ignored), with quota left and an expiry on or after _dte. ActiveDate orders
            // them, so the earliest-activated one comes first.
            var _lstServicePackageHopLeSuDung =
                _lstServicePackageData.Where(p => ((vString._getValueToString(p.C_STATUS) == "DA_KICH_HOAT"))
                && ((p.NumberInvoiceUse < p.NumberInvoice) && (p.ExpireDate.Date >= _dte.Date))).OrderBy(p => p.ActiveDate).ToList();
            ServicePackageModel _oServicePackage = new ServicePackageModel();
            //** Có sử dụng dịch vụ như bình thường
            if (_lstServicePackageHopLeSuDung.Count > 1)
                return false;
            //** Kiểm tra gói sử dụng dịch vụ
            else if (_lstServicePackageHopLeSuDung.Count == 1)
            {
                _oServicePackage = (ServicePackageModel)_lstServicePackageHopLeSuDung.FirstOrDefault().Clone();
                // ** Giới hạn 10% hóa đơn thì gia hạn
                if (_oServicePackage.NumberInvoice - _oServicePackage.NumberInvoiceUse <= _oServicePackage.NumberInvoice * 10 / 100)
                    return true;
                else
                    return false;
            }
            else
                return true;
        }


        public static ServicePackageModel _checkKyHopDong(objSettings _objSettings, UnitModel obj, DateTime _dte)
        {
            //** Có sử dụng dịch vụ chưa ký hợp đồng
            List<ServicePackageModel> _lstServicePackageData = _loadData(_objSettings, obj, _dte);

            // One representative per service: the first row of that service in _loadData order
            // (its lowest C_ORDER), with services ordered by that row's registration date.
            var _lstFK_IVAN_SERVICE = _lstServicePackageData.GroupBy(p => p.FK_IVAN_SERVICE).Select(g => g.First()).OrderBy(p => p.C_REGISTER_DATE).ToList();
            if (_lstFK_IVAN_SERVICE != null && _lstFK_IVAN_SERVICE.Count > 0)
            {
                foreach (var itemLoaiDichVu in _lstFK_IVAN_SERVICE)
                {
                    // Returns the first service whose contract status is "1", or null when there
                    // is none. Contract status is copied per service, so any of its rows would
                    // give the same answer.
                    if (itemLoaiDichVu.C_STATUS_CONTRACT == "1")
                        return itemLoaiDichVu;
                }
                return null;
            }
            else
                return null;
        }
        //** Convert sang danh sách gói dịch vụ
        public static List<ServicePackageModel> ConvertIEnumerate(List<mysql_t_efyvn_service> source)
        {
            // One model per row, in the source order; a null source throws.
            List<ServicePackageModel> _lst = new List<ServicePackageModel>();
            foreach (var item in source)
            {
                _lst.Add(new ServicePackageModel(item));
            }
            return _lst;
        }

        //** Convert sang danh sách gói dịch vụ
        public static List<ServicePackageModel> ConvertIEnumerate(List<mssql_t_efyvn_service> source)
        {
            // SQL Server counterpart, with the same order and the same null behaviour.
            List<ServicePackageModel> _lst = new List<ServicePackageModel>();
            foreach (var item in source)
            {
                _lst.Add(new ServicePackageModel(item));
            }
            return _lst;
        }
        public static string _layGoiDichVuHoaDonMuaVao(objSettings _objSettings, UnitModel obj, DateTime _dte)
        {
            string _result = "";
            try
            {
            //** Lấy dữ liệu gói dịch vụ hiện có dưới máy
            var _lstServicePackageData = _loadData(_objSettings, obj, _dte);
                // Only HD_MUA_VAO rows are considered; none at all gives "KHONG_TON_TAI".
                var _lstServicePackageHoaDon = _lstServicePackageData.Where(p => p.C_STATUS == "HD_MUA_VAO").ToList(); ;
                if (_lstServicePackageHoaDon != null && _lstServicePackageHoaDon.Count > 0)
                {

                    // Rows with any expiry set; when none have one, the result is "CHUA_DUYET".
                    var _lstServicePackageExpireDate = _lstServicePackageHoaDon.Where(p =>p.ExpireDate.Date>DateTime.MinValue).ToList(); ;
                    if(_lstServicePackageExpireDate!=null && _lstServicePackageExpireDate.Count>0)
                    {
                        // If any of those rows expires on or after _dte the result is "DA_DUYET";
                        // if all have expired, it is "HET_HAN". Exceptions from _loadData are
                        // rethrown.
                        var _lstServicePackageNoExpireDateNow = _lstServicePackageExpireDate.Where(p => p.ExpireDate.Date >= _dte.Date).ToList(); ;
                        if (_lstServicePackageNoExpireDateNow != null && _lstServicePackageNoExpireDateNow.Count > 0)
                            _result="DA_DUYET";
                        else
                            _result = "HET_HAN";
                    }
                    else
                        _result = "CHUA_DUYET";
                }
                else
                    _result = "KHONG_TON_TAI";
                return _result;
            }
            catch
            {
                throw;
            }
        }
}
}
