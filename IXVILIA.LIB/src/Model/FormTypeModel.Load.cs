/*
 * Every method branches on _objSettings._oConnectionType.ConnectionType and opens a new Entity
 * Framework context for that call, so nothing is cached between calls. Rows read from either
 * database are copied into a FormTypeModel with CloneObject._copyPropertiesTo, and saves copy the
 * model back onto an entity. Remote calls go through vAPI._putDataIVAN with a JSON body shaped as
 * {data:{...}}, and a reply counts as successful only when its status is "success". Lookups return
 * null when no row matches, while an unrecognised connection type gives an empty model, false or
 * 0. Exceptions are rethrown everywhere except _xoaMau, which turns them into the returned text.
 */
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Data;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using Newtonsoft.Json;
using IXVILIA.LIB.API;

namespace IXVILIA.LIB.Model
{
    public partial class FormTypeModel : mysql_t_ihd_form_type, ICloneable
    {
        /// <summary>
        /// Fetches the service record for a template: the log list when invoice_form_id is given,
        /// otherwise the file record for id. Returns the reply's data object, or null when the
        /// reply is empty, its status is not "success" or it has no data.
        /// </summary>
        public static IXVILIA.LIB.API.Output.LogsFormTypeOutPut.DataOut layDanhSachNhatKy(objSettings _objSettings, string invoice_form_id, string id)
        {
            IXVILIA.LIB.API.Output.LogsFormTypeOutPut.DataOut _obj = new IXVILIA.LIB.API.Output.LogsFormTypeOutPut.DataOut();
            var _os = (objSettings)_objSettings.Clone();
            string result = "";
            string content = "";
            // A null invoice_form_id is not equal to "", so it also takes this branch; only an
            // exact empty string switches to the lookup by id.
            if (invoice_form_id != "")
            {
                content = JsonConvert.SerializeObject(new
                {
                    data = new
                    {
                        invoice_form_id = invoice_form_id
                    }
                });
                result = vAPI._putDataIVAN(_os, _os._oServerConfigVan, "POST", "layDanhSachNhatKy", content, true);
            }
            else
            {
                content = JsonConvert.SerializeObject(new
                {
                    data = new
                    {
                        id = id
                    }
                });
                result = vAPI._putDataIVAN(_os, _os._oServerConfigVan, "POST", "getFileById", content, true);
            }
            if (vString._getValueToString(result) != "")
            {
                // The reply is deserialized as LogsFormTypeOutPut for both endpoints, so
                // getFileById must answer in that same shape.
                var mdo = JsonConvert.DeserializeObject<API.Output.LogsFormTypeOutPut>(result);
                if (mdo.status == "success" && mdo.data != null)
                {
                    _obj = mdo.data;
                    return _obj;
                }
            }
            else return null;
            return null;
        }

        /// <summary>
        /// Finds the newest template with form number _mauSo that has a non-empty file name,
        /// choosing by the latest C_CREATE_DATE. Returns null when no row matches. An unknown
        /// connection type returns a new, empty model instead.
        /// </summary>
        public static FormTypeModel _loadDataByMauSo(objSettings _objSettings, string _mauSo)
        {
                FormTypeModel _obj = new FormTypeModel();
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":                      
                            mysql_ihoadonEntities _oEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                            // Rows with a null or empty C_FORM_FILE_NAME are skipped, so a newer
                            // row that has no file never hides an older one that does.
                            var mdo = _oEntities.mysql_t_ihd_form_type
                                .Where(p => p.C_NUMBER_FORM == _mauSo && (p.C_FORM_FILE_NAME != null && p.C_FORM_FILE_NAME != ""))
                                .OrderByDescending(p => p.C_CREATE_DATE)
                                .FirstOrDefault();
                            if (mdo != null)
                            {
                                CloneObject._copyPropertiesTo<mysql_t_ihd_form_type, FormTypeModel>(mdo, _obj);
                            }
                            else return null;
                        
                        break;
                    case "SqlServer":                     
                            mssql_ihoadonEntities _oEntities2 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                            var mdo2 = _oEntities2.mssql_t_ihd_form_type
                                .Where(p => p.C_NUMBER_FORM == _mauSo && (p.C_FORM_FILE_NAME != null && p.C_FORM_FILE_NAME != ""))
                                .OrderByDescending(p =>p.C_CREATE_DATE)
                                .FirstOrDefault();
                            if (mdo2 != null)
                            {
                                CloneObject._copyPropertiesTo<mssql_t_ihd_form_type, FormTypeModel>(mdo2, _obj);
                            }
                            else return null;
                        
                        break;
                    // Here nothing is queried, and the caller receives the empty model made at the
                    // start, not null.
                    default:
                        break;
                }
                return _obj;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Loads one template by primary key, comparing both sides in lower case, so "AB1" and
        /// "ab1" match the same row. When the settings say the login is by seller, the row must
        /// also belong to the current user name. Returns null if nothing matches.
        /// </summary>
        public static FormTypeModel _loadDataById(objSettings _objSettings, string pkid)
        {
            FormTypeModel _obj = new FormTypeModel();

            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _oEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var mdo = _oEntities.mysql_t_ihd_form_type.Where(p => p.PK_FORM_TYPE.ToLower() == pkid.ToLower()).FirstOrDefault();
                        // The first query's result is replaced, not narrowed: in seller mode only
                        // the query that also checks FK_ACCOUNT decides the outcome, so a row
                        // owned by another account gives null.
                        if (_objSettings._oSystemPara.IsLoginBySeller)
                            mdo = _oEntities.mysql_t_ihd_form_type.Where(p => p.PK_FORM_TYPE.ToLower() == pkid.ToLower() && p.FK_ACCOUNT == _objSettings._oServerConfigHoaDon.UserName).FirstOrDefault();
                        if (mdo != null)
                        {
                            _obj = CloneObject._copyPropertiesTo<mysql_t_ihd_form_type, FormTypeModel>(mdo, _obj);
                            return _obj;
                        }
                        else return null;
                    case "SqlServer":
                        mssql_ihoadonEntities _oEntities2 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var mdo2 = _oEntities2.mssql_t_ihd_form_type.Where(p => p.PK_FORM_TYPE.ToLower() == pkid.ToLower()).FirstOrDefault();
                        if (_objSettings._oSystemPara.IsLoginBySeller)
                            mdo2 = _oEntities2.mssql_t_ihd_form_type.Where(p => p.PK_FORM_TYPE.ToLower() == pkid.ToLower() && p.FK_ACCOUNT == _objSettings._oServerConfigHoaDon.UserName).FirstOrDefault();
                        if (mdo2 != null)
                        {
                            _obj = CloneObject._copyPropertiesTo<mssql_t_ihd_form_type, FormTypeModel>(mdo2, _obj);
                            return _obj;
                        }
                        else return null;
                    // An unknown connection type returns an empty, non-null model, which callers
                    // cannot tell apart from a found row by a null check.
                    default:
                        return _obj;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same lookup as _loadDataById, but it matches FK_ID_SYN, the id used for syncing, without
        /// regard to case and with the same seller-account restriction.
        /// </summary>
        public static FormTypeModel _loadDataBySynId(objSettings _objSettings, string pkid)
        {
            FormTypeModel _obj = new FormTypeModel();

            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _oEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var mdo = _oEntities.mysql_t_ihd_form_type.Where(p => p.FK_ID_SYN.ToLower() == pkid.ToLower()).FirstOrDefault();
                        if (_objSettings._oSystemPara.IsLoginBySeller)
                            mdo = _oEntities.mysql_t_ihd_form_type.Where(p => p.FK_ID_SYN.ToLower() == pkid.ToLower() && p.FK_ACCOUNT == _objSettings._oServerConfigHoaDon.UserName).FirstOrDefault();
                        if (mdo != null)
                        {
                            _obj = CloneObject._copyPropertiesTo<mysql_t_ihd_form_type, FormTypeModel>(mdo, _obj);
                            return _obj;
                        }
                        else return null;
                    case "SqlServer":
                        mssql_ihoadonEntities _oEntities2 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var mdo2 = _oEntities2.mssql_t_ihd_form_type.Where(p => p.FK_ID_SYN.ToLower() == pkid.ToLower()).FirstOrDefault();
                        if (_objSettings._oSystemPara.IsLoginBySeller)
                            mdo2 = _oEntities2.mssql_t_ihd_form_type.Where(p => p.FK_ID_SYN.ToLower() == pkid.ToLower() && p.FK_ACCOUNT == _objSettings._oServerConfigHoaDon.UserName).FirstOrDefault();
                        if (mdo2 != null)
                        {
                            _obj = CloneObject._copyPropertiesTo<mssql_t_ihd_form_type, FormTypeModel>(mdo2, _obj);
                            return _obj;
                        }
                        else return null;
                    default:
                        return _obj;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Loads the template that a release notice points to, by comparing its FK_FORM_TYPE with
        /// PK_FORM_TYPE without regard to case. Unlike the id lookups, it never filters by account.
        /// </summary>
        public static FormTypeModel _loadDataByTPPH(objSettings _objSettings, FormReleaseModel _oFormReleaseModel)
        {
            try
            {
                FormTypeModel _obj = new FormTypeModel();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _oEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);                      
                            var mdo = _oEntities.mysql_t_ihd_form_type.Where(p => p.PK_FORM_TYPE.ToLower() == _oFormReleaseModel.FK_FORM_TYPE.ToLower()).FirstOrDefault();
                            if (mdo != null)
                            {
                                _obj = CloneObject._copyPropertiesTo<mysql_t_ihd_form_type, FormTypeModel>(mdo, _obj);
                                return _obj;
                            }

                        break;
                    case "SqlServer":                     
                            mssql_ihoadonEntities _oEntities2 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                            var mdo2 = _oEntities2.mssql_t_ihd_form_type.Where(p => p.PK_FORM_TYPE.ToLower() == _oFormReleaseModel.FK_FORM_TYPE.ToLower()).FirstOrDefault();
                            if (mdo2 != null)
                            {
                                _obj = CloneObject._copyPropertiesTo<mssql_t_ihd_form_type, FormTypeModel>(mdo2, _obj);
                                return _obj;
                            }
                        
                        break;
                    default:
                        return _obj;
                }
                // Reached only when a known connection type found no row, so a missing template
                // gives null and an unknown type gives an empty model.
                return null;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Inserts _obj as a new row when _isUpdate is false, or copies it onto the row with the
        /// same PK_FORM_TYPE when true. The result is true whenever SaveChanges completes, because
        /// it returns a count of zero or more, so an update whose row is missing still reports
        /// true. Only an unknown connection type gives false.
        /// </summary>
        public static bool _update(objSettings _objSettings, FormTypeModel _obj, bool _isUpdate)
        {
            try
            {
                // The caller's object is stamped with the current user name before copying, so the
                // saved row and the passed-in model both carry that account.
                _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon.UserName);
                bool _bRes = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _oEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_ihd_form_type obj = new mysql_t_ihd_form_type();
                        if (_isUpdate)
                        {
                            // Properties are copied onto the entity the context tracks, so
                            // SaveChanges writes an UPDATE; if no row has this key, nothing is
                            // added and nothing is saved.
                            obj = _oEntities.mysql_t_ihd_form_type.Where(p => p.PK_FORM_TYPE == _obj.PK_FORM_TYPE).FirstOrDefault();
                            if (obj != null) CloneObject._copyPropertiesTo(_obj, obj);
                        }
                        else
                        {
                            // The copy into a new entity, and not _obj itself, is added, because
                            // the context works with the generated entity type.
                            obj = CloneObject._copyPropertiesTo(_obj, new mysql_t_ihd_form_type());
                            _oEntities.mysql_t_ihd_form_type.Add(obj);
                        }
                        if (_oEntities.SaveChanges() >= 0) _bRes = true;
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _oEntities2 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // This copy is built on both paths but is only used by the insert branch
                        // below.
                        mssql_t_ihd_form_type obj2 = CloneObject._copyPropertiesTo(_obj, new mssql_t_ihd_form_type());
                        if (_isUpdate)
                        {
                            // Same update rule as the MySQL branch: the tracked row is
                            // overwritten, and a missing key changes nothing.
                            var obj1 = _oEntities2.mssql_t_ihd_form_type.Where(p => p.PK_FORM_TYPE == _obj.PK_FORM_TYPE).FirstOrDefault();
                            if (obj1 != null) CloneObject._copyPropertiesTo(_obj, obj1);
                        }
                        else
                        {                           
                            _oEntities2.mssql_t_ihd_form_type.Add(obj2);
                        }
                        if (_oEntities2.SaveChanges() >= 0) _bRes = true;
                        break;
                    default:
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
        /// Removes the row whose PK_FORM_TYPE equals _obj's, and returns true for any known
        /// connection type even if no such row existed. Only an unknown type gives false.
        /// </summary>
        public static bool _delete(objSettings _objSettings, FormTypeModel _obj)
        {
            try
            {
                bool _bRes = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _oEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_ihd_form_type obj = _oEntities.mysql_t_ihd_form_type
                                                          .Where(p => p.PK_FORM_TYPE == _obj.PK_FORM_TYPE)
                                                          .FirstOrDefault();
                        if (obj != null) _oEntities.mysql_t_ihd_form_type.Remove(obj);
                        _oEntities.SaveChanges();
                        // Set without checking whether a row was removed, so true means "no
                        // error", not "deleted".
                        _bRes = true;
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _oEntities2 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        mssql_t_ihd_form_type obj2 = _oEntities2.mssql_t_ihd_form_type
                                                          .Where(p => p.PK_FORM_TYPE == _obj.PK_FORM_TYPE)
                                                          .FirstOrDefault();
                        if (obj2 != null) _oEntities2.mssql_t_ihd_form_type.Remove(obj2);
                        _oEntities2.SaveChanges();
                        _bRes = true;
                        break;
                    default:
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
        /// Deletes each template in turn, and each call opens its own context and saves on its own.
        /// The results of each call are ignored, and true is returned once the loop ends.
        /// </summary>
        public static bool _delete(objSettings _objSettings, List<FormTypeModel> _lst)
        {
            try
            {
                bool _bRes = false;
                foreach (FormTypeModel _obj in _lst)
                {
                    // If one delete throws, the loop stops and the exception goes up, but rows
                    // already deleted by earlier items stay deleted.
                    FormTypeModel._delete(_objSettings, _obj);
                }
                _bRes = true;
                return _bRes;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes templates by a semicolon-separated list of primary keys using raw DELETE ... IN
        /// statements, in batches so that no single statement holds more than 20000 keys. A null
        /// _strID throws at Split.
        /// </summary>
        public static bool _deletes(IXVILIA.LIB.Library.objSettings _objSettings, string _strID)
        {
            bool isRun = false;
            try
            {
                string _sql = "";
                string _ids = "";
                // Any connection type other than "MySqlServer" is sent to the SQL Server table
                // name.
                string _tableName = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_form_type" : "mssql_t_ihd_form_type";
                int _pageSize = 20000;
                List<string> _lstId = _strID.Split(';').ToList();
                // Entries that vString._getValueToString reduces to empty are dropped, so "a;;b;"
                // gives the two keys a and b.
                _lstId = _lstId.Where(p => vString._getValueToString(p) != "").ToList();
                // At exactly 20000 keys the single-statement branch below is used; batching starts
                // at 20001.
                if (_lstId != null && _lstId.Count > _pageSize)
                {
                    // Integer division counts only full pages. For 45000 keys, _nPage is 2, the
                    // loop deletes keys 0–19999 and 20000–39999, and the remaining 5000 go in the
                    // statement after the loop.
                    int _nPage = _lstId.Count / _pageSize;
                    for (int i = 0; i < _nPage; i++)
                    {
                        List<string> _lstPage = _lstId.Skip(i * _pageSize).Take(_pageSize).ToList();
                        // Each key is quoted and any single quote inside it is doubled, so a key
                        // O'K becomes 'O''K' in the IN list.
                        _ids = "'" + string.Join("','", _lstPage.Select(p => p.Replace("'", "''")).ToArray()) + "'";
                        _sql = "Delete from " + _tableName + " where PK_FORM_TYPE in(" + _ids + ")";
                        Db._execSqlString(_objSettings, _sql);
                    }
                    List<string> _lstRest = _lstId.Skip(_nPage * _pageSize).ToList();
                    if (_lstRest.Count > 0)
                    {
                        _ids = "'" + string.Join("','", _lstRest.Select(p => p.Replace("'", "''")).ToArray()) + "'";
                        _sql = "Delete from " + _tableName + " where PK_FORM_TYPE in(" + _ids + ")";
                        Db._execSqlString(_objSettings, _sql);
                    }
                }
                else
                {
                    // The same quoting as the batched path, applied to the whole list in one
                    // statement.
                    _ids = "'" + string.Join("','", _lstId.Select(p => p.Replace("'", "''")).ToArray()) + "'";
                    _sql = "Delete from " + _tableName + " where PK_FORM_TYPE in(" + _ids + ")";
                    Db._execSqlString(_objSettings, _sql);
                }
                isRun = true;
            }
            catch (Exception)
            {

                throw;
            }
            return isRun;
        }

        /// <summary>
        /// Asks the invoice service to delete the given templates for the unit's tax code. Returns
        /// an empty string on success, the server's message on failure, a fixed message when the
        /// reply is empty, or the exception text if anything throws. Callers must therefore treat
        /// any non-empty result as an error.
        /// </summary>
        public static string _xoaMau(objSettings _objSettings, UnitModel _oUnitModel , List<FormTypeModel> _lstFormTypeModel, bool isV2)
        {
            try
            {
                string _fileName = "";
                string result = "";
                // A null list is treated as empty, so the request is still sent, with no ids.
                if (_lstFormTypeModel == null) _lstFormTypeModel = new List<FormTypeModel>();
                // Keys are joined with commas for the URL path, so keys A and B give the path
                // "templates/A,B" on the non-V2 route.
                var id = string.Join(",", _lstFormTypeModel.Select(p => p.PK_FORM_TYPE).ToArray());
                string content = JsonConvert.SerializeObject(new
                {
                    data = new
                    {
                        tax_code = vString._getValueToString(_oUnitModel.C_TAX_CODE),
                        ids = _lstFormTypeModel.Select(p => p.PK_FORM_TYPE)
                    }
                });
                // The V2 route POSTs the JSON body to xoaMauHoaDon, while the older route sends
                // DELETE to templates/{ids} with the same body attached.
                if (isV2)
                    result = vAPI._putDataIVAN(_objSettings,_objSettings._oServerConfigVan, "POST", "xoaMauHoaDon", content, true);
                else
                    result = vAPI._putDataIVAN(_objSettings,_objSettings._oServerConfigVan, "DELETE", "templates/" + id, content, true);
                if (vString._getValueToString(result) != "")
                {
                    var mdo = JsonConvert.DeserializeObject<API.Output.FormReleaseOutput>(result);
                    // Only the status decides success; on success the message is ignored and the
                    // result stays empty.
                    if (mdo.status == "success") _fileName = "";
                    else
                        _fileName = mdo.message;
                }
                else _fileName = "Server không trả về dữ liệu";
                return _fileName;
            }
            catch (Exception ex)
            {
                // Exceptions, including a null _oUnitModel, are returned as text instead of
                // thrown, so this method never throws to its caller.
                return ex.ToString();
            }
        }

        /// <summary>
        /// Returns the next display order: one more than the highest C_ORDER in the table across
        /// all accounts, or 1 when the table is empty or the highest value is 0. An unknown
        /// connection type gives 0.
        /// </summary>
        public static int _getOrder(objSettings _objSettings)
        {
            try
            {
                int _nOrder = 0;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _oEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var mdo = _oEntities.mysql_t_ihd_form_type.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                        if (mdo != null)
                        {
                            // For example, a highest C_ORDER of 7 gives 8, while a table whose top
                            // value is 0 gives 1.
                            if (mdo.C_ORDER == 0)
                                _nOrder = 1; else
                                _nOrder = mdo.C_ORDER + 1;
                        }
                        else _nOrder = 1;
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _oEntities2 = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var mdo2 = _oEntities2.mssql_t_ihd_form_type.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                        if (mdo2 != null)
                        {
                            if (mdo2.C_ORDER == 0)
                                _nOrder = 1; else
                                _nOrder = mdo2.C_ORDER + 1;
                        }
                        else _nOrder = 1;
                        break;
                    // No query runs here, so _nOrder keeps its starting value of 0, which no known
                    // connection type can return.
                    default:
                        break;
                }
                return _nOrder;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
