/*
 * Reads invoice records from whichever database the settings select and derives values from them.
 * Every query method branches on the settings' connection type, "MySqlServer" or "SqlServer", and
 * reads the matching mysql_ or mssql_ table. It does so either through an Entity Framework context
 * built for that call or through a raw SQL string sent via Db. Single-row lookups copy the entity
 * they find into a fresh InvoiceModel with CloneObject._copyPropertiesTo and return that copy. The
 * remaining members build QR text from invoice totals, find a release's latest invoice date and
 * pick an unused output file name; no state is kept between calls.
 */
namespace IXVILIA.LIB.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using IXVILIA.LIB.Library;
    using IXVILIA.LIB.Database.MySql;
    using IXVILIA.LIB.Database.SqlServer;

    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        /// <summary>
        /// Looks up one invoice whose primary key and form release both match. It returns null when
        /// no row matches or when the connection type is neither known value, so callers must test
        /// the result for null before using it.
        /// </summary>
        public static InvoiceModel _getInvoiceByIdAPI(objSettings _objSettings, string id, string idFormRelease)
        {
            InvoiceModel _objInvoiceModel = new InvoiceModel();
            // The case labels must equal the connection type strings exactly; any other value
            // skips both branches and falls through to the final return.
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    // A context is built from the settings' connection details on every call;
                    // nothing is cached between lookups.
                    using (mysql_ihoadonEntities _mysqlSettingEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    // FirstOrDefault yields null when nothing matches; with no ordering applied,
                    // the database decides which row comes first if several match.
                    var objInvoiceMySql = _mysqlSettingEntities.mysql_t_ihd_invoice.Where(p => p.PK_INVOICE == id && p.FK_FORM_RELEASE == idFormRelease).FirstOrDefault();
                    if (objInvoiceMySql != null)
                    {
                        // The returned object is a new InvoiceModel filled from the entity, not
                        // the entity the context loaded.
                        _objInvoiceModel = CloneObject._copyPropertiesTo(objInvoiceMySql, _objInvoiceModel);
                        return _objInvoiceModel;
                    }
                    }
                    break;
                case "SqlServer":
                    using (mssql_ihoadonEntities _sqlSettingEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var objInvoiceSql = _sqlSettingEntities.mssql_t_ihd_invoice.Where(p => p.PK_INVOICE == id && p.FK_FORM_RELEASE == idFormRelease).FirstOrDefault();
                    if (objInvoiceSql != null)
                    {
                        _objInvoiceModel = CloneObject._copyPropertiesTo(objInvoiceSql, _objInvoiceModel);
                        return _objInvoiceModel;
                    }
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Finds an invoice by its temporary number, with idTPPH compared against FK_FORM_RELEASE.
        /// Unlike _getInvoiceByIdAPI, a miss returns the blank model created below rather than
        /// null. Callers therefore have to check a field such as PK_INVOICE instead of the
        /// reference.
        /// </summary>
        public static InvoiceModel _getInvoiceByInvoiceNumberTempt(objSettings _objSettings, int invoiceNumberTempt, string idTPPH)
        {
            InvoiceModel _objInvoiceModel = new InvoiceModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    using (mysql_ihoadonEntities _mysqlSettingEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var objInvoiceMySql = _mysqlSettingEntities.mysql_t_ihd_invoice.Where(p => p.C_INVOICE_NUMBER_TEMPT == invoiceNumberTempt && p.FK_FORM_RELEASE == idTPPH).FirstOrDefault();
                    if (objInvoiceMySql != null)
                    {
                        _objInvoiceModel = CloneObject._copyPropertiesTo(objInvoiceMySql, _objInvoiceModel);
                        return _objInvoiceModel;
                    }
                    }
                    break;
                case "SqlServer":
                    using (mssql_ihoadonEntities _sqlSettingEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var objInvoiceSql = _sqlSettingEntities.mssql_t_ihd_invoice.Where(p =>p.C_INVOICE_NUMBER_TEMPT == invoiceNumberTempt && p.FK_FORM_RELEASE == idTPPH).FirstOrDefault();
                    if (objInvoiceSql != null)
                    {
                        _objInvoiceModel = CloneObject._copyPropertiesTo(objInvoiceSql, _objInvoiceModel);
                        return _objInvoiceModel;
                    }
                    }
                    break;
            }
            // Reached on a miss or on an unknown connection type; every property of the returned
            // model is at its default.
            return _objInvoiceModel;
        }

        /// <summary>
        /// Matches on invoice number and verification code together. As in
        /// _getInvoiceByInvoiceNumberTempt, a miss returns a blank model rather than null.
        /// </summary>
        public static InvoiceModel _getInvoiceByInvoiceNumberAndVerifyCode(objSettings _objSettings, int? invoiceNumber, string verifyCode)
        {
            InvoiceModel _objInvoiceModel = new InvoiceModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    using (mysql_ihoadonEntities _mysqlSettingEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var objInvoiceMySql = _mysqlSettingEntities.mysql_t_ihd_invoice.Where(p => p.C_INVOICE_NUMBER == invoiceNumber && p.C_VERIFY_INVOICE_CODE == verifyCode).FirstOrDefault();
                    if (objInvoiceMySql != null)
                    {
                        _objInvoiceModel = CloneObject._copyPropertiesTo(objInvoiceMySql, _objInvoiceModel);
                        return _objInvoiceModel;
                    }
                    }
                    break;
                case "SqlServer":
                    using (mssql_ihoadonEntities _sqlSettingEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var objInvoiceSql = _sqlSettingEntities.mssql_t_ihd_invoice.Where(p => p.C_INVOICE_NUMBER == invoiceNumber  && p.C_VERIFY_INVOICE_CODE == verifyCode).FirstOrDefault();
                    if (objInvoiceSql != null)
                    {
                        _objInvoiceModel = CloneObject._copyPropertiesTo(objInvoiceSql, _objInvoiceModel);
                        return _objInvoiceModel;
                    }
                    }
                    break;
            }
            // The blank model from the top of the method comes back when neither branch finds a
            // row.
            return _objInvoiceModel;
        }

        /// <summary>
        /// Lists invoices that still need sending to the gateway by building a SQL string, running
        /// it through Db._querySqlStringDataSet and mapping each row by column name. Any exception
        /// is swallowed and an empty list comes back. That includes a failing query or row.Field
        /// meeting a column type it cannot cast, so a failure looks the same as having nothing to
        /// send.
        /// </summary>
        public static List<InvoiceModel> _loadInvoiceData(objSettings _objSettings)
        {
            try
            {
                List<InvoiceModel> lstInvoiceModel = new List<InvoiceModel>();
                DataTable dtData = new DataTable();

                // Table names are spliced in per connection type. For an unknown type each switch
                // adds nothing, so only the two known types produce a statement that names real
                // tables.
                string strSQL = "SELECT * FROM ";
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        strSQL += "mysql_t_ihd_invoice A";
                        break;
                    case "SqlServer":
                        strSQL += "mssql_t_ihd_invoice A";
                        break;
                }
                // First exclusion: invoices that already have a row in the syn_invoice table,
                // matched through B.FK_INVOICE, are left out.
                strSQL += " Where A.PK_INVOICE NOT IN (SELECT B.FK_INVOICE FROM ";
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        strSQL += "mysql_t_ihd_syn_invoice B";
                        break;
                    case "SqlServer":
                        strSQL += "mssql_t_ihd_syn_invoice B";
                        break;
                }
                strSQL += " )";
                // Second exclusion: invoices whose form release belongs to a form type with
                // C_INVOICE_TYPE '08HSPT' are left out. The subquery joins release C to type D to
                // reach that column.
                strSQL += " and A.FK_FORM_RELEASE NOT IN (SELECT C.PK_FORM_RELEASE FROM ";
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        strSQL += "mysql_t_ihd_form_release C";
                        break;
                    case "SqlServer":
                        strSQL += "mssql_t_ihd_form_release C";
                        break;
                }
                strSQL += " inner join ";
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        strSQL += "mysql_t_ihd_form_type D";
                        break;
                    case "SqlServer":
                        strSQL += "mssql_t_ihd_form_type D";
                        break;
                }
                strSQL += " on C.FK_FORM_TYPE = D.PK_FORM_TYPE ";
                strSQL += " Where D.C_INVOICE_TYPE = '08HSPT')";
                // This keeps invoices that have a date, a number above zero, and either an empty
                // or null FK_INVOICE_ID or a non-empty C_DATA_ERROR_GW. The OR on C_STATUS is
                // grouped inside the parentheses, so rows with C_STATUS 'XUAT_LOI' are also
                // selected, but only when the two exclusions above still hold.
                strSQL += " And  ((A.C_INVOICE_DATE is not null And A.C_INVOICE_NUMBER > 0 And (A.FK_INVOICE_ID = '' or A.FK_INVOICE_ID is null or A.C_DATA_ERROR_GW <>'')) or A.C_STATUS='XUAT_LOI') ";
                dtData = Db._querySqlStringDataSet(_objSettings, strSQL);
                // A null table from Db leaves the empty list created above as the result.
                if(dtData != null)
                {
                    // Only the columns listed here are copied, so other properties, such as the
                    // per-rate VAT totals read by _getQRCode, keep their defaults.
                    // C_IS_ONLY_DISCOUNT is read as object and passed to
                    // NumberUtils._attemptConvertBool, so no direct cast to one CLR type is made
                    // for that column.
                    lstInvoiceModel = dtData.AsEnumerable().Select(row => new InvoiceModel
                    {
                        PK_INVOICE = row.Field<string>("PK_INVOICE"),
                        FK_FORM_RELEASE = row.Field<string>("FK_FORM_RELEASE"),
                        C_INVOICE_NUMBER = row.Field<int?>("C_INVOICE_NUMBER"),
                        C_LOT_INVOICE = row.Field<string>("C_LOT_INVOICE"),
                        C_INVOICE_DATE = row.Field<DateTime?>("C_INVOICE_DATE"),
                        C_TAX_CODE = row.Field<string>("C_TAX_CODE"),
                        C_USER_DEPARTMENT = row.Field<string>("C_USER_DEPARTMENT"),
                        C_CUSTOMER_CODE = row.Field<string>("C_CUSTOMER_CODE"),
                        C_CUSTOMER_NAME = row.Field<string>("C_CUSTOMER_NAME"),
                        C_CUSTOMER_TYPE = row.Field<string>("C_CUSTOMER_TYPE"),
                        C_CONTACT_NAME = row.Field<string>("C_CONTACT_NAME"),
                        C_CONTACT_ADRESS = row.Field<string>("C_CONTACT_ADRESS"),
                        C_NOTE_ON_INVOICE = row.Field<string>("C_NOTE_ON_INVOICE"),
                        C_STATUS = row.Field<string>("C_STATUS"),
                        C_STATUS_RECEIVE_INV = row.Field<string>("C_STATUS_RECEIVE_INV"),
                        C_CERTIFIED_ID = row.Field<string>("C_CERTIFIED_ID"),
                        C_CREATE_DATE = row.Field<DateTime?>("C_CREATE_DATE"),
                        C_PROCESS_INVOICE_STATUS = row.Field<string>("C_PROCESS_INVOICE_STATUS"),
                        C_ADJUSTED_FORM = row.Field<string>("C_ADJUSTED_FORM"),
                        C_TOTAL = row.Field<decimal?>("C_TOTAL"),
                        C_TOTAL_VAT = row.Field<decimal?>("C_TOTAL_VAT"),
                        C_TOTAL_PAYMENT = row.Field<decimal?>("C_TOTAL_PAYMENT"),
                        C_MONEY_TYPE = row.Field<string>("C_MONEY_TYPE"),
                        C_DELIVERY_ORDER_NUMBER = row.Field<string>("C_DELIVERY_ORDER_NUMBER"),
                        C_DELIVERY_ORDER_DATE = row.Field<DateTime?>("C_DELIVERY_ORDER_DATE"),
                        C_DELIVERY_ORDER_BY = row.Field<string>("C_DELIVERY_ORDER_BY"),
                        C_DELIVERY_BY = row.Field<string>("C_DELIVERY_BY"),
                        C_TRANSPORTATION_CONTRACT = row.Field<string>("C_TRANSPORTATION_CONTRACT"),
                        C_DELIVERY_ORDER_CONTENT = row.Field<string>("C_DELIVERY_ORDER_CONTENT"),
                        C_TRANSPORTATION_METHOD = row.Field<string>("C_TRANSPORTATION_METHOD"),
                        C_FROM_WAREHOUSE_NAME = row.Field<string>("C_FROM_WAREHOUSE_NAME"),
                        C_TO_WAREHOUSE_NAME = row.Field<string>("C_TO_WAREHOUSE_NAME"),
                        C_DELIVERY_DATE = row.Field<DateTime?>("C_DELIVERY_DATE"),
                        C_CONTENT = row.Field<string>("C_CONTENT"),
                        C_LOCAL_NOTE = row.Field<string>("C_LOCAL_NOTE"),
                        C_DELIVERY_USER = row.Field<string>("C_DELIVERY_USER"),
                        FK_USER = row.Field<string>("FK_USER"),
                        C_INVOICE_SOURCE = row.Field<string>("C_INVOICE_SOURCE"),
                        C_NUMBER_PRINT = row.Field<int?>("C_NUMBER_PRINT"),
                        C_REASON = row.Field<string>("C_REASON"),
                        C_FREE_REDUCED = row.Field<string>("C_FREE_REDUCED"),
                        FK_ORIGINAL_INVOICE_ID = row.Field<string>("FK_ORIGINAL_INVOICE_ID"),
                        C_DATE_CONVERSION = row.Field<DateTime?>("C_DATE_CONVERSION"),
                        C_USER_CONVERSION = row.Field<string>("C_USER_CONVERSION"),
                        C_INVOICE_SOURCE_CRM = row.Field<string>("C_INVOICE_SOURCE_CRM"),
                        C_PAY_TYPE = row.Field<string>("C_PAY_TYPE"),
                        C_RECEIPTS_NO = row.Field<string>("C_RECEIPTS_NO"),
                        C_ID_EXCEL = row.Field<string>("C_ID_EXCEL"),
                        C_IS_ONLY_DISCOUNT = NumberUtils._attemptConvertBool(row.Field<object>("C_IS_ONLY_DISCOUNT"))
                    }).ToList<InvoiceModel>();
                }
                return lstInvoiceModel;
            }
            catch
            {
                // Any exception ends here, and callers get an empty list.
                return new List<InvoiceModel>();
            }
        }

        /// <summary>
        /// Returns a path that does not exist yet by putting a bracketed counter before the
        /// extension. Example: if C:\out\a.pdf exists, C:\out\a(1).pdf is tried next, then
        /// C:\out\a(2).pdf, and the first missing path is returned. The suffix is rebuilt on every
        /// pass, so counters never stack up as a(1)(2).
        /// </summary>
        public static string _getOutputNameSafe(string file)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            var safeExt = Path.GetExtension(file);
            var saferePath = Path.GetDirectoryName(file);
            string safereName;
            var safereSufix = "";
            var safereCounter = 0;
            // The assignment inside the condition leaves safereName holding the last path tested,
            // which is the one returned. On the first pass the suffix is empty, so an unused name
            // comes back without a counter.
            while (File.Exists(safereName = saferePath + "\\" + name + safereSufix + safeExt))
            {
                safereCounter++;
                safereSufix = "(" + safereCounter + ")";
            }
            return safereName;
        }

        /// <summary>
        /// Builds the semicolon-separated QR text for _objHD, using the unit's tax code and, when
        /// _objHDGoc is given, that original invoice's number. Any exception, for example from a
        /// null _objHD or _oUnitModel, makes the method return an empty string.
        /// </summary>
        public static string _getQRCode(UnitModel _oUnitModel,InvoiceModel _objHD, InvoiceModel _objHDGoc)
        {
            try
            {
                // Putting a blank model in place of a missing original lets the expression below
                // run without null checks. With no PK_INVOICE, the original-number field simply
                // comes out empty.
                if (_objHDGoc == null) _objHDGoc = new InvoiceModel();
                decimal _iTongTienTT = _objHD.C_TOTAL.HasValue ? _objHD.C_TOTAL.Value : 0;
                decimal _iTongThuePhat5 = NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_VAT5), _iTongThuePhat8 = NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_VAT8), _iTongThuePhat10 = NumberUtils._attemptConvertDecimal(_objHD.C_TOTAL_VAT10);
                // Example: C_TOTAL 1000 with VAT5 0, VAT8 80 and VAT10 0 gives 80 as the tax field
                // and 1080 as the total field. A missing C_TOTAL counts as 0.
                decimal _iTongThuePhat = _iTongThuePhat5 + _iTongThuePhat8 + _iTongThuePhat10;
                // The fields, in order, are: the unit's tax code; the invoice's tax code; total
                // plus tax; tax; invoice date as yyyyMMdd; an always-empty field; the original
                // number (only when the original has a PK_INVOICE and a number); this invoice's
                // number; form number; symbol; and a trailing semicolon. Both invoice numbers pass
                // through _replaceSoHoaDon. The decimals are written with default, current-culture
                // string conversion.
                return vString._getValueToString(_oUnitModel.C_TAX_CODE) + ";" + vString._getValueToString(_objHD.C_TAX_CODE) + ";" + (_iTongTienTT + _iTongThuePhat) + ";" + _iTongThuePhat + ";" + (_objHD.C_INVOICE_DATE.HasValue ? _objHD.C_INVOICE_DATE.Value.ToString("yyyyMMdd") : "") + ";" + ";" + (vString._getValueToString(_objHDGoc.PK_INVOICE) != "" ? (_objHDGoc.C_INVOICE_NUMBER.HasValue ? _replaceSoHoaDon(NumberUtils._attemptConvertInt(_objHDGoc.C_INVOICE_NUMBER)) : "") : "") + ";" + (_objHD.C_INVOICE_NUMBER.HasValue ? _replaceSoHoaDon(NumberUtils._attemptConvertInt(_objHD.C_INVOICE_NUMBER)) : "") + ";" + vString._getValueToString(_objHD.C_NUMBER_FORM) + ";" + vString._getValueToString(_objHD.C_SYMBOL) + ";";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the latest C_INVOICE_DATE among invoices numbered above zero in the given form
        /// release. It returns DateTime.MinValue when there is none or when anything throws,
        /// including a null _oFormReleaseModel, so callers compare against MinValue.
        /// </summary>
        public static DateTime _getInvoiceDateMax(objSettings _objSettings, FormReleaseModel _oFormReleaseModel)
        {
            try
            {
                bool isMySql = _objSettings._oConnectionType.ConnectionType == "MySqlServer";
                // A null key becomes an empty string, so the query still runs and matches only
                // rows whose FK_FORM_RELEASE is empty.
                string formRelease = _oFormReleaseModel.PK_FORM_RELEASE ?? "";
                // The key is embedded in a SQL literal, so it is escaped first. MySQL treats
                // backslash as an escape character in string literals by default, which is why
                // backslashes are doubled only there. Both servers read a doubled single quote as
                // one quote, so O'B\1 becomes O''B\\1 on MySQL and O''B\1 on SQL Server.
                if (isMySql) formRelease = formRelease.Replace("\\", "\\\\");
                formRelease = formRelease.Replace("'", "''");
                string strSQL = "select max(C_INVOICE_DATE) from " + (isMySql ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice");
                strSQL += " where FK_FORM_RELEASE='" + formRelease + "'";
                strSQL += " And C_INVOICE_NUMBER > 0 ";
                string strData = Db._querySqlString(_objSettings, strSQL);
                // An empty result, as when no rows match, gives MinValue. Otherwise the text goes
                // to vDateTime._convertToDataTime, and any exception from it also ends in MinValue
                // through the catch.
                if (vString._getValueToString(strData) != "")
                {
                    return vDateTime._convertToDataTime(strData);
                }
                return DateTime.MinValue;
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Finds the invoice linked to the CRM id whose C_PROCESS_INVOICE_STATUS is "HD_GOC". It
        /// returns null on a miss or on an unknown connection type.
        /// </summary>
        public static InvoiceModel _getInvoiceByIdGocCrm(objSettings _objSettings, string invoiceId)
        {
            InvoiceModel _objInvoiceModel = new InvoiceModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    using (mysql_ihoadonEntities _mysqlSettingEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var objInvoiceMySql = _mysqlSettingEntities.mysql_t_ihd_invoice.Where(p => p.C_PROCESS_INVOICE_STATUS =="HD_GOC" && p.C_INVOICE_ID_CRM == invoiceId).FirstOrDefault();
                    if (objInvoiceMySql != null)
                    {
                        _objInvoiceModel = CloneObject._copyPropertiesTo(objInvoiceMySql, _objInvoiceModel);
                        return _objInvoiceModel;
                    }
                    }
                    break;
                case "SqlServer":
                    using (mssql_ihoadonEntities _sqlSettingEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var objInvoiceSql = _sqlSettingEntities.mssql_t_ihd_invoice.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_GOC" && p.C_INVOICE_ID_CRM == invoiceId).FirstOrDefault();
                    if (objInvoiceSql != null)
                    {
                        _objInvoiceModel = CloneObject._copyPropertiesTo(objInvoiceSql, _objInvoiceModel);
                        return _objInvoiceModel;
                    }
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Finds an invoice for the CRM id that either has no number (null or 0) or has a number
        /// but status "CHO_KY". It returns null when none matches.
        /// </summary>
        public static InvoiceModel _getInvoiceByIdGocCrmEMCHUAXUAT(objSettings _objSettings, string invoiceId)
        {
            InvoiceModel _objInvoiceModel = new InvoiceModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    using (mysql_ihoadonEntities _mysqlSettingEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var objInvoiceMySql = _mysqlSettingEntities.mysql_t_ihd_invoice.Where(p =>p.C_INVOICE_ID_CRM == invoiceId && ( p.C_INVOICE_NUMBER == null || p.C_INVOICE_NUMBER == 0 || ( p.C_INVOICE_NUMBER > 0 && p.C_STATUS =="CHO_KY" ))).FirstOrDefault();
                    if (objInvoiceMySql != null)
                    {
                        _objInvoiceModel = CloneObject._copyPropertiesTo(objInvoiceMySql, _objInvoiceModel);
                        return _objInvoiceModel;
                    }
                    }
                    break;
                case "SqlServer":
                    using (mssql_ihoadonEntities _sqlSettingEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var objInvoiceSql = _sqlSettingEntities.mssql_t_ihd_invoice.Where(p => p.C_INVOICE_ID_CRM == invoiceId && (p.C_INVOICE_NUMBER == null || p.C_INVOICE_NUMBER == 0 || (p.C_INVOICE_NUMBER > 0 && p.C_STATUS == "CHO_KY"))).FirstOrDefault();
                    if (objInvoiceSql != null)
                    {
                        _objInvoiceModel = CloneObject._copyPropertiesTo(objInvoiceSql, _objInvoiceModel);
                        return _objInvoiceModel;
                    }
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// This is the complement of _getInvoiceByIdGocCrmEMCHUAXUAT: it matches the CRM id only
        /// when the number is above zero and the status is not "CHO_KY". An invoice with a negative
        /// number satisfies neither method, and a miss returns null.
        /// </summary>
        public static InvoiceModel _getInvoiceByIdGocCrmEMDAXUAT(objSettings _objSettings, string invoiceId)
        {
            InvoiceModel _objInvoiceModel = new InvoiceModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    using (mysql_ihoadonEntities _mysqlSettingEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var objInvoiceMySql = _mysqlSettingEntities.mysql_t_ihd_invoice.Where(p =>p.C_INVOICE_ID_CRM == invoiceId && ( p.C_INVOICE_NUMBER > 0 && p.C_STATUS != "CHO_KY" )).FirstOrDefault();
                    if (objInvoiceMySql != null)
                    {
                        _objInvoiceModel = CloneObject._copyPropertiesTo(objInvoiceMySql, _objInvoiceModel);
                        return _objInvoiceModel;
                    }
                    }
                    break;
                case "SqlServer":
                    using (mssql_ihoadonEntities _sqlSettingEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {
                    var objInvoiceSql = _sqlSettingEntities.mssql_t_ihd_invoice.Where(p => p.C_INVOICE_ID_CRM == invoiceId && (p.C_INVOICE_NUMBER > 0 && p.C_STATUS != "CHO_KY")).FirstOrDefault();
                    if (objInvoiceSql != null)
                    {
                        _objInvoiceModel = CloneObject._copyPropertiesTo(objInvoiceSql, _objInvoiceModel);
                        return _objInvoiceModel;
                    }
                    }
                    break;
            }
            return null;
        }
    }
}
