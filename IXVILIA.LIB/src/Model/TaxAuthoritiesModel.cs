/*
 * Wraps the tax authority table of both a MySQL and a SQL Server entity model behind one model
 * class. Every call picks the backend from the connection type string in objSettings, either
 * "MySqlServer" or "SqlServer". The constructors and ConvertIEnumerate turn backend rows into
 * models for loading and lookups, and the static converters and CloneObject copies move model
 * values back into rows for saving. Single saves and deletes go through Entity Framework with a
 * new context per call, while bulk imports and bulk deletes build raw SQL text in batches and run
 * it through Db._execSqlString. _getOrder and _orderData keep C_ORDER as a running display
 * sequence.
 */
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Message;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Inherits the MySQL row type, so a model carries the same columns as a row. ICloneable gives
    /// callers shallow copies for editing lists.
    /// </summary>
    public class TaxAuthoritiesModel : mysql_t_ihd_tax_authorities, ICloneable
    {

        /// <summary>
        /// No method here sets or reads this flag, and the converters below do not copy it into
        /// rows.
        /// </summary>
        public bool Select { get; set; }
        /// <summary>
        /// The constructors and converters never fill or write this value, so it stays null unless
        /// a caller sets it.
        /// </summary>
        public string C_PROVINCE_NAME { get; set; }
        /// <summary>
        /// Has no setter and is recomputed from C_CODE through NumberUtils._attemptConvertInt on
        /// every read, so changing C_CODE changes Code at once.
        /// </summary>
        public int Code { get { return NumberUtils._attemptConvertInt(C_CODE); } }
        public string StatusDisPlay
        {
            get
            {
                // The comparison is an exact, case-sensitive match on "HOAT_DONG". Any other
                // value, including an empty or null status, gets the second label.
                return (vString._getValueToString(C_STATUS) == "HOAT_DONG" ? "Hoạt động" : "Không hoạt động");
            }
        }
        #region creator
        /// <summary>
        /// The parameterless form is needed where CloneObject copies a row into a fresh model, as
        /// in the overload of _checkExistCode that returns the existing entry.
        /// </summary>
        public TaxAuthoritiesModel()
        {
            
        }
        /// <summary>
        /// Copies each column from a MySQL row. String columns pass through
        /// vString._getValueToString, but C_ORDER is copied as is, so a null order stays null.
        /// Select and C_PROVINCE_NAME keep their defaults.
        /// </summary>
        public TaxAuthoritiesModel(mysql_t_ihd_tax_authorities _item)
        {
            PK_TAX_AUTHORITIES = vString._getValueToString(_item.PK_TAX_AUTHORITIES);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            C_PROVINCE_CODE = vString._getValueToString(_item.C_PROVINCE_CODE);
            C_CODE = vString._getValueToString(_item.C_CODE);
            C_NAME = vString._getValueToString(_item.C_NAME);
            C_MANAGING_CODE = vString._getValueToString(_item.C_MANAGING_CODE);
            C_ORDER = _item.C_ORDER;
            C_NOTE = vString._getValueToString(_item.C_NOTE);
            C_STATUS = vString._getValueToString(_item.C_STATUS);
        }
        /// <summary>
        /// Mirrors the MySQL constructor column for column, so both backends produce identical
        /// models. Add any new column to both.
        /// </summary>
        public TaxAuthoritiesModel(mssql_t_ihd_tax_authorities _item)
        {
            PK_TAX_AUTHORITIES = vString._getValueToString(_item.PK_TAX_AUTHORITIES);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            C_PROVINCE_CODE = vString._getValueToString(_item.C_PROVINCE_CODE);
            C_CODE = vString._getValueToString(_item.C_CODE);
            C_NAME = vString._getValueToString(_item.C_NAME);
            C_MANAGING_CODE = vString._getValueToString(_item.C_MANAGING_CODE);
            C_ORDER = _item.C_ORDER;
            C_NOTE = vString._getValueToString(_item.C_NOTE);
            C_STATUS = vString._getValueToString(_item.C_STATUS);
        }
        #endregion
        #region convert
        /// <summary>
        /// Writes the model into the row the caller passes and returns that same instance.
        /// FK_ACCOUNT is not written, so the row keeps whatever account it already had.
        /// </summary>
        public static mysql_t_ihd_tax_authorities mysql_t_ihd_tax_authorities(TaxAuthoritiesModel _item, mysql_t_ihd_tax_authorities _mysql_t_ihd_tax_authorities)
        {
            _mysql_t_ihd_tax_authorities.PK_TAX_AUTHORITIES = vString._getValueToString(_item.PK_TAX_AUTHORITIES);
            _mysql_t_ihd_tax_authorities.C_PROVINCE_CODE = vString._getValueToString(_item.C_PROVINCE_CODE);
            _mysql_t_ihd_tax_authorities.C_CODE = vString._getValueToString(_item.C_CODE);
            _mysql_t_ihd_tax_authorities.C_NAME = vString._getValueToString(_item.C_NAME);
            _mysql_t_ihd_tax_authorities.C_MANAGING_CODE = vString._getValueToString(_item.C_MANAGING_CODE);
            _mysql_t_ihd_tax_authorities.C_ORDER = _item.C_ORDER;
            _mysql_t_ihd_tax_authorities.C_NOTE = vString._getValueToString(_item.C_NOTE);
            _mysql_t_ihd_tax_authorities.C_STATUS = vString._getValueToString(_item.C_STATUS);
            return _mysql_t_ihd_tax_authorities;
        }
        /// <summary>
        /// Same mapping as the MySQL converter, also leaving FK_ACCOUNT untouched. The two must
        /// change together.
        /// </summary>
        public static mssql_t_ihd_tax_authorities mssql_t_ihd_tax_authorities(TaxAuthoritiesModel _item, mssql_t_ihd_tax_authorities _mssql_t_ihd_tax_authorities)
        {
            _mssql_t_ihd_tax_authorities.PK_TAX_AUTHORITIES = vString._getValueToString(_item.PK_TAX_AUTHORITIES);
            _mssql_t_ihd_tax_authorities.C_PROVINCE_CODE = vString._getValueToString(_item.C_PROVINCE_CODE);
            _mssql_t_ihd_tax_authorities.C_CODE = vString._getValueToString(_item.C_CODE);
            _mssql_t_ihd_tax_authorities.C_NAME = vString._getValueToString(_item.C_NAME);
            _mssql_t_ihd_tax_authorities.C_MANAGING_CODE = vString._getValueToString(_item.C_MANAGING_CODE);
            _mssql_t_ihd_tax_authorities.C_ORDER = _item.C_ORDER;
            _mssql_t_ihd_tax_authorities.C_NOTE = vString._getValueToString(_item.C_NOTE);
            _mssql_t_ihd_tax_authorities.C_STATUS = vString._getValueToString(_item.C_STATUS);
            return _mssql_t_ihd_tax_authorities;
        }
        #endregion
        #region clone
        public object Clone()
        {
            // The copy is shallow. All the copied members here are strings or a nullable int, so
            // assigning a property on the copy does not alter the original.
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Null input gives an empty list rather than null. Each element is cloned, so property
        /// edits on the result leave the source items as they were.
        /// </summary>
        public static List<TaxAuthoritiesModel> _cloneList(List<TaxAuthoritiesModel> lst)
        {
            List<TaxAuthoritiesModel> items = new List<TaxAuthoritiesModel>();
            if (lst != null)
            {
                foreach (TaxAuthoritiesModel item in lst)
                {
                    items.Add((TaxAuthoritiesModel)item.Clone());
                }
            }
            return items;
        }
        #endregion
        #region method

        /// <summary>
        /// Returns every row without ordering, converted to models. An unrecognised connection type
        /// falls through the switch and yields an empty list. The catch rethrows with `throw;`,
        /// which keeps the original stack trace.
        /// </summary>
        public static List<TaxAuthoritiesModel> _loadData(objSettings _objSettings)
        {
            try
            {
                List<TaxAuthoritiesModel> lst = new List<TaxAuthoritiesModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        #region MySqlServer
                        mysql_ihoadonEntities mysql_Db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // ToList materialises the whole table before conversion, so the cost grows
                        // with table size.
                        List<mysql_t_ihd_tax_authorities> mysql_lst = mysql_Db.mysql_t_ihd_tax_authorities.ToList();
                        lst = ConvertIEnumerate(mysql_lst);
                        #endregion
                        break;
                    case "SqlServer":
                        #region SqlServer
                        mssql_ihoadonEntities mssql_Db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_ihd_tax_authorities> mssql_lst = mssql_Db.mssql_t_ihd_tax_authorities.ToList();
                        lst = ConvertIEnumerate(mssql_lst);
                        #endregion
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
        /// Matches C_CODE exactly, sorts by C_ORDER and returns the first match. For example, two
        /// rows with code "101" and orders 5 and 2 give the row with order 2. No match, or an
        /// unrecognised connection type, returns null.
        /// </summary>
        public static TaxAuthoritiesModel _loadDataByCode(objSettings _objSettings, string Code)
        {
            try
            {
                List<TaxAuthoritiesModel> lst = new List<TaxAuthoritiesModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        #region MySqlServer
                        mysql_ihoadonEntities mysql_Db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mysql_t_ihd_tax_authorities> mysql_lst = mysql_Db.mysql_t_ihd_tax_authorities.Where(p => p.C_CODE == Code).OrderBy(p=>p.C_ORDER).ToList();
                        lst = ConvertIEnumerate(mysql_lst);
                        #endregion
                        break;
                    case "SqlServer":
                        #region SqlServer
                        mssql_ihoadonEntities mssql_Db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_ihd_tax_authorities> mssql_lst = mssql_Db.mssql_t_ihd_tax_authorities.Where(p => p.C_CODE == Code).OrderBy(p => p.C_ORDER).ToList();
                        lst = ConvertIEnumerate(mssql_lst);
                        #endregion
                        break;
                }
                if (lst.Count > 0)
                {
                    return lst[0];
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Inserts when _isEdit is false and otherwise overwrites the row with the same
        /// PK_TAX_AUTHORITIES. SaveChanges never returns a negative count, so the result is true
        /// after any save and false only for an unrecognised connection type. Database failures
        /// surface as exceptions. An edit whose key is not found copies nothing, saves zero changes
        /// and still returns true.
        /// </summary>
        public static bool _update(objSettings _objSettings, TaxAuthoritiesModel _obj, bool _isEdit)
        {
            try
            {
                // Mutates the caller's object. A blank FK_ACCOUNT is filled from the server config
                // UserName, or left blank when no server config is set.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "") _obj.FK_ACCOUNT = vString._getValueToString((_objSettings._oServerConfigHoaDon != null) ? _objSettings._oServerConfigHoaDon.UserName : "");
                bool _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        #region MySqlServer
                        mysql_ihoadonEntities mysql_Db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_ihd_tax_authorities mysql_item = new mysql_t_ihd_tax_authorities();
                        if (!_isEdit)
                        {
                            // thêm mới
                            mysql_item = CloneObject._copyPropertiesTo<TaxAuthoritiesModel, mysql_t_ihd_tax_authorities>(_obj, new mysql_t_ihd_tax_authorities());
                            // Nothing here assigns PK_TAX_AUTHORITIES, so the key must already be
                            // set on _obj when a row is added.
                            mysql_Db.mysql_t_ihd_tax_authorities.Add(mysql_item);
                        }
                        else
                        {
                            // Loads the tracked row by primary key and copies the model onto it,
                            // so the change tracker sees the modified columns when SaveChanges
                            // runs.
                            mysql_item = mysql_Db.mysql_t_ihd_tax_authorities.Where(p => p.PK_TAX_AUTHORITIES == _obj.PK_TAX_AUTHORITIES).FirstOrDefault();
                            if (mysql_item != null) CloneObject._copyPropertiesTo<TaxAuthoritiesModel, mysql_t_ihd_tax_authorities>(_obj, mysql_item);
                        }
                        if (mysql_Db.SaveChanges() >= 0) _result = true;
                        #endregion
                        break;
                    case "SqlServer":
                        #region SqlServer
                        mssql_ihoadonEntities mssql_Db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // In the edit branch this copy is replaced by the tracked row found below,
                        // so only the insert path uses it.
                        mssql_t_ihd_tax_authorities mssql_item = CloneObject._copyPropertiesTo<TaxAuthoritiesModel, mssql_t_ihd_tax_authorities>(_obj, new mssql_t_ihd_tax_authorities());
                        if (!_isEdit)
                        {
                            // thêm mới
                            mssql_Db.mssql_t_ihd_tax_authorities.Add(mssql_item);
                        }
                        else
                        {
                            mssql_item = mssql_Db.mssql_t_ihd_tax_authorities.Where(p => p.PK_TAX_AUTHORITIES == _obj.PK_TAX_AUTHORITIES).FirstOrDefault();
                            if (mssql_item != null) CloneObject._copyPropertiesTo<TaxAuthoritiesModel, mssql_t_ihd_tax_authorities>(_obj, mssql_item);
                        }
                        if (mssql_Db.SaveChanges() >= 0) _result = true;
                        #endregion
                        break;
                }
                return _result;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns one VALUES tuple ending in a comma so that tuples can be appended one after
        /// another, and returns an empty string when _isEdit is true. The value order must match
        /// the column list built in _updates. The key has its quotes doubled, so a'b becomes
        /// 'a''b', and the other text goes through _getValueToStringSpecial. C_ORDER is
        /// concatenated without quotes. The N prefix marks C_NAME and C_NOTE as Unicode literals.
        /// </summary>
        public static string _queryUpdate(objSettings _objSettings, TaxAuthoritiesModel _obj, bool _isEdit)
        {
            string _result = "";
            if (!_isEdit)
            {
                // Fills a blank FK_ACCOUNT the same way _update does, on the caller's object,
                // before the value is written into the tuple.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "") _obj.FK_ACCOUNT = vString._getValueToString((_objSettings._oServerConfigHoaDon != null) ? _objSettings._oServerConfigHoaDon.UserName : "");
                //insert               
                _result += "('" +
                    vString._getValueToString(_obj.PK_TAX_AUTHORITIES).Replace("'", "''") + "','" +
                    vString._getValueToStringSpecial(_objSettings, _obj.FK_ACCOUNT) + "','" +
                    vString._getValueToStringSpecial(_objSettings, _obj.C_PROVINCE_CODE) + "','" +
                    vString._getValueToStringSpecial(_objSettings, _obj.C_CODE) + "',N'" +
                    vString._getValueToStringSpecial(_objSettings, _obj.C_NAME) + "','" +
                    vString._getValueToStringSpecial(_objSettings, _obj.C_MANAGING_CODE) + "'," +
                    (_obj.C_ORDER.HasValue ? _obj.C_ORDER.Value.ToString() : "NULL") + ",N'" +
                    vString._getValueToStringSpecial(_objSettings, _obj.C_NOTE) + "','" +
                    vString._getValueToStringSpecial(_objSettings, _obj.C_STATUS) + "'" +
                    "),";
            }

            return _result;
        }
        /// <summary>
        /// Bulk inserts the list, or updates each row through _update when _isEdit is true, with a
        /// progress display and returns the keys it processed, joined
        /// with ";", which is the format _deletes accepts. Errors are not thrown. They come back
        /// through ex, so callers must check it. Keys are appended before their batch runs, so
        /// after a failure the returned string also lists the keys of the batch that failed.
        /// </summary>
        public static string _updates(objSettings _objSettings, List<TaxAuthoritiesModel> _lst, bool _isEdit, ref Exception ex)
        {

            string _result = "";
            try
            {
                if (_lst != null && _lst.Count > 0)
                {
                    // Closes any wait form already open before showing the progress form, whose
                    // bar maximum is the total row count.
                    vWaiForm._closeWaiForm();
                    DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(typeof(WaitActiveForm));
                    DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarVisible, true);
                    DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarMaximum, _lst.Count);
                    DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormCaption("Đang nạp dữ liệu...");

                    int pos = 0;
                    if (_isEdit)
                    {
                        foreach (var item in _lst)
                        {
                            DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription(string.Format("Số bản ghi: {0}/{1}", ++pos, _lst.Count));
                            DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarPosition, pos);
                            _update(_objSettings, item, true);
                            _result += item.PK_TAX_AUTHORITIES + ";";
                        }
                        vWaiForm._closeWaiForm();
                        return _result;
                    }
                    // Any connection type other than "MySqlServer" targets the SQL Server table.
                    // The column order here must match the tuple order built in _queryUpdate.
                    string sql = "INSERT INTO " + ((_objSettings._oConnectionType.ConnectionType == "MySqlServer") ? "mysql_t_ihd_tax_authorities" : "mssql_t_ihd_tax_authorities") + " (PK_TAX_AUTHORITIES,FK_ACCOUNT,C_PROVINCE_CODE,C_CODE,C_NAME,C_MANAGING_CODE,C_ORDER,C_NOTE,C_STATUS) VALUES ";
                    string querys = sql;
                    // A SQL Server INSERT accepts at most 1000 row value expressions in one VALUES
                    // list, so batches are limited to 1000 rows there and to 10000 on MySQL.
                    int max = 1000;
                    if (_objSettings._oConnectionType.ConnectionType == "MySqlServer") max = 10000;
                    // Lists shorter than one batch take the else branch and run as a single
                    // statement.
                    if (_lst.Count >= max)
                    {
                        // Full batches come first, then the remainder. For example, 2500 rows on
                        // SQL Server give two batches, rows 0 to 999 and 1000 to 1999, then 500
                        // leftover rows. With exactly 2000 rows the leftover list is empty and no
                        // third statement runs.
                        int _count = _lst.Count / max;
                        for (int i = 0; i < _count; i++)
                        {
                            // Resets the text to the INSERT prefix so each batch is its own
                            // statement.
                            querys = sql;
                            List<TaxAuthoritiesModel> lstUpdate = _lst.Skip(i * max).Take(max).ToList();
                            foreach (var item in lstUpdate)
                            {
                                // pos keeps counting across batches, so the description and the
                                // bar show overall progress, for example 1001/2500 at the first
                                // row of the second batch.
                                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription(string.Format("Số bản ghi: {0}/{1}", ++pos, _lst.Count));
                                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarPosition, pos);
                                querys += _queryUpdate(_objSettings, item, _isEdit);
                                _result += item.PK_TAX_AUTHORITIES + ";";
                            }
                            // Removes the trailing comma left by the last tuple.
                            querys = querys.Substring(0, querys.Length - 1);
                            Db._execSqlString(_objSettings, querys);
                        }
                        List<TaxAuthoritiesModel> lstSkip = _lst.Skip(_count * max).ToList();
                        if (lstSkip.Count > 0)
                        {
                            querys = sql;
                            foreach (var item in lstSkip)
                            {
                                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription(string.Format("Số bản ghi: {0}/{1}", ++pos, _lst.Count));
                                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarPosition, pos);
                                querys += _queryUpdate(_objSettings, item, _isEdit);
                                _result += item.PK_TAX_AUTHORITIES + ";";
                            }
                            querys = querys.Substring(0, querys.Length - 1);
                            Db._execSqlString(_objSettings, querys);
                        }
                    }
                    else
                    {
                        foreach (var _obj in _lst)
                        {
                            DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription(string.Format("Số bản ghi: {0}/{1}", ++pos, _lst.Count));
                            DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarPosition, pos);
                            querys += _queryUpdate(_objSettings, _obj, _isEdit);
                            _result += _obj.PK_TAX_AUTHORITIES + ";";
                        }
                        querys = querys.Substring(0, querys.Length - 1);
                        Db._execSqlString(_objSettings, querys);
                    }
                    // The wait form is closed on every exit: success, empty or null input, and
                    // failure.
                    vWaiForm._closeWaiForm();
                    return _result;
                }
                vWaiForm._closeWaiForm();
                return _result;
            }
            catch (Exception _ex)
            {
                // Stores the exception for the caller instead of rethrowing it, and returns the
                // keys gathered so far.
                ex = _ex;
                vWaiForm._closeWaiForm();
                return _result;
            }
        }
        /// <summary>
        /// Deletes by primary key. When no row matches, nothing is removed and SaveChanges still
        /// runs, so the result is true. False comes only from an unrecognised connection type.
        /// </summary>
        public static bool _delete(objSettings _objSettings, TaxAuthoritiesModel _obj)
        {
            try
            {
                bool _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        #region MySqlServer
                        mysql_ihoadonEntities mysql_Db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_ihd_tax_authorities mysql_item = mysql_Db.mysql_t_ihd_tax_authorities.Where(p => p.PK_TAX_AUTHORITIES == _obj.PK_TAX_AUTHORITIES).FirstOrDefault();
                        if (mysql_item != null) mysql_Db.mysql_t_ihd_tax_authorities.Remove(mysql_item);
                        mysql_Db.SaveChanges();
                        _result = true;
                        #endregion
                        break;
                    case "SqlServer":
                        #region SqlServer
                        mssql_ihoadonEntities mssql_Db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        mssql_t_ihd_tax_authorities mssql_item = mssql_Db.mssql_t_ihd_tax_authorities.Where(p => p.PK_TAX_AUTHORITIES == _obj.PK_TAX_AUTHORITIES).FirstOrDefault();
                        if (mssql_item != null) mssql_Db.mssql_t_ihd_tax_authorities.Remove(mssql_item);
                        mssql_Db.SaveChanges();
                        _result = true;
                        #endregion
                        break;
                }
                return _result;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Takes keys separated by ";", drops blank entries, and deletes them in batches of 20000
        /// through IN lists. For example, 45000 keys run as two batches of 20000 followed by one of
        /// 5000. Exactly 20000 keys are not more than maxItem, so they run as one statement. Input
        /// with no keys still runs one statement, with IN ('').
        /// </summary>
        public static bool _deletes(objSettings _objSettings, string _strID)
        {
            bool _result = false;
            try
            {
                string querys = "";
                string _strQuery = "";
                // Any connection type other than "MySqlServer" targets the SQL Server table.
                string tbl = (_objSettings._oConnectionType.ConnectionType == "MySqlServer") ? "mysql_t_ihd_tax_authorities" : "mssql_t_ihd_tax_authorities";
                int maxItem = 20000;
                List<string> lst = _strID.Split(';').ToList();
                lst = lst.Where(p => vString._getValueToString(p) != "").ToList();
                if (lst != null && lst.Count > maxItem)
                {
                    int _count = lst.Count / maxItem;
                    for (int i = 0; i < _count; i++)
                    {
                        List<string> lstUpdate = lst.Skip(i * maxItem).Take(maxItem).ToList();
                        // Each key has its quotes doubled and is then wrapped in quotes. For
                        // example, keys a and b'c become 'a','b''c'.
                        _strID = "'" + string.Join("','", lstUpdate.Select(p => p.Replace("'", "''")).ToArray()) + "'";
                        querys = "Delete from " + tbl + " where PK_TAX_AUTHORITIES in(" + _strID + ")";
                        Db._execSqlString(_objSettings, querys);
                    }
                    List<string> lstSkip = lst.Skip(_count * maxItem).ToList();
                    if (lstSkip.Count > 0)
                    {
                        _strID = "'" + string.Join("','", lstSkip.Select(p => p.Replace("'", "''")).ToArray()) + "'";
                        querys = "Delete from " + tbl + " where PK_TAX_AUTHORITIES in(" + _strID + ")";
                        Db._execSqlString(_objSettings, querys);
                    }
                }
                else
                {
                    _strID = "'" + string.Join("','", lst.Select(p => p.Replace("'", "''")).ToArray()) + "'";
                    querys = "Delete from " + tbl + " where PK_TAX_AUTHORITIES in(" + _strID + ")";
                    Db._execSqlString(_objSettings, querys);
                }
                // Returns true only after every batch has run. If a later batch throws, the
                // exception is rethrown and the earlier batches have already been sent.
                _result = true;
                return _result;
            }
            catch (Exception ex)
            {
                _result = false;
                throw;
            }
        }
        /// <summary>
        /// Returns true when a row other than _obj, judged by a different primary key, already uses
        /// _obj's C_CODE. The SQL Server branch replaces a blank key with a fresh GUID string, so
        /// for an unsaved object every row counts as another row. The MySQL branch compares the key
        /// as it stands.
        /// </summary>
        public static bool _checkExistCode(objSettings _objSettings, TaxAuthoritiesModel _obj)
        {
            try
            {
                bool _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        #region MySqlServer
                        mysql_ihoadonEntities mysql_Db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_ihd_tax_authorities mysql_item = mysql_Db.mysql_t_ihd_tax_authorities.Where((p => p.PK_TAX_AUTHORITIES != _obj.PK_TAX_AUTHORITIES && p.C_CODE == _obj.C_CODE)).FirstOrDefault();
                        if (mysql_item != null) _result = true;
                        #endregion
                        break;
                    case "SqlServer":
                        #region SqlServer
                        mssql_ihoadonEntities mssql_Db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        string PK_TAX_AUTHORITIES = (vString._getValueToString(_obj.PK_TAX_AUTHORITIES).Length > 0) ? vString._getValueToString(_obj.PK_TAX_AUTHORITIES) : System.Guid.NewGuid().ToString();
                        mssql_t_ihd_tax_authorities mssql_item = mssql_Db.mssql_t_ihd_tax_authorities.Where((p => p.PK_TAX_AUTHORITIES != PK_TAX_AUTHORITIES && p.C_CODE == _obj.C_CODE)).FirstOrDefault();
                        if (mssql_item != null) _result = true;
                        #endregion
                        break;
                }
                return _result;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Runs the same duplicate-code test and also returns the clashing row as a new model
        /// through _objExist. When no clash is found, _objExist is left as the caller passed it.
        /// </summary>
        public static bool _checkExistCode(objSettings _objSettings, TaxAuthoritiesModel _obj, ref TaxAuthoritiesModel _objExist)
        {
            try
            {
                bool _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        #region MySqlServer
                        mysql_ihoadonEntities mysql_Db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_ihd_tax_authorities mysql_item = mysql_Db.mysql_t_ihd_tax_authorities.Where((p => p.PK_TAX_AUTHORITIES != _obj.PK_TAX_AUTHORITIES && p.C_CODE == _obj.C_CODE)).FirstOrDefault();
                        if (mysql_item != null)
                        {
                            _objExist = CloneObject._copyPropertiesTo<mysql_t_ihd_tax_authorities, TaxAuthoritiesModel>(mysql_item, new TaxAuthoritiesModel());
                            _result = true;
                        }
                        #endregion
                        break;
                    case "SqlServer":
                        #region SqlServer
                        mssql_ihoadonEntities mssql_Db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        mssql_t_ihd_tax_authorities mssql_item = mssql_Db.mssql_t_ihd_tax_authorities.Where((p => p.PK_TAX_AUTHORITIES != _obj.PK_TAX_AUTHORITIES && p.C_CODE == _obj.C_CODE)).FirstOrDefault();
                        if (mssql_item != null)
                        {
                            _objExist = CloneObject._copyPropertiesTo<mssql_t_ihd_tax_authorities, TaxAuthoritiesModel>(mssql_item, new TaxAuthoritiesModel());
                            _result = true;
                        }
                        #endregion
                        break;
                }
                return _result;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the next display position, which is the highest C_ORDER plus one. For example,
        /// orders 3 and 7 give 8. An empty table gives 1, and so does a top row whose order is
        /// null.
        /// </summary>
        public static int _getOrder(objSettings _objSettings)
        {
            try
            {
                int _result = 0;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        #region MySqlServer
                        mysql_ihoadonEntities mysql_Db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_ihd_tax_authorities mysql_item = mysql_Db.mysql_t_ihd_tax_authorities.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                        if (mysql_item != null)
                        {
                            _result = (mysql_item.C_ORDER.HasValue ? mysql_item.C_ORDER.Value + 1 : 1);
                        }
                        else
                        {
                            _result = 1;
                        }
                        #endregion
                        break;
                    case "SqlServer":
                        #region SqlServer
                        mssql_ihoadonEntities mssql_Db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        mssql_t_ihd_tax_authorities mssql_item = mssql_Db.mssql_t_ihd_tax_authorities.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                        if (mssql_item != null)
                        {
                            _result = (mssql_item.C_ORDER.HasValue ? mssql_item.C_ORDER.Value + 1 : 1);
                        }
                        else
                        {
                            _result = 1;
                        }
                        #endregion
                        break;
                }
                return _result;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Renumbers the other rows from the lower of obj's current position and _order onward so
        /// that they run in sequence around _order. For example, with obj at 3, _order 3 and other rows at 3, 4 and 6, those rows
        /// become 4, 5 and 6. A _order of 0 changes nothing. Only the other rows are saved here, so
        /// obj's new C_ORDER is set in memory and must be saved by the caller, for example through
        /// _update.
        /// </summary>
        public static void _orderData(objSettings _objSettings, TaxAuthoritiesModel obj, int _order)
        {
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        #region MySqlServer
                        mysql_ihoadonEntities mysql_Db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // The filter reads obj.C_ORDER before it is overwritten below, so the rows
                        // selected are those from obj's old position, or _order when that is lower, onward, and obj itself is
                        // excluded.
                        int? mysql_start = _order != 0 && _order < obj.C_ORDER ? _order : obj.C_ORDER;
                        List<mysql_t_ihd_tax_authorities> mysql_lst = mysql_Db.mysql_t_ihd_tax_authorities.Where(p => p.C_ORDER >= mysql_start && p.PK_TAX_AUTHORITIES != obj.PK_TAX_AUTHORITIES).OrderBy(p => p.C_ORDER).ToList();
                        if (_order != 0)
                        {
                            obj.C_ORDER = _order;
                            if (mysql_lst != null && mysql_lst.Count > 0)
                            {
                                int _intOrder = mysql_start.Value - 1;
                                // Numbers run on from the start position and skip _order. The rows are
                                // tracked entities, so SaveChanges writes the new numbers.
                                mysql_lst.Select(itemUpdate => itemUpdate).ToList().ForEach(p => { if (++_intOrder == _order) ++_intOrder; p.C_ORDER = _intOrder; });
                                mysql_Db.SaveChanges();
                            }
                        }
                        #endregion
                        break;
                    case "SqlServer":
                        #region SqlServer
                        mssql_ihoadonEntities mssql_Db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        int? mssql_start = _order != 0 && _order < obj.C_ORDER ? _order : obj.C_ORDER;
                        List<mssql_t_ihd_tax_authorities> mssql_lst = mssql_Db.mssql_t_ihd_tax_authorities.Where(p => p.C_ORDER >= mssql_start && p.PK_TAX_AUTHORITIES != obj.PK_TAX_AUTHORITIES).OrderBy(p => p.C_ORDER).ToList();
                        if (_order != 0)
                        {
                            obj.C_ORDER = _order;
                            if(mssql_lst != null && mssql_lst.Count> 0)
                            {
                                int _intOrder = mssql_start.Value - 1;
                                // Same renumbering as the MySQL branch. Keep the two in step.
                                mssql_lst.Select(itemUpdate => itemUpdate).ToList().ForEach(p => { if (++_intOrder == _order) ++_intOrder; p.C_ORDER = _intOrder; });
                                mssql_Db.SaveChanges();
                            }
                        }

                        #endregion
                        break;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion
        /// <summary>
        /// Keeps the source order and builds each model with the MySQL constructor. A null source
        /// throws at the foreach.
        /// </summary>
        public static List<TaxAuthoritiesModel> ConvertIEnumerate(List<mysql_t_ihd_tax_authorities> source)
        {
            List<TaxAuthoritiesModel> model = new List<TaxAuthoritiesModel>();
            foreach (var _object in source)
            {
                model.Add(new TaxAuthoritiesModel(_object));
            }
            return model;
        }
        /// <summary>
        /// Same as the MySQL overload but uses the SQL Server constructor. A null source throws at
        /// the foreach.
        /// </summary>
        public static List<TaxAuthoritiesModel> ConvertIEnumerate(List<mssql_t_ihd_tax_authorities> source)
        {
            List<TaxAuthoritiesModel> model = new List<TaxAuthoritiesModel>();
            foreach (var _object in source)
            {
                model.Add(new TaxAuthoritiesModel(_object));
            }
            return model;
        }

    }
}
