/*
 * Reads, writes and compares audit log entries, hiding whether the database is MySQL or SQL
 * Server. Both backends' log entities are turned into one model type by per-backend constructors,
 * so callers get the same list from either store. Which backend is used depends only on the
 * ConnectionType string in the settings; any other value yields an empty list or false. New
 * entries go through the same switch after the account is filled in. The generic change comparer
 * works on any pair of objects by reflection.
 */
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Find;
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace IXVILIA.LIB.Model
{
    public class LogsModel : mysql_t_ihd_logs, ICloneable
    {
        /// <summary>
        /// Not set by either mapping constructor, so loaded entries start with false, null and 0 in
        /// these three properties.
        /// </summary>
        public bool Select
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public int Order
        {
            get;
            set;
        }
        public string DateDisplay
        {
            get
            {
                // Gives day/month/year with a 24-hour clock and seconds, for example "dd/MM/yyyy
                // 14:07:09".
                if (C_DATE != null)
                    return C_DATE.ToString("dd/MM/yyyy HH:mm:ss");
                else
                    return "";
            }
        }

        public LogsModel() { }
        /// <summary>
        /// Copies every log column from a MySQL entity, passing the text columns through
        /// vString._getValueToString and keeping C_DATE as it is.
        /// </summary>
        public LogsModel(mysql_t_ihd_logs _item)
        {
            PK_LOG = vString._getValueToString(_item.PK_LOG);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_USER = vString._getValueToString(_item.FK_USER);
            C_SESSION_LOGIN = vString._getValueToString(_item.C_SESSION_LOGIN);
            C_DATE = _item.C_DATE;
            C_MENU_CODE = vString._getValueToString(_item.C_MENU_CODE);
            C_MENU_NAME = vString._getValueToString(_item.C_MENU_NAME);
            C_ACTION = vString._getValueToString(_item.C_ACTION);
            C_COMPUTER_NAME = vString._getValueToString(_item.C_COMPUTER_NAME);
            C_IP = vString._getValueToString(_item.C_IP);
            C_DESCRIPTION = vString._getValueToString(_item.C_DESCRIPTION);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }
        /// <summary>
        /// Builds the same model shape from a SQL Server entity, so both backends feed one model
        /// type.
        /// </summary>
        public LogsModel(mssql_t_ihd_logs _item)
        {
            PK_LOG = vString._getValueToString(_item.PK_LOG);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_USER = vString._getValueToString(_item.FK_USER);
            C_SESSION_LOGIN = vString._getValueToString(_item.C_SESSION_LOGIN);
            C_DATE = _item.C_DATE;
            C_MENU_CODE = vString._getValueToString(_item.C_MENU_CODE);
            C_MENU_NAME = vString._getValueToString(_item.C_MENU_NAME);
            C_ACTION = vString._getValueToString(_item.C_ACTION);
            C_COMPUTER_NAME = vString._getValueToString(_item.C_COMPUTER_NAME);
            C_IP = vString._getValueToString(_item.C_IP);
            C_DESCRIPTION = vString._getValueToString(_item.C_DESCRIPTION);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }

        public object Clone()
        {
            // Shallow copy: the new object gets the same property values as this one, with no
            // deeper copying.
            return this.MemberwiseClone();
        }
        /// <summary>
        /// A null list gives an empty list rather than null; each element is cloned, so edits to
        /// the copies leave the source entries unchanged.
        /// </summary>
        public static List<LogsModel> _cloneList(List<LogsModel> lst)
        {
            List<LogsModel> _lstReturn = new List<LogsModel>();
            if (lst != null)
            {
                foreach (LogsModel item in lst)
                {
                    _lstReturn.Add((LogsModel)item.Clone());
                }
            }
            return _lstReturn;
        }
        /// <summary>
        /// Loads the entries whose C_DATE lies in the range given by _find.TuNgay and
        /// _find.DenNgay. Each bound is optional, and a missing bound leaves that side of the range
        /// open.
        /// </summary>
        public static List<LogsModel> _loadData(objSettings _objSettings, FindInvoice _find)
        {
            try
            {
                DateTime _dteCreateFrom = DateTime.MinValue;
                DateTime _dteCreateTo = DateTime.MaxValue;
                string _dtmCreateFrom = "";
                string _dtmCreateTo = "";

                // Only a 10-character value is used, read as dd/MM/yyyy: characters 6 to 9 give
                // the year, 3 to 4 the month and 0 to 1 the day, and they are rearranged into
                // yyyy-MM-dd. Any other length leaves the bound open.
                if (vString._getValueToString(_find.TuNgay).Length == 10)
                    _dtmCreateFrom = _find.TuNgay.Substring(6, 4) + "-" + _find.TuNgay.Substring(3, 2) + "-" + _find.TuNgay.Substring(0, 2) + " 00:00:00.000";
                if (vString._getValueToString(_find.DenNgay).Length == 10)
                    _dtmCreateTo = _find.DenNgay.Substring(6, 4) + "-" + _find.DenNgay.Substring(3, 2) + "-" + _find.DenNgay.Substring(0, 2) + " 23:59:59.999";

                // A string that does not parse restores the open bound. The start bound falls back
                // to MinValue and the end bound to MaxValue, so a bad date widens the search
                // instead of failing.
                if ((_dtmCreateFrom.Length > 0) && !DateTime.TryParseExact(_dtmCreateFrom, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out _dteCreateFrom))
                    _dteCreateFrom = DateTime.MinValue;
                if ((_dtmCreateTo.Length > 0) && !DateTime.TryParseExact(_dtmCreateTo, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out _dteCreateTo))
                    _dteCreateTo = DateTime.MaxValue;

                List<LogsModel> _lstReturn = new List<LogsModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _objMysql = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // ToList runs the query on the database now, before the entities are
                            // mapped into models.
                            var infoMysql = _objMysql.mysql_t_ihd_logs.Where(p => p.C_DATE >= _dteCreateFrom && p.C_DATE <= _dteCreateTo).ToList();
                            _lstReturn = ConvertIEnumerate(infoMysql);
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _objSql = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var infoSql = _objSql.mssql_t_ihd_logs.Where(p => p.C_DATE >= _dteCreateFrom && p.C_DATE <= _dteCreateTo).ToList();
                            _lstReturn = ConvertIEnumerate(infoSql);
                        }
                        break;
                    default:
                        break;
                }
                return _lstReturn;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so a caller sees connection or query errors from either
                // backend.
                throw;
            }
        }

        /// <summary>
        /// Returns the entries whose C_SWITCH_STATUS is null or empty, which is every row with no
        /// status recorded yet. No date filter is applied here.
        /// </summary>
        public static List<LogsModel> _loadDataConvert(objConnectionType oConnectionType)
        {
            try
            {
                List<LogsModel> _lstReturn = new List<LogsModel>();
                switch (oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _objMysql = new mysql_ihoadonEntities(oConnectionType))
                        {
                            var infoMysql = _objMysql.mysql_t_ihd_logs.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                            _lstReturn = ConvertIEnumerate(infoMysql);
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _objSql = new mssql_ihoadonEntities(oConnectionType))
                        {
                            var infoSql = _objSql.mssql_t_ihd_logs.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                            _lstReturn = ConvertIEnumerate(infoSql);
                        }
                        break;
                    default:
                        break;
                }
                return _lstReturn;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The caller's object is changed in place. If FK_ACCOUNT is blank, it gets the user name
        /// from _oServerConfigHoaDon, or an empty string when that config is null.
        /// </summary>
        public static bool _addLogs(objSettings _objSettings, LogsModel _obj)
        {
            try
            {
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "")
                    _obj.FK_ACCOUNT = vString._getValueToString((_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : ""));

                bool _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _objMysql = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            mysql_t_ihd_logs _oMysql = new mysql_t_ihd_logs();
                            // The entity's values come from the model through
                            // CloneObject._copyPropertiesTo; only the entity is added to the context,
                            // not the model itself.
                            _oMysql = CloneObject._copyPropertiesTo(_obj, new mysql_t_ihd_logs());
                            _objMysql.mysql_t_ihd_logs.Add(_oMysql);
                            // SaveChanges returns a count that is never negative, so the result is
                            // true whenever saving completes without an exception.
                            if (_objMysql.SaveChanges() >= 0)
                                _result = true;
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _objSql = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            mssql_t_ihd_logs _oSql = CloneObject._copyPropertiesTo(_obj, new mssql_t_ihd_logs());
                            _objSql.mssql_t_ihd_logs.Add(_oSql);
                            if (_objSql.SaveChanges() >= 0)
                                _result = true;
                        }
                        break;
                    default:
                        break;
                }
                return _result;
            }
            catch
            {
                // Every failure, including a database error, is reported only as false; the
                // exception is dropped.
                return false;
            }
        }

        /// <summary>
        /// Maps the items one to one in the same order; a null list throws, but the loaders always
        /// pass a materialised list.
        /// </summary>
        public static List<LogsModel> ConvertIEnumerate(List<mysql_t_ihd_logs> source)
        {
            List<LogsModel> _result = new List<LogsModel>();
            foreach (var item in source)
            {
                _result.Add(new LogsModel(item));
            }
            return _result;
        }
        public static List<LogsModel> ConvertIEnumerate(List<mssql_t_ihd_logs> source)
        {
            List<LogsModel> _result = new List<LogsModel>();
            foreach (var item in source)
            {
                _result.Add(new LogsModel(item));
            }
            return _result;
        }
        /// <summary>
        /// Compares the public writable properties of _objOld with the same-named properties of
        /// _objNew, using their runtime types, so the two objects can have different types. Property
        /// names are not written out. If Name changes from "A" to "B" and Order from 1 to 2, the
        /// result is "A=&gt;B;1=&gt;2;".
        /// </summary>
        public static string _getContentChange<T>(T _objOld, T _objNew)
        {
            try
            {
                string _result = "";
                var objProperties = _objOld.GetType().GetProperties();
                var objPropertiesNew = _objNew.GetType().GetProperties();
                foreach (var item in objProperties)
                {
                    // Read-only properties such as DateDisplay are skipped, so values derived from
                    // other properties are not reported twice.
                    if (item.CanWrite)
                    {
                        PropertyInfo _property = objPropertiesNew.Where(p => p.Name == item.Name).FirstOrDefault();
                        // A property that exists only on _objOld is ignored, and so is any property
                        // that exists only on _objNew.
                        if (_property != null)
                        {
                            string _strOld = vString._getValueToString(item.GetValue(_objOld, null));
                            string _strNew = vString._getValueToString(_property.GetValue(_objNew, null));
                            if (_strOld != _strNew)
                                _result += _strOld + "=>" + _strNew + ";";
                        }
                    }
                }
                return _result;
            }
            catch
            {
                // Any reflection error, such as a null _objOld or _objNew, gives an empty string,
                // which looks the same as "no changes".
                return "";
            }
        }
    }
}
