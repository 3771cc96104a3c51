/*
 * Reads and writes one grid-view column table on either MySQL or SQL Server, choosing the Entity
 * Framework context from the connection type string in objSettings. Each static method creates its
 * own context, runs one query or one SaveChanges, and returns, so no state is shared between
 * calls. Rows come back as GridViewColumnModel, which inherits the MySQL entity and is filled from
 * either entity through its constructors or through CloneObject._copyPropertiesTo. _getOrder and
 * _checkExistCode only read, and _update checks neither duplicate codes nor order, so a caller
 * that needs a unique code or the next order number must call them before saving.
 */
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Inheriting the MySQL entity gives the model every stored column as a property, and lets
    /// _update pass the model itself as the source when it fills a MySQL or SQL Server entity.
    /// </summary>
    public class GridViewColumnModel : mysql_t_ihd_gridview_column, ICloneable
    {        
        /// <summary>
        /// Not read or written by any method in this class; Clone copies it along with the stored
        /// fields.
        /// </summary>
        public bool Select { get; set; }
        /// <summary>
        /// Returns one display label when C_STATUS, after vString._getValueToString, equals
        /// "HOAT_DONG", and the other label for every other value.
        /// </summary>
        public string StatusDisPlay
        {
            get
            {
                return vString._getValueToString(C_STATUS) == "HOAT_DONG" ? "Hoạt động" : "Không hoạt động";
            }
        }
        public GridViewColumnModel() { }
        /// <summary>
        /// Copies the ten stored fields from a MySQL row. C_ORDER, C_CREATE_DATE and C_UPDATE_DATE
        /// are assigned as they are, while the text fields go through vString._getValueToString.
        /// </summary>
        public GridViewColumnModel(mysql_t_ihd_gridview_column _item)
        {
            PK_ID = vString._getValueToString(_item.PK_ID);
            FK_GRIDVIEW = vString._getValueToString(_item.FK_GRIDVIEW);          
            C_CODE = vString._getValueToString(_item.C_CODE);
            C_NAME = vString._getValueToString(_item.C_NAME);
            C_PROPERTIES = vString._getValueToString(_item.C_PROPERTIES);

            C_ORDER = _item.C_ORDER;
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_CREATE_DATE = _item.C_CREATE_DATE;
            C_UPDATE_DATE = _item.C_UPDATE_DATE;
            C_NOTE = vString._getValueToString(_item.C_NOTE);
            
        }
        /// <summary>
        /// Same mapping as the MySQL constructor, so rows from either database end up with the same
        /// shape.
        /// </summary>
        public GridViewColumnModel(mssql_t_ihd_gridview_column _item)
        {
            PK_ID= vString._getValueToString(_item.PK_ID);
            FK_GRIDVIEW = vString._getValueToString(_item.FK_GRIDVIEW);
            C_CODE = vString._getValueToString(_item.C_CODE);
            C_NAME = vString._getValueToString(_item.C_NAME);
            C_PROPERTIES = vString._getValueToString(_item.C_PROPERTIES);
            C_ORDER = _item.C_ORDER;
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_CREATE_DATE = _item.C_CREATE_DATE;
            C_UPDATE_DATE = _item.C_UPDATE_DATE;
            C_NOTE = vString._getValueToString(_item.C_NOTE);

        }
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// ham clone list
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<GridViewColumnModel> _cloneList(List<GridViewColumnModel> lst)
        {
            List<GridViewColumnModel> listNew = new List<GridViewColumnModel>();
            if (lst != null)
            {
                foreach (GridViewColumnModel _obj in lst)
                {
                    listNew.Add((GridViewColumnModel)_obj.Clone());
                }
            }
            return listNew;
        }
        /// <summary>
        /// Returns the columns whose FK_GRIDVIEW equals the grid's PK_ID, sorted by C_ORDER
        /// ascending in the database query. An unrecognised connection type yields an empty list
        /// rather than an error.
        /// </summary>
        public static List<GridViewColumnModel> _loadData(objSettings _objSettings, GridViewModel _obj)
        {
            try
            {
                List<GridViewColumnModel> _lstResult = new List<GridViewColumnModel>();
                
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _dbContextMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _reportViewMySql = _dbContextMySql.mysql_t_ihd_gridview_column.Where(p => p.FK_GRIDVIEW == _obj.PK_ID).OrderBy(p => p.C_ORDER).ToList();
                            // ConvertIEnumerate keeps the source order, so the C_ORDER sort carries
                            // through to the result.
                            _lstResult = ConvertIEnumerate(_reportViewMySql);
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _dbContextSqlServer = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _reportViewSql = _dbContextSqlServer.mssql_t_ihd_gridview_column.Where(p => p.FK_GRIDVIEW == _obj.PK_ID).OrderBy(p => p.C_ORDER).ToList();
                            _lstResult = ConvertIEnumerate(_reportViewSql);
                        }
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
        /// Looks up a column by PK_ID even though the parameter is named invoiceId. It returns null
        /// both when no row matches and when the connection type is unrecognised, so callers must
        /// check for null.
        /// </summary>
        public static GridViewColumnModel _getDataById(objSettings _objSettings, string invoiceId)
        {
            GridViewColumnModel _obj = new GridViewColumnModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    using (mysql_ihoadonEntities _dbContextMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        var _reportViewMySql = _dbContextMySql.mysql_t_ihd_gridview_column.Where(p => p.PK_ID == invoiceId).FirstOrDefault();
                        if (_reportViewMySql != null)
                        {
                            // The result of _copyPropertiesTo replaces _obj, and only that returned
                            // object is handed back.
                            _obj = CloneObject._copyPropertiesTo(_reportViewMySql, _obj);
                            return _obj;
                        }
                    }
                    break;
                case "SqlServer":
                    using (mssql_ihoadonEntities _dbContextSqlServer = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        var _reportViewSql = _dbContextSqlServer.mssql_t_ihd_gridview_column.Where(p => p.PK_ID == invoiceId).FirstOrDefault();
                        if (_reportViewSql != null)
                        {
                            _obj = CloneObject._copyPropertiesTo(_reportViewSql, _obj);
                            return _obj;
                        }
                    }
                    break;
                default:
                    break;
            }
            return null;
        }
        /// <summary>
        /// Returns the next free order number for a grid, which is the highest C_ORDER plus one.
        /// Example: if the columns have orders 1, 2 and 4, the top row sorted descending is 4 and
        /// the result is 5. A grid with no columns, or a top row whose C_ORDER is null, gives 1. An
        /// unrecognised connection type gives 0.
        /// </summary>
        public static int _getOrder(objSettings _objSettings, GridViewModel _obj)
        {
            try
            {
                int orderMax = 0;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _dbContextMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                        var _reportViewMySql = _dbContextMySql.mysql_t_ihd_gridview_column.Where(p => p.FK_GRIDVIEW == _obj.PK_ID).OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                        if(_reportViewMySql!=null)
                        {                           
                            // The null test is needed because C_ORDER is nullable, and the (int)
                            // cast would throw on null.
                            orderMax = ((_reportViewMySql.C_ORDER == null) ? 1 : (int)_reportViewMySql.C_ORDER + 1);
                        }
                        else
                        {
                            orderMax = 1;
                        }
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _dbContextSqlServer = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _reportViewSql = _dbContextSqlServer.mssql_t_ihd_gridview_column.Where(p => p.FK_GRIDVIEW == _obj.PK_ID).OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                            if (_reportViewSql != null)
                            {
                                orderMax = ((_reportViewSql.C_ORDER == null) ? 1 : (int)_reportViewSql.C_ORDER + 1);
                            }
                            else
                            {
                                orderMax = 1;
                            }
                        }
                        break;
                    default:
                        break;
                }
                return orderMax;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Inserts when _isEdit is false and updates when it is true, matching the row by PK_ID.
        /// The result is true whenever SaveChanges returns without throwing, because SaveChanges
        /// returns a count of saved rows that is zero or more. When editing and no row matches,
        /// nothing is queued, SaveChanges saves 0 rows, and the result is still true.
        /// </summary>
        public static bool _update(objSettings _objSettings,  GridViewColumnModel _obj, bool _isEdit)
        {
            try
            {
                bool _flag = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _dbContextMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                        mysql_t_ihd_gridview_column _item = new mysql_t_ihd_gridview_column();
                        if (_isEdit)
                        {
                            // The loaded entity is tracked by this context, so copying the model's
                            // values onto it is enough for SaveChanges to write an UPDATE, with no
                            // Add or Attach.
                            _item = _dbContextMySql.mysql_t_ihd_gridview_column.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                            if(_item!=null)
                                _item = CloneObject._copyPropertiesTo(_obj, _item);
                        }
                        else
                        {
                            _item = CloneObject._copyPropertiesTo(_obj, new mysql_t_ihd_gridview_column());
                            _dbContextMySql.mysql_t_ihd_gridview_column.Add(_item);                            
                        }
                        if (_dbContextMySql.SaveChanges() >= 0) _flag = true;
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _dbContextSqlServer = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // The entity is built from the model before the branch. The edit path
                            // replaces it with the loaded row, so this first copy is saved only when
                            // inserting.
                            mssql_t_ihd_gridview_column _itemSS = CloneObject._copyPropertiesTo(_obj, new mssql_t_ihd_gridview_column());
                            if (_isEdit)
                            {
                                _itemSS = _dbContextSqlServer.mssql_t_ihd_gridview_column.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                                if (_itemSS != null)
                                    _itemSS = CloneObject._copyPropertiesTo(_obj, _itemSS);
                            }
                            else
                            {
                                _dbContextSqlServer.mssql_t_ihd_gridview_column.Add(_itemSS);
                            }
                            if (_dbContextSqlServer.SaveChanges() >= 0) _flag = true;
                        }
                        break;
                    default:
                        break;
                }
                return _flag;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Deletes the row with the same PK_ID. A missing row is not an error: SaveChanges still
        /// runs and the result is true. An unrecognised connection type returns false.
        /// </summary>
        public static bool _delete(objSettings _objSettings, GridViewColumnModel _obj)
        {
            try
            {
                bool _flag = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _dbContextMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _reportViewMySql = _dbContextMySql.mysql_t_ihd_gridview_column.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                            if (_reportViewMySql != null)
                                _dbContextMySql.mysql_t_ihd_gridview_column.Remove(_reportViewMySql);
                            _dbContextMySql.SaveChanges();
                        }
                        _flag = true;
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _dbContextSqlServer = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _reportViewSql = _dbContextSqlServer.mssql_t_ihd_gridview_column.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                            if (_reportViewSql != null)
                                _dbContextSqlServer.mssql_t_ihd_gridview_column.Remove(_reportViewSql);
                            _dbContextSqlServer.SaveChanges();
                        }
                        _flag = true;
                        break;
                    default:
                        break;
                }
                return _flag;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Each item is deleted through the single-item overload, so each uses its own context and
        /// its own SaveChanges. If one throws, the rows deleted before it stay deleted. The
        /// per-item results are ignored, and a null list throws from the foreach.
        /// </summary>
        public static bool _delete(objSettings _objSettings, List<GridViewColumnModel> _lst)
        {
            try
            {
                bool _flag = false;
                foreach (GridViewColumnModel _obj in _lst)
                {
                    _delete(_objSettings, _obj);
                }
                _flag = true;
                return _flag;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Removes every column of one grid and writes all removals with a single SaveChanges. A
        /// grid with no columns still returns true.
        /// </summary>
        public static bool _deleteByGridview(objSettings _objSettings, GridViewModel _obj)
        {
            try
            {
                bool _flag = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _dbContextMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _reportViewMySql = _dbContextMySql.mysql_t_ihd_gridview_column.Where(p => p.FK_GRIDVIEW == _obj.PK_ID).ToList();
                            if(_reportViewMySql.Count>0)
                            {
                                foreach(mysql_t_ihd_gridview_column _item in _reportViewMySql)
                                {
                                    _dbContextMySql.mysql_t_ihd_gridview_column.Remove(_item);
                                }
                            }
                            _dbContextMySql.SaveChanges();
                        }
                        _flag = true;
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _dbContextSqlServer = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _reportViewSql = _dbContextSqlServer.mssql_t_ihd_gridview_column.Where(p => p.FK_GRIDVIEW == _obj.PK_ID).ToList();
                            if (_reportViewSql.Count > 0)
                            {
                                foreach (mssql_t_ihd_gridview_column _item in _reportViewSql)
                                {
                                    _dbContextSqlServer.mssql_t_ihd_gridview_column.Remove(_item);
                                }
                            }
                            _dbContextSqlServer.SaveChanges();
                        }
                        _flag = true;
                        break;
                    default:
                        break;
                }
                return _flag;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns true when another column in grid idGrid already uses _obj.C_CODE. The column's
        /// own PK_ID is excluded so that saving an edited column with an unchanged code is not
        /// reported as a duplicate. Example: column "a" with code "X" is a duplicate only if some
        /// row other than "a" in the same grid also has code "X".
        /// </summary>
        public static bool _checkExistCode(objSettings _objSettings, string idGrid, GridViewColumnModel _obj)
        {
            try
            {
                bool _flag = false;
                // A new column has no PK_ID yet. A freshly generated Guid string is used for the
                // exclusion instead, so it excludes no existing row in practice and every row with
                // the same code counts.
                var PK_ID = vString._getValueToString(_obj.PK_ID).Length > 0 ? vString._getValueToString(_obj.PK_ID) : Guid.NewGuid().ToString();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _dbContextMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                        var _reportMMySql = _dbContextMySql.mysql_t_ihd_gridview_column.Where(p => p.FK_GRIDVIEW == idGrid && p.PK_ID!=PK_ID && p.C_CODE == _obj.C_CODE).FirstOrDefault();
                        if (_reportMMySql != null)                        
                            _flag = true;                        
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _dbContextSqlServer = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _reportViewSql = _dbContextSqlServer.mssql_t_ihd_gridview_column.Where(p => p.FK_GRIDVIEW == idGrid && p.PK_ID != PK_ID && p.C_CODE == _obj.C_CODE).FirstOrDefault();
                            if (_reportViewSql != null)
                                _flag = true;
                        }
                        break;
                    default:
                        break;
                }
                return _flag;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Wraps each MySQL row with the copying constructor, keeping the input order. The source
        /// must not be null, and the callers here always pass a list returned by ToList.
        /// </summary>
        public static List<GridViewColumnModel> ConvertIEnumerate(List<mysql_t_ihd_gridview_column> source)
        {
            List<GridViewColumnModel> _ListResult = new List<GridViewColumnModel>();
            foreach (mysql_t_ihd_gridview_column _ISourceMySQL in source)
            {
                _ListResult.Add(new GridViewColumnModel(_ISourceMySQL));
            }
            return _ListResult;
        }
        /// <summary>
        /// SQL Server counterpart of the method above, with the same order-preserving, one-to-one
        /// mapping.
        /// </summary>
        public static List<GridViewColumnModel> ConvertIEnumerate(List<mssql_t_ihd_gridview_column> source)
        {
            List<GridViewColumnModel> _ListResult = new List<GridViewColumnModel>();
            foreach (mssql_t_ihd_gridview_column _ISourceMSSQL in source)
            {
                _ListResult.Add(new GridViewColumnModel(_ISourceMSSQL));
            }
            return _ListResult;
        }
    }
}
