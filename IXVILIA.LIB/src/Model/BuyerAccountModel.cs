/*
 * Maps buyer-account rows from either a MySQL or a SQL Server Entity Framework context into one
 * in-memory model, and runs every read and write for that table. Each static operation switches on
 * the connection type string in the settings and opens a fresh context for that call alone, so no
 * context or connection is shared between calls. Single-row adds, edits, deletes, duplicate checks
 * and order lookups go through LINQ. Bulk inserts and bulk deletes build raw SQL text in batches
 * and pass it to Db._execSqlString. The semicolon-separated key string returned by the bulk insert
 * is the same format the bulk delete splits, and the bulk insert drives a DevExpress wait form to
 * show its progress.
 */
using IXVILIA.LIB.Database;
using IXVILIA.LIB.Message;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Library;
using DevExpress.XtraSplashScreen;
using System;
using System.Collections.Generic;
using System.Linq;


namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Extends the MySQL row type with grid and editing flags and computed display text, and hosts
    /// the static data-access methods. A SQL Server row is turned into this same type through its
    /// own constructor, so callers work with one model for both back ends.
    /// </summary>
    public class BuyerAccountModel : IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account, ICloneable
    {
        /// <summary>
        /// Gives a shallow copy: value fields and string references are copied, and any
        /// reference-type member would be shared between the copy and the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// These flags and extra keys belong to the model only; neither row constructor sets them
        /// from a database row.
        /// </summary>
        public bool Select { get; set; }

        public bool IsIndividual { get; set; }

        public bool IsUpdate { get; set; }

        public string PkInvoice { get; set; }

        public string PkUser { get; set; }

        public DateTime? CreateDateInvoice { get; set; }

        public bool IsDuplicate { get; set; }

        public string DuplicateNote { get; set; }

        public bool IsExistServer { get; set; }

        /// <summary>
        /// Any status other than exactly HOAT_DONG, including an empty one, shows as "Không hoạt
        /// động"; only HOAT_DONG shows "Hoạt động".
        /// </summary>
        public string StatusDisPlay
        {
            get { return vString._getValueToString(C_STATUS) == "HOAT_DONG" ? "Hoạt động" : "Không hoạt động"; }
        }

        public string NameDisplay
        {
            get
            {
                // Appending " : " and comparing with " : " is a test for an empty tax code. With
                // tax code "0101" and name "ABC" the result is "0101 : ABC"; with an empty tax
                // code it is just "ABC".
                return vString._getValueToString(C_TAX_CODE) + " : " == " : " ? vString._getValueToString(C_NAME) : vString._getValueToString(C_TAX_CODE) + " : " + vString._getValueToString(C_NAME);
            }
        }
        public string NameDisplayHSSV
        {
            get
            {
                // Same rule as NameDisplay but keyed on C_CODE: code "HS01" with name "ABC" gives
                // "HS01 : ABC", and an empty code gives "ABC".
                return vString._getValueToString(C_CODE) + " : " == " : " ? vString._getValueToString(C_NAME) : vString._getValueToString(C_CODE) + " : " + vString._getValueToString(C_NAME);
            }
        }

        public string CustomerObject
        {
            get
            {
                // Anything other than exactly CA_NHAN, including empty or unknown values, is
                // reported as DOANH_NGHIEP, so callers only ever see these two values.
                if (vString._getValueToString(C_CUSTOMER_OBJECT) == "CA_NHAN")
                    return "CA_NHAN";
                else
                    return "DOANH_NGHIEP";

            }
        }
        public string FirstName
        {
            get
            {
                // Returns the text after the last space of the name, so "Nguyen Van An" gives
                // "An". A name without spaces is returned whole, and a name ending in a space
                // gives an empty string because Split keeps the empty trailing piece.
                if (vString._getValueToString(C_NAME).Length > 0)
                {
                    String[] spearator = vString._getValueToString(C_NAME).Split(' ');
                    if (spearator.Length > 0)
                    {
                        return spearator[spearator.Length - 1];
                    }
                }
                else
                    return "";
                return "";
            }
        }

        public string GroupName { get; set; }

        public string C_FREE_REDUCED_DISPLAY { get; set; }

        /// <summary>
        /// Leaves every column at its default; it serves as the blank target that the
        /// _copyPropertiesTo calls below fill in.
        /// </summary>
        public BuyerAccountModel()
        {
        }

        /// <summary>
        /// Copies the listed columns from a MySQL row. Strings pass through _getValueToString,
        /// while C_ORDER and the two dates are copied as they are. Any other column of the row is
        /// not copied and stays at its default in the model.
        /// </summary>
        public BuyerAccountModel(IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account _item)
        {
            PK_BUYER = vString._getValueToString(_item.PK_BUYER);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_USER = vString._getValueToString(_item.FK_USER);
            C_USERNAME = vString._getValueToString(_item.C_USERNAME);
            C_DEFAULT_PASSWORD = vString._getValueToString(_item.C_DEFAULT_PASSWORD);
            C_PASSWORD = vString._getValueToString(_item.C_PASSWORD);
            C_CODE = vString._getValueToString(_item.C_CODE);
            C_TAX_CODE = vString._getValueToString(_item.C_TAX_CODE);
            C_NAME = vString._getValueToString(_item.C_NAME);
            C_ADRESS = vString._getValueToString(_item.C_ADRESS);
            C_MOBILE = vString._getValueToString(_item.C_MOBILE);
            C_EMAIL = vString._getValueToString(_item.C_EMAIL);
            C_ORDER = _item.C_ORDER;
            C_NOTE = vString._getValueToString(_item.C_NOTE);
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_CUSTOMER_OBJECT = vString._getValueToString(_item.C_CUSTOMER_OBJECT);
            C_CREATE_DATE = _item.C_CREATE_DATE;
            C_UPDATE_DATE = _item.C_UPDATE_DATE;
        }

        /// <summary>
        /// Same mapping for a SQL Server row, which lets a SQL Server result populate the
        /// MySQL-derived model; both constructors must list the same columns to give the same
        /// model.
        /// </summary>
        public BuyerAccountModel(IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account _item)
        {
            PK_BUYER = vString._getValueToString(_item.PK_BUYER);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_USER = vString._getValueToString(_item.FK_USER);
            C_USERNAME = vString._getValueToString(_item.C_USERNAME);
            C_DEFAULT_PASSWORD = vString._getValueToString(_item.C_DEFAULT_PASSWORD);
            C_PASSWORD = vString._getValueToString(_item.C_PASSWORD);
            C_CODE = vString._getValueToString(_item.C_CODE);
            C_TAX_CODE = vString._getValueToString(_item.C_TAX_CODE);
            C_NAME = vString._getValueToString(_item.C_NAME);
            C_ADRESS = vString._getValueToString(_item.C_ADRESS);
            C_MOBILE = vString._getValueToString(_item.C_MOBILE);
            C_EMAIL = vString._getValueToString(_item.C_EMAIL);
            C_ORDER = _item.C_ORDER;
            C_NOTE = vString._getValueToString(_item.C_NOTE);
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_CUSTOMER_OBJECT = vString._getValueToString(_item.C_CUSTOMER_OBJECT);
            C_CREATE_DATE = _item.C_CREATE_DATE;
            C_UPDATE_DATE = _item.C_UPDATE_DATE;
        }

        /// <summary>
        /// Null input yields an empty list rather than null. Each element is cloned, so changing
        /// scalar fields on the copies does not touch the originals.
        /// </summary>
        public static List<BuyerAccountModel> _cloneList(List<BuyerAccountModel> lst)
        {
            List<BuyerAccountModel> lstR = new List<BuyerAccountModel>();
            if (lst != null)
            {
                foreach (BuyerAccountModel item in lst)
                {
                    lstR.Add((BuyerAccountModel)item.Clone());
                }
            }
            return lstR;
        }

        /// <summary>
        /// Loads the whole table sorted by C_ORDER and converts it with ConvertIEnumerate. An
        /// unrecognised connection type returns an empty list, and any database exception is
        /// rethrown unchanged.
        /// </summary>
        public static List<BuyerAccountModel> _loadData(objSettings _objSettings)
        {
            try
            {
                List<BuyerAccountModel> lstR = new List<BuyerAccountModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities db1 = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        List<IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account> lst1 = db1.mysql_t_ihd_buyer_account.OrderBy(p => p.C_ORDER).ToList();
                        lstR = ConvertIEnumerate(lst1);
                        break;
                    case "SqlServer":
                        IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities db2 = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account> lst2 = db2.mssql_t_ihd_buyer_account.OrderBy(p => p.C_ORDER).ToList();
                        lstR = ConvertIEnumerate(lst2);
                        break;
                    default:
                        break;
                }
                if (lstR != null)
                {
                    int _index = 0;
                    // The projected list holds the same objects as lstR, so the ForEach renumbers
                    // the returned items 1..n in sorted order: stored orders 5, 9 and 12 come back
                    // as 1, 2 and 3. Nothing is written back to the database.
                    lstR.Select(item => item).ToList().ForEach(p => p.C_ORDER = _index += 1);
                }
                return lstR;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Adds one row (_isEdit false) or overwrites the row matched by PK_BUYER (_isEdit true),
        /// copying the model's properties onto the entity with _copyPropertiesTo. It returns true
        /// whenever SaveChanges completes, since that call never returns a negative count. It
        /// returns false only for an unknown connection type or a SqlException on SQL Server.
        /// </summary>
        public static bool _update(objSettings _objSettings, BuyerAccountModel _obj, bool _isEdit)
        {
            try
            {
                // A missing FK_ACCOUNT is filled on the caller's own object from the
                // invoice-server user name, or set to an empty string when no server config is
                // loaded.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "")
                    _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                bool blReturn = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities db1 = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account item1 = new IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account();
                        if (!_isEdit)
                        {
                            item1 = CloneObject._copyPropertiesTo<BuyerAccountModel, IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account>(_obj, new IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account());
                            db1.mysql_t_ihd_buyer_account.Add(item1);
                        }
                        else
                        {
                            // When no row has this key, nothing is changed, SaveChanges returns 0
                            // and the method still reports true.
                            item1 = db1.mysql_t_ihd_buyer_account.Where(p => p.PK_BUYER == _obj.PK_BUYER).FirstOrDefault();
                            if (item1 != null)
                                CloneObject._copyPropertiesTo<BuyerAccountModel, IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account>(_obj, item1);
                        }
                        if (db1.SaveChanges() >= 0)
                            blReturn = true;
                        break;
                    case "SqlServer":
                        // Only the SQL Server branch catches SqlException: it shows the error
                        // through Publib._showError and returns false. MySQL errors propagate to
                        // the caller.
                        try
                        {
                            IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities db2 = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                            // This copy is used only for an insert; in edit mode it is replaced by
                            // the tracked row loaded below, so the unattached copy is never saved.
                            IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account item2 = CloneObject._copyPropertiesTo<BuyerAccountModel, IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account>(_obj, new IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account());
                            if (!_isEdit)
                            {
                                db2.mssql_t_ihd_buyer_account.Add(item2);
                            }
                            else
                            {
                                item2 = db2.mssql_t_ihd_buyer_account.Where(p => p.PK_BUYER == _obj.PK_BUYER).FirstOrDefault();
                                if (item2 != null)
                                    CloneObject._copyPropertiesTo<BuyerAccountModel, IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account>(_obj, item2);
                            }
                            if (db2.SaveChanges() >= 0)
                                blReturn = true;
                        }
                        catch (System.Data.SqlClient.SqlException sqlex)
                        {
                            Publib._showError(sqlex);
                        }
                        break;
                    default:
                        break;
                }
                return blReturn;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds one parenthesised VALUES tuple with a trailing comma, so tuples can be
        /// concatenated and the final comma trimmed by _updates. In edit mode nothing is built and
        /// an empty string is returned.
        /// </summary>
        public static string _queryUpdate(objSettings _objSettings, BuyerAccountModel _obj, bool _isEdit)
        {
            string strQuery = "";
            if (!_isEdit)
            {
                // Same FK_ACCOUNT fallback as _update, and it likewise changes the passed object.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "")
                    _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");

                // Every text value is run through _getValueToStringSpecial with the settings
                // before being placed between quotes. Values that may hold non-ASCII text carry
                // the N prefix for national-character literals.
                strQuery += "('" + vString._getValueToStringSpecial(_objSettings, _obj.PK_BUYER) + "'";
                strQuery += ",'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_ACCOUNT) + "'";
                strQuery += ",'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CODE) + "'";
                strQuery += ",'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TAX_CODE) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_NAME) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ADRESS) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_MOBILE) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_EMAIL) + "'";
                // C_ORDER goes in unquoted, as its plain numeric text.
                strQuery += "," + (_obj.C_ORDER.HasValue ? _obj.C_ORDER.Value.ToString() : "NULL") + "";

                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_NOTE) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_STATUS) + "'";
                strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CUSTOMER_OBJECT) + "'";
                // The final value in the tuple is always an empty national-character string.
                strQuery += ",N''";
                strQuery += "),";
            }

            return strQuery;
        }

        /// <summary>
        /// Inserts the list with multi-row INSERT statements and returns the PK_BUYER of each
        /// queued row followed by ';' (for example "a;b;c;"), the form _deletes splits. Errors are
        /// not thrown: the exception goes into ex, the wait form is closed and the keys collected
        /// so far are returned. Those keys include the ones from a batch that was being built or
        /// executed when the failure happened. With _isEdit true each row is updated through
        /// _update instead.
        /// </summary>
        public static string _updates(objSettings _objSettings, List<BuyerAccountModel> _lst, bool _isEdit, ref Exception ex)
        {
            string lstPK = "";
            try
            {
                if (_lst != null && _lst.Count > 0)
                {

                    // Any wait form already open is closed first, so the progress form shown next
                    // is the only one; its bar runs up to the list count.
                    vWaiForm._closeWaiForm();
                    SplashScreenManager.ShowForm(typeof(WaitActiveForm));
                    SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarVisible, true);
                    SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarMaximum, _lst.Count);
                    SplashScreenManager.Default.SetWaitFormCaption("Đang nạp dữ liệu...");

                    int _count = 0;
                    if (_isEdit)
                    {
                        foreach (BuyerAccountModel item in _lst)
                        {
                            SplashScreenManager.Default.SetWaitFormDescription(string.Format("Số bản ghi: {0}/{1}", _count += 1, _lst.Count));
                            SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarPosition, _count);
                            _update(_objSettings, item, true);
                            lstPK += item.PK_BUYER + ";";
                        }
                        vWaiForm._closeWaiForm();
                        return lstPK;
                    }
                    // The table name follows the connection type: any value other than MySqlServer
                    // targets the SQL Server table.
                    string strCommand = "INSERT INTO " + (_objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_buyer_account" : "mssql_t_ihd_buyer_account") + " (PK_BUYER,FK_ACCOUNT,C_CODE,C_TAX_CODE,C_NAME,C_ADRESS,C_MOBILE,C_EMAIL,C_ORDER,C_NOTE,C_STATUS,C_CUSTOMER_OBJECT,C_FREE_REDUCED) VALUES ";
                    string query_command = strCommand;

                    // Rows per statement: 1000 on SQL Server and 10000 on MySQL.
                    int intCount = 1000;

                    if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                        intCount = 10000;
                    // On SQL Server with 2500 rows, _iNoL is 2, so rows 1-1000 and 1001-2000 go in
                    // two statements and the remaining 500 go in a third. With exactly 1000 rows,
                    // _iNoL is 1 and the remainder is empty, so no extra statement runs.
                    if (_lst.Count >= intCount)
                    {
                        int _iNoL = _lst.Count / intCount;
                        for (int k = 0; k < _iNoL; k++)
                        {
                            // Resets to the bare INSERT prefix for each batch so that tuples from
                            // the previous batch are not sent again.
                            query_command = strCommand;
                            List<BuyerAccountModel> lstCus = _lst.Skip(k * intCount).Take(intCount).ToList();
                            foreach (BuyerAccountModel item in lstCus)
                            {
                                // _count runs across all batches, so the progress text and bar
                                // position climb from 1 to the total rather than restarting for
                                // each batch.
                                SplashScreenManager.Default.SetWaitFormDescription(string.Format("Số bản ghi: {0}/{1}", _count += 1, _lst.Count));
                                SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarPosition, _count);
                                query_command += _queryUpdate(_objSettings, item, _isEdit);
                                lstPK += item.PK_BUYER + ";";
                            }
                            // Drops the trailing comma left by the last tuple.
                            query_command = query_command.Substring(0, query_command.Length - 1);
                            Db._execSqlString(_objSettings, query_command);
                        }
                        // Skip past every full batch; a count that divides evenly leaves this list
                        // empty, and the check below skips the statement.
                        List<BuyerAccountModel> lstRemaining = _lst.Skip(_iNoL * intCount).ToList();
                        if (lstRemaining.Count > 0)
                        {
                            query_command = strCommand;
                            foreach (BuyerAccountModel item in lstRemaining)
                            {
                                SplashScreenManager.Default.SetWaitFormDescription(string.Format("Số bản ghi: {0}/{1}", _count += 1, _lst.Count));
                                SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarPosition, _count);
                                query_command += _queryUpdate(_objSettings, item, _isEdit);
                                lstPK += item.PK_BUYER + ";";
                            }
                            query_command = query_command.Substring(0, query_command.Length - 1);
                            Db._execSqlString(_objSettings, query_command);
                        }
                    }
                    else
                    {
                        // A list shorter than the batch size goes in a single statement.
                        foreach (BuyerAccountModel item in _lst)
                        {
                            SplashScreenManager.Default.SetWaitFormDescription(string.Format("Số bản ghi: {0}/{1}", _count += 1, _lst.Count));
                            SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarPosition, _count);
                            query_command += _queryUpdate(_objSettings, item, _isEdit);
                            lstPK += item.PK_BUYER + ";";
                        }
                        query_command = query_command.Substring(0, query_command.Length - 1);
                        Db._execSqlString(_objSettings, query_command);
                    }
                    vWaiForm._closeWaiForm();
                    return lstPK;
                }
                // A null or empty list closes the wait form and returns an empty key string
                // without touching the database.
                vWaiForm._closeWaiForm();
                return lstPK;
            }
            catch (Exception x)
            {
                ex = x;
                vWaiForm._closeWaiForm();
                return lstPK;
            }
        }

        /// <summary>
        /// Deletes the row with the model's PK_BUYER. A missing row is not an error and SaveChanges
        /// still runs, so true is returned for either known connection type and false only for an
        /// unknown one. Exceptions are rethrown.
        /// </summary>
        public static bool _delete(objSettings _objSettings, BuyerAccountModel _obj)
        {
            try
            {
                bool blReturn = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities db1 = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account item1 = db1.mysql_t_ihd_buyer_account.Where(p => p.PK_BUYER == _obj.PK_BUYER).FirstOrDefault();
                        if (item1 != null)
                            db1.mysql_t_ihd_buyer_account.Remove(item1);
                        db1.SaveChanges();
                        blReturn = true;
                        break;
                    case "SqlServer":
                        IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities db2 = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account item2 = db2.mssql_t_ihd_buyer_account.Where(p => p.PK_BUYER == _obj.PK_BUYER).FirstOrDefault();
                        if (item2 != null)
                            db2.mssql_t_ihd_buyer_account.Remove(item2);
                        db2.SaveChanges();
                        blReturn = true;
                        break;
                    default:
                        break;
                }
                return blReturn;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes by a ';'-separated key string, as returned by _updates, using raw DELETE ... IN
        /// statements of up to 20000 keys each. There is no try block, so anything thrown by
        /// Db._execSqlString reaches the caller; otherwise the method returns true.
        /// </summary>
        public static bool _deletes(objSettings _objSettings, string _strID)
        {
            bool _value = false;
            string sqlQuery = "";
            string _condition = "";
            string _tablename = (_objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_buyer_account" : "mssql_t_ihd_buyer_account");

            int _intlength = 20000;
            List<string> _arrID = _strID.Split(';').ToList();
            // Drops empty pieces such as the one after a trailing ';', so "a;b;" becomes [a, b].
            _arrID = _arrID.Where(p => vString._getValueToString(p) != "").ToList();
            // The test is strictly greater, so exactly 20000 keys still go in one statement, while
            // 45000 keys give two loops of 20000 and a final statement of 5000.
            if (_arrID != null && _arrID.Count > _intlength)
            {
                int no_Of_loop = _arrID.Count / _intlength;
                for (int k = 0; k < no_Of_loop; k++)
                {
                    List<string> arr = _arrID.Skip(k * _intlength).Take(_intlength).ToList();
                    // Each key passes through _getValueToStringSpecial and is quoted, giving for
                    // example 'a','b','c' inside the IN list.
                    _condition = "'" + string.Join("','", arr.Select(p => vString._getValueToStringSpecial(_objSettings, p)).ToArray()) + "'";
                    sqlQuery = "Delete from " + _tablename + " where PK_BUYER in(" + _condition + ")";
                    Db._execSqlString(_objSettings, sqlQuery);
                }
                List<string> arOne = _arrID.Skip(no_Of_loop * _intlength).ToList();
                if (arOne.Count > 0)
                {
                    _condition = "'" + string.Join("','", arOne.Select(p => vString._getValueToStringSpecial(_objSettings, p)).ToArray()) + "'";
                    sqlQuery = "Delete from " + _tablename + " where PK_BUYER in(" + _condition + ")";
                    Db._execSqlString(_objSettings, sqlQuery);
                }

            }
            else
            {
                _condition = "'" + string.Join("','", _arrID.Select(p => vString._getValueToStringSpecial(_objSettings, p)).ToArray()) + "'";
                sqlQuery = "Delete from " + _tablename + " where PK_BUYER in(" + _condition + ")";
                Db._execSqlString(_objSettings, sqlQuery); ;
            }
            _value = true;

            return _value;
        }

        /// <summary>
        /// Reports whether another row already has the same C_USERNAME. The row with this model's
        /// own key is ignored, so saving an unchanged record does not count as a clash.
        /// </summary>
        public static bool _checkExistUser(objSettings _objSettings, BuyerAccountModel _obj)
        {
            List<BuyerAccountModel> lst = new List<BuyerAccountModel>();
            bool IsExist = false;

            // A model without a key gets a fresh Guid here, so the key filter excludes no existing
            // row and every row with the username counts.
            string _PK = vString._getValueToString(_obj.PK_BUYER).Length > 0 ? _obj.PK_BUYER : Guid.NewGuid().ToString();

            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities db1 = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                    IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account item1 = db1.mysql_t_ihd_buyer_account.Where(p => p.PK_BUYER != _PK && p.C_USERNAME == _obj.C_USERNAME).FirstOrDefault();
                    if (item1 != null)
                        IsExist = true;
                    break;
                case "SqlServer":
                    IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities db2 = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                    IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account item2 = db2.mssql_t_ihd_buyer_account.Where(p => p.PK_BUYER != _PK && p.C_USERNAME == _obj.C_USERNAME).FirstOrDefault();
                    if (item2 != null)
                        IsExist = true;
                    break;
                default:
                    break;
            }
            return IsExist;
        }

        /// <summary>
        /// Searches for the username in the invoice table rather than the buyer table, and returns
        /// true when the query gives non-empty text. The username passes through
        /// _getValueToStringSpecial before being quoted into the SQL.
        /// </summary>
        public static bool _checkExistUser(objSettings _objSettings, string _username)
        {
            string sqlQuery = "select C_USERNAME from " + (_objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice");
            sqlQuery += " where C_USERNAME ='" + vString._getValueToStringSpecial(_objSettings, _username) + "'";
            string strResult = Db._querySqlString(_objSettings, sqlQuery);
            if (vString._getValueToString(strResult) != "")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Reports whether another row has the same C_CODE, excluding the model's own PK_BUYER, and
        /// copies the first clash into _objExist. When there is no clash, _objExist keeps whatever
        /// the caller passed in.
        /// </summary>
        public static bool _checkExistCode(objSettings _objSettings, BuyerAccountModel _obj, ref BuyerAccountModel _objExist)
        {
            bool IsExist = false;

            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities db1 = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                    IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account item1 = db1.mysql_t_ihd_buyer_account.Where(p => p.PK_BUYER != _obj.PK_BUYER && p.C_CODE == _obj.C_CODE).FirstOrDefault();
                    if (item1 != null)
                    {
                        _objExist = CloneObject._copyPropertiesTo<IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account, BuyerAccountModel>(item1, new BuyerAccountModel());
                        IsExist = true;
                    }
                    break;
                case "SqlServer":
                    IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities db2 = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                    IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account item2 = db2.mssql_t_ihd_buyer_account.Where(p => p.PK_BUYER != _obj.PK_BUYER && p.C_CODE == _obj.C_CODE).FirstOrDefault();
                    if (item2 != null)
                    {
                        _objExist = CloneObject._copyPropertiesTo<IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account, BuyerAccountModel>(item2, new BuyerAccountModel());
                        IsExist = true;
                    }
                    break;
                default:
                    break;
            }
            return IsExist;
        }

        /// <summary>
        /// True when any invoice's C_CUSTOMER_CODE equals this model's C_CODE; false when none does
        /// or the connection type is unknown.
        /// </summary>
        public static bool _checkExitsOfCustomerInInvoice(objSettings _objSettings, BuyerAccountModel _obj)
        {
            bool IsExist = false;

            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities db1 = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                    IXVILIA.LIB.Database.MySql.mysql_t_ihd_invoice item1 = db1.mysql_t_ihd_invoice.Where(p => p.C_CUSTOMER_CODE == _obj.C_CODE).FirstOrDefault();
                    if (item1 != null)
                        IsExist = true;
                    break;
                case "SqlServer":
                    IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities db2 = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                    IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_invoice item2 = db2.mssql_t_ihd_invoice.Where(p => p.C_CUSTOMER_CODE == _obj.C_CODE).FirstOrDefault();
                    if (item2 != null)
                        IsExist = true;
                    break;
                default:
                    break;
            }
            return IsExist;
        }

        /// <summary>
        /// Gives the next order number for a new row, which is the highest stored C_ORDER plus one:
        /// a top order of 7 gives 8, an empty table gives 1, and an unknown connection type gives
        /// 0.
        /// </summary>
        public static int _getOrder(objSettings _objSettings)
        {
            try
            {
                int _intOrder = 0;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities db1 = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account item1 = db1.mysql_t_ihd_buyer_account.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                        if (item1 != null)
                        {
                            _intOrder = Library.NumberUtils._attemptConvertInt(item1.C_ORDER) + 1;
                        }
                        else
                        {
                            _intOrder = 1;
                        }
                        break;
                    case "SqlServer":
                        IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities db2 = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account item2 = db2.mssql_t_ihd_buyer_account.OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                        if (item2 != null)
                        {
                            _intOrder = Library.NumberUtils._attemptConvertInt(item2.C_ORDER) + 1;
                        }
                        else
                        {
                            _intOrder = 1;
                        }
                        break;
                    default:
                        break;
                }
                return _intOrder;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the first row whose C_TAX_CODE equals _taxcode exactly, copied into a new model,
        /// or null when nothing matches or the connection type is unknown. No ordering is applied,
        /// so with several matches the one returned is not fixed.
        /// </summary>
        public static BuyerAccountModel _getDataByTaxcode(objSettings _objSettings, string _taxcode)
        {
            BuyerAccountModel item = new BuyerAccountModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities db1 = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                    IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account item1 = db1.mysql_t_ihd_buyer_account.Where(p => p.C_TAX_CODE == _taxcode ).FirstOrDefault();
                    if (item1 != null)
                    {
                        item = CloneObject._copyPropertiesTo<IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account, BuyerAccountModel>(item1, item);
                        return item;
                    }
                    break;
                case "SqlServer":
                    IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities db2 = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                    IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account item2 = db2.mssql_t_ihd_buyer_account.Where(p => p.C_TAX_CODE == _taxcode ).FirstOrDefault();
                    if (item2 != null)
                    {
                        item = CloneObject._copyPropertiesTo<IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account, BuyerAccountModel>(item2, item);
                        return item;
                    }
                    break;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Renumbers the other rows that were at or after obj's current C_ORDER to _order+1,
        /// _order+2 and so on. Only the shifted rows loaded from this context are saved; obj itself
        /// just gets its new C_ORDER in memory. A zero _order changes nothing.
        /// </summary>
        public static void _orderData(objSettings _objSettings, BuyerAccountModel obj, int _order)
        {
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities db1 = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // The query runs here, before obj.C_ORDER is replaced, so the filter uses
                        // obj's old order, or _order when that is lower. For example, with obj at 3 and _order 5, other rows at
                        // 4 and 6 are renumbered to 6 and 7.
                        List<IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account> lstItemUpdate1 = db1.mysql_t_ihd_buyer_account.Where(p => p.C_ORDER >= (_order != 0 && _order < obj.C_ORDER ? _order : obj.C_ORDER) && p.PK_BUYER != obj.PK_BUYER).OrderBy(p => p.C_ORDER).ToList();
                        if (_order != 0)
                        {
                            obj.C_ORDER = _order;
                            if (lstItemUpdate1 != null && lstItemUpdate1.Count > 0)
                            {
                                int _intOrder = Library.NumberUtils._attemptConvertInt(obj.C_ORDER);
                                // The ForEach changes the tracked entities themselves, so
                                // SaveChanges below writes the new numbers.
                                lstItemUpdate1.Select(itemUpdate => itemUpdate).ToList().ForEach(p => p.C_ORDER = _intOrder += 1);
                                db1.SaveChanges();
                            }
                        }
                        break;
                    case "SqlServer":
                        IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities db2 = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // Same renumbering against the SQL Server table, with the query likewise
                        // run before obj's order changes.
                        List<IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account> lstItemUpdate2 = db2.mssql_t_ihd_buyer_account.Where(p => p.C_ORDER >= (_order != 0 && _order < obj.C_ORDER ? _order : obj.C_ORDER) && p.PK_BUYER != obj.PK_BUYER).OrderBy(p => p.C_ORDER).ToList();
                        if (_order != 0)
                        {
                            obj.C_ORDER = _order;
                            if (lstItemUpdate2 != null && lstItemUpdate2.Count > 0)
                            {
                                int _intOrder = Library.NumberUtils._attemptConvertInt(obj.C_ORDER);
                                lstItemUpdate2.Select(itemUpdate => itemUpdate).ToList().ForEach(p => p.C_ORDER = _intOrder += 1);
                                db2.SaveChanges();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Wraps each MySQL row in the model through its copying constructor, keeping the input
        /// order; source must not be null, since foreach over null throws.
        /// </summary>
        public static List<BuyerAccountModel> ConvertIEnumerate(List<IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account> source)
        {
            List<BuyerAccountModel> dest = new List<BuyerAccountModel>();
            foreach (IXVILIA.LIB.Database.MySql.mysql_t_ihd_buyer_account item in source)
            {
                dest.Add(new BuyerAccountModel(item));
            }
            return dest;
        }

        /// <summary>
        /// SQL Server counterpart of the overload above, with the same order and the same non-null
        /// requirement.
        /// </summary>
        public static List<BuyerAccountModel> ConvertIEnumerate(List<IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account> source)
        {
            List<BuyerAccountModel> dest = new List<BuyerAccountModel>();
            foreach (IXVILIA.LIB.Database.SqlServer.mssql_t_ihd_buyer_account item in source)
            {
                dest.Add(new BuyerAccountModel(item));
            }
            return dest;
        }
    }
}
