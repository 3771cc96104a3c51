/*
 * Represents a category type that groups lookup lists, and carries static operations that read and
 * write such types through Entity Framework against either MySQL or SQL Server. Every static
 * operation branches on the connection type string in objSettings, opens its own entity context
 * for the chosen provider and repeats the same logic against that provider's entity set. For a
 * connection type other than "MySqlServer" or "SqlServer" the operations do nothing and return an
 * empty list, an empty model, false or 0. Rows read from either provider are turned into this
 * model through the constructors or CloneObject._copyPropertiesTo, and models are copied back into
 * entities the same way before saving. Every try block rethrows whatever it catches unchanged, so
 * database errors reach the caller as is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// The model inherits the MySQL entity type, so it carries the same columns, and it is also
    /// used for rows read from SQL Server.
    /// </summary>
    public class CategorysTypeModel : IXVILIA.LIB.Database.MySql.mysql_t_efylib_listtype, ICloneable
    {
        /// <summary>
        /// Held only on the model; no method here reads it or saves it.
        /// </summary>
        public bool Select { set; get; }

        /// <summary>
        /// Maps the stored status to one of two display labels: "HOAT_DONG" gives the first label,
        /// and any other value, including an empty or missing status, gives the second.
        /// </summary>
        public string StatusDisPlay { get { return vString._getValueToString(C_STATUS) == "HOAT_DONG" ? "Hoạt động" : "Không hoạt động"; } }

        /// <summary>
        /// Constructor ko tham số 
        /// </summary>
 

        public CategorysTypeModel()
        {
        }

        /// <summary>
        /// Builds a model from a MySQL row. Each text column goes through
        /// vString._getValueToString, while C_ORDER is copied unchanged so that a null order stays
        /// null.
        /// </summary>
        public CategorysTypeModel(IXVILIA.LIB.Database.MySql.mysql_t_efylib_listtype _item)
        {
            PK_LISTTYPE = vString._getValueToString(_item.PK_LISTTYPE);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            C_CODE = vString._getValueToString(_item.C_CODE);
            C_NAME = vString._getValueToString(_item.C_NAME);
            C_ORDER = _item.C_ORDER;
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }

        /// <summary>
        /// Copies the same seven columns as the MySQL constructor, so rows from either provider
        /// yield models of the same shape.
        /// </summary>
        public CategorysTypeModel(IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_listtype _item)
        {
            PK_LISTTYPE = vString._getValueToString(_item.PK_LISTTYPE);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            C_CODE = vString._getValueToString(_item.C_CODE);
            C_NAME = vString._getValueToString(_item.C_NAME);
            C_ORDER = _item.C_ORDER;
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }

        #region CloneObj

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so any reference-typed member is shared between
        /// the original and the copy.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// A null input gives an empty list, not null, and each element is cloned so the caller can
        /// edit the copies without touching the originals.
        /// </summary>
        public static List<CategorysTypeModel> _cloneList(List<CategorysTypeModel> lst)
        {
            List<CategorysTypeModel> _lstResult = new List<CategorysTypeModel>();
            if (lst != null)
            {
                foreach (var item in lst)
                {
                    _lstResult.Add((CategorysTypeModel)item.Clone());
                }
            }
            return _lstResult;
        }
        #endregion


        #region Struc

        /// <summary>
        /// Returns every category type sorted by C_ORDER in ascending order. An unknown connection
        /// type gives an empty list.
        /// </summary>
        public static List<CategorysTypeModel> _loadData(objSettings _objSettings)
        {
            try
            {
                List<CategorysTypeModel> _lstResult = new List<CategorysTypeModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var _entities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // ToList runs the query here, before the rows are converted into models.
                        var _data = _entities.mysql_t_efylib_listtype.OrderBy(p => p.C_ORDER).ToList();
                        _lstResult = ConvertIEnumerate(_data);
                        break;
                    case "SqlServer":
                        var _sqlEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _mssqlData = _sqlEntities.mssql_t_efylib_listtype.OrderBy(p => p.C_ORDER).ToList();
                        _lstResult = ConvertIEnumerate(_mssqlData);
                        break;
                    default:
                        break;
                }
                return _lstResult;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Never returns null. When no row has the code, or the connection type is unknown, the
        /// result is a freshly constructed, empty model.
        /// </summary>
        public static CategorysTypeModel _loadDataByCode(objSettings _objSettings, string code)
        {
            try
            {
                CategorysTypeModel _objResult = new CategorysTypeModel();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var _entities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // If several rows share the code, the one with the lowest C_ORDER is
                        // returned.
                        var _data = _entities.mysql_t_efylib_listtype.Where(p => p.C_CODE == code).OrderBy(p => p.C_ORDER).FirstOrDefault();
                        if (_data != null) _objResult = CloneObject._copyPropertiesTo(_data, new CategorysTypeModel());
                        break;
                    case "SqlServer":
                        var _sqlEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _mssqlData = _sqlEntities.mssql_t_efylib_listtype.Where(p => p.C_CODE == code).OrderBy(p => p.C_ORDER).FirstOrDefault();
                        if (_mssqlData != null) _objResult = CloneObject._copyPropertiesTo(_mssqlData, new CategorysTypeModel());
                        break;
                    default:
                        break;
                }
                return _objResult;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Inserts the model when _isEdit is false. Otherwise it loads the row with the same
        /// PK_LISTTYPE and copies the model's values onto it. The return value is true for both
        /// known providers whenever SaveChanges does not throw, because SaveChanges returns a count
        /// that is never negative. An edit whose key matches no row therefore saves nothing and
        /// still returns true.
        /// </summary>
        public static bool _update(objSettings _objSettings, CategorysTypeModel _obj, bool _isEdit)
        {
            try
            {
                // An empty FK_ACCOUNT is filled with the configured server user name, or left
                // empty when there is no server config. The caller's object is changed in place.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "") _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                bool _is = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var _entities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var _update = new IXVILIA.LIB.Database.MySql.mysql_t_efylib_listtype();
                        if (_isEdit == false)
                        {
                            _update = CloneObject._copyPropertiesTo(_obj, new IXVILIA.LIB.Database.MySql.mysql_t_efylib_listtype());
                            _entities.mysql_t_efylib_listtype.Add(_update);
                        }
                        else
                        {
                            // The loaded row is tracked by the context, so copying onto it is
                            // enough for SaveChanges to issue the update.
                            _update = _entities.mysql_t_efylib_listtype.Where(p => p.PK_LISTTYPE == _obj.PK_LISTTYPE).FirstOrDefault();
                            if (_update != null) CloneObject._copyPropertiesTo(_obj, _update);
                        }
                        if (_entities.SaveChanges() >= 0)
                            _is = true;
                        break;
                    case "SqlServer":
                        var _sqlEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // This copy is built in both branches. In the edit branch it is replaced
                        // by the tracked row loaded at the next step.
                        var _mssqlUpdate = CloneObject._copyPropertiesTo(_obj, new IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_listtype());
                        if (_isEdit == false)
                        {
                            _sqlEntities.mssql_t_efylib_listtype.Add(_mssqlUpdate);
                        }
                        else
                        {
                            _mssqlUpdate = _sqlEntities.mssql_t_efylib_listtype.Where(p => p.PK_LISTTYPE == _obj.PK_LISTTYPE).FirstOrDefault();
                            if (_mssqlUpdate != null) CloneObject._copyPropertiesTo(_obj, _mssqlUpdate);
                        }
                        if (_sqlEntities.SaveChanges() >= 0)
                            _is = true;
                        break;
                    default:
                        break;
                }
                return _is;
            }
            catch (Exception)
            {

                throw;
            }
        }


        /// <summary>
        /// Removes every lookup list row whose FK_LISTTYPE equals the type's PK_LISTTYPE, then the
        /// type row itself. The result is true for either known provider once the query has run,
        /// including when no lists were found, and false for an unknown connection type.
        /// </summary>
        public static bool _delete(objSettings _objSettings, CategorysTypeModel _obj)
        {
            try
            {
                var _is = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var _entities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // Removals are collected first and then committed with a single
                        // SaveChanges call, so the matching lists are removed in one save.
                        var _data_list = _entities.mysql_t_efylib_list.Where(p => p.FK_LISTTYPE == _obj.PK_LISTTYPE).ToList();
                        var _exist = false;
                        if (_data_list != null)
                        {
                            if (_data_list.Count > 0) _exist = true;
                            if (_exist)
                            {
                                foreach (var item in _data_list)
                                {
                                    _entities.mysql_t_efylib_list.Remove(item);
                                }
                                _entities.SaveChanges();
                            }
                            var _data = _entities.mysql_t_efylib_listtype.Where(p => p.PK_LISTTYPE == _obj.PK_LISTTYPE).FirstOrDefault();
                            if (_data != null) _entities.mysql_t_efylib_listtype.Remove(_data);
                            _entities.SaveChanges();
                            _is = true;
                        }
                        break;
                    case "SqlServer":
                        var _sqlEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _mssqlData_list = _sqlEntities.mssql_t_efylib_list.Where(p => p.FK_LISTTYPE == _obj.PK_LISTTYPE).ToList();
                        if (_mssqlData_list != null)
                        {
                            var _mssqlExist = false;
                            if (_mssqlData_list.Count > 0) _mssqlExist = true;
                            if (_mssqlExist)
                            {
                                foreach (var item in _mssqlData_list)
                                {
                                    _sqlEntities.mssql_t_efylib_list.Remove(item);
                                }
                                _sqlEntities.SaveChanges();
                            }
                            var _mssqlData = _sqlEntities.mssql_t_efylib_listtype.Where(p => p.PK_LISTTYPE == _obj.PK_LISTTYPE).FirstOrDefault();
                            if (_mssqlData != null) _sqlEntities.mssql_t_efylib_listtype.Remove(_mssqlData);
                            _sqlEntities.SaveChanges();
                            _is = true;
                        }
                        break;
                    default:
                        break;
                }
                return _is;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Calls the single-item _delete for each element and ignores each result, so it returns
        /// true unless one of the calls throws. A null list throws when the foreach starts. Items
        /// handled before a failure stay handled.
        /// </summary>
        public static bool _delete(objSettings _objSettings, List<CategorysTypeModel> _lst)
        {
            try
            {
                var _is = false;
                foreach (var item in _lst)
                {
                    CategorysTypeModel._delete(_objSettings, item);
                }
                _is = true;
                return _is;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// True when any type row already has the model's C_CODE. The query does not exclude the
        /// model's own row, so checking a saved type against its unchanged code also returns true.
        /// </summary>
        public static bool _checkExistCode(objSettings _objSettings, CategorysTypeModel _obj)
        {
            try
            {
                var _is = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var _entities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var _data = _entities.mysql_t_efylib_listtype.Where(p => p.C_CODE == _obj.C_CODE).FirstOrDefault();
                        if (_data != null) _is = true;
                        break;
                    case "SqlServer":
                        var _sqlEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _mssqlData = _sqlEntities.mssql_t_efylib_listtype.Where(p => p.C_CODE == _obj.C_CODE).FirstOrDefault();
                        if (_mssqlData != null) _is = true;
                        break;
                    default:
                        break;
                }
                return _is;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Gives the next free position, one past the largest stored C_ORDER. For example, stored
        /// orders 1, 2 and 5 give 6. An empty table, or a top row whose order is null, gives 1. An
        /// unknown connection type gives 0.
        /// </summary>
        public static int _getOrder(objSettings _objSettings)
        {
            try
            {
                int _order = 0;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var _entities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var _data = _entities.mysql_t_efylib_listtype.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                        if (_data != null)
                        {
                            _order = !_data.C_ORDER.HasValue ? 1 : (int)_data.C_ORDER + 1;
                        }
                        else
                            _order = 1;
                        break;
                    case "SqlServer":
                        var _sqlEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _mssqlData = _sqlEntities.mssql_t_efylib_listtype.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                        if (_mssqlData != null)
                        {
                            _order = !_mssqlData.C_ORDER.HasValue ? 1 : (int)_mssqlData.C_ORDER + 1;
                        }
                        else
                            _order = 1;
                        break;
                    default:
                        break;
                }
                return _order;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Loads all list rows that belong to the type and returns how many there are. No rows, or
        /// an unknown connection type, gives 0.
        /// </summary>
        public static int _getCountLibListByFk(objSettings _objSettings, CategorysTypeModel _obj)
        {
            try
            {
                var _result = 0;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var _entities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var _data = _entities.mysql_t_efylib_list.Where(p => p.FK_LISTTYPE == _obj.PK_LISTTYPE).ToList();
                        _result = _data == null ? 0 : _data.Count;
                        break;
                    case "SqlServer":
                        var _sqlEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _sqlData = _sqlEntities.mssql_t_efylib_list.Where(p => p.FK_LISTTYPE == _obj.PK_LISTTYPE).ToList();
                        _result = _sqlData == null ? 0 : _sqlData.Count;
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
        /// Shifts the other types to make room for the model at position _order. The query reads
        /// obj.C_ORDER while it still holds the old value, because ToList runs it before the
        /// assignment below. Every other row at or above the lower of the old order and _order is
        /// then renumbered consecutively from that lower one, skipping _order and keeping its
        /// relative sequence. For example, with an old order of 4 and _order 2, other rows ordered
        /// 2, 3 and 5 become 3, 4 and 5; with an old order of 2 and _order 4, rows 3, 4 and 5
        /// become 2, 3 and 5. Rows below the lower one keep their values. Only the shifted rows
        /// are saved. obj receives its new C_ORDER in memory only and has to be persisted by the
        /// caller, for example through _update. When _order is 0 nothing changes.
        /// </summary>
        public static void _orderData(objSettings _objSettings, CategorysTypeModel obj, int _order)
        {
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var _entities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // The filter must run before obj.C_ORDER is reassigned. Moving the
                        // assignment above this line would select rows by the new position instead
                        // of the old one.
                        int? _fromOrder = _order != 0 && _order < obj.C_ORDER ? _order : obj.C_ORDER;
                        var _data = _entities.mysql_t_efylib_listtype.Where(p => p.C_ORDER >= _fromOrder && p.PK_LISTTYPE != obj.PK_LISTTYPE).OrderBy(p => p.C_ORDER).ToList();
                        if (_order != 0)
                        {
                            obj.C_ORDER = _order;
                            if (_data != null)
                            {
                                if (_data.Count > 0)
                                {
                                    var _intOrder = _fromOrder.Value - 1;
                                    // The rows are tracked entities, so setting C_ORDER on each of
                                    // them is enough for the following SaveChanges to write the
                                    // new positions.
                                    _data.Select(itemUpdate => itemUpdate).ToList().ForEach(p => { if (++_intOrder == _order) ++_intOrder; p.C_ORDER = _intOrder; });
                                    _entities.SaveChanges();
                                }

                            }
                        }
                        break;
                    case "SqlServer":
                        var _sqlEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // Follows the same order of steps as the MySQL branch: the rows are read
                        // with the old obj.C_ORDER before the new position is assigned.
                        int? _mssqlFromOrder = _order != 0 && _order < obj.C_ORDER ? _order : obj.C_ORDER;
                        var _mssqlData = _sqlEntities.mssql_t_efylib_listtype.Where(p => p.C_ORDER >= _mssqlFromOrder && p.PK_LISTTYPE != obj.PK_LISTTYPE).OrderBy(p => p.C_ORDER).ToList();
                        if (_order != 0)
                        {
                            obj.C_ORDER = _order;
                            if (_mssqlData != null)
                            {
                                if (_mssqlData.Count > 0)
                                {
                                    var _intOrder = _mssqlFromOrder.Value - 1;
                                    _mssqlData.Select(itemUpdate => itemUpdate).ToList().ForEach(p => { if (++_intOrder == _order) ++_intOrder; p.C_ORDER = _intOrder; });
                                    _sqlEntities.SaveChanges();
                                }

                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        #endregion

        #region Util

        /// <summary>
        /// Wraps each MySQL row in a model through the matching constructor and keeps the input
        /// order. A null source throws when the foreach starts.
        /// </summary>
        public static List<CategorysTypeModel> ConvertIEnumerate(List<IXVILIA.LIB.Database.MySql.mysql_t_efylib_listtype> source)
        {
            List<CategorysTypeModel> list = new List<CategorysTypeModel>();
            foreach (IXVILIA.LIB.Database.MySql.mysql_t_efylib_listtype cat in source)
            {
                list.Add(new CategorysTypeModel(cat));
            }
            return list;
        }

        /// <summary>
        /// Does the same for SQL Server rows, so _loadData can use one call name for both
        /// providers.
        /// </summary>
        public static List<CategorysTypeModel> ConvertIEnumerate(List<IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_listtype> source)
        {
            List<CategorysTypeModel> list = new List<CategorysTypeModel>();
            foreach (IXVILIA.LIB.Database.SqlServer.mssql_t_efylib_listtype cat in source)
            {
                list.Add(new CategorysTypeModel(cat));
            }
            return list;
        }
        #endregion
    }
}
