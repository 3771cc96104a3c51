/*
 * Reads, writes and deletes named settings rows and maps them between this model and the MySQL and
 * SQL Server entity types. Every database method first reads
 * _objSettings._oConnectionType.ConnectionType and then takes either the "MySqlServer" or the
 * "SqlServer" branch; any other value skips both, so loaders return an empty list and writers
 * return false. Loading by name builds a raw SQL string, while the other methods go through the
 * generated entity contexts, and ConvertIEnumerate turns the entity rows into ConfigModel objects.
 * When _oSystemPara.IsLoginBySeller is set, loads and name-based saves also match FK_ACCOUNT
 * against _oServerConfigHoaDon.UserName, which keeps each seller's settings apart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// The class derives from the MySQL entity type, so it has the same PK_CONFIG, FK_ACCOUNT,
    /// C_NAME, C_VALUE, C_DEFAULT and C_EXPAND properties, and it can be passed to
    /// _copyPropertiesTo as the source for either entity type. ICloneable supports _cloneList.
    /// </summary>
    public class ConfigModel : IXVILIA.LIB.Database.MySql.mysql_t_efylib_config, ICloneable
    {
        #region ----- DEFINE ------

        /// <summary>
        /// Sets every text field except FK_ACCOUNT to an empty string. FK_ACCOUNT keeps whatever
        /// the base type gives it, and _update and _updateByName fill it from the logged-in user
        /// name when it is blank.
        /// </summary>
        public ConfigModel()
        {
            PK_CONFIG = string.Empty;

            C_NAME = string.Empty;
            C_VALUE = string.Empty;
            C_DEFAULT = string.Empty;
            C_EXPAND = string.Empty;
        }

        /// <summary>
        /// Builds a model from a MySQL row. Each value goes through vString._getValueToString, the
        /// same step the converters below use, so both directions treat the values alike.
        /// </summary>
        public ConfigModel(IXVILIA.LIB.Database.MySql.mysql_t_efylib_config _item)
        {
            PK_CONFIG = IXVILIA.LIB.Library.vString._getValueToString(_item.PK_CONFIG); ;
            FK_ACCOUNT = IXVILIA.LIB.Library.vString._getValueToString(_item.FK_ACCOUNT);
            C_NAME = IXVILIA.LIB.Library.vString._getValueToString(_item.C_NAME);
            C_VALUE = IXVILIA.LIB.Library.vString._getValueToString(_item.C_VALUE);
            C_DEFAULT = IXVILIA.LIB.Library.vString._getValueToString(_item.C_DEFAULT);
            C_EXPAND = IXVILIA.LIB.Library.vString._getValueToString(_item.C_EXPAND);
        }

        /// <summary>
        /// Mirrors the MySQL constructor for a SQL Server row, so ConvertIEnumerate can map either
        /// database's rows in the same way.
        /// </summary>
        public ConfigModel(IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_config _item)
        {
            PK_CONFIG = IXVILIA.LIB.Library.vString._getValueToString(_item.PK_CONFIG); ;
            FK_ACCOUNT = IXVILIA.LIB.Library.vString._getValueToString(_item.FK_ACCOUNT);
            C_NAME = IXVILIA.LIB.Library.vString._getValueToString(_item.C_NAME);
            C_VALUE = IXVILIA.LIB.Library.vString._getValueToString(_item.C_VALUE);
            C_DEFAULT = IXVILIA.LIB.Library.vString._getValueToString(_item.C_DEFAULT);
            C_EXPAND = IXVILIA.LIB.Library.vString._getValueToString(_item.C_EXPAND);
        }

        /// <summary>
        /// Chuyển đổi một đối tượng thành đối tượng khác
        /// </summary>
        /// <param name="_item">Đối tượng nguồn</param>
        /// <returns>Đối tượng sau khi chuyển đổi</returns>
        public static IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_config mssql_t_efylib_config(ConfigModel _item, IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_config _in)
        {
            // The caller may pass an entity it already holds so that entity is filled in place, or
            // pass null to get a new one. In both cases the filled object is returned.
            if (_in == null) _in = new IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_config();
            // Unlike _update, this copies PK_CONFIG too, so the target takes the model's key
            // rather than keeping its own.
            _in.PK_CONFIG = IXVILIA.LIB.Library.vString._getValueToString(_item.PK_CONFIG); ;
            _in.FK_ACCOUNT = IXVILIA.LIB.Library.vString._getValueToString(_item.FK_ACCOUNT);
            _in.C_NAME = IXVILIA.LIB.Library.vString._getValueToString(_item.C_NAME);
            _in.C_VALUE = IXVILIA.LIB.Library.vString._getValueToString(_item.C_VALUE);
            _in.C_DEFAULT = IXVILIA.LIB.Library.vString._getValueToString(_item.C_DEFAULT);
            _in.C_EXPAND = IXVILIA.LIB.Library.vString._getValueToString(_item.C_EXPAND);

            return _in;
        }

        /// <summary>
        /// Chuyển đổi một đối tượng thành đối tượng khác
        /// </summary>
        /// <param name="_item">Đối tượng nguồn</param>
        /// <returns>Đối tượng sau khi chuyển đổi</returns>
        public static IXVILIA.LIB.Database.MySql.mysql_t_efylib_config mysql_t_efylib_config(ConfigModel _item, IXVILIA.LIB.Database.MySql.mysql_t_efylib_config _in)
        {
            // Does the same as the SQL Server converter above for the MySQL entity type, including
            // overwriting PK_CONFIG.
            if (_in == null) _in = new IXVILIA.LIB.Database.MySql.mysql_t_efylib_config();
            _in.PK_CONFIG = IXVILIA.LIB.Library.vString._getValueToString(_item.PK_CONFIG); ;
            _in.FK_ACCOUNT = IXVILIA.LIB.Library.vString._getValueToString(_item.FK_ACCOUNT);
            _in.C_NAME = IXVILIA.LIB.Library.vString._getValueToString(_item.C_NAME);
            _in.C_VALUE = IXVILIA.LIB.Library.vString._getValueToString(_item.C_VALUE);
            _in.C_DEFAULT = IXVILIA.LIB.Library.vString._getValueToString(_item.C_DEFAULT);
            _in.C_EXPAND = IXVILIA.LIB.Library.vString._getValueToString(_item.C_EXPAND);

            return _in;
        }


        public object Clone()
        {
            // MemberwiseClone gives each copy its own field slots, so assigning a property on the
            // clone leaves the original unchanged.
            return this.MemberwiseClone();
        }

        // copy list object
        public static List<ConfigModel> _cloneList(List<ConfigModel> lst)
        {
            // A null input gives an empty list rather than null, so callers can iterate the result
            // without a check.
            List<ConfigModel> result = new List<ConfigModel>();
            if (lst != null)
            {
                foreach (var item in lst)
                {
                    result.Add((ConfigModel)item.Clone());
                }
            }

            return result;
        }

        // escape a value for use inside a quoted SQL string literal
        private static string _escapeSqlValue(string value, bool isMySql)
        {
            // Doubles each single quote so the value can sit inside a '...' literal. For example,
            // O'Neil becomes O''Neil. A null value becomes an empty string.
            string s = (value ?? "").Replace("'", "''");
            // MySQL treats a backslash as an escape character inside string literals by default,
            // so backslashes are doubled for it. SQL Server does not, so its value is left as it
            // is.
            if (isMySql) s = s.Replace("\\", "\\\\");
            return s;
        }

        /// <summary>
        /// load data from database by name
        /// </summary>
        public static List<ConfigModel> _loadDataByName(IXVILIA.LIB.Library.objSettings _objSettings, string name)
        {
            List<ConfigModel> lst = new List<ConfigModel>();
            try
            {
                // Any connection type other than "MySqlServer" selects the SQL Server table name
                // here, unlike the switch-based methods, which do nothing for an unknown type.
                bool isMySql = _objSettings._oConnectionType.ConnectionType == "MySqlServer";
                string sql = "select * from " + (isMySql ? "mysql_t_efylib_config" : "mssql_t_efylib_config");

                // For example, name ab'c gives: select * from mysql_t_efylib_config where C_NAME
                // ='ab''c'.
                sql += " where C_NAME ='" + _escapeSqlValue(name, isMySql) + "'";
                // The account filter is added only when _oSystemPara exists and IsLoginBySeller is
                // set. Otherwise rows with this name for every account are returned.
                if (_objSettings._oSystemPara != null)
                    if (_objSettings._oSystemPara.IsLoginBySeller) sql += " and FK_ACCOUNT = '" + _escapeSqlValue(_objSettings._oServerConfigHoaDon.UserName, isMySql) + "'";
                // The result is read with AsEnumerable and Field, so it is treated as a table of
                // rows with these column names.
                var obj = IXVILIA.LIB.Library.Db._querySqlStringDataSet(_objSettings, sql);
                if (obj != null)
                {
                    // Field<string> gives null for a database null, so missing columns come
                    // through as null strings here rather than the empty strings the constructors
                    // set.
                    lst = (from row in obj.AsEnumerable()
                           select new ConfigModel
                           {
                               PK_CONFIG = row.Field<string>("PK_CONFIG"),
                               C_NAME = row.Field<string>("C_NAME"),
                               C_VALUE = row.Field<string>("C_VALUE"),
                               FK_ACCOUNT = row.Field<string>("FK_ACCOUNT"),
                               C_EXPAND = row.Field<string>("C_EXPAND"),
                               C_DEFAULT = row.Field<string>("C_DEFAULT"),
                           }).ToList();
                }
                return lst;
            }
            catch
            {
                // Any failure, including a bad query or a cast error in Field, is swallowed and
                // the list built so far is returned. That list is empty unless the exception came
                // after the assignment.
                return lst;
            }
        }

        /// <summary>
        /// load data from database by expand
        /// </summary>
        public static List<ConfigModel> _loadDataByExpand(IXVILIA.LIB.Library.objSettings _objSettings, string _expand)
        {
            List<ConfigModel> lst = new List<ConfigModel>();
            try
            {
                // Each branch opens a new entity context from the connection settings.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    ///////////////////////////////////////////////////////////////////////////////////
                    /////                            Ο MySqlServer Ο                            ///////
                    ///////////////////////////////////////////////////////////////////////////////////
                    case "MySqlServer":
                        {
                            var _iEntities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                            // The unfiltered query always runs first. When seller login is on, a
                            // second query that also matches FK_ACCOUNT replaces its result.
                            var _entity = _iEntities.mysql_t_efylib_config.Where(p => p.C_EXPAND == _expand).ToList();
                            if (_objSettings._oSystemPara != null)
                                if (_objSettings._oSystemPara.IsLoginBySeller) _entity = _iEntities.mysql_t_efylib_config.Where(p => p.C_EXPAND == _expand && p.FK_ACCOUNT == _objSettings._oServerConfigHoaDon.UserName).ToList();
                            lst = ConvertIEnumerate(_entity);
                        }
                        break; 


                    ///////////////////////////////////////////////////////////////////////////////////
                    /////                            Ο SqlServer Ο                              ///////
                    ///////////////////////////////////////////////////////////////////////////////////
                    case "SqlServer":
                        {
                            var _iEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                            var _entity = _iEntities.mssql_t_efylib_config.Where(p => p.C_EXPAND == _expand).ToList();
                            if (_objSettings._oSystemPara != null)
                                if (_objSettings._oSystemPara.IsLoginBySeller) _entity = _iEntities.mssql_t_efylib_config.Where(p => p.C_EXPAND == _expand && p.FK_ACCOUNT == _objSettings._oServerConfigHoaDon.UserName).ToList();
                            lst = ConvertIEnumerate(_entity);
                        }
                        break;
                }
                return lst;
            }
            catch (Exception)
            {
                // Errors here are rethrown unchanged to the caller, unlike _loadDataByName, which
                // hides them.
                throw;
            }
        }               

        /// <summary>
        /// load data from database by name and expand
        /// </summary>
        public static List<ConfigModel> _loadDataByNameAndExpand(IXVILIA.LIB.Library.objSettings _objSettings, ConfigModel _obj)
        {
            List<ConfigModel> lst = new List<ConfigModel>();
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    ///////////////////////////////////////////////////////////////////////////////////
                    /////                            Ο MySqlServer Ο                            ///////
                    ///////////////////////////////////////////////////////////////////////////////////
                    case "MySqlServer":
                        {
                            var _iEntities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                            // Both C_NAME and C_EXPAND must match exactly. No account filter is
                            // applied here, whatever IsLoginBySeller says.
                            var _entity = _iEntities.mysql_t_efylib_config.Where(p => p.C_NAME == _obj.C_NAME && p.C_EXPAND == _obj.C_EXPAND).ToList();
                            lst = ConvertIEnumerate(_entity);
                        }
                        break;


                    ///////////////////////////////////////////////////////////////////////////////////
                    /////                            Ο SqlServer Ο                              ///////
                    ///////////////////////////////////////////////////////////////////////////////////
                    case "SqlServer":
                        {
                            var _iEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                            var _entity = _iEntities.mssql_t_efylib_config.Where(p => p.C_NAME == _obj.C_NAME && p.C_EXPAND == _obj.C_EXPAND).ToList();
                            lst = ConvertIEnumerate(_entity);
                        }
                        break;
                }
                return lst;
            }
            catch (Exception ex)
            {
                // The error is passed to Publib._showError and an empty list is returned, so
                // callers cannot tell a failure from having no matches.
                IXVILIA.LIB.Library.Publib._showError(ex);
                return lst;
            }
        }

        /// <summary>
        /// check exist object ConfigModel in database
        /// </summary>
        public static bool _checkExist(IXVILIA.LIB.Library.objSettings _objSettings, ConfigModel _obj)
        {
            bool b = false;
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    ///////////////////////////////////////////////////////////////////////////////////
                    /////                            Ο MySqlServer Ο                            ///////
                    ///////////////////////////////////////////////////////////////////////////////////
                    case "MySqlServer":
                        {
                            var _iEntities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                            // Existence is decided by C_NAME alone. A row for any account counts,
                            // even with seller login on.
                            var _entity = _iEntities.mysql_t_efylib_config.FirstOrDefault(p => p.C_NAME == _obj.C_NAME);
                            if (_entity != null) b = true;
                        }
                        break;



                    ///////////////////////////////////////////////////////////////////////////////////
                    /////                            Ο SqlServer Ο                              ///////
                    ///////////////////////////////////////////////////////////////////////////////////
                    case "SqlServer":
                        {
                            var _iEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                            var _entity = _iEntities.mssql_t_efylib_config.FirstOrDefault(p => p.C_NAME == _obj.C_NAME);
                            if (_entity != null) b = true;
                        }
                        break;

                }
                return b;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// insert or update object ConfigModel in database
        /// </summary>
        public static bool _update(IXVILIA.LIB.Library.objSettings _objSettings, ConfigModel _obj, bool _isEdit)
        {
            bool b = false;
            try
            {
                // A blank FK_ACCOUNT is filled with the current user name, or with an empty value
                // when there is no server config. This changes the caller's object as well as the
                // saved row.
                if (IXVILIA.LIB.Library.vString._getValueToString(_obj.FK_ACCOUNT) == "") _obj.FK_ACCOUNT = IXVILIA.LIB.Library.vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    ///////////////////////////////////////////////////////////////////////////////////
                    /////                            Ο MySqlServer Ο                            ///////
                    ///////////////////////////////////////////////////////////////////////////////////
                    case "MySqlServer":
                        {
                            var _iEntities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                            // Rows are matched by primary key. The _isEdit argument does not
                            // affect which path is taken.
                            var _entity = _iEntities.mysql_t_efylib_config.FirstOrDefault(p => p.PK_CONFIG == _obj.PK_CONFIG);
                            if ((_entity != null))
                            {
                                // The row's key is saved before the copy and restored after it, so
                                // an update never changes PK_CONFIG even if the copy wrote the
                                // model's key.
                                string PK_CONFIG = _entity.PK_CONFIG;
                                IXVILIA.LIB.Library.CloneObject._copyPropertiesTo<ConfigModel, IXVILIA.LIB.Database.MySql.mysql_t_efylib_config>(_obj, _entity);
                                _entity.PK_CONFIG = PK_CONFIG;
                            }
                            else
                            {
                                _entity = new IXVILIA.LIB.Database.MySql.mysql_t_efylib_config();
                                // A new row gets a fresh GUID string as its key when the model has
                                // none. The key is written back into _obj, so after an insert the
                                // caller can see the assigned key.
                                if (IXVILIA.LIB.Library.vString._getValueToString(_obj.PK_CONFIG) == "") _obj.PK_CONFIG = Guid.NewGuid().ToString();
                                IXVILIA.LIB.Library.CloneObject._copyPropertiesTo<ConfigModel, IXVILIA.LIB.Database.MySql.mysql_t_efylib_config>(_obj, _entity);
                                _iEntities.mysql_t_efylib_config.Add(_entity);                                
                            }
                            // SaveChanges returns the number of written entries, which is never
                            // negative, so any save that does not throw sets the result to true.
                            if (_iEntities.SaveChanges() >= 0) b = true;
                        }
                        break;



                    ///////////////////////////////////////////////////////////////////////////////////
                    /////                            Ο SqlServer Ο                              ///////
                    ///////////////////////////////////////////////////////////////////////////////////
                    case "SqlServer":
                        {
                            // Only SqlException is handled here. It is reported through
                            // Publib._showError and the method returns false. Any other exception
                            // reaches the outer catch and is rethrown.
                            try
                            {
                                var _iEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                                var _entity = _iEntities.mssql_t_efylib_config.FirstOrDefault(p => p.PK_CONFIG == _obj.PK_CONFIG);
                                if ((_entity != null))
                                {
                                    string PK_CONFIG = _entity.PK_CONFIG;
                                    IXVILIA.LIB.Library.CloneObject._copyPropertiesTo<ConfigModel, IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_config>(_obj, _entity);
                                    _entity.PK_CONFIG = PK_CONFIG;
                                }
                                else
                                {
                                    _entity = new IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_config();
                                    if (IXVILIA.LIB.Library.vString._getValueToString(_obj.PK_CONFIG) == "") _obj.PK_CONFIG = Guid.NewGuid().ToString();
                                    IXVILIA.LIB.Library.CloneObject._copyPropertiesTo<ConfigModel, IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_config>(_obj, _entity);
                                    _iEntities.mssql_t_efylib_config.Add(_entity);
                                }
                                if (_iEntities.SaveChanges() >= 0) b = true;
                            }
                            catch (SqlException ex)
                            {
                                IXVILIA.LIB.Library.Publib._showError(ex);
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return b;
        }

        /// <summary>
        /// insert or update object ConfigModel in database by name
        /// </summary>
        public static bool _updateByName(IXVILIA.LIB.Library.objSettings _objSettings, ConfigModel _obj)
        {
            bool b = false;
            try
            {
                // Fills a blank account in the same way as _update, before the lookup below uses
                // it.
                if (IXVILIA.LIB.Library.vString._getValueToString(_obj.FK_ACCOUNT) == "") _obj.FK_ACCOUNT = IXVILIA.LIB.Library.vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    ///////////////////////////////////////////////////////////////////////////////////
                    /////                            Ο MySqlServer Ο                            ///////
                    ///////////////////////////////////////////////////////////////////////////////////
                    case "MySqlServer":
                        {
                            var _iEntities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                            var _entity = _iEntities.mysql_t_efylib_config.FirstOrDefault(p => p.C_NAME == _obj.C_NAME);
                            // With seller login on, the name-only match is replaced by a name plus
                            // account match. If user A already has "X" and user B saves "X", B
                            // finds no row, so a separate row is inserted for B instead of
                            // overwriting A's row.
                            if (_objSettings._oSystemPara != null)
                                if (_objSettings._oSystemPara.IsLoginBySeller) _entity = _iEntities.mysql_t_efylib_config.FirstOrDefault(p => p.C_NAME == _obj.C_NAME && p.FK_ACCOUNT == _obj.FK_ACCOUNT);
                            if ((_entity != null))
                            {
                                string PK_CONFIG = _entity.PK_CONFIG;
                                IXVILIA.LIB.Library.CloneObject._copyPropertiesTo<ConfigModel, IXVILIA.LIB.Database.MySql.mysql_t_efylib_config>(_obj, _entity);
                                // An existing row keeps its own key. The model's PK_CONFIG, if it
                                // has one, is only used when a new row is inserted.
                                _entity.PK_CONFIG = PK_CONFIG;
                            }
                            else
                            {
                                _entity = new IXVILIA.LIB.Database.MySql.mysql_t_efylib_config();
                                if (IXVILIA.LIB.Library.vString._getValueToString(_obj.PK_CONFIG) == "") _obj.PK_CONFIG = Guid.NewGuid().ToString();
                                IXVILIA.LIB.Library.CloneObject._copyPropertiesTo<ConfigModel, IXVILIA.LIB.Database.MySql.mysql_t_efylib_config>(_obj, _entity);
                                _iEntities.mysql_t_efylib_config.Add(_entity);
                            }
                            if (_iEntities.SaveChanges() >= 0) b = true;
                        }
                        break;



                    ///////////////////////////////////////////////////////////////////////////////////
                    /////                            Ο SqlServer Ο                              ///////
                    ///////////////////////////////////////////////////////////////////////////////////
                    case "SqlServer":
                        {
                            try
                            {
                                var _iEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                                var _entity = _iEntities.mssql_t_efylib_config.FirstOrDefault(p => p.C_NAME == _obj.C_NAME);
                                // Same seller-specific lookup as the MySQL branch. A null here
                                // leads to an insert, never to an update of another account's row.
                                if (_objSettings._oSystemPara != null)
                                    if (_objSettings._oSystemPara.IsLoginBySeller) _entity = _iEntities.mssql_t_efylib_config.FirstOrDefault(p => p.C_NAME == _obj.C_NAME && p.FK_ACCOUNT == _obj.FK_ACCOUNT);
                                if ((_entity != null))
                                {
                                    string PK_CONFIG = _entity.PK_CONFIG;
                                    IXVILIA.LIB.Library.CloneObject._copyPropertiesTo<ConfigModel, IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_config>(_obj, _entity);
                                    _entity.PK_CONFIG = PK_CONFIG;
                                }
                                else
                                {
                                    _entity = new IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_config();
                                    if (IXVILIA.LIB.Library.vString._getValueToString(_obj.PK_CONFIG) == "") _obj.PK_CONFIG = Guid.NewGuid().ToString();
                                    IXVILIA.LIB.Library.CloneObject._copyPropertiesTo<ConfigModel, IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_config>(_obj, _entity);
                                    _iEntities.mssql_t_efylib_config.Add(_entity);
                                }
                                if (_iEntities.SaveChanges() >= 0) b = true;
                            }
                            catch (SqlException ex)
                            {
                                IXVILIA.LIB.Library.Publib._showError(ex);
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return b;
        }

        /// <summary>
        /// delete row ConfigModel
        /// </summary> 
        public static bool _delete(IXVILIA.LIB.Library.objSettings _objSettings, ConfigModel _obj)
        {
            bool b = false;
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    ///////////////////////////////////////////////////////////////////////////////////
                    /////                            Ο MySqlServer Ο                            ///////
                    ///////////////////////////////////////////////////////////////////////////////////
                    case "MySqlServer":
                        {
                            var _iEntities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                            // Only the first row with this C_NAME is removed. With seller login on,
                            // it must also belong to the current account. Other rows sharing the
                            // name stay in place.
                            var _entity = _iEntities.mysql_t_efylib_config.FirstOrDefault(p => p.C_NAME == _obj.C_NAME);
                            if (_objSettings._oSystemPara != null)
                                if (_objSettings._oSystemPara.IsLoginBySeller) _entity = _iEntities.mysql_t_efylib_config.FirstOrDefault(p => p.C_NAME == _obj.C_NAME && p.FK_ACCOUNT == _objSettings._oServerConfigHoaDon.UserName);
                            if (_entity != null) _iEntities.mysql_t_efylib_config.Remove(_entity);
                            // SaveChanges runs even when nothing matched, so deleting a name that
                            // does not exist still returns true.
                            _iEntities.SaveChanges();
                            b = true;
                        }
                        break;



                    ///////////////////////////////////////////////////////////////////////////////////
                    /////                            Ο SqlServer Ο                              ///////
                    ///////////////////////////////////////////////////////////////////////////////////
                    case "SqlServer":
                        {
                            var _iEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                            var _entity = _iEntities.mssql_t_efylib_config.FirstOrDefault(p => p.C_NAME == _obj.C_NAME);
                            if (_objSettings._oSystemPara != null)
                                if (_objSettings._oSystemPara.IsLoginBySeller) _entity = _iEntities.mssql_t_efylib_config.FirstOrDefault(p => p.C_NAME == _obj.C_NAME && p.FK_ACCOUNT == _objSettings._oServerConfigHoaDon.UserName);
                            if (_entity != null) _iEntities.mssql_t_efylib_config.Remove(_entity);
                            _iEntities.SaveChanges();
                            b = true;
                        }
                        break;
                }
                return b;
            }
            catch (Exception)
            {
                // Database errors are rethrown, so false is returned only when the connection type
                // matches neither branch.
                throw;
            }
        }

        #endregion

        #region ----- PROCEDURE ------

        // list ConfigModel from MySqlServer
        public static List<ConfigModel> ConvertIEnumerate(List<IXVILIA.LIB.Database.MySql.mysql_t_efylib_config> source)
        {
            // Keeps the row order of the source. An empty source list gives an empty result.
            List<ConfigModel> dest = new List<ConfigModel>();
            foreach (var items in source)
            {
                dest.Add(new ConfigModel(items));
            }
            return dest;
        }

        // list ConfigModel from SqlServer
        public static List<ConfigModel> ConvertIEnumerate(List<IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_config> source)
        {
            // Same mapping for SQL Server rows, through the SQL Server constructor overload.
            List<ConfigModel> dest = new List<ConfigModel>();
            foreach (var items in source)
            {
                dest.Add(new ConfigModel(items));
            }
            return dest;
        }

        #endregion

    }
}
