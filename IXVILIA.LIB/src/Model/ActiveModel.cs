/*
 * Moves the activation record between the database and a model object for either MySQL or SQL
 * Server, picking the Entity Framework context by the connection type in settings. ActiveModel
 * derives from the MySQL entity type, so it carries the same columns and serves as the common
 * shape for both databases, plus an activation_code property of its own. Loading copies the first
 * matching entity into a new ActiveModel, and _update copies a model back onto a new or tracked
 * entity and saves. Each call builds its own context, so calls share no state.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Model
{
    public class ActiveModel : mysql_t_ihd_active, ICloneable
    {
        public string activation_code { get; set; }

        public ActiveModel() : base() { }

        /// <summary>
        /// Copy giá trị từ đối tượng entity kiểu mysql_t_ihd_active sang đối tượng model
        /// </summary>
        /// <param name="_item"></param>
        public ActiveModel(mysql_t_ihd_active _item)
        {
            // Only these five columns are copied, each through vString._getValueToString; any
            // other property, activation_code included, keeps its default.
            this.PK_ACTIVE = vString._getValueToString(_item.PK_ACTIVE);
            this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            this.C_TRANSACTION_CODE = vString._getValueToString(_item.C_TRANSACTION_CODE);
            this.C_ACTIVE_DATE = vString._getValueToString(_item.C_ACTIVE_DATE);
            this.C_TO_DATE = vString._getValueToString(_item.C_TO_DATE);
        }
        /// <summary>
        /// Copy giá trị từ đối tượng entity kiểu mssql_t_ihd_active sang đối tượng model
        /// </summary>
        /// <param name="_item"></param>
        public ActiveModel(mssql_t_ihd_active _item)
        {
            // Same five-column copy as the MySQL constructor, so both database types give models
            // of the same shape.
            this.PK_ACTIVE = vString._getValueToString(_item.PK_ACTIVE);
            this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            this.C_TRANSACTION_CODE = vString._getValueToString(_item.C_TRANSACTION_CODE);
            this.C_ACTIVE_DATE = vString._getValueToString(_item.C_ACTIVE_DATE);
            this.C_TO_DATE = vString._getValueToString(_item.C_TO_DATE);
        }

        /// <summary>
        /// MemberwiseClone copies field values only, so a reference-typed field in the clone points
        /// to the same object as in the source.
        /// </summary>
        public object Clone()
        {
            //shallow copy 
            return this.MemberwiseClone();
        }
        /// <summary>
        /// sao chép dữ liệu từ 1 List kiểu T sang 1 lst khác kiểu T
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<ActiveModel> _cloneList(List<ActiveModel> lst)
        {
            // A null input yields an empty list, never null; each element is cloned, so adding or
            // removing items in the result leaves the source list as it was.
            List<ActiveModel> lst_result = new List<ActiveModel>();
            if (lst != null)
            {
                foreach (ActiveModel _item in lst)
                {
                    lst_result.Add((ActiveModel)_item.Clone());
                }
            }
            return lst_result;
        }

        #region các hàm xử lý trong cơ sở dữ liệu
        /// <summary>
        /// Load dữ liệu theo mục đích CC
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <returns>ActiveModel</returns>
        public static ActiveModel _loadData(objSettings _objSettings)
        {
            try
            {
                // Starts as an empty model, so the method returns an empty object, never null,
                // when the table has no rows or the connection type is neither MySqlServer nor
                // SqlServer.
                ActiveModel _return = new ActiveModel();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        {
                            mysql_ihoadonEntities entMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                            // Takes the first row with no filter, so the result does not depend on
                            // which user is configured; with several rows, which one comes first
                            // is left to the database.
                            mysql_t_ihd_active mysql_active = entMySql.mysql_t_ihd_active.FirstOrDefault();
                            if (mysql_active != null)
                                _return = CloneObject._copyPropertiesTo<mysql_t_ihd_active, ActiveModel>(mysql_active, new ActiveModel());
                            break;
                        }
                    case "SqlServer":
                        {
                            mssql_ihoadonEntities entMsSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                            mssql_t_ihd_active mssql_active = entMsSql.mssql_t_ihd_active.FirstOrDefault();
                            if (mssql_active != null)
                                _return = CloneObject._copyPropertiesTo<mssql_t_ihd_active, ActiveModel>(mssql_active, new ActiveModel());
                            break;
                        }
                }
                return _return;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Load dữ liệu theo mục đích CC
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <returns>ActiveModel</returns>
        public static ActiveModel _loadDataByUsername(objSettings _objSettings)
        {
            try
            {
                ActiveModel _return = new ActiveModel();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        {
                            mysql_ihoadonEntities entMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                            // Matches C_TRANSACTION_CODE against the configured user name from
                            // _oServerConfigHoaDon; no match sets the result to null, unlike
                            // _loadData, so callers must check for null. An unknown connection
                            // type still returns the empty model created above.
                            mysql_t_ihd_active mysql_active = entMySql.mysql_t_ihd_active.Where(p => p.C_TRANSACTION_CODE == _objSettings._oServerConfigHoaDon.UserName).FirstOrDefault();
                            if (mysql_active != null)
                                _return = CloneObject._copyPropertiesTo<mysql_t_ihd_active, ActiveModel>(mysql_active, new ActiveModel());
                            else
                                _return = null;
                            break;
                        }
                    case "SqlServer":
                        {
                            mssql_ihoadonEntities entMsSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                            mssql_t_ihd_active mssql_active = entMsSql.mssql_t_ihd_active.Where(p => p.C_TRANSACTION_CODE == _objSettings._oServerConfigHoaDon.UserName).FirstOrDefault();
                            if (mssql_active != null)
                                _return = CloneObject._copyPropertiesTo<mssql_t_ihd_active, ActiveModel>(mssql_active, new ActiveModel());
                            else
                                _return = null;
                            break;
                        }
                }
                return _return;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Nếu _isEdit = false thì cập nhật _isEdit = true sửa dữ liệu dại lý
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="_obj"></param>
        /// <param name="_isEdit"></param>
        /// <returns></returns>
        public static bool _update(objSettings _objSettings, ActiveModel _obj, bool _isEdit)
        {
            try
            {
                // An empty FK_ACCOUNT is filled from the configured user name, or with an empty
                // string when no server config is set; this changes the caller's object as well.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "")
                    _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                bool _return = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        {
                            mysql_ihoadonEntities entMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                            mysql_t_ihd_active mysql = new mysql_t_ihd_active();
                            // Insert mode copies the model into a fresh entity and adds it; edit
                            // mode looks the row up by PK_ACTIVE and copies onto the tracked
                            // entity, so SaveChanges turns the changes into an update. If no row
                            // has that key, nothing is changed.
                            if (!_isEdit)
                            {
                                mysql = CloneObject._copyPropertiesTo<ActiveModel, mysql_t_ihd_active>(_obj, new mysql_t_ihd_active());
                                entMySql.mysql_t_ihd_active.Add(mysql);
                            }
                            else
                            {
                                mysql = entMySql.mysql_t_ihd_active.Where(p => p.PK_ACTIVE == _obj.PK_ACTIVE).FirstOrDefault();
                                if (mysql != null)
                                    CloneObject._copyPropertiesTo<ActiveModel, mysql_t_ihd_active>(_obj, mysql);
                            }
                            // SaveChanges returns the number of rows written, which is never
                            // negative, so the method reports true whenever the save completes,
                            // even when no row was found to edit; errors come out as exceptions.
                            if (entMySql.SaveChanges() >= 0)
                                _return = true;
                            break;
                        }
                    case "SqlServer":
                        {
                            mssql_ihoadonEntities entMsSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                            // The copy made here is used only for an insert; in edit mode it is
                            // replaced by the row read from the context.
                            mssql_t_ihd_active mssql = CloneObject._copyPropertiesTo<ActiveModel, mssql_t_ihd_active>(_obj, new mssql_t_ihd_active());
                            if (!_isEdit)
                            {
                                entMsSql.mssql_t_ihd_active.Add(mssql);
                            }
                            else
                            {
                                mssql = entMsSql.mssql_t_ihd_active.Where(p => p.PK_ACTIVE == _obj.PK_ACTIVE).FirstOrDefault();
                                if (mssql != null)
                                    CloneObject._copyPropertiesTo<ActiveModel, mssql_t_ihd_active>(_obj, mssql);
                            }
                            if (entMsSql.SaveChanges() >= 0)
                                _return = true;
                            break;
                        }
                }

                // Stays false only when the connection type matches neither branch.
                return _return;

            }
            catch (Exception)
            {
                throw;
            }
        }

        #region các hàm nhận kiểu dữ liệu trả về từ database
        /// <summary>
        /// Wraps each entity with the five-column copying constructor; source must not be null,
        /// since foreach on null throws.
        /// </summary>
        public static List<ActiveModel> ConvertIEnumerate(List<mysql_t_ihd_active> source)
        {
            var result = new List<ActiveModel>();
            foreach (var item in source)
            {
                result.Add(new ActiveModel(item));
            }
            return result;
        }
        /// <summary>
        /// SQL Server counterpart of the overload above, with the same copy rules.
        /// </summary>
        public static List<ActiveModel> ConvertIEnumerate(List<mssql_t_ihd_active> source)
        {
            var result = new List<ActiveModel>();
            foreach (var item in source)
            {
                result.Add(new ActiveModel(item));
            }
            return result;
        }
        #endregion
        #endregion
    }
}
