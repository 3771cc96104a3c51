/*
 * Maps rows of the list table from either a MySQL or a SQL Server Entity Framework context into
 * one model type, and runs the list operations against whichever backend the settings name. Every
 * static method switches on _objSettings._oConnectionType.ConnectionType and opens a new context
 * for each call. For any value other than "MySqlServer" or "SqlServer" nothing runs: reads return
 * an empty list and checks return false or zero. The constructors and ConvertIEnumerate turn query
 * results into models, while _update, _delete and _orderData write back through the context they
 * opened. _getOrder yields the next free C_ORDER for a list type, which a new entry can be given
 * before _update inserts it.
 */
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Derives from the MySQL entity type, so the model carries the same columns whichever backend
    /// loaded it. It adds display-only properties and shallow cloning on top.
    /// </summary>
    public class CategorysListModel : Database.MySql.mysql_t_efylib_list, ICloneable
    {
        public bool Select { get; set; }
        /// <summary>
        /// Compares the normalized C_STATUS with the literal "HOAT_DONG". That value gives the
        /// first label and every other value gives the second.
        /// </summary>
        public string StatusDisPlay { get { return vString._getValueToString(this.C_STATUS) == "HOAT_DONG" ? "Hoạt động" : "Không hoạt động"; } }
        /// <summary>
        /// Joins code and name with " : ". For example, code "A1" and name "Cash" give "A1 : Cash".
        /// </summary>
        public string C_NAME_DISPLAY { get { return vString._getValueToString(this.C_CODE) + " : " + vString._getValueToString(this.C_NAME); } }
        /// <summary>
        /// Returns "X" for the entry whose C_NOTE is "MAC_DINH", the marker _checkExistDefault
        /// searches for, and an empty string for all others.
        /// </summary>
        public string MAC_DINH { get { return vString._getValueToString(this.C_NOTE) == "MAC_DINH" ? "X" : ""; } }

        public CategorysListModel() : base() { }

        /// <summary>
        /// Copies a MySQL row field by field, passing each text column through
        /// vString._getValueToString. C_ORDER is copied as-is, so a null order stays null (see the
        /// HasValue check in _getOrder).
        /// </summary>
        public CategorysListModel(Database.MySql.mysql_t_efylib_list _item)
            : base()
        {
            this.PK_LISTTYPE = vString._getValueToString(_item.PK_LISTTYPE);
            this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            this.FK_LISTTYPE = vString._getValueToString(_item.FK_LISTTYPE);
            this.C_CODE = vString._getValueToString(_item.C_CODE);
            this.C_NAME = vString._getValueToString(_item.C_NAME);
            this.C_MANAGING_CODE = vString._getValueToString(_item.C_MANAGING_CODE);
            this.C_ORDER = _item.C_ORDER;
            this.C_NOTE = vString._getValueToString(_item.C_NOTE);
            this.C_STATUS = vString._getValueToString(_item.C_STATUS);
            this.C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }

        /// <summary>
        /// Mirrors the MySQL constructor for the SQL Server row type, so both backends produce
        /// identical models for the list and UI code.
        /// </summary>
        public CategorysListModel(Database.SqlServer.mssql_t_efylib_list _item)
            : base()
        {
            this.PK_LISTTYPE = vString._getValueToString(_item.PK_LISTTYPE);
            this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            this.FK_LISTTYPE = vString._getValueToString(_item.FK_LISTTYPE);
            this.C_CODE = vString._getValueToString(_item.C_CODE);
            this.C_NAME = vString._getValueToString(_item.C_NAME);
            this.C_MANAGING_CODE = vString._getValueToString(_item.C_MANAGING_CODE);
            this.C_ORDER = _item.C_ORDER;
            this.C_NOTE = vString._getValueToString(_item.C_NOTE);

            this.C_STATUS = vString._getValueToString(_item.C_STATUS);
            this.C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }

        /// <summary>
        /// Shallow copy via MemberwiseClone. Assigning a property on the copy leaves the original
        /// unchanged, but any mutable reference-typed member would be shared by both.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Clones item by item so that edits to the returned models do not reach the caller's
        /// originals. A null input yields an empty list, not null.
        /// </summary>
        public static List<CategorysListModel> _cloneList(List<CategorysListModel> lst)
        {
            List<CategorysListModel> _lst = new List<CategorysListModel>();
            if (lst != null)
            {
                foreach (CategorysListModel item in lst)
                {
                    _lst.Add((CategorysListModel)item.Clone());
                }
            }
            return _lst;
        }

        /// <summary>
        /// Loads the entries of one list type, sorted by C_ORDER ascending. The filter and sort run
        /// in the database and ToList materializes the rows.
        /// </summary>
        public static List<CategorysListModel> _loadData(objSettings _objSettings, CategorysTypeModel oCategorysTypeModel)
        {
            try
            {
                List<CategorysListModel> lst = new List<CategorysListModel>();
                // A null type or an empty PK_LISTTYPE skips the query entirely and returns the
                // empty list.
                if (oCategorysTypeModel != null && vString._getValueToString(oCategorysTypeModel.PK_LISTTYPE).Length > 0)
                {
                    switch (_objSettings._oConnectionType.ConnectionType)
                    {
                        case "MySqlServer":
                            Database.MySql.mysql_ihoadonEntities _mysql_ihoadonEntities = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                            List<Database.MySql.mysql_t_efylib_list> _mysql_t_efylib_list_1 = (from p in _mysql_ihoadonEntities.mysql_t_efylib_list where p.FK_LISTTYPE == oCategorysTypeModel.PK_LISTTYPE orderby p.C_ORDER select p).ToList();
                            lst = ConvertIEnumerate(_mysql_t_efylib_list_1);
                            break;
                        case "SqlServer":
                            Database.SqlServer.mssql_ihoadonEntities _mssql_ihoadonEntities = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                            List<Database.SqlServer.mssql_t_efylib_list> _mssql_t_efylib_list_2 = (from p in _mssql_ihoadonEntities.mssql_t_efylib_list where p.FK_LISTTYPE == oCategorysTypeModel.PK_LISTTYPE orderby p.C_ORDER select p).ToList();
                            lst = ConvertIEnumerate(_mssql_t_efylib_list_2);
                            break;
                    }
                }
                return lst;
            }
            catch (Exception ex)
            {
                // The bare throw rethrows with the original stack trace, so callers see the
                // database or mapping exception itself.
                throw;
            }
        }

        /// <summary>
        /// Same as the filtered overload but with no FK_LISTTYPE filter, so entries of every list
        /// type come back together, ordered only by C_ORDER.
        /// </summary>
        public static List<CategorysListModel> _loadData(objSettings _objSettings)
        {
            try
            {
                List<CategorysListModel> lst = new List<CategorysListModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        Database.MySql.mysql_ihoadonEntities _mysql_ihoadonEntities = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        List<Database.MySql.mysql_t_efylib_list> _mysql_t_efylib_list_1 = (from p in _mysql_ihoadonEntities.mysql_t_efylib_list orderby p.C_ORDER select p).ToList();
                        lst = ConvertIEnumerate(_mysql_t_efylib_list_1);
                        break;
                    case "SqlServer":
                        Database.SqlServer.mssql_ihoadonEntities _mssql_ihoadonEntities = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<Database.SqlServer.mssql_t_efylib_list> _mssql_t_efylib_list_2 = (from p in _mssql_ihoadonEntities.mssql_t_efylib_list orderby p.C_ORDER select p).ToList();
                        lst = ConvertIEnumerate(_mssql_t_efylib_list_2);
                        break;
                }
                return lst;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Inserts when _isEdit is false; otherwise it overwrites the stored row with the same
        /// PK_LISTTYPE. SaveChanges returns the number of rows written and a failing save throws,
        /// so the result is true after any completed save and false only for an unknown connection
        /// type.
        /// </summary>
        public static bool _update(objSettings _objSettings, CategorysListModel _obj, bool _isEdit)
        {
            try
            {
                // An entry with no account is stamped with the configured server user name. When
                // that configuration object is null, the empty string is kept.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "") _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                bool check = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        Database.MySql.mysql_ihoadonEntities _mysql_ihoadonEntities = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        Database.MySql.mysql_t_efylib_list _mysql_t_efylib_list = new Database.MySql.mysql_t_efylib_list();
                        if (!_isEdit)
                        {
                            // Copies the model's properties onto a fresh entity, which is then
                            // added. The model's PK_LISTTYPE must therefore already be set by the
                            // caller.
                            _mysql_t_efylib_list = CloneObject._copyPropertiesTo<CategorysListModel, Database.MySql.mysql_t_efylib_list>(_obj, new Database.MySql.mysql_t_efylib_list());
                            _mysql_ihoadonEntities.mysql_t_efylib_list.Add(_mysql_t_efylib_list);
                        }
                        else
                        {
                            // When no row has this key, nothing is tracked as changed, SaveChanges
                            // writes zero rows, and the method still returns true.
                            _mysql_t_efylib_list = (from p in _mysql_ihoadonEntities.mysql_t_efylib_list where p.PK_LISTTYPE == _obj.PK_LISTTYPE select p).FirstOrDefault();
                            if (_mysql_t_efylib_list != null) _mysql_t_efylib_list = CloneObject._copyPropertiesTo<CategorysListModel, Database.MySql.mysql_t_efylib_list>(_obj, _mysql_t_efylib_list);
                        }

                        if (_mysql_ihoadonEntities.SaveChanges() >= 0) check = true;
                        break;
                    case "SqlServer":
                        Database.SqlServer.mssql_ihoadonEntities _mssql_ihoadonEntities = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // This copy is added only on insert. On edit, the row loaded from the
                        // context is updated in place instead, so that the context tracks the
                        // change.
                        Database.SqlServer.mssql_t_efylib_list _mssql_t_efylib_list = CloneObject._copyPropertiesTo<CategorysListModel, Database.SqlServer.mssql_t_efylib_list>(_obj, new Database.SqlServer.mssql_t_efylib_list());
                        if (!_isEdit)
                        {
                            _mssql_ihoadonEntities.mssql_t_efylib_list.Add(_mssql_t_efylib_list);
                        }
                        else
                        {
                            Database.SqlServer.mssql_t_efylib_list _item = (from p in _mssql_ihoadonEntities.mssql_t_efylib_list where p.PK_LISTTYPE == _obj.PK_LISTTYPE select p).FirstOrDefault();
                            if (_item != null) _item = CloneObject._copyPropertiesTo<CategorysListModel, Database.SqlServer.mssql_t_efylib_list>(_obj, _item);
                        }
                        if (_mssql_ihoadonEntities.SaveChanges() >= 0) check = true;
                        break;
                }
                return check;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true when any entry of the same FK_LISTTYPE already uses this C_CODE. The entry
        /// itself is not excluded, so an edited entry that keeps its code also yields true.
        /// </summary>
        public static bool _checkExistCode(objSettings _objSettings, CategorysListModel _obj)
        {
            try
            {
                bool check = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        Database.MySql.mysql_ihoadonEntities _mysql_ihoadonEntities = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        Database.MySql.mysql_t_efylib_list _item = (from p in _mysql_ihoadonEntities.mysql_t_efylib_list where p.C_CODE == _obj.C_CODE && p.FK_LISTTYPE == _obj.FK_LISTTYPE select p).FirstOrDefault();
                        if (_item != null) check = true;
                        break;
                    case "SqlServer":
                        Database.SqlServer.mssql_ihoadonEntities _mssql_ihoadonEntities = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        Database.SqlServer.mssql_t_efylib_list _item_2 = (from p in _mssql_ihoadonEntities.mssql_t_efylib_list where p.C_CODE == _obj.C_CODE && p.FK_LISTTYPE == _obj.FK_LISTTYPE select p).FirstOrDefault();
                        if (_item_2 != null) check = true;
                        break;
                }
                return check;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Looks for an entry other than _obj whose C_NOTE is "MAC_DINH", searching across all list
        /// types. When one is found it returns true and hands a model copy of it back through the
        /// ref parameter.
        /// </summary>
        public static bool _checkExistDefault(objSettings _objSettings, CategorysListModel _obj, ref CategorysListModel _oCategorysListModel)
        {
            List<CategorysListModel> lst = new List<CategorysListModel>();
            try
            {
                bool check = false;
                // An entry that has no key yet gets a fresh Guid string here. That string matches
                // no stored key, so every default entry qualifies. The anonymous type holds the
                // plain value captured by the query.
                var qu = new
                {
                    PK_LISTTYPE = vString._getValueToString(_obj.PK_LISTTYPE).Length > 0 ? vString._getValueToString(_obj.PK_LISTTYPE) : Guid.NewGuid().ToString()
                };
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        Database.MySql.mysql_ihoadonEntities _mysql_ihoadonEntities = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        Database.MySql.mysql_t_efylib_list _item = (from p in _mysql_ihoadonEntities.mysql_t_efylib_list where p.PK_LISTTYPE != _obj.PK_LISTTYPE && p.C_NOTE == "MAC_DINH" select p).FirstOrDefault();
                        if (_item != null)
                        {
                            check = true;
                            _oCategorysListModel = new CategorysListModel();
                            // Copies the entity's properties into a new model, so the caller never
                            // holds the context's tracked entity. The ref argument is set to null
                            // when nothing matches and left untouched for an unknown connection
                            // type.
                            CloneObject._copyPropertiesTo(_item, _oCategorysListModel);
                        }
                        else _oCategorysListModel = null;
                        break;
                    case "SqlServer":
                        Database.SqlServer.mssql_ihoadonEntities _mssql_ihoadonEntities = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        Database.SqlServer.mssql_t_efylib_list _item_2 = (from p in _mssql_ihoadonEntities.mssql_t_efylib_list where p.PK_LISTTYPE != qu.PK_LISTTYPE && p.C_NOTE == "MAC_DINH" select p).FirstOrDefault();
                        if (_item_2 != null)
                        {
                            check = true;
                            _oCategorysListModel = new CategorysListModel();
                            CloneObject._copyPropertiesTo(_item_2, _oCategorysListModel);
                        }
                        else _oCategorysListModel = null;
                        break;
                }
                return check;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes the row whose PK_LISTTYPE equals _obj's. A missing row still saves and returns
        /// true; save failures propagate as exceptions.
        /// </summary>
        public static bool _delete(objSettings _objSettings, CategorysListModel _obj)
        {
            try
            {
                bool check = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        Database.MySql.mysql_ihoadonEntities _mysql_ihoadonEntities = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        Database.MySql.mysql_t_efylib_list _obj_1 = (from p in _mysql_ihoadonEntities.mysql_t_efylib_list where p.PK_LISTTYPE == _obj.PK_LISTTYPE select p).FirstOrDefault();
                        if (_obj_1 != null) _mysql_ihoadonEntities.mysql_t_efylib_list.Remove(_obj_1);
                        _mysql_ihoadonEntities.SaveChanges();
                        check = true;
                        break;
                    case "SqlServer":
                        Database.SqlServer.mssql_ihoadonEntities _mssql_ihoadonEntities = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        Database.SqlServer.mssql_t_efylib_list _obj_2 = (from p in _mssql_ihoadonEntities.mssql_t_efylib_list where p.PK_LISTTYPE == _obj.PK_LISTTYPE select p).FirstOrDefault();
                        if (_obj_2 != null) _mssql_ihoadonEntities.mssql_t_efylib_list.Remove(_obj_2);
                        _mssql_ihoadonEntities.SaveChanges();
                        check = true;
                        break;
                }
                return check;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes each entry through the single-entry overload, so every deletion uses its own
        /// context and save. If one throws, the earlier deletions stay committed. A null list
        /// throws on enumeration.
        /// </summary>
        public static bool _delete(objSettings _objSettings, List<CategorysListModel> _lst)
        {
            try
            {
                bool check = false;
                foreach (var _obj in _lst)
                {
                    _delete(_objSettings, _obj);
                }
                check = true;
                return check;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns one more than the highest C_ORDER within the given list type. For example,
        /// orders 1, 2 and 5 give 6. An empty list type gives 1.
        /// </summary>
        public static int _getOrder(objSettings _objSettings, CategorysTypeModel oCategorysTypeModel)
        {
            try
            {
                int intOrder = 0;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        Database.MySql.mysql_ihoadonEntities _mysql_ihoadonEntities = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        Database.MySql.mysql_t_efylib_list _item = (from p in _mysql_ihoadonEntities.mysql_t_efylib_list
                                                                    where p.FK_LISTTYPE == oCategorysTypeModel.PK_LISTTYPE
                                                                    orderby p.C_ORDER descending
                                                                    select p).FirstOrDefault();
                        // When the top row's C_ORDER is null, numbering restarts at 1 instead of
                        // failing on .Value.
                        if (_item != null) intOrder = _item.C_ORDER.HasValue ? _item.C_ORDER.Value + 1 : 1;
                        else intOrder = 1;
                        break;
                    case "SqlServer":
                        Database.SqlServer.mssql_ihoadonEntities _mssql_ihoadonEntities = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        Database.SqlServer.mssql_t_efylib_list _item_2 = (from p in _mssql_ihoadonEntities.mssql_t_efylib_list
                                                                          where p.FK_LISTTYPE == oCategorysTypeModel.PK_LISTTYPE
                                                                          orderby p.C_ORDER descending
                                                                          select p).FirstOrDefault();
                        if (_item_2 != null) intOrder = _item_2.C_ORDER.HasValue ? _item_2.C_ORDER.Value + 1 : 1;
                        else intOrder = 1;
                        break;
                }
                return intOrder;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Makes room for obj at position _order. It loads the other entries of the same list type
        /// whose C_ORDER is at or above the lower of obj's current order and _order, then renumbers them consecutively
        /// from that lower one, skipping _order. A zero _order changes nothing.
        /// </summary>
        public static void _orderData(objSettings _objSettings, CategorysListModel obj, int _order)
        {
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        Database.MySql.mysql_ihoadonEntities _mysql_ihoadonEntities = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // The query runs here, before obj.C_ORDER is reassigned, so the threshold
                        // is obj's old order, or _order when that is lower. For example, with obj at 3, _order 3 and other
                        // entries at 3, 4 and 7, those three become 4, 5 and 6.
                        int? _fromOrder = _order != 0 && _order < obj.C_ORDER ? _order : obj.C_ORDER;
                        List<Database.MySql.mysql_t_efylib_list> lst = (from p in _mysql_ihoadonEntities.mysql_t_efylib_list where p.FK_LISTTYPE == obj.FK_LISTTYPE && p.C_ORDER >= _fromOrder && p.PK_LISTTYPE != obj.PK_LISTTYPE orderby p.C_ORDER select p).ToList();
                        if (_order != 0)
                        {
                            // obj is not tracked by this context, so its new C_ORDER changes only
                            // in memory; SaveChanges here writes only the shifted entries.
                            obj.C_ORDER = _order;
                            if (lst != null && lst.Count > 0)
                            {
                                int _intOrder = _fromOrder.Value - 1;
                                // Pre-increment gives the first shifted entry the start position,
                                // and each following entry the next number, skipping _order, which
                                // preserves their relative order.
                                lst.Select(itemUpdate => itemUpdate).ToList().ForEach(p => { if (++_intOrder == _order) ++_intOrder; p.C_ORDER = _intOrder; });
                                _mysql_ihoadonEntities.SaveChanges();
                            }
                        }
                        break;
                    case "SqlServer":
                        Database.SqlServer.mssql_ihoadonEntities _mssql_ihoadonEntities = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // Same renumbering as the MySQL branch, against the SQL Server context.
                        int? _fromOrder_2 = _order != 0 && _order < obj.C_ORDER ? _order : obj.C_ORDER;
                        List<Database.SqlServer.mssql_t_efylib_list> lst_2 = (from p in _mssql_ihoadonEntities.mssql_t_efylib_list where p.FK_LISTTYPE == obj.FK_LISTTYPE && p.C_ORDER >= _fromOrder_2 && p.PK_LISTTYPE != obj.PK_LISTTYPE orderby p.C_ORDER select p).ToList();
                        if (_order != 0)
                        {
                            obj.C_ORDER = _order;
                            if (lst_2 != null && lst_2.Count > 0)
                            {
                                int _intOrder = _fromOrder_2.Value - 1;
                                lst_2.Select(itemUpdate => itemUpdate).ToList().ForEach(p => { if (++_intOrder == _order) ++_intOrder; p.C_ORDER = _intOrder; });
                                _mssql_ihoadonEntities.SaveChanges();
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Wraps each MySQL row in a new model, preserving the query's order. A null source throws
        /// on enumeration.
        /// </summary>
        public static List<CategorysListModel> ConvertIEnumerate(List<Database.MySql.mysql_t_efylib_list> source)
        {
            List<CategorysListModel> lst = new List<CategorysListModel>();
            foreach (var item in source)
            {
                lst.Add(new CategorysListModel(item));
            }
            return lst;
        }
        /// <summary>
        /// The SQL Server counterpart. The overloads let _loadData call ConvertIEnumerate for
        /// either result type without casting.
        /// </summary>
        public static List<CategorysListModel> ConvertIEnumerate(List<Database.SqlServer.mssql_t_efylib_list> source)
        {
            List<CategorysListModel> lst = new List<CategorysListModel>();
            foreach (var item in source)
            {
                lst.Add(new CategorysListModel(item));
            }
            return lst;
        }
    }
}
