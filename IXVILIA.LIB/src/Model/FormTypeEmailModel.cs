/*
 * Loads, looks up, saves and deletes e-mail form templates in MySQL or SQL Server, choosing the
 * backend from the connection type string on objSettings ("MySqlServer" or "SqlServer"). Each
 * method opens its own Entity Framework context for that call and converts rows into
 * FormTypeEmailModel, which extends the MySQL entity so one model serves both backends. Bulk
 * delete builds plain SQL from a semicolon-separated ID list and runs it in batches.
 * _checkExistCode and _getOrder support an add or edit form by finding code clashes and computing
 * the next display order.
 */
using System.Collections.Generic;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using System.Linq;
using System;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Inherits the MySQL entity's columns, so a model can be handed to either backend by copying
    /// properties, and adds a Select flag that exists only here.
    /// </summary>
    public class FormTypeEmailModel : mysql_t_ihd_form_type_email, ICloneable
    {
        public FormTypeEmailModel()
        {

        }

        /// <summary>
        /// String columns go through vString._getValueToString, while C_ORDER and both dates are
        /// assigned as they are.
        /// </summary>
        public FormTypeEmailModel(mysql_t_ihd_form_type_email _item)
        {
            PK_ID = vString._getValueToString(_item.PK_ID);
            C_CODE = vString._getValueToString(_item.C_CODE);
            C_NAME = vString._getValueToString(_item.C_NAME);
            C_CONTENT = vString._getValueToString(_item.C_CONTENT);
            C_ORDER = _item.C_ORDER;
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_CREATE_DATE = _item.C_CREATE_DATE;
            C_UPDATE_DATE = _item.C_UPDATE_DATE;
        }

        /// <summary>
        /// Copies the same columns as the MySQL constructor, so rows from either backend end up
        /// with the same shape.
        /// </summary>
        public FormTypeEmailModel(mssql_t_ihd_form_type_email _item)
        {
            PK_ID = vString._getValueToString(_item.PK_ID);
            C_CODE = vString._getValueToString(_item.C_CODE);
            C_NAME = vString._getValueToString(_item.C_NAME);
            C_CONTENT = vString._getValueToString(_item.C_CONTENT);
            C_ORDER = _item.C_ORDER;
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_CREATE_DATE = _item.C_CREATE_DATE;
            C_UPDATE_DATE = _item.C_UPDATE_DATE;
        }

        public bool Select { get; set; }

        /// <summary>
        /// MemberwiseClone gives a shallow copy; every field here is a string, a number, a date or
        /// a bool, so changing a field on the copy leaves the source as it was.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// A null input gives an empty list rather than null, so callers can always enumerate the
        /// result.
        /// </summary>
        public static List<FormTypeEmailModel> _cloneList(List<FormTypeEmailModel> lst)
        {
            var oRes = new List<FormTypeEmailModel>();
            if (lst != null)
            {
                foreach (var item in lst)
                {
                    oRes.Add((FormTypeEmailModel)item.Clone());
                }
            }
            return oRes;
        }
        /// <summary>
        /// Reads the whole table into memory with ToList and then converts each row; a connection
        /// type matching neither case returns an empty list.
        /// </summary>
        public static List<FormTypeEmailModel> _loadData(objSettings _objSettings)
        {
            try
            {
                var _lstRes = new List<FormTypeEmailModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var db = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            List<mysql_t_ihd_form_type_email> _lst = db.mysql_t_ihd_form_type_email.ToList();
                            _lstRes = ConvertIEnumerate(_lst);
                        }
                        break;
                    case "SqlServer":
                        using (var db1 = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            List<mssql_t_ihd_form_type_email> _lst1 = db1.mssql_t_ihd_form_type_email.ToList();
                            _lstRes = ConvertIEnumerate(_lst1);
                        }
                        break;
                }
                return _lstRes;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Matches invoiceId against PK_ID and fills a new model through
        /// CloneObject._copyPropertiesTo rather than the constructors. It returns null when no row
        /// matches or when the connection type is unknown.
        /// </summary>
        public static FormTypeEmailModel _getFormTypeEmailById(objSettings _objSettings, string invoiceId)
        {
            FormTypeEmailModel _item = new FormTypeEmailModel();

            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":

                    using (var db = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        var invoiceDetail = db.mysql_t_ihd_form_type_email.Where(p => p.PK_ID == invoiceId).FirstOrDefault();
                        if (invoiceDetail != null)
                        {
                            _item = CloneObject._copyPropertiesTo(invoiceDetail, _item);
                            return _item;
                        }
                    }
                    break;
                case "SqlServer":
                    using (var db1 = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                        var invoiceDetail1 = db1.mssql_t_ihd_form_type_email.Where(p => p.PK_ID == invoiceId).FirstOrDefault();
                        if (invoiceDetail1 != null)
                        {

                            _item = CloneObject._copyPropertiesTo(invoiceDetail1, _item);
                            return _item;
                        }
                    }
                    break;
            }
            return null;
        }
        /// <summary>
        /// When _isEdit is false, a new row built from _obj is added; when true, the stored row
        /// with the same PK_ID is overwritten from _obj. An edit whose PK_ID finds no row changes
        /// nothing but still saves.
        /// </summary>
        public static bool _update(objSettings _objSettings, FormTypeEmailModel _obj, bool _isEdit)
        {
            try
            {
                var _bRes = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var db = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _item = new mysql_t_ihd_form_type_email();
                            if (!_isEdit)
                            {
                                _item = CloneObject._copyPropertiesTo(_obj, new mysql_t_ihd_form_type_email());
                                db.mysql_t_ihd_form_type_email.Add(_item);
                            }
                            else
                            {
                                var _itemEdit = db.mysql_t_ihd_form_type_email.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                                if (_itemEdit != null)
                                    _item = CloneObject._copyPropertiesTo(_obj, _itemEdit);
                            }

                            // SaveChanges returns the number of affected entries, which is never
                            // negative, so the result is true whenever the save does not throw.
                            if (db.SaveChanges() >= 0)
                                _bRes = true;
                        }
                        break;
                    case "SqlServer":
                        using (var db1 = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // This backend copies _obj into a new entity before branching; in edit
                            // mode that copy is dropped if the stored row is found.
                            var _item1 = CloneObject._copyPropertiesTo(_obj, new mssql_t_ihd_form_type_email());
                            if (_isEdit)
                            {
                                var _itemEdit1 = db1.mssql_t_ihd_form_type_email.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                                if (_itemEdit1 != null)
                                    _item1 = CloneObject._copyPropertiesTo(_obj, _itemEdit1);
                            }
                            else
                                db1.mssql_t_ihd_form_type_email.Add(_item1);
                            if (db1.SaveChanges() >= 0)
                                _bRes = true;
                        }
                        break;
                }

                return _bRes;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns true whenever SaveChanges does not throw, including when no row has _obj's PK_ID
        /// and nothing is removed.
        /// </summary>
        public static bool _delete(objSettings _objSettings, FormTypeEmailModel _obj)
        {
            try
            {
                var _bRes = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var db = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _item = db.mysql_t_ihd_form_type_email.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                            if (_item != null)
                                db.mysql_t_ihd_form_type_email.Remove(_item);
                            db.SaveChanges();
                        }
                        _bRes = true;
                        break;
                    case "SqlServer":
                        using (var db1 = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _item1 = db1.mssql_t_ihd_form_type_email.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                            if (_item1 != null)
                                db1.mssql_t_ihd_form_type_email.Remove(_item1);
                            db1.SaveChanges();
                        }
                        _bRes = true;
                        break;
                }
                return _bRes;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Doubles each single quote so the ID fits between the single quotes of the IN list; for
        /// MySQL each backslash is also doubled.
        /// </summary>
        private static string _quoteId(string id, bool isMySql)
        {
            string s = id.Replace("'", "''");
            return isMySql ? s.Replace("\\", "\\\\") : s;
        }
        /// <summary>
        /// _strID holds IDs separated by ';'. Blank entries are dropped, and each ID is quoted and
        /// joined into a "PK_ID in('a','b')" clause that runs through Db._execSqlString against the
        /// table name for the backend.
        /// </summary>
        public static bool _deletes(objSettings _objSettings, string _strID)
        {
            bool b = false;
            try
            {
                string strSql = "";
                string strid = "";
                bool isMySql = _objSettings._oConnectionType.ConnectionType == "MySqlServer";
                string _table = isMySql ? "mysql_t_ihd_form_type_email" : "mssql_t_ihd_form_type_email";
                // The largest number of IDs put into one IN clause per statement.
                int inClause = 20000;
                List<string> _lstID = _strID.Split(';').ToList();
                _lstID = _lstID.Where(p => vString._getValueToString(p) != "").ToList();
                // Example: 45,000 IDs gives step = 45000 / 20000 = 2, so full batches cover IDs
                // 0–19,999 and 20,000–39,999, and the remaining 5,000 go in the final statement.
                // Exactly 40,000 IDs leaves no remainder, so no final statement runs.
                if (_lstID != null && _lstID.Count > inClause)
                {
                    int step = _lstID.Count / inClause;
                    for (int i = 0; i < step; i++)
                    {
                        var itemsInStep = _lstID.Skip(i * inClause).Take(inClause).ToList();
                        strid = "'" + string.Join("','", itemsInStep.Select(p => _quoteId(p, isMySql)).ToArray<string>()) + "'";
                        strSql = "Delete from " + _table + " where PK_ID in(" + strid + ")";
                        Db._execSqlString(_objSettings, strSql);
                    }
                    // Picks up the IDs that integer division left out of the full batches.
                    var lastitemsInStep = _lstID.Skip(step * inClause).ToList();
                    if (lastitemsInStep.Count > 0)
                    {
                        strid = "'" + string.Join("','", lastitemsInStep.Select(p => _quoteId(p, isMySql)).ToArray<string>()) + "'";
                        strSql = "Delete from " + _table + " where PK_ID in(" + strid + ")";
                        Db._execSqlString(_objSettings, strSql);
                    }
                }
                else
                {
                    // Up to 20,000 IDs, including exactly 20,000, go into a single statement.
                    strid = "'" + string.Join("','", _lstID.Select(p => _quoteId(p, isMySql)).ToArray<string>()) + "'";
                    strSql = "Delete from " + _table + " where PK_ID in(" + strid + ")";
                    Db._execSqlString(_objSettings, strSql);
                }
                b = true;
            }
            catch (Exception)
            {
                b = false;
                // b is set to false before the rethrow, but it never reaches the caller, because
                // the exception leaves the method first.
                throw;
            }
            return b;
        }
        /// <summary>
        /// Used by _loadData to map MySQL rows through the matching constructor; a null source
        /// throws when enumerated.
        /// </summary>
        public static List<FormTypeEmailModel> ConvertIEnumerate(List<mysql_t_ihd_form_type_email> source)
        {
            var oRes = new List<FormTypeEmailModel>();
            foreach (var item in source)
            {
                oRes.Add(new FormTypeEmailModel(item));
            }
            return oRes;
        }
        /// <summary>
        /// Counterpart for SQL Server rows, used the same way by _loadData.
        /// </summary>
        public static List<FormTypeEmailModel> ConvertIEnumerate(List<mssql_t_ihd_form_type_email> source)
        {
            var oRes = new List<FormTypeEmailModel>();
            foreach (var item in source)
            {
                oRes.Add(new FormTypeEmailModel(item));
            }
            return oRes;
        }
        /// <summary>
        /// Returns true when another row, one whose PK_ID differs from _obj's, already has _obj's
        /// C_CODE. This lets an edited template keep its own code without clashing with itself.
        /// </summary>
        public static bool _checkExistCode(objSettings _objSettings, FormTypeEmailModel _obj)
        {
            try
            {
                bool bRes = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        // With no PK_ID, the MySQL query compares against the result of
                        // vString._getValueToString, so a new template is checked against every
                        // row whose PK_ID differs from that value.
                        string pkID = vString._getValueToString(_obj.PK_ID);
                        using (var db = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _item = db.mysql_t_ihd_form_type_email.Where(p => p.PK_ID != pkID && p.C_CODE == _obj.C_CODE).FirstOrDefault();
                            if (_item != null)
                                bRes = true;
                        }
                        break;
                    case "SqlServer":
                        using (var db1 = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // An empty PK_ID is replaced with a fresh GUID, which no stored row has,
                            // so the check covers every row with that code when the template is new.
                            string pkID1 = vString._getValueToString(_obj.PK_ID).Length > 0 ? vString._getValueToString(_obj.PK_ID) : Guid.NewGuid().ToString();
                            var _item1 = db1.mssql_t_ihd_form_type_email.Where(p => p.PK_ID != pkID1 && p.C_CODE == _obj.C_CODE).FirstOrDefault();
                            if (_item1 != null)
                                bRes = true;
                        }
                        break;
                }
                return bRes;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns one more than the highest C_ORDER in the table, which gives the display order
        /// for a new template. Example: a top value of 7 gives 8.
        /// </summary>
        public static int _getOrder(objSettings _objSettings)
        {
            try
            {
                int order = 0;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var db = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _item = db.mysql_t_ihd_form_type_email.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                            // Gives 1 both when the table is empty and when the top row's C_ORDER is
                            // null.
                            if (_item != null)
                                order = (_item.C_ORDER == null ? 1 : NumberUtils._attemptConvertInt(_item.C_ORDER) + 1);
                            else
                                order = 1;
                        }
                        break;
                    case "SqlServer":
                        using (var db1 = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _item1 = db1.mssql_t_ihd_form_type_email.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                            if (_item1 != null)
                                order = (_item1.C_ORDER == null ? 1 : NumberUtils._attemptConvertInt(_item1.C_ORDER) + 1);
                            else
                                order = 1;
                        }
                        break;
                }
                return order;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
