/*
 * Reads, writes and deletes the goods lines of an invoice, stored as rows of a
 * goods-relate-invoice table that exists once per database engine. Every database method first
 * switches on the connection type string "MySqlServer" or "SqlServer" and then works through the
 * matching Entity Framework context, which is created and disposed inside that one call. Rows from
 * either engine are turned into this model by the two entity constructors, through
 * ConvertIEnumerate. Two methods build SQL text by hand: one builds a full INSERT statement, the
 * other builds a single values tuple. Numbers in that text are formatted according to the current
 * thread culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Database.MySql;
using System.Data;

namespace IXVILIA.LIB.Model {
    /// <summary>
    /// Extends the MySQL entity type, so the model carries all of its columns. Rows read from SQL
    /// Server are mapped into this same shape. Clone and _cloneList rely on ICloneable.
    /// </summary>
    public class GoodsRelateInvoiceBuyModel : mysql_t_ihd_goods_relate_invoice_buy, ICloneable {
        /*
         * Thuộc tính bổ sung 
         */

        /// <summary>
        /// Đơn vị tính
        /// </summary>
        public string C_CAL_UNIT_CODE { get; set; }

        /// <summary>
        /// Nhóm hàng hóa
        /// </summary>
        public string C_GROUP_GOODS_NAME { get; set; }

        /// <summary>
        /// Neither constructor nor any loader in this class sets PriceOld, PriceNTOld or
        /// TotalPaymentOld. They stay 0 until a caller assigns them.
        /// </summary>
        public decimal PriceOld { get; set; }

        public decimal PriceNTOld { get; set; }

        public decimal TotalPaymentOld { get; set; }

        /// <summary>
        /// Trạng thái Select Row Grid
        /// </summary>
        public bool Select { get; set; }

        /// <summary>
        /// Loại tiền
        /// </summary>
        public string C_MONEY_TYPE { get; set; }

        /// <summary>
        /// Thể thức hiển thị tiền
        /// </summary>
        public string C_MONEY_FORMAT { get; set; }

        /// <summary>
        /// Hệ số quy đổi thanh toán
        /// </summary>
        public decimal? C_EXCHANG_RATE_INVOICE { get; set; }

        #region PHỤ PHÍ

        /// <summary>
        /// IsValid, IsDisCount and IsComment are not filled from any database column here and
        /// default to false on every load path.
        /// </summary>
        public bool IsValid { get; set; }

        public bool IsDisCount { get; set; }

        public bool IsComment { get; set; }

        #endregion

        /// <summary>
        /// Read-only display text worked out from C_STATUS on each get. Only the exact value
        /// "HOAT_DONG" gives the first label. Any other value, including whatever
        /// vString._getValueToString returns for null, gives the second label.
        /// </summary>
        public string StatusDisPlay {
            get {
                return (vString._getValueToString(this.C_STATUS) == "HOAT_DONG") ? "Hoạt động" : "Không hoạt động";
            }
        }

        /// <summary>
        /// Lấy duy nhất 1 sp
        /// </summary>
        public bool IsDuplicate { get; set; }

        /// <summary>
        /// CustomerType, IsKhongTinhTongTien, C_PAY_TYPE_DISPLAY and TransactionDate are not mapped
        /// by the constructors or the loaders. They keep their defaults (null or false) unless a
        /// caller sets them.
        /// </summary>
        public string CustomerType { get; set; }

        public bool IsKhongTinhTongTien { get; set; }

        public string C_PAY_TYPE_DISPLAY { get; set; }

        public string TransactionDate { get; set; }

        /*
         * Hàm tạo
         */

        /// <summary>
        /// Khởi tạo
        /// </summary>
        public GoodsRelateInvoiceBuyModel() {
            // Hàm tạo mặc định
        }

        /// <summary>
        /// Khởi tạo
        /// </summary>
        public GoodsRelateInvoiceBuyModel(mysql_t_ihd_goods_relate_invoice_buy _item) {
            // Columns routed through vString._getValueToString are normalised on the way in.
            // Numeric, flag and date columns are assigned as they are, so their nulls survive. The
            // extra model-only properties declared above are not touched and keep their defaults.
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

            // Assigned last and apart from the others, but it is copied straight across like the
            // other numeric columns.
            this.C_ENVIRONMENT_PROTECTION = _item.C_ENVIRONMENT_PROTECTION;
        }

        /// <summary>
        /// Khởi tạo
        /// </summary>
        public GoodsRelateInvoiceBuyModel(mssql_t_ihd_goods_relate_invoice_buy _item) {
            // Mirrors the MySQL constructor line for line, so the two engines produce identical
            // models. A column added to one constructor has to be added to the other as well, or
            // rows from that engine will load without it.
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
        /// MemberwiseClone makes a shallow copy. Value-type and nullable fields are duplicated,
        /// while reference-type fields point to the same objects as the source. Casting the result
        /// back to GoodsRelateInvoiceBuyModel is left to the caller, as _cloneList does.
        /// </summary>
        public object Clone() {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Clone list
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<GoodsRelateInvoiceBuyModel> _cloneList(List<GoodsRelateInvoiceBuyModel> lst) {
            // Always returns a new list, never null. A null input gives an empty list, and each
            // element is cloned in its original order.
            List<GoodsRelateInvoiceBuyModel> lstClone = new List<GoodsRelateInvoiceBuyModel>();
            if (lst != null) {
                foreach (GoodsRelateInvoiceBuyModel obj in lst) {
                    lstClone.Add((GoodsRelateInvoiceBuyModel)obj.Clone());
                }
            }

            return lstClone;
        }

        /*
         * Đưa dữ liệu lên grid
         */
        public static List<GoodsRelateInvoiceBuyModel> _loadData(objSettings _objSettings) {
            // catch (Exception) { throw; } rethrows the same exception with its stack trace, so
            // callers see database errors unchanged.
            try {
                List<GoodsRelateInvoiceBuyModel> lst = new List<GoodsRelateInvoiceBuyModel>();

                // Any ConnectionType other than the two cases falls through both branches and
                // returns the empty list created above, without touching a database.
                switch (_objSettings._oConnectionType.ConnectionType) {
                    case "MySqlServer":
                        // ToList runs inside the using block, so every row is materialised before
                        // the context is disposed. Without it, later enumeration would hit a
                        // disposed context.
                        using (mysql_ihoadonEntities db_mysql = new mysql_ihoadonEntities(_objSettings._oConnectionType)) {
                        // Loads the whole table with no filter or ordering. The result grows with
                        // every invoice stored.
                        List<mysql_t_ihd_goods_relate_invoice_buy> lst_mysql = db_mysql.mysql_t_ihd_goods_relate_invoice_buy.ToList();
                        lst = ConvertIEnumerate(lst_mysql);
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities db_mssql = new mssql_ihoadonEntities(_objSettings._oConnectionType)) {
                        List<mssql_t_ihd_goods_relate_invoice_buy> lst_mssql = db_mssql.mssql_t_ihd_goods_relate_invoice_buy.ToList();
                        // Same flow as the MySQL branch, but for SQL Server. The overload of
                        // ConvertIEnumerate is chosen by the list's element type.
                        lst = ConvertIEnumerate(lst_mssql);
                        }
                        break;
                }

                return lst;
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Đưa dữ liệu lên list theo Invoice
        /// </summary>
        /// <param name="_objInvoiceModel"></param>
        /// <returns></returns>
        public static List<GoodsRelateInvoiceBuyModel> _loadDataByInvoice(objSettings oSettings, InvoiceBuyModel _objInvoiceModel) {
            // Selects the goods lines whose FK_INVOICE equals the invoice model's PK_INVOICE,
            // sorted by C_ORDER. The list comes back in line order, ready for display.
            try {
                List<GoodsRelateInvoiceBuyModel> lst = new List<GoodsRelateInvoiceBuyModel>();
                switch (oSettings._oConnectionType.ConnectionType) {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities db_mysql = new mysql_ihoadonEntities(oSettings._oConnectionType)) {
                        // Entity Framework translates the Where and OrderBy clauses into the SQL
                        // it sends. The filter and sort therefore run in the database, and only
                        // matching rows are transferred.
                        List<mysql_t_ihd_goods_relate_invoice_buy> lst_mysql = db_mysql.mysql_t_ihd_goods_relate_invoice_buy
                        .Where(p => p.FK_INVOICE == _objInvoiceModel.PK_INVOICE).OrderBy(p => p.C_ORDER).ToList();
                        lst = ConvertIEnumerate(lst_mysql);
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities db_mssql = new mssql_ihoadonEntities(oSettings._oConnectionType)) {
                        List<mssql_t_ihd_goods_relate_invoice_buy> lst_mssql = db_mssql.mssql_t_ihd_goods_relate_invoice_buy
                        .Where(p => p.FK_INVOICE == _objInvoiceModel.PK_INVOICE).OrderBy(p => p.C_ORDER).ToList();
                        lst = ConvertIEnumerate(lst_mssql);
                        }
                        break;
                }

                return lst;
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Đưa dữ liệu lên list theo Invoice
        /// </summary>
        /// <param name="_invoiceId"></param>
        /// <returns></returns>
        public static List<GoodsRelateInvoiceBuyModel> _loadDataByInvoice(objSettings _objSettings, string _invoiceId) {
            // Same query as the overload above but keyed on a plain invoice id string. A null
            // _invoiceId is compared as-is in the Where clause.
            try {
                List<GoodsRelateInvoiceBuyModel> lst = new List<GoodsRelateInvoiceBuyModel>();
                switch (_objSettings._oConnectionType.ConnectionType) {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities db_mysql = new mysql_ihoadonEntities(_objSettings._oConnectionType)) {
                        List<mysql_t_ihd_goods_relate_invoice_buy> lst_mysql = db_mysql.mysql_t_ihd_goods_relate_invoice_buy
                        .Where(p => p.FK_INVOICE == _invoiceId).OrderBy(p => p.C_ORDER).ToList();
                        lst = ConvertIEnumerate(lst_mysql);
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities db_mssql = new mssql_ihoadonEntities(_objSettings._oConnectionType)) {
                        List<mssql_t_ihd_goods_relate_invoice_buy> lst_mssql = db_mssql.mssql_t_ihd_goods_relate_invoice_buy
                        .Where(p => p.FK_INVOICE == _invoiceId).OrderBy(p => p.C_ORDER).ToList();
                        lst = ConvertIEnumerate(lst_mssql);
                        }
                        break;
                }

                return lst;
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Đưa dữ liệu lên grid theo PK_INVOICE
        /// </summary>
        /// <param name="PK_INVOICE"></param>
        /// <returns></returns>
        public static List<GoodsRelateInvoiceBuyModel> _loadData(objSettings _objSettings, string PK_INVOICE) {
            try {
                // An empty id is swapped for a freshly generated GUID before querying. The filter
                // then compares against a value no stored invoice id is expected to equal, instead
                // of against an empty string. Unlike _loadDataByInvoice, the result is not ordered
                // by C_ORDER.
                PK_INVOICE = (vString._getValueToString(PK_INVOICE).Length > 0) ? PK_INVOICE : Guid.NewGuid().ToString();
                List<GoodsRelateInvoiceBuyModel> lst = new List<GoodsRelateInvoiceBuyModel>();

                switch (_objSettings._oConnectionType.ConnectionType) {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities db_mysql = new mysql_ihoadonEntities(_objSettings._oConnectionType)) {
                        List<mysql_t_ihd_goods_relate_invoice_buy> lst_mysql = db_mysql.mysql_t_ihd_goods_relate_invoice_buy
                        .Where(p => p.FK_INVOICE == PK_INVOICE).ToList();
                        lst = ConvertIEnumerate(lst_mysql);
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities db_mssql = new mssql_ihoadonEntities(_objSettings._oConnectionType)) {
                        List<mssql_t_ihd_goods_relate_invoice_buy> lst_mssql = db_mssql.mssql_t_ihd_goods_relate_invoice_buy
                        .Where(p => p.FK_INVOICE == PK_INVOICE).ToList();
                        lst = ConvertIEnumerate(lst_mssql);
                        }
                        break;
                }

                return lst;
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Load dữ liệu theo mảng invoice_id
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="_lstInvoice"></param>
        /// <returns></returns>
        public static List<GoodsRelateInvoiceBuyModel> _loadDataByInvoice(objSettings _objSettings, List<InvoiceModel> _lstInvoice) {
            // Fetches the goods lines for many invoices in one statement, built by hand with an IN
            // list, instead of using the entity context.
            try {
                List<GoodsRelateInvoiceBuyModel> lst = new List<GoodsRelateInvoiceBuyModel>();
                // Returns early on null or empty input. Otherwise the IN list below would be built
                // from zero ids.
                if (_lstInvoice == null || _lstInvoice.Count == 0) {
                    return lst;
                }

                // Starts as an empty table. If neither connection case matches, this empty table
                // is what gets mapped, so the result is an empty list.
                DataTable table = new DataTable();

                /*
                 * Lấy danh sách invoice_id
                 */
                string strInvoiceId = "'" + String.Join("','", _lstInvoice.Select(p => vString._getValueToStringSpecial(_objSettings, p.PK_INVOICE)).ToArray()) + "'";

                // The table name is chosen per engine and appended to "SELECT * FROM". For MySQL
                // with ids A and B, the finished text reads SELECT * FROM
                // mysql_t_ihd_goods_relate_invoice_buy Where FK_INVOICE in ('A','B').
                string strQuery = "SELECT * FROM";

                switch (_objSettings._oConnectionType.ConnectionType) {
                    case "MySqlServer":
                        strQuery += " mysql_t_ihd_goods_relate_invoice_buy Where";
                        break;
                    case "SqlServer":
                        strQuery += " mssql_t_ihd_goods_relate_invoice_buy Where";
                        break;
                }

                strQuery += " FK_INVOICE in (" + strInvoiceId + ")";

                // Both branches make the same call with the same arguments. The switch only
                // decides whether the call is made at all.
                switch (_objSettings._oConnectionType.ConnectionType) {
                    case "MySqlServer":
                        table = Db._querySqlStringDataSet(_objSettings, strQuery);
                        break;
                    case "SqlServer":
                        table = Db._querySqlStringDataSet(_objSettings, strQuery);
                        break;
                }

                // Only a table that is not null is mapped. A null result leaves lst as the empty
                // list.
                if (table != null) {
                    lst = (from row in table.AsEnumerable()
                           select new GoodsRelateInvoiceBuyModel() {
                               // Only these columns are filled, and the other properties keep
                               // their defaults. DataRow.Field<T> casts rather than converts. A
                               // column that is missing throws, and a column whose type differs
                               // from T, for example a non-decimal C_NUMBER, throws
                               // InvalidCastException. A DBNull value becomes null for string and
                               // nullable types.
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
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Cập nhật thông tin
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="_obj"></param>
        /// <param name="_isUpdate"></param>
        /// <returns></returns>
        public static bool _update(objSettings _objSettings, GoodsRelateInvoiceBuyModel _obj, bool _isUpdate) {
            // Inserts a new row when _isUpdate is false. When it is true, it overwrites the stored
            // row that has the same PK_GOODS_RELATE_INVOICE. The result is true only when an
            // entity was actually added or found.
            try {
                // A missing FK_ACCOUNT is filled from the server config's UserName. If that config
                // is null, it is filled with an empty string. This changes the caller's object as
                // well as the saved row.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "")
                    _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");

                bool isSuccess = false;
                switch (_objSettings._oConnectionType.ConnectionType) {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities db_mysql = new mysql_ihoadonEntities(_objSettings._oConnectionType)) {
                        // The insert path copies the model onto a fresh MySQL entity and adds it
                        // to the context. The update path replaces mysqlObj with the tracked row
                        // loaded by primary key.
                        mysql_t_ihd_goods_relate_invoice_buy mysqlObj = new mysql_t_ihd_goods_relate_invoice_buy();

                        // Kiem tra thêm mới và update
                        if (!_isUpdate) {
                            // Insert
                            mysqlObj = CloneObject._copyPropertiesTo<GoodsRelateInvoiceBuyModel, mysql_t_ihd_goods_relate_invoice_buy>(_obj, new mysql_t_ihd_goods_relate_invoice_buy());
                            // Add only marks the entity for insertion. Nothing reaches the
                            // database until SaveChanges below.
                            db_mysql.mysql_t_ihd_goods_relate_invoice_buy.Add(mysqlObj);
                        }
                        else {
                            // Update
                            mysqlObj = db_mysql.mysql_t_ihd_goods_relate_invoice_buy
                            .Where(p => p.PK_GOODS_RELATE_INVOICE == _obj.PK_GOODS_RELATE_INVOICE).FirstOrDefault();

                            // Sync data
                            if (mysqlObj != null)
                                CloneObject._copyPropertiesTo<GoodsRelateInvoiceBuyModel, mysql_t_ihd_goods_relate_invoice_buy>(_obj, mysqlObj);
                        }

                        // SaveChanges returns the number of entries written, which is never
                        // negative. Success therefore depends on mysqlObj not being null. An
                        // update whose key matches no row saves nothing and returns false.
                        if (db_mysql.SaveChanges() >= 0 && mysqlObj != null)
                            isSuccess = true;
                        }

                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities db_mssql = new mssql_ihoadonEntities(_objSettings._oConnectionType)) {
                        // Unlike the MySQL branch, the copy onto a new entity happens before the
                        // branch is chosen. On the update path that copy is discarded when
                        // mssqlObj is reassigned to the looked-up row.
                        mssql_t_ihd_goods_relate_invoice_buy mssqlObj = CloneObject._copyPropertiesTo<GoodsRelateInvoiceBuyModel, mssql_t_ihd_goods_relate_invoice_buy>(_obj, new mssql_t_ihd_goods_relate_invoice_buy());
                        // Kiem tra thêm mới và update
                        if (!_isUpdate) {
                            // Insert
                            db_mssql.mssql_t_ihd_goods_relate_invoice_buy.Add(mssqlObj);
                        }
                        else {
                            // Update
                            mssqlObj = db_mssql.mssql_t_ihd_goods_relate_invoice_buy
                            .Where(p => p.PK_GOODS_RELATE_INVOICE == _obj.PK_GOODS_RELATE_INVOICE).FirstOrDefault();

                            // Sync data
                            if (mssqlObj != null)
                                CloneObject._copyPropertiesTo<GoodsRelateInvoiceBuyModel, mssql_t_ihd_goods_relate_invoice_buy>(_obj, mssqlObj);
                        }

                        // Same rule as the MySQL branch: false when the update key was not found.
                        // An unknown connection type never sets isSuccess, so it also returns
                        // false.
                        if (db_mssql.SaveChanges() >= 0 && mssqlObj != null)
                            isSuccess = true;
                        }
                        break;
                }

                return isSuccess;
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Builds one parenthesised values tuple for a goods line, but only when _isEdit is false.
        /// When _isEdit is true the result is an empty string. The tuple ends with a comma, so
        /// several calls can be concatenated into one multi-row VALUES list, and the final comma
        /// must be removed before that text forms a complete statement.
        /// </summary>
        public static string _queryUpdateGoodRealease(objSettings _objSettings, GoodsRelateInvoiceBuyModel _obj, bool _isEdit) {
            string query = "";
            // ClearCachedData refreshes the culture information before CurrentCulture is read. The
            // culture name decides which number formatter is used below.
            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;

            if (!_isEdit) {
                // The order here fixes the column order that the matching INSERT column list must
                // use. That order is PK, invoice, account, code, name and VAT, then quantity,
                // price and total payment, then status, STT, order, month and the Excel-import
                // flag. C_VAT is written as an N'' string here, not as a bare number.
                query += "('" + vString._getValueToStringSpecial(_objSettings, _obj.PK_GOODS_RELATE_INVOICE) + "','" +
                          vString._getValueToStringSpecial(_objSettings, _obj.FK_INVOICE) + "','" +
                          vString._getValueToStringSpecial(_objSettings, _obj.FK_ACCOUNT) + "',N'" +
                          vString._getValueToStringSpecial(_objSettings, _obj.C_GOODS_CODE) + "',N'" +
                          vString._getValueToStringSpecial(_objSettings, _obj.C_GOODS_NAME) + "',N'" +
                          vString._getValueToStringSpecial(_objSettings, _obj.C_VAT) + "',";

                // A null quantity is written as the SQL keyword null. A value is written unquoted,
                // formatted with 5 as the precision argument. Under "vi-VN" it goes through
                // _convertDecimalToStringN, otherwise through _convertDecimalDisplayInvoice, and
                // either way every comma is then removed.
                if (_obj.C_NUMBER.HasValue) {
                    string quantity = "";
                    if (culture.Name == "vi-VN") quantity = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER), 5).Replace(",", "");
                    else quantity = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER), 5).Replace(",", "");

                    query += quantity + ",";
                }
                else query += "null,";

                // Same null-or-formatted rule as the quantity, applied to C_PRICE with the same
                // precision argument of 5.
                if (_obj.C_PRICE.HasValue) {
                    string price = "";
                    if (culture.Name == "vi-VN") price = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE), 5).Replace(",", "");
                    else price = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE), 5).Replace(",", "");

                    query += price + ",";
                }
                else query += "null,";

                // C_TOTAL_PAYMENT follows the same rule. The text after it opens the N' quote that
                // C_STATUS, appended next, closes.
                if (_obj.C_TOTAL_PAYMENT.HasValue) {
                    string into_money = "";
                    if (culture.Name == "vi-VN") into_money = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 5).Replace(",", "");
                    else into_money = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 5).Replace(",", "");

                    query += into_money + ",N'";
                }
                else query += "null,N'";

                // C_STT and C_ORDER are left unquoted while C_MONTH and the Excel flag are quoted.
                // The tuple closes with "),", which leaves the trailing comma described above.
                query += vString._getValueToStringSpecial(_objSettings, _obj.C_STATUS) + "'," + vString._getValueToStringSpecial(_objSettings, _obj.C_STT) + "," + vString._getValueToStringSpecial(_objSettings, _obj.C_ORDER) + ",'" + vString._getValueToStringSpecial(_objSettings, _obj.C_MONTH) + "','" + vString._getValueToStringSpecial(_objSettings, _obj.C_IS_COMMENT_IMPORT_EXCEL) + "'),";
            }

            return query;
        }

        /// <summary>
        /// Tạo chuỗi insert hàng hóa liên quan hóa đơn
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="_obj"></param>
        /// <returns></returns>
        public static string _queryCreate(objSettings _objSettings, GoodsRelateInvoiceBuyModel _obj, bool _isCommit) {
            // Builds a complete INSERT statement for one goods line and returns its text. It
            // optionally runs the statement as well. Unlike the other methods here, any exception
            // is swallowed and an empty string is returned.
            try {
                string table_name = "";
                System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
                System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;

                // Any connection type other than "SqlServer" targets the MySQL table name, so an
                // unknown type still produces a MySQL statement.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    table_name = "mssql_t_ihd_goods_relate_invoice_buy";
                else table_name = "mysql_t_ihd_goods_relate_invoice_buy";

                string strQuery = "INSERT INTO " + table_name + " (";

                // The column names are listed in a fixed order, and each value appended below must
                // follow exactly that order. Adding or moving a column means changing both the
                // list and the value sequence in step.
                strQuery += "PK_GOODS_RELATE_INVOICE ,FK_INVOICE ,FK_GOODS ,C_GOODS_CODE ,C_GOODS_NAME ,C_GOODS_NAME_DIEUCHINH, ";
                strQuery += "C_CAL_UNIT ,C_NUMBER ,C_NUMBER_REAL_EXPORT ,C_NUMBER_REAL_IMPORT ,";
                strQuery += "C_PRICE ,C_PRICE_AFTER_DISCOUNT ,C_MONEY ,C_DISCOUNT ,C_VAT ,C_TOTAL_DISCOUNT ,";
                strQuery += "C_TOTAL_VAT ,C_TOTAL_PAYMENT ,C_PROVISIONS_ON_ACCOUNTS ,C_ORDER ,";
                strQuery += "C_STATUS ,C_LEVY_TYPE ,C_MONTH ,C_GROUP_GOODS ,C_STT ,";
                strQuery += "FK_ACCOUNT ,C_IS_DISCOUNT, C_PO_NO, C_ITEMS_NUMBER, C_PRICE_NTE ,";
                strQuery += "C_MADE_IN_NAME ,C_LOT, C_EXPIRY_DATE, C_IS_COMMENT, C_PREVIOUS_INDEX, ";
                // An empty primary key, as returned by vString._getValueToStringSpecial, is
                // replaced by a new GUID. Inserting a model without an id therefore still gets a
                // unique key, but that key is not written back to _obj.
                strQuery += "C_CURRENT_INDEX ,C_FACTOR, C_METER_NAME, C_IS_COMMENT_IMPORT_EXCEL, C_MADE_IN_CODE, C_EXCHANG_RATE_GOODS, C_TRANSACTION_DATE, C_ENVIRONMENT_PROTECTION ) VALUES (" +
                "N'" + (vString._getValueToStringSpecial(_objSettings, _obj.PK_GOODS_RELATE_INVOICE) == "" ? Guid.NewGuid().ToString() : vString._getValueToStringSpecial(_objSettings, _obj.PK_GOODS_RELATE_INVOICE)) + "'" +
                ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_INVOICE) + "'" +
                ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_GOODS) + "'" +
                ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_GOODS_CODE) + "'" +
                ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_GOODS_NAME) + "'" +
                ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_GOODS_NAME_DIEUCHINH) + "'" +
                ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CAL_UNIT) + "'";

                // Each nullable decimal from here on follows the same rule as in
                // _queryUpdateGoodRealease, but with a precision argument of 10 instead of 5. A
                // null value becomes null, and a set value becomes an unquoted number with every
                // comma removed.
                if (_obj.C_NUMBER.HasValue) {
                    string quantity = "";
                    if (culture.Name == "vi-VN") quantity = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER), 10).Replace(",", "");
                    else quantity = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER), 10).Replace(",", "");

                    strQuery += "," + quantity;
                }
                else strQuery += ",null";

                if (_obj.C_NUMBER_REAL_EXPORT.HasValue) {
                    string quantity_real_export = "";
                    if (culture.Name == "vi-VN") quantity_real_export = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER_REAL_EXPORT), 10).Replace(",", "");
                    else quantity_real_export = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER_REAL_EXPORT), 10).Replace(",", "");

                    strQuery += "," + quantity_real_export;
                }
                else strQuery += ",null";

                if (_obj.C_NUMBER_REAL_IMPORT.HasValue) {
                    string quantity_real_import = "";
                    if (culture.Name == "vi-VN") quantity_real_import = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER_REAL_IMPORT), 10).Replace(",", "");
                    else quantity_real_import = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_NUMBER_REAL_IMPORT), 10).Replace(",", "");

                    strQuery += "," + quantity_real_import;
                }
                else strQuery += ",null";

                if (_obj.C_PRICE.HasValue) {
                    string price = "";
                    if (culture.Name == "vi-VN") price = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE), 10).Replace(",", "");
                    else price = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE), 10).Replace(",", "");

                    strQuery += "," + price;
                }
                else strQuery += ",null";

                if (_obj.C_PRICE_AFTER_DISCOUNT.HasValue) {
                    string pricedisc = "";
                    if (culture.Name == "vi-VN") pricedisc = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE_AFTER_DISCOUNT), 10).Replace(",", "");
                    else pricedisc = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE_AFTER_DISCOUNT), 10).Replace(",", "");

                    strQuery += "," + pricedisc;
                }
                else strQuery += ",null";

                if (_obj.C_MONEY.HasValue) {
                    string money = "";
                    if (culture.Name == "vi-VN") money = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_MONEY), 10).Replace(",", "");
                    else money = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_MONEY), 10).Replace(",", "");

                    strQuery += "," + money;
                }
                else strQuery += ",null";

                if (_obj.C_DISCOUNT.HasValue) {
                    string discount = "";
                    if (culture.Name == "vi-VN") discount = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_DISCOUNT), 10).Replace(",", "");
                    else discount = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_DISCOUNT), 10).Replace(",", "");

                    strQuery += "," + discount;
                }
                else strQuery += ",null";

                if (_obj.C_VAT.HasValue) {
                    string vat = "";
                    if (culture.Name == "vi-VN") vat = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_VAT), 10).Replace(",", "");
                    else vat = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_VAT), 10).Replace(",", "");

                    strQuery += "," + vat;
                }
                else strQuery += ",null";

                if (_obj.C_TOTAL_DISCOUNT.HasValue) {
                    string total_discount = "";
                    if (culture.Name == "vi-VN") total_discount = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_DISCOUNT), 10).Replace(",", "");
                    else total_discount = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_DISCOUNT), 10).Replace(",", "");

                    strQuery += "," + total_discount;
                }
                else strQuery += ",null";

                if (_obj.C_TOTAL_VAT.HasValue) {
                    string total_vat = "";
                    if (culture.Name == "vi-VN") total_vat = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT), 10).Replace(",", "");
                    else total_vat = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT), 10).Replace(",", "");

                    strQuery += "," + total_vat;
                }
                else strQuery += ",null";

                if (_obj.C_TOTAL_PAYMENT.HasValue) {
                    string total_payment = "";
                    if (culture.Name == "vi-VN") total_payment = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 10).Replace(",", "");
                    else total_payment = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 10).Replace(",", "");

                    strQuery += "," + total_payment;
                }
                else strQuery += ",null";

                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PROVISIONS_ON_ACCOUNTS) + "'";

                // C_ORDER and C_STT are ints, appended through their default string conversion. A
                // missing value becomes null.
                if (_obj.C_ORDER.HasValue) strQuery += "," + _obj.C_ORDER;
                else strQuery += ",null";

                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_STATUS) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_LEVY_TYPE) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_MONTH) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_GROUP_GOODS) + "'";

                if (_obj.C_STT.HasValue) strQuery += "," + _obj.C_STT;
                else strQuery += ",null";

                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_ACCOUNT) + "'";
                // C_IS_DISCOUNT is written as quoted text, not as a bare flag value.
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_IS_DISCOUNT) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PO_NO) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ITEMS_NUMBER) + "'";

                if (_obj.C_PRICE_NTE.HasValue) {
                    string priceNTE = "";
                    if (culture.Name == "vi-VN") priceNTE = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE_NTE), 10).Replace(",", "");
                    else priceNTE = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_PRICE_NTE), 10).Replace(",", "");

                    strQuery += "," + priceNTE;
                }
                else strQuery += ",null";

                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_MADE_IN_NAME) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_LOT) + "'";
                // C_EXPIRY_DATE goes through vString._getValueToStringSpecial and is quoted as
                // text. C_TRANSACTION_DATE further down is formatted explicitly instead.
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_EXPIRY_DATE) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_IS_COMMENT) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PREVIOUS_INDEX) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CURRENT_INDEX) + "'";

                if (_obj.C_FACTOR.HasValue) {
                    string hscv = "";
                    if (culture.Name == "vi-VN") hscv = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_FACTOR), 10).Replace(",", "");
                    else hscv = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_FACTOR), 10).Replace(",", "");

                    strQuery += "," + hscv;
                }
                else strQuery += ",null";

                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_METER_NAME) + "'";


                // The Excel-import flag passes through NumberUtils._attemptConvertBool first. It
                // is quoted for SQL Server and left bare for MySQL, so each engine receives the
                // form its column accepts.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    strQuery += ",'" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_COMMENT_IMPORT_EXCEL)) + "'";
                else strQuery += "," + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_COMMENT_IMPORT_EXCEL));

                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_MADE_IN_CODE) + "'";
                if (_obj.C_EXCHANG_RATE_GOODS.HasValue) {
                    string exchange_rate = "";
                    if (culture.Name == "vi-VN") exchange_rate = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_EXCHANG_RATE_GOODS), 10).Replace(",", "");
                    else exchange_rate = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_EXCHANG_RATE_GOODS), 10).Replace(",", "");

                    strQuery += "," + exchange_rate;
                }
                else strQuery += ",null";

                // When set, the transaction date is written as a quoted string in the pattern
                // yyyy-MM-dd HH:mm:ss.fff, with millisecond precision.
                if (_obj.C_TRANSACTION_DATE != null)
                    strQuery += ",N'" + _obj.C_TRANSACTION_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else strQuery += ",null";

                // C_ENVIRONMENT_PROTECTION is the last value and must stay last to match the final
                // column in the list above.
                if (_obj.C_ENVIRONMENT_PROTECTION.HasValue) {
                    string hscv = "";
                    if (culture.Name == "vi-VN") hscv = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_ENVIRONMENT_PROTECTION), 10).Replace(",", "");
                    else hscv = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_ENVIRONMENT_PROTECTION), 10).Replace(",", "");

                    strQuery += "," + hscv;
                }
                else strQuery += ",null";

                strQuery += ")";

                // When _isCommit is false the text is only returned, so the caller can batch or
                // run it later. When it is true, the text is also passed to Db._execSqlString
                // before being returned.
                if (_isCommit)
                    Db._execSqlString(_objSettings, strQuery);

                // On any failure, including one raised by Db._execSqlString, the catch below
                // returns "". Callers have to treat an empty string as an error, not an exception.
                return strQuery;
            }
            catch { return ""; }
        }

        /// <summary>
        /// Xóa hàng hóa liên quan hóa đơn
        /// </summary>
        public static bool _delete(objSettings _objSettings, GoodsRelateInvoiceBuyModel _obj) {
            // Removes the row whose PK_GOODS_RELATE_INVOICE equals the model's key. When no row
            // matches, nothing is removed, but SaveChanges still runs and true is returned. So
            // true means no exception occurred, not that a row was deleted.
            try {
                bool isSuccess = false;
                switch (_objSettings._oConnectionType.ConnectionType) {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities db_mysql = new mysql_ihoadonEntities(_objSettings._oConnectionType)) {
                        mysql_t_ihd_goods_relate_invoice_buy mysqlObj = db_mysql.mysql_t_ihd_goods_relate_invoice_buy
                        .Where(p => p.PK_GOODS_RELATE_INVOICE == _obj.PK_GOODS_RELATE_INVOICE).FirstOrDefault();

                        // Kiểm tra lỗi 
                        if (mysqlObj != null)
                            db_mysql.mysql_t_ihd_goods_relate_invoice_buy.Remove(mysqlObj);

                        // Remove only marks the entity. This SaveChanges issues the actual delete,
                        // and its count is not checked.
                        db_mysql.SaveChanges();
                        isSuccess = true;
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities db_mssql = new mssql_ihoadonEntities(_objSettings._oConnectionType)) {
                        mssql_t_ihd_goods_relate_invoice_buy mssqlObj = db_mssql.mssql_t_ihd_goods_relate_invoice_buy
                        .Where(p => p.PK_GOODS_RELATE_INVOICE == _obj.PK_GOODS_RELATE_INVOICE).FirstOrDefault();

                        // Kiểm tra lỗi 
                        if (mssqlObj != null)
                            db_mssql.mssql_t_ihd_goods_relate_invoice_buy.Remove(mssqlObj);
                        db_mssql.SaveChanges();
                        isSuccess = true;
                        }
                        break;
                }

                return isSuccess;
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Xóa hàng hóa liên quan hóa đơn
        /// </summary>
        public static bool _delete(objSettings _objSettings, List<GoodsRelateInvoiceBuyModel> _lst) {
            // Deletes the models one at a time. Each call opens its own context and saves on its
            // own, so a failure partway through leaves the earlier deletions committed while the
            // exception propagates. A null list throws on the foreach.
            try {
                bool isSuccess = false;
                foreach (GoodsRelateInvoiceBuyModel _obj in _lst) {
                    // The boolean from each single delete is ignored. The method returns true
                    // whenever the loop finishes without throwing.
                    _delete(_objSettings, _obj);
                }
                isSuccess = true;

                return isSuccess;
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Hang hoa lien quan hoa don
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="_obj"></param>
        /// <returns></returns>
        public static bool _deleteByInvoice(objSettings _objSettings, InvoiceModel _obj) {
            // Removes every goods line whose FK_INVOICE equals the invoice's PK_INVOICE and
            // commits them with one SaveChanges, so all matching rows go in a single save.
            try {
                bool isSuccess = false;

                switch (_objSettings._oConnectionType.ConnectionType) {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities db_mysql = new mysql_ihoadonEntities(_objSettings._oConnectionType)) {
                        List<mysql_t_ihd_goods_relate_invoice_buy> mysqlObj = db_mysql.mysql_t_ihd_goods_relate_invoice_buy
                        .Where(p => p.FK_INVOICE == _obj.PK_INVOICE).ToList();

                        // Kiem tra can xoa
                        if (mysqlObj.Count > 0) {
                            foreach (mysql_t_ihd_goods_relate_invoice_buy _item in mysqlObj) {
                                // Rows are removed from the already materialised list, not from a
                                // live query, so removing them inside the loop does not disturb
                                // the enumeration.
                                db_mysql.mysql_t_ihd_goods_relate_invoice_buy.Remove(_item);
                            }
                        }
                        db_mysql.SaveChanges();
                        isSuccess = true;
                        }

                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities db_mssql = new mssql_ihoadonEntities(_objSettings._oConnectionType)) {
                        List<mssql_t_ihd_goods_relate_invoice_buy> mssqlObj = db_mssql.mssql_t_ihd_goods_relate_invoice_buy
                        .Where(p => p.FK_INVOICE == _obj.PK_INVOICE).ToList();

                        // Kiem tra can xoa
                        if (mssqlObj.Count > 0) {
                            foreach (mssql_t_ihd_goods_relate_invoice_buy _item in mssqlObj) {
                                db_mssql.mssql_t_ihd_goods_relate_invoice_buy.Remove(_item);
                            }
                        }

                        // Same single-save deletion as the MySQL branch. An unknown connection
                        // type returns false without deleting anything.
                        db_mssql.SaveChanges();
                        isSuccess = true;
                        }
                        break;
                }
                return isSuccess;
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Convert to List<GoodsRelateInvoiceBuyModel>
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static List<GoodsRelateInvoiceBuyModel> ConvertIEnumerate(List<mysql_t_ihd_goods_relate_invoice_buy> source) {
            // Wraps each MySQL entity with the matching constructor, keeping the source order. A
            // null source list throws on the foreach.
            List<GoodsRelateInvoiceBuyModel> lst = new List<GoodsRelateInvoiceBuyModel>();

            foreach (mysql_t_ihd_goods_relate_invoice_buy _item in source) {
                lst.Add(new GoodsRelateInvoiceBuyModel(_item));
            }

            return lst;
        }

        /// <summary>
        /// Convert to List<GoodsRelateInvoiceBuyModel>
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static List<GoodsRelateInvoiceBuyModel> ConvertIEnumerate(List<mssql_t_ihd_goods_relate_invoice_buy> source) {
            // Same mapping for SQL Server entities, using the constructor overload for that entity
            // type.
            List<GoodsRelateInvoiceBuyModel> lst = new List<GoodsRelateInvoiceBuyModel>();

            foreach (mssql_t_ihd_goods_relate_invoice_buy _item in source) {
                lst.Add(new GoodsRelateInvoiceBuyModel(_item));
            }
            return lst;
        }
    }
}
