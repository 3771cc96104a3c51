/*
 * Holds one product-group record in a form that both database back ends share, and runs every read
 * and write of the group table through it. Each database method opens a new Entity Framework
 * context for MySQL or SQL Server, chosen by the connection type string in objSettings. Rows come
 * back as GroupGoodsModel instances through the constructors and ConvertIEnumerate, and model
 * values go back out through the static mapping methods. Bulk removal skips the context and sends
 * DELETE statements it builds itself through Db._execSqlString, in batches. No state is shared
 * between calls, and every method passes any error back to its caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using System.Data;
namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Inherits the MySQL entity's columns so one type can carry a row from either database; the
    /// SQL Server entity is mapped onto these same inherited properties.
    /// </summary>
    public class GroupGoodsModel : mysql_t_ihd_group_goods, ICloneable
    {

        /// <summary>
        /// Flag for selection in the user interface only; neither mapping method writes it to an
        /// entity, so it is never stored.
        /// </summary>
        public Boolean Select { get; set; }
        /// <summary>
        /// Read-only label taken from C_STATUS: only the exact text HOAT_DONG gives the first
        /// label, and any other value gives the second.
        /// </summary>
        public string StatusDisPlay {
            get
            {
                return (IXVILIA.LIB.Library.vString._getValueToString(this.C_STATUS) == "HOAT_DONG") ? "Hoạt động" : "Không hoạt động";               
            }       
        }
        #region Init
        public GroupGoodsModel()
        {

        }
        /// <summary>
        /// Builds a model from a MySQL row; every text column goes through
        /// vString._getValueToString, while C_ORDER is assigned unchanged.
        /// </summary>
        public GroupGoodsModel(mysql_t_ihd_group_goods _item)
        {
            this.PK_GROUP_GOODS = vString._getValueToString(_item.PK_GROUP_GOODS);
            this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            this.C_CODE = vString._getValueToString(_item.C_CODE);
            this.C_NAME = vString._getValueToString(_item.C_NAME);
            this.C_ORDER = _item.C_ORDER;
            this.C_NOTE = vString._getValueToString(_item.C_NOTE);
            this.C_STATUS = vString._getValueToString(_item.C_STATUS);
            this.C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }
        /// <summary>
        /// Same conversion for a SQL Server row, so both back ends give models with identical field
        /// handling and the rest of the class need not know which one produced them.
        /// </summary>
        public GroupGoodsModel(mssql_t_ihd_group_goods _item)
        {
            this.PK_GROUP_GOODS = vString._getValueToString(_item.PK_GROUP_GOODS);
            this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            this.C_CODE = vString._getValueToString(_item.C_CODE);
            this.C_NAME = vString._getValueToString(_item.C_NAME);
            this.C_ORDER = _item.C_ORDER;
            this.C_NOTE = vString._getValueToString(_item.C_NOTE);
            this.C_STATUS = vString._getValueToString(_item.C_STATUS);
            this.C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }
        /// <summary>
        /// Writes the model's values onto an entity the caller supplies and returns that same
        /// instance, which lets _update fill a new object for an insert or a tracked one for an
        /// edit. PK_GROUP_GOODS is overwritten too, so on an edit the model's key must equal that
        /// of the row that was found.
        /// </summary>
        public static mysql_t_ihd_group_goods mysql_t_ihd_group_goods(GroupGoodsModel _item, mysql_t_ihd_group_goods _mysql_t_ihd_group_goods)
        {
            _mysql_t_ihd_group_goods.PK_GROUP_GOODS = vString._getValueToString(_item.PK_GROUP_GOODS);
            _mysql_t_ihd_group_goods.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            _mysql_t_ihd_group_goods.C_CODE = vString._getValueToString(_item.C_CODE);
            _mysql_t_ihd_group_goods.C_NAME = vString._getValueToString(_item.C_NAME);
            _mysql_t_ihd_group_goods.C_ORDER = _item.C_ORDER;
            _mysql_t_ihd_group_goods.C_NOTE = vString._getValueToString(_item.C_NOTE);
            _mysql_t_ihd_group_goods.C_STATUS = vString._getValueToString(_item.C_STATUS);
            return _mysql_t_ihd_group_goods;
        }
        /// <summary>
        /// SQL Server counterpart of the method above, with the same list of fields.
        /// </summary>
        public static mssql_t_ihd_group_goods mssql_t_ihd_group_goods(GroupGoodsModel _item, mssql_t_ihd_group_goods _mssql_t_ihd_group_goods)
        {
            _mssql_t_ihd_group_goods.PK_GROUP_GOODS = vString._getValueToString(_item.PK_GROUP_GOODS);
            _mssql_t_ihd_group_goods.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            _mssql_t_ihd_group_goods.C_CODE = vString._getValueToString(_item.C_CODE);
            _mssql_t_ihd_group_goods.C_NAME = vString._getValueToString(_item.C_NAME);
            _mssql_t_ihd_group_goods.C_ORDER = _item.C_ORDER;
            _mssql_t_ihd_group_goods.C_NOTE = vString._getValueToString(_item.C_NOTE);
            _mssql_t_ihd_group_goods.C_STATUS = vString._getValueToString(_item.C_STATUS);
            return _mssql_t_ihd_group_goods;
        }
        #endregion

        #region Core
        /// <summary>
        /// MemberwiseClone makes a shallow copy; reassigning a property on the clone leaves the
        /// original untouched.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Returns a new list of clones so edits made to a working copy don't reach the source
        /// list; a null input gives an empty list rather than null.
        /// </summary>
        public static List<GroupGoodsModel> _cloneList(List<GroupGoodsModel> lst)
        {
            List<GroupGoodsModel> _lstClone = new List<GroupGoodsModel>();
            if (lst != null)
            {
                foreach (GroupGoodsModel _obj in lst)
                {
                    _lstClone.Add((GroupGoodsModel)_obj.Clone());
                }
            }
            return _lstClone;
        }
        #endregion

        #region Database
        /// <summary>
        /// Reads the whole group table sorted by C_CODE. The connection type string picks the back
        /// end; a value other than MySqlServer or SqlServer matches no case, and an empty list
        /// comes back.
        /// </summary>
        public static List<GroupGoodsModel> _loadData(objSettings _objSettings)
        {
            List<GroupGoodsModel> _lst = new List<GroupGoodsModel>();
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities mysqlEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // ToList runs the query here, before conversion, so the models are built
                            // from rows already in memory.
                            var resultMySql = mysqlEntities.mysql_t_ihd_group_goods.OrderBy(p => p.C_CODE).ToList();
                            _lst = ConvertIEnumerate(resultMySql);
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities mssqlEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var resultSql = mssqlEntities.mssql_t_ihd_group_goods.OrderBy(p => p.C_CODE).ToList();
                            _lst = ConvertIEnumerate(resultSql);
                        }
                        break;
                }
                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Inserts the model when _isEdit is false; otherwise it loads the row with the same
        /// PK_GROUP_GOODS and overwrites its columns. The result is true whenever SaveChanges
        /// returns, since its count is never negative; an edit whose key matches no row changes
        /// nothing and still reports true. An unknown connection type returns false.
        /// </summary>
        public static Boolean _update(IXVILIA.LIB.Library.objSettings _objSettings, GroupGoodsModel _obj, Boolean _isEdit)
        {
            try
            {
                // A blank FK_ACCOUNT is filled with the configured server user name, or left blank
                // when no server config is loaded; this changes the caller's object.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "")
                    _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                Boolean _refreshSuccess = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities mysqlEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            mysql_t_ihd_group_goods mysqlObj = new mysql_t_ihd_group_goods();
                            // For an insert the key written is the model's own PK_GROUP_GOODS, carried
                            // over by the mapping call.
                            if (!_isEdit)
                            {
                                mysql_t_ihd_group_goods(_obj, mysqlObj);
                                mysqlEntities.mysql_t_ihd_group_goods.Add(mysqlObj);
                            }
                            else
                            {
                                // Fetches the entity the context tracks, so the mapping call below
                                // marks its columns as changed and SaveChanges sends an update.
                                mysqlObj = mysqlEntities.mysql_t_ihd_group_goods.Where(p => p.PK_GROUP_GOODS == _obj.PK_GROUP_GOODS).FirstOrDefault();
                                if (mysqlObj != null) mysql_t_ihd_group_goods(_obj, mysqlObj);
                            }
                            // SaveChanges returns the number of rows written, so this test passes for
                            // 0 as well as for 1.
                            if (mysqlEntities.SaveChanges() >= 0)
                                _refreshSuccess = true;
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities mssqlEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            mssql_t_ihd_group_goods mssqlObj = new mssql_t_ihd_group_goods();
                            if (!_isEdit)
                            {
                                mssql_t_ihd_group_goods(_obj, mssqlObj);
                                mssqlEntities.mssql_t_ihd_group_goods.Add(mssqlObj);
                            }
                            else
                            {
                                mssqlObj = mssqlEntities.mssql_t_ihd_group_goods.Where(p => p.PK_GROUP_GOODS == _obj.PK_GROUP_GOODS).FirstOrDefault();
                                if (mssqlObj != null) mssql_t_ihd_group_goods(_obj, mssqlObj);
                            }
                            if (mssqlEntities.SaveChanges() >= 0)
                                _refreshSuccess = true;
                        }
                        break;
                }
                return _refreshSuccess;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes the row whose key matches the model's PK_GROUP_GOODS. A missing row is not an
        /// error: nothing is removed, SaveChanges runs with no changes and true is still returned;
        /// only an unknown connection type gives false.
        /// </summary>
        public static Boolean _delete(IXVILIA.LIB.Library.objSettings _objSettings, GroupGoodsModel _obj)
        {
            try
            {
                Boolean _refreshSuccess = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities mysqlEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            mysql_t_ihd_group_goods mysqlObj = mysqlEntities.mysql_t_ihd_group_goods.Where(p => p.PK_GROUP_GOODS == _obj.PK_GROUP_GOODS).FirstOrDefault();
                            if (mysqlObj != null) mysqlEntities.mysql_t_ihd_group_goods.Remove(mysqlObj);
                            mysqlEntities.SaveChanges();
                            _refreshSuccess = true;
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities mssqlEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            mssql_t_ihd_group_goods mssqlObj = mssqlEntities.mssql_t_ihd_group_goods.Where(p => p.PK_GROUP_GOODS == _obj.PK_GROUP_GOODS).FirstOrDefault();
                            if (mssqlObj != null) mssqlEntities.mssql_t_ihd_group_goods.Remove(mssqlObj);
                            mssqlEntities.SaveChanges();
                            _refreshSuccess = true;
                        }
                        break;
                }
                return _refreshSuccess;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Prepares one id for a single-quoted SQL literal by doubling each apostrophe, so ab'c
        /// becomes ab''c. On MySQL each backslash is also doubled, because MySQL reads a backslash
        /// as an escape character inside string literals by default, while SQL Server treats it as
        /// plain text.
        /// </summary>
        private static string _escapeSqlValue(string _value, bool _isMySql)
        {
            string _escaped = vString._getValueToString(_value).Replace("'", "''");
            return _isMySql ? _escaped.Replace("\\", "\\\\") : _escaped;
        }

        /// <summary>
        /// Deletes every group whose key appears in a semicolon-separated list, using IN lists so
        /// that many rows go in a few statements. Blank entries are dropped first. Up to 20000 ids
        /// go in one statement; above that they are split into full batches of 20000 and one
        /// remainder batch.
        /// </summary>
        public static bool _deletes(IXVILIA.LIB.Library.objSettings _objSettings, string _strID)
        {
            bool _kq = false;
            try
            {
                string _query = "";
                string _strIDT = "";
                bool _isMySql = _objSettings._oConnectionType.ConnectionType == "MySqlServer";
                // The table name comes from the same connection type test; any type other than
                // MySqlServer gets the SQL Server table name.
                string _tableNameObj = (_objSettings._oConnectionType.ConnectionType == "MySqlServer") ? "mysql_t_ihd_group_goods" : "mssql_t_ihd_group_goods";
                int _maxDeleteOnce = 20000;
                List<string> _lstIDAll = _strID.Split(';').ToList();
                _lstIDAll = _lstIDAll.Where(p => vString._getValueToString(p) != "").ToList();
                // _lstIDAll is never null here, since ToList always returns a list, so the count
                // alone decides batching; exactly 20000 ids still take the single-statement
                // branch.
                if (_lstIDAll != null && _lstIDAll.Count > _maxDeleteOnce)
                {
                    // Integer division counts the full batches: 45000 ids give _tick 2, covering
                    // ids 0 to 39999 in two statements.
                    int _tick = _lstIDAll.Count / _maxDeleteOnce;
                    for (int i = 0; i < _tick; i++)
                    {
                        List<string> _lstIDIn = _lstIDAll.Skip(i * _maxDeleteOnce).Take(_maxDeleteOnce).ToList();
                        // Each id is escaped and wrapped in quotes, giving a list such as
                        // 'a','b','c' inside the IN clause.
                        _strIDT = "'" + string.Join("','", _lstIDIn.Select(p => _escapeSqlValue(p, _isMySql)).ToArray()) + "'";
                        _query = "Delete from " + _tableNameObj + " where PK_GROUP_GOODS in(" + _strIDT + ")";
                        Db._execSqlString(_objSettings, _query);
                    }
                    // The ids left after the full batches form the last batch, 5000 in the 45000
                    // example; with an exact multiple such as 40000 it is empty and no statement
                    // is sent.
                    List<string> _lstIDOutJob = _lstIDAll.Skip(_tick * _maxDeleteOnce).ToList();
                    if (_lstIDOutJob.Count > 0)
                    {
                        _strIDT = "'" + string.Join("','", _lstIDOutJob.Select(p => _escapeSqlValue(p, _isMySql)).ToArray()) + "'";
                        _query = "Delete from " + _tableNameObj + " where PK_GROUP_GOODS in(" + _strIDT + ")";
                        Db._execSqlString(_objSettings, _query);
                    }
                }
                else
                {
                    _strIDT = "'" + string.Join("','", _lstIDAll.Select(p => _escapeSqlValue(p, _isMySql)).ToArray()) + "'";
                    _query = "Delete from " + _tableNameObj + " where PK_GROUP_GOODS in(" + _strIDT + ")";
                    Db._execSqlString(_objSettings, _query);
                }
                // Set only after every statement has run; any failure is rethrown instead of
                // returning false.
                _kq = true;
            }
            catch (Exception)
            {
                _kq = false;
                throw;
            }
            return _kq;
        }

        /// <summary>
        /// Tells whether another group, one with a different key, already uses the model's C_CODE,
        /// so a code can be checked for a new record and for an edit without the record matching
        /// itself.
        /// </summary>
        public static Boolean _checkExistGroupGood(IXVILIA.LIB.Library.objSettings _objSettings, GroupGoodsModel _obj)
        {
            Boolean _refreshSuccess = false;
            try
            {
                string _pkGroupGood = vString._getValueToString(_obj.PK_GROUP_GOODS);
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities mysqlEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // On MySQL the key is compared as text, with no substitution when it is
                            // blank; only whether a row exists matters, and the row itself is
                            // discarded.
                            mysql_t_ihd_group_goods mysqlObj = mysqlEntities.mysql_t_ihd_group_goods.Where(p => p.PK_GROUP_GOODS != _pkGroupGood && p.C_CODE == _obj.C_CODE).FirstOrDefault();
                            if (mysqlObj != null)
                                _refreshSuccess = true;
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities mssqlEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // A blank key is replaced by a fresh GUID that will not equal a stored
                            // key, so for an unsaved record every row with the code counts as a
                            // duplicate.
                            string PK_GROUP_GOODS = vString._getValueToString(_obj.PK_GROUP_GOODS).Length > 0 ? vString._getValueToString(_obj.PK_GROUP_GOODS) : Guid.NewGuid().ToString();
                            mssql_t_ihd_group_goods mssqlObj = mssqlEntities.mssql_t_ihd_group_goods.Where(p => p.PK_GROUP_GOODS != PK_GROUP_GOODS && p.C_CODE == _obj.C_CODE).FirstOrDefault();
                            if (mssqlObj != null)
                                _refreshSuccess = true;
                        }
                        break;
                }
                return _refreshSuccess;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Looser check: true if any row at all has this exact code, with no key excluded, which
        /// suits a record not yet saved.
        /// </summary>
        public static Boolean _checkExistCode(IXVILIA.LIB.Library.objSettings _objSettings, string _groupGood)
        {
            Boolean _refreshSuccess = false;
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities mysqlEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            mysql_t_ihd_group_goods mysqlObj = mysqlEntities.mysql_t_ihd_group_goods.Where(p => p.C_CODE == _groupGood).FirstOrDefault();
                            if (mysqlObj != null)
                                _refreshSuccess = true;
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities mssqlEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            mssql_t_ihd_group_goods mssqlObj = mssqlEntities.mssql_t_ihd_group_goods.Where(p => p.C_CODE == _groupGood).FirstOrDefault();
                            if (mssqlObj != null)
                                _refreshSuccess = true;
                        }
                        break;
                }
                return _refreshSuccess;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same duplicate test as _checkExistGroupGood, comparing the model's key directly, but it
        /// also hands back the first conflicting row. On a match, that row's values go through
        /// _copyPropertiesTo into a fresh GroupGoodsModel assigned to _objExist; with no match,
        /// _objExist keeps whatever the caller passed in.
        /// </summary>
        public static Boolean _checkExistCode(IXVILIA.LIB.Library.objSettings _objSettings, GroupGoodsModel _obj, ref GroupGoodsModel _objExist)
        {
            Boolean _refreshSuccess = false;
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities mysqlEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            mysql_t_ihd_group_goods mysqlObj = mysqlEntities.mysql_t_ihd_group_goods.Where(p => p.PK_GROUP_GOODS != _obj.PK_GROUP_GOODS && p.C_CODE == _obj.C_CODE).FirstOrDefault();
                            if (mysqlObj != null)
                            {
                                _objExist = mysqlObj._copyPropertiesTo<mysql_t_ihd_group_goods, GroupGoodsModel>(new GroupGoodsModel());
                                _refreshSuccess = true;
                            }
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities mssqlEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            mssql_t_ihd_group_goods mssqlObj = mssqlEntities.mssql_t_ihd_group_goods.Where(p => p.PK_GROUP_GOODS != _obj.PK_GROUP_GOODS && p.C_CODE == _obj.C_CODE).FirstOrDefault();
                            if (mssqlObj != null)
                            {
                                _objExist = mssqlObj._copyPropertiesTo<mssql_t_ihd_group_goods, GroupGoodsModel>(new GroupGoodsModel());
                                _refreshSuccess = true;
                            }
                        }
                        break;
                }
                return _refreshSuccess;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reports whether any product still refers to this group. Products link to a group by
        /// C_CODE rather than by its key, so the code tested must be the one stored with the
        /// products. Every matching product is loaded, and the result is true when at least one
        /// comes back.
        /// </summary>
        public static Boolean _checkExistInGoods(IXVILIA.LIB.Library.objSettings _objSettings,GroupGoodsModel _obj)
        {
            Boolean _refreshSuccess = false;
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities mysqlEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            List<mysql_t_ihd_goods> mysqlObj = mysqlEntities.mysql_t_ihd_goods.Where(p => p.C_GROUP_GOODS == _obj.C_CODE).ToList();
                            if (mysqlObj != null)
                                _refreshSuccess = (mysqlObj.Count > 0);
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities mssqlEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            List<mssql_t_ihd_goods> mssqlObj = mssqlEntities.mssql_t_ihd_goods.Where(p => p.C_GROUP_GOODS == _obj.C_CODE).ToList();
                            if (mssqlObj != null)
                                _refreshSuccess = (mssqlObj.Count > 0);
                        }
                        break;
                }
                return _refreshSuccess;
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        /// <summary>
        /// Proposes the next display order as the highest C_ORDER plus one: with orders 3, 7 and 5
        /// stored, the result is 8. An empty table, or a top row whose C_ORDER is null, gives 1.
        /// </summary>
        public static int _getOrder(IXVILIA.LIB.Library.objSettings _objSettings)
        {
            int _order = 0;
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities mysqlEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var resultMySql = mysqlEntities.mysql_t_ihd_group_goods.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                            if (resultMySql != null)
                            {
                                // The highest value passes through NumberUtils._attemptConvertInt
                                // before one is added.
                                _order = (resultMySql.C_ORDER == null) ? 1 : NumberUtils._attemptConvertInt(resultMySql.C_ORDER) + 1;
                            }
                            else
                            {
                                _order = 1;
                            }
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities mssqlEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var resultSql = mssqlEntities.mssql_t_ihd_group_goods.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                            if (resultSql != null)
                            {
                                _order = (resultSql.C_ORDER == null) ? 1 : NumberUtils._attemptConvertInt(resultSql.C_ORDER) + 1;
                            }
                            else
                            {
                                _order = 1;
                            }
                        }
                        break;
                }
                return _order;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region Convert
        /// <summary>
        /// Wraps each MySQL row in a model through the matching constructor and keeps the source
        /// order; a null list makes foreach throw.
        /// </summary>
        public static List<GroupGoodsModel> ConvertIEnumerate(List<mysql_t_ihd_group_goods> source)
        {
            List<GroupGoodsModel> target = new List<GroupGoodsModel>();
            foreach (mysql_t_ihd_group_goods item in source)
            {
                target.Add(new GroupGoodsModel(item));
            }
            return target;
        }
        /// <summary>
        /// SQL Server overload; C# picks it by the element type of the list, so _loadData calls the
        /// same name for both back ends.
        /// </summary>
        public static List<GroupGoodsModel> ConvertIEnumerate(List<mssql_t_ihd_group_goods> source)
        {
            List<GroupGoodsModel> target = new List<GroupGoodsModel>();
            foreach (mssql_t_ihd_group_goods item in source)
            {
                target.Add(new GroupGoodsModel(item));
            }
            return target;
        }
        #endregion
    }
}
