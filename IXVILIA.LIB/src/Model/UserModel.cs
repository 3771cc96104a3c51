/*
 * UserModel: the account's users (table *_t_ihd_user), read by id or login name, and created on
 * first use when an invoice arrives from the web with a user the local database does not hold yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Model
{
    public class UserModel : mysql_t_ihd_user
    {
        #region Function static
        private static IEnumerable<mysql_t_ihd_user> _table(objSettings _objSettings)
        {
            if (_objSettings._oConnectionType.ConnectionType == vConstant.constant_ConnectionType_SqlServer)
                return new mssql_ihoadonEntities(_objSettings._oConnectionType).mssql_t_ihd_user;
            return new mysql_ihoadonEntities(_objSettings._oConnectionType).mysql_t_ihd_user;
        }

        /// <summary>
        /// Người dùng theo bộ lọc: C_USER_NAME và PK_USER của _filter (để trống là không lọc), theo C_ORDER.
        /// </summary>
        public static List<UserModel> _loadData(objSettings _objSettings, UserModel _filter)
        {
            string _userName = vString._getValueToString(_filter?.C_USER_NAME), _id = vString._getValueToString(_filter?.PK_USER);
            return _table(_objSettings).Where(p => (_userName == "" || p.C_USER_NAME == _userName) && (_id == "" || p.PK_USER == _id))
                .OrderBy(p => p.C_ORDER).Select(p => CloneObject._copyPropertiesTo(p, new UserModel())).ToList();
        }

        public static UserModel _loadDataById(objSettings _objSettings, string _id)
        {
            return _loadData(_objSettings, new UserModel { PK_USER = vString._getValueToString(_id) == "" ? "-" : _id }).FirstOrDefault();
        }

        public static UserModel _loadDataByUsername(objSettings _objSettings, string _userName)
        {
            return _loadData(_objSettings, new UserModel { C_USER_NAME = vString._getValueToString(_userName) == "" ? "-" : _userName }).FirstOrDefault();
        }

        /// <summary>
        /// Người dùng có mã _id; chưa có thì tạo mới (mã, tên, phòng ban, mã số thuế của tài khoản).
        /// </summary>
        public static UserModel _createUser(objSettings _objSettings, string _id, string _name, string _departmentCode, string _departmentName, string _taxcode)
        {
            UserModel _obj = _loadDataById(_objSettings, _id);
            if (_obj != null) return _obj;
            _obj = new UserModel
            {
                PK_USER = vString._getValueToString(_id) == "" ? Guid.NewGuid().ToString() : _id,
                FK_ACCOUNT = vString._getValueToString(_taxcode),
                C_USER_NAME = vString._getValueToString(_id),
                C_NAME = vString._getValueToString(_name),
                C_DEPARMENT_CODE = vString._getValueToString(_departmentCode),
                C_DEPARMENT_NAME = vString._getValueToString(_departmentName),
                C_STATUS = "HOAT_DONG"
            };
            if (_objSettings._oConnectionType.ConnectionType == vConstant.constant_ConnectionType_SqlServer)
            {
                var DBSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                DBSql.mssql_t_ihd_user.Add(CloneObject._copyPropertiesTo(_obj, new mssql_t_ihd_user()));
                DBSql.SaveChanges();
            }
            else
            {
                var DBMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                DBMySql.mysql_t_ihd_user.Add(CloneObject._copyPropertiesTo(_obj, new mysql_t_ihd_user()));
                DBMySql.SaveChanges();
            }
            return _obj;
        }
        #endregion
    }
}
