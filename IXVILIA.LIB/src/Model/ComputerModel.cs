/*
 * Wraps a workstation record and adds display properties, a numeric version and static data-access
 * helpers that work against either MySQL or SQL Server. Every static method reads
 * _objSettings._oConnectionType.ConnectionType, branches on "MySqlServer" or "SqlServer", and
 * opens a fresh entity context for that one call. Any other value falls through to an empty list,
 * null or false. Rows from either provider become ComputerModel through the copy constructors (via
 * ConvertIEnumerate) or through CloneObject._copyPropertiesTo, and writes copy the model back onto
 * the provider's entity. Exceptions from the contexts are rethrown unchanged.
 */
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Because it inherits the MySQL entity type, the model carries the same column properties, and
    /// that shape serves rows from both providers; ICloneable backs _cloneList.
    /// </summary>
    public class ComputerModel : Database.MySql.mysql_t_ihd_computer, ICloneable
    {
        /// <summary>
        /// Neither constructor sets this, so it is false on every model built here.
        /// </summary>
        public bool Select { get; set; }
        /// <summary>
        /// Recomputed on every read from C_VERSION through ConvertObject._convertVersionToInt;
        /// _getComputerByVersionServerLast compares these numbers with Max and equality, so which
        /// server counts as newest depends entirely on that conversion.
        /// </summary>
        public long _version
        {
            get { return ConvertObject._convertVersionToInt(this.C_VERSION); }
        }
        /// <summary>
        /// Yields "x" when the C_IS_SERVER text converts to true, and an empty string otherwise, so
        /// a grid column shows a mark only for server machines.
        /// </summary>
        public string isServerDisplay
        {
            get { return NumberUtils._attemptConvertBool(C_IS_SERVER) ? "x" : ""; }
        }
        public string isUpdateFromServerLocalDisplay
        {
            get { return NumberUtils._attemptConvertBool(C_IS_UPDATE_FROM_SERVER_LOCAL) ? "x" : ""; }
        }
        public string StatusDisplay
        {
            get {
                string _value = "";
                // Only the three listed codes get text; any other code, including null (a null
                // string goes to default in a C# switch), gives an empty string.
                switch(C_STATUS)
                {
                    case "DA_CAP_NHAT":
                        _value = "Đã cập nhật";
                        break;
                    case "CAP_NHAT_LAI":
                        _value = "Cập nhật lại";
                        break;
                    case "NGUNG_CAP_NHAT":
                        _value = "Ngừng cập nhật";
                        break;
                    default: break;
                }
                return _value;
            }
        }
        public ComputerModel() { }
        /// <summary>
        /// Passes every text column through vString._getValueToString and copies the two dates as
        /// they are; when a column is added, this constructor and the SQL Server one must change
        /// together or the two providers will give differently filled models.
        /// </summary>
        public ComputerModel(Database.MySql.mysql_t_ihd_computer _item)
        {
            PK_ID = vString._getValueToString(_item.PK_ID);
            C_COMPUTER_NAME = vString._getValueToString(_item.C_COMPUTER_NAME);
            C_IS_SERVER = vString._getValueToString(_item.C_IS_SERVER);
            C_VERSION = vString._getValueToString(_item.C_VERSION);
            C_COMPUTER_IP = vString._getValueToString(_item.C_COMPUTER_IP);
            C_CREATE_DATE = _item.C_CREATE_DATE;
            C_UPDATE_DATE = _item.C_UPDATE_DATE;
            C_VERSION_WINDOW = vString._getValueToString(_item.C_VERSION_WINDOW);
            C_VERSION_DOTNET = vString._getValueToString(_item.C_VERSION_DOTNET);
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_PATH_FILE_UPDATE = vString._getValueToString(_item.C_PATH_FILE_UPDATE);
            C_IS_UPDATE_FROM_SERVER_LOCAL = vString._getValueToString(_item.C_IS_UPDATE_FROM_SERVER_LOCAL);
            C_IS_SYNCHRONOUS = vString._getValueToString(_item.C_IS_SYNCHRONOUS);
        }
        /// <summary>
        /// Mirrors the MySQL constructor field for field, so rows from either provider come out
        /// identical in shape.
        /// </summary>
        public ComputerModel(Database.SqlServer.mssql_t_ihd_computer _item)
        {
            PK_ID = vString._getValueToString(_item.PK_ID);
            C_COMPUTER_NAME = vString._getValueToString(_item.C_COMPUTER_NAME);
            C_IS_SERVER = vString._getValueToString(_item.C_IS_SERVER);
            C_VERSION = vString._getValueToString(_item.C_VERSION);
            C_COMPUTER_IP = vString._getValueToString(_item.C_COMPUTER_IP);
            C_CREATE_DATE = _item.C_CREATE_DATE;
            C_UPDATE_DATE = _item.C_UPDATE_DATE;
            C_VERSION_WINDOW = vString._getValueToString(_item.C_VERSION_WINDOW);
            C_VERSION_DOTNET = vString._getValueToString(_item.C_VERSION_DOTNET);
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_PATH_FILE_UPDATE = vString._getValueToString(_item.C_PATH_FILE_UPDATE);
            C_IS_UPDATE_FROM_SERVER_LOCAL = vString._getValueToString(_item.C_IS_UPDATE_FROM_SERVER_LOCAL);
            C_IS_SYNCHRONOUS = vString._getValueToString(_item.C_IS_SYNCHRONOUS);
        }
        /// <summary>
        /// MemberwiseClone makes a shallow copy: assigning a property on the clone leaves the
        /// original unchanged, but any reference-typed object the original holds is shared.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// A null input gives an empty list, never null; each element is cloned, so reassigning
        /// properties on the result does not touch the source items, and a null element throws
        /// NullReferenceException.
        /// </summary>
        public static List<ComputerModel> _cloneList(List<ComputerModel> lst)
        {
            List<ComputerModel> _result = new List<ComputerModel>();
            if (lst != null)
            {
                foreach (ComputerModel combo in lst)
                {
                    _result.Add((ComputerModel)combo.Clone());
                }

            }
            return _result;
        }
        /// <summary>
        /// Returns every row of the computer table as models, or an empty list when the connection
        /// type matches neither case; the catch only rethrows, keeping the original stack trace.
        /// </summary>
        public static List<ComputerModel> _loadData(Library.objSettings _objSettings)
        {
            try
            {
                List<ComputerModel> _result = new List<ComputerModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (Database.MySql.mysql_ihoadonEntities _conn = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // ToList materialises the whole table before conversion, so this path
                            // always reads every row.
                            List<Database.MySql.mysql_t_ihd_computer> lst = _conn.mysql_t_ihd_computer.ToList();
                            _result = ConvertIEnumerate(lst);
                        }
                        break;
                    case "SqlServer":
                        using (Database.SqlServer.mssql_ihoadonEntities _connMSSQL = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            List<Database.SqlServer.mssql_t_ihd_computer> _lstMSSQL = _connMSSQL.mssql_t_ihd_computer.ToList();
                            _result = ConvertIEnumerate(_lstMSSQL);
                        }
                        break;
                    default: break;
                }
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// The id is matched against PK_ID of the computer table. A match is copied onto a fresh
        /// model and returned; a missing row or an unknown connection type ends in the final return
        /// null, so callers must check for null.
        /// </summary>
        public static ComputerModel _getComputerById(Library.objSettings _objSettings, string invoiceId)
        {
            ComputerModel _result = new ComputerModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    using (Database.MySql.mysql_ihoadonEntities _conn = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        var invoice = _conn.mysql_t_ihd_computer.Where(p => p.PK_ID == invoiceId).FirstOrDefault();
                        if (invoice != null)
                        {
                            _result = CloneObject._copyPropertiesTo<Database.MySql.mysql_t_ihd_computer, ComputerModel>(invoice, _result);
                            return _result;
                        }
                    }
                    break;
                case "SqlServer":
                    using (Database.SqlServer.mssql_ihoadonEntities _connSQLServer = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        var invoiceSQLSever = _connSQLServer.mssql_t_ihd_computer.Where(p => p.PK_ID == invoiceId).FirstOrDefault();
                        if (invoiceSQLSever != null)
                        {
                            _result = CloneObject._copyPropertiesTo<Database.SqlServer.mssql_t_ihd_computer, ComputerModel>(invoiceSQLSever, _result);
                            return _result;
                        }
                    }
                    break;
                default: break;
            }
            return null;
        }
        /// <summary>
        /// Loads all rows, keeps those whose C_IS_SERVER converts to true, and returns the one with
        /// the largest _version. Example: server rows with _version 5, 7 and 7 give the first of
        /// the two 7s in the order the query returned them, since no sort is applied; no server
        /// rows, or an unknown connection type, give null.
        /// </summary>
        public static ComputerModel _getComputerByVersionServerLast(Library.objSettings _objSettings)
        {
            ComputerModel _result = new ComputerModel();
            List<ComputerModel> lstComputer = new List<ComputerModel>();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    using (Database.MySql.mysql_ihoadonEntities _conn = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        List<Database.MySql.mysql_t_ihd_computer> lst = _conn.mysql_t_ihd_computer.ToList();
                        lstComputer = ConvertIEnumerate(lst);
                        // The filter runs on the converted list in memory, so the helper call is never
                        // sent to the database as part of the query.
                        lstComputer = lstComputer.Where(p => NumberUtils._attemptConvertBool(p.C_IS_SERVER)).ToList();
                        if (lstComputer != null && lstComputer.Count > 0)
                        {
                            long _max = lstComputer.Max(p => p._version);
                            _result = lstComputer.Where(p => p._version == _max).FirstOrDefault();
                            if (_result != null)
                            {
                                return _result;
                            }
                        }
                    }
                    break;
                case "SqlServer":
                    using (Database.SqlServer.mssql_ihoadonEntities _connMSSQL = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        List<Database.SqlServer.mssql_t_ihd_computer> lstMSSQL = _connMSSQL.mssql_t_ihd_computer.ToList();
                        lstComputer = ConvertIEnumerate(lstMSSQL);
                        lstComputer = lstComputer.Where(p => NumberUtils._attemptConvertBool(p.C_IS_SERVER)).ToList();
                        if (lstComputer != null && lstComputer.Count > 0)
                        {
                            long _max = lstComputer.Max(p => p._version);
                            _result = lstComputer.Where(p => p._version == _max).FirstOrDefault();
                            if (_result != null)
                            {
                                return _result;
                            }
                        }
                    }
                    break;
                default: break;
            }
            return null;
        }
        /// <summary>
        /// With _isEdit false, a new entity filled from _obj is added, so _obj's PK_ID becomes the
        /// new row's key. With _isEdit true, the row with the same PK_ID is looked up and
        /// overwritten; if none exists, nothing is written and the method still returns true.
        /// </summary>
        public static bool _update(Library.objSettings _objSettings, ComputerModel _obj, bool _isEdit)
        {
            try
            {
                bool _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (Database.MySql.mysql_ihoadonEntities _conn = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            Database.MySql.mysql_t_ihd_computer _objNew = new Database.MySql.mysql_t_ihd_computer();
                            if (!_isEdit)
                            {
                                _objNew = Library.CloneObject._copyPropertiesTo<ComputerModel, Database.MySql.mysql_t_ihd_computer>(_obj, new Database.MySql.mysql_t_ihd_computer());
                                _conn.mysql_t_ihd_computer.Add(_objNew);
                            }
                            else
                            {
                                var _computer = _conn.mysql_t_ihd_computer.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                                // Copying onto the entity the context already tracks is what makes
                                // SaveChanges issue an update; no Attach or state change is needed.
                                if (_computer != null)
                                    _computer = Library.CloneObject._copyPropertiesTo<ComputerModel, Database.MySql.mysql_t_ihd_computer>(_obj, _computer);
                            }
                            // SaveChanges returns the number of entries written, so this check holds
                            // whenever the call does not throw; false comes back only for an unknown
                            // connection type.
                            if (_conn.SaveChanges() >= 0)
                                _result = true;
                        }

                        break;
                    case "SqlServer":
                        using (Database.SqlServer.mssql_ihoadonEntities _connMSSQL = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            Database.SqlServer.mssql_t_ihd_computer _objNewMSSQL = Library.CloneObject._copyPropertiesTo<ComputerModel, Database.SqlServer.mssql_t_ihd_computer>(_obj, new Database.SqlServer.mssql_t_ihd_computer());
                            // The same insert-or-overwrite rule as the MySQL branch, except that the
                            // new entity is built before the branch.
                            if (!_isEdit)
                            {
                                _connMSSQL.mssql_t_ihd_computer.Add(_objNewMSSQL);
                            }
                            else
                            {
                                var _cpt = _connMSSQL.mssql_t_ihd_computer.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                                if (_cpt != null)
                                    _cpt = Library.CloneObject._copyPropertiesTo<ComputerModel, Database.SqlServer.mssql_t_ihd_computer>(_obj, _cpt);
                            }
                            if (_connMSSQL.SaveChanges() >= 0)
                                _result = true;
                        }
                        break;
                    default: break;
                }
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Looks up the row by _obj's PK_ID and removes it if found. The result is true even when
        /// no row matched, because SaveChanges with nothing pending simply writes nothing; only an
        /// unknown connection type gives false.
        /// </summary>
        public static bool _delete(Library.objSettings _objSettings, ComputerModel _obj)
        {
            try
            {
                bool _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (Database.MySql.mysql_ihoadonEntities _conn = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _computer = _conn.mysql_t_ihd_computer.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                            if (_computer != null)
                                _conn.mysql_t_ihd_computer.Remove(_computer);
                            _conn.SaveChanges();
                            _result = true;
                        }
                        break;
                    case "SqlServer":
                        using (Database.SqlServer.mssql_ihoadonEntities _connMSSQL = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _cpt = _connMSSQL.mssql_t_ihd_computer.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                            if (_cpt != null)
                                _connMSSQL.mssql_t_ihd_computer.Remove(_cpt);
                            _connMSSQL.SaveChanges();
                            _result = true;
                        }
                        break;
                    default: break;
                }
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Each item goes through the single-item overload, with its own context and its own
        /// SaveChanges, so the deletions are not one transaction. An exception partway through
        /// leaves the earlier rows deleted and is rethrown. A null list throws, and per-item
        /// results are ignored, so the return value is true whenever nothing throws.
        /// </summary>
        public static bool _delete(Library.objSettings _objSettings, List<ComputerModel> _lst)
        {
            try
            {
                bool _result = false;
                foreach (var _obj in _lst)
                {
                    _delete(_objSettings, _obj);
                }
                _result = true;
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #region [ Convert IEnumerate ]
        /// <summary>
        /// Wraps each MySQL row through the copy constructor, keeping source order; a null source
        /// throws.
        /// </summary>
        public static List<ComputerModel> ConvertIEnumerate(List<Database.MySql.mysql_t_ihd_computer> source)
        {
            List<ComputerModel> lst = new List<ComputerModel>();
            foreach (Database.MySql.mysql_t_ihd_computer _obj in source)
            {
                lst.Add(new ComputerModel(_obj));
            }
            return lst;
        }
        /// <summary>
        /// The SQL Server counterpart, which _loadData and _getComputerByVersionServerLast use to
        /// turn materialised rows into models.
        /// </summary>
        public static List<ComputerModel> ConvertIEnumerate(List<Database.SqlServer.mssql_t_ihd_computer> source)
        {
            List<ComputerModel> lst = new List<ComputerModel>();
            foreach (Database.SqlServer.mssql_t_ihd_computer _obj in source)
            {
                lst.Add(new ComputerModel(_obj));
            }
            return lst;
        }
        #endregion
    }
}
