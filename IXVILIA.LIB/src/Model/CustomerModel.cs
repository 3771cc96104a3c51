/*
 * CustomerModel: the account's customers (table *_t_ihd_customer), listed, looked up by id or tax
 * code, numbered, added, changed and deleted as the other category models do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Model
{
    public class CustomerModel : mysql_t_ihd_customer, ICloneable
    {
        /// <summary>
        /// Tên (từ cuối của C_NAME), dùng để sắp xếp.
        /// </summary>
        public string FirstName
        {
            get { return vString._getValueToString(C_NAME).Split(' ').Last(); }
        }

        public object Clone() { return MemberwiseClone(); }

        public static List<CustomerModel> _cloneList(List<CustomerModel> lst)
        {
            return lst == null ? new List<CustomerModel>() : lst.Select(p => (CustomerModel)p.Clone()).ToList();
        }

        #region Function static
        private static IEnumerable<mysql_t_ihd_customer> _table(objSettings _objSettings)
        {
            if (_objSettings._oConnectionType.ConnectionType == vConstant.constant_ConnectionType_SqlServer)
                return new mssql_ihoadonEntities(_objSettings._oConnectionType).mssql_t_ihd_customer;
            return new mysql_ihoadonEntities(_objSettings._oConnectionType).mysql_t_ihd_customer;
        }

        private static List<CustomerModel> _convert(IEnumerable<mysql_t_ihd_customer> _source)
        {
            return _source.Select(p => CloneObject._copyPropertiesTo(p, new CustomerModel())).ToList();
        }

        public static List<CustomerModel> _loadData(objSettings _objSettings)
        {
            return _convert(_table(_objSettings).OrderBy(p => p.C_ORDER));
        }

        public static CustomerModel _getDataById(objSettings _objSettings, string _id)
        {
            return _convert(_table(_objSettings).Where(p => p.PK_CUSTOMER == _id)).FirstOrDefault();
        }

        public static CustomerModel _getDataByTaxcode(objSettings _objSettings, string _taxcode)
        {
            return _convert(_table(_objSettings).Where(p => p.C_TAX_CODE == _taxcode)).FirstOrDefault();
        }

        /// <summary>
        /// Số thứ tự tiếp theo: C_ORDER lớn nhất cộng 1, bảng trống là 1.
        /// </summary>
        public static int _getOrder(objSettings _objSettings)
        {
            var _item = _table(_objSettings).OrderByDescending(p => p.C_ORDER).FirstOrDefault();
            return _item != null ? _item.C_ORDER + 1 : 1;
        }

        /// <summary>
        /// Thêm mới (_isUpdate false) hoặc cập nhật theo PK_CUSTOMER.
        /// </summary>
        public static bool _update(objSettings _objSettings, CustomerModel _obj, bool _isUpdate = false)
        {
            if (vString._getValueToString(_obj.PK_CUSTOMER) == "") _obj.PK_CUSTOMER = Guid.NewGuid().ToString();
            if (_objSettings._oConnectionType.ConnectionType == vConstant.constant_ConnectionType_SqlServer)
            {
                var DBSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                if (!_isUpdate) DBSql.mssql_t_ihd_customer.Add(CloneObject._copyPropertiesTo(_obj, new mssql_t_ihd_customer()));
                else
                {
                    var _item = DBSql.mssql_t_ihd_customer.Where(p => p.PK_CUSTOMER == _obj.PK_CUSTOMER).FirstOrDefault();
                    if (_item != null) CloneObject._copyPropertiesTo(_obj, _item);
                }
                return DBSql.SaveChanges() > -1;
            }
            var DBMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
            if (!_isUpdate) DBMySql.mysql_t_ihd_customer.Add(CloneObject._copyPropertiesTo(_obj, new mysql_t_ihd_customer()));
            else
            {
                var _item = DBMySql.mysql_t_ihd_customer.Where(p => p.PK_CUSTOMER == _obj.PK_CUSTOMER).FirstOrDefault();
                if (_item != null) CloneObject._copyPropertiesTo(_obj, _item);
            }
            return DBMySql.SaveChanges() > -1;
        }

        public static bool _delete(objSettings _objSettings, CustomerModel _obj)
        {
            if (_objSettings._oConnectionType.ConnectionType == vConstant.constant_ConnectionType_SqlServer)
            {
                var DBSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                var _item = DBSql.mssql_t_ihd_customer.Where(p => p.PK_CUSTOMER == _obj.PK_CUSTOMER).FirstOrDefault();
                if (_item != null) DBSql.mssql_t_ihd_customer.Remove(_item);
                return DBSql.SaveChanges() > -1;
            }
            var DBMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
            var _itemMySql = DBMySql.mysql_t_ihd_customer.Where(p => p.PK_CUSTOMER == _obj.PK_CUSTOMER).FirstOrDefault();
            if (_itemMySql != null) DBMySql.mysql_t_ihd_customer.Remove(_itemMySql);
            return DBMySql.SaveChanges() > -1;
        }
        #endregion
    }
}
