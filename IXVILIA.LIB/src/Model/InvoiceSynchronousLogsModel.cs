/*
 * Brings rows of the synchronization log table from either a MySQL or a SQL Server database into
 * one model type and adds read-only text properties for display. Each static method reads
 * ConnectionType from objSettings, opens a new context of the matching kind, and turns rows into
 * models through the ConvertIEnumerate overloads and the two row constructors. Writes go the other
 * way: the model's properties are copied onto a new or tracked entity before SaveChanges. For a
 * connection type other than "MySqlServer" or "SqlServer", no case matches, so the Entity
 * Framework methods return an empty list, 0, an empty model or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Inherits every column property from the MySQL entity type, so a single class can carry rows
    /// from both databases once they are copied in; ICloneable is what _cloneList relies on.
    /// </summary>
    public class InvoiceSynchronousLogsModel : mysql_t_ihd_synchronous_invoice_logs, ICloneable
    {
        #region Porperties
        /// <summary>
        /// Neither constructor copies this flag, so it is false on every row the load methods
        /// return; Clone carries it over.
        /// </summary>
        public bool Select { get; set; }
        /// <summary>
        /// Uses two-digit day and month, a four-digit year and 24-hour time separated by slashes
        /// and colons; a null C_CREATE_DATE gives an empty string.
        /// </summary>
        public string CreateDate_Display
        {
            get
            {
                if (C_CREATE_DATE != null)
                {
                    return Convert.ToDateTime(C_CREATE_DATE).ToString("dd/MM/yyyy HH:mm:ss");
                }
                else return "";
            }
        }
        /// <summary>
        /// Appends the converted duration in seconds to a fixed label. For example, a value that
        /// converts to 12 gives "Thời gian: 12s". A null value gives the 0s text, so the label is
        /// always present.
        /// </summary>
        public string TimeSync_Display
        {
            get
            {
                if (C_TIME_SYNCHRONOUS != null)
                {
                    return "Thời gian: " + NumberUtils._attemptConvertInt(C_TIME_SYNCHRONOUS) + "s";
                }
                else return "Thời gian: 0s";
            }
        }

        /// <summary>
        /// Maps the stored status code to a display label. "DA_DONG_BO" and "DONG_BO_THANH_CONG"
        /// share one label. A non-empty code that is not listed falls through the switch and
        /// returns an empty string, the same result as a status that vString._getValueToString
        /// turns into an empty string.
        /// </summary>
        public string Status_Synchronous
        {
            get
            {
                string _returnVals = vString._getValueToString(C_STATUS);
                if (_returnVals != "")
                {
                    string _status = "";
                    switch (C_STATUS)
                    {
                        case "DA_DONG_BO":
                        case "DONG_BO_THANH_CONG":
                            _status = "Đã đồng bộ";
                            break;
                        case "CHUA_DONG_BO":
                            _status = "Chưa đồng bộ";
                            break;
                        case "DONG_BO_LOI":
                            _status = "Đồng bộ lỗi";
                            break;
                        case "DANG_DONG_BO":
                            _status = "Đang đồng bộ...";
                            break;
                    }
                    return _status;
                }
                else return "";
            }
        }
        #endregion

        #region Properties 
        /// <summary>
        /// Neither the constructors nor the methods here set this value, so it stays 0 unless a
        /// caller assigns it.
        /// </summary>
        public int Order { get; set; }


        #endregion

        #region Contructor
        /// <summary>
        /// _getInvoiceSyncById uses this constructor as its starting object, and the object stays
        /// all-default when no row matches.
        /// </summary>
        public InvoiceSynchronousLogsModel() { }
        /// <summary>
        /// String columns pass through vString._getValueToString, while the date, duration and
        /// number columns are assigned as they are; Select and Order are not touched. When the
        /// table gains a column, this list and the SQL Server list below must change together.
        /// </summary>
        public InvoiceSynchronousLogsModel(mysql_t_ihd_synchronous_invoice_logs _item)
        {
            ////item(t_ihd_synchronous_invoice_logs) => item(InvoiceSynchronousLogsModel)
            this.PK_SYNCHRONOUS_LOGS = vString._getValueToString(_item.PK_SYNCHRONOUS_LOGS);
            this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            this.FK_SYNCHRONOUS_INVOICE = vString._getValueToString(_item.FK_SYNCHRONOUS_INVOICE);
            this.C_CREATE_DATE = _item.C_CREATE_DATE;
            this.C_TIME_SYNCHRONOUS = _item.C_TIME_SYNCHRONOUS;
            this.C_CONTENT = vString._getValueToString(_item.C_CONTENT);
            this.C_STATUS = vString._getValueToString(_item.C_STATUS);
            this.C_NUMBER = _item.C_NUMBER;
            this.C_MESSAGE = vString._getValueToString(_item.C_MESSAGE);
            this.C_USER_NAME = vString._getValueToString(_item.C_USER_NAME);

        }

        /// <summary>
        /// Same mapping for a SQL Server row, so rows from either database end up as the same model
        /// type and the same display properties work on them.
        /// </summary>
        public InvoiceSynchronousLogsModel(mssql_t_ihd_synchronous_invoice_logs _item)
        {
            ////item(t_ihd_synchronous_invoice_logs) => item(InvoiceSynchronousLogsModel)
            this.PK_SYNCHRONOUS_LOGS = vString._getValueToString(_item.PK_SYNCHRONOUS_LOGS);
            this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            this.FK_SYNCHRONOUS_INVOICE = vString._getValueToString(_item.FK_SYNCHRONOUS_INVOICE);
            this.C_CREATE_DATE = _item.C_CREATE_DATE;
            this.C_TIME_SYNCHRONOUS = _item.C_TIME_SYNCHRONOUS;
            this.C_CONTENT = vString._getValueToString(_item.C_CONTENT);
            this.C_STATUS = vString._getValueToString(_item.C_STATUS);
            this.C_NUMBER = _item.C_NUMBER;
            this.C_MESSAGE = vString._getValueToString(_item.C_MESSAGE);
            this.C_USER_NAME = vString._getValueToString(_item.C_USER_NAME);

        }
        #endregion

        #region Function
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public Object Clone()
        {
            // Makes a shallow copy: value-type and string fields become independent of the
            // original, but any reference-typed field would still point to the same object.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Clone list
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<InvoiceSynchronousLogsModel> _cloneList(List<InvoiceSynchronousLogsModel> lst)
        {
            // A null input gives an empty list instead of null. Each element is cloned, so editing
            // the returned models does not change the source rows.
            List<InvoiceSynchronousLogsModel> _lstReturn = new List<InvoiceSynchronousLogsModel>();
            if (lst != null)
            {
                foreach (InvoiceSynchronousLogsModel _obj in lst)
                {
                    _lstReturn.Add((InvoiceSynchronousLogsModel)_obj.Clone());
                }
            }
            return _lstReturn;
        }

        /// <summary>
        /// Load data
        /// </summary>
        /// <returns></returns>
        public static List<InvoiceSynchronousLogsModel> _loadData(objSettings _objSettings)
        {
            try
            {
                List<InvoiceSynchronousLogsModel> _lstReturn = new List<InvoiceSynchronousLogsModel>();
                // Loads the whole log table into memory with ToList before converting each row;
                // any exception is rethrown unchanged.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _entity = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _entities = _entity.mysql_t_ihd_synchronous_invoice_logs.ToList();
                            _lstReturn = ConvertIEnumerate(_entities);
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _entity1 = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _entities1 = _entity1.mssql_t_ihd_synchronous_invoice_logs.ToList();
                            _lstReturn = ConvertIEnumerate(_entities1);
                        }
                        break;
                }
                return _lstReturn;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Load data by ID
        /// </summary>
        /// <param name="invoiceSyncId"></param>
        /// <returns></returns>
        public static InvoiceSynchronousLogsModel _getInvoiceSyncById(objSettings _objSettings, string invoiceSyncId)
        {
            // Starting from a new model means a key with no match returns an object with default
            // fields and not null, so callers cannot test for null to detect a missing row.
            InvoiceSynchronousLogsModel _objReturn = new InvoiceSynchronousLogsModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    using (mysql_ihoadonEntities _entity = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        var _item = _entity.mysql_t_ihd_synchronous_invoice_logs.Where(p => p.PK_SYNCHRONOUS_LOGS == invoiceSyncId).FirstOrDefault();
                        if (_item != null)
                        {
                            _objReturn = CloneObject._copyPropertiesTo(_item, _objReturn);
                            return _objReturn;
                        }
                    }
                    break;
                case "SqlServer":
                    using (mssql_ihoadonEntities _entity1 = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        var _item1 = _entity1.mssql_t_ihd_synchronous_invoice_logs.Where(p => p.PK_SYNCHRONOUS_LOGS == invoiceSyncId).FirstOrDefault();
                        if (_item1 != null)
                        {
                            _objReturn = CloneObject._copyPropertiesTo(_item1, _objReturn);
                            return _objReturn;
                        }
                    }
                    break;
            }
            return _objReturn;
        }

        /// <summary>
        /// Load data by InvoiceSynchronous
        /// </summary>
        /// <returns></returns>
        public static List<InvoiceSynchronousLogsModel> _loadDataByInvoiceSynchronous(objSettings _objSettings, List<InvoiceSynModel> _lstSyn)
        {
            List<InvoiceSynchronousLogsModel> _lstReturn = new List<InvoiceSynchronousLogsModel>();
            try
            {
                // Builds a delimited key string. For example, keys "A1" and "B2" give ";A1;B2;". A
                // log row matches when ";" plus its FK_SYNCHRONOUS_INVOICE plus ";" occurs inside
                // it, so "A1" matches but "A" does not. An empty _lstSyn gives ";;", which only a
                // row with an empty foreign key would match. A null _lstSyn makes Select throw,
                // and the error is rethrown.
                string _strSyn = ";" + String.Join(";", _lstSyn.Select(p => p.PK_SYNCHRONOUS).ToArray()) + ";";
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _entity = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _entities = _entity.mysql_t_ihd_synchronous_invoice_logs.Where(p=> _strSyn.Contains(";" + p.FK_SYNCHRONOUS_INVOICE + ";")).ToList();
                            _lstReturn = ConvertIEnumerate(_entities);
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _entity1 = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _entities1 = _entity1.mssql_t_ihd_synchronous_invoice_logs.Where(p => _strSyn.Contains(";" + p.FK_SYNCHRONOUS_INVOICE + ";")).ToList();
                            _lstReturn = ConvertIEnumerate(_entities1);
                        }
                        break;
                }
                return _lstReturn;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// getInvoiceNumber
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static int _getInvoiceNumber(objSettings _objSettings, InvoiceSynModel obj)
        {
            // Returns the highest C_NUMBER among the logs of one synchronization, or 0 when it has
            // none. For example, logs numbered 1, 2 and 3 give 3.
            int _returnInt = 0;
            List<InvoiceSynchronousLogsModel> _lstReturn = new List<InvoiceSynchronousLogsModel>();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    using (mysql_ihoadonEntities _entity = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        var _entities = _entity.mysql_t_ihd_synchronous_invoice_logs.Where(p => p.FK_SYNCHRONOUS_INVOICE == obj.PK_SYNCHRONOUS).ToList();
                        _lstReturn = ConvertIEnumerate(_entities);
                    }
                    // The count check keeps Max from running on an empty list, so that case leaves
                    // the result at 0.
                    if (_lstReturn != null) if (_lstReturn.Count() > 0)
                        _returnInt = NumberUtils._attemptConvertInt(_lstReturn.Max(x => x.C_NUMBER));
                    break;
                case "SqlServer":
                    using (mssql_ihoadonEntities _entity1 = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        var _entities1 = _entity1.mssql_t_ihd_synchronous_invoice_logs.Where(p => p.FK_SYNCHRONOUS_INVOICE == obj.PK_SYNCHRONOUS).ToList();
                        _lstReturn = ConvertIEnumerate(_entities1);
                    }
                    if (_lstReturn != null) if (_lstReturn.Count() > 0)
                            _returnInt = NumberUtils._attemptConvertInt(_lstReturn.Max(x => x.C_NUMBER));
                    break;
            }
            return _returnInt;
        }

        /// <summary>
        /// Get time -> Sync again
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="oInvoiceModel"></param>
        /// <returns></returns>
        public static int _getTimeSync(objSettings _objSettings, InvoiceModel oInvoiceModel)
        {
            try
            {
                int _returnInt = 0;
                // The table names are put into raw SQL text, so they must match the database's
                // table names for the selected connection type.
                string _table_invoice = "", _table_invoice_x = "", _table_log = "";
                string _pkInvoice = vString._getValueToString(oInvoiceModel.PK_INVOICE);
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        _table_invoice = "mysql_t_ihd_invoice";
                        _table_invoice_x = "mysql_t_ihd_syn_invoice";
                        _table_log = "mysql_t_ihd_synchronous_invoice_logs";
                        // MySQL treats a backslash inside a string literal as an escape by
                        // default, so backslashes are doubled for MySQL only; SQL Server does not,
                        // so that step is skipped there.
                        _pkInvoice = _pkInvoice.Replace("\\", "\\\\");
                        break;
                    case "SqlServer":
                        _table_invoice = "mssql_t_ihd_invoice";
                        _table_invoice_x = "mssql_t_ihd_syn_invoice";
                        _table_log = "mssql_t_ihd_synchronous_invoice_logs";
                        break;
                }
                // Quotes are doubled for both databases so that the key can sit inside the quoted
                // literal below. For example, O'1 becomes O''1.
                _pkInvoice = _pkInvoice.Replace("'", "''");

                // Selects C_TIME_SYNCHRONOUS from log rows whose synchronization id is one of the
                // PK_SYNCHRONOUS values whose FK_INVOICE equals the key; GROUP BY keeps each id
                // once. The correlated subquery on alias X then keeps only the log row with the
                // latest C_CREATE_DATE for each synchronization.
                string _sqlSelect = "SELECT C_TIME_SYNCHRONOUS";
                _sqlSelect += " FROM " + _table_log + " AS X";
                _sqlSelect += " WHERE FK_SYNCHRONOUS_INVOICE IN (";
                _sqlSelect += " SELECT B.PK_SYNCHRONOUS";
                _sqlSelect += " FROM " + _table_invoice_x + "  B";
                _sqlSelect += " INNER  join  " + _table_invoice + "  A";
                _sqlSelect += " On B.FK_INVOICE = '" + _pkInvoice + "'";
                _sqlSelect += " GROUP BY B.PK_SYNCHRONOUS )";
                _sqlSelect += " AND C_CREATE_DATE IN (";
                _sqlSelect += " SELECT MAX(C_CREATE_DATE) FROM " + _table_log;
                _sqlSelect += " WHERE FK_SYNCHRONOUS_INVOICE = X.FK_SYNCHRONOUS_INVOICE )";

                // Db._execDataTimeSync runs the query text with the given settings and turns the
                // rows into the single number returned.
                _returnInt = Db._execDataTimeSync(_objSettings, _sqlSelect);
                return _returnInt;
            }
            catch (Exception ex)
            {
                // Unlike the other methods here, which rethrow, this one shows the error through
                // Publib._showError and returns 0.
                Publib._showError(ex);
                return 0;
            }
        }

        /// <summary>
        /// update
        /// </summary>
        /// <returns></returns>
        public static bool _update(objSettings _objSettings, InvoiceSynchronousLogsModel _obj, bool _isUpdate)
        {
            try
            {
                // An empty FK_ACCOUNT falls back to the configured server user name, or to an
                // empty value when _oServerConfigHoaDon is null; this changes the caller's object
                // too.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "")
                    _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                bool _return = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var _entity = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _objEntity = new mysql_t_ihd_synchronous_invoice_logs();
                            // An insert copies the model onto a new entity and adds it. An update
                            // finds the entity the context is tracking by PK_SYNCHRONOUS_LOGS and
                            // copies onto it, so SaveChanges writes the changed columns; when no row
                            // matches, nothing is changed.
                            if (!_isUpdate)
                            {
                                _objEntity = CloneObject._copyPropertiesTo(_obj, new mysql_t_ihd_synchronous_invoice_logs());
                                _entity.mysql_t_ihd_synchronous_invoice_logs.Add(_objEntity);
                            }
                            else
                            {
                                _objEntity = _entity.mysql_t_ihd_synchronous_invoice_logs.Where(p => p.PK_SYNCHRONOUS_LOGS == _obj.PK_SYNCHRONOUS_LOGS).FirstOrDefault();
                                if (_objEntity != null)
                                    _objEntity = CloneObject._copyPropertiesTo(_obj, _objEntity);
                            }
                            // SaveChanges returns the number of rows written, so the result is true
                            // whenever it finishes without an exception, even when an update matched
                            // no row.
                            if (_entity.SaveChanges() >= 0)
                                _return = true;
                        }
                        break;
                    case "SqlServer":
                        using (var _entity1 = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // This branch copies onto a new entity up front; on the update path that
                            // object is replaced by the tracked one, so only an insert uses it.
                            var _objEntity1 = CloneObject._copyPropertiesTo(_obj, new mssql_t_ihd_synchronous_invoice_logs());
                            if (!_isUpdate)
                            {
                                _entity1.mssql_t_ihd_synchronous_invoice_logs.Add(_objEntity1);
                            }
                            else
                            {
                                _objEntity1 = _entity1.mssql_t_ihd_synchronous_invoice_logs.Where(p => p.PK_SYNCHRONOUS_LOGS == _obj.PK_SYNCHRONOUS_LOGS).FirstOrDefault();
                                if (_objEntity1 != null)
                                    _objEntity1 = CloneObject._copyPropertiesTo(_obj, _objEntity1);
                            }
                            if (_entity1.SaveChanges() >= 0)
                                _return = true;
                        }
                        break;
                }
                return _return;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// delete data
        /// </summary>
        /// <param name="_obj"></param>
        /// <returns></returns>
        public static bool _delete(objSettings _objSettings, InvoiceSynchronousLogsModel _obj)
        {
            try
            {
                bool _return = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var _entity = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // Where plus ToList handles zero or several rows with the same key. When
                            // nothing matches, SaveChanges writes nothing and the method still returns
                            // true; only an exception stops it from returning.
                            var _entities = _entity.mysql_t_ihd_synchronous_invoice_logs.Where(p => p.PK_SYNCHRONOUS_LOGS == _obj.PK_SYNCHRONOUS_LOGS).ToList();
                            if (_entities.Count > 0)
                            {
                                foreach (var _objEntity in _entities)
                                {
                                    _entity.mysql_t_ihd_synchronous_invoice_logs.Remove(_objEntity);
                                }
                            }
                            _entity.SaveChanges();
                        }
                        _return = true;
                        break;
                    case "SqlServer":
                        using (var _entity1 = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _entities1 = _entity1.mssql_t_ihd_synchronous_invoice_logs.Where(p => p.PK_SYNCHRONOUS_LOGS == _obj.PK_SYNCHRONOUS_LOGS).ToList();
                            if (_entities1.Count > 0)
                            {
                                foreach (var _objEntity in _entities1)
                                {
                                    _entity1.mssql_t_ihd_synchronous_invoice_logs.Remove(_objEntity);
                                }
                            }
                            _entity1.SaveChanges();
                        }
                        _return = true;
                        break;
                }
                return _return;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Convert to List<MyClass>
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static List<InvoiceSynchronousLogsModel> ConvertIEnumerate(List<mysql_t_ihd_synchronous_invoice_logs> source)
        {
            // Builds one model per row in the source order through the MySQL constructor; a null
            // source makes the foreach throw a NullReferenceException.
            List<InvoiceSynchronousLogsModel> _lstReturn = new List<InvoiceSynchronousLogsModel>();
            foreach (var _item in source)
            {
                _lstReturn.Add(new InvoiceSynchronousLogsModel(_item));
            }
            return _lstReturn;
        }

        /// <summary>
        /// The overload is chosen by the compile-time type of the list, which is why both database
        /// branches in the methods above can call ConvertIEnumerate with the same name.
        /// </summary>
        public static List<InvoiceSynchronousLogsModel> ConvertIEnumerate(List<mssql_t_ihd_synchronous_invoice_logs> source)
        {
            List<InvoiceSynchronousLogsModel> _lstReturn = new List<InvoiceSynchronousLogsModel>();
            foreach (var _item in source)
            {
                _lstReturn.Add(new InvoiceSynchronousLogsModel(_item));
            }
            return _lstReturn;
        }
        #endregion

    }
}
