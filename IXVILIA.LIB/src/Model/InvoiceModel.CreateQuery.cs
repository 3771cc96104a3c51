/*
 * Builds one INSERT statement for an invoice header row from an InvoiceModel and, on request, runs
 * it against the configured database. The static method first picks the target table from the
 * connection type. When the contact email is set it may also change C_STATUS_RECEIVE_INV on the
 * passed model. It then appends the column list and a value list in the same order: strings go
 * through vString._getValueToStringSpecial inside N'...' quotes, dates use a fixed pattern,
 * decimals use a culture-dependent ConvertObject helper, flags use a connection-dependent literal
 * form, and nulls become SQL null. With isCommit set, the text goes to Db._execSqlString; the
 * statement text is returned either way, and failures are rethrown or turned into an empty string
 * depending on isCommit.
 */
using System;
using System.Data.SqlClient;

using MySql.Data.MySqlClient;
using IXVILIA.LIB.Database;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using IXVILIA.LIB;
using Newtonsoft.Json;
using System.Globalization;
using System.Threading;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : IXVILIA.LIB.Database.MySql.mysql_t_ihd_invoice, System.ICloneable
    {
        
        #region Public methods

        /// <summary>
        /// Returns the full INSERT text for _obj and also executes it through Db._execSqlString
        /// when isCommit is true. With isCommit false nothing reaches the database, so callers can
        /// collect or inspect the statement and run it themselves. _objSettings supplies the
        /// connection type, the email configuration, the system parameters and the context for
        /// every vString._getValueToStringSpecial call. _objSettings and its _oConnectionType are
        /// dereferenced unconditionally. A null _objSettings or a null _obj therefore throws inside
        /// the try block and ends up in the catch below.
        /// </summary>
        public static string _queryCreateInvoice(IXVILIA.LIB.Library.objSettings _objSettings, InvoiceModel _obj, bool isCommit)
        {
            // Everything, including the optional execution, sits inside this try. The catch at the
            // end makes the outcome of any failure depend on isCommit.
            try
            {
                // Holds the physical table name. It is chosen once here and used only in the
                // INSERT INTO prefix.
                string _strTableName = "";
                // Refreshes the cached culture-sensitive data of the current thread's culture
                // before it is read. The culture checks below then see current settings rather
                // than stale cached values.
                Thread.CurrentThread.CurrentCulture.ClearCachedData();
                // The culture is read once and reused by every decimal column below. All amounts
                // in one statement are therefore formatted by the same helper, even if the thread
                // culture changes while the text is being built.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;

                // Exact, case-sensitive comparison with "SqlServer". Any other value, including
                // null or a different casing, selects the MySQL table name. The same comparison
                // later decides how boolean flags are written.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    _strTableName = "mssql_t_ihd_invoice";
                else
                    _strTableName = "mysql_t_ihd_invoice";

                // The send-after-export rule is considered only when the contact email produces a
                // non-empty string through vString._getValueToString. With an empty email the
                // model's C_STATUS_RECEIVE_INV is left exactly as the caller set it.
                if(vString._getValueToString(_obj.C_CONTACT_EMAIL) != "")
                {
                    // The status is forced only when no email configuration exists or its
                    // IsConigEmail flag is false. The null check comes first, so the short-circuit
                    // keeps the flag from being read on a null configuration.
                    if (_objSettings._oConfigEmail == null || !_objSettings._oConfigEmail.IsConigEmail)
                    {
                        // This assignment writes to the caller's model, so the change stays on
                        // _obj even when isCommit is false or the build later fails. It must run
                        // before the value list is built, because C_STATUS_RECEIVE_INV is read
                        // further down when its value is appended.
                        if (_objSettings._oSystemPara.IsAlwaysSendEmailAfterExport)
                            // Tự động gửi mail sau khi phát hành
                            _obj.C_STATUS_RECEIVE_INV = "1";
                    }
                }
                

                // The column names below and the values appended after them are paired purely by
                // position. Adding, removing or reordering a column means making the same change
                // among the value appends, or the database will store values in the wrong columns
                // or reject the statement.
                string _strQuery = "INSERT INTO " + _strTableName + " (";
                _strQuery += "PK_INVOICE ,FK_INVOICE_ID ,FK_ORIGINAL_INVOICE_ID ,";
                _strQuery += "FK_FORM_RELEASE ,FK_USER ,FK_APPROVER ,";
                _strQuery += "FK_CUSTOMER ,C_TAX_CODE ,C_CUSTOMER_CODE ,";
                _strQuery += "C_CUSTOMER_NAME ,C_CONTACT_NAME ,C_CUSTOMER_TYPE ,";
                _strQuery += "C_CONTACT_MOBILE ,C_CONTACT_EMAIL ,C_CONTACT_ADRESS ,";
                _strQuery += "C_ACCOUNT_NUMBER ,C_BANK_NUMBER ,C_CLOCK_CODE ,C_PEOPLE_NUM ,C_POINT_NUM , C_INVOICE_DATE ,";
                _strQuery += "C_CREATE_DATE ,C_INVOICE_NUMBER ,C_CERTIFIED_ID ,";
                _strQuery += "C_VERIFY_INVOICE_CODE ,C_MONEY_TYPE ,C_EXCHANG_RATE ,";
                _strQuery += "C_PAY_TYPE ,C_NOTE_ON_INVOICE ,C_PAYMENT_TERM ,C_LOCAL_NOTE ,";
                _strQuery += "C_REASON ,C_TOTAL_FOREIGN_CURRENCY ,C_TOTAL_NUMBER ,C_TOTAL ,C_TOTAL_DISCOUNT ,C_TIEN_GIAM_THUE_ND92, C_TIEN_GIAM_THUE_NQ43, C_RATE_PERCENT, C_TOTAL_VAT8, ";
                _strQuery += "C_TOTAL_VAT5 ,C_TOTAL_VAT10 , C_TOTAL_VAT_OTHER, C_TOTAL_VAT ,C_TOTAL_OTHER ,C_TOTAL_PAYMENT ,C_TOTAL_PAYMENT_WORD ,";
                _strQuery += "C_STATUS ,C_PROCESS_INVOICE_STATUS ,C_AUTO_VALUE ,C_AUTO_PRINT ,C_NUMBER_PRINT ,";
                _strQuery += "C_ADJUSTED_FORM ,C_ADJUSTED_TYPE ,C_ADDITIONAL_REFERENCE_DESC ,C_ADDITIONAL_REFERENCE_DATE ,";
                _strQuery += "C_DATE_CONVERSION ,C_USER_CONVERSION ,C_STATUS_RECEIVE_INV ,";
                _strQuery += "C_IP_RECEIVED ,C_RECEIVED_DATE ,C_DATA_ERROR_GW ,C_DELIVERY_ORDER_NUMBER ,";
                _strQuery += "C_DELIVERY_ORDER_DATE ,C_DELIVERY_ORDER_BY ,C_DELIVERY_ORDER_CONTENT ,C_DELIVERY_BY ,";
                _strQuery += "C_TRANSPORTATION_CONTRACT ,C_TRANSPORTATION_METHOD ,C_FROM_WAREHOUSE ,C_TO_WAREHOUSE ,";
                _strQuery += "C_FROM_WAREHOUSE_NAME ,C_TO_WAREHOUSE_NAME ,C_DELIVERY_DATE ,C_CONTENT ,C_DELIVERY_USER ,";
                _strQuery += "C_INVOICE_SOURCE ,C_LINK_FILE ,C_FREE_REDUCED ,C_YEAR ,C_INVOICE_SOURCE_CRM ,";
                _strQuery += "C_LOT_INVOICE ,C_MONTH ,C_FROM_DATE ,C_TO_DATE ,C_INVOICE_NUMBER_TEMPT ,C_USER_DEPARTMENT ,C_INVOICE_ID_CRM ,";
                _strQuery += "C_DEPARTMENT_MEDICAL_EXAMINATION ,FK_USER_DELETE ,C_RECEIPTS_NO ,C_BOOK_NO ,";
                _strQuery += "FK_ACCOUNT ,C_MONEY_TICKET ,C_MONEY_TICKET_RETURN ,C_VAT_TICKET ,C_TOTAL_VAT_TICKET ,";
                _strQuery += "C_TOTAL_TICKET ,C_TOTAL_WITH_VAT ,C_STRUCTURE_DECIMAL ,C_TRANSPORT_NUMBER ,";
                // The last column-name segment closes the column list and opens VALUES with a
                // single quote. That quote is the opening quote of the PK_INVOICE literal appended
                // next.
                _strQuery += "C_TRAIN_NAME ,C_EXPORT_FORM , C_DRIVERS_NAME, C_CAR_REGISTERED_NO, C_ID_EXCEL, C_XML_DATA, C_IS_ONLY_DISCOUNT, C_NOT_VIEW_DETAIL_ORI, C_IS_CHANGE_CLOCK_CODE, C_INVOICE_DATE_ORI, C_INVOICE_NUMBER_ORI, C_INVOICE_FORM_ORI, C_SYMBOL_ORI, C_AUTO_VALUE_REVERSE,C_UNIT_INFO,C_TOTAL_ENVIRONMENT_PROTECTION ,C_PLACES_EXPORT_INV_CODE,C_PLACES_EXPORT_INV_NAME,C_ADDRESS_EXPORT_INV,C_DOB,C_GIAM_THUE_ND92,C_GIAM_THUE_NQ43,C_ORDER_CODE) VALUES ('";
                // The key value gets only a closing quote here, since its opening quote came from
                // the previous segment. Unlike the other string values, it has no N prefix.
                _strQuery += vString._getValueToStringSpecial(_objSettings, _obj.PK_INVOICE) + "'";
                // Each following string column is written as N'value', with the text produced by
                // vString._getValueToStringSpecial from the settings and the property value. The N
                // prefix marks a national-character literal in both SQL Server and MySQL syntax,
                // so one form serves both connection types.
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_INVOICE_ID) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_ORIGINAL_INVOICE_ID) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_FORM_RELEASE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_USER) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_APPROVER) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_CUSTOMER) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TAX_CODE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CUSTOMER_CODE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CUSTOMER_NAME) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CONTACT_NAME) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CUSTOMER_TYPE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CONTACT_MOBILE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CONTACT_EMAIL) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CONTACT_ADRESS) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ACCOUNT_NUMBER) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_BANK_NUMBER) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CLOCK_CODE) + "'";
                // C_PEOPLE_NUM and C_POINT_NUM are quoted strings like the text columns, so any
                // conversion to a numeric column type is left to the database.
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PEOPLE_NUM) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_POINT_NUM) + "'";
                // Nullable dates are written as N'yyyy-MM-dd HH:mm:ss.fff': four-digit year,
                // two-digit month and day, 24-hour time and milliseconds. A date with no value
                // becomes the bare keyword null rather than an empty string.
                if (_obj.C_INVOICE_DATE != null) _strQuery += ",N'" + ((DateTime)_obj.C_INVOICE_DATE).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _strQuery += ",null";
                // C_CREATE_DATE is taken from the model as given. No current time is filled in
                // here, so a missing creation date is inserted as null.
                if (_obj.C_CREATE_DATE != null) _strQuery += ",N'" + ((DateTime)_obj.C_CREATE_DATE).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _strQuery += ",null";
                // The invoice number goes in unquoted through its own ToString. It therefore
                // reaches the database as a bare literal, and a missing number becomes null.
                _strQuery += "," + (_obj.C_INVOICE_NUMBER != null ? _obj.C_INVOICE_NUMBER.ToString() : "null");
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CERTIFIED_ID) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_VERIFY_INVOICE_CODE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_MONEY_TYPE) + "'";
                // The exchange rate is quoted and passed through vString, not through the decimal
                // formatting used for the totals further down.
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_EXCHANG_RATE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PAY_TYPE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_NOTE_ON_INVOICE) + "'";
                // The payment term uses the same fixed date pattern and null handling as the other
                // date columns.
                if (_obj.C_PAYMENT_TERM != null) _strQuery += ",N'" + ((DateTime)_obj.C_PAYMENT_TERM).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _strQuery += ",null";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_LOCAL_NOTE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_REASON) + "'";
                // The first amount column shows the pattern that every decimal total below
                // repeats. The value is converted with NumberUtils._attemptConvertDecimal, then
                // formatted by one of two ConvertObject helpers with 10 as the third argument. All
                // commas are then stripped, and the result is appended without quotes. For
                // example, if a helper returned 1,234.5 the appended text would be 1234.5.
                if (_obj.C_TOTAL_FOREIGN_CURRENCY != null)
                {
                    string _sValue = "";
                    // Exact comparison of the culture name with "vi-VN". Every other culture name,
                    // including a neutral vi culture, uses _convertDecimalDisplayInvoice instead
                    // of _convertDecimalToStringN.
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_FOREIGN_CURRENCY), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_FOREIGN_CURRENCY), 10).Replace(",", "");
                    // The amount is not quoted. After comma removal, the text must be something
                    // the database reads as a number in this position.
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                // Same decimal pattern applied to C_TOTAL_NUMBER, placed right after
                // C_TOTAL_FOREIGN_CURRENCY to match the column list.
                if (_obj.C_TOTAL_NUMBER != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_NUMBER), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_NUMBER), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                // C_TOTAL follows with the same culture-dependent formatting. A missing value is
                // written as null, not as zero.
                if (_obj.C_TOTAL != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                // C_TOTAL_DISCOUNT keeps the same pattern, so a missing discount becomes null
                // rather than 0.
                if (_obj.C_TOTAL_DISCOUNT != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_DISCOUNT), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_DISCOUNT), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";

                // C_TIEN_GIAM_THUE_ND92 is the amount column. Its flag counterpart,
                // C_GIAM_THUE_ND92, is written near the end of the value list as a boolean.
                if (_obj.C_TIEN_GIAM_THUE_ND92 != null)
                {
                    string _sValue = "";
                    if(culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TIEN_GIAM_THUE_ND92), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TIEN_GIAM_THUE_ND92), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else
                    _strQuery += ",null";


                // C_TIEN_GIAM_THUE_NQ43 is the amount counterpart of the C_GIAM_THUE_NQ43 flag
                // that is appended near the end.
                if (_obj.C_TIEN_GIAM_THUE_NQ43 != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TIEN_GIAM_THUE_NQ43), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TIEN_GIAM_THUE_NQ43), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else
                    _strQuery += ",null";
                // C_RATE_PERCENT goes through the same decimal helpers as the money amounts,
                // including the conversion argument 10 and comma removal.
                if (_obj.C_RATE_PERCENT != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_RATE_PERCENT), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_RATE_PERCENT), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                // The VAT totals follow in column-list order: VAT8, VAT5, VAT10, other, then the
                // overall VAT total.
                if (_obj.C_TOTAL_VAT8 != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT8), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT8), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                if (_obj.C_TOTAL_VAT5 != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT5), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT5), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                if (_obj.C_TOTAL_VAT10 != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT10), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT10), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";

                // C_TOTAL_VAT_OTHER sits between C_TOTAL_VAT10 and C_TOTAL_VAT, as it does in the
                // column list.
                if (_obj.C_TOTAL_VAT_OTHER != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT_OTHER), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT_OTHER), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";

                if (_obj.C_TOTAL_VAT != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                // C_TOTAL_OTHER and C_TOTAL_PAYMENT close the run of consecutive decimal columns
                // that began with the foreign-currency total.
                if (_obj.C_TOTAL_OTHER != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_OTHER), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_OTHER), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                if (_obj.C_TOTAL_PAYMENT != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                // The payment amount in words is ordinary text, so it is quoted and passed through
                // vString like the other strings.
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TOTAL_PAYMENT_WORD) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_STATUS) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PROCESS_INVOICE_STATUS) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_AUTO_VALUE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_AUTO_PRINT) + "'";
                // The print count is appended through string concatenation of the nullable value
                // without quotes. A missing count becomes null.
                if (_obj.C_NUMBER_PRINT != null) _strQuery += "," + _obj.C_NUMBER_PRINT;
                else _strQuery += ",null";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ADJUSTED_FORM) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ADJUSTED_TYPE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ADDITIONAL_REFERENCE_DESC) + "'";
                // Both the additional-reference date and the conversion date use the fixed date
                // pattern and are written as null when missing.
                if (_obj.C_ADDITIONAL_REFERENCE_DATE != null) _strQuery += ",N'" + ((DateTime)_obj.C_ADDITIONAL_REFERENCE_DATE).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _strQuery += ",null";
                if (_obj.C_DATE_CONVERSION != null) _strQuery += ",N'" + ((DateTime)_obj.C_DATE_CONVERSION).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _strQuery += ",null";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_USER_CONVERSION) + "'";
                // This column holds whatever C_STATUS_RECEIVE_INV contains at this point,
                // including a value set by the email rule at the start of the method.
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_STATUS_RECEIVE_INV) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_IP_RECEIVED) + "'";
                // The received date follows the same pattern as the other nullable dates.
                if (_obj.C_RECEIVED_DATE != null) _strQuery += ",N'" + ((DateTime)_obj.C_RECEIVED_DATE).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _strQuery += ",null";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DATA_ERROR_GW) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DELIVERY_ORDER_NUMBER) + "'";
                // The delivery order date is formatted like the other dates. The surrounding
                // delivery and warehouse fields are plain quoted strings.
                if (_obj.C_DELIVERY_ORDER_DATE != null) _strQuery += ",N'" + ((DateTime)_obj.C_DELIVERY_ORDER_DATE).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _strQuery += ",null";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DELIVERY_ORDER_BY) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DELIVERY_ORDER_CONTENT) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DELIVERY_BY) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings,_obj.C_TRANSPORTATION_CONTRACT) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TRANSPORTATION_METHOD) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_FROM_WAREHOUSE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TO_WAREHOUSE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_FROM_WAREHOUSE_NAME) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TO_WAREHOUSE_NAME) + "'";
                // The delivery date is one more nullable date between the warehouse names and the
                // content text.
                if (_obj.C_DELIVERY_DATE != null) _strQuery += ",N'" + ((DateTime)_obj.C_DELIVERY_DATE).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _strQuery += ",null";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CONTENT) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DELIVERY_USER) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_INVOICE_SOURCE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_LINK_FILE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_FREE_REDUCED) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_YEAR) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_INVOICE_SOURCE_CRM) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_LOT_INVOICE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_MONTH) + "'";
                // The period bounds C_FROM_DATE and C_TO_DATE each become a formatted date literal
                // or null, independently of each other.
                if (_obj.C_FROM_DATE != null) _strQuery += ",N'" + ((DateTime)_obj.C_FROM_DATE).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _strQuery += ",null";
                if (_obj.C_TO_DATE != null) _strQuery += ",N'" + ((DateTime)_obj.C_TO_DATE).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _strQuery += ",null";
                // C_INVOICE_NUMBER_TEMPT is appended unquoted, like C_INVOICE_NUMBER. A missing
                // value becomes null.
                if (_obj.C_INVOICE_NUMBER_TEMPT != null) _strQuery += "," + _obj.C_INVOICE_NUMBER_TEMPT;
                else _strQuery += ",null";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_USER_DEPARTMENT) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_INVOICE_ID_CRM) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DEPARTMENT_MEDICAL_EXAMINATION) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_USER_DELETE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_RECEIPTS_NO) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_BOOK_NO) + "'";
                // FK_ACCOUNT is the last plain string before the ticket amounts. These amounts
                // reuse the culture-dependent decimal formatting.
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_ACCOUNT) + "'";
                if (_obj.C_MONEY_TICKET != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_MONEY_TICKET), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_MONEY_TICKET), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                if (_obj.C_MONEY_TICKET_RETURN != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_MONEY_TICKET_RETURN), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_MONEY_TICKET_RETURN), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                // C_VAT_TICKET is formatted with the invariant culture rather than the
                // ConvertObject helpers. The decimal separator is therefore always a period; for
                // example, 8.5 is written as 8.5 whatever the thread culture is.
                if (_obj.C_VAT_TICKET != null) _strQuery += "," + _obj.C_VAT_TICKET.Value.ToString(CultureInfo.InvariantCulture);
                else _strQuery += ",null";
                // C_TOTAL_VAT_TICKET, C_TOTAL_TICKET and C_TOTAL_WITH_VAT return to the
                // helper-based decimal formatting.
                if (_obj.C_TOTAL_VAT_TICKET != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT_TICKET), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT_TICKET), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                if (_obj.C_TOTAL_TICKET != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_TICKET), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_TICKET), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                if (_obj.C_TOTAL_WITH_VAT != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_WITH_VAT), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_WITH_VAT), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                // C_STRUCTURE_DECIMAL is stored as quoted text. Nothing in this method uses it to
                // format the amounts above.
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_STRUCTURE_DECIMAL) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TRANSPORT_NUMBER) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TRAIN_NAME) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_EXPORT_FORM) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DRIVERS_NAME) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CAR_REGISTERED_NO) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ID_EXCEL) + "'";
                // C_XML_DATA goes through vString._getValueToStringSpecial like every other
                // string. Any escaping of quotes inside the XML therefore depends entirely on that
                // helper.
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_XML_DATA) + "'";
                // Boolean flags are converted with NumberUtils._attemptConvertBool and rendered by
                // vString. For SQL Server the result is wrapped in plain single quotes with no N
                // prefix; for any other connection type it is written bare. The next two flags and
                // the two tax-reduction flags at the end follow the same rule.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    _strQuery += ",'" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_ONLY_DISCOUNT)) + "'";
                else
                    _strQuery += "," + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_ONLY_DISCOUNT));

                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    _strQuery += ",'" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_NOT_VIEW_DETAIL_ORI)) + "'";
                else
                    _strQuery += "," + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_NOT_VIEW_DETAIL_ORI));

                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    _strQuery += ",'" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_CHANGE_CLOCK_CODE)) + "'";
                else
                    _strQuery += "," + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_CHANGE_CLOCK_CODE));
                // The original invoice date uses the fixed date pattern or null, like the other
                // dates.
                if (_obj.C_INVOICE_DATE_ORI != null) _strQuery += ",N'" + ((DateTime)_obj.C_INVOICE_DATE_ORI).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _strQuery += ",null";
                // The original invoice number is unquoted, matching how C_INVOICE_NUMBER is
                // written.
                if (_obj.C_INVOICE_NUMBER_ORI != null) _strQuery += "," + _obj.C_INVOICE_NUMBER_ORI;
                else _strQuery += ",null";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_INVOICE_FORM_ORI) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_SYMBOL_ORI) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_AUTO_VALUE_REVERSE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_UNIT_INFO) + "'";
                // C_TOTAL_ENVIRONMENT_PROTECTION is the last decimal column and uses the same
                // culture-dependent formatting and null handling.
                if (_obj.C_TOTAL_ENVIRONMENT_PROTECTION != null)
                {
                    string _sValue = "";
                    if (culture.Name == "vi-VN")
                        _sValue = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_ENVIRONMENT_PROTECTION), 10).Replace(",", "");
                    else
                        _sValue = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_ENVIRONMENT_PROTECTION), 10).Replace(",", "");
                    _strQuery += "," + _sValue;
                }
                else _strQuery += ",null";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PLACES_EXPORT_INV_CODE) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PLACES_EXPORT_INV_NAME) + "'";
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ADDRESS_EXPORT_INV) + "'";
                // C_DOB is written as a quoted string through vString. It does not use the date
                // pattern applied to the DateTime columns.
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DOB) + "'";

                // The two tax-reduction flags use the connection-dependent boolean form described
                // above. They must stay just before C_ORDER_CODE to match the column list.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    _strQuery += ",'" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_GIAM_THUE_ND92)) + "'";
                else
                    _strQuery += "," + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_GIAM_THUE_ND92));

                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    _strQuery += ",'" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_GIAM_THUE_NQ43)) + "'";
                else
                    _strQuery += "," + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_GIAM_THUE_NQ43));

                // C_ORDER_CODE is the last value, and its segment also closes the VALUES
                // parenthesis. The statement has no trailing semicolon.
                _strQuery += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ORDER_CODE) + "')";

                // Starts as null and is passed by reference because Db._execSqlString takes its
                // exception slot that way.
                Exception _exc = null;
                // The database is touched only when isCommit is true. Otherwise the method returns
                // the text without executing it.
                if (isCommit)
                    Db._execSqlString(_objSettings, _strQuery, ref _exc);

                // The same statement text is returned whether or not it was executed.
                return _strQuery;
            }
            catch
            {
                // With isCommit true, the original exception propagates unchanged; a bare throw
                // keeps its stack trace, so callers that execute see the real failure.
                if (isCommit)
                    throw;
                // Callers that only build the text get an empty string on any failure and must
                // treat an empty result as an error, not as a statement.
                return "";
            }
        }

        #endregion
    }
}
