/*
 * Loads, saves and deletes rows of the t_ihd_syn_invoice table on either MySQL or SQL Server, as
 * chosen by the ConnectionType string in objSettings. The methods that go through the entity
 * contexts handle only "MySqlServer" and "SqlServer"; for any other value they touch nothing and
 * return an empty list or false. The methods that build SQL text treat every value other than
 * "SqlServer" as MySQL. Entity rows become models through the copy constructors and
 * ConvertIEnumerate, while SQL query results are mapped from DataTable columns by name. Every call
 * opens its own context or query, and nothing is shared between calls.
 */
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Inherits every column property of the MySQL entity, so one model type serves both back-ends,
    /// and CloneObject can copy it onto either entity type by property name.
    /// </summary>
    public class InvoiceSynModel : mysql_t_ihd_syn_invoice, ICloneable
    {
        public bool Select { get; set; }
        public String C_INVOICE_NUMBER { get; set; }


        public InvoiceSynModel()
        {
        }

        /// <summary>
        /// Copies eleven columns from a MySQL entity row. The key, account, invoice, content, user,
        /// status and process-status values are passed through vString._getValueToString. The
        /// message and both dates are copied as they are. The sync count goes through
        /// NumberUtils._attemptConvertInt.
        /// </summary>
        public InvoiceSynModel(mysql_t_ihd_syn_invoice _item)
        {
            PK_SYNCHRONOUS = vString._getValueToString(_item.PK_SYNCHRONOUS);
            C_MESSAGE = _item.C_MESSAGE;
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_INVOICE = vString._getValueToString(_item.FK_INVOICE);
            C_CONTENT_INVOICE = vString._getValueToString(_item.C_CONTENT_INVOICE);
            C_USER_NAME = vString._getValueToString(_item.C_USER_NAME);
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_DATE_LAST = _item.C_DATE_LAST;
            C_TIME_SYNCHRONOUS = NumberUtils._attemptConvertInt(_item.C_TIME_SYNCHRONOUS);
            C_PROCESS_INVOICE_STATUS = vString._getValueToString(_item.C_PROCESS_INVOICE_STATUS);
            C_CREATE_DATE = _item.C_CREATE_DATE;
        }

        /// <summary>
        /// Same field-by-field copy as the MySQL constructor, so models built from either back-end
        /// carry the same values.
        /// </summary>
        public InvoiceSynModel(mssql_t_ihd_syn_invoice _item)
        {
            PK_SYNCHRONOUS = vString._getValueToString(_item.PK_SYNCHRONOUS);
            C_MESSAGE = _item.C_MESSAGE;
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_INVOICE = vString._getValueToString(_item.FK_INVOICE);
            C_CONTENT_INVOICE = vString._getValueToString(_item.C_CONTENT_INVOICE);
            C_USER_NAME = vString._getValueToString(_item.C_USER_NAME);
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_DATE_LAST = _item.C_DATE_LAST;
            C_TIME_SYNCHRONOUS = NumberUtils._attemptConvertInt(_item.C_TIME_SYNCHRONOUS);
            C_PROCESS_INVOICE_STATUS = vString._getValueToString(_item.C_PROCESS_INVOICE_STATUS);
            C_CREATE_DATE = _item.C_CREATE_DATE;
        }

        /// <summary>
        /// Shallow copy. Every field set in this class is either a string or a nullable value type,
        /// so editing a clone's fields does not change the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
        /// <summary>
        /// Returns a new list of clones. A null input gives an empty list, never null. A null
        /// element inside the list would throw when Clone is called on it.
        /// </summary>
        public static List<InvoiceSynModel> _cloneList(List<InvoiceSynModel> lst)
        {
            List<InvoiceSynModel> lstNew = new List<InvoiceSynModel>();
            if (lst != null)
            {
                foreach (InvoiceSynModel item in lst)
                {
                    lstNew.Add((InvoiceSynModel)item.Clone());
                }
            }
            return lstNew;
        }
        /// <summary>
        /// Loads the whole table through the entity context and converts it with ConvertIEnumerate.
        /// Any exception is swallowed and turned into null, while an unknown connection type gives
        /// an empty list. Callers therefore have to tell null (failure) apart from empty (no rows).
        /// </summary>
        public static List<InvoiceSynModel> _loadData(objSettings _objSettings)
        {
            try
            {
                List<InvoiceSynModel> _listInvoice = new List<InvoiceSynModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities dbContextMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var listInvoiceMySql = dbContextMySql.mysql_t_ihd_syn_invoice.ToList();
                        _listInvoice = ConvertIEnumerate(listInvoiceMySql);
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities dbContextMsSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var listInvoiceMsSql = dbContextMsSql.mssql_t_ihd_syn_invoice.ToList();
                        _listInvoice = ConvertIEnumerate(listInvoiceMsSql);
                        break;
                }
                return _listInvoice;
            }
            catch (Exception _exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Builds a raw SELECT with an optional status filter and an optional row limit. When
        /// _soBanGhi is 0 or less there is no limit. No try/catch is used here, so query errors and
        /// column-type mismatches in the row mapping reach the caller.
        /// </summary>
        public static List<InvoiceSynModel> _loadData(objSettings _objSettings, int _soBanGhi, String TrangThai, bool soLanDongBoMax)
        {
            List<InvoiceSynModel> _listInvoiceSyn = new List<InvoiceSynModel>();
            // Turns a semicolon-separated status list into a quoted IN list. For example, "A;B"
            // becomes "'A','B'", after the text has passed through _getValueToStringSpecial.
            if (vString._getValueToString(TrangThai).Length > 0) TrangThai = "'" + vString._getValueToStringSpecial(_objSettings, TrangThai).Replace(";", "','") + "'";

            String sql = "select A.PK_SYNCHRONOUS \n";
            sql += ",A.FK_INVOICE \n";
            sql += ",A.C_CONTENT_INVOICE \n";
            sql += ",A.C_MESSAGE \n";
            sql += ",A.C_STATUS \n";
            sql += ",A.C_USER_NAME \n";
            sql += ",A.C_TIME_SYNCHRONOUS \n";
            sql += ",A.C_DATE_LAST \n";
            sql += ",A.C_PROCESS_INVOICE_STATUS \n";
            sql += ",A.C_CREATE_DATE \n";
            if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
            {
                // On SQL Server with a limit, the column list is wrapped in a derived table and
                // gets a ROW_NUMBER ordered by C_CREATE_DATE. The outer filter at the end keeps
                // rows 1..n. The derived table is closed by " ) a" further down.
                if (_soBanGhi > 0)
                    sql = " select * from ("+ sql + ", ROW_NUMBER() OVER (ORDER BY C_CREATE_DATE) as row FROM mssql_t_ihd_syn_invoice";
                else
                    sql += " from mssql_t_ihd_syn_invoice";
            }
            else
                sql += " from mysql_t_ihd_syn_invoice";

            // Both paging and non-paging forms continue from here. This alias lets the filter
            // below use A.C_STATUS inside the derived table on SQL Server.
            sql += "  A \n";
            if (vString._getValueToString(TrangThai) != "")
            {
                sql += " where A.C_STATUS in (" + TrangThai + ") \n";
                // The C_NUMBER filter applies only when a status list was given. With an empty
                // TrangThai, soLanDongBoMax has no effect.
                if (soLanDongBoMax)
                {
                    sql += " and (C_NUMBER < 20 or C_NUMBER is null) \n";
                }
            }
            // ORDER BY is added for MySQL always, and for SQL Server only when _soBanGhi is 0. SQL
            // Server rejects ORDER BY inside a derived table without TOP, so in the paged form the
            // ordering comes from ROW_NUMBER instead. A negative _soBanGhi on SQL Server gets
            // neither ordering nor a limit.
            if (_objSettings._oConnectionType.ConnectionType == "MySqlServer"
                || _soBanGhi == 0)
            {
                sql += " order by C_CREATE_DATE \n";
            }
            if (_soBanGhi > 0)
            {
                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                    sql += " limit 0," + _soBanGhi + ";";
                else
                {
                    // Closes the derived table opened above. With _soBanGhi = 50, the result ends
                    // "... FROM mssql_t_ihd_syn_invoice A where ... ) a where row > 0 and row <=
                    // 50", which returns the 50 oldest rows by C_CREATE_DATE.
                    sql += " ) a";
                    sql += " where row > 0 and row <= " + _soBanGhi;
                }
            }

            // A null table gives an empty list rather than null.
            System.Data.DataTable dt = Db._querySqlStringDataSet(_objSettings, sql);
            if (dt != null)
            {
                // Maps columns by name. FK_ACCOUNT is not selected, so it is left unset in these
                // models. Field<int?> and Field<DateTime?> throw if the column holds another CLR
                // type.
                _listInvoiceSyn = dt.AsEnumerable().Select(row => new InvoiceSynModel
                {
                    PK_SYNCHRONOUS = row.Field<String>("PK_SYNCHRONOUS"),
                    FK_INVOICE = row.Field<String>("FK_INVOICE"),
                    C_CONTENT_INVOICE = row.Field<String>("C_CONTENT_INVOICE"),
                    C_MESSAGE = row.Field<String>("C_MESSAGE"),
                    C_STATUS = row.Field<String>("C_STATUS"),
                    C_USER_NAME = row.Field<String>("C_USER_NAME"),
                    C_TIME_SYNCHRONOUS = row.Field<int?>("C_TIME_SYNCHRONOUS"),
                    C_DATE_LAST = row.Field<DateTime?>("C_DATE_LAST"),
                    C_PROCESS_INVOICE_STATUS = row.Field<String>("C_PROCESS_INVOICE_STATUS"),
                    C_CREATE_DATE = row.Field<DateTime?>("C_CREATE_DATE")
                }).ToList();
            }
            return _listInvoiceSyn;
        }
        /// <summary>
        /// Picks at most _soBanGhi rows whose status is in the list, whose C_NUMBER is below 20 or
        /// null, and whose C_DATE_LAST is now or earlier, or null. The limit uses TOP on SQL Server
        /// and LIMIT otherwise. Unlike _loadData, the status clause is always written, so TrangThai
        /// is expected to be non-empty.
        /// </summary>
        public static List<InvoiceSynModel> _loadDataSyn(objSettings _objSettings, int _soBanGhi, String TrangThai)
        {
            List<InvoiceSynModel> _listInvoiceSyn = new List<InvoiceSynModel>();
            if (vString._getValueToString(TrangThai).Length > 0) TrangThai = "'" + vString._getValueToStringSpecial(_objSettings, TrangThai).Replace(";", "','") + "'";

            // TOP goes right after SELECT on SQL Server. For example, _soBanGhi = 10 gives "select
            // top 10 A.PK_SYNCHRONOUS"; MySQL instead gets " limit 10" at the end.
            String sql = "select " + (_objSettings._oConnectionType.ConnectionType == "SqlServer" ? "top " + _soBanGhi + " " : "") + "A.PK_SYNCHRONOUS \n";
            sql += ",A.FK_INVOICE \n";
            sql += ",A.C_CONTENT_INVOICE \n";
            sql += ",A.C_MESSAGE \n";
            sql += ",A.C_STATUS \n";
            sql += ",A.C_USER_NAME \n";
            sql += ",A.C_TIME_SYNCHRONOUS \n";
            sql += ",A.C_DATE_LAST \n";
            sql += ",A.C_PROCESS_INVOICE_STATUS \n";
            sql += ",A.C_CREATE_DATE \n";

            if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
            {
                sql += " from mssql_t_ihd_syn_invoice";
            }
            else
                sql += " from mysql_t_ihd_syn_invoice";

            sql += "  A \n";
            sql += " where A.C_STATUS in (" + TrangThai + ") \n";
            sql += " and (A.C_NUMBER < 20 or A.C_NUMBER is null) \n";
            // Compares against the database server's clock (GETDATE or NOW), not the
            // application's. This keeps rows whose C_DATE_LAST lies in the future out of the
            // batch.
            if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                sql += " and (A.C_DATE_LAST <= GETDATE() or A.C_DATE_LAST is null) \n";
            else
                sql += " and (A.C_DATE_LAST <= NOW() or A.C_DATE_LAST is null) \n";
            // Ascending order on both servers puts rows with a null C_DATE_LAST first, followed by
            // the earliest dates.
            sql += " order by C_DATE_LAST \n";
            if (_objSettings._oConnectionType.ConnectionType != "SqlServer")
                sql += " limit " + _soBanGhi + " \n";

            // As in the other loaders, a null table leaves the list empty, and mapping errors
            // propagate.
            System.Data.DataTable dt = Db._querySqlStringDataSet(_objSettings, sql);
            if (dt != null)
            {
                _listInvoiceSyn = dt.AsEnumerable().Select(row => new InvoiceSynModel
                {
                    PK_SYNCHRONOUS = row.Field<String>("PK_SYNCHRONOUS"),
                    FK_INVOICE = row.Field<String>("FK_INVOICE"),
                    C_CONTENT_INVOICE = row.Field<String>("C_CONTENT_INVOICE"),
                    C_MESSAGE = row.Field<String>("C_MESSAGE"),
                    C_STATUS = row.Field<String>("C_STATUS"),
                    C_USER_NAME = row.Field<String>("C_USER_NAME"),
                    C_TIME_SYNCHRONOUS = row.Field<int?>("C_TIME_SYNCHRONOUS"),
                    C_DATE_LAST = row.Field<DateTime?>("C_DATE_LAST"),
                    C_PROCESS_INVOICE_STATUS = row.Field<String>("C_PROCESS_INVOICE_STATUS"),
                    C_CREATE_DATE = row.Field<DateTime?>("C_CREATE_DATE")
                }).ToList();
            }
            return _listInvoiceSyn;
        }
        /// <summary>
        /// Returns all columns for rows whose C_STATUS matches the semicolon-separated list, oldest
        /// C_CREATE_DATE first. The list is quoted the same way as in _loadData. A null result
        /// table gives an empty list.
        /// </summary>
        public static List<InvoiceSynModel> _loadDataByStatus(objSettings _objSettings, String TrangThai)
        {
            List<InvoiceSynModel> _listInvoiceSyn = new List<InvoiceSynModel>();
            if (vString._getValueToString(TrangThai).Length > 0) TrangThai = "'" + vString._getValueToStringSpecial(_objSettings, TrangThai).Replace(";", "','") + "'";

            String sql = "select * from ";
            if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                sql += "mssql_t_ihd_syn_invoice";
            else
                sql += "mysql_t_ihd_syn_invoice";
            sql += " where C_STATUS in (" + TrangThai + ") order by C_CREATE_DATE";

            System.Data.DataTable dt = Db._querySqlStringDataSet(_objSettings, sql);
            if (dt != null)
            {
                _listInvoiceSyn = dt.AsEnumerable().Select(row => new InvoiceSynModel
                {

                    PK_SYNCHRONOUS = row.Field<String>("PK_SYNCHRONOUS"),
                    FK_INVOICE = row.Field<String>("FK_INVOICE"),
                    C_CONTENT_INVOICE = row.Field<String>("C_CONTENT_INVOICE"),
                    C_MESSAGE = row.Field<String>("C_MESSAGE"),
                    C_STATUS = row.Field<String>("C_STATUS"),
                    C_USER_NAME = row.Field<String>("C_USER_NAME"),
                    C_TIME_SYNCHRONOUS = row.Field<int?>("C_TIME_SYNCHRONOUS"),
                    C_DATE_LAST = row.Field<DateTime?>("C_DATE_LAST"),
                    C_PROCESS_INVOICE_STATUS = row.Field<String>("C_PROCESS_INVOICE_STATUS"),
                    C_CREATE_DATE = row.Field<DateTime?>("C_CREATE_DATE")
                }).ToList();
            }
            return _listInvoiceSyn;
        }

        /// <summary>
        /// Same as _loadDataByStatus, except that the quoted list is matched against C_MESSAGE
        /// instead of C_STATUS.
        /// </summary>
        public static List<InvoiceSynModel> _loadDataByMessage(objSettings _objSettings, String TrangThai)
        {
            List<InvoiceSynModel> _listInvoiceSyn = new List<InvoiceSynModel>();
            if (vString._getValueToString(TrangThai).Length > 0) TrangThai = "'" + vString._getValueToStringSpecial(_objSettings, TrangThai).Replace(";", "','") + "'";

            String sql = "select * from ";
            if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                sql += "mssql_t_ihd_syn_invoice";
            else
                sql += "mysql_t_ihd_syn_invoice";
            sql += " where C_MESSAGE in (" + TrangThai + ") order by C_CREATE_DATE";

            System.Data.DataTable dt = Db._querySqlStringDataSet(_objSettings, sql);
            if (dt != null)
            {
                _listInvoiceSyn = dt.AsEnumerable().Select(row => new InvoiceSynModel
                {

                    PK_SYNCHRONOUS = row.Field<String>("PK_SYNCHRONOUS"),
                    FK_INVOICE = row.Field<String>("FK_INVOICE"),
                    C_CONTENT_INVOICE = row.Field<String>("C_CONTENT_INVOICE"),
                    C_MESSAGE = row.Field<String>("C_MESSAGE"),
                    C_STATUS = row.Field<String>("C_STATUS"),
                    C_USER_NAME = row.Field<String>("C_USER_NAME"),
                    C_TIME_SYNCHRONOUS = row.Field<int?>("C_TIME_SYNCHRONOUS"),
                    C_DATE_LAST = row.Field<DateTime?>("C_DATE_LAST"),
                    C_PROCESS_INVOICE_STATUS = row.Field<String>("C_PROCESS_INVOICE_STATUS"),
                    C_CREATE_DATE = row.Field<DateTime?>("C_CREATE_DATE")
                }).ToList();
            }
            return _listInvoiceSyn;
        }
        /// <summary>
        /// Looks up one row by PK_SYNCHRONOUS through a raw query. The id is passed through
        /// _getValueToStringSpecial before being placed between quotes.
        /// </summary>
        public static InvoiceSynModel _loadDataById(objSettings _objSettings, String id)
        {
            List<InvoiceSynModel> _listInvoiceSyn = new List<InvoiceSynModel>();

            String sql = "select * from ";
            if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                sql += "mssql_t_ihd_syn_invoice";
            else
                sql += "mysql_t_ihd_syn_invoice";
            sql += " where PK_SYNCHRONOUS ='" + vString._getValueToStringSpecial(_objSettings, id) + "' order by C_CREATE_DATE";

            System.Data.DataTable dt = Db._querySqlStringDataSet(_objSettings, sql);
            if (dt != null)
            {
                _listInvoiceSyn = dt.AsEnumerable().Select(row => new InvoiceSynModel
                {

                    PK_SYNCHRONOUS = row.Field<String>("PK_SYNCHRONOUS"),
                    FK_INVOICE = row.Field<String>("FK_INVOICE"),
                    C_CONTENT_INVOICE = row.Field<String>("C_CONTENT_INVOICE"),
                    C_MESSAGE = row.Field<String>("C_MESSAGE"),
                    C_STATUS = row.Field<String>("C_STATUS"),
                    C_USER_NAME = row.Field<String>("C_USER_NAME"),
                    C_TIME_SYNCHRONOUS = row.Field<int?>("C_TIME_SYNCHRONOUS"),
                    C_DATE_LAST = row.Field<DateTime?>("C_DATE_LAST"),
                    C_PROCESS_INVOICE_STATUS = row.Field<String>("C_PROCESS_INVOICE_STATUS"),
                    C_CREATE_DATE = row.Field<DateTime?>("C_CREATE_DATE")
                }).ToList();
            }
            // The list is never null here, because it is either initialised empty or produced by
            // ToList. Both zero rows and a null table therefore come back as null through
            // FirstOrDefault.
            if (_listInvoiceSyn != null)
                return _listInvoiceSyn.FirstOrDefault();
            else
                return null;
        }
        /// <summary>
        /// Loads every row whose FK_INVOICE equals the invoice's PK_INVOICE through the entity
        /// context. Any exception yields null, and an unknown connection type yields an empty list.
        /// </summary>
        public static List<InvoiceSynModel> _loadDataByInvoice(objSettings _objSettings, InvoiceModel obj)
        {
            try
            {
                List<InvoiceSynModel> _listInvoice = new List<InvoiceSynModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities dbContextMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var listInvoiceMySql = dbContextMySql.mysql_t_ihd_syn_invoice.Where(p => p.FK_INVOICE == obj.PK_INVOICE
                            ).ToList();
                        _listInvoice = ConvertIEnumerate(listInvoiceMySql);
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities dbContextMsSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var listInvoiceMsSql = dbContextMsSql.mssql_t_ihd_syn_invoice.Where(p => p.FK_INVOICE == obj.PK_INVOICE
                            ).ToList();
                        _listInvoice = ConvertIEnumerate(listInvoiceMsSql);
                        break;
                }
                return _listInvoice;
            }
            catch (Exception _exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Inserts the model when _isUpdate is false; otherwise it overwrites the stored row that
        /// has the same PK_SYNCHRONOUS. Properties are copied with CloneObject. An exception yields
        /// false.
        /// </summary>
        public static bool _update(objSettings _objSettings, InvoiceSynModel _obj, bool _isUpdate)
        {
            try
            {
                // A blank FK_ACCOUNT is filled from the configured server user name, or with ""
                // when no server config exists. The change is made on the caller's object, so it
                // stays visible after the call.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "")
                    _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                bool _isCheck = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities mySQLDbContext = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_ihd_syn_invoice _oMySql = new mysql_t_ihd_syn_invoice();
                        if (!_isUpdate)
                        {
                            _oMySql = CloneObject._copyPropertiesTo<InvoiceSynModel, mysql_t_ihd_syn_invoice>(_obj, new mysql_t_ihd_syn_invoice());
                            mySQLDbContext.mysql_t_ihd_syn_invoice.Add(_oMySql);
                        }
                        else
                        {
                            // If no row has this key, nothing is copied. SaveChanges then saves
                            // nothing, and the method still returns true.
                            _oMySql = mySQLDbContext.mysql_t_ihd_syn_invoice.Where(p => p.PK_SYNCHRONOUS == _obj.PK_SYNCHRONOUS).FirstOrDefault();
                            if (_oMySql != null) CloneObject._copyPropertiesTo<InvoiceSynModel, mysql_t_ihd_syn_invoice>(_obj, _oMySql);
                        }
                        // SaveChanges returns the number of rows written, which is never negative.
                        // So _isCheck becomes true whenever saving does not throw, including when
                        // zero rows changed.
                        if (mySQLDbContext.SaveChanges() >= 0) _isCheck = true;
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities msSQLDbContext = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // The copy is built before the insert/update branch. In the update path it
                        // is replaced by the tracked row loaded from the context.
                        mssql_t_ihd_syn_invoice _oMsSql = CloneObject._copyPropertiesTo<InvoiceSynModel, mssql_t_ihd_syn_invoice>(_obj, new mssql_t_ihd_syn_invoice());
                        if (!_isUpdate)
                            msSQLDbContext.mssql_t_ihd_syn_invoice.Add(_oMsSql);
                        else
                        {
                            _oMsSql = msSQLDbContext.mssql_t_ihd_syn_invoice.Where(p => p.PK_SYNCHRONOUS == _obj.PK_SYNCHRONOUS).FirstOrDefault();
                            if (_oMsSql != null) CloneObject._copyPropertiesTo<InvoiceSynModel, mssql_t_ihd_syn_invoice>(_obj, _oMsSql);
                        }
                        if (msSQLDbContext.SaveChanges() >= 0) _isCheck = true;
                        break;
                }
                return _isCheck;
            }
            catch (Exception _exception)
            {
                String Message = _exception.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds an INSERT statement for the eleven columns and runs it only when isCommit is
        /// true. The SQL text is returned either way, so a caller can collect statements and run
        /// them later. Any exception returns "".
        /// </summary>
        public static String _queryCreateSynInvoice(objSettings _objSettings, InvoiceSynModel _obj, Boolean isCommit)
        {
            try
            {
                String TableName = "";
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    TableName = "mssql_t_ihd_syn_invoice";
                else
                    TableName = "mysql_t_ihd_syn_invoice";
                String sql = "INSERT INTO " + TableName ?? "";
                sql += "(PK_SYNCHRONOUS";
                sql += ",FK_ACCOUNT";
                sql += ",FK_INVOICE";
                sql += ",C_CONTENT_INVOICE";
                sql += ",C_USER_NAME";
                sql += ",C_STATUS";
                sql += ",C_MESSAGE";
                sql += ",C_DATE_LAST";
                sql += ",C_TIME_SYNCHRONOUS";
                sql += ",C_PROCESS_INVOICE_STATUS";
                sql += ",C_CREATE_DATE)";
                sql += "VALUES";
                // Values must follow the same order as the column list above. String values are
                // passed through _getValueToStringSpecial and wrapped in single quotes.
                sql += "('" + vString._getValueToStringSpecial(_objSettings, _obj.PK_SYNCHRONOUS) + "'";
                sql += ",'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_ACCOUNT) + "'";
                sql += ",'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_INVOICE) + "'";
                sql += ",'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CONTENT_INVOICE) + "'";
                sql += ",'" + vString._getValueToStringSpecial(_objSettings, _obj.C_USER_NAME) + "'";
                sql += ",'" + vString._getValueToStringSpecial(_objSettings, _obj.C_STATUS) + "'";
                sql += ",'" + vString._getValueToStringSpecial(_objSettings, _obj.C_MESSAGE) + "'";
                // Dates are written as literal text to millisecond precision. A missing date
                // becomes an unquoted null instead of an empty string.
                if (_obj.C_DATE_LAST.HasValue) sql += ",'" + _obj.C_DATE_LAST.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else sql += ",null";
                // The count is written unquoted as a number after conversion by
                // NumberUtils._attemptConvertInt.
                sql += "," + NumberUtils._attemptConvertInt(_obj.C_TIME_SYNCHRONOUS);
                sql += ",'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PROCESS_INVOICE_STATUS) + "'";
                if (_obj.C_CREATE_DATE.HasValue) sql += ",'" + _obj.C_CREATE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "')";
                else sql += ",null)";
                // The execution result is not checked. A failure inside Db._execSqlString surfaces
                // only as an exception, which the catch below turns into "".
                if (isCommit) Db._execSqlString(_objSettings, sql);
                return sql;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Removes every row tied to the invoice through FK_INVOICE and returns true once
        /// SaveChanges completes, even when no rows matched. An exception yields false.
        /// </summary>
        public static bool _deleteByInvoice(objSettings _objSettings, InvoiceModel _obj)
        {
            try
            {
                bool _isCheck = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities mySQLDbContext = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mysql_t_ihd_syn_invoice> _listMySql = mySQLDbContext.mysql_t_ihd_syn_invoice.Where(p => p.FK_INVOICE == _obj.PK_INVOICE).ToList();
                        // This guard only skips the loop. SaveChanges still runs with nothing to
                        // delete.
                        if (_listMySql.Count > 0)
                        {
                            foreach (mysql_t_ihd_syn_invoice _oMySql in _listMySql)
                            {
                                mySQLDbContext.mysql_t_ihd_syn_invoice.Remove(_oMySql);
                            }
                        }
                        mySQLDbContext.SaveChanges();
                        _isCheck = true;
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities msSQLDbContext = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_ihd_syn_invoice> _listMsSql = msSQLDbContext.mssql_t_ihd_syn_invoice.Where(p => p.FK_INVOICE == _obj.PK_INVOICE).ToList();
                        if (_listMsSql.Count > 0)
                            foreach (mssql_t_ihd_syn_invoice _oMsSql in _listMsSql)
                            {
                                msSQLDbContext.mssql_t_ihd_syn_invoice.Remove(_oMsSql);
                            }
                        msSQLDbContext.SaveChanges();
                        _isCheck = true;
                        break;
                }
                return _isCheck;
            }
            catch (Exception _exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Removes the rows with the model's PK_SYNCHRONOUS, normally at most one. The result
        /// follows the same true/false rules as _deleteByInvoice.
        /// </summary>
        public static bool _delete(objSettings _objSettings, InvoiceSynModel _obj)
        {
            try
            {
                bool _isCheck = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities mySQLDbContext = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mysql_t_ihd_syn_invoice> _listMySql = mySQLDbContext.mysql_t_ihd_syn_invoice.Where(p => p.PK_SYNCHRONOUS == _obj.PK_SYNCHRONOUS).ToList();
                        if (_listMySql.Count > 0)
                        {
                            foreach (mysql_t_ihd_syn_invoice _oMySql in _listMySql)
                            {
                                mySQLDbContext.mysql_t_ihd_syn_invoice.Remove(_oMySql);
                            }
                        }
                        mySQLDbContext.SaveChanges();
                        _isCheck = true;
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities msSQLDbContext = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_ihd_syn_invoice> _listMsSql = msSQLDbContext.mssql_t_ihd_syn_invoice.Where(p => p.PK_SYNCHRONOUS == _obj.PK_SYNCHRONOUS).ToList();
                        if (_listMsSql.Count > 0)
                            foreach (mssql_t_ihd_syn_invoice _oMsSql in _listMsSql)
                            {
                                msSQLDbContext.mssql_t_ihd_syn_invoice.Remove(_oMsSql);
                            }
                        msSQLDbContext.SaveChanges();
                        _isCheck = true;
                        break;
                }
                return _isCheck;
            }
            catch (Exception _exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Reports whether any row with status 'DONG_BO_LOI' has a matching log row, joined on
        /// FK_SYNCHRONOUS_INVOICE, that also has status 'DONG_BO_LOI' and a C_NUMBER above 20. Any
        /// connection type other than "MySqlServer" uses the mssql_ tables.
        /// </summary>
        public static Boolean _checkSynError(objSettings _objSettings)
        {
            try
            {
                String sql = "select A.PK_SYNCHRONOUS from ";
                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                    sql += "mysql_t_ihd_syn_invoice";
                else
                    sql += "mssql_t_ihd_syn_invoice";
                sql += " A ";
                sql += "inner join ";
                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                    sql += "mysql_t_ihd_synchronous_invoice_logs";
                else
                    sql += "mssql_t_ihd_synchronous_invoice_logs";
                sql += " B ";
                sql += "on A.PK_SYNCHRONOUS = B.FK_SYNCHRONOUS_INVOICE ";
                // Both status tests use the same literal. The count threshold is checked on the
                // log table B, not on A.
                sql += "where B.C_NUMBER >20 and A.C_STATUS = 'DONG_BO_LOI' and B.C_STATUS ='DONG_BO_LOI' ";
                System.Data.DataTable dt = Db._querySqlStringDataSet(_objSettings, sql);
                // A null table, zero rows and an exception all return false, so false alone does
                // not show that the check actually ran.
                if (dt != null && dt.Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Converts entity rows to models through the MySQL copy constructor. A null source makes
        /// the LINQ query throw ArgumentNullException when ToList runs.
        /// </summary>
        public static List<InvoiceSynModel> ConvertIEnumerate(List<mysql_t_ihd_syn_invoice> source)
        {
            IEnumerable<InvoiceSynModel> destination =
                                    from item in source
                                    select new InvoiceSynModel(item);
            return destination.ToList();
        }


        /// <summary>
        /// SQL Server counterpart of the conversion above, with the same behaviour on a null
        /// source.
        /// </summary>
        public static List<InvoiceSynModel> ConvertIEnumerate(List<mssql_t_ihd_syn_invoice> source)
        {
            IEnumerable<InvoiceSynModel> destination =
                                    from item in source
                                    select new InvoiceSynModel(item);
            return destination.ToList();
        }
    }
}
