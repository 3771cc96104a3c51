/*
 * Represents one goods line of an invoice and moves these lines between the model and either a
 * MySQL or a SQL Server store, chosen by the connection type string in objSettings. The model
 * extends the MySQL entity type with display and editing flags. Reads go through an Entity
 * Framework context created per call, and ConvertIEnumerate turns the entities into models through
 * one of two copy constructors; one batch read instead runs raw SQL and maps DataTable columns by
 * name. Updates and deletes use the context. _queryCreate and _queryUpdateGoodRealease build SQL
 * text by concatenation and format decimals according to the current thread culture. Each
 * context-based method creates its own context, so nothing is held between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Database.MySql;
using System.Threading;
using System.Data;
using IXVILIA.LIB.Database.SqlServer;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// The class inherits every column property of the MySQL entity row, which is why the SQL
    /// Server constructor and the insert builder can fill the same properties for either store. The
    /// properties declared directly here, such as C_CAL_UNIT_CODE, Select or IsValid, are not set
    /// by the copy constructors and are not written by _queryCreate.
    /// </summary>
    public class GoodsRelateInvoiceModel : mysql_t_ihd_goods_relate_invoice, ICloneable
    {
        public string C_CAL_UNIT_CODE { get; set; }

        public decimal PriceOld { get; set; }
        public decimal PriceNTOld { get; set; }
        public decimal TotalPaymentOld { get; set; }
        public bool Select { get; set; }

        public string C_MONEY_TYPE { get; set; }
        public string C_MONEY_FORMAT { get; set; }
        public decimal? C_EXCHANG_RATE_INVOICE { get; set; }
        public bool IsValid { get; set; }
        public bool IsDisCount { get; set; }
        public bool IsComment { get; set; }
        public bool IsPromotion { get; set; }
        /// <summary>
        /// Read-only and recomputed on every read. It returns "Hoạt động" only when C_STATUS, after
        /// conversion by vString._getValueToString, equals exactly "HOAT_DONG". Null, empty,
        /// differently cased or any other status gives "Không hoạt động".
        /// </summary>
        public string StatusDisPlay
        {
            get
            {
                return vString._getValueToString(this.C_STATUS) == "HOAT_DONG" ? "Hoạt động" : "Không hoạt động";
            }
        }
        public bool IsDuplicate { get; set; }
        public string CustomerType { get; set; }
        public bool IsKhongTinhTongTien { get; set; }
        public string C_PAY_TYPE_DISPLAY { get; set; }
        public string TransactionDate { get; set; }

        /// <summary>
        /// An object initializer needs a parameterless constructor, and the DataTable mapping in
        /// the list overload of _loadDataByInvoice uses one. Every property keeps its default value
        /// until it is assigned.
        /// </summary>
        public GoodsRelateInvoiceModel()
        {

        }

        /// <summary>
        /// Copies every column from a MySQL entity row. String columns pass through
        /// vString._getValueToString, while decimals, ints, dates and flags are assigned as they
        /// are, so nullable numbers stay null. The SQL Server constructor below repeats the same
        /// list. A column added to the entity must be added to both constructors and to
        /// _queryCreate, or it is dropped on load or on insert.
        /// </summary>
        public GoodsRelateInvoiceModel(mysql_t_ihd_goods_relate_invoice _item)
        {
            this.PK_GOODS_RELATE_INVOICE = vString._getValueToString(_item.PK_GOODS_RELATE_INVOICE);
            this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            this.FK_INVOICE = vString._getValueToString(_item.FK_INVOICE);
            this.FK_GOODS = vString._getValueToString(_item.FK_GOODS);
            this.C_GOODS_CODE = vString._getValueToString(_item.C_GOODS_CODE);
            this.C_GOODS_NAME = vString._getValueToString(_item.C_GOODS_NAME);
            this.C_GOODS_NAME_DIEUCHINH = vString._getValueToString(_item.C_GOODS_NAME_DIEUCHINH);
            this.C_CAL_UNIT = vString._getValueToString(_item.C_CAL_UNIT);
            this.C_NUMBER = _item.C_NUMBER;
            this.C_NUMBER_REAL_EXPORT = _item.C_NUMBER_REAL_EXPORT;
            this.C_NUMBER_REAL_IMPORT = _item.C_NUMBER_REAL_IMPORT;
            this.C_PRICE_NTE = _item.C_PRICE_NTE;
            this.C_PRICE = _item.C_PRICE;
            this.C_PRICE_AFTER_DISCOUNT = _item.C_PRICE_AFTER_DISCOUNT;
            this.C_MONEY = _item.C_MONEY;
            this.C_IS_DISCOUNT = _item.C_IS_DISCOUNT;
            this.C_DISCOUNT = _item.C_DISCOUNT;
            this.C_VAT = _item.C_VAT;
            this.C_TOTAL_DISCOUNT = _item.C_TOTAL_DISCOUNT;
            this.C_TOTAL_VAT = _item.C_TOTAL_VAT;
            this.C_TOTAL_PAYMENT = _item.C_TOTAL_PAYMENT;
            this.C_PROVISIONS_ON_ACCOUNTS = vString._getValueToString(_item.C_PROVISIONS_ON_ACCOUNTS);

            this.C_GROUP_GOODS = vString._getValueToString(_item.C_GROUP_GOODS);
            this.C_MONTH = vString._getValueToString(_item.C_MONTH);
            this.C_LEVY_TYPE = vString._getValueToString(_item.C_LEVY_TYPE);
            this.C_ORDER = _item.C_ORDER;
            this.C_STT = _item.C_STT;
            this.C_STATUS = vString._getValueToString(_item.C_STATUS);
            this.C_MADE_IN_CODE = vString._getValueToString(_item.C_MADE_IN_CODE);
            this.C_MADE_IN_NAME = vString._getValueToString(_item.C_MADE_IN_NAME);
            this.C_LOT = vString._getValueToString(_item.C_LOT);
            this.C_TRANSACTION_DATE = _item.C_TRANSACTION_DATE;
            this.C_EXCHANG_RATE_GOODS = _item.C_EXCHANG_RATE_GOODS;
            this.C_EXPIRY_DATE = _item.C_EXPIRY_DATE;

            this.C_IS_COMMENT = _item.C_IS_COMMENT;
            this.C_PREVIOUS_INDEX = vString._getValueToString(_item.C_PREVIOUS_INDEX);
            this.C_CURRENT_INDEX = vString._getValueToString(_item.C_CURRENT_INDEX);
            this.C_FACTOR = _item.C_FACTOR;
            this.C_METER_NAME = vString._getValueToString(_item.C_METER_NAME);
            this.C_IS_COMMENT_IMPORT_EXCEL = _item.C_IS_COMMENT_IMPORT_EXCEL;

            this.C_PO_NO = vString._getValueToString(_item.C_PO_NO);
            this.C_ITEMS_NUMBER = vString._getValueToString(_item.C_ITEMS_NUMBER);
            this.C_ENVIRONMENT_PROTECTION = _item.C_ENVIRONMENT_PROTECTION;
        }

        /// <summary>
        /// Same mapping as the MySQL constructor, but it reads the SQL Server entity type, so
        /// models loaded from either store carry the same fields. Keep the two assignment lists in
        /// step when columns change.
        /// </summary>
        public GoodsRelateInvoiceModel(IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_goods_relate_invoice _item)
        {
            this.PK_GOODS_RELATE_INVOICE = vString._getValueToString(_item.PK_GOODS_RELATE_INVOICE);
            this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            this.FK_INVOICE = vString._getValueToString(_item.FK_INVOICE);
            this.FK_GOODS = vString._getValueToString(_item.FK_GOODS);
            this.C_GOODS_CODE = vString._getValueToString(_item.C_GOODS_CODE);
            this.C_GOODS_NAME = vString._getValueToString(_item.C_GOODS_NAME);
            this.C_GOODS_NAME_DIEUCHINH = vString._getValueToString(_item.C_GOODS_NAME_DIEUCHINH);
            this.C_CAL_UNIT = vString._getValueToString(_item.C_CAL_UNIT);
            this.C_NUMBER = _item.C_NUMBER;
            this.C_NUMBER_REAL_EXPORT = _item.C_NUMBER_REAL_EXPORT;
            this.C_NUMBER_REAL_IMPORT = _item.C_NUMBER_REAL_IMPORT;
            this.C_PRICE_NTE = _item.C_PRICE_NTE;
            this.C_PRICE = _item.C_PRICE;
            this.C_PRICE_AFTER_DISCOUNT = _item.C_PRICE_AFTER_DISCOUNT;
            this.C_MONEY = _item.C_MONEY;
            this.C_IS_DISCOUNT = _item.C_IS_DISCOUNT;
            this.C_DISCOUNT = _item.C_DISCOUNT;
            this.C_VAT = _item.C_VAT;
            this.C_TOTAL_DISCOUNT = _item.C_TOTAL_DISCOUNT;
            this.C_TOTAL_VAT = _item.C_TOTAL_VAT;
            this.C_TOTAL_PAYMENT = _item.C_TOTAL_PAYMENT;
            this.C_PROVISIONS_ON_ACCOUNTS = vString._getValueToString(_item.C_PROVISIONS_ON_ACCOUNTS);

            this.C_GROUP_GOODS = vString._getValueToString(_item.C_GROUP_GOODS);
            this.C_MONTH = vString._getValueToString(_item.C_MONTH);
            this.C_LEVY_TYPE = vString._getValueToString(_item.C_LEVY_TYPE);
            this.C_ORDER = _item.C_ORDER;
            this.C_STT = _item.C_STT;
            this.C_STATUS = vString._getValueToString(_item.C_STATUS);
            this.C_MADE_IN_CODE = vString._getValueToString(_item.C_MADE_IN_CODE);
            this.C_MADE_IN_NAME = vString._getValueToString(_item.C_MADE_IN_NAME);
            this.C_LOT = vString._getValueToString(_item.C_LOT);
            this.C_TRANSACTION_DATE = _item.C_TRANSACTION_DATE;
            this.C_EXCHANG_RATE_GOODS = _item.C_EXCHANG_RATE_GOODS;
            this.C_EXPIRY_DATE = _item.C_EXPIRY_DATE;

            this.C_IS_COMMENT = _item.C_IS_COMMENT;
            this.C_PREVIOUS_INDEX = vString._getValueToString(_item.C_PREVIOUS_INDEX);
            this.C_CURRENT_INDEX = vString._getValueToString(_item.C_CURRENT_INDEX);
            this.C_FACTOR = _item.C_FACTOR;
            this.C_METER_NAME = vString._getValueToString(_item.C_METER_NAME);
            this.C_IS_COMMENT_IMPORT_EXCEL = _item.C_IS_COMMENT_IMPORT_EXCEL;

            this.C_PO_NO = vString._getValueToString(_item.C_PO_NO);
            this.C_ITEMS_NUMBER = vString._getValueToString(_item.C_ITEMS_NUMBER);
            this.C_ENVIRONMENT_PROTECTION = _item.C_ENVIRONMENT_PROTECTION;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. String and value properties are independent
        /// afterwards because strings cannot be changed in place, but any reference-typed field
        /// would be shared between the original and the copy.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Returns a new list of shallow clones, one per item, in the same order. A null input
        /// gives an empty list rather than null, and a null element would throw a
        /// NullReferenceException at item.Clone().
        /// </summary>
        public static List<GoodsRelateInvoiceModel> _cloneList(List<GoodsRelateInvoiceModel> lst)
        {
            List<GoodsRelateInvoiceModel> lstClone = new List<GoodsRelateInvoiceModel>();
            if (lst != null)
            {
                foreach (var item in lst)
                {
                    lstClone.Add((GoodsRelateInvoiceModel)item.Clone());
                }
            }
            return lstClone;
        }

        /// <summary>
        /// Loads every row of the goods-line table with no filter and no ordering, then converts
        /// the rows through ConvertIEnumerate. The connection type must be exactly "MySqlServer" or
        /// "SqlServer"; any other value skips both cases and returns an empty list without touching
        /// a database. The catch rethrows with throw;, which keeps the original stack trace, so
        /// failures reach the caller unchanged.
        /// </summary>
        public static List<GoodsRelateInvoiceModel> _loadData(objSettings _objSettings)
        {
            try
            {
                var lst = new List<GoodsRelateInvoiceModel>();
                // The switch compares strings exactly and is case-sensitive, so a value such as
                // "sqlserver" matches neither case.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        // Each call builds a fresh context from the connection settings. The
                        // loaded entities are wrapped in new model objects, so callers receive
                        // models and not the entities the context loaded.
                        var entity = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // ToList runs the query at this point, so the whole table is materialized
                        // in memory before conversion.
                        var lstDb = entity.mysql_t_ihd_goods_relate_invoice.ToList();
                        lst = ConvertIEnumerate(lstDb);
                        break;
                    case "SqlServer":
                        var entity1 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstDb1 = entity1.mssql_t_ihd_goods_relate_invoice.ToList();
                        lst = ConvertIEnumerate(lstDb1);
                        break;
                }
                return lst;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the lines of one invoice, matched where FK_INVOICE equals the model's PK_INVOICE
        /// and sorted by C_ORDER ascending. As in _loadData, an unknown connection type yields an
        /// empty list.
        /// </summary>
        public static List<GoodsRelateInvoiceModel> _loadDataByInvoice(objSettings oSettings, InvoiceModel _objInvoiceModel)
        {
            try
            {
                var lst = new List<GoodsRelateInvoiceModel>();
                switch (oSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var entity = new mysql_ihoadonEntities(oSettings._oConnectionType);
                        // The Where and OrderBy are translated into the database query, and ToList
                        // executes it before the entities are converted to models.
                        var lstDb = entity.mysql_t_ihd_goods_relate_invoice.Where(p => p.FK_INVOICE == _objInvoiceModel.PK_INVOICE).OrderBy(p => p.C_ORDER).ToList();
                        lst = ConvertIEnumerate(lstDb);
                        break;
                    case "SqlServer":
                        var entity1 = new mssql_ihoadonEntities(oSettings._oConnectionType);
                        var lstDb1 = entity1.mssql_t_ihd_goods_relate_invoice.Where(p => p.FK_INVOICE == _objInvoiceModel.PK_INVOICE).OrderBy(p => p.C_ORDER).ToList();
                        lst = ConvertIEnumerate(lstDb1);
                        break;
                }
                return lst;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Same query as the overload that takes an InvoiceModel, but the invoice id is given
        /// directly as a string. Rows come back sorted by C_ORDER.
        /// </summary>
        public static List<GoodsRelateInvoiceModel> _loadDataByInvoice(objSettings _objSettings, string _invoiceId)
        {
            try
            {
                var lst = new List<GoodsRelateInvoiceModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var entity = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstDb = entity.mysql_t_ihd_goods_relate_invoice.Where(p => p.FK_INVOICE == _invoiceId).OrderBy(p => p.C_ORDER).ToList();
                        lst = ConvertIEnumerate(lstDb);
                        break;
                    case "SqlServer":
                        var entity1 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstDb1 = entity1.mssql_t_ihd_goods_relate_invoice.Where(p => p.FK_INVOICE == _invoiceId).OrderBy(p => p.C_ORDER).ToList();
                        lst = ConvertIEnumerate(lstDb1);
                        break;
                }
                return lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Filters on FK_INVOICE like _loadDataByInvoice but does not sort, so rows come back in
        /// whatever order the database returns them.
        /// </summary>
        public static List<GoodsRelateInvoiceModel> _loadData(objSettings _objSettings, string PK_INVOICE)
        {
            try
            {
                // When the id converts to an empty string (null or ""), it is replaced by a
                // freshly generated GUID string. The query then still filters on a non-empty
                // value, so an empty id does not select lines whose FK_INVOICE is itself empty.
                PK_INVOICE = vString._getValueToString(PK_INVOICE).Length > 0 ? PK_INVOICE : Guid.NewGuid().ToString();
                var lst = new List<GoodsRelateInvoiceModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var entity = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstDb = entity.mysql_t_ihd_goods_relate_invoice.Where(p => p.FK_INVOICE == PK_INVOICE).ToList();
                        lst = ConvertIEnumerate(lstDb);
                        break;
                    case "SqlServer":
                        var entity1 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstDb1 = entity1.mssql_t_ihd_goods_relate_invoice.Where(p => p.FK_INVOICE == PK_INVOICE).ToList();
                        lst = ConvertIEnumerate(lstDb1);
                        break;
                }
                return lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads the lines of many invoices in one raw SQL query instead of one EF query per
        /// invoice. A null or empty list returns an empty list before any SQL is built. Only the
        /// columns named in the projection below are filled. FK_ACCOUNT, C_PRICE_NTE,
        /// C_PRICE_AFTER_DISCOUNT and the other properties keep their defaults, so these models are
        /// not complete rows.
        /// </summary>
        public static List<GoodsRelateInvoiceModel> _loadDataByInvoice(objSettings _objSettings, List<InvoiceModel> _lstInvoice)
        {
            try
            {
                var lst = new List<GoodsRelateInvoiceModel>();
                if (_lstInvoice == null || _lstInvoice.Count == 0)
                    return lst;
                // dt starts as an empty DataTable with no rows. If the connection type matches
                // neither case, dt is never replaced, and the projection below yields an empty
                // list.
                DataTable dt = new DataTable();
                // Each invoice id goes through vString._getValueToStringSpecial and is wrapped in
                // single quotes. For example, ids A and B give 'A','B', and with a MySQL
                // connection the final command is SELECT * FROM mysql_t_ihd_goods_relate_invoice
                // Where FK_INVOICE in ('A','B'). A repeated invoice only repeats an entry in the
                // IN list and does not return its rows twice.
                string strInvoiceID = "'" + string.Join("','", _lstInvoice.Select(p => vString._getValueToStringSpecial(_objSettings, p.PK_INVOICE)).ToArray()) + "'";
                string sqlCommand = "SELECT * FROM";
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        // The leading space in each fragment keeps FROM and the table name apart,
                        // and the trailing Where is completed by the IN clause appended next.
                        sqlCommand += " mysql_t_ihd_goods_relate_invoice Where";
                        break;
                    case "SqlServer":
                        sqlCommand += " mssql_t_ihd_goods_relate_invoice Where";
                        break;
                }
                // The IN clause is appended even when no table name was added, so the text would
                // be malformed for an unknown connection type. The second switch then skips the
                // query for that case.
                sqlCommand += " FK_INVOICE in (" + strInvoiceID + ")";
                // Both cases call the same Db._querySqlStringDataSet; the switch only decides
                // whether a query runs at all.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        dt = Db._querySqlStringDataSet(_objSettings, sqlCommand);
                        break;
                    case "SqlServer":
                        dt = Db._querySqlStringDataSet(_objSettings, sqlCommand);
                        break;
                }
                // A null DataTable returned by the query helper leaves lst as the empty list
                // created above.
                if (dt != null)
                {
                    // row.Field<T> throws if a named column is missing. It throws
                    // InvalidCastException when the stored column type does not match T, for
                    // example a C_ORDER column read as long against int?. DBNull becomes null for
                    // the nullable types and for strings.
                    lst = dt.AsEnumerable()
                    .Select(row => new GoodsRelateInvoiceModel
                    {
                        PK_GOODS_RELATE_INVOICE = row.Field<string>("PK_GOODS_RELATE_INVOICE"),
                        FK_INVOICE = row.Field<string>("FK_INVOICE"),
                        FK_GOODS = row.Field<string>("FK_GOODS"),
                        C_GOODS_CODE = row.Field<string>("C_GOODS_CODE"),
                        C_GOODS_NAME = row.Field<string>("C_GOODS_NAME"),
                        C_CAL_UNIT = row.Field<string>("C_CAL_UNIT"),
                        C_NUMBER = row.Field<decimal?>("C_NUMBER"),
                        C_NUMBER_REAL_EXPORT = row.Field<decimal?>("C_NUMBER_REAL_EXPORT"),
                        C_NUMBER_REAL_IMPORT = row.Field<decimal?>("C_NUMBER_REAL_IMPORT"),
                        C_PRICE = row.Field<decimal?>("C_PRICE"),
                        C_MONEY = row.Field<decimal?>("C_MONEY"),                       
                        C_DISCOUNT = row.Field<decimal?>("C_DISCOUNT"),
                        C_VAT = row.Field<decimal?>("C_VAT"),
                        C_TOTAL_DISCOUNT = row.Field<decimal?>("C_TOTAL_DISCOUNT"),
                        C_TOTAL_VAT = row.Field<decimal?>("C_TOTAL_VAT"),
                        C_TOTAL_PAYMENT = row.Field<decimal?>("C_TOTAL_PAYMENT"),
                        C_ORDER = row.Field<int?>("C_ORDER"),
                        C_STT = row.Field<int?>("C_STT"),

                    }).ToList();
                }
                return lst;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #region Create,Update,Delete
        /// <summary>
        /// Inserts or updates one line through the EF context. When _isUpdate is true, the existing
        /// row is looked up by PK_GOODS_RELATE_INVOICE and the model's properties are copied onto
        /// that tracked entity, so SaveChanges writes them. If no row matches, nothing changes and
        /// the method still returns true. When _isUpdate is false, a new entity filled from the
        /// model is added. An unknown connection type returns false, and exceptions are rethrown.
        /// </summary>
        public static bool _update(objSettings _objSettings, GoodsRelateInvoiceModel _obj, bool _isUpdate)
        {
            try
            {
                // An empty FK_ACCOUNT is filled with the user name from _oServerConfigHoaDon, or
                // with an empty string when that config is null. This writes to the caller's
                // object, so the filled account remains visible after the call.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "")
                    _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                bool result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var entity = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_ihd_goods_relate_invoice _oMySql = new mysql_t_ihd_goods_relate_invoice();
                        if (_isUpdate)
                        {
                            // Only the first matching row is taken, so if several rows shared the
                            // key, only one of them would be updated.
                            var obj = entity.mysql_t_ihd_goods_relate_invoice.Where(p => p.PK_GOODS_RELATE_INVOICE == _obj.PK_GOODS_RELATE_INVOICE).FirstOrDefault();
                            if (obj != null)
                                CloneObject._copyPropertiesTo<GoodsRelateInvoiceModel, mysql_t_ihd_goods_relate_invoice>(_obj, obj);
                        }
                        else
                        {
                            // The value returned by the copy helper is the entity that gets added.
                            // Its key and every other column come from the model as given, and no
                            // key is generated here.
                            _oMySql = CloneObject._copyPropertiesTo<GoodsRelateInvoiceModel, mysql_t_ihd_goods_relate_invoice>(_obj, new mysql_t_ihd_goods_relate_invoice());
                            entity.mysql_t_ihd_goods_relate_invoice.Add(_oMySql);
                        }
                        // SaveChanges returns the number of written entries, which is never
                        // negative, so result is true whenever the save completes. A failure
                        // surfaces as an exception rather than as false.
                        if (entity.SaveChanges() >= 0)
                            result = true;
                        break;
                    case "SqlServer":
                        var entity1 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        mssql_t_ihd_goods_relate_invoice _oSql = new mssql_t_ihd_goods_relate_invoice();
                        // In the SQL Server branch, the model is copied into a new entity before
                        // _isUpdate is checked. That entity is added to the context only on
                        // insert; on update, the copy goes to the tracked row instead.
                        _oSql = CloneObject._copyPropertiesTo<GoodsRelateInvoiceModel, mssql_t_ihd_goods_relate_invoice>(_obj, new mssql_t_ihd_goods_relate_invoice());
                        if (_isUpdate)
                        {
                            var obj = entity1.mssql_t_ihd_goods_relate_invoice.Where(p => p.PK_GOODS_RELATE_INVOICE == _obj.PK_GOODS_RELATE_INVOICE).FirstOrDefault();
                            if (obj != null)
                                CloneObject._copyPropertiesTo<GoodsRelateInvoiceModel, mssql_t_ihd_goods_relate_invoice>(_obj, obj);
                        }
                        else
                            entity1.mssql_t_ihd_goods_relate_invoice.Add(_oSql);
                        if (entity1.SaveChanges() >= 0)
                            result = true;
                        break;
                }
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds one parenthesized VALUES tuple of 14 values for a multi-row insert. In order they
        /// are: key, invoice, account, goods code, goods name, VAT, quantity, price, total payment,
        /// status, STT, order, month and the Excel-import comment flag. The tuple ends with a comma
        /// so several tuples can be concatenated, and whoever joins them must drop the last comma.
        /// When _isEdit is true, nothing is appended and an empty string is returned. Nothing is
        /// executed here.
        /// </summary>
        public static string _queryUpdateGoodRealease(objSettings _objSettings, GoodsRelateInvoiceModel _obj, bool _isEdit)
        {
            string result = "";
            // ClearCachedData refreshes cached culture-related information. ci then holds the
            // thread's current culture, whose Name chooses the number formatter below.
            Thread.CurrentThread.CurrentCulture.ClearCachedData();
            var ci = Thread.CurrentThread.CurrentCulture;
            if (!_isEdit)
            {
                result += "('" + vString._getValueToStringSpecial(_objSettings, _obj.PK_GOODS_RELATE_INVOICE) + "','" + vString._getValueToStringSpecial(_objSettings, _obj.FK_INVOICE)
                    + "','" + vString._getValueToStringSpecial(_objSettings, _obj.FK_ACCOUNT)
                    + "',N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_GOODS_CODE) + "',N'"
                    + vString._getValueToStringSpecial(_objSettings, _obj.C_GOODS_NAME) + "',N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_VAT) + "',";


                // Each nullable decimal becomes either a number literal or the word null, followed
                // by a comma. Under a vi-VN culture the value goes through
                // _convertDecimalToStringN, otherwise through _convertDecimalDisplayInvoice, both
                // with 5 as the last argument. Commas are stripped from the formatted text because
                // a comma inside the tuple would split one number into two SQL values.
                if (_obj.C_NUMBER != null)
                {
                    string obj = "";
                    if (ci.Name == "vi-VN")
                        obj = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER), 5).Replace(",", "");
                    else
                        obj = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER), 5).Replace(",", "");
                    result += obj + ",";
                }
                else
                    result += "null,";

                if (_obj.C_PRICE != null)
                {
                    string obj = "";
                    if (ci.Name == "vi-VN")
                        obj = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE), 5).Replace(",", "");
                    else
                        obj = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE), 5).Replace(",", "");
                    result += obj + ",";
                }
                else
                    result += "null,";

                if (_obj.C_TOTAL_PAYMENT != null)
                {
                    string obj = "";
                    if (ci.Name == "vi-VN")
                        obj = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 5).Replace(",", "");
                    else
                        obj = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 5).Replace(",", "");
                    result += obj + ",";
                    // The N' that opens the status literal is appended in both the null and
                    // non-null branches, so the status string always follows directly after the
                    // separator.
                    result += "N'";
                }
                else
                    result += "null,N'";
                // C_STT and C_ORDER are written without quotes, C_MONTH and the Excel flag as
                // plain quoted strings. The closing parenthesis and comma end the tuple.
                result += vString._getValueToStringSpecial(_objSettings, _obj.C_STATUS) + "'" + ","
                    + vString._getValueToStringSpecial(_objSettings, _obj.C_STT) + ","
                    + vString._getValueToStringSpecial(_objSettings, _obj.C_ORDER) + ",'"
                    + vString._getValueToStringSpecial(_objSettings, _obj.C_MONTH) + "','"
                    + vString._getValueToStringSpecial(_objSettings, _obj.C_IS_COMMENT_IMPORT_EXCEL) + "'),";


            }
            return result;
        }
        /// <summary>
        /// Builds a single-row INSERT of 43 columns for the table that matches the connection type.
        /// It executes the INSERT through Db._execSqlString only when _isCommit is true, and
        /// returns the SQL text either way so callers can collect it. Any exception, including one
        /// raised during execution, is swallowed and an empty string is returned, so callers must
        /// treat "" as failure.
        /// </summary>
        public static string _queryCreate(objSettings _objSettings, GoodsRelateInvoiceModel _obj, bool _isCommit)
        {
            try
            {
                string sDBname = "";
                Thread.CurrentThread.CurrentCulture.ClearCachedData();
                var ci = Thread.CurrentThread.CurrentCulture;

                // Any connection type other than exactly "SqlServer" picks the MySQL table name.
                // The load and delete methods differ here: for an unknown type they do nothing.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    sDBname = "mssql_t_ihd_goods_relate_invoice";
                else
                    sDBname = "mysql_t_ihd_goods_relate_invoice";

                // The column list and the values appended below are matched by position only. A
                // column added, removed or moved here must be mirrored at the same place among the
                // values, or values land in the wrong columns.
                string query = "INSERT INTO " + sDBname + " (";
                query += "PK_GOODS_RELATE_INVOICE ,FK_INVOICE ,FK_GOODS ,C_GOODS_CODE ,C_GOODS_NAME ,C_GOODS_NAME_DIEUCHINH, ";
                query += "C_CAL_UNIT ,C_NUMBER ,C_NUMBER_REAL_EXPORT ,C_NUMBER_REAL_IMPORT ,";
                query += "C_PRICE ,C_PRICE_AFTER_DISCOUNT ,C_MONEY ,C_DISCOUNT ,C_VAT ,C_TOTAL_DISCOUNT ,";
                query += "C_TOTAL_VAT ,C_TOTAL_PAYMENT ,C_PROVISIONS_ON_ACCOUNTS ,C_ORDER ,";
                query += "C_STATUS ,C_LEVY_TYPE ,C_MONTH ,C_GROUP_GOODS ,C_STT ,";
                query += "FK_ACCOUNT ,C_IS_DISCOUNT, C_PO_NO, C_ITEMS_NUMBER, C_PRICE_NTE ,";
                query += "C_MADE_IN_NAME ,C_LOT, C_EXPIRY_DATE, C_IS_COMMENT, C_PREVIOUS_INDEX, ";
                query += "C_CURRENT_INDEX ,C_FACTOR, C_METER_NAME, C_IS_COMMENT_IMPORT_EXCEL, C_MADE_IN_CODE, C_EXCHANG_RATE_GOODS, C_TRANSACTION_DATE, C_ENVIRONMENT_PROTECTION ) VALUES (";
                // An empty primary key is replaced by a new GUID, so the inserted row always has a
                // key. The generated key is not stored on _obj and appears only in the returned
                // SQL.
                query += "N'" + (vString._getValueToStringSpecial(_objSettings, _obj.PK_GOODS_RELATE_INVOICE) == "" ? Guid.NewGuid().ToString() : vString._getValueToStringSpecial(_objSettings, _obj.PK_GOODS_RELATE_INVOICE)) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_INVOICE) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_GOODS) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_GOODS_CODE) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_GOODS_NAME) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_GOODS_NAME_DIEUCHINH) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CAL_UNIT) + "'";
                // Uses the same culture-based decimal formatting as _queryUpdateGoodRealease, but
                // with 10 as the last argument. Commas are removed because an unquoted number
                // containing a comma would be read as two values. A null property gives the SQL
                // literal null.
                if (_obj.C_NUMBER != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                if (_obj.C_NUMBER_REAL_EXPORT != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER_REAL_EXPORT), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER_REAL_EXPORT), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                if (_obj.C_NUMBER_REAL_IMPORT != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER_REAL_IMPORT), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER_REAL_IMPORT), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                if (_obj.C_PRICE != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                if (_obj.C_PRICE_AFTER_DISCOUNT != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE_AFTER_DISCOUNT), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE_AFTER_DISCOUNT), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                if (_obj.C_MONEY != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_MONEY), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_MONEY), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                if (_obj.C_DISCOUNT != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_DISCOUNT), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_DISCOUNT), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                if (_obj.C_VAT != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_VAT), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_VAT), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                if (_obj.C_TOTAL_DISCOUNT != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_DISCOUNT), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_DISCOUNT), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                if (_obj.C_TOTAL_VAT != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                if (_obj.C_TOTAL_PAYMENT != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                // Text columns are wrapped as N'...' literals after passing through
                // vString._getValueToStringSpecial, and an empty value becomes N'' rather than
                // null.
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PROVISIONS_ON_ACCOUNTS) + "'";
                // C_ORDER and C_STT are ints and are appended in their default string form without
                // quotes, or as null.
                if (_obj.C_ORDER != null)
                    query += "," + _obj.C_ORDER;
                else
                    query += ",null";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_STATUS) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_LEVY_TYPE) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_MONTH) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_GROUP_GOODS) + "'";
                if (_obj.C_STT != null)
                    query += "," + _obj.C_STT;
                else
                    query += ",null";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_ACCOUNT) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_IS_DISCOUNT) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PO_NO) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ITEMS_NUMBER) + "'";
                if (_obj.C_PRICE_NTE != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE_NTE), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE_NTE), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_MADE_IN_NAME) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_LOT) + "'";
                // C_EXPIRY_DATE passes through _getValueToStringSpecial inside quotes, unlike
                // C_TRANSACTION_DATE, which is formatted with an explicit pattern below.
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_EXPIRY_DATE) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_IS_COMMENT) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PREVIOUS_INDEX) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CURRENT_INDEX) + "'";
                if (_obj.C_FACTOR != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_FACTOR), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_FACTOR), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_METER_NAME) + "'";
                // The Excel-import flag is first converted by NumberUtils._attemptConvertBool. For
                // SQL Server the resulting text is quoted; for MySQL it is written bare.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    query += ",'" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_COMMENT_IMPORT_EXCEL)) + "'";
                else
                    query += "," + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_COMMENT_IMPORT_EXCEL));
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_MADE_IN_CODE) + "'";
                if (_obj.C_EXCHANG_RATE_GOODS != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_EXCHANG_RATE_GOODS), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_EXCHANG_RATE_GOODS), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                // The transaction date is written with the custom pattern yyyy-MM-dd HH:mm:ss.fff,
                // keeping milliseconds. A null date becomes the SQL null literal.
                if (_obj.C_TRANSACTION_DATE != null)
                    query += ",N'" + _obj.C_TRANSACTION_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else
                    query += ",null";
                if (_obj.C_ENVIRONMENT_PROTECTION != null)
                {
                    string item = "";
                    if (ci.Name == "vi-VN")
                        item = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_ENVIRONMENT_PROTECTION), 10).Replace(",", "");
                    else
                        item = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_ENVIRONMENT_PROTECTION), 10).Replace(",", "");
                    query += "," + item;
                }
                else
                    query += ",null";
                // Closes the VALUES list. The statement runs only when _isCommit is true.
                query += ")";
                if (_isCommit)
                    Db._execSqlString(_objSettings, query);
                return query;
            }
            catch
            {
                // Any failure in building or executing ends here with an empty string, and the
                // exception itself is discarded.
                return "";
            }
        }

        /// <summary>
        /// Deletes one line, found by PK_GOODS_RELATE_INVOICE, through the EF context; only the key
        /// of _obj is used. A missing row is not an error: SaveChanges runs with nothing to do and
        /// true is returned. An unknown connection type returns false.
        /// </summary>
        public static bool _delete(objSettings _objSettings, GoodsRelateInvoiceModel _obj)
        {
            try
            {
                bool result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var entity = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var obj = entity.mysql_t_ihd_goods_relate_invoice.Where(p => p.PK_GOODS_RELATE_INVOICE == _obj.PK_GOODS_RELATE_INVOICE).FirstOrDefault();
                        if (obj != null)
                            entity.mysql_t_ihd_goods_relate_invoice.Remove(obj);
                        entity.SaveChanges();
                        result = true;
                        break;
                    case "SqlServer":
                        var entity1 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var obj1 = entity1.mssql_t_ihd_goods_relate_invoice.Where(p => p.PK_GOODS_RELATE_INVOICE == _obj.PK_GOODS_RELATE_INVOICE).FirstOrDefault();
                        if (obj1 != null)
                            entity1.mssql_t_ihd_goods_relate_invoice.Remove(obj1);
                        entity1.SaveChanges();
                        result = true;
                        break;
                }
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes each line by calling _delete once per item, so each deletion opens its own
        /// context and is saved on its own. If one throws, earlier deletions stay saved and later
        /// ones are not attempted. A null list throws a NullReferenceException in the foreach, and
        /// an empty list returns true. The result of each _delete is ignored, so true comes back
        /// even when the connection type matched neither case.
        /// </summary>
        public static bool _delete(objSettings _objSettings, List<GoodsRelateInvoiceModel> _lst)
        {
            try
            {
                bool result = false;
                foreach (var _obj in _lst)
                {
                    _delete(_objSettings, _obj);
                }
                result = true;
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes every line whose FK_INVOICE equals the invoice's PK_INVOICE. All matching rows
        /// are loaded, marked for removal and deleted by a single SaveChanges call, so they are
        /// saved together or the exception is rethrown. The method returns true even when no rows
        /// matched, and false for an unknown connection type.
        /// </summary>
        public static bool _deleteByInvoice(objSettings _objSettings, InvoiceModel _obj)
        {
            try
            {
                bool result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var entity = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstObj = entity.mysql_t_ihd_goods_relate_invoice.Where(p => p.FK_INVOICE == _obj.PK_INVOICE).ToList();
                        if (lstObj.Count > 0)
                        {
                            foreach (var obj in lstObj)
                            {
                                entity.mysql_t_ihd_goods_relate_invoice.Remove(obj);
                            }
                        }
                        // SaveChanges runs even when no rows were marked. In that case it writes
                        // nothing and the method still reports true.
                        entity.SaveChanges();
                        result = true;
                        break;
                    case "SqlServer":
                        var entity1 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstObj1 = entity1.mssql_t_ihd_goods_relate_invoice.Where(p => p.FK_INVOICE == _obj.PK_INVOICE).ToList();
                        if (lstObj1.Count > 0)
                        {
                            foreach (var obj in lstObj1)
                            {
                                entity1.mssql_t_ihd_goods_relate_invoice.Remove(obj);
                            }
                        }
                        entity1.SaveChanges();
                        result = true;
                        break;
                }
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region suport
        /// <summary>
        /// Wraps each MySQL entity in a new model through the copy constructor, keeping the source
        /// order. A null source throws in the foreach.
        /// </summary>
        public static List<GoodsRelateInvoiceModel> ConvertIEnumerate(List<mysql_t_ihd_goods_relate_invoice> source)
        {
            List<GoodsRelateInvoiceModel> lst = new List<GoodsRelateInvoiceModel>();
            foreach (var item in source)
            {
                lst.Add(new GoodsRelateInvoiceModel(item));
            }
            return lst;
        }
        /// <summary>
        /// Same conversion for SQL Server entities. The compiler picks this overload by the list's
        /// element type, so the load methods call ConvertIEnumerate the same way in both branches.
        /// </summary>
        public static List<GoodsRelateInvoiceModel> ConvertIEnumerate(List<mssql_t_ihd_goods_relate_invoice> source)
        {
            List<GoodsRelateInvoiceModel> lst = new List<GoodsRelateInvoiceModel>();
            foreach (var item in source)
            {
                lst.Add(new GoodsRelateInvoiceModel(item));
            }
            return lst;
        }
        #endregion

    }
}
