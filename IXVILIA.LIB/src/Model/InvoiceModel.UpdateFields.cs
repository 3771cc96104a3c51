/*
 * Writes follow-up changes to one stored invoice row and builds value tuples for inserting new
 * invoices. Each update method picks the MySQL or SQL Server invoice table from the connection
 * type and builds one UPDATE keyed on PK_INVOICE from the model's fields. Text values pass through
 * _escapeSqlValue, and the statement runs through Db._execSqlString or, for one _updateInfoServer
 * overload, through a supplied transaction. _queryUpdateInvoice returns a parenthesized tuple
 * instead, formatting totals by the thread culture and dates in a fixed pattern.
 */
using System;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : IXVILIA.LIB.Database.MySql.mysql_t_ihd_invoice, ICloneable
    {
        #region METHOD

        /// <summary>
        /// Turns any value into text that can sit inside a single-quoted SQL literal. A null value
        /// becomes an empty string, and every quote is doubled. On MySqlServer every backslash is
        /// also doubled, because MySQL treats backslash as an escape character by default. Example:
        /// O'Ne\il becomes O''Ne\\il on MySQL and O''Ne\il otherwise.
        /// </summary>
        private static String _escapeSqlValue(IXVILIA.LIB.Library.objSettings _objSettings, Object _value)
        {
            String _text = Convert.ToString(_value);
            if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                _text = _text.Replace("\\", "\\\\");
            return _text.Replace("'", "''");
        }

        /// <summary>
        /// Records whether the invoice e-mail was received and from which IP, matching the row on
        /// PK_INVOICE, and returns whatever Db._execSqlString reports.
        /// </summary>
        public static Boolean _updateTrangThaiGuiMail(IXVILIA.LIB.Library.objSettings _objSettings, InvoiceModel _obj)
        {
            try
            {
                Boolean _result = false;
                // Any connection type other than the exact string MySqlServer selects the SQL
                // Server table, so the comparison is case sensitive.
                String _sql = "update " + (_objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice");

                _sql += " set C_STATUS_RECEIVE_INV ='" + _escapeSqlValue(_objSettings, _obj.C_STATUS_RECEIVE_INV) + "'";
                _sql += ", C_IP_RECEIVED ='" + _escapeSqlValue(_objSettings, _obj.C_IP_RECEIVED) + "'";
                // C_RECEIVED_DATE is written only when it holds a real value; null or
                // DateTime.MinValue leaves the stored date unchanged. The fixed yyyy-MM-dd
                // HH:mm:ss.fff pattern keeps the literal independent of the thread culture.
                if (_obj.C_RECEIVED_DATE.HasValue && _obj.C_RECEIVED_DATE.Value != DateTime.MinValue)
                    _sql += ", C_RECEIVED_DATE ='" + _obj.C_RECEIVED_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";

                _sql += " where PK_INVOICE ='" + _escapeSqlValue(_objSettings, _obj.PK_INVOICE) + "'";
                _result = IXVILIA.LIB.Library.Db._execSqlString(_objSettings, _sql);

                return _result;
            }
            catch (Exception)
            {
                // The bare throw rethrows with the original stack trace, so failures reach the
                // caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// Stores the buyer's signing state. Unlike the received date above, all three columns are
        /// always overwritten, and a null name or date is written as an empty string.
        /// </summary>
        public static Boolean _updateTrangThaiNguoiMuaKy(IXVILIA.LIB.Library.objSettings _objSettings, InvoiceModel _obj)
        {
            try
            {
                Boolean _result = false;
                String _sql = "update " + (_objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice");

                _sql += " set C_IS_BUYER_SIGN ='" + _escapeSqlValue(_objSettings, _obj.C_IS_BUYER_SIGN) + "'";
                // The N prefix marks a Unicode literal, so non-ASCII names keep their characters
                // on SQL Server.
                _sql += ", C_BUYER_SIGNED_DATE = N'" + _escapeSqlValue(_objSettings, _obj.C_BUYER_SIGNED_DATE) + "'";
                _sql += ", C_BUYER_SIGNED_NAME = N'" + _escapeSqlValue(_objSettings, _obj.C_BUYER_SIGNED_NAME) + "'";

                _sql += " where PK_INVOICE ='" + _escapeSqlValue(_objSettings, _obj.PK_INVOICE) + "'";
                _result = IXVILIA.LIB.Library.Db._execSqlString(_objSettings, _sql);
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Updates the print counter and the user and date of conversion for one invoice,
        /// rethrowing any failure.
        /// </summary>
        public static Boolean _updatePrinter(IXVILIA.LIB.Library.objSettings _objSettings, InvoiceModel _obj)
        {
            try
            {
                Boolean _result = false;
                String _sql = "update " + (_objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice");

                // The print count is written unquoted, as a numeric literal.
                _sql += " set C_NUMBER_PRINT =" + _obj.C_NUMBER_PRINT + "";
                _sql += ", C_USER_CONVERSION =N'" + _escapeSqlValue(_objSettings, _obj.C_USER_CONVERSION) + "'";
                // Same rule as C_RECEIVED_DATE: a missing or MinValue conversion date keeps the
                // stored one.
                if (_obj.C_DATE_CONVERSION.HasValue && _obj.C_DATE_CONVERSION.Value != DateTime.MinValue)
                    _sql += ", C_DATE_CONVERSION ='" + _obj.C_DATE_CONVERSION.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                _sql += " where PK_INVOICE ='" + _escapeSqlValue(_objSettings, _obj.PK_INVOICE) + "'";
                _result = IXVILIA.LIB.Library.Db._execSqlString(_objSettings, _sql);
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// hàm lưu các giá trị FK_INVOICE_ID,C_LINK_FILE,C_DATA_ERROR_GW sau khi lưu vào DB Gateway
        /// </summary>
        public static Boolean _updateInfoServer(IXVILIA.LIB.Library.objSettings _objSettings, InvoiceModel _obj)
        {
            try
            {
                Boolean _result = false;
                String _sql = "update " + (_objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice");

                _sql += " set FK_INVOICE_ID ='" + _escapeSqlValue(_objSettings, _obj.FK_INVOICE_ID) + "'";
                _sql += ", C_LINK_FILE ='" + _escapeSqlValue(_objSettings, _obj.C_LINK_FILE) + "'";
                _sql += ", C_DATA_ERROR_GW ='" + _escapeSqlValue(_objSettings, _obj.C_DATA_ERROR_GW) + "'";
                _sql += " where PK_INVOICE ='" + _escapeSqlValue(_objSettings, _obj.PK_INVOICE) + "'";
                _result = IXVILIA.LIB.Library.Db._execSqlString(_objSettings, _sql);
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same update as the overload above. It runs either on its own or on the given
        /// transaction.
        /// </summary>
        public static Boolean _updateInfoServer(IXVILIA.LIB.Library.objSettings _objSettings, IXVILIA.LIB.Library.vTransaction _vTransaction, InvoiceModel _obj)
        {
            try
            {
                Boolean _result = false;
                String _sql = "update " + (_objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice");

                _sql += " set FK_INVOICE_ID ='" + _escapeSqlValue(_objSettings, _obj.FK_INVOICE_ID) + "'";
                _sql += ", C_LINK_FILE ='" + _escapeSqlValue(_objSettings, _obj.C_LINK_FILE) + "'";
                _sql += ", C_DATA_ERROR_GW ='" + _escapeSqlValue(_objSettings, _obj.C_DATA_ERROR_GW) + "'";
                _sql += " where PK_INVOICE ='" + _escapeSqlValue(_objSettings, _obj.PK_INVOICE) + "'";
                // With a null transaction the statement goes through Db._execSqlString, as in the
                // other overload. Otherwise it goes through _vTransaction._executeNonQuery.
                if (_vTransaction == null)
                    _result = IXVILIA.LIB.Library.Db._execSqlString(_objSettings, _sql);
                else
                {
                    _vTransaction._executeNonQuery(_sql);
                    _result = true;
                }
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns one value tuple for a bulk insert, such as ('id','user',...,N'words'), that ends
        /// in a comma so several tuples can be appended one after another. When _isEdit is true
        /// nothing is built and an empty string comes back. The order of the values must match the
        /// column list of the insert statement that receives them.
        /// </summary>
        public static String _queryUpdateInvoice(IXVILIA.LIB.Library.objSettings _objSettings, InvoiceModel _obj, Boolean _isEdit)
        {
            String _query = "";
            // Clearing the cached culture data makes the culture name read below reflect the
            // current regional settings rather than values cached earlier.
            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo objCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            if (!_isEdit)
            {
                _query += "('" + _escapeSqlValue(_objSettings, _obj.PK_INVOICE) + "'";
                // Most fields go through vString._getValueToStringSpecial; only the key and the
                // invoice number use the local _escapeSqlValue helper.
                _query += ",'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.FK_USER) + "'";
                _query += ",'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.FK_ACCOUNT) + "'";
                _query += ",'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.FK_FORM_RELEASE) + "'";

                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.FK_CUSTOMER) + "'";
                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_TAX_CODE) + "'";
                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_CUSTOMER_CODE) + "'";
                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_CUSTOMER_NAME) + "'";
                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_CUSTOMER_TYPE) + "'";

                _query += ",'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_STATUS) + "'";
                _query += ",'" + _escapeSqlValue(_objSettings, _obj.C_INVOICE_NUMBER) + "'";
                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_MONEY_TYPE) + "'";
                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_EXCHANG_RATE) + "'";
                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_MONTH) + "'";
                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_NOTE_ON_INVOICE) + "'";
                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_LOT_INVOICE) + "'";
                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_PAY_TYPE) + "'";
                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_YEAR) + "'";
                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_PROCESS_INVOICE_STATUS) + "'";
                // Totals are written unquoted. The vi-VN culture and all other cultures use
                // different formatting helpers, and any comma left in their output is removed so
                // the text reads as a single number literal. A null total becomes SQL null.
                if (_obj.C_TOTAL.HasValue)
                {
                    String C_TOTAL = "";
                    if (objCulture.Name == "vi-VN")
                        C_TOTAL = IXVILIA.LIB.Library.ConvertObject._convertDecimalToStringN("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_obj.C_TOTAL), 5).Replace(",", "");
                    else
                        C_TOTAL = IXVILIA.LIB.Library.ConvertObject._convertDecimalDisplayInvoice("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_obj.C_TOTAL), 5).Replace(",", "");
                    _query += "," + C_TOTAL + "";
                }
                else
                    _query += ",null";

                // Handled the same way as C_TOTAL, with the culture checked again for this value.
                if (_obj.C_TOTAL_PAYMENT.HasValue)
                {
                    String C_TOTAL_PAYMENT = "";
                    if (objCulture.Name == "vi-VN")
                        C_TOTAL_PAYMENT = IXVILIA.LIB.Library.ConvertObject._convertDecimalToStringN("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 5).Replace(",", "");
                    else
                        C_TOTAL_PAYMENT = IXVILIA.LIB.Library.ConvertObject._convertDecimalDisplayInvoice("", IXVILIA.LIB.Library.NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 5).Replace(",", "");
                    _query += "," + C_TOTAL_PAYMENT + "";
                }
                else
                    _query += ",null";

                // Dates use the fixed pattern, so unlike the totals they do not depend on the
                // culture checked above. Missing dates become SQL null.
                if (_obj.C_CREATE_DATE.HasValue)
                    _query += ",'" + _obj.C_CREATE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else
                    _query += ",null";

                if (_obj.C_INVOICE_DATE.HasValue)
                    _query += ",'" + _obj.C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else
                    _query += ",null";

                // The last value closes the tuple with a parenthesis and the trailing comma.
                _query += ",N'" + IXVILIA.LIB.Library.vString._getValueToStringSpecial(_objSettings, _obj.C_TOTAL_PAYMENT_WORD) + "'),";
            }
            return _query;
        }
        #endregion METHOD
    }
}
