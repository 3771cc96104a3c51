/*
 * Keeps a local copy of server notices and hands them back decoded. _loadData reads the
 * NOTIFY_LAST config value and, unless the user is logged in as seller, lets _loadDataOnServer
 * fetch notices using it. It then reads every local row for the configured MySQL or SQL Server
 * connection and decodes title and content. _loadDataOnServer decodes each fetched notice, stores
 * it through _checkExist and _update, which encode the text again, and then moves NOTIFY_LAST
 * forward. Text therefore sits compressed and base64-encoded in the database but plain in the
 * lists callers receive. The connection type string picks the entity context, and any other value
 * makes the local reads and writes here do nothing.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Database;
using System.Data;

using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using System.Windows.Forms;
using IXVILIA.LIB.API.Output;
using IXVILIA.LIB.API.Input;
using Newtonsoft.Json;
namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Inherits the MySQL entity's columns so that one model type serves both databases; the
    /// constructors and ConvertIEnumerate copy rows from either entity into it.
    /// </summary>
    public class NotifyModel : mysql_t_efylib_notify, ICloneable
    {
        public NotifyModel() { }
        /// <summary>
        /// Copies a stored row as it is, so title and content stay encoded until _loadData decodes
        /// them; string columns go through vString._getValueToString, while the date keeps its
        /// null.
        /// </summary>
        public NotifyModel(mysql_t_efylib_notify _item)
        {
            PK_NOTIFY = vString._getValueToString(_item.PK_NOTIFY);
            C_TITLE = vString._getValueToString(_item.C_TITLE);
            C_CONTENT = vString._getValueToString(_item.C_CONTENT);
            C_NOTIFY_DATE = _item.C_NOTIFY_DATE;
            C_USER_LIST_READ = vString._getValueToString(_item.C_USER_LIST_READ);
        }


        /// <summary>
        /// Same copy for the SQL Server entity; the two constructors must stay in step with each
        /// other.
        /// </summary>
        public NotifyModel(mssql_t_efylib_notify _item)
        {
            PK_NOTIFY = vString._getValueToString(_item.PK_NOTIFY);
            C_TITLE = vString._getValueToString(_item.C_TITLE);
            C_CONTENT = vString._getValueToString(_item.C_CONTENT);
            C_NOTIFY_DATE = _item.C_NOTIFY_DATE;
            C_USER_LIST_READ = vString._getValueToString(_item.C_USER_LIST_READ);
        }
        /// <summary>
        /// Shallow copy: reassigning a property on the copy, as _update does with the encoded text,
        /// leaves the original object untouched.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }



        /// <summary>
        /// A null list gives an empty list rather than null; each element is cloned, so the result
        /// can be edited without changing the source items.
        /// </summary>
        public static List<NotifyModel> _cloneList(List<NotifyModel> lst)
        {
            List<NotifyModel> _objRes = new List<NotifyModel>();
            if (lst != null)
            {
                foreach (var _obj in lst)
                {
                    _objRes.Add((NotifyModel)_obj.Clone());
                }
            }

            return _objRes;
        }


        public static List<NotifyModel> _loadData(objSettings _oSettings)
        {

            try
            {

                //xu ly load du lieu moi nhat
                ConfigModel _oConfigModel = ConfigModel._loadDataByName(_oSettings, "NOTIFY_LAST").FirstOrDefault();
                // The stored time, or null when there is no NOTIFY_LAST row, is passed to the
                // server request. Sellers never contact the server and see only what is already
                // stored.
                if (_oConfigModel != null)
                {
                    DateTime? _dtLast = vDateTime._convertToDataTime(_oConfigModel.C_VALUE);
                    if (!_oSettings._oSystemPara.IsLoginBySeller)
                        _loadDataOnServer(_oSettings, _dtLast);
                }
                else
                {
                    if (!_oSettings._oSystemPara.IsLoginBySeller)
                        _loadDataOnServer(_oSettings, null);
                }

                List<NotifyModel> List = new List<NotifyModel>();
                // Reads every stored row regardless of date; an unrecognised connection type
                // leaves the list empty.
                switch (_oSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":

                        mysql_ihoadonEntities oMysql = new mysql_ihoadonEntities(_oSettings._oConnectionType);




                        // This ascending order is replaced by the descending sort after decoding.
                        var odataMysql = oMysql.mysql_t_efylib_notify.OrderBy(p => p.C_NOTIFY_DATE).ToList();

                        List = ConvertIEnumerate(odataMysql);





                        break;

                    case "SqlServer":
                        mssql_ihoadonEntities oSql = new mssql_ihoadonEntities(_oSettings._oConnectionType);
                        var odataSql = oSql.mssql_t_efylib_notify.OrderBy(p => p.C_NOTIFY_DATE).ToList();


                        List = ConvertIEnumerate(odataSql);



                        break;
                }

                //giải mã tiêu đề, nội dung
                if (List != null && List.Count > 0)
                {
                    // Select with the identity yields the same object references, so ForEach
                    // decodes the items of List itself; empty strings are skipped rather than
                    // decoded.
                    List.Select(itemUpdate => itemUpdate).ToList().ForEach(p =>
                    {
                        if (vString._getValueToString(p.C_TITLE) != "")
                            p.C_TITLE = Security._decodeBase64Zlib(p.C_TITLE);
                        if (vString._getValueToString(p.C_CONTENT) != "")
                            p.C_CONTENT = Security._decodeBase64Zlib(p.C_CONTENT);
                    });
                    // Newest first; rows with a null date sort after all dated rows.
                    List = List.OrderByDescending(p => p.C_NOTIFY_DATE).ToList();

                }

                return List;
            }
            catch (Exception ex)
            {

                // Rethrows unchanged, so database and config errors reach the caller; server
                // errors never arrive here because _loadDataOnServer catches its own.
                throw;
            }




        }


        /// <summary>
        /// xử lý load thông báo trên api bán hàng
        /// </summary>
        /// <param name="_oSettings"></param>
        /// <returns></returns>
        public static List<NotifyModel> _loadDataOnServer(objSettings _oSettings, DateTime? _dteLast)
        {
            try
            {
                List<NotifyModel> _olist = new List<NotifyModel>();
                string _json;
                // The last-fetch time goes out as text in the same yyyy-MM-dd HH:mm:ss form in
                // which NOTIFY_LAST is stored, or as an empty string when there is none.
                string pr = _dteLast.HasValue ? _dteLast.Value.ToString("yyyy-MM-dd HH:mm:ss") : "";
                _json = JsonConvert.SerializeObject(new Input<Input2<string>>(new Input2<string>(pr)));
                // Posts the wrapped parameter to the layThongBao action of the configured
                // intermediary server and gets the raw JSON reply.
                string _result = vAPI._putDataIVAN(_oSettings, _oSettings._oServerConfigVan, "POST", "layThongBao", _json, true);
                var _oResult = JsonConvert.DeserializeObject<NotifyDataOut>(_result);




                // Anything other than a success status with at least one notice returns an empty
                // list and leaves both the stored notices and NOTIFY_LAST unchanged.
                if (_oResult != null && _oResult.status == "success" && _oResult.data != null && _oResult.data.Count > 0)
                {
                    // Title and content arrive compressed and encoded and are decoded here;
                    // _update encodes them again before saving, so the returned list holds plain
                    // text.
                    _olist = _oResult.data.Select(hs => new NotifyModel()
                    {
                        PK_NOTIFY = hs.id,
                        C_TITLE = Security._decodeBase64Zlib(vString._getValueToString(hs.title)), 
                        C_CONTENT = Security._decodeBase64Zlib(vString._getValueToString(hs.content)),
                        C_NOTIFY_DATE = vDateTime._convertToDataTime(hs.create_time)
                    }).ToList();

                    //load thông báo, lưu thông báo mới nhất, lần lượt tăng 1 giây, để lưu max tới phiên bản mới nhất
                    _olist = _olist.OrderByDescending(p => p.C_NOTIFY_DATE).ToList();
                    // Each notice is inserted or overwritten by id. A failure on one is swallowed,
                    // so the rest are still saved, but NOTIFY_LAST then stays where it was.
                    bool _isSaveFailed = false;
                    foreach (NotifyModel _oNotifyDownload in _olist)
                    {
                        try
                        {
                            bool _isCheck = _checkExist(_oSettings, _oNotifyDownload);
                            _update(_oSettings, _oNotifyDownload, _isCheck);
                        }
                        catch
                        {
                            _isSaveFailed = true;
                        }
                    }
                    if (_isSaveFailed)
                        return _olist;
                    var _oConfigModel = ConfigModel._loadDataByName(_oSettings, "NOTIFY_LAST").FirstOrDefault();
                    if (_oConfigModel != null)
                    {
                        // After the descending sort, _olist[0] is the newest notice. An existing
                        // marker is set one second past it, so a newest time of 10:15:30 is stored
                        // as 10:15:31, while a newly created marker stores the newest time itself.
                        // Fractions of a second are dropped by the format.
                        _oConfigModel.C_VALUE = _olist[0].C_NOTIFY_DATE.Value.AddSeconds(1).ToString("yyyy-MM-dd HH:mm:ss");
                        ConfigModel._update(_oSettings, _oConfigModel, true);

                    }
                    else
                    {
                        _oConfigModel = new ConfigModel() { PK_CONFIG = Guid.NewGuid().ToString(), C_NAME = "NOTIFY_LAST", C_VALUE = _olist[0].C_NOTIFY_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss") };
                        ConfigModel._update(_oSettings, _oConfigModel, false);
                    }
                    return _olist;
                }

                else
                {
                    return _olist;
                }


            }
            catch (Exception ex)
            {
                // Any failure, such as a network or JSON error, ends the fetch with an empty list,
                // so _loadData still goes on to read the local rows.
                string _msgError = ex.ToString();
                return new List<NotifyModel>();

            }
        }


        public static bool _update(objSettings _objSettings, NotifyModel _obj, bool _isEdit)
        {
            try
            {
                bool _blnRes = false;

                // Works on a clone, so encoding the text does not change the caller's object,
                // which keeps its plain title and content.
                _obj = (NotifyModel)_obj.Clone();





                // Stored text is compressed and base64-encoded; _loadData reverses this with
                // _decodeBase64Zlib.
                _obj.C_TITLE = Security._zipBase64Encode(_obj.C_TITLE);
                _obj.C_CONTENT = Security._zipBase64Encode(_obj.C_CONTENT);


                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":

                        mysql_ihoadonEntities oMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_efylib_notify oNewMySql = new mysql_t_efylib_notify();
                        // Insert copies every property into a fresh entity. Edit copies onto the
                        // row found by PK_NOTIFY, and when no row has that key nothing is written.
                        if (_isEdit == false)
                        {
                            oNewMySql = CloneObject._copyPropertiesTo<NotifyModel, mysql_t_efylib_notify>(_obj, new mysql_t_efylib_notify());
                            oMySql.mysql_t_efylib_notify.Add(oNewMySql);
                        }
                        else
                        {

                            oNewMySql = oMySql.mysql_t_efylib_notify.Where(p => p.PK_NOTIFY == _obj.PK_NOTIFY).FirstOrDefault();
                            if (oNewMySql != null)
                                CloneObject._copyPropertiesTo<NotifyModel, mysql_t_efylib_notify>(_obj, oNewMySql);
                        }
                        // SaveChanges returns the number of rows written, which is never negative,
                        // so the result is true whenever saving does not throw. It is false only
                        // for an unrecognised connection type.
                        if (oMySql.SaveChanges() >= 0)
                            _blnRes = true;
                        break;


                    case "SqlServer":

                        mssql_ihoadonEntities oSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // The fresh entity built here is used only for inserts; on edit it is
                        // replaced by the row looked up by key.
                        mssql_t_efylib_notify oNewMsSql = CloneObject._copyPropertiesTo<NotifyModel, mssql_t_efylib_notify>(_obj, new mssql_t_efylib_notify());
                        if (_isEdit == false)
                        {

                            oSql.mssql_t_efylib_notify.Add(oNewMsSql);
                        }
                        else
                        {

                            oNewMsSql = oSql.mssql_t_efylib_notify.Where(p => p.PK_NOTIFY == _obj.PK_NOTIFY).FirstOrDefault();
                            if (oNewMsSql != null)
                                CloneObject._copyPropertiesTo<NotifyModel, mssql_t_efylib_notify>(_obj, oNewMsSql);
                        }
                        if (oSql.SaveChanges() >= 0)
                            _blnRes = true;
                        break;
                }

                return _blnRes;
            }
            catch (Exception ex)
            {

                // Errors propagate to the caller; _loadDataOnServer catches them for each notice.
                throw;
            }


        }




        /// <summary>
        /// Removes the row whose PK_NOTIFY matches. A missing row is not an error and still gives
        /// true; false comes only from an unrecognised connection type.
        /// </summary>
        public static bool _delete(objSettings _objSettings, NotifyModel _obj)
        {
            try
            {

                bool _blnRes = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities oMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_efylib_notify oNewMySql = oMySql.mysql_t_efylib_notify.Where(p => p.PK_NOTIFY == _obj.PK_NOTIFY).FirstOrDefault();
                        if (oNewMySql != null)
                            oMySql.mysql_t_efylib_notify.Remove(oNewMySql);
                        oMySql.SaveChanges();
                        _blnRes = true;

                        break;

                    case "SqlServer":
                        mssql_ihoadonEntities oSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        mssql_t_efylib_notify oNewMsSql = oSql.mssql_t_efylib_notify.Where(p => p.PK_NOTIFY == _obj.PK_NOTIFY).FirstOrDefault();
                        if (oNewMsSql != null)
                            oSql.mssql_t_efylib_notify.Remove(oNewMsSql);
                        oSql.SaveChanges();
                        _blnRes = true;
                        break;
                }
                return _blnRes;
            }
            catch (Exception ex)
            {

                throw;
            }


        }

        public static bool _checkExist(objSettings _objSettings, NotifyModel _obj)
        {
            try
            {
                bool _blnRes = false;
                // An empty PK_NOTIFY is replaced by a fresh GUID, which in practice matches no
                // stored row, so such a notice counts as new. Only the SQL Server lookup uses this
                // value; the MySQL lookup compares the raw PK_NOTIFY.
                var _oValue = new
                {
                    PK_GOODS = vString._getValueToString(_obj.PK_NOTIFY).Length > 0 ? vString._getValueToString(_obj.PK_NOTIFY) : Guid.NewGuid().ToString(),
                };

                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":

                        mysql_ihoadonEntities oMySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_efylib_notify oNewMySql = oMySql.mysql_t_efylib_notify.Where(p => p.PK_NOTIFY == _obj.PK_NOTIFY).FirstOrDefault();
                        if (oNewMySql != null)
                            _blnRes = true;
                        break;

                    case "SqlServer":

                        mssql_ihoadonEntities oSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        mssql_t_efylib_notify oNewMsSql = oSql.mssql_t_efylib_notify.Where(p => p.PK_NOTIFY == _oValue.PK_GOODS).FirstOrDefault();
                        if (oNewMsSql != null)
                            _blnRes = true;
                        break;
                }

                return _blnRes;
            }
            catch (Exception ex)
            {

                throw;
            }

        }


        /// <summary>
        /// Wraps each MySQL row in a NotifyModel and keeps the stored encoded text; the source must
        /// not be null, since foreach over null throws.
        /// </summary>
        public static List<NotifyModel> ConvertIEnumerate(List<mysql_t_efylib_notify> source)
        {


            List<NotifyModel> List = new List<NotifyModel>();
            foreach (var item in source)
            {
                List.Add(new NotifyModel(item));
            }

            return List;
        }



        /// <summary>
        /// Same wrapping for SQL Server rows, keeping the source order.
        /// </summary>
        public static List<NotifyModel> ConvertIEnumerate(List<mssql_t_efylib_notify> source)
        {


            List<NotifyModel> List = new List<NotifyModel>();
            foreach (var item in source)
            {
                List.Add(new NotifyModel(item));
            }

            return List;
        }
    }
}
