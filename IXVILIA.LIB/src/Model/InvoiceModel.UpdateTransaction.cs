/*
 * Builds one SQL UPDATE statement that rewrites every column of an invoice header row from an
 * InvoiceModel instance, then runs it on a transaction object supplied by the caller. Text columns
 * go through vString._getValueToStringSpecial and are wrapped as N'...' literals. Nullable dates
 * are formatted with a fixed pattern or written as null. Nullable decimal amounts are turned into
 * text by a converter chosen by culture, stripped of commas and written unquoted. The connection
 * type in the settings picks the table name and how boolean flags are quoted, the row is found by
 * PK_INVOICE, and any failure is reported as false instead of thrown.
 */
using System;
using IXVILIA.LIB.Library;
using System.Threading;
using IXVILIA.LIB.Database.MySql;
using System.Transactions;
using MySql.Data.MySqlClient;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {

        /// <summary>
        /// Takes the settings (read for the connection type and passed to every string conversion),
        /// an already created transaction wrapper and the model to write. Returns true once
        /// _executeNonQuery comes back without throwing, and false if building or running the
        /// statement throws. It never begins, commits or rolls back the transaction, so the caller
        /// decides whether the update is kept. Whatever _executeNonQuery returns is not inspected,
        /// so nothing here checks how many rows changed.
        /// </summary>
        public static bool _updateTransaction(objSettings _objSettings,
            vTransaction _vTransaction,
            InvoiceModel _obj)
        {
            // The bare catch turns every exception into a false return and keeps no message or
            // detail. That includes a null _obj or _objSettings, a conversion that throws, and a
            // database error raised by _executeNonQuery.
            try
            {
                // The thread's culture is read once here. It then decides, for every decimal
                // column below, which converter turns the number into text; only the exact name
                // vi-VN selects _convertDecimalToStringN.
                System.Globalization.CultureInfo _culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // Only the exact value MySqlServer selects the mysql_ table; any other value,
                // SqlServer included, targets the mssql_ table. The boolean branches further down
                // test for SqlServer instead, so a third connection type gets the mssql table name
                // together with the unquoted boolean form.
                string tableName = _objSettings._oConnectionType.ConnectionType == "MySqlServer"
                    ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice";
                // The statement is built by plain concatenation, one SET item per column. The
                // first item follows SET directly and every later item starts with a comma, so a
                // column added or moved must keep that comma rule or the statement will not parse.
                string sSql =
                    "UPDATE " + tableName;
                // PK_INVOICE is set to the same converted value that the WHERE clause matches on,
                // so the key is rewritten with its current value. Every text column uses this
                // pattern: the value passes through _getValueToStringSpecial with the settings and
                // is placed inside N'...' as a national-character literal.
                sSql += " SET PK_INVOICE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.PK_INVOICE) + "'";
                // Every column is assigned on every call, and no path skips one. The model must
                // therefore carry the full current row, not just the fields that changed, or the
                // stored values are replaced by whatever the model holds.
                sSql += ",FK_INVOICE_ID = N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_INVOICE_ID) + "'";
                sSql += ",FK_ORIGINAL_INVOICE_ID = N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_ORIGINAL_INVOICE_ID) + "'";
                sSql += ",FK_FORM_RELEASE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_FORM_RELEASE) + "'";
                sSql += ",FK_USER = N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_USER) + "'";
                sSql += ",FK_APPROVER = N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_APPROVER) + "'";
                // The customer key and the customer details on the following lines are separate
                // columns written independently. Nothing here keeps the copied code, name or
                // contact data consistent with FK_CUSTOMER.
                sSql += ",FK_CUSTOMER = N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_CUSTOMER) + "'";
                sSql += ",C_TAX_CODE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TAX_CODE) + "'";
                sSql += ",C_CUSTOMER_CODE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CUSTOMER_CODE) + "'";
                sSql += ",C_CUSTOMER_NAME = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CUSTOMER_NAME) + "'";
                sSql += ",C_CONTACT_NAME = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CONTACT_NAME) + "'";
                sSql += ",C_CUSTOMER_TYPE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CUSTOMER_TYPE) + "'";
                sSql += ",C_CONTACT_MOBILE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CONTACT_MOBILE) + "'";
                sSql += ",C_CONTACT_EMAIL = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CONTACT_EMAIL) + "'";
                sSql += ",C_CONTACT_ADRESS = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CONTACT_ADRESS) + "'";
                sSql += ",C_ACCOUNT_NUMBER = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ACCOUNT_NUMBER) + "'";
                sSql += ",C_BANK_NUMBER = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_BANK_NUMBER) + "'";

                // A nullable date with a value is formatted with the custom pattern yyyy-MM-dd
                // HH:mm:ss.fff, which gives a four-digit year, a 24-hour clock and milliseconds,
                // and is quoted. A null date writes an unquoted SQL null, so the column is cleared
                // rather than left unchanged.
                if (_obj.C_INVOICE_DATE != null)
                    sSql += ",C_INVOICE_DATE =N'" + _obj.C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else sSql += ",C_INVOICE_DATE=null";
                // The creation date is rewritten like every other column. A caller that wants to
                // keep it must load it into the model before calling.
                if (_obj.C_CREATE_DATE != null)
                    sSql += ",C_CREATE_DATE =N'" + _obj.C_CREATE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else sSql += ",C_CREATE_DATE=null";

                // The invoice number is appended unquoted through its default string form, so the
                // database receives a bare literal; a null value writes SQL null.
                if (_obj.C_INVOICE_NUMBER != null)
                    sSql += ",C_INVOICE_NUMBER =" + _obj.C_INVOICE_NUMBER;
                else sSql += ",C_INVOICE_NUMBER=null";

                // The certificate and verification codes take the text path and are quoted even if
                // they hold digits.
                sSql += ",C_CERTIFIED_ID = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CERTIFIED_ID) + "'";
                sSql += ",C_VERIFY_INVOICE_CODE =N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_VERIFY_INVOICE_CODE) + "'";
                sSql += ",C_MONEY_TYPE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_MONEY_TYPE) + "'";
                // The exchange rate takes the quoted text path, unlike the money amounts below,
                // which are written as unquoted numbers after decimal conversion.
                sSql += ",C_EXCHANG_RATE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_EXCHANG_RATE) + "'";
                sSql += ",C_PAY_TYPE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PAY_TYPE) + "'";
                sSql += ",C_NOTE_ON_INVOICE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_NOTE_ON_INVOICE) + "'";

                // The payment term is treated as a date here and follows the same format-or-null
                // rule as the other dates.
                if (_obj.C_PAYMENT_TERM != null)
                    sSql += ",C_PAYMENT_TERM =N'" + _obj.C_PAYMENT_TERM.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else sSql += ",C_PAYMENT_TERM=null";
                sSql += ",C_LOCAL_NOTE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_LOCAL_NOTE) + "'";
                sSql += ",C_REASON = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_REASON) + "'";
                // This is the first of the decimal blocks. Each block converts the model value
                // with NumberUtils._attemptConvertDecimal, formats it with one of two
                // ConvertObject converters with 10 as the last argument, removes every comma and
                // appends the text unquoted. For example, a converter result of 1,234,567.5
                // becomes 1234567.5, which the database reads as a number. A null value writes SQL
                // null.
                if (_obj.C_TOTAL_FOREIGN_CURRENCY != null)
                {
                    // The local starts empty, and both culture branches overwrite it before it is
                    // used.
                    string sTOTAL_FOREIGN_CURRENCY = "";
                    // Both converters feed the same comma strip, so whichever one runs, its output
                    // must reduce to a plain numeric literal once the commas are gone.
                    if (_culture.Name == "vi-VN")
                        sTOTAL_FOREIGN_CURRENCY = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_FOREIGN_CURRENCY), 10).Replace(",", "");
                    else
                        sTOTAL_FOREIGN_CURRENCY = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_FOREIGN_CURRENCY), 10).Replace(",", "");
                    // The value is appended without quotes, and the trailing empty string adds
                    // nothing. If the converted text were not numeric, the whole statement would
                    // fail and the method would return false.
                    sSql += ",C_TOTAL_FOREIGN_CURRENCY =" + sTOTAL_FOREIGN_CURRENCY + "";
                }
                else sSql += ",C_TOTAL_FOREIGN_CURRENCY=null";

                // The total runs the same convert, strip and append sequence. Each block calls the
                // converter on its own, so changing the converter or the 10 argument in one block
                // affects only that column.
                if (_obj.C_TOTAL != null)
                {
                    string sTOTAL = "";
                    if (_culture.Name == "vi-VN")
                        sTOTAL = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL), 10).Replace(",", "");
                    else
                        sTOTAL = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL), 10).Replace(",", "");
                    sSql += ",C_TOTAL =" + sTOTAL;
                }
                else sSql += ",C_TOTAL=null";
                // The discount total is independent of C_TOTAL. A null discount writes null even
                // when C_TOTAL has a value.
                if (_obj.C_TOTAL_DISCOUNT != null)
                {
                    string sTOTAL_DISCOUNT = "";
                    if (_culture.Name == "vi-VN")
                        sTOTAL_DISCOUNT = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_DISCOUNT), 10).Replace(",", "");
                    else
                        sTOTAL_DISCOUNT = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_DISCOUNT), 10).Replace(",", "");
                    sSql += ",C_TOTAL_DISCOUNT =" + sTOTAL_DISCOUNT;
                }
                else sSql += ",C_TOTAL_DISCOUNT=null";

                // This tax-reduction amount goes through the same decimal path as the totals.
                if (_obj.C_TIEN_GIAM_THUE_ND92 != null)
                {
                    string sC_TIEN_GIAM_THUE_ND92 = "";
                    if (_culture.Name == "vi-VN")
                        sC_TIEN_GIAM_THUE_ND92 = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TIEN_GIAM_THUE_ND92), 10).Replace(",", "");
                    else
                        sC_TIEN_GIAM_THUE_ND92 = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TIEN_GIAM_THUE_ND92), 10).Replace(",", "");
                    sSql += ",C_TIEN_GIAM_THUE_ND92 =" + sC_TIEN_GIAM_THUE_ND92;
                }
                else sSql += ",C_TIEN_GIAM_THUE_ND92=null";

                // This second tax-reduction amount is built the same way, with its own local and
                // its own null branch.
                if (_obj.C_TIEN_GIAM_THUE_NQ43 != null)
                {
                    string sC_TIEN_GIAM_THUE_NQ43 = "";
                    if (_culture.Name == "vi-VN")
                        sC_TIEN_GIAM_THUE_NQ43 = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TIEN_GIAM_THUE_NQ43), 10).Replace(",", "");
                    else
                        sC_TIEN_GIAM_THUE_NQ43 = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TIEN_GIAM_THUE_NQ43), 10).Replace(",", "");


                    sSql += ",C_TIEN_GIAM_THUE_NQ43 =" + sC_TIEN_GIAM_THUE_NQ43;
                }
                else sSql += ",C_TIEN_GIAM_THUE_NQ43=null";
                // The rate percent uses the same decimal converter as the money amounts, so a
                // fraction keeps its decimal point and only commas are removed.
                if (_obj.C_RATE_PERCENT != null)
                {
                    string sC_RATE_PERCENT = "";
                    if (_culture.Name == "vi-VN")
                        sC_RATE_PERCENT = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_RATE_PERCENT), 10).Replace(",", "");
                    else
                        sC_RATE_PERCENT = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_RATE_PERCENT), 10).Replace(",", "");
                    sSql += ",C_RATE_PERCENT =" + sC_RATE_PERCENT;
                }
                else sSql += ",C_RATE_PERCENT=null";
                // Each VAT bucket (8, 5, 10, other) has its own block, so a null in one bucket
                // writes null for that column only.
                if (_obj.C_TOTAL_VAT8 != null)
                {
                    string sC_TOTAL_VAT8 = "";
                    if (_culture.Name == "vi-VN")
                        sC_TOTAL_VAT8 = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT8), 10).Replace(",", "");
                    else
                        sC_TOTAL_VAT8 = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT8), 10).Replace(",", "");
                    sSql += ",C_TOTAL_VAT8 =" + sC_TOTAL_VAT8;
                }
                else sSql += ",C_TOTAL_VAT8=null";
                if (_obj.C_TOTAL_VAT5 != null)
                {
                    string sC_TOTAL_VAT5 = "";
                    if (_culture.Name == "vi-VN")
                        sC_TOTAL_VAT5 = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT5), 10).Replace(",", "");
                    else
                        sC_TOTAL_VAT5 = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT5), 10).Replace(",", "");
                    sSql += ",C_TOTAL_VAT5 =" + sC_TOTAL_VAT5;
                }
                else sSql += ",C_TOTAL_VAT5=null";
                // The blank lines inside this block have no effect; the append below still follows
                // the conversion.
                if (_obj.C_TOTAL_VAT10 != null)
                {
                    string sC_TOTAL_VAT10 = "";
                    if (_culture.Name == "vi-VN")
                        sC_TOTAL_VAT10 = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT10), 10).Replace(",", "");
                    else
                        sC_TOTAL_VAT10 = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT10), 10).Replace(",", "");

                    sSql += ",C_TOTAL_VAT10 =" + sC_TOTAL_VAT10;
                }
                else sSql += ",C_TOTAL_VAT10=null";
                if (_obj.C_TOTAL_VAT_OTHER != null)
                {
                    string sC_TOTAL_VAT_OTHER = "";
                    if (_culture.Name == "vi-VN")
                        sC_TOTAL_VAT_OTHER = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT_OTHER), 10).Replace(",", "");
                    else
                        sC_TOTAL_VAT_OTHER = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT_OTHER), 10).Replace(",", "");
                    sSql += ",C_TOTAL_VAT_OTHER =" + sC_TOTAL_VAT_OTHER;
                }
                else sSql += ",C_TOTAL_VAT_OTHER=null";
                // The other total and the payment total use the same converter choice as the rest,
                // made from the culture read once at the top.
                if (_obj.C_TOTAL_OTHER != null)
                {
                    string sC_TOTAL_OTHER = "";
                    if (_culture.Name == "vi-VN")
                        sC_TOTAL_OTHER = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_OTHER), 10).Replace(",", "");
                    else
                        sC_TOTAL_OTHER = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_OTHER), 10).Replace(",", "");
                    sSql += ",C_TOTAL_OTHER =" + sC_TOTAL_OTHER;
                }
                else sSql += ",C_TOTAL_OTHER=null";
                // The payment total is written numerically here, while its spelled-out form on the
                // next line is written as text. Nothing in this method ties the two together.
                if (_obj.C_TOTAL_PAYMENT != null)
                {
                    string sC_TOTAL_PAYMENT = "";
                    if (_culture.Name == "vi-VN")
                        sC_TOTAL_PAYMENT = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 10).Replace(",", "");
                    else
                        sC_TOTAL_PAYMENT = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 10).Replace(",", "");
                    sSql += ",C_TOTAL_PAYMENT =" + sC_TOTAL_PAYMENT;
                }
                else sSql += ",C_TOTAL_PAYMENT=null";
                // The spelled-out payment text is stored as given after string conversion, in an
                // N'...' literal.
                sSql += ",C_TOTAL_PAYMENT_WORD =N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TOTAL_PAYMENT_WORD) + "'";
                // The status and process-status columns are written as text literals and are not
                // checked against any allowed set here.
                sSql += ",C_STATUS =N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_STATUS) + "'";
                sSql += ",C_PROCESS_INVOICE_STATUS = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PROCESS_INVOICE_STATUS) + "'";
                sSql += ",C_AUTO_VALUE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_AUTO_VALUE) + "'";
                sSql += ",C_AUTO_PRINT = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_AUTO_PRINT) + "'";
                // The print count follows the same unquoted-or-null rule as C_INVOICE_NUMBER.
                if (_obj.C_NUMBER_PRINT != null)
                    sSql += ",C_NUMBER_PRINT =" + _obj.C_NUMBER_PRINT;
                else sSql += ",C_NUMBER_PRINT=null";

                sSql += ",C_ADJUSTED_FORM = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ADJUSTED_FORM) + "'";
                sSql += ",C_ADJUSTED_TYPE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ADJUSTED_TYPE) + "'";
                sSql += ",C_ADDITIONAL_REFERENCE_DESC = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ADDITIONAL_REFERENCE_DESC) + "'";
                // The reference date and the conversion date each follow the date format-or-null
                // rule.
                if (_obj.C_ADDITIONAL_REFERENCE_DATE != null)
                    sSql += ",C_ADDITIONAL_REFERENCE_DATE =N'" + _obj.C_ADDITIONAL_REFERENCE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else sSql += ",C_ADDITIONAL_REFERENCE_DATE=null";
                if (_obj.C_DATE_CONVERSION != null)
                    sSql += ",C_DATE_CONVERSION =N'" + _obj.C_DATE_CONVERSION.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else sSql += ",C_DATE_CONVERSION=null";
                sSql += ",C_USER_CONVERSION = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_USER_CONVERSION) + "'";
                sSql += ",C_STATUS_RECEIVE_INV = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_STATUS_RECEIVE_INV) + "'";
                sSql += ",C_IP_RECEIVED = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_IP_RECEIVED) + "'";
                // The received date is formatted the same way as the other dates; the received IP
                // on the line above is plain text.
                if (_obj.C_RECEIVED_DATE != null)
                    sSql += ",C_RECEIVED_DATE =N'" + _obj.C_RECEIVED_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else sSql += ",C_RECEIVED_DATE=null";
                sSql += ",C_DATA_ERROR_GW = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DATA_ERROR_GW) + "'";
                sSql += ",C_DELIVERY_ORDER_NUMBER = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DELIVERY_ORDER_NUMBER) + "'";
                // The delivery-order date is independent of the delivery date further down; each
                // one has its own null check.
                if (_obj.C_DELIVERY_ORDER_DATE != null)
                    sSql += ",C_DELIVERY_ORDER_DATE =N'" + _obj.C_DELIVERY_ORDER_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else sSql += ",C_DELIVERY_ORDER_DATE=null";
                sSql += ",C_DELIVERY_ORDER_BY = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DELIVERY_ORDER_BY) + "'";
                sSql += ",C_DELIVERY_ORDER_CONTENT = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DELIVERY_ORDER_CONTENT) + "'";
                sSql += ",C_DELIVERY_BY = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DELIVERY_BY) + "'";
                sSql += ",C_TRANSPORTATION_CONTRACT =N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TRANSPORTATION_CONTRACT) + "'";
                sSql += ",C_TRANSPORTATION_METHOD =N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TRANSPORTATION_METHOD) + "'";
                // The warehouse codes and names are separate columns, each written from its own
                // model property.
                sSql += ",C_FROM_WAREHOUSE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_FROM_WAREHOUSE) + "'";
                sSql += ",C_TO_WAREHOUSE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TO_WAREHOUSE) + "'";
                sSql += ",C_FROM_WAREHOUSE_NAME = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_FROM_WAREHOUSE_NAME) + "'";
                sSql += ",C_TO_WAREHOUSE_NAME = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TO_WAREHOUSE_NAME) + "'";
                if (_obj.C_DELIVERY_DATE != null)
                    sSql += ",C_DELIVERY_DATE =N'" + _obj.C_DELIVERY_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else sSql += ",C_DELIVERY_DATE=null";
                sSql += ",C_CONTENT = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CONTENT) + "'";
                sSql += ",C_DELIVERY_USER = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DELIVERY_USER) + "'";
                sSql += ",C_INVOICE_SOURCE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_INVOICE_SOURCE) + "'";
                sSql += ",C_LINK_FILE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_LINK_FILE) + "'";
                sSql += ",C_FREE_REDUCED = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_FREE_REDUCED) + "'";
                // Year and month are written as quoted text through the string converter, not as
                // numbers.
                sSql += ",C_YEAR =N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_YEAR) + "'";
                sSql += ",C_INVOICE_SOURCE_CRM = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_INVOICE_SOURCE_CRM) + "'";
                sSql += ",C_LOT_INVOICE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_LOT_INVOICE) + "'";
                sSql += ",C_MONTH = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_MONTH) + "'";
                // The temporary invoice number is appended unquoted, like C_INVOICE_NUMBER, with
                // null written as SQL null.
                if (_obj.C_INVOICE_NUMBER_TEMPT != null)
                    sSql += ",C_INVOICE_NUMBER_TEMPT =" + _obj.C_INVOICE_NUMBER_TEMPT;
                else sSql += ",C_INVOICE_NUMBER_TEMPT=null";
                sSql += ",C_USER_DEPARTMENT = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_USER_DEPARTMENT) + "'";
                sSql += ",C_INVOICE_ID_CRM = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_INVOICE_ID_CRM) + "'";
                sSql += ",C_DEPARTMENT_MEDICAL_EXAMINATION = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DEPARTMENT_MEDICAL_EXAMINATION) + "'";
                // The deleting user is written on every update, as is C_DELETE_DATE further down,
                // so both follow whatever the model currently holds.
                sSql += ",FK_USER_DELETE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_USER_DELETE) + "'";
                sSql += ",C_RECEIPTS_NO = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_RECEIPTS_NO) + "'";
                sSql += ",C_BOOK_NO = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_BOOK_NO) + "'";
                sSql += ",FK_ACCOUNT = N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_ACCOUNT) + "'";
                // The local string shares the column's name. The model value is still read through
                // _obj, so the two do not mix.
                if (_obj.C_MONEY_TICKET != null)
                {
                    string C_MONEY_TICKET = "";
                    if (_culture.Name == "vi-VN")
                        C_MONEY_TICKET = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_MONEY_TICKET), 10).Replace(",", "");
                    else
                        C_MONEY_TICKET = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_MONEY_TICKET), 10).Replace(",", "");
                    sSql += ",C_MONEY_TICKET =" + C_MONEY_TICKET;
                }
                else sSql += ",C_MONEY_TICKET =null";
                // The returned ticket amount is converted on its own; a null here writes null even
                // if C_MONEY_TICKET has a value.
                if (_obj.C_MONEY_TICKET_RETURN != null)
                {
                    string C_MONEY_TICKET_RETURN = "";
                    if (_culture.Name == "vi-VN")
                        C_MONEY_TICKET_RETURN = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_MONEY_TICKET_RETURN), 10).Replace(",", "");
                    else
                        C_MONEY_TICKET_RETURN = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_MONEY_TICKET_RETURN), 10).Replace(",", "");
                    sSql += ",C_MONEY_TICKET_RETURN =" + C_MONEY_TICKET_RETURN;

                }
                else sSql += ",C_MONEY_TICKET_RETURN =null";

                // The ticket VAT, the ticket VAT total, the ticket total and the total with VAT
                // each repeat the decimal block with their own null branch.
                if (_obj.C_VAT_TICKET != null)
                {
                    string C_VAT_TICKET = "";
                    if (_culture.Name == "vi-VN")
                        C_VAT_TICKET = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_VAT_TICKET), 10).Replace(",", "");
                    else
                        C_VAT_TICKET = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_VAT_TICKET), 10).Replace(",", "");
                    sSql += ",C_VAT_TICKET =" + C_VAT_TICKET;

                }
                else sSql += ",C_VAT_TICKET =null";
                if (_obj.C_TOTAL_VAT_TICKET != null)
                {
                    string C_TOTAL_VAT_TICKET = "";
                    if (_culture.Name == "vi-VN")
                        C_TOTAL_VAT_TICKET = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT_TICKET), 10).Replace(",", "");
                    else
                        C_TOTAL_VAT_TICKET = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT_TICKET), 10).Replace(",", "");


                    sSql += ",C_TOTAL_VAT_TICKET =" + C_TOTAL_VAT_TICKET;

                }
                else sSql += ",C_TOTAL_VAT_TICKET =null";
                if (_obj.C_TOTAL_TICKET != null)
                {
                    string C_TOTAL_TICKET = "";
                    if (_culture.Name == "vi-VN")
                        C_TOTAL_TICKET = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_TICKET), 10).Replace(",", "");
                    else
                        C_TOTAL_TICKET = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_TICKET), 10).Replace(",", "");
                    sSql += ",C_TOTAL_TICKET =" + C_TOTAL_TICKET;
                }
                else sSql += ",C_TOTAL_TICKET =null";
                // The space before =null in these ticket branches is only whitespace and yields
                // the same SQL as the other null branches.
                if (_obj.C_TOTAL_WITH_VAT != null)
                {
                    string C_TOTAL_WITH_VAT = "";
                    if (_culture.Name == "vi-VN")
                        C_TOTAL_WITH_VAT = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_WITH_VAT), 10).Replace(",", "");
                    else
                        C_TOTAL_WITH_VAT = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_WITH_VAT), 10).Replace(",", "");
                    sSql += ",C_TOTAL_WITH_VAT =" + C_TOTAL_WITH_VAT;
                }
                else sSql += ",C_TOTAL_WITH_VAT =null";
                // The decimal-structure setting is written as text. It is not consulted when the
                // amounts above are formatted.
                sSql += ",C_STRUCTURE_DECIMAL = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_STRUCTURE_DECIMAL) + "'";
                sSql += ",C_TRANSPORT_NUMBER = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TRANSPORT_NUMBER) + "'";
                sSql += ",C_TRAIN_NAME = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_TRAIN_NAME) + "'";
                sSql += ",C_AUTO_VALUE_REVERSE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_AUTO_VALUE_REVERSE) + "'";
                sSql += ",C_ORDER_CODE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ORDER_CODE) + "'";
                // The delete date follows the date format-or-null rule.
                if (_obj.C_DELETE_DATE != null)
                    sSql += ",C_DELETE_DATE =N'" + _obj.C_DELETE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else sSql += ",C_DELETE_DATE=null";
                // The extra spaces inside these literals are plain whitespace in the SQL.
                sSql += ",C_PLACES_EXPORT_INV_CODE =  N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PLACES_EXPORT_INV_CODE) + "'";
                sSql += ",C_PLACES_EXPORT_INV_NAME =  N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PLACES_EXPORT_INV_NAME) + "'";
                sSql += ",C_ADDRESS_EXPORT_INV =  N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ADDRESS_EXPORT_INV) + "'";
                sSql += ",C_DOB =  N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DOB) + "'";
                // These two tax flags are quoted with '...' and no N prefix, unlike the other text
                // columns, but they pass through _getValueToStringSpecial in the same way.
                sSql += ",C_GIAM_THUE_ND92 =  '" + vString._getValueToStringSpecial(_objSettings, _obj.C_GIAM_THUE_ND92) + "'";
                sSql += ",C_GIAM_THUE_NQ43 =  '" + vString._getValueToStringSpecial(_objSettings, _obj.C_GIAM_THUE_NQ43) + "'";
                // The total number goes through the decimal path, so it is written as an unquoted
                // numeric literal or null.
                if (_obj.C_TOTAL_NUMBER != null)
                {
                    string C_TOTAL_NUMBER = "";
                    if (_culture.Name == "vi-VN")
                        C_TOTAL_NUMBER = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_NUMBER), 10).Replace(",", "");
                    else
                        C_TOTAL_NUMBER = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_NUMBER), 10).Replace(",", "");
                    sSql += ",C_TOTAL_NUMBER =" + C_TOTAL_NUMBER;

                }
                else sSql += ",C_TOTAL_NUMBER =null";

                // The from and to dates are formatted independently. Nothing here checks that one
                // comes before the other.
                if (_obj.C_FROM_DATE != null)
                    sSql += ",C_FROM_DATE =N'" + _obj.C_FROM_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else sSql += ",C_FROM_DATE=null";
                if (_obj.C_TO_DATE != null)
                    sSql += ",C_TO_DATE =N'" + _obj.C_TO_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else sSql += ",C_TO_DATE=null";
                // The clock code, people count and point count are all written as quoted text,
                // even where they look numeric.
                sSql += ",C_CLOCK_CODE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CLOCK_CODE) + "'";
                sSql += ",C_PEOPLE_NUM = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PEOPLE_NUM) + "'";
                sSql += ",C_POINT_NUM = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_POINT_NUM) + "'";


                // A boolean flag is first normalised by NumberUtils._attemptConvertBool and then
                // turned into text by _getValueToStringSpecial. Only a SqlServer connection quotes
                // that text; every other connection type appends it bare, for example
                // C_IS_BUYER_SIGN='x' versus C_IS_BUYER_SIGN=x for the same converted text x.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    sSql += ",C_IS_BUYER_SIGN='" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_BUYER_SIGN)) + "'";
                else
                    sSql += ",C_IS_BUYER_SIGN=" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_BUYER_SIGN)) + "";

                // The buyer-signed date goes through the text converter inside N'...' instead of
                // the date formatter used for the other dates, so the stored text is whatever that
                // converter produces.
                sSql += ",C_BUYER_SIGNED_DATE = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_BUYER_SIGNED_DATE) + "'";
                sSql += ",C_BUYER_SIGNED_NAME = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_BUYER_SIGNED_NAME) + "'";
                sSql += ",C_CUSTOMER_OBJECT = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CUSTOMER_OBJECT) + "'";
                sSql += ",C_UNIT_INFO = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_UNIT_INFO) + "'";
                // The overall VAT total is converted on its own and does not depend on the VAT
                // buckets written earlier.
                if (_obj.C_TOTAL_VAT != null)
                {
                    string C_TOTAL_VAT = "";
                    if (_culture.Name == "vi-VN")
                        C_TOTAL_VAT = ConvertObject._convertDecimalToStringN(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT), 10).Replace(",", "");
                    else
                        C_TOTAL_VAT = ConvertObject._convertDecimalDisplayInvoice(""
                        , NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_VAT), 10).Replace(",", "");
                    sSql += ",C_TOTAL_VAT =" + C_TOTAL_VAT;

                }
                else sSql += ",C_TOTAL_VAT =null";
                sSql += ",C_EXPORT_FORM = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_EXPORT_FORM) + "'";
                sSql += ",C_DRIVERS_NAME = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_DRIVERS_NAME) + "'";
                sSql += ",C_CAR_REGISTERED_NO = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_CAR_REGISTERED_NO) + "'";
                // The XML payload is written as one N'...' text literal after the same string
                // conversion as the other text columns.
                sSql += ",C_XML_DATA = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_XML_DATA) + "'";
                sSql += ",C_ID_EXCEL = N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_ID_EXCEL) + "'";

                // This flag and the two below repeat the connection-dependent boolean quoting used
                // for C_IS_BUYER_SIGN.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    sSql += ",C_IS_ONLY_DISCOUNT='" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_ONLY_DISCOUNT)) + "'";
                else
                    sSql += ",C_IS_ONLY_DISCOUNT=" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_ONLY_DISCOUNT)) + "";

                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    sSql += ",C_NOT_VIEW_DETAIL_ORI='" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_NOT_VIEW_DETAIL_ORI)) + "'";
                else
                    sSql += ",C_NOT_VIEW_DETAIL_ORI=" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_NOT_VIEW_DETAIL_ORI)) + "";

                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    sSql += ",C_IS_CHANGE_CLOCK_CODE='" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_CHANGE_CLOCK_CODE)) + "'";
                else
                    sSql += ",C_IS_CHANGE_CLOCK_CODE=" + vString._getValueToStringSpecial(_objSettings, NumberUtils._attemptConvertBool(_obj.C_IS_CHANGE_CLOCK_CODE)) + "";


                // The row is chosen only by PK_INVOICE. Its value goes through the same string
                // conversion as the SET item, but is quoted without the N prefix.
                sSql +=
                    " WHERE PK_INVOICE='" + vString._getValueToStringSpecial(_objSettings, _obj.PK_INVOICE) + "'";

                // The statement runs on the transaction passed in. Any exception raised here is
                // caught below and becomes a false return.
                _vTransaction._executeNonQuery(sSql);
                // Reaching this line means only that execution did not throw.
                return true;

            }
            catch { return false; }


        }
    }
}
