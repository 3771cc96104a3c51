/*
 * Keeps a list of saved grid layouts in either a MySQL or a SQL Server database. Every data method
 * reads the connection type from objSettings._oConnectionType.ConnectionType and takes the
 * matching branch with its own Entity Framework context and entity type, so the two branches must
 * be kept in step. Rows are turned into GridViewModel either through the two converting
 * constructors or through CloneObject._copyPropertiesTo, which is also used in the other direction
 * when saving. Deletion instead runs raw SQL inside a vTransaction, so that a layout's column rows
 * and the layout row itself are removed together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Model {
    /// <summary>
    /// Extends the MySQL entity, so one model type carries the columns for both databases. The
    /// Select flag is not a column, and it starts as false on every instance built here.
    /// </summary>
    public class GridViewModel : IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview, ICloneable {
        public bool Select { get; set; }

        public string StatusDisPlay {
            // Only the exact status value "HOAT_DONG" gives the first label. Any other value,
            // including empty, gives the second.
            get { return vString._getValueToString(C_STATUS) == "HOAT_DONG" ? "Hoạt động" : "Không hoạt động"; }
        }

        public GridViewModel() {
        }

        /// <summary>
        /// Copies every column by hand. String columns go through vString._getValueToString, while
        /// C_ORDER and the two dates are assigned as they are.
        /// </summary>
        public GridViewModel(IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview _item) {
            PK_ID = vString._getValueToString(_item.PK_ID);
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
        /// Same mapping as the MySQL constructor, for the SQL Server entity. A column added to one
        /// constructor must be added to the other.
        /// </summary>
        public GridViewModel(IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview _item) {
            PK_ID = vString._getValueToString(_item.PK_ID);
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
        /// Shallow copy. Members point to the same objects as the source, which for strings cannot
        /// lead to shared changes.
        /// </summary>
        public object Clone() {
            return MemberwiseClone();
        }

        /// <summary>
        /// A null list gives an empty list rather than null. Each element is cloned, so editing the
        /// copies leaves the originals unchanged.
        /// </summary>
        public static List<GridViewModel> _cloneList(List<GridViewModel> lst) {
            List<GridViewModel> store = new List<GridViewModel>();
            if (lst != null) {
                foreach (GridViewModel bm in lst) {
                    store.Add((GridViewModel)bm.Clone());
                }
            }
            return store;
        }

        /// <summary>
        /// Reads the whole table into memory with ToList and then converts it. A connection type
        /// that is neither "MySqlServer" nor "SqlServer" gives an empty list.
        /// </summary>
        public static List<GridViewModel> _loadData(objSettings _objSettings) {
            try {
                List<GridViewModel> lst = new List<GridViewModel>();

                switch (_objSettings._oConnectionType.ConnectionType) {
                    case "MySqlServer":
                        IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities oMysql_ihoadonEntities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        List<IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview> lssMysql_t_ihd_gridview = oMysql_ihoadonEntities.mysql_t_ihd_gridview.ToList();

                        lst = ConvertIEnumerate(lssMysql_t_ihd_gridview);
                        break;
                    case "SqlServer":
                        IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities oMssql_ihoadonEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview> lstqlServer_t_ihd_gridview = oMssql_ihoadonEntities.mssql_t_ihd_gridview.ToList();

                        lst = ConvertIEnumerate(lstqlServer_t_ihd_gridview);
                        break;
                }

                return lst;
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// C_NOTE is treated as a comma-separated list of groups. Wrapping both sides in commas
        /// stops partial matches: C_NOTE "A,B" becomes ",A,B,", which contains ",B," but not
        /// ",AB,". The result is the first match, or null when nothing matches or the connection
        /// type is unknown.
        /// </summary>
        public static GridViewModel _getDataByCodeAndGroup(objSettings _objSettings,
                                             string code, string group) {
            GridViewModel bm = new GridViewModel();

            switch (_objSettings._oConnectionType.ConnectionType) {
                case "MySqlServer":
                    IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities oMysql_ihoadonEntities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);

                    IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview mysql_t_ihd_gridview = oMysql_ihoadonEntities.mysql_t_ihd_gridview.Where(p => p.C_CODE == code && ("," + p.C_NOTE + ",").Contains("," + group + ",")).FirstOrDefault();

                    if (mysql_t_ihd_gridview != null) {
                        // bm is only returned once a row is found. Every miss, in either branch,
                        // falls through to return null.
                        bm = CloneObject._copyPropertiesTo<IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview, GridViewModel>(mysql_t_ihd_gridview, bm);
                        return bm;
                    }

                    break;
                case "SqlServer":
                    IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities oMssql_ihoadonEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);

                    IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview mssql_t_ihd_gridview = oMssql_ihoadonEntities.mssql_t_ihd_gridview.Where(p => p.C_CODE == code && ("," + p.C_NOTE + ",").Contains("," + group + ",")).FirstOrDefault();

                    if (mssql_t_ihd_gridview != null) {
                        bm = CloneObject._copyPropertiesTo<IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview, GridViewModel>(mssql_t_ihd_gridview, bm);
                        return bm;
                    }

                    break;
            }
            return null;
        }

        /// <summary>
        /// Looks up a layout by its PK_ID. It returns null when no row matches or the connection
        /// type is unknown.
        /// </summary>
        public static GridViewModel _getDataById(objSettings _objSettings,
                                            string invoiceId) {
            GridViewModel bm = new GridViewModel();

            switch (_objSettings._oConnectionType.ConnectionType) {
                case "MySqlServer":
                    IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities oMysql_ihoadonEntities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);

                    IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview mysql_t_ihd_gridview = oMysql_ihoadonEntities.mysql_t_ihd_gridview.Where(p => p.PK_ID == invoiceId).FirstOrDefault();

                    if (mysql_t_ihd_gridview != null) {
                        bm = CloneObject._copyPropertiesTo<IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview, GridViewModel>(mysql_t_ihd_gridview, bm);

                        return bm;
                    }

                    break;
                case "SqlServer":
                    IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities oMssql_ihoadonEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);

                    IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview mssql_t_ihd_gridview = oMssql_ihoadonEntities.mssql_t_ihd_gridview.Where(p => p.PK_ID == invoiceId).FirstOrDefault();

                    if (mssql_t_ihd_gridview != null) {
                        bm = CloneObject._copyPropertiesTo<IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview, GridViewModel>(mssql_t_ihd_gridview, bm);

                        return bm;
                    }

                    break;
            }
            return null;
        }

        /// <summary>
        /// Gives the next display order, which is the largest stored C_ORDER plus one. For example,
        /// a maximum of 7 gives 8.
        /// </summary>
        public static int _getOrder(objSettings _objSettings) {
            int intReturn;

            try {
                intReturn = 0;

                switch (_objSettings._oConnectionType.ConnectionType) {
                    case "MySqlServer":
                        IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities oMysql_ihoadonEntities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);

                        IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview mysql_t_ihd_gridview = oMysql_ihoadonEntities.mysql_t_ihd_gridview.OrderByDescending(p => p.C_ORDER).FirstOrDefault();

                        if (mysql_t_ihd_gridview != null) {
                            // An empty table, or a top row whose C_ORDER is null, gives 1. An
                            // unknown connection type leaves the starting value of 0.
                            intReturn = (!mysql_t_ihd_gridview.C_ORDER.HasValue) ? 1 : (mysql_t_ihd_gridview.C_ORDER.Value) + 1;
                        } else intReturn = 1;

                        break;
                    case "SqlServer":
                        IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities oMssql_ihoadonEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);

                        IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview mssql_t_ihd_gridview = oMssql_ihoadonEntities.mssql_t_ihd_gridview.OrderByDescending(p => p.C_ORDER).FirstOrDefault();

                        if (mssql_t_ihd_gridview != null) {
                            intReturn = (!mssql_t_ihd_gridview.C_ORDER.HasValue) ? 1 : (mssql_t_ihd_gridview.C_ORDER.Value) + 1;
                        } else intReturn = 1;
                        break;
                }
                return intReturn;
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// When _isEdit is false, the layout is inserted. When it is true, the row with the same
        /// PK_ID is overwritten.
        /// </summary>
        public static bool _update(objSettings _objSettings, GridViewModel _obj, bool _isEdit) {
            bool result = false;
            try {
                switch (_objSettings._oConnectionType.ConnectionType) {
                    case "MySqlServer":
                        IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities oMysql_ihoadonEntities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview om = new IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview();
                        if (!_isEdit) {
                            om = CloneObject._copyPropertiesTo<GridViewModel, IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview>(_obj, new IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview());
                            // All properties of _obj are copied onto a new entity. The row's key
                            // is therefore whatever PK_ID the caller has set.
                            oMysql_ihoadonEntities.mysql_t_ihd_gridview.Add(om);
                        } else {
                            om = oMysql_ihoadonEntities.mysql_t_ihd_gridview.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();

                            // When no row has this PK_ID, nothing is changed. SaveChanges then
                            // returns 0, which still counts as success.
                            if (om != null) CloneObject._copyPropertiesTo<GridViewModel, IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview>(_obj, om);
                        }

                        // The result is true whenever SaveChanges returns a count of zero or more.
                        // Errors are thrown to the caller rather than returned as false.
                        if (oMysql_ihoadonEntities.SaveChanges() >= 0) result = true;

                        break;
                    case "SqlServer":
                        IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities oMssql_ihoadonEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // The copy built here is used only for an insert. When editing, it is
                        // replaced by the row found in the database.
                        IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview oms = CloneObject._copyPropertiesTo<GridViewModel, IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview>(_obj, new IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview());

                        if (_isEdit) {
                            oms = oMssql_ihoadonEntities.mssql_t_ihd_gridview.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();

                            if (oms != null) CloneObject._copyPropertiesTo<GridViewModel, IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview>(_obj, oms);
                        } else oMssql_ihoadonEntities.mssql_t_ihd_gridview.Add(oms);

                        if (oMssql_ihoadonEntities.SaveChanges() >= 0) result = true;

                        break;
                }

                return result;
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Deletes one layout and its column rows in a single transaction. Any exception rolls both
        /// deletes back and returns false instead of throwing.
        /// </summary>
        public static bool _delete(objSettings _objSettings, GridViewModel _obj) {
            vTransaction _objSqlTransaction = new vTransaction(_objSettings);
            try {
                bool _isMySql = _objSettings._oConnectionType.ConnectionType == "MySqlServer";
                string _gridViewTable = _isMySql ? "mysql_t_ihd_gridview" : "mssql_t_ihd_gridview";
                string _gridViewColumnTable = _isMySql ? "mysql_t_ihd_gridview_column" : "mssql_t_ihd_gridview_column";
                // A null PK_ID becomes an empty string, so the deletes then target rows whose key
                // is empty.
                string _id = (_obj.PK_ID ?? "");
                // The id is placed inside a quoted SQL literal. Single quotes are doubled for both
                // databases, so O'B becomes O''B. On MySQL backslashes are doubled as well, since
                // MySQL treats a backslash as an escape inside string literals, so a\b becomes
                // a\\b.
                if (_isMySql) _id = _id.Replace("\\", "\\\\");
                _id = _id.Replace("'", "''");
                string _sql = "";

                // Column rows that point to the layout through FK_GRIDVIEW are deleted before the
                // layout row.
                _sql = "Delete from " + _gridViewColumnTable + " where FK_GRIDVIEW in('" + _id + "')";
                _objSqlTransaction._executeNonQuery(_sql);

                _sql = "Delete from " + _gridViewTable + " where PK_ID in('" + _id + "')";
                _objSqlTransaction._executeNonQuery(_sql);

                // Neither delete becomes permanent until this commit. A failure before it leaves
                // both tables unchanged.
                _objSqlTransaction._commit();

                return true;
            } catch (Exception) {
                _objSqlTransaction._rollBack();
                return false;
            }
        }

        /// <summary>
        /// Each layout is deleted in its own transaction, so an earlier layout stays deleted even
        /// if a later one fails. The single delete reports failure as false, and that value is not
        /// checked here, so the result is true whenever the loop finishes. A null list throws.
        /// </summary>
        public static bool _delete(objSettings _objSettings, List<GridViewModel> _lst) {
            try {
                bool result = false;

                foreach (GridViewModel bm in _lst) {
                    _delete(_objSettings, bm);
                }

                result = true;

                return result;
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Returns true when another row already has the same C_CODE and exactly the same C_NOTE.
        /// This is a whole-string match, unlike the group lookup above.
        /// </summary>
        public static bool _checkExistCode(objSettings _objSettings, GridViewModel _obj) {
            try {
                bool result = false;
                // A new record with no id gets a fresh Guid. No stored row can have that id, so
                // the "PK_ID !=" test excludes nothing and every row with the same code and note
                // counts. For an existing record, its own row is excluded.
                string PK_ID = (vString._getValueToString(_obj.PK_ID).Length > 0) ? vString._getValueToString(_obj.PK_ID) : Guid.NewGuid().ToString();
                switch (_objSettings._oConnectionType.ConnectionType) {
                    case "MySqlServer":
                        IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities oMysql_ihoadonEntities = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);

                        IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview mysql_t_ihd_gridview = oMysql_ihoadonEntities.mysql_t_ihd_gridview.Where(p => p.PK_ID != PK_ID && p.C_CODE == _obj.C_CODE && p.C_NOTE == _obj.C_NOTE).FirstOrDefault();

                        if (mysql_t_ihd_gridview != null) result = true;
                        break;
                    case "SqlServer":
                        IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities oMssql_ihoadonEntities = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);

                        IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview mssql_t_ihd_gridview = oMssql_ihoadonEntities.mssql_t_ihd_gridview.Where(p => p.PK_ID != PK_ID && p.C_CODE == _obj.C_CODE && p.C_NOTE == _obj.C_NOTE).FirstOrDefault();

                        if (mssql_t_ihd_gridview != null) result = true;
                        break;
                }

                return result;
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Builds one model per entity using the MySQL constructor, keeping the source order.
        /// </summary>
        public static List<GridViewModel> ConvertIEnumerate(List<IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview> source) {
            List<GridViewModel> lst = new List<GridViewModel>();

            foreach (IXVILIA.LIB.Database.MySql.mysql_t_ihd_gridview _item in source) {
                lst.Add(new GridViewModel(_item));
            }
            return lst;
        }

        /// <summary>
        /// The SQL Server counterpart of the converter above. It is chosen by overload resolution
        /// on the list's element type.
        /// </summary>
        public static List<GridViewModel> ConvertIEnumerate(List<IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview> source) {
            List<GridViewModel> lst = new List<GridViewModel>();

            foreach (IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_gridview _item in source) {
                lst.Add(new GridViewModel(_item));
            }
            return lst;
        }
    }
}
