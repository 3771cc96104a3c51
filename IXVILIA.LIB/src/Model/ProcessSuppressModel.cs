/*
 * Reads and writes process-suppress records through Entity Framework. Each public method reads the
 * ConnectionType string from the settings and builds a fresh MySQL or SQL Server context for that
 * one call. Loaded rows go through ConvertIEnumerate, which wraps each entity in a
 * ProcessSuppressModel using the matching constructor. Saving runs the other way: _update copies a
 * model onto a provider entity through CloneObject._copyPropertiesTo, then calls SaveChanges. No
 * state is shared between calls, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Inheriting the MySQL entity gives the model its columns, so a model built from a SQL Server
    /// row reuses the same property set.
    /// </summary>
    public class ProcessSuppressModel : mysql_t_process_suppress, ICloneable
    {
        public int C_ORDER { get; set; }
        /// <summary>
        /// Filled only by _loadDataByTBPH; models from the other loaders leave it null.
        /// </summary>
        public string UserName { get; set; }
        public ProcessSuppressModel()
        {
            
        }
        /// <summary>
        /// Copies every column from a MySQL row: C_CREATE_DATE is assigned directly, and the rest
        /// pass through vString._getValueToString. A new column must be added here and in the SQL
        /// Server constructor below.
        /// </summary>
        public ProcessSuppressModel(mysql_t_process_suppress _item)
        {
            PK_SUPPRESS = vString._getValueToString(_item.PK_SUPPRESS);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_FORM_RELEASE = vString._getValueToString(_item.FK_FORM_RELEASE);
            FK_USER = vString._getValueToString(_item.FK_USER);
            C_CREATE_DATE = _item.C_CREATE_DATE;
            C_DESCRIPTION = vString._getValueToString(_item.C_DESCRIPTION);
            C_TYPE = vString._getValueToString(_item.C_TYPE);
            C_STRIP_NUMBER = vString._getValueToString(_item.C_STRIP_NUMBER);
            C_SUPPRESS_NUMBER = vString._getValueToString(_item.C_SUPPRESS_NUMBER);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }
        /// <summary>
        /// Mirrors the MySQL constructor column for column, so both providers yield models of the
        /// same shape.
        /// </summary>
        public ProcessSuppressModel(mssql_t_process_suppress _item)
        {
            PK_SUPPRESS = vString._getValueToString(_item.PK_SUPPRESS);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_FORM_RELEASE = vString._getValueToString(_item.FK_FORM_RELEASE);
            FK_USER = vString._getValueToString(_item.FK_USER);
            C_CREATE_DATE = _item.C_CREATE_DATE;
            C_DESCRIPTION = vString._getValueToString(_item.C_DESCRIPTION);
            C_TYPE = vString._getValueToString(_item.C_TYPE);
            C_STRIP_NUMBER = vString._getValueToString(_item.C_STRIP_NUMBER);
            C_SUPPRESS_NUMBER = vString._getValueToString(_item.C_SUPPRESS_NUMBER);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }
        /// <summary>
        /// MemberwiseClone is shallow: fields are copied, and referenced objects are shared.
        /// Assigning a property on the copy never changes the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// A null list gives an empty list, never null. Every item is cloned and order is kept, so
        /// reassigning properties on the copies leaves the items of lst untouched.
        /// </summary>
        public static List<ProcessSuppressModel> _cloneList(List<ProcessSuppressModel> lst)
        {
            List<ProcessSuppressModel> retValue = new List<ProcessSuppressModel>();
            if (lst != null)
            {
                foreach (var item in lst)
                {
                    retValue.Add((ProcessSuppressModel)item.Clone());
                }
            }
            return retValue;
        }
        /// <summary>
        /// Returns all records, newest C_CREATE_DATE first. A ConnectionType other than the two
        /// cases runs no query and returns an empty list.
        /// </summary>
        public static List<ProcessSuppressModel> _loadData(objSettings _objSettings)
        {
            try
            {
                List<ProcessSuppressModel> _list = new List<ProcessSuppressModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _mysql_lst = _mysql_ihoadonEntities.mysql_t_process_suppress.OrderByDescending(p => p.C_CREATE_DATE).ToList();
                            _list = ConvertIEnumerate(_mysql_lst);
                        }
                        break;
                    case "SqlServer":
                        using (var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _mssql_lst = _mssql_ihoadonEntities.mssql_t_process_suppress.OrderByDescending(p => p.C_CREATE_DATE).ToList();
                            _list = ConvertIEnumerate(_mssql_lst);
                        }
                        break;
                }
                return _list;
            }
            catch (Exception)
            {
                // A bare throw rethrows the same exception with its stack trace, so callers get
                // the Entity Framework or provider error unchanged.
                throw;
            }
        }
        /// <summary>
        /// Keeps only rows whose C_SWITCH_STATUS is null or empty. For example, statuses null, ""
        /// and "1" return the first two. There is no OrderBy, so rows come in whatever order the
        /// database gives.
        /// </summary>
        public static List<ProcessSuppressModel> _loadDataConvert(objSettings _objSettings)
        {
            try
            {
                List<ProcessSuppressModel> _list = new List<ProcessSuppressModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _mysql_lst = _mysql_ihoadonEntities.mysql_t_process_suppress.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                            _list = ConvertIEnumerate(_mysql_lst);
                        }
                        break;
                    case "SqlServer":
                        using (var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _mssql_lst = _mssql_ihoadonEntities.mssql_t_process_suppress.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                            _list = ConvertIEnumerate(_mssql_lst);
                        }
                        break;
                }
                return _list;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// ID is compared with FK_FORM_RELEASE, and results are newest first. Each model's UserName
        /// is then looked up in the user table of the same context.
        /// </summary>
        public static List<ProcessSuppressModel> _loadDataByTBPH(objSettings _objSettings,string ID)
        {
            try
            {
                List<ProcessSuppressModel> _list = new List<ProcessSuppressModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _mysql_lst = _mysql_ihoadonEntities.mysql_t_process_suppress.Where(p=>p.FK_FORM_RELEASE==ID).OrderByDescending(p => p.C_CREATE_DATE).ToList();
                            _list = ConvertIEnumerate(_mysql_lst);
                            // ToList makes a new list that holds the same model objects, so
                            // setting UserName here updates the entries of _list. Each record runs
                            // its own user query, so 20 records cost 20 extra queries. A record
                            // with no matching PK_USER keeps UserName null.
                            _list.Select(item=>item).ToList().ForEach(delegate(ProcessSuppressModel p)
                            {
                                var _mysql_t_ihd_user = _mysql_ihoadonEntities.mysql_t_ihd_user.Where(c => c.PK_USER == p.FK_USER).FirstOrDefault();
                                if (_mysql_t_ihd_user != null) p.UserName = vString._getValueToString(_mysql_t_ihd_user.C_NAME);
                            });
                        }
                        break;
                    case "SqlServer":
                        using (var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _mssql_lst = _mssql_ihoadonEntities.mssql_t_process_suppress.Where(p => p.FK_FORM_RELEASE == ID).OrderByDescending(p => p.C_CREATE_DATE).ToList();
                            _list = ConvertIEnumerate(_mssql_lst);
                            _list.Select(item => item).ToList().ForEach(delegate(ProcessSuppressModel p)
                            {
                                var _mssql_t_ihd_user = _mssql_ihoadonEntities.mssql_t_ihd_user.Where(c => c.PK_USER == p.FK_USER).FirstOrDefault();
                                if (_mssql_t_ihd_user != null) p.UserName = vString._getValueToString(_mssql_t_ihd_user.C_NAME);
                            });
                        }
                        break;
                }
                return _list;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// With _isEdit false, _obj is inserted as a new row. With _isEdit true, the stored row
        /// with the same PK_SUPPRESS is overwritten.
        /// </summary>
        public static bool _update(objSettings _objSettings, ProcessSuppressModel _obj, bool _isEdit)
        {
            try
            {
                // A blank FK_ACCOUNT is filled with the UserName of _oServerConfigHoaDon, or with
                // "" when that config is null. This changes _obj itself, so the caller sees the
                // new value.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "")_obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                bool isSuccess = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var obj = new mysql_t_process_suppress();
                            // On insert, the copy returned by _copyPropertiesTo is the object
                            // added to the context.
                            if(_isEdit==false)
                            {
                                obj = CloneObject._copyPropertiesTo(_obj, new mysql_t_process_suppress());
                                _mysql_ihoadonEntities.mysql_t_process_suppress.Add(obj);
                            }
                            else
                            {
                                // The fetched entity is tracked by the context, so copying values
                                // onto it makes SaveChanges write an update. If no row matches,
                                // nothing is copied and SaveChanges writes nothing.
                                var _pPerson = _mysql_ihoadonEntities.mysql_t_process_suppress.Where(p => p.PK_SUPPRESS == _obj.PK_SUPPRESS).FirstOrDefault();
                                if (_pPerson != null) CloneObject._copyPropertiesTo(_obj, _pPerson);
                            }
                            // SaveChanges returns the number of written entries, which is never
                            // negative. So isSuccess becomes true whenever it returns, including
                            // an edit that matched no row; failures arrive as exceptions instead.
                            if (_mysql_ihoadonEntities.SaveChanges() >= 0) isSuccess = true;
                        }
                        break;
                    case "SqlServer":
                        using (var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // The copy is built before the edit check. On the edit path it is
                            // never added to the context, so only the tracked _pPerson is saved.
                            var obj = CloneObject._copyPropertiesTo(_obj, new mssql_t_process_suppress());
                            if (_isEdit == false)
                            {
                                _mssql_ihoadonEntities.mssql_t_process_suppress.Add(obj);
                            }
                            else
                            {
                                var _pPerson = _mssql_ihoadonEntities.mssql_t_process_suppress.Where(p => p.PK_SUPPRESS == _obj.PK_SUPPRESS).FirstOrDefault();
                                if (_pPerson != null) CloneObject._copyPropertiesTo(_obj, _pPerson);
                            }
                            if (_mssql_ihoadonEntities.SaveChanges() >= 0) isSuccess = true;
                        }
                        break;
                }
                return isSuccess;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Wraps each row in order through the MySQL constructor. source must not be null, because
        /// the foreach would throw.
        /// </summary>
        public static List<ProcessSuppressModel> ConvertIEnumerate(List<mysql_t_process_suppress> source)
        {
            var target = new List<ProcessSuppressModel>();
            foreach (mysql_t_process_suppress item in source) target.Add(new ProcessSuppressModel(item));
            return target;
        }
        /// <summary>
        /// Same as the MySQL overload, but it uses the SQL Server constructor.
        /// </summary>
        public static List<ProcessSuppressModel> ConvertIEnumerate(List<mssql_t_process_suppress> source)
        {
            var target = new List<ProcessSuppressModel>();
            foreach (mssql_t_process_suppress item in source) target.Add(new ProcessSuppressModel(item));
            return target;
        }
    }
}
