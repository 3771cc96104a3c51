/*
 * Maps stock warehouse rows from either a MySQL or a SQL Server entity set onto one model type,
 * which inherits the MySQL entity's columns, so callers handle a single shape. Every static method
 * reads the connection type from the settings, opens a new entity context for that engine and runs
 * the same query there. A connection type that matches neither case falls through to the method's
 * default result: an empty list, false or zero. Loaded rows pass through ConvertIEnumerate into
 * the model constructors. Writes copy model properties onto an entity with CloneObject and save at
 * once, so each call commits on its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Model
{
    public class WarehouseModel : mysql_t_ihd_warehouse, ICloneable
    {
        /// <summary>
        /// Selection flag kept only on the model; the copying constructors never set it, so it
        /// starts false.
        /// </summary>
        public bool Select { set; get; }
        /// <summary>
        /// Maps the stored status to a display label: exactly "HOAT_DONG" gives the first label,
        /// and any other value, blank included, gives the second.
        /// </summary>
        public string StatusDisPlay
        {
            get { return vString._getValueToString(C_STATUS) == "HOAT_DONG" ? "Hoạt động" : "Không hoạt động"; }
        }
        #region Method / Function
        public WarehouseModel() : base()
        {
        }

        /// <summary>
        /// Copies one MySQL row column by column, passing every text column through
        /// vString._getValueToString; C_ORDER is assigned as is.
        /// </summary>
        public WarehouseModel(mysql_t_ihd_warehouse _item)
        {
            PK_WAREHOUSE = vString._getValueToString(_item.PK_WAREHOUSE);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            C_WAREHOUSE_CODE = vString._getValueToString(_item.C_WAREHOUSE_CODE);
            C_WAREHOUSE_NAME = vString._getValueToString(_item.C_WAREHOUSE_NAME);
            C_PLACE = vString._getValueToString(_item.C_PLACE);
            C_NOTE = vString._getValueToString(_item.C_NOTE);
            C_ORDER = _item.C_ORDER;
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }

        /// <summary>
        /// Same copy as the MySQL constructor, for a SQL Server row, so both engines produce
        /// identical models.
        /// </summary>
        public WarehouseModel(mssql_t_ihd_warehouse _item)
        {
            PK_WAREHOUSE = vString._getValueToString(_item.PK_WAREHOUSE);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            C_WAREHOUSE_CODE = vString._getValueToString(_item.C_WAREHOUSE_CODE);
            C_WAREHOUSE_NAME = vString._getValueToString(_item.C_WAREHOUSE_NAME);
            C_PLACE = vString._getValueToString(_item.C_PLACE);
            C_NOTE = vString._getValueToString(_item.C_NOTE);
            C_ORDER = _item.C_ORDER;
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }

        /// <summary>
        /// Shallow copy: every property value, Select included, is carried over to the new model as
        /// is.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// A null list gives an empty list rather than null, so callers can iterate the result
        /// without checking.
        /// </summary>
        public static List<WarehouseModel> _cloneList(List<WarehouseModel> lst)
        {
            var _lstClone = new List<WarehouseModel>();
            if (lst != null)
            {
                foreach (var item in lst)
                {
                    _lstClone.Add((WarehouseModel)item.Clone());
                }
            }
            return _lstClone;
        }
        #endregion


        #region Function static
        /// <summary>
        /// Returns every warehouse sorted by C_ORDER ascending, so the list follows display order.
        /// </summary>
        public static List<WarehouseModel> _loadData(objSettings _objSettings)
        {
            try
            {
                var _lstResult = new List<WarehouseModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var DBMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _lstItem = DBMySql.mysql_t_ihd_warehouse.OrderBy(p => p.C_ORDER).ToList();
                            // The engine entities are turned into models here so callers never touch
                            // engine-specific types.
                            _lstResult = ConvertIEnumerate(_lstItem);
                        }
                        break;
                    case "SqlServer":
                        using (var DBSql = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _lstItemSql = DBSql.mssql_t_ihd_warehouse.OrderBy(p => p.C_ORDER).ToList();
                            _lstResult = ConvertIEnumerate(_lstItemSql);
                        }
                        break;

                }
                return _lstResult;
            }
            catch (Exception)
            {
                throw;
            }
        }

        //Load data ban đầu đã convert
        public static List<WarehouseModel> _loadDataConvert(objSettings _objSettings)
        {
            try
            {
                var _lstResult = new List<WarehouseModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var DBMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // Keeps rows whose C_SWITCH_STATUS is null or empty; unlike _loadData, no
                        // ordering is applied, so rows come in whatever order the database returns
                        // them.
                        var _lstItem = DBMySql.mysql_t_ihd_warehouse.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                        _lstResult = ConvertIEnumerate(_lstItem);
                        break;
                    case "SqlServer":
                        var DBSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _lstItemSql = DBSql.mssql_t_ihd_warehouse.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                        _lstResult = ConvertIEnumerate(_lstItemSql);
                        break;

                }
                return _lstResult;
            }
            catch (Exception)
            {
                throw;
            }
        }

        //Cập nhật - tạo mới kho
        public static bool _update(objSettings _objSettings, WarehouseModel _obj, bool _isEdit)
        {
            try
            {
                // A blank FK_ACCOUNT is filled from the configured server user name, or left blank
                // when no server config is set; the caller's object is changed in place.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "") _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                var _bool = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var DBMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                        var _itemMySql = new mysql_t_ihd_warehouse();
                        // Insert path: a new entity gets all model properties and is added to the
                        // set.
                        if (_isEdit == false)
                        {
                            _itemMySql = CloneObject._copyPropertiesTo<WarehouseModel, mysql_t_ihd_warehouse>(_obj, new mysql_t_ihd_warehouse());
                            DBMySql.mysql_t_ihd_warehouse.Add(_itemMySql);
                        }
                        else
                        {
                            // Edit path: the row is found by primary key; if it is gone, nothing
                            // is copied and SaveChanges writes no rows.
                            _itemMySql = DBMySql.mysql_t_ihd_warehouse.Where(p => p.PK_WAREHOUSE == _obj.PK_WAREHOUSE).FirstOrDefault();
                            if (_itemMySql != null) CloneObject._copyPropertiesTo<WarehouseModel, mysql_t_ihd_warehouse>(_obj, _itemMySql);
                        }
                        // SaveChanges returns the number of written entries, which is never below
                        // zero, so the result is true whenever saving does not throw, including an
                        // edit whose row was not found.
                        if (DBMySql.SaveChanges() > -1) _bool = true;
                        }
                        break;
                    case "SqlServer":
                        using (var DBSql = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                        // The entity is built before the branch; the edit path replaces it with
                        // the row loaded by key, so the copy made here is used only for an insert.
                        var _itemSql = CloneObject._copyPropertiesTo<WarehouseModel, mssql_t_ihd_warehouse>(_obj, new mssql_t_ihd_warehouse());
                        if (_isEdit == false)
                        {
                            DBSql.mssql_t_ihd_warehouse.Add(_itemSql);
                        }
                        else
                        {
                            _itemSql = DBSql.mssql_t_ihd_warehouse.Where(p => p.PK_WAREHOUSE == _obj.PK_WAREHOUSE).FirstOrDefault();
                            if (_itemSql != null) CloneObject._copyPropertiesTo<WarehouseModel, mssql_t_ihd_warehouse>(_obj, _itemSql);
                        }
                        if (DBSql.SaveChanges() > -1) _bool = true;
                        }
                        break;
                }
                return _bool;
            }
            catch (Exception)
            {
                throw;
            }
        }


        //Xóa 
        public static bool _delete(objSettings _objSettings, WarehouseModel _obj)
        {
            try
            {
                var _bool = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var DBMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // Looks up the stored row by primary key; a missing row is skipped and
                        // true is still returned.
                        var _itemMySql = DBMySql.mysql_t_ihd_warehouse.Where(p => p.PK_WAREHOUSE == _obj.PK_WAREHOUSE).FirstOrDefault();
                        if (_itemMySql != null) DBMySql.mysql_t_ihd_warehouse.Remove(_itemMySql);
                        DBMySql.SaveChanges();
                        _bool = true;
                        break;
                    case "SqlServer":
                        var DBSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _itemSql = DBSql.mssql_t_ihd_warehouse.Where(p => p.PK_WAREHOUSE == _obj.PK_WAREHOUSE).FirstOrDefault();
                        if (_itemSql != null) DBSql.mssql_t_ihd_warehouse.Remove(_itemSql);
                        DBSql.SaveChanges();
                        _bool = true;
                        break;

                }
                return _bool;
            }
            catch (Exception)
            {
                throw;
            }
        }

        //Xóa danh sách
        public static bool _delete(objSettings _objSettings, List<WarehouseModel> _lst)
        {
            try
            {
                var _bool = false;
                foreach (var item in _lst)
                {
                    _delete(_objSettings, item);
                }
                _bool = true;
                return _bool;
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        //Check tồn tại mã code kho
        public static bool _checkExistCode(objSettings _objSettings, WarehouseModel _obj)
        {
            try
            {
                var _bool = false;
                // A model with no key yet gets a fresh GUID, which matches no stored key, so every
                // row with the same code counts as a clash. Example: a new warehouse with code K01
                // while K01 exists gives true; editing that same K01 row gives false.
                var _pk = vString._getValueToString(_obj.PK_WAREHOUSE).Length > 0 ? vString._getValueToString(_obj.PK_WAREHOUSE) : Guid.NewGuid().ToString();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var DBMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _itemMySql = DBMySql.mysql_t_ihd_warehouse.Where(p => p.PK_WAREHOUSE != _pk && p.C_WAREHOUSE_CODE == _obj.C_WAREHOUSE_CODE).FirstOrDefault();
                            if (_itemMySql != null) _bool = true;
                        }
                        break;
                    case "SqlServer":
                        using (var DBSql = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _itemSql = DBSql.mssql_t_ihd_warehouse.Where(p => p.PK_WAREHOUSE != _pk && p.C_WAREHOUSE_CODE == _obj.C_WAREHOUSE_CODE).FirstOrDefault();
                            if (_itemSql != null) _bool = true;
                        }
                        break;

                }
                return _bool;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Next display position: the highest stored C_ORDER plus one, or 1 when the table is
        /// empty. Example: stored orders 1, 2, 4 give 5.
        /// </summary>
        public static int _getOrder(objSettings _objSettings)
        {
            try
            {
                var _order = 0;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var DBMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // Sorting descending and taking the first row yields the current maximum
                        // C_ORDER.
                        var _itemMySql = DBMySql.mysql_t_ihd_warehouse.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                        if (_itemMySql != null)
                        {
                            _order = _itemMySql.C_ORDER.ToString() != null ? _itemMySql.C_ORDER + 1 : 1;
                        }
                        else
                        {
                            _order = 1;
                        }
                        break;
                    case "SqlServer":
                        var DBSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _itemSql = DBSql.mssql_t_ihd_warehouse.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                        if (_itemSql != null)
                        {
                            _order = _itemSql.C_ORDER.ToString() != null ? _itemSql.C_ORDER + 1 : 1;
                        }
                        else
                        {
                            _order = 1;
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

        /// <summary>
        /// Moves obj to position _order and renumbers the rows after it. A _order of 0 changes
        /// nothing. Only the other rows are saved here; obj's new C_ORDER is set on the caller's
        /// object but not written, so it must be stored separately, for instance with _update.
        /// </summary>
        public static void _orderData(objSettings _objSettings, WarehouseModel obj, int _order)
        {
            try
            {

                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var DBMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // The query runs at ToList, before obj.C_ORDER is reassigned, so it
                        // selects rows at or after obj's old position (or _order when lower), excluding obj itself.
                        var _lstMySql = DBMySql.mysql_t_ihd_warehouse.Where(p => p.C_ORDER >= (_order != 0 && _order < obj.C_ORDER ? _order : obj.C_ORDER) && p.PK_WAREHOUSE != obj.PK_WAREHOUSE).OrderBy(p => p.C_ORDER).ToList();
                        if (_order != 0)
                        {
                            obj.C_ORDER = _order;
                            if (_lstMySql != null && _lstMySql.Count > 0)
                            {
                                var _intOrder = obj.C_ORDER;
                                // Renumbers those rows consecutively from the new position.
                                // Example: obj moves from 3 to 5 and the selected rows hold 3, 4
                                // and 7; they become 6, 7 and 8.
                                _lstMySql.Select(itemUpdate => itemUpdate).ToList().ForEach(p => p.C_ORDER = ++_intOrder);
                                DBMySql.SaveChanges();
                            }
                        }
                        break;
                    case "SqlServer":
                        var DBSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _lstSql = DBSql.mssql_t_ihd_warehouse.Where(p => p.C_ORDER >= (_order != 0 && _order < obj.C_ORDER ? _order : obj.C_ORDER) && p.PK_WAREHOUSE != obj.PK_WAREHOUSE).OrderBy(p => p.C_ORDER).ToList();
                        if (_order != 0)
                        {
                            obj.C_ORDER = _order;
                            if (_lstSql != null && _lstSql.Count > 0)
                            {
                                var _intOrder = obj.C_ORDER;
                                _lstSql.Select(itemUpdate => itemUpdate).ToList().ForEach(p => p.C_ORDER = ++_intOrder);
                                DBSql.SaveChanges();
                            }
                        }
                        break;

                }

            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Function convert

        /// <summary>
        /// Wraps each MySQL entity in a model through the copying constructor, keeping the source
        /// order.
        /// </summary>
        public static List<WarehouseModel> ConvertIEnumerate(List<mysql_t_ihd_warehouse> source)
        {
            var _lst = new List<WarehouseModel>();
            foreach (var item in source)
            {
                _lst.Add(new WarehouseModel(item));
            }
            return _lst;
        }
        /// <summary>
        /// SQL Server counterpart of the MySQL overload, with the same order and copying.
        /// </summary>
        public static List<WarehouseModel> ConvertIEnumerate(List<mssql_t_ihd_warehouse> source)
        {
            var _lst = new List<WarehouseModel>();
            foreach (var item in source)
            {
                _lst.Add(new WarehouseModel(item));
            }
            return _lst;
        }
        #endregion

    }
}
