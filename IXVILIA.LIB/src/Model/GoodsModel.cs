/*
 * GoodsModel: the account's goods and services (table *_t_ihd_goods), listed, looked up by code,
 * added and changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Model
{
    public class GoodsModel : mysql_t_ihd_goods
    {
        #region Function static
        private static IEnumerable<mysql_t_ihd_goods> _table(objSettings _objSettings)
        {
            if (_objSettings._oConnectionType.ConnectionType == vConstant.constant_ConnectionType_SqlServer)
                return new mssql_ihoadonEntities(_objSettings._oConnectionType).mssql_t_ihd_goods;
            return new mysql_ihoadonEntities(_objSettings._oConnectionType).mysql_t_ihd_goods;
        }

        public static List<GoodsModel> _loadData(objSettings _objSettings)
        {
            return _table(_objSettings).OrderBy(p => p.C_ORDER).Select(p => CloneObject._copyPropertiesTo(p, new GoodsModel())).ToList();
        }

        public static GoodsModel _getDataByCode(objSettings _objSettings, string _code)
        {
            return _table(_objSettings).Where(p => p.C_GOODS_CODE == _code).Select(p => CloneObject._copyPropertiesTo(p, new GoodsModel())).FirstOrDefault();
        }

        /// <summary>
        /// Thêm mới (_isUpdate false) hoặc cập nhật theo PK_GOODS.
        /// </summary>
        public static bool _update(objSettings _objSettings, GoodsModel _obj, bool _isUpdate)
        {
            if (vString._getValueToString(_obj.PK_GOODS) == "") _obj.PK_GOODS = Guid.NewGuid().ToString();
            if (_objSettings._oConnectionType.ConnectionType == vConstant.constant_ConnectionType_SqlServer)
            {
                var DBSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                var _item = _isUpdate ? DBSql.mssql_t_ihd_goods.Where(p => p.PK_GOODS == _obj.PK_GOODS).FirstOrDefault() : null;
                if (_item != null) CloneObject._copyPropertiesTo(_obj, _item);
                else if (!_isUpdate) DBSql.mssql_t_ihd_goods.Add(CloneObject._copyPropertiesTo(_obj, new mssql_t_ihd_goods()));
                return DBSql.SaveChanges() > -1;
            }
            var DBMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
            var _itemMySql = _isUpdate ? DBMySql.mysql_t_ihd_goods.Where(p => p.PK_GOODS == _obj.PK_GOODS).FirstOrDefault() : null;
            if (_itemMySql != null) CloneObject._copyPropertiesTo(_obj, _itemMySql);
            else if (!_isUpdate) DBMySql.mysql_t_ihd_goods.Add(CloneObject._copyPropertiesTo(_obj, new mysql_t_ihd_goods()));
            return DBMySql.SaveChanges() > -1;
        }
        #endregion
    }
}
