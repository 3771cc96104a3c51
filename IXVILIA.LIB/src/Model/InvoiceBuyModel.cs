/*
 * Maps purchase-invoice records between two database entity types and one model, searches and
 * inserts them with SQL text built by string concatenation, and writes them out as XML.
 * InvoiceBuyModel extends the MySQL entity. Its two constructors and the two _modelToEntities
 * overloads copy the same column list in each direction, and ConvertIEnumerate and the first
 * _loadData build model lists from either backend. Every database method branches on
 * _objSettings._oConnectionType.ConnectionType, choosing the mysql_ or mssql_ table, so that text
 * must be exactly "MySqlServer" or "SqlServer". _findKyXuatHoaHon turns a named period into
 * day-first date strings with the same character layout the filtering _loadData reads back by
 * position. _replaceSoHoaDon pads invoice numbers for both display and XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml;

using DevExpress.XtraEditors;

using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Find;
using IXVILIA.LIB.Library;
using static IXVILIA.LIB.Library.NumberUtils;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Inherits every column property of mysql_t_ihd_invoice_buy, so one model type serves both
    /// backends: the SQL Server entity is copied in and out field by field. The extra properties
    /// below exist only on the model. Clone gives a shallow copy for editing or list duplication.
    /// </summary>
    public class InvoiceBuyModel : mysql_t_ihd_invoice_buy, ICloneable
    {
        /// <summary>
        /// PathFileAttach, FK_ORIGINAL_INVOICE_ID, C_ORDER, Select and the two lists are not copied
        /// by the constructors, by _modelToEntities or by the INSERT builder, so they are lost on
        /// any round trip through the database and must be filled separately by whoever uses them.
        /// </summary>
        public String PathFileAttach { get; set; }
        public String FK_ORIGINAL_INVOICE_ID { get; set; }

        public int C_ORDER { get; set; }
          [StringLength(5)]
        public Boolean Select { get; set; }

        /// <summary>
        /// Clone uses MemberwiseClone, so a clone shares this list instance and listAttachFile with
        /// the original; adding or removing items on one is visible through the other.
        /// </summary>
        public List<GoodsRelateInvoiceBuyModel> _lstSanPham { get; set; }
        public List<AttachFileBuyModel> listAttachFile { get; set; }
        /// <summary>
        /// Read-only display form of C_INVOICE_NUMBER: a positive number is zero-padded to seven
        /// digits by _replaceSoHoaDon, while a null, zero, negative or unconvertible number gives
        /// an empty string rather than "0000000".
        /// </summary>
        public string Invoice_number_display
        {
            get
            {
                // The null test comes first so the conversion only runs on a value. Example: 123
                // passes the test and becomes "0000123"; 0 fails it and the getter returns "".
                if (C_INVOICE_NUMBER != null && NumberUtils._attemptConvertInt(C_INVOICE_NUMBER) > 0)
                {
                    // Convert.ToDecimal widens the stored number so it matches the decimal?
                    // parameter of _replaceSoHoaDon.
                    return _replaceSoHoaDon(Convert.ToDecimal(C_INVOICE_NUMBER));
                }
                else return "";
            }
        }
        /// <summary>
        /// Maps the stored C_PROCESS_INVOICE_STATUS code to a Vietnamese display label. Seven codes
        /// are recognised; the label text is shown to users as is.
        /// </summary>
        public string ProcessInvoiceStatusName
        {
            get
            {
                // Pre-set to the same label as "HD_GOC", so an empty, null or unrecognised status
                // code shows as that label instead of blank.
                string _information = "Hóa đơn gốc";
                // The code is normalised through vString._getValueToString before the comparison,
                // and matching is exact and case-sensitive.
                switch (vString._getValueToString(C_PROCESS_INVOICE_STATUS))
                {
                    case "HD_GOC":
                        _information = "Hóa đơn gốc";
                        break;
                    case "HD_BI_DIEU_CHINH":
                        _information = "Hóa đơn bị điều chỉnh";
                        break;
                    case "HD_DIEU_CHINH":
                        _information = "Hóa đơn điều chỉnh";
                        break;
                    case "HD_BI_THAY_THE":
                        _information = "Hóa đơn bị thay thế";
                        break;
                    case "HD_THAY_THE":
                        _information = "Hóa đơn thay thế";
                        break;
                    case "HD_XOA":
                        _information = "Hóa đơn xóa bỏ";
                        break;
                    case "HD_CHUYEN_DOI":
                        _information = "Hóa đơn chuyển đổi";
                        break;
                }
                return _information;
            }
        }
        /// <summary>
        /// Needed by the LINQ projection in _loadData, by _getInvoiceById and by callers that fill
        /// properties themselves.
        /// </summary>
        public InvoiceBuyModel() { }
        /// <summary>
        /// Builds a model from a MySQL row. Text columns go through vString._getValueToString while
        /// dates and numbers are assigned as they are, nullable values included. This column list
        /// must stay the same as the SQL Server constructor, both _modelToEntities overloads and
        /// the INSERT in _queryCreateInvoiceBuy; a column added in one place and not the others is
        /// silently dropped.
        /// </summary>
        public InvoiceBuyModel(mysql_t_ihd_invoice_buy _item)
        {
            PK_INVOICE = vString._getValueToString(_item.PK_INVOICE);
            C_FILE_NAME = vString._getValueToString(_item.C_FILE_NAME);
            C_SELLER_LEGAL_NAME = vString._getValueToString(_item.C_SELLER_LEGAL_NAME);
            C_TEMPLATE_CODE = vString._getValueToString(_item.C_TEMPLATE_CODE);
            C_INVOICE_SERIES = vString._getValueToString(_item.C_INVOICE_SERIES);
            C_SELLER_ADDRESS_LINE = vString._getValueToString(_item.C_SELLER_ADDRESS_LINE);
            // Dates and amounts keep their nullable types; a null here stays null and later
            // becomes SQL null in the INSERT or an omitted element in the XML.
            C_INVOICE_ISSUED_DATE = _item.C_INVOICE_ISSUED_DATE;
            C_SIGNED_DATE = _item.C_SIGNED_DATE;
            C_SUBMITTED_DATE = _item.C_SUBMITTED_DATE;
            C_INVOICE_NUMBER = _item.C_INVOICE_NUMBER;
            C_SELLER_TAXCODE = vString._getValueToString(_item.C_SELLER_TAXCODE);
            C_SELLER_MOBILE = vString._getValueToString(_item.C_SELLER_MOBILE);
            C_CURRENCY_CODE = vString._getValueToString(_item.C_CURRENCY_CODE);
            C_EXCHANG_RATE = _item.C_EXCHANG_RATE;
            C_SELLER_EMAIL = vString._getValueToString(_item.C_SELLER_EMAIL);
            C_PAYMENT_METHOD_NAME = vString._getValueToString(_item.C_PAYMENT_METHOD_NAME);
            C_ADJUSTMENT_TYPE = vString._getValueToString(_item.C_ADJUSTMENT_TYPE);
            C_BANK_NAME = vString._getValueToString(_item.C_BANK_NAME);
            C_NOTES = vString._getValueToString(_item.C_NOTES);
            C_LINK_FILE = vString._getValueToString(_item.C_LINK_FILE);
            C_VERIFY_INVOICE_CODE = vString._getValueToString(_item.C_VERIFY_INVOICE_CODE);
            C_TOTAL_DISCOUNT = _item.C_TOTAL_DISCOUNT;
            C_TOTAL = _item.C_TOTAL;
            C_TOTAL_VAT5 = _item.C_TOTAL_VAT5;
            C_TOTAL_VAT10 = _item.C_TOTAL_VAT10;
            C_TOTAL_VAT_OTHER = _item.C_TOTAL_VAT_OTHER;
            C_TOTAL_VAT = _item.C_TOTAL_VAT;
            C_TOTAL_PAYMENT = _item.C_TOTAL_PAYMENT;
            C_TOTAL_PAYMENT_WORD = vString._getValueToString(_item.C_TOTAL_PAYMENT_WORD);
            C_AUTO_VALUE_REVERSE = vString._getValueToString(_item.C_AUTO_VALUE_REVERSE);
            C_AUTO_VALUE = vString._getValueToString(_item.C_AUTO_VALUE);
            C_ORDER_SERVER = vString._getValueToString(_item.C_ORDER_SERVER);
            C_TOTAL_FOREIGN_CURRENCY = _item.C_TOTAL_FOREIGN_CURRENCY;
            C_TOTAL_NUMBER = _item.C_TOTAL_NUMBER;
            C_TOTAL_WITH_VAT = _item.C_TOTAL_WITH_VAT;
            C_TOTAL_OTHER = _item.C_TOTAL_OTHER;
            C_MONEY_TICKET = _item.C_MONEY_TICKET;
            C_MONEY_TICKET_RETURN = _item.C_MONEY_TICKET_RETURN;
            C_VAT_TICKET = _item.C_VAT_TICKET;
            C_TOTAL_VAT_TICKET = _item.C_TOTAL_VAT_TICKET;
            C_TOTAL_TICKET = _item.C_TOTAL_TICKET;
            C_XML_DATA = vString._getValueToString(_item.C_XML_DATA);
            C_PROCESS_INVOICE_STATUS = vString._getValueToString(_item.C_PROCESS_INVOICE_STATUS);
            C_ADD_INVOICE_FORM = vString._getValueToString(_item.C_ADD_INVOICE_FORM);
            C_INVOICE_TYPE = vString._getValueToString(_item.C_INVOICE_TYPE);
            C_INVOICE_NAME = vString._getValueToString(_item.C_INVOICE_NAME);
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_STRUCTURE_DECIMAL = vString._getValueToString(_item.C_STRUCTURE_DECIMAL);
            C_CREATE_DATE = _item.C_CREATE_DATE;
            FK_INVOICE_ID = vString._getValueToString(_item.FK_INVOICE_ID);
            C_CERTIFICATE_INFO = vString._getValueToString(_item.C_CERTIFICATE_INFO);
            C_DATA_SEND_SERVER = vString._getValueToString(_item.C_DATA_SEND_SERVER);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_USER = vString._getValueToString(_item.FK_USER);
            C_INVOICE_CODE = vString._getValueToString(_item.C_INVOICE_CODE);
        }
        /// <summary>
        /// Same copy as the MySQL constructor but from the SQL Server entity, so both backends
        /// yield identical models; any column change must be made in both.
        /// </summary>
        public InvoiceBuyModel(mssql_t_ihd_invoice_buy _item)
        {
            PK_INVOICE = vString._getValueToString(_item.PK_INVOICE);
            C_FILE_NAME = vString._getValueToString(_item.C_FILE_NAME);
            C_SELLER_LEGAL_NAME = vString._getValueToString(_item.C_SELLER_LEGAL_NAME);
            C_TEMPLATE_CODE = vString._getValueToString(_item.C_TEMPLATE_CODE);
            C_INVOICE_SERIES = vString._getValueToString(_item.C_INVOICE_SERIES);
            C_SELLER_ADDRESS_LINE = vString._getValueToString(_item.C_SELLER_ADDRESS_LINE);
            C_INVOICE_ISSUED_DATE = _item.C_INVOICE_ISSUED_DATE;
            C_SIGNED_DATE = _item.C_SIGNED_DATE;
            C_SUBMITTED_DATE = _item.C_SUBMITTED_DATE;
            C_INVOICE_NUMBER = _item.C_INVOICE_NUMBER;
            C_SELLER_TAXCODE = vString._getValueToString(_item.C_SELLER_TAXCODE);
            C_SELLER_MOBILE = vString._getValueToString(_item.C_SELLER_MOBILE);
            C_CURRENCY_CODE = vString._getValueToString(_item.C_CURRENCY_CODE);
            C_EXCHANG_RATE = _item.C_EXCHANG_RATE;
            C_SELLER_EMAIL = vString._getValueToString(_item.C_SELLER_EMAIL);
            C_PAYMENT_METHOD_NAME = vString._getValueToString(_item.C_PAYMENT_METHOD_NAME);
            C_ADJUSTMENT_TYPE = vString._getValueToString(_item.C_ADJUSTMENT_TYPE);
            C_BANK_NAME = vString._getValueToString(_item.C_BANK_NAME);
            C_NOTES = vString._getValueToString(_item.C_NOTES);
            C_LINK_FILE = vString._getValueToString(_item.C_LINK_FILE);
            C_VERIFY_INVOICE_CODE = vString._getValueToString(_item.C_VERIFY_INVOICE_CODE);
            C_TOTAL_DISCOUNT = _item.C_TOTAL_DISCOUNT;
            C_TOTAL = _item.C_TOTAL;
            C_TOTAL_VAT5 = _item.C_TOTAL_VAT5;
            C_TOTAL_VAT10 = _item.C_TOTAL_VAT10;
            C_TOTAL_VAT_OTHER = _item.C_TOTAL_VAT_OTHER;
            C_TOTAL_VAT = _item.C_TOTAL_VAT;
            C_TOTAL_PAYMENT = _item.C_TOTAL_PAYMENT;
            C_TOTAL_PAYMENT_WORD = vString._getValueToString(_item.C_TOTAL_PAYMENT_WORD);
            C_AUTO_VALUE_REVERSE = vString._getValueToString(_item.C_AUTO_VALUE_REVERSE);
            C_AUTO_VALUE = vString._getValueToString(_item.C_AUTO_VALUE);
            C_ORDER_SERVER = vString._getValueToString(_item.C_ORDER_SERVER);
            C_TOTAL_FOREIGN_CURRENCY = _item.C_TOTAL_FOREIGN_CURRENCY;
            C_TOTAL_NUMBER = _item.C_TOTAL_NUMBER;
            C_TOTAL_WITH_VAT = _item.C_TOTAL_WITH_VAT;
            C_TOTAL_OTHER = _item.C_TOTAL_OTHER;
            C_MONEY_TICKET = _item.C_MONEY_TICKET;
            C_MONEY_TICKET_RETURN = _item.C_MONEY_TICKET_RETURN;
            C_VAT_TICKET = _item.C_VAT_TICKET;
            C_TOTAL_VAT_TICKET = _item.C_TOTAL_VAT_TICKET;
            C_TOTAL_TICKET = _item.C_TOTAL_TICKET;
            C_XML_DATA = vString._getValueToString(_item.C_XML_DATA);
            C_PROCESS_INVOICE_STATUS = vString._getValueToString(_item.C_PROCESS_INVOICE_STATUS);
            C_ADD_INVOICE_FORM = vString._getValueToString(_item.C_ADD_INVOICE_FORM);
            C_INVOICE_TYPE = vString._getValueToString(_item.C_INVOICE_TYPE);
            C_INVOICE_NAME = vString._getValueToString(_item.C_INVOICE_NAME);
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_STRUCTURE_DECIMAL = vString._getValueToString(_item.C_STRUCTURE_DECIMAL);
            C_CREATE_DATE = _item.C_CREATE_DATE;
            FK_INVOICE_ID = vString._getValueToString(_item.FK_INVOICE_ID);
            C_CERTIFICATE_INFO = vString._getValueToString(_item.C_CERTIFICATE_INFO);
            C_DATA_SEND_SERVER = vString._getValueToString(_item.C_DATA_SEND_SERVER);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_USER = vString._getValueToString(_item.FK_USER);
            C_INVOICE_CODE = vString._getValueToString(_item.C_INVOICE_CODE);
        }
        /// <summary>
        /// Writes the model's columns into the MySQL entity the caller passes in and returns that
        /// same instance, so the caller can attach it to a context or update a tracked entity. No
        /// new entity is created and _in must not be null.
        /// </summary>
        public static mysql_t_ihd_invoice_buy _modelToEntities(InvoiceBuyModel _item, mysql_t_ihd_invoice_buy _in)
        {
            _in.PK_INVOICE = vString._getValueToString(_item.PK_INVOICE);
            _in.C_FILE_NAME = vString._getValueToString(_item.C_FILE_NAME);
            _in.C_SELLER_LEGAL_NAME = vString._getValueToString(_item.C_SELLER_LEGAL_NAME);
            _in.C_TEMPLATE_CODE = vString._getValueToString(_item.C_TEMPLATE_CODE);
            _in.C_INVOICE_SERIES = vString._getValueToString(_item.C_INVOICE_SERIES);
            _in.C_SELLER_ADDRESS_LINE = vString._getValueToString(_item.C_SELLER_ADDRESS_LINE);
            _in.C_INVOICE_ISSUED_DATE = _item.C_INVOICE_ISSUED_DATE;
            _in.C_SIGNED_DATE = _item.C_SIGNED_DATE;
            _in.C_SUBMITTED_DATE = _item.C_SUBMITTED_DATE;
            _in.C_INVOICE_NUMBER = _item.C_INVOICE_NUMBER;
            _in.C_SELLER_TAXCODE = vString._getValueToString(_item.C_SELLER_TAXCODE);
            _in.C_SELLER_MOBILE = vString._getValueToString(_item.C_SELLER_MOBILE);
            _in.C_CURRENCY_CODE = vString._getValueToString(_item.C_CURRENCY_CODE);
            _in.C_EXCHANG_RATE = _item.C_EXCHANG_RATE;
            _in.C_SELLER_EMAIL = vString._getValueToString(_item.C_SELLER_EMAIL);
            _in.C_PAYMENT_METHOD_NAME = vString._getValueToString(_item.C_PAYMENT_METHOD_NAME);
            _in.C_ADJUSTMENT_TYPE = vString._getValueToString(_item.C_ADJUSTMENT_TYPE);
            _in.C_BANK_NAME = vString._getValueToString(_item.C_BANK_NAME);
            _in.C_NOTES = vString._getValueToString(_item.C_NOTES);
            _in.C_LINK_FILE = vString._getValueToString(_item.C_LINK_FILE);
            _in.C_VERIFY_INVOICE_CODE = vString._getValueToString(_item.C_VERIFY_INVOICE_CODE);
            _in.C_TOTAL_DISCOUNT = _item.C_TOTAL_DISCOUNT;
            _in.C_TOTAL = _item.C_TOTAL;
            _in.C_TOTAL_VAT5 = _item.C_TOTAL_VAT5;
            _in.C_TOTAL_VAT10 = _item.C_TOTAL_VAT10;
            _in.C_TOTAL_VAT_OTHER = _item.C_TOTAL_VAT_OTHER;
            _in.C_TOTAL_VAT = _item.C_TOTAL_VAT;
            _in.C_TOTAL_PAYMENT = _item.C_TOTAL_PAYMENT;
            _in.C_TOTAL_PAYMENT_WORD = vString._getValueToString(_item.C_TOTAL_PAYMENT_WORD);
            _in.C_AUTO_VALUE_REVERSE = vString._getValueToString(_item.C_AUTO_VALUE_REVERSE);
            _in.C_AUTO_VALUE = vString._getValueToString(_item.C_AUTO_VALUE);
            _in.C_ORDER_SERVER = vString._getValueToString(_item.C_ORDER_SERVER);
            _in.C_TOTAL_FOREIGN_CURRENCY = _item.C_TOTAL_FOREIGN_CURRENCY;
            _in.C_TOTAL_NUMBER = _item.C_TOTAL_NUMBER;
            _in.C_TOTAL_WITH_VAT = _item.C_TOTAL_WITH_VAT;
            _in.C_TOTAL_OTHER = _item.C_TOTAL_OTHER;
            _in.C_MONEY_TICKET = _item.C_MONEY_TICKET;
            _in.C_MONEY_TICKET_RETURN = _item.C_MONEY_TICKET_RETURN;
            _in.C_VAT_TICKET = _item.C_VAT_TICKET;
            _in.C_TOTAL_VAT_TICKET = _item.C_TOTAL_VAT_TICKET;
            _in.C_TOTAL_TICKET = _item.C_TOTAL_TICKET;
            _in.C_XML_DATA = vString._getValueToString(_item.C_XML_DATA);
            _in.C_PROCESS_INVOICE_STATUS = vString._getValueToString(_item.C_PROCESS_INVOICE_STATUS);
            _in.C_ADD_INVOICE_FORM = vString._getValueToString(_item.C_ADD_INVOICE_FORM);
            _in.C_INVOICE_TYPE = vString._getValueToString(_item.C_INVOICE_TYPE);
            _in.C_INVOICE_NAME = vString._getValueToString(_item.C_INVOICE_NAME);
            _in.C_STATUS = vString._getValueToString(_item.C_STATUS);
            _in.C_STRUCTURE_DECIMAL = vString._getValueToString(_item.C_STRUCTURE_DECIMAL);
            _in.C_CREATE_DATE = _item.C_CREATE_DATE;
            _in.FK_INVOICE_ID = vString._getValueToString(_item.FK_INVOICE_ID);
            _in.C_CERTIFICATE_INFO = vString._getValueToString(_item.C_CERTIFICATE_INFO);
            _in.C_DATA_SEND_SERVER = vString._getValueToString(_item.C_DATA_SEND_SERVER);
            _in.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            _in.FK_USER = vString._getValueToString(_item.FK_USER);
            _in.C_INVOICE_CODE = vString._getValueToString(_item.C_INVOICE_CODE);
            // Returns the caller's object, which lets the call be used inline in an expression.
            return _in;
        }
        /// <summary>
        /// SQL Server twin of the method above, copying the same columns in the same way into the
        /// passed entity and returning it.
        /// </summary>
        public static mssql_t_ihd_invoice_buy _modelToEntities(InvoiceBuyModel _item, mssql_t_ihd_invoice_buy _in)
        {
            _in.PK_INVOICE = vString._getValueToString(_item.PK_INVOICE);
            _in.C_FILE_NAME = vString._getValueToString(_item.C_FILE_NAME);
            _in.C_SELLER_LEGAL_NAME = vString._getValueToString(_item.C_SELLER_LEGAL_NAME);
            _in.C_TEMPLATE_CODE = vString._getValueToString(_item.C_TEMPLATE_CODE);
            _in.C_INVOICE_SERIES = vString._getValueToString(_item.C_INVOICE_SERIES);
            _in.C_SELLER_ADDRESS_LINE = vString._getValueToString(_item.C_SELLER_ADDRESS_LINE);
            _in.C_INVOICE_ISSUED_DATE = _item.C_INVOICE_ISSUED_DATE;
            _in.C_SIGNED_DATE = _item.C_SIGNED_DATE;
            _in.C_SUBMITTED_DATE = _item.C_SUBMITTED_DATE;
            _in.C_INVOICE_NUMBER = _item.C_INVOICE_NUMBER;
            _in.C_SELLER_TAXCODE = vString._getValueToString(_item.C_SELLER_TAXCODE);
            _in.C_SELLER_MOBILE = vString._getValueToString(_item.C_SELLER_MOBILE);
            _in.C_CURRENCY_CODE = vString._getValueToString(_item.C_CURRENCY_CODE);
            _in.C_EXCHANG_RATE = _item.C_EXCHANG_RATE;
            _in.C_SELLER_EMAIL = vString._getValueToString(_item.C_SELLER_EMAIL);
            _in.C_PAYMENT_METHOD_NAME = vString._getValueToString(_item.C_PAYMENT_METHOD_NAME);
            _in.C_ADJUSTMENT_TYPE = vString._getValueToString(_item.C_ADJUSTMENT_TYPE);
            _in.C_BANK_NAME = vString._getValueToString(_item.C_BANK_NAME);
            _in.C_NOTES = vString._getValueToString(_item.C_NOTES);
            _in.C_LINK_FILE = vString._getValueToString(_item.C_LINK_FILE);
            _in.C_VERIFY_INVOICE_CODE = vString._getValueToString(_item.C_VERIFY_INVOICE_CODE);
            _in.C_TOTAL_DISCOUNT = _item.C_TOTAL_DISCOUNT;
            _in.C_TOTAL = _item.C_TOTAL;
            _in.C_TOTAL_VAT5 = _item.C_TOTAL_VAT5;
            _in.C_TOTAL_VAT10 = _item.C_TOTAL_VAT10;
            _in.C_TOTAL_VAT_OTHER = _item.C_TOTAL_VAT_OTHER;
            _in.C_TOTAL_VAT = _item.C_TOTAL_VAT;
            _in.C_TOTAL_PAYMENT = _item.C_TOTAL_PAYMENT;
            _in.C_TOTAL_PAYMENT_WORD = vString._getValueToString(_item.C_TOTAL_PAYMENT_WORD);
            _in.C_AUTO_VALUE_REVERSE = vString._getValueToString(_item.C_AUTO_VALUE_REVERSE);
            _in.C_AUTO_VALUE = vString._getValueToString(_item.C_AUTO_VALUE);
            _in.C_ORDER_SERVER = vString._getValueToString(_item.C_ORDER_SERVER);
            _in.C_TOTAL_FOREIGN_CURRENCY = _item.C_TOTAL_FOREIGN_CURRENCY;
            _in.C_TOTAL_NUMBER = _item.C_TOTAL_NUMBER;
            _in.C_TOTAL_WITH_VAT = _item.C_TOTAL_WITH_VAT;
            _in.C_TOTAL_OTHER = _item.C_TOTAL_OTHER;
            _in.C_MONEY_TICKET = _item.C_MONEY_TICKET;
            _in.C_MONEY_TICKET_RETURN = _item.C_MONEY_TICKET_RETURN;
            _in.C_VAT_TICKET = _item.C_VAT_TICKET;
            _in.C_TOTAL_VAT_TICKET = _item.C_TOTAL_VAT_TICKET;
            _in.C_TOTAL_TICKET = _item.C_TOTAL_TICKET;
            _in.C_XML_DATA = vString._getValueToString(_item.C_XML_DATA);
            _in.C_PROCESS_INVOICE_STATUS = vString._getValueToString(_item.C_PROCESS_INVOICE_STATUS);
            _in.C_ADD_INVOICE_FORM = vString._getValueToString(_item.C_ADD_INVOICE_FORM);
            _in.C_INVOICE_TYPE = vString._getValueToString(_item.C_INVOICE_TYPE);
            _in.C_INVOICE_NAME = vString._getValueToString(_item.C_INVOICE_NAME);
            _in.C_STATUS = vString._getValueToString(_item.C_STATUS);
            _in.C_STRUCTURE_DECIMAL = vString._getValueToString(_item.C_STRUCTURE_DECIMAL);
            _in.C_CREATE_DATE = _item.C_CREATE_DATE;
            _in.FK_INVOICE_ID = vString._getValueToString(_item.FK_INVOICE_ID);
            _in.C_CERTIFICATE_INFO = vString._getValueToString(_item.C_CERTIFICATE_INFO);
            _in.C_DATA_SEND_SERVER = vString._getValueToString(_item.C_DATA_SEND_SERVER);
            _in.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            _in.FK_USER = vString._getValueToString(_item.FK_USER);
            _in.C_INVOICE_CODE = vString._getValueToString(_item.C_INVOICE_CODE);
            return _in;
        }
        /// <summary>
        /// MemberwiseClone copies fields one level deep: strings and nullable values are
        /// independent afterwards, but the goods and attachment lists are shared references.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
        /// <summary>
        /// Returns a new list whose elements are shallow clones, so edits to top-level fields of
        /// the copies do not reach the originals. A null input gives an empty list, not null.
        /// </summary>
        public static List<InvoiceBuyModel> _cloneList(List<InvoiceBuyModel> lst)
        {
            List<InvoiceBuyModel> _lst = new List<InvoiceBuyModel>();
            if (lst != null) foreach (InvoiceBuyModel p in lst) _lst.Add((InvoiceBuyModel)p.Clone());
            return _lst;
        }

        /// <summary>
        /// Loads the whole invoice table of the active backend into memory and converts each row
        /// with the matching constructor. An unrecognised ConnectionType skips both cases and
        /// returns an empty list.
        /// </summary>
        public static List<InvoiceBuyModel> _loadData(objSettings _objSettings)
        {
            try
            {
                List<InvoiceBuyModel> _lst = new List<InvoiceBuyModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities mysql_db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // ToList runs the query immediately and materialises every row, so the
                        // cost grows with the table size.
                        List<mysql_t_ihd_invoice_buy> _lstMysqlInvoice = mysql_db.mysql_t_ihd_invoice_buy.ToList();
                        _lst = ConvertIEnumerate(_lstMysqlInvoice);
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities mssql_db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_ihd_invoice_buy> _lstMssqlInvoice = mssql_db.mssql_t_ihd_invoice_buy.ToList();
                        _lst = ConvertIEnumerate(_lstMssqlInvoice);
                        break;
                }
                return _lst;
            }
            catch (Exception ex)
            {
                // A bare throw rethrows with the original stack trace, so database errors reach
                // the caller unchanged, unlike the filtering overload, which swallows them.
                throw;
            }
        }

        /// <summary>
        /// Builds one SELECT from the FindInvoice criteria and returns matching invoices with only
        /// the 17 listed columns filled. Filter values are rewritten into SQL fragments, a date
        /// window is computed, a backend-specific FROM and paging clause is added, the text runs
        /// through Db._querySqlStringDataSet, and rows are mapped by name. Any exception, including
        /// an invalid comparison operator or a column type mismatch, ends in an empty list.
        /// </summary>
        public static List<InvoiceBuyModel> _loadData(objSettings _objSettings, FindInvoice _find, List<CustomerModel> lstCustomer, string[] _arrNhomQuyen)
        {
            try
            {
                List<InvoiceBuyModel> _lstInvoice = new List<InvoiceBuyModel>();
                DataTable _dt = new DataTable();
                // The default date is written to the object the caller passed in, before the clone
                // below, so this one change is visible to the caller.
                if (_find._dteCurent == default(DateTime)) _find._dteCurent = DateTime.Now;
                Boolean kiemtratukhoa = false;
                // All later rewrites of the criteria act on the object returned by Clone, so
                // quoting such as "'A','B'" is applied to that object only.
                _find = (FindInvoice)_find.Clone();
                // Converted before TuKhoa is normalised. A nonzero result later makes the keyword
                // match on invoice number or tax code; zero makes it a seller-name filter instead.
                decimal _tukhoa = _attemptConvertDecimal(_find.TuKhoa);
                _find.TenKhachHang = vString._getValueToString(_find.TenKhachHang);
                _find.TuKhoa = vString._getValueToString(_find.TuKhoa);
                _find.MaSoThue = vString._getValueToString(_find.MaSoThue);
                _find.SoHoaDonXacThuc = vString._getValueToString(_find.SoHoaDonXacThuc);
                // Turns a comma list into a quoted SQL IN list: after the special-character step,
                // "A, B" becomes "'A','B'" once commas become "','", spaces are dropped and outer
                // quotes are added. The result is used at the C_ADD_INVOICE_FORM filter.
                if (vString._getValueToString(_find.HinhThucThem).Length > 0) _find.HinhThucThem = "'" + vString._getValueToStringSpecial(_objSettings, _find.HinhThucThem).Replace(",", "','").Replace(" ", "") + "'";
                // This list is split on semicolons, not commas, and spaces are kept: "X;Y" becomes
                // "'X','Y'".
                if (vString._getValueToString(_find.TrangThai).Length > 0) _find.TrangThai = "'" + _find.TrangThai.Replace(";", "','") + "'";
                // Same quoting as HinhThucThem; the result feeds the C_PROCESS_INVOICE_STATUS IN
                // clause further down.
                if (vString._getValueToString(_find.TrangThaiXuLyHoaDon).Length > 0) _find.TrangThaiXuLyHoaDon = "'" + vString._getValueToStringSpecial(_objSettings, _find.TrangThaiXuLyHoaDon).Replace(",", "','").Replace(" ", "") + "'";
                // These three lists are quoted the same way but without the special-character
                // step; only commas and spaces are rewritten.
                if (vString._getValueToString(_find.MaPhongBan).Length > 0) _find.MaPhongBan = "'" + _find.MaPhongBan.Replace(",", "','").Replace(" ", "") + "'";
                if (vString._getValueToString(_find.MaDoiTuong).Length > 0) _find.MaDoiTuong = "'" + _find.MaDoiTuong.Replace(",", "','").Replace(" ", "") + "'";
                if (vString._getValueToString(_find.MaThanhToanBHYT).Length > 0) _find.MaThanhToanBHYT = "'" + _find.MaThanhToanBHYT.Replace(",", "','").Replace(" ", "") + "'";
                // Wraps the value in semicolons, so "A" becomes ";A;".
                if (vString._getValueToString(_find.LoaiHoaDon) != "") _find.LoaiHoaDon = ";" + _find.LoaiHoaDon + ";";
                // PkUsername is quoted into the same "'a','b'" form as the lists above.
                if (vString._getValueToString(_find.PkUsername) != "") _find.PkUsername = "'" + _find.PkUsername.Replace(",", "','").Replace(" ", "") + "'";
                // These two are only stripped of spaces, not quoted.
                if (vString._getValueToString(_find.TrangThaiGuiHD) != "") _find.TrangThaiGuiHD = _find.TrangThaiGuiHD.Replace(" ", "");
                if (vString._getValueToString(_find.TyLeMienGiam) != "") _find.TyLeMienGiam = _find.TyLeMienGiam.Replace(" ", "");
                // default(DateTime) is the start of year 1, so adding 2016 years gives the start
                // of year 2017. This is the lower bound when no valid TuNgay is given.
                DateTime min = default(DateTime);
                min = min.AddYears(2016);
                DateTime start = min;
                // Upper bound when no valid DenNgay is given: the current time plus 100 years.
                DateTime end = DateTime.Now.AddYears(100);
                string _s = "";
                string _d = "";
                // A 10-character TuNgay is read by fixed position as day (0-1), month (3-4) and
                // year (6-9) and rebuilt as yyyy-MM-dd at midnight. Only positions matter, so any
                // separator character works; other lengths add no lower bound.
                if (vString._getValueToString(_find.TuNgay).Length == 10) _s = _find.TuNgay.Substring(6, 4) + "-" + _find.TuNgay.Substring(3, 2) + "-" + _find.TuNgay.Substring(0, 2) + " 00:00:00.000";
                // The 16-character form also carries hour at 11-12 and minute at 14-15; seconds
                // are set to 00 so the bound starts at the first second of that minute.
                if (vString._getValueToString(_find.TuNgay).Length == 16) _s = _find.TuNgay.Substring(6, 4) + "-" + _find.TuNgay.Substring(3, 2) + "-" + _find.TuNgay.Substring(0, 2) + " " + _find.TuNgay.Substring(11, 2) + ":" + _find.TuNgay.Substring(14, 2) + ":00.000";
                // The end date is pushed to 23:59:59 so that whole day is included by the later <=
                // comparison.
                if (vString._getValueToString(_find.DenNgay).Length == 10) _d = _find.DenNgay.Substring(6, 4) + "-" + _find.DenNgay.Substring(3, 2) + "-" + _find.DenNgay.Substring(0, 2) + " 23:59:59.000";
                // With a time, the end is the last second of the given minute, so that minute is
                // inclusive.
                if (vString._getValueToString(_find.DenNgay).Length == 16) _d = _find.DenNgay.Substring(6, 4) + "-" + _find.DenNgay.Substring(3, 2) + "-" + _find.DenNgay.Substring(0, 2) + " " + _find.DenNgay.Substring(11, 2) + ":" + _find.DenNgay.Substring(14, 2) + ":59.000";
                // TryParseExact sets start to default(DateTime) when it fails, which is why start
                // must be set back to the year-2017 floor here; without this reset a bad TuNgay
                // would silently mean year 1.
                if (_s.Length > 0 && !DateTime.TryParseExact(_s, "yyyy-MM-dd HH:mm:ss.fff", null, DateTimeStyles.None, out start))
                {
                    min = default(DateTime);
                    start = min.AddYears(2016);
                }
                // Same reason for the upper bound: a failed parse would leave end at year 1 and
                // match nothing, so it is reset to the far-future default.
                if (_d.Length > 0 && !DateTime.TryParseExact(_d, "yyyy-MM-dd HH:mm:ss.fff", null, DateTimeStyles.None, out end)) end = DateTime.Now.AddYears(100);
                // Checks whether at least one stored seller name contains TuKhoa, ignoring case.
                // The flag only matters at the seller-name filter, which is added when the keyword
                // is non-numeric and this lookup found a row. An unknown ConnectionType leaves it
                // false.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities mysql_Hoadon = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // FirstOrDefault loads at most one entity; only its existence is used.
                        // Both sides are upper-cased so the contains test ignores case.
                        mysql_t_ihd_invoice_buy mysql_iHoadon = mysql_Hoadon.mysql_t_ihd_invoice_buy.Where(p => p.C_SELLER_LEGAL_NAME.ToUpper().Contains(_find.TuKhoa.ToUpper())).FirstOrDefault();
                        if (mysql_iHoadon != null) kiemtratukhoa = true;
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities mssql_Hoadon = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        mssql_t_ihd_invoice_buy mssql_iHoadon = mssql_Hoadon.mssql_t_ihd_invoice_buy.Where(p => p.C_SELLER_LEGAL_NAME.ToUpper().Contains(_find.TuKhoa.ToUpper())).FirstOrDefault();
                        if (mssql_iHoadon != null) kiemtratukhoa = true;
                        break;
                }
                // These 17 columns are exactly the ones read back in the row mapping below; a
                // column added here also needs a matching Field<T> line there, and any property
                // not listed stays at its default in the result.
                string sqlQuery = "SELECT PK_INVOICE, \n";
                sqlQuery += "C_INVOICE_NUMBER, \n";
                sqlQuery += "C_TEMPLATE_CODE, \n";
                sqlQuery += "C_INVOICE_SERIES, \n";
                sqlQuery += "C_INVOICE_ISSUED_DATE, \n";
                sqlQuery += "C_SELLER_TAXCODE, \n";
                sqlQuery += "C_SELLER_LEGAL_NAME, \n";
                sqlQuery += "C_TOTAL_PAYMENT, \n";
                sqlQuery += "C_PROCESS_INVOICE_STATUS, \n";
                sqlQuery += "C_NOTES, \n";
                sqlQuery += "C_SELLER_ADDRESS_LINE, \n";
                sqlQuery += "C_CURRENCY_CODE, \n";
                sqlQuery += "C_EXCHANG_RATE, \n";
                sqlQuery += "C_TOTAL_DISCOUNT, \n";
                sqlQuery += "C_TOTAL, \n";
                sqlQuery += "C_TOTAL_VAT, \n";
                sqlQuery += "C_ADD_INVOICE_FORM \n";

                // MySQL selects directly from the table, and its paging is done later with LIMIT.
                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                {
                    sqlQuery += " FROM mysql_t_ihd_invoice_buy Where \n";
                }
                else if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                {
                    // For SQL Server paging, the inner query numbers rows by C_CREATE_DATE then
                    // C_INVOICE_ISSUED_DATE, both newest first, as "row"; the outer query filters
                    // on that column. A negative PageNumber uses a plain subquery, so the closing
                    // "a" alias is still valid.
                    if (_find.PageNumber >= 0)
                        sqlQuery += " FROM ( SELECT *, ROW_NUMBER() OVER \n(ORDER BY C_CREATE_DATE DESC,\n C_INVOICE_ISSUED_DATE DESC) as row \n FROM mssql_t_ihd_invoice_buy Where \n";
                    else
                        sqlQuery += " FROM ( SELECT * FROM mssql_t_ihd_invoice_buy Where \n";
                }
                // Each branch opens exactly one "(" that stays open, and every later "And" filter
                // lands inside it. It is closed by " ))" for SQL Server (the other parenthesis
                // ends the subquery) or by ")" for MySQL, so any new branch must also leave
                // exactly one open.
                switch (vString._getValueToString(_find.TheoNgay))
                {
                    case "NGAY_TAO":
                        // Bounds are written with the invariant culture so digits and separators
                        // do not depend on the machine's regional settings.
                        sqlQuery += " (C_CREATE_DATE >= '" + start.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + "' \n";
                        sqlQuery += " And C_CREATE_DATE <= '" + end.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + "' \n";
                        break;
                    case "NGAY_HOA_DON":
                        sqlQuery += " (C_INVOICE_ISSUED_DATE >= '" + start.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + "' \n";
                        sqlQuery += " And C_INVOICE_ISSUED_DATE <= '" + end.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + "' \n";
                        break;
                    // With no or an unknown TheoNgay, invoices without a number (zero, empty or
                    // null) are filtered by creation date, and numbered ones by issue date.
                    // Parenthesis count: three open, two closed, one opened, two closed, leaving
                    // one open like the other branches.
                    default:
                        sqlQuery += " (((C_CREATE_DATE >= '" + start.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + "' \n";
                        sqlQuery += " And C_CREATE_DATE <= '" + end.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + "' And (C_INVOICE_NUMBER <= 0 or C_INVOICE_NUMBER = '' or C_INVOICE_NUMBER is null)) \n";

                        sqlQuery += " or (C_INVOICE_ISSUED_DATE >= '" + start.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + "' \n";
                        sqlQuery += " And C_INVOICE_ISSUED_DATE <= '" + end.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + "'";
                        sqlQuery += " And C_INVOICE_NUMBER > 0)) \n";
                        break;
                }
                //theo số tiền
                if (_find.TuSo != null)
                {
                    // The operator text must pass _getComparisonOperator, which throws on anything
                    // else, and the throw ends in an empty result. Example: ToanTuSoSanhTuSo ">="
                    // and an amount of 1500.5 append " And C_TOTAL_PAYMENT >= 1500.5", the
                    // invariant culture keeping '.' as the decimal mark.
                    sqlQuery += " And C_TOTAL_PAYMENT " + _getComparisonOperator(_find.ToanTuSoSanhTuSo) + " " + _attemptConvertDecimal(_find.TuSo).ToString(CultureInfo.InvariantCulture);
                }
                if (_find.DenSo != null)
                {
                    // Second amount bound with its own operator, so an amount range can combine
                    // two comparisons, such as ">=" here and "<=" there.
                    sqlQuery += " And C_TOTAL_PAYMENT " + _getComparisonOperator(_find.ToanTuSoSanhDenSo) + " " + _attemptConvertDecimal(_find.DenSo).ToString(CultureInfo.InvariantCulture);
                }
                if (vString._getValueToString(_find.FromNumberInvoice) != "")
                {
                    // Inclusive invoice-number range, lower end.
                    sqlQuery += " And C_INVOICE_NUMBER >= " + _attemptConvertDecimal(_find.FromNumberInvoice);
                }
                if (vString._getValueToString(_find.ToNumberInvoice) != "")
                {
                    // Inclusive invoice-number range, upper end.
                    sqlQuery += " And C_INVOICE_NUMBER <= " + _attemptConvertDecimal(_find.ToNumberInvoice);
                }
                if (vString._getValueToString(_find.TrangThaiXuLyHoaDon) != "")
                {
                    // Uses the quoted list built at the start, so TrangThaiXuLyHoaDon already has
                    // the form "'A','B'".
                    sqlQuery += " And (C_PROCESS_INVOICE_STATUS in (" + _find.TrangThaiXuLyHoaDon + "))";
                }

                // The N prefix makes SQL Server treat the pattern as Unicode so accented names
                // match; the value passes through vString._getValueToStringSpecial before being
                // placed inside the quotes.
                if (vString._getValueToString(_find.TenKhachHang).Length > 0) sqlQuery += " And (C_SELLER_LEGAL_NAME  LIKE N'%" + vString._getValueToStringSpecial(_objSettings, _find.TenKhachHang) + "%') \n";
                // Keyword as seller name, only when the keyword is non-numeric and the earlier
                // lookup found a matching seller. If no seller contains it, this filter is left
                // out, and a non-numeric keyword then does not narrow the results.
                if (vString._getValueToString(_find.TuKhoa).Length > 0 && _tukhoa == 0 && kiemtratukhoa) sqlQuery += " And (C_SELLER_LEGAL_NAME  LIKE N'%" + vString._getValueToStringSpecial(_objSettings, _find.TuKhoa) + "%') \n";
                if (vString._getValueToString(_find.MauHoaDon).Length > 0) sqlQuery += " And C_TEMPLATE_CODE  LIKE '%" + vString._getValueToStringSpecial(_objSettings, _find.MauHoaDon) + "%' \n";
                if (vString._getValueToString(_find.KyHieu).Length > 0) sqlQuery += " And C_INVOICE_SERIES LIKE '%" + vString._getValueToStringSpecial(_objSettings, _find.KyHieu) + "%' \n";
                // Uses the IN list prepared at the start, such as "'A','B'".
                if (vString._getValueToString(_find.HinhThucThem).Length > 0) sqlQuery += " And C_ADD_INVOICE_FORM in (" + _find.HinhThucThem + ") \n";
                // A numeric keyword matches either the exact invoice number or any tax code
                // containing it. Example: keyword "123" matches invoice number 123 or a tax code
                // containing "123".
                if (_tukhoa > 0)
                {
                    sqlQuery += " And (C_INVOICE_NUMBER = " + _tukhoa + " Or C_SELLER_TAXCODE  LIKE '%" + vString._getValueToStringSpecial(_objSettings, _find.TuKhoa) + "%') \n";
                }
                // Exact invoice-number filter; SoHoaDon of zero or less adds nothing.
                if (_find.SoHoaDon > 0) sqlQuery += " And C_INVOICE_NUMBER  = " + _find.SoHoaDon + " \n";
                // Closes the date-condition parenthesis and the FROM subquery, which must carry an
                // alias (here "a").
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer") sqlQuery += " )) a  \n";

                //loc theo phan trang
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer" && _find.PageNumber >= 0)
                {
                    // Page 0 takes the first PageSize*5+1 rows; with PageSize 20 that is rows 1 to
                    // 101. Page n takes one row more than a page from (n-1)*PageSize: with
                    // PageSize 20 and page 2, rows 21 to 41.
                    if (_find.PageNumber == 0) sqlQuery += " where row > 0 and row <= " + (_find.PageSize * 5 + 1) + " \n";
                    else if (_find.PageNumber > 0) sqlQuery += " where row > " + (_find.PageNumber - 1) * _find.PageSize + " and row <= " + ((_find.PageNumber - 1) * _find.PageSize + _find.PageSize + 1) + " \n";
                    else return new List<InvoiceBuyModel>();
                }
                //order by
                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                {
                    // MySQL has no subquery wrapper, so this ")" closes only the parenthesis left
                    // open by the date condition.
                    sqlQuery += ")";
                    sqlQuery += " Order by C_INVOICE_ISSUED_DATE DESC, C_INVOICE_NUMBER DESC, C_CREATE_DATE DESC \n";
                }
                else
                        sqlQuery += " Order by C_INVOICE_ISSUED_DATE DESC, C_INVOICE_NUMBER DESC,C_CREATE_DATE DESC";
                //loc theo phan trang
                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer" && _find.PageNumber >= 0)
                {
                    // MySQL paging mirrors SQL Server: page 0 gives PageSize*5+1 rows, and page n
                    // skips (n-1)*PageSize rows then takes PageSize+1. Example: PageSize 20 and
                    // page 3 give "limit 40,21".
                    if (_find.PageNumber == 0) sqlQuery += " limit " + (_find.PageSize * 5 + 1) + ";";
                    else if (_find.PageNumber > 0) sqlQuery += " limit " + (_find.PageNumber - 1) * _find.PageSize + "," + (_find.PageSize + 1) + ";";
                    else return new List<InvoiceBuyModel>();
                }

                // The whole text goes to the helper in one call; a null DataTable leaves the empty
                // list as the result.
                _dt = Db._querySqlStringDataSet(_objSettings, sqlQuery);
                if (_dt != null)
                {
                    // Field<T> needs the column's runtime type to match T exactly (for example int
                    // for C_INVOICE_NUMBER, decimal for amounts); a mismatch throws and ends in
                    // the empty list returned from the catch.
                    _lstInvoice = (from row in _dt.AsEnumerable()
                                   select new InvoiceBuyModel()
                                   {
                                       PK_INVOICE = row.Field<string>("PK_INVOICE"),
                                       C_INVOICE_NUMBER = row.Field<int?>("C_INVOICE_NUMBER"),
                                       C_TEMPLATE_CODE = row.Field<string>("C_TEMPLATE_CODE"),
                                       C_INVOICE_SERIES = row.Field<string>("C_INVOICE_SERIES"),
                                       C_INVOICE_ISSUED_DATE = row.Field<DateTime?>("C_INVOICE_ISSUED_DATE"),
                                       C_SELLER_TAXCODE = row.Field<string>("C_SELLER_TAXCODE"),
                                       C_SELLER_LEGAL_NAME = row.Field<string>("C_SELLER_LEGAL_NAME"),
                                       C_TOTAL_PAYMENT = row.Field<decimal?>("C_TOTAL_PAYMENT"),
                                       C_PROCESS_INVOICE_STATUS = row.Field<string>("C_PROCESS_INVOICE_STATUS"),
                                       C_NOTES = row.Field<string>("C_NOTES"),
                    
                                       C_ADD_INVOICE_FORM = row.Field<string>("C_ADD_INVOICE_FORM"),
                                       C_SELLER_ADDRESS_LINE = row.Field<string>("C_SELLER_ADDRESS_LINE"),
                                       C_CURRENCY_CODE = row.Field<string>("C_CURRENCY_CODE"),
                                       C_EXCHANG_RATE = row.Field<decimal?>("C_EXCHANG_RATE"),
                                       C_TOTAL_DISCOUNT = row.Field<decimal?>("C_TOTAL_DISCOUNT"),
                                       C_TOTAL = row.Field<decimal?>("C_TOTAL"),
                                       C_TOTAL_VAT = row.Field<decimal?>("C_TOTAL_VAT")
                                   })
                                  .ToList();
                }

                return _lstInvoice;
            }
            catch (Exception _ex)
            {
                // The exception text is only kept in a local, and an empty list is returned, so
                // for the caller a failure looks the same as no matching invoices.
                var ex = _ex.ToString();
                return new List<InvoiceBuyModel>();
            }
        }

        /// <summary>
        /// Passes one of seven fixed comparison operators through after trimming, so " &gt;= "
        /// gives "&gt;="; any other text, including empty, throws ArgumentException naming "op".
        /// </summary>
        private static string _getComparisonOperator(string op)
        {
            string o = vString._getValueToString(op).Trim();
            switch (o)
            {
                case "=":
                case "<":
                case ">":
                case "<=":
                case ">=":
                case "<>":
                case "!=":
                    return o;
                default:
                    throw new ArgumentException("Invalid comparison operator.", "op");
            }
        }

        /// <summary>
        /// Returns a path that does not yet exist by adding "(1)", "(2)" and so on before the
        /// extension. Example: if "a.xml" and "a(1).xml" both exist in the folder, it returns
        /// "a(2).xml". The file is not created, so another writer can still take the name between
        /// this check and use.
        /// </summary>
        public static string _getOutputNameSafe(string file)
        {
            string extension = Path.GetExtension(file);
            string folder = Path.GetDirectoryName(file);
            string name = Path.GetFileNameWithoutExtension(file);
            string destino;
            string ext = String.Empty;
            int num = 0;
            // The assignment inside the condition rebuilds the candidate on each pass; the loop
            // stops at the first name File.Exists reports as absent.
            while (File.Exists(destino = (folder + '\\') + name + ext + extension))
            {
                num++;
                ext = "(" + num + ")";
            }
            return destino;

        }
        /// <summary>
        /// Looks up one invoice by primary key on the active backend. It never returns null: when
        /// no row matches, or ConnectionType is unknown, the result is a new model with default
        /// values, so callers must test a field such as PK_INVOICE to tell the cases apart.
        /// </summary>
        public static InvoiceBuyModel _getInvoiceById(objSettings _objSettings, string invoiceId)
        {
            InvoiceBuyModel _item = new InvoiceBuyModel();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    mysql_ihoadonEntities mysql_db = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                    mysql_t_ihd_invoice_buy mysql_entity = mysql_db.mysql_t_ihd_invoice_buy.Where(p => p.PK_INVOICE == invoiceId).FirstOrDefault();
                    if (mysql_entity != null)
                    {
                        // CloneObject._copyPropertiesTo fills the model from the entity by
                        // property, unlike the hand-written constructors used by
                        // ConvertIEnumerate.
                        _item = CloneObject._copyPropertiesTo<mysql_t_ihd_invoice_buy, InvoiceBuyModel>(mysql_entity, _item);
                        return _item;
                    }
                    break;
                case "SqlServer":
                    mssql_ihoadonEntities mssql_db = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                    mssql_t_ihd_invoice_buy mssql_entity = mssql_db.mssql_t_ihd_invoice_buy.Where(p => p.PK_INVOICE == invoiceId).FirstOrDefault();
                    if (mssql_entity != null)
                    {
                        _item = CloneObject._copyPropertiesTo<mssql_t_ihd_invoice_buy, InvoiceBuyModel>(mssql_entity, _item);
                        return _item;
                    }
                    break;
            }
            return _item;
        }
        /// <summary>
        /// Sets tungay and denngay to the first and last day of a named period relative to
        /// _dteCurrent, both formatted dd/MM/yyyy, a 10-character form that _loadData reads back by
        /// position. An unknown code leaves both ref strings as they were.
        /// </summary>
        public static void _findKyXuatHoaHon(DateTime _dteCurrent, string kyhoadon, ref string tungay, ref string denngay)
        {
            // Current month, used by the quarter cases to pick a three-month block.
            int thang;
            switch (vString._getValueToString(kyhoadon))
            {
                //ngay
                case "HOM_NAY":
                    tungay = _dteCurrent.ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.ToString("dd/MM/yyyy");
                    break;
                ///tuan
                case "TUAN_NAY":
                    // Monday of the current week: Sunday (DayOfWeek 0) is treated as day 7, so the
                    // offset is 1 minus the day number. Example: Wednesday is 3, giving
                    // AddDays(-2); Sunday gives AddDays(-6). Both land on Monday.
                    tungay = _dteCurrent.AddDays(-(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek) + 1).ToString("dd/MM/yyyy");
                    // The end is six days after that Monday, less one second, then formatted as a
                    // date only.
                    denngay = _dteCurrent.AddDays(-(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek) + 1).AddDays(6).AddSeconds(-1).ToString("dd/MM/yyyy");
                    break;
                case "DAU_TUAN_DEN_HIEN_TAI":
                    tungay = _dteCurrent.AddDays(-(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek) + 1).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.ToString("dd/MM/yyyy");
                    break;
                //thang
                case "THANG_NAY":
                    // DaysInMonth gives the last day for any month length, including February in
                    // leap years.
                    tungay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, DateTime.DaysInMonth(_dteCurrent.Year, _dteCurrent.Month)).ToString("dd/MM/yyyy");
                    break;
                case "DAU_THANG_DEN_HIEN_TAI":
                    tungay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, 1).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.ToString("dd/MM/yyyy");
                    break;
                //quy
                case "QUY_NAY":
                    // Four independent tests instead of else-if; exactly one matches since month
                    // is 1 to 12.
                    thang = _dteCurrent.Month;
                    if (thang >= 1 && thang <= 3)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 3, 31).ToString("dd/MM/yyyy");
                    }
                    if (thang >= 4 && thang <= 6)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 4, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 6, 30).ToString("dd/MM/yyyy");
                    }
                    if (thang >= 7 && thang <= 9)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 7, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 9, 30).ToString("dd/MM/yyyy");
                    }
                    if (thang >= 10 && thang <= 12)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 10, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 12, 31).ToString("dd/MM/yyyy");
                    }
                    break;
                case "DAU_QUY_DEN_HIEN_TAI":
                    // Integer division maps a month to its quarter's first month: month 8 gives
                    // (7/3)*3+1 = 7, and month 3 gives (2/3)*3+1 = 1.
                    tungay = new DateTime(_dteCurrent.Year, (_dteCurrent.Month - 1) / 3 * 3 + 1, 1).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.ToString("dd/MM/yyyy");
                    break;
                case "QUYI":
                    // QUYI to QUYIV always name quarters of _dteCurrent's year, whatever the
                    // current month is.
                    tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 3, DateTime.DaysInMonth(_dteCurrent.Year, 3)).ToString("dd/MM/yyyy");
                    break;
                case "QUYII":
                    tungay = new DateTime(_dteCurrent.Year, 4, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 6, DateTime.DaysInMonth(_dteCurrent.Year, 6)).ToString("dd/MM/yyyy");
                    break;
                case "QUYIII":
                    tungay = new DateTime(_dteCurrent.Year, 7, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 9, DateTime.DaysInMonth(_dteCurrent.Year, 9)).ToString("dd/MM/yyyy");
                    break;
                case "QUYIV":
                    tungay = new DateTime(_dteCurrent.Year, 10, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 12, DateTime.DaysInMonth(_dteCurrent.Year, 12)).ToString("dd/MM/yyyy");
                    break;
                ///nam
                case "NAM_NAY":
                    tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 12, 31).ToString("dd/MM/yyyy");
                    break;
                case "DAU_NAM_DEN_HIEN_TAI":
                    tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.ToString("dd/MM/yyyy");
                    break;
                case "SAU_THANG_DAU_NAM":
                    // First and second half of the current year, with fixed end days.
                    tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 6, 30).ToString("dd/MM/yyyy");
                    break;
                case "SAU_THANG_CUOI_NAM":
                    tungay = new DateTime(_dteCurrent.Year, 7, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 12, 31).ToString("dd/MM/yyyy");
                    break;
                #region hôm qua
                case "HOM_QUA":
                    // Both ends are the same day, one day before _dteCurrent.
                    tungay = _dteCurrent.AddDays(-1).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.AddDays(-1).ToString("dd/MM/yyyy");
                    break;
                #endregion hôm qua
                #region Tuan truoc
                case "TUAN_TRUOC":
                    // Previous Monday to previous Sunday. Example: on Wednesday (3) the start is
                    // AddDays(-9) and the end AddDays(-3); on Sunday (7) the start is AddDays(-13)
                    // and the end AddDays(-7).
                    tungay = _dteCurrent.AddDays(-(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek) - 6).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.AddDays(-(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek)).ToString("dd/MM/yyyy");
                    break;
                #endregion Tuan truoc
                #region Thang truoc
                case "THANG_TRUOC":
                    // Starting from the first of the current month keeps the arithmetic valid:
                    // AddMonths(-1) crosses into the previous year in January, and AddDays(-1)
                    // gives that month's last day.
                    tungay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, 1).AddMonths(-1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, 1).AddDays(-1).ToString("dd/MM/yyyy");
                    break;
                #endregion Thang truoc
                #region Quy truoc
                case "QUY_TRUOC":
                    // Months 1 to 3 go back to October–December of the previous year; the other
                    // quarters stay in the current year.
                    thang = _dteCurrent.Month;
                    if (thang >= 1 && thang <= 3)
                    {
                        tungay = new DateTime(_dteCurrent.AddYears(-1).Year, 10, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.AddYears(-1).Year, 12, DateTime.DaysInMonth(_dteCurrent.AddYears(-1).Year, 12)).ToString("dd/MM/yyyy");
                    }
                    if (thang >= 4 && thang <= 6)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 3, DateTime.DaysInMonth(_dteCurrent.Year, 3)).ToString("dd/MM/yyyy");
                    }
                    if (thang >= 7 && thang <= 9)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 4, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 6, DateTime.DaysInMonth(_dteCurrent.Year, 6)).ToString("dd/MM/yyyy");
                    }
                    if (thang >= 10 && thang <= 12)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 7, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 9, DateTime.DaysInMonth(_dteCurrent.Year, 9)).ToString("dd/MM/yyyy");
                    }
                    break;
                #endregion Quy truoc
                #region Nam truoc
                case "NAM_TRUOC":
                    tungay = new DateTime(_dteCurrent.AddYears(-1).Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.AddYears(-1).Year, 12, 31).ToString("dd/MM/yyyy");
                    break;
                #endregion Nam truoc
                #region Tuan sau
                case "TUAN_SAU":
                    // Next week is this week's Monday to Sunday shifted by seven days.
                    tungay = _dteCurrent.AddDays(-(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek) + 1).AddDays(7).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.AddDays(-(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek) + 1).AddDays(6).AddSeconds(-1).AddDays(7).ToString("dd/MM/yyyy");
                    break;
                #endregion Tuan sau
                #region Thang sau
                case "THANG_SAU":
                    // Built from the first of the current month so month lengths do not matter:
                    // the end is the first of the month after next, less one day.
                    tungay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, 1).AddMonths(1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, 1).AddMonths(2).AddDays(-1).ToString("dd/MM/yyyy");
                    break;
                #endregion Thang sau
                #region Quy sau
                case "QUY_SAU":
                    // Months 10 to 12 roll forward to January–March of the next year; the other
                    // quarters stay in the current year.
                    thang = _dteCurrent.Month;
                    if (thang >= 1 && thang <= 3)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 4, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 6, DateTime.DaysInMonth(_dteCurrent.AddYears(-1).Year, 6)).ToString("dd/MM/yyyy");
                    }
                    if (thang >= 4 && thang <= 6)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 7, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 9, DateTime.DaysInMonth(_dteCurrent.Year, 9)).ToString("dd/MM/yyyy");
                    }
                    if (thang >= 7 && thang <= 9)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 10, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 12, DateTime.DaysInMonth(_dteCurrent.Year, 12)).ToString("dd/MM/yyyy");
                    }
                    if (thang >= 10 && thang <= 12)
                    {
                        tungay = new DateTime(_dteCurrent.AddYears(1).Year, 1, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.AddYears(1).Year, 3, DateTime.DaysInMonth(_dteCurrent.AddYears(1).Year, 3)).ToString("dd/MM/yyyy");
                    }
                    break;
                #endregion Quy sau
                #region Nam sau
                case "NAM_SAU":
                    // The whole of the year after _dteCurrent's year.
                    tungay = new DateTime(_dteCurrent.AddYears(1).Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.AddYears(1).Year, 12, 31).ToString("dd/MM/yyyy");
                    break;
                #endregion Nam sau
                #region thang 1-12
                // THANG1 to THANG12 always refer to _dteCurrent's year; DaysInMonth handles
                // February's length.
                case "THANG1":
                    tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 1, DateTime.DaysInMonth(_dteCurrent.Year, 1)).ToString("dd/MM/yyyy");
                    break;
                case "THANG2":
                    tungay = new DateTime(_dteCurrent.Year, 2, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 2, DateTime.DaysInMonth(_dteCurrent.Year, 2)).ToString("dd/MM/yyyy");
                    break;
                case "THANG3":
                    tungay = new DateTime(_dteCurrent.Year, 3, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 3, DateTime.DaysInMonth(_dteCurrent.Year, 3)).ToString("dd/MM/yyyy");
                    break;
                case "THANG4":
                    tungay = new DateTime(_dteCurrent.Year, 4, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 4, DateTime.DaysInMonth(_dteCurrent.Year, 4)).ToString("dd/MM/yyyy");
                    break;
                case "THANG5":
                    tungay = new DateTime(_dteCurrent.Year, 5, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 5, DateTime.DaysInMonth(_dteCurrent.Year, 5)).ToString("dd/MM/yyyy");
                    break;
                case "THANG6":
                    tungay = new DateTime(_dteCurrent.Year, 6, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 6, DateTime.DaysInMonth(_dteCurrent.Year, 6)).ToString("dd/MM/yyyy");
                    break;
                case "THANG7":
                    tungay = new DateTime(_dteCurrent.Year, 7, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 7, DateTime.DaysInMonth(_dteCurrent.Year, 7)).ToString("dd/MM/yyyy");
                    break;
                case "THANG8":
                    tungay = new DateTime(_dteCurrent.Year, 8, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 8, DateTime.DaysInMonth(_dteCurrent.Year, 8)).ToString("dd/MM/yyyy");
                    break;
                case "THANG9":
                    tungay = new DateTime(_dteCurrent.Year, 9, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 9, DateTime.DaysInMonth(_dteCurrent.Year, 9)).ToString("dd/MM/yyyy");
                    break;
                case "THANG10":
                    tungay = new DateTime(_dteCurrent.Year, 10, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 10, DateTime.DaysInMonth(_dteCurrent.Year, 10)).ToString("dd/MM/yyyy");
                    break;
                case "THANG11":
                    tungay = new DateTime(_dteCurrent.Year, 11, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 11, DateTime.DaysInMonth(_dteCurrent.Year, 11)).ToString("dd/MM/yyyy");
                    break;
                case "THANG12":
                    tungay = new DateTime(_dteCurrent.Year, 12, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 12, DateTime.DaysInMonth(_dteCurrent.Year, 12)).ToString("dd/MM/yyyy");
                    break;
                #endregion thang 1-12
                #region Hoc ky
                case "CA_NAM":
                    // CA_NAM runs from September 1 of the current year to May 31 of the next, so
                    // it spans two calendar years.
                    tungay = new DateTime(_dteCurrent.Year, 9, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year + 1, 5, DateTime.DaysInMonth(_dteCurrent.Year + 1, 5)).ToString("dd/MM/yyyy");
                    break;
                case "KY_I":
                    // KY_I covers September to December of the current year.
                    tungay = new DateTime(_dteCurrent.Year, 9, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 12, DateTime.DaysInMonth(_dteCurrent.Year, 12)).ToString("dd/MM/yyyy");
                    break;
                case "KY_II":
                    // KY_II covers January to May of the year after _dteCurrent's year.
                    tungay = new DateTime(_dteCurrent.Year + 1, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year + 1, 5, DateTime.DaysInMonth(_dteCurrent.Year + 1, 5)).ToString("dd/MM/yyyy");
                    break;
                    #endregion Hoc ky
            }
        }
        /// <summary>
        /// Wraps each MySQL row in a new model, keeping the source order; a null source list throws
        /// from the foreach.
        /// </summary>
        public static List<InvoiceBuyModel> ConvertIEnumerate(List<mysql_t_ihd_invoice_buy> source)
        {
            List<InvoiceBuyModel> target = new List<InvoiceBuyModel>();
            foreach (var i in source)
            {
                target.Add(new InvoiceBuyModel(i));
            }
            return target;
        }
        /// <summary>
        /// SQL Server version of the same conversion.
        /// </summary>
        public static List<InvoiceBuyModel> ConvertIEnumerate(List<mssql_t_ihd_invoice_buy> source)
        {
            List<InvoiceBuyModel> target = new List<InvoiceBuyModel>();
            foreach (var i in source)
            {
                target.Add(new InvoiceBuyModel(i));
            }
            return target;
        }
        /// <summary>
        /// Builds one INSERT for the model and, when isCommit is true, runs it through
        /// Db._execSqlString. The SQL text is returned in both cases so it can be batched or
        /// logged. Any exception, during building or execution, returns "" instead, so a caller
        /// that committed cannot tell a failed write from success except by that empty string.
        /// </summary>
        public static String _queryCreateInvoiceBuy(objSettings _objSettings, InvoiceBuyModel _obj, Boolean isCommit)
        {
            try
            {
                string _tableName = "";
                // ClearCachedData refreshes the cached culture data before the culture is read;
                // its Name decides which decimal formatter is used for every amount below.
                Thread.CurrentThread.CurrentCulture.ClearCachedData();
                CultureInfo format = Thread.CurrentThread.CurrentCulture;
                // Any ConnectionType other than "SqlServer" writes to the MySQL table name.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer") _tableName = "mssql_t_ihd_invoice_buy";
                else _tableName = "mysql_t_ihd_invoice_buy";
                // The column list and the values below are both built by position; a column added
                // or moved here needs a value at the same position, or the INSERT fails or fills
                // the wrong columns.
                string _sqlString = "INSERT INTO " + _tableName + " (";
                _sqlString += "PK_INVOICE" + " ,C_FILE_NAME" + " ,C_SELLER_LEGAL_NAME" + " ,";
                _sqlString += "C_TEMPLATE_CODE" + " ,C_INVOICE_SERIES" + " ,C_SELLER_ADDRESS_LINE" + " ,";
                _sqlString += "C_INVOICE_ISSUED_DATE" + " ,C_SIGNED_DATE" + " ,C_SUBMITTED_DATE" + " ,";
                _sqlString += "C_INVOICE_NUMBER" + " ,C_SELLER_TAXCODE" + " ,C_SELLER_MOBILE" + " ,";
                _sqlString += "C_CURRENCY_CODE" + " ,C_EXCHANG_RATE" + " ,C_SELLER_EMAIL" + " ,";
                _sqlString += "C_PAYMENT_METHOD_NAME" + " ,C_ADJUSTMENT_TYPE" + " ,C_BANK_NAME" + " ,C_NOTES" + " ,C_LINK_FILE" + " , C_VERIFY_INVOICE_CODE" + " ,";
                _sqlString += "C_TOTAL_DISCOUNT" + " ,C_TOTAL" + " ,C_TOTAL_VAT5" + " ,";
                _sqlString += "C_TOTAL_VAT10" + " ,C_TOTAL_VAT_OTHER" + " ,C_TOTAL_VAT" + " ,";
                _sqlString += "C_TOTAL_PAYMENT" + " ,C_TOTAL_PAYMENT_WORD" + " ,C_AUTO_VALUE_REVERSE" + " ,C_AUTO_VALUE" + " ,";
                _sqlString += "C_ORDER_SERVER" + " ,C_TOTAL_FOREIGN_CURRENCY" + " ,C_TOTAL_NUMBER" + " ,C_TOTAL_WITH_VAT" + " ,C_TOTAL_OTHER" + " ,";
                _sqlString += "C_MONEY_TICKET" + " ,C_MONEY_TICKET_RETURN" + " , C_VAT_TICKET" + ", C_TOTAL_VAT_TICKET" + " ,C_TOTAL_TICKET" + " ,C_XML_DATA" + " ,C_PROCESS_INVOICE_STATUS" + " ,";
                _sqlString += "C_ADD_INVOICE_FORM" + " ,C_INVOICE_TYPE" + " ,C_INVOICE_NAME" + " ,C_STATUS" + " ,C_STRUCTURE_DECIMAL" + " ,";
                _sqlString += "C_CREATE_DATE" + " ,FK_INVOICE_ID" + " ,C_CERTIFICATE_INFO" + " ,C_DATA_SEND_SERVER" + " ,";
                _sqlString += "FK_ACCOUNT" + " ,FK_USER" + ") VALUES ('";

                // The key is the only text value without the N Unicode prefix; it and every other
                // text value go through vString._getValueToStringSpecial before being placed
                // between quotes.
                _sqlString += vString._getValueToStringSpecial(_objSettings,_obj.PK_INVOICE) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_FILE_NAME)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_SELLER_LEGAL_NAME)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_TEMPLATE_CODE)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_INVOICE_SERIES)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_SELLER_ADDRESS_LINE)) + "'";
                // Dates are written as quoted yyyy-MM-dd HH:mm:ss.fff text; a null date becomes a
                // bare SQL null rather than an empty string.
                if (_obj.C_INVOICE_ISSUED_DATE != null) _sqlString += ",N'" + _obj.C_INVOICE_ISSUED_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _sqlString += ",null";
                if (_obj.C_SIGNED_DATE != null) _sqlString += ",N'" + _obj.C_SIGNED_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _sqlString += ",null";
                if (_obj.C_SUBMITTED_DATE != null) _sqlString += ",N'" + _obj.C_SUBMITTED_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _sqlString += ",null";
                // The invoice number is written unquoted through its own ToString, or null.
                _sqlString += "," + (_obj.C_INVOICE_NUMBER != null ? _obj.C_INVOICE_NUMBER.ToString() : "null");
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_SELLER_TAXCODE)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_SELLER_MOBILE)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_CURRENCY_CODE)) + "'";
                // The pattern used for every amount: under vi-VN culture _convertDecimalToStringN
                // is used, otherwise _convertDecimalDisplayInvoice, both with 10 decimal places;
                // commas are then removed so the literal has no grouping separators. A null amount
                // becomes SQL null.
                if (_obj.C_EXCHANG_RATE != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_EXCHANG_RATE), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_EXCHANG_RATE), 10).Replace(",", "");
                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_SELLER_EMAIL)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_PAYMENT_METHOD_NAME)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_ADJUSTMENT_TYPE)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_BANK_NAME)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_NOTES)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_LINK_FILE)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_VERIFY_INVOICE_CODE)) + "'";
                if (_obj.C_TOTAL_DISCOUNT != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_TOTAL_DISCOUNT), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_TOTAL_DISCOUNT), 10).Replace(",", "");
                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                if (_obj.C_TOTAL != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_TOTAL), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_TOTAL), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                if (_obj.C_TOTAL_VAT5 != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_TOTAL_VAT5), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_TOTAL_VAT5), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                if (_obj.C_TOTAL_VAT10 != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_TOTAL_VAT10), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_TOTAL_VAT10), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                if (_obj.C_TOTAL_VAT_OTHER != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_TOTAL_VAT_OTHER), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_TOTAL_VAT_OTHER), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                if (_obj.C_TOTAL_VAT != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_TOTAL_VAT), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_TOTAL_VAT), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                if (_obj.C_TOTAL_PAYMENT != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";

                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_TOTAL_PAYMENT_WORD)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_AUTO_VALUE_REVERSE)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_AUTO_VALUE)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_ORDER_SERVER)) + "'";
                if (_obj.C_TOTAL_FOREIGN_CURRENCY != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_TOTAL_FOREIGN_CURRENCY), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_TOTAL_FOREIGN_CURRENCY), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                if (_obj.C_TOTAL_NUMBER != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_TOTAL_NUMBER), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_TOTAL_NUMBER), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                if (_obj.C_TOTAL_WITH_VAT != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_TOTAL_WITH_VAT), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_TOTAL_WITH_VAT), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                if (_obj.C_TOTAL_OTHER != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_TOTAL_OTHER), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_TOTAL_OTHER), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";

                if (_obj.C_MONEY_TICKET != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_MONEY_TICKET), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_MONEY_TICKET), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                if (_obj.C_MONEY_TICKET_RETURN != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_MONEY_TICKET_RETURN), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_MONEY_TICKET_RETURN), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                // The VAT rate alone skips the culture-dependent formatters and uses the invariant
                // culture directly, so it is always written with '.' as decimal mark.
                if (_obj.C_VAT_TICKET != null)
                    _sqlString += "," + _attemptConvertDecimal(_obj.C_VAT_TICKET).ToString(CultureInfo.InvariantCulture);
                else _sqlString += ",null";

                if (_obj.C_TOTAL_VAT_TICKET != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_TOTAL_VAT_TICKET), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_TOTAL_VAT_TICKET), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                if (_obj.C_TOTAL_TICKET != null)
                {
                    string _xulyDM = "";
                    if (format.Name == "vi-VN")
                        _xulyDM = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_obj.C_TOTAL_TICKET), 10).Replace(",", "");
                    else
                        _xulyDM = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_obj.C_TOTAL_TICKET), 10).Replace(",", "");

                    _sqlString += "," + _xulyDM;
                }
                else _sqlString += ",null";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_XML_DATA)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_PROCESS_INVOICE_STATUS)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_ADD_INVOICE_FORM)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_INVOICE_TYPE)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_INVOICE_NAME)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_STATUS)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_STRUCTURE_DECIMAL)) + "'";
                // The creation date follows the same quoted-or-null rule as the other dates.
                if (_obj.C_CREATE_DATE != null) _sqlString += ",N'" + _obj.C_CREATE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                else _sqlString += ",null";
                // Curly braces are stripped, so a value such as "{abc}" is stored as "abc".
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.FK_INVOICE_ID)).Replace("{", "").Replace("}", "") + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_CERTIFICATE_INFO)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.C_DATA_SEND_SERVER)) + "'";
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.FK_ACCOUNT)) + "'";
                // The last value closes the VALUES list; FK_USER is the final column.
                _sqlString += ",N'" + (vString._getValueToStringSpecial(_objSettings, _obj.FK_USER)) + "')";
                // Executed only on request; with isCommit false the method only builds text and
                // touches no database.
                if (isCommit) Db._execSqlString(_objSettings, _sqlString);
                return _sqlString;
            }
            catch
            {
                // Any failure, including one raised inside Db._execSqlString, returns an empty
                // string.
                return "";
            }
        }
        /// <summary>
        /// Builds one XmlDocument with a transaction root holding one invoice element per model in
        /// _lst. Each invoice gets header fields, a payment, an items list, a VAT breakdown and
        /// totals. Number precision for every amount is read once from the first model, and the
        /// same goods list _lstSanpham is written under every invoice.
        /// </summary>
        public static XmlDocument _createInvoiceXml(objSettings _objSettings, List<InvoiceBuyModel> _lst, List<GoodsRelateInvoiceBuyModel> _lstSanpham)
        {
            String prefix = "inv";
            String xmlns = "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1";
            String kyso = "http://www.w3.org/2000/09/xmldsig#";
            Thread.CurrentThread.CurrentCulture.ClearCachedData();
            CultureInfo format = Thread.CurrentThread.CurrentCulture;
            // Precisions come from _lst[0]'s C_STRUCTURE_DECIMAL and currency and apply to all
            // invoices; an empty _lst throws here before any XML is built. Each call asks
            // Publib._formatTypeMoney for one field kind (quantity, unit price, amount, discount,
            // VAT rate, tax, total, exchange rate).
            int sl = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _lst[0].C_CURRENCY_CODE);
            int dg = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _lst[0].C_CURRENCY_CODE);
            int tt = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _lst[0].C_CURRENCY_CODE);
            int ck = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _lst[0].C_CURRENCY_CODE);
            int vat = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "VAT", _objSettings, _lst[0].C_CURRENCY_CODE);
            int tvat = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _lst[0].C_CURRENCY_CODE);
            int tongtien = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _lst[0].C_CURRENCY_CODE);
            int tyle = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TY_GIA", _objSettings, _lst[0].C_CURRENCY_CODE);
            XmlDocument doc = new XmlDocument();
            XmlNode docNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(docNode);
            // Elements are created in the xmlns namespace with the "inv" prefix, and the ds and
            // inv declarations are set as attributes so the prefixes appear in the output.
            XmlElement transaction = doc.CreateElement("transaction", xmlns);
            transaction.Prefix = prefix;
            transaction.SetAttribute("xmlns:ds", kyso);
            transaction.SetAttribute("xmlns:inv", xmlns);
            doc.AppendChild(transaction);
            XmlElement resend = doc.CreateElement("resend", xmlns);
            resend.Prefix = prefix;
            // resend is always "0".
            resend.InnerText = "0";
            transaction.AppendChild(resend);
            XmlElement invoices = doc.CreateElement("invoices", xmlns);
            invoices.Prefix = prefix;
            transaction.AppendChild(invoices);
            foreach (InvoiceBuyModel _item in _lst)
            {
                XmlElement invoice = doc.CreateElement("invoice", xmlns);
                invoice.Prefix = prefix;
                invoice.SetAttribute("xmlns:ds", kyso);
                invoice.SetAttribute("xmlns:inv", xmlns);
                invoices.AppendChild(invoice);
                // The id attribute is fixed as "data" for every invoice, so a document with
                // several invoices repeats it.
                XmlElement invoicedata = doc.CreateElement("invoiceData", xmlns);
                invoicedata.Prefix = prefix;
                invoicedata.SetAttribute("id", "data");
                invoice.AppendChild(invoicedata);
                // Every field follows one pattern: create the element, set its text, and append it
                // only when the text is non-empty. Blank fields are therefore left out, and the
                // order of the remaining children is the order of the code.
                XmlElement invoicetype = doc.CreateElement("invoiceType", xmlns);
                invoicetype.Prefix = prefix;
                invoicetype.InnerText = vString._getValueToString(_item.C_INVOICE_TYPE);
                if (vString._getValueToString(invoicetype.InnerText).Length > 0) invoicedata.AppendChild(invoicetype);
                XmlElement templatecode = doc.CreateElement("templateCode", xmlns);
                templatecode.Prefix = prefix;
                templatecode.InnerText = vString._getValueToString(_item.C_TEMPLATE_CODE);
                if (vString._getValueToString(templatecode.InnerText).Length > 0) invoicedata.AppendChild(templatecode);
                XmlElement invoiceseries = doc.CreateElement("invoiceSeries", xmlns);
                invoiceseries.Prefix = prefix;
                invoiceseries.InnerText = vString._getValueToString(_item.C_INVOICE_SERIES);
                if (vString._getValueToString(invoiceseries.InnerText).Length > 0) invoicedata.AppendChild(invoiceseries);
                XmlElement invoiceno = doc.CreateElement("invoiceNumber", xmlns);
                invoiceno.Prefix = prefix;
                // _replaceSoHoaDon turns a missing or non-positive number into "0000000", so
                // invoiceNumber is always present.
                invoiceno.InnerText = _replaceSoHoaDon(NumberUtils._attemptConvertInt(_item.C_INVOICE_NUMBER));
                if (vString._getValueToString(invoiceno.InnerText).Length > 0) invoicedata.AppendChild(invoiceno);
                XmlElement invoicename = doc.CreateElement("invoiceName", xmlns);
                invoicename.Prefix = prefix;
                invoicename.InnerText = vString._getValueToString(_item.C_INVOICE_NAME);
                if (vString._getValueToString(invoicename.InnerText).Length > 0) invoicedata.AppendChild(invoicename);
                XmlElement invoicedate = doc.CreateElement("invoiceIssuedDate", xmlns);
                invoicedate.Prefix = prefix;
                // The T separator gives an ISO-style timestamp without fractions or offset; a null
                // date leaves the text empty and the element is omitted.
                if (_item.C_INVOICE_ISSUED_DATE != null) invoicedate.InnerText = _item.C_INVOICE_ISSUED_DATE.Value.ToString("yyyy-MM-ddTHH:mm:ss");
                if (vString._getValueToString(invoicedate.InnerText).Length > 0) invoicedata.AppendChild(invoicedate);
                XmlElement signeddate = doc.CreateElement("signedDate", xmlns);
                signeddate.Prefix = prefix;
                if (_item.C_SIGNED_DATE != null) signeddate.InnerText = _item.C_SIGNED_DATE.Value.ToString("yyyy-MM-ddTHH:mm:ss");
                if (vString._getValueToString(signeddate.InnerText).Length > 0) invoicedata.AppendChild(signeddate);
                XmlElement submitteddate = doc.CreateElement("submittedDate", xmlns);
                submitteddate.Prefix = prefix;
                if (_item.C_SUBMITTED_DATE != null) submitteddate.InnerText = _item.C_SUBMITTED_DATE.Value.ToString("yyyy-MM-ddTHH:mm:ss");
                if (vString._getValueToString(submitteddate.InnerText).Length > 0) invoicedata.AppendChild(submitteddate);
                XmlElement currencycode = doc.CreateElement("currencyCode", xmlns);
                currencycode.Prefix = prefix;
                currencycode.InnerText = _item.C_CURRENCY_CODE;
                if (vString._getValueToString(currencycode.InnerText).Length > 0) invoicedata.AppendChild(currencycode);
                XmlElement exchanges = doc.CreateElement("exchangeRate", xmlns);
                exchanges.Prefix = prefix;
                // The exchange rate is written with the tyle precision and the same culture-based
                // formatter choice as in the INSERT, commas removed.
                if (format.Name == "vi-VN")
                    exchanges.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_EXCHANG_RATE), tyle).Replace(",", "");
                else
                    exchanges.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_EXCHANG_RATE), tyle).Replace(",", "");
                if (vString._getValueToString(exchanges.InnerText).Length > 0) invoicedata.AppendChild(exchanges);
                XmlElement invoicenote = doc.CreateElement("invoiceNote", xmlns);
                invoicenote.Prefix = prefix;
                invoicenote.InnerText = _item.C_NOTES;
                if (vString._getValueToString(invoicenote.InnerText).Length > 0) invoicedata.AppendChild(invoicenote);
                XmlElement adjustmenttype = doc.CreateElement("adjustmentType", xmlns);
                adjustmenttype.Prefix = prefix;
                adjustmenttype.InnerText = _item.C_ADJUSTMENT_TYPE;
                if (vString._getValueToString(adjustmenttype.InnerText).Length > 0) invoicedata.AppendChild(adjustmenttype);
                XmlElement processstatus = doc.CreateElement("processStatus", xmlns);
                processstatus.Prefix = prefix;
                processstatus.InnerText = _item.C_PROCESS_INVOICE_STATUS;
                if (vString._getValueToString(processstatus.InnerText).Length > 0) invoicedata.AppendChild(processstatus);
                XmlElement strdecimal = doc.CreateElement("structDecimal", xmlns);
                strdecimal.Prefix = prefix;
                strdecimal.InnerText = _item.C_STRUCTURE_DECIMAL;
                if (vString._getValueToString(strdecimal.InnerText).Length > 0) invoicedata.AppendChild(strdecimal);
                XmlElement linkfile = doc.CreateElement("linkFile", xmlns);
                linkfile.Prefix = prefix;
                linkfile.InnerText = _item.C_LINK_FILE;
                if (vString._getValueToString(linkfile.InnerText).Length > 0) invoicedata.AppendChild(linkfile);
                XmlElement verifycode = doc.CreateElement("verifyCode", xmlns);
                verifycode.Prefix = prefix;
                verifycode.InnerText = _item.C_VERIFY_INVOICE_CODE;
                if (vString._getValueToString(verifycode.InnerText).Length > 0) invoicedata.AppendChild(verifycode);
                XmlElement certificate = doc.CreateElement("certificate", xmlns);
                certificate.Prefix = prefix;
                certificate.InnerText = _item.C_CERTIFICATE_INFO;
                if (vString._getValueToString(certificate.InnerText).Length > 0) invoicedata.AppendChild(certificate);
                XmlElement autovalue = doc.CreateElement("autoValue", xmlns);
                autovalue.Prefix = prefix;
                autovalue.InnerText = _item.C_AUTO_VALUE;
                if (vString._getValueToString(autovalue.InnerText).Length > 0) invoicedata.AppendChild(autovalue);
                XmlElement autorevalue = doc.CreateElement("autoValueReverse", xmlns);
                autorevalue.Prefix = prefix;
                autorevalue.InnerText = _item.C_AUTO_VALUE_REVERSE;
                if (vString._getValueToString(autorevalue.InnerText).Length > 0) invoicedata.AppendChild(autorevalue);
                XmlElement filename = doc.CreateElement("fileName", xmlns);
                filename.Prefix = prefix;
                filename.InnerText = _item.C_FILE_NAME;
                if (vString._getValueToString(filename.InnerText).Length > 0) invoicedata.AppendChild(filename);
                XmlElement fkinvoiceid = doc.CreateElement("fkinvoiceid", xmlns);
                fkinvoiceid.Prefix = prefix;
                fkinvoiceid.InnerText = _item.FK_INVOICE_ID;
                if (vString._getValueToString(fkinvoiceid.InnerText).Length > 0) invoicedata.AppendChild(fkinvoiceid);
                XmlElement fkAccount = doc.CreateElement("fkAccount", xmlns);
                fkAccount.Prefix = prefix;
                fkAccount.InnerText = _item.FK_ACCOUNT;
                if (vString._getValueToString(fkAccount.InnerText).Length > 0) invoicedata.AppendChild(fkAccount);
                XmlElement fkuser = doc.CreateElement("fkuser", xmlns);
                fkuser.Prefix = prefix;
                fkuser.InnerText = _item.FK_USER;
                if (vString._getValueToString(fkuser.InnerText).Length > 0) invoicedata.AppendChild(fkuser);
                XmlElement addinvoiceform = doc.CreateElement("addinvoiceform", xmlns);
                addinvoiceform.Prefix = prefix;
                addinvoiceform.InnerText = _item.C_ADD_INVOICE_FORM;
                if (vString._getValueToString(addinvoiceform.InnerText).Length > 0) invoicedata.AppendChild(addinvoiceform);
                XmlElement pknvoice = doc.CreateElement("pkInvoice", xmlns);
                pknvoice.Prefix = prefix;
                pknvoice.InnerText = _item.PK_INVOICE;
                if (vString._getValueToString(pknvoice.InnerText).Length > 0) invoicedata.AppendChild(pknvoice);
                XmlElement sellerlegalname = doc.CreateElement("sellerLegalName", xmlns);
                sellerlegalname.Prefix = prefix;
                sellerlegalname.InnerText = _item.C_SELLER_LEGAL_NAME;
                if (vString._getValueToString(sellerlegalname.InnerText).Length > 0) invoicedata.AppendChild(sellerlegalname);
                XmlElement sellertaxcode = doc.CreateElement("sellerTaxCode", xmlns);
                sellertaxcode.Prefix = prefix;
                sellertaxcode.InnerText = _item.C_SELLER_TAXCODE;
                if (vString._getValueToString(sellertaxcode.InnerText).Length > 0) invoicedata.AppendChild(sellertaxcode);
                XmlElement selleraddressline = doc.CreateElement("sellerAddressLine", xmlns);
                selleraddressline.Prefix = prefix;
                selleraddressline.InnerText = _item.C_SELLER_ADDRESS_LINE;
                if (vString._getValueToString(selleraddressline.InnerText).Length > 0) invoicedata.AppendChild(selleraddressline);
                XmlElement sellerphonenumber = doc.CreateElement("sellerPhoneNumber", xmlns);
                sellerphonenumber.Prefix = prefix;
                sellerphonenumber.InnerText = _item.C_SELLER_MOBILE;
                if (vString._getValueToString(sellerphonenumber.InnerText).Length > 0) invoicedata.AppendChild(sellerphonenumber);
                XmlElement sellerEmail = doc.CreateElement("sellerEmail", xmlns);
                sellerEmail.Prefix = prefix;
                sellerEmail.InnerText = _item.C_SELLER_EMAIL;
                if (vString._getValueToString(sellerEmail.InnerText).Length > 0) invoicedata.AppendChild(sellerEmail);
                XmlElement sellerbankname = doc.CreateElement("sellerBankName", xmlns);
                sellerbankname.Prefix = prefix;
                sellerbankname.InnerText = _item.C_BANK_NAME;
                if (vString._getValueToString(sellerbankname.InnerText).Length > 0) invoicedata.AppendChild(sellerbankname);
                // payments and its single payment child are always appended, even when both method
                // and amount are blank.
                XmlElement payments = doc.CreateElement("payments", xmlns);
                payments.Prefix = prefix;
                invoicedata.AppendChild(payments);
                XmlElement payment = doc.CreateElement("payment", xmlns);
                payment.Prefix = prefix;
                payments.AppendChild(payment);
                XmlElement paymentmetod = doc.CreateElement("paymentMethodName", xmlns);
                paymentmetod.Prefix = prefix;
                paymentmetod.InnerText = _item.C_PAYMENT_METHOD_NAME;
                if (vString._getValueToString(paymentmetod.InnerText).Length > 0) payment.AppendChild(paymentmetod);
                XmlElement paymentamout = doc.CreateElement("paymentAmount", xmlns);
                paymentamout.Prefix = prefix;
                // The payment amount is C_TOTAL_PAYMENT at the total precision.
                if (format.Name == "vi-VN")
                    paymentamout.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL_PAYMENT), tongtien).Replace(",", "");
                else
                    paymentamout.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL_PAYMENT), tongtien).Replace(",", "");
                if (vString._getValueToString(paymentamout.InnerText).Length > 0) payment.AppendChild(paymentamout);


                // This is the caller's goods list, not one chosen per invoice, so each invoice in
                // _lst receives the same items.
                List<GoodsRelateInvoiceBuyModel> lst = _lstSanpham;
                XmlElement items = doc.CreateElement("items", xmlns);
                items.Prefix = prefix;
                invoicedata.AppendChild(items);
                int _index = 0;
                // The copied list holds the same objects, so renumbering changes the caller's
                // goods. Items with a non-null C_ORDER get 1, 2, 3 in list order, and null ones
                // are skipped. Example: orders 5, null, 9 become 1, null, 2. The counter restarts
                // at 0 for each invoice.
                var _productDiscount = lst.Select(p => p).ToList();
                _productDiscount.ForEach(p =>
                            {
                                if (p.C_ORDER != null) p.C_ORDER = ++_index;
                            });
                // One item element per goods line, carrying the numbering just assigned as
                // lineNumber.
                foreach (GoodsRelateInvoiceBuyModel itemSP in lst)
                {
                    XmlElement item = doc.CreateElement("item", xmlns);
                    item.Prefix = prefix;
                    items.AppendChild(item);
                    XmlElement linenumber = doc.CreateElement("lineNumber", xmlns);
                    linenumber.Prefix = prefix;
                    // A null C_ORDER gives empty text, so lineNumber is left out for that item.
                    linenumber.InnerText = itemSP.C_ORDER.ToString();
                    if (vString._getValueToString(linenumber.InnerText).Length > 0) item.AppendChild(linenumber);
                    XmlElement itemcode = doc.CreateElement("itemCode", xmlns);
                    itemcode.Prefix = prefix;
                    itemcode.InnerText = itemSP.C_GOODS_CODE;
                    if (vString._getValueToString(itemcode.InnerText).Length > 0) item.AppendChild(itemcode);
                    XmlElement itemname = doc.CreateElement("itemName", xmlns);
                    itemname.Prefix = prefix;
                    itemname.InnerText = itemSP.C_GOODS_NAME;
                    if (vString._getValueToString(itemname.InnerText).Length > 0) item.AppendChild(itemname);

                    XmlElement unitcode = doc.CreateElement("unitCode", xmlns);
                    unitcode.Prefix = prefix;
                    unitcode.InnerText = itemSP.C_CAL_UNIT_CODE;
                    if (vString._getValueToString(unitcode.InnerText).Length > 0) item.AppendChild(unitcode);
                    XmlElement unitname = doc.CreateElement("unitName", xmlns);
                    unitname.Prefix = prefix;
                    unitname.InnerText = itemSP.C_CAL_UNIT;
                    if (vString._getValueToString(unitname.InnerText).Length > 0) item.AppendChild(unitname);
                    XmlElement unitprice = doc.CreateElement("unitPrice", xmlns);
                    unitprice.Prefix = prefix;
                    if (format.Name == "vi-VN")
                        unitprice.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(itemSP.C_PRICE), dg).Replace(",", "");
                    else
                        unitprice.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(itemSP.C_PRICE), dg).Replace(",", "");
                    if (vString._getValueToString(unitprice.InnerText).Length > 0) item.AppendChild(unitprice);
                    XmlElement quantity = doc.CreateElement("quantity", xmlns);
                    quantity.Prefix = prefix;
                    if (format.Name == "vi-VN")
                        quantity.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(itemSP.C_NUMBER), sl).Replace(",", "");
                    else
                        quantity.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(itemSP.C_NUMBER), sl).Replace(",", "");
                    if (vString._getValueToString(quantity.InnerText).Length > 0) item.AppendChild(quantity);
                    XmlElement itemtotalamountwithoutvat = doc.CreateElement("itemTotalAmountWithoutVat", xmlns);
                    itemtotalamountwithoutvat.Prefix = prefix;
                    if (format.Name == "vi-VN")
                        itemtotalamountwithoutvat.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(itemSP.C_MONEY), tt).Replace(",", "");
                    else
                        itemtotalamountwithoutvat.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(itemSP.C_MONEY), tt).Replace(",", "");
                    if (vString._getValueToString(itemtotalamountwithoutvat.InnerText).Length > 0) item.AppendChild(itemtotalamountwithoutvat);
                    XmlElement vatpercentage = doc.CreateElement("vatPercentage", xmlns);
                    vatpercentage.Prefix = prefix;
                    // A missing VAT rate is written as "-1". A value Publib._IsDecimal accepts is
                    // formatted at the vat precision; anything else goes through
                    // _attemptConvertInt.
                    if (itemSP.C_VAT == null) vatpercentage.InnerText = "-1";
                    else
                    {
                        if (Publib._IsDecimal(itemSP.C_VAT))
                        {
                            if (format.Name == "vi-VN")
                                vatpercentage.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(itemSP.C_VAT), vat).Replace(",", "");
                            else
                                vatpercentage.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(itemSP.C_VAT), vat).Replace(",", "");
                        }
                        else
                        {
                            vatpercentage.InnerText = _attemptConvertInt(itemSP.C_VAT).ToString();
                        }
                    }
                    if (vString._getValueToString(vatpercentage.InnerText).Length > 0) item.AppendChild(vatpercentage);
                    XmlElement vatamount = doc.CreateElement("vatAmount", xmlns);
                    vatamount.Prefix = prefix;
                    if (format.Name == "vi-VN")
                        vatamount.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(itemSP.C_TOTAL_VAT), tvat).Replace(",", "");
                    else
                        vatamount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(itemSP.C_TOTAL_VAT), tvat).Replace(",", "");
                    if (vString._getValueToString(vatamount.InnerText).Length > 0) item.AppendChild(vatamount);
                    XmlElement promotion = doc.CreateElement("promotion", xmlns);
                    promotion.Prefix = prefix;
                    // promotion is always written as "0".
                    promotion.InnerText = "0";
                    if (vString._getValueToString(promotion.InnerText).Length > 0) item.AppendChild(promotion);
                    XmlElement adjustmentvatamount = doc.CreateElement("adjustmentVatAmount", xmlns);
                    adjustmentvatamount.Prefix = prefix;
                    // The VAT adjustment is only written for invoices with status "HD_DIEU_CHINH",
                    // repeating the line's tax amount; otherwise the text is null and the element
                    // is omitted.
                    if (_item.C_PROCESS_INVOICE_STATUS == "HD_DIEU_CHINH")
                    {
                        if (format.Name == "vi-VN")
                            adjustmentvatamount.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(itemSP.C_TOTAL_VAT), tvat).Replace(",", "");
                        else
                            adjustmentvatamount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(itemSP.C_TOTAL_VAT), tvat).Replace(",", "");
                    }
                    else
                        adjustmentvatamount.InnerText = null;
                    if (vString._getValueToString(adjustmentvatamount.InnerText).Length > 0) item.AppendChild(adjustmentvatamount);
                    XmlElement pono = doc.CreateElement("poNo", xmlns);
                    pono.Prefix = prefix;
                    pono.InnerText = itemSP.C_PO_NO;
                    if (vString._getValueToString(pono.InnerText).Length > 0) item.AppendChild(pono);
                    XmlElement itemno = doc.CreateElement("itemNo", xmlns);
                    itemno.Prefix = prefix;
                    itemno.InnerText = itemSP.C_ITEMS_NUMBER;
                    if (vString._getValueToString(itemno.InnerText).Length > 0) item.AppendChild(itemno);
                    XmlElement totalpayment = doc.CreateElement("totalPayMent", xmlns);
                    totalpayment.Prefix = prefix;
                    // Line total with tax, at the total precision.
                    if (format.Name == "vi-VN")
                        totalpayment.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(itemSP.C_TOTAL_PAYMENT), tongtien).Replace(",", "");
                    else
                        totalpayment.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(itemSP.C_TOTAL_PAYMENT), tongtien).Replace(",", "");
                    if (vString._getValueToString(totalpayment.InnerText).Length > 0) item.AppendChild(totalpayment);
                    XmlElement groupProductCode = doc.CreateElement("groupProductCode", xmlns);
                    groupProductCode.Prefix = prefix;
                    // groupProductCode and groupProductName are filled from C_MADE_IN_CODE and
                    // C_MADE_IN_NAME.
                    groupProductCode.InnerText = itemSP.C_MADE_IN_CODE;
                    if (vString._getValueToString(groupProductCode.InnerText).Length > 0) item.AppendChild(groupProductCode);
                    XmlElement groupProduct = doc.CreateElement("groupProductName", xmlns);
                    groupProduct.Prefix = prefix;
                    groupProduct.InnerText = itemSP.C_MADE_IN_NAME;
                    if (vString._getValueToString(groupProduct.InnerText).Length > 0) item.AppendChild(groupProduct);
                }
                XmlElement invoicetaxbreakdown = doc.CreateElement("invoiceTaxBreakdowns", xmlns);
                invoicetaxbreakdown.Prefix = prefix;
                invoicedata.AppendChild(invoicetaxbreakdown);
                // One breakdown per distinct C_VAT, taking the first line of each group for its
                // rate, with null forming its own group. Example: lines at rate 10 with amounts
                // 100 and 200 and one at rate 5 with 50 give two breakdowns, rate 10 taxable 300
                // and rate 5 taxable 50.
                var lstGroup = lst.GroupBy(p => p.C_VAT).Select(g => g.First()).ToList();
                foreach (GoodsRelateInvoiceBuyModel itemSP in lstGroup)
                {
                    XmlElement invoiceTaxBreakdow = doc.CreateElement("invoiceTaxBreakdown", xmlns);
                    invoiceTaxBreakdow.Prefix = prefix;
                    invoicetaxbreakdown.AppendChild(invoiceTaxBreakdow);
                    XmlElement vatpercentage = doc.CreateElement("vatPercentage", xmlns);
                    vatpercentage.Prefix = prefix;
                    // Same rate formatting as on the items, so a breakdown's vatPercentage matches
                    // its lines'.
                    if (itemSP.C_VAT == null) vatpercentage.InnerText = "-1";
                    else
                    {
                        if (Publib._IsDecimal(itemSP.C_VAT))
                        {
                            if (format.Name == "vi-VN")
                                vatpercentage.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(itemSP.C_VAT), vat).Replace(",", "");
                            else
                                vatpercentage.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(itemSP.C_VAT), vat).Replace(",", "");
                        }
                        else
                        {
                            vatpercentage.InnerText = _attemptConvertInt(itemSP.C_VAT).ToString();
                        }
                    }
                    if (vString._getValueToString(vatpercentage.InnerText).Length > 0) invoiceTaxBreakdow.AppendChild(vatpercentage);
                    XmlElement vatTaxableAmount = doc.CreateElement("vatTaxableAmount", xmlns);
                    vatTaxableAmount.Prefix = prefix;
                    // The taxable amount sums C_MONEY over lines of the same rate and is formatted
                    // at the dg precision.
                    if (format.Name == "vi-VN")
                        vatTaxableAmount.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(lst.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_MONEY)), dg).Replace(",", "");
                    else
                        vatTaxableAmount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(lst.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_MONEY)), dg).Replace(",", "");
                    if (vString._getValueToString(vatTaxableAmount.InnerText).Length > 0) invoiceTaxBreakdow.AppendChild(vatTaxableAmount);
                    XmlElement vatTaxAmount = doc.CreateElement("vatTaxAmount", xmlns);
                    vatTaxAmount.Prefix = prefix;
                    // Tax per rate is the sum of the lines' C_TOTAL_VAT at the tvat precision.
                    if (format.Name == "vi-VN")
                        vatTaxAmount.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(lst.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_TOTAL_VAT)), tvat).Replace(",", "");
                    else
                        vatTaxAmount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(lst.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_TOTAL_VAT)), tvat).Replace(",", "");
                    if (vString._getValueToString(vatTaxAmount.InnerText).Length > 0) invoiceTaxBreakdow.AppendChild(vatTaxAmount);
                    XmlElement vatExemptionReason = doc.CreateElement("vatExemptionReason", xmlns);
                    vatExemptionReason.Prefix = prefix;
                    vatExemptionReason.InnerText = null;
                    if (vString._getValueToString(vatExemptionReason.InnerText).Length > 0) invoiceTaxBreakdow.AppendChild(vatExemptionReason);
                }
                // sumOfTotalLineAmountWithoutVAT and totalAmountWithoutVAT both take C_TOTAL at
                // the total precision, so they always carry the same value.
                XmlElement sumTotal = doc.CreateElement("sumOfTotalLineAmountWithoutVAT", xmlns);
                sumTotal.Prefix = prefix;
                if (format.Name == "vi-VN")
                    sumTotal.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL), tongtien).Replace(",", "");
                else
                    sumTotal.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL), tongtien).Replace(",", "");
                if (vString._getValueToString(sumTotal.InnerText).Length > 0) invoicedata.AppendChild(sumTotal);
                XmlElement totalwithoutvat = doc.CreateElement("totalAmountWithoutVAT", xmlns);
                totalwithoutvat.Prefix = prefix;
                if (format.Name == "vi-VN")
                    totalwithoutvat.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL), tongtien).Replace(",", "");
                else
                    totalwithoutvat.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL), tongtien).Replace(",", "");
                if (vString._getValueToString(totalwithoutvat.InnerText).Length > 0) invoicedata.AppendChild(totalwithoutvat);
                XmlElement totalVAT = doc.CreateElement("totalVATAmount", xmlns);
                totalVAT.Prefix = prefix;
                if (format.Name == "vi-VN")
                    totalVAT.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL_VAT), tvat).Replace(",", "");
                else
                    totalVAT.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL_VAT), tvat).Replace(",", "");
                if (vString._getValueToString(totalVAT.InnerText).Length > 0) invoicedata.AppendChild(totalVAT);
                // totalAmountWithVAT repeats C_TOTAL_PAYMENT, the same value as paymentAmount.
                XmlElement totalwithVAT = doc.CreateElement("totalAmountWithVAT", xmlns);
                totalwithVAT.Prefix = prefix;
                if (format.Name == "vi-VN")
                    totalwithVAT.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL_PAYMENT), tongtien).Replace(",", "");
                else
                    totalwithVAT.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL_PAYMENT), tongtien).Replace(",", "");
                if (vString._getValueToString(totalwithVAT.InnerText).Length > 0) invoicedata.AppendChild(totalwithVAT);
                XmlElement totalwithVATFrn = doc.CreateElement("totalAmountWithVATFrn", xmlns);
                totalwithVATFrn.Prefix = prefix;
                // For any currency code other than "VND", including blank, the foreign total is
                // C_TOTAL_FOREIGN_CURRENCY plus C_TOTAL_VAT: 100 and 10 give 110. For "VND" the
                // text is "0", which is non-empty, so the element is still written.
                if (vString._getValueToString(_item.C_CURRENCY_CODE) != "VND")
                {
                    if (format.Name == "vi-VN")
                        totalwithVATFrn.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL_FOREIGN_CURRENCY)
                            + _attemptConvertDecimal(_item.C_TOTAL_VAT), tongtien).Replace(",", "");
                    else
                        totalwithVATFrn.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL_FOREIGN_CURRENCY)
                            + _attemptConvertDecimal(_item.C_TOTAL_VAT), tongtien).Replace(",", "");
                }
                else totalwithVATFrn.InnerText = "0";
                if (vString._getValueToString(totalwithVATFrn.InnerText).Length > 0) invoicedata.AppendChild(totalwithVATFrn);
                XmlElement totalInWords = doc.CreateElement("totalAmountWithVATInWords", xmlns);
                totalInWords.Prefix = prefix;
                // The amount in words is copied as stored, not derived from the numbers.
                totalInWords.InnerText = _item.C_TOTAL_PAYMENT_WORD;
                if (vString._getValueToString(totalInWords.InnerText).Length > 0) invoicedata.AppendChild(totalInWords);
                XmlElement discountAmount = doc.CreateElement("discountAmount", xmlns);
                discountAmount.Prefix = prefix;
                // The discount uses the ck precision, the only field that does.
                if (format.Name == "vi-VN")
                    discountAmount.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL_DISCOUNT), ck).Replace(",", "");
                else
                    discountAmount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL_DISCOUNT), ck).Replace(",", "");
                if (vString._getValueToString(discountAmount.InnerText).Length > 0) invoicedata.AppendChild(discountAmount);
                XmlElement totalVat5 = doc.CreateElement("totalVat5", xmlns);
                totalVat5.Prefix = prefix;
                // The three VAT subtotals share the tvat precision.
                if (format.Name == "vi-VN")
                    totalVat5.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL_VAT5), tvat).Replace(",", "");
                else
                    totalVat5.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL_VAT5), tvat).Replace(",", "");
                if (vString._getValueToString(totalVat5.InnerText).Length > 0) invoicedata.AppendChild(totalVat5);
                XmlElement totalVat10 = doc.CreateElement("totalVat10", xmlns);
                totalVat10.Prefix = prefix;
                if (format.Name == "vi-VN")
                    totalVat10.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL_VAT10), tvat).Replace(",", "");
                else
                    totalVat10.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL_VAT10), tvat).Replace(",", "");
                if (vString._getValueToString(totalVat10.InnerText).Length > 0) invoicedata.AppendChild(totalVat10);
                XmlElement totalVatOther = doc.CreateElement("totalVatOther", xmlns);
                totalVatOther.Prefix = prefix;
                if (format.Name == "vi-VN")
                    totalVatOther.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL_VAT_OTHER), tvat).Replace(",", "");
                else
                    totalVatOther.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL_VAT_OTHER), tvat).Replace(",", "");
                if (vString._getValueToString(totalVatOther.InnerText).Length > 0) invoicedata.AppendChild(totalVatOther);
                XmlElement totalNumber = doc.CreateElement("totalNumber", xmlns);
                totalNumber.Prefix = prefix;
                // The total quantity uses the sl precision like the per-line quantities.
                if (format.Name == "vi-VN")
                    totalNumber.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL_NUMBER), sl).Replace(",", "");
                else
                    totalNumber.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL_NUMBER), sl).Replace(",", "");
                if (vString._getValueToString(totalNumber.InnerText).Length > 0) invoicedata.AppendChild(totalNumber);
                XmlElement totalwithVat5 = doc.CreateElement("totalwithVat", xmlns);
                totalwithVat5.Prefix = prefix;
                if (format.Name == "vi-VN")
                    totalwithVat5.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL_WITH_VAT), tongtien).Replace(",", "");
                else
                    totalwithVat5.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL_WITH_VAT), tongtien).Replace(",", "");
                if (vString._getValueToString(totalwithVat5.InnerText).Length > 0) invoicedata.AppendChild(totalwithVat5);
                XmlElement totalOther = doc.CreateElement("totalOther", xmlns);
                totalOther.Prefix = prefix;
                if (format.Name == "vi-VN")
                    totalOther.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL_OTHER), tongtien).Replace(",", "");
                else
                    totalOther.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL_OTHER), tongtien).Replace(",", "");
                if (vString._getValueToString(totalOther.InnerText).Length > 0) invoicedata.AppendChild(totalOther);
                XmlElement moneyTicket = doc.CreateElement("moneyTicket", xmlns);
                moneyTicket.Prefix = prefix;
                // The two ticket money fields use the line-amount precision tt, the ticket VAT
                // rate uses vat, its tax uses tvat, and the ticket total uses tongtien.
                if (format.Name == "vi-VN")
                    moneyTicket.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_MONEY_TICKET), tt).Replace(",", "");
                else
                    moneyTicket.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_MONEY_TICKET), tt).Replace(",", "");
                if (vString._getValueToString(moneyTicket.InnerText).Length > 0) invoicedata.AppendChild(moneyTicket);
                XmlElement moneyTicketReturn = doc.CreateElement("moneyTicketReturn", xmlns);
                moneyTicketReturn.Prefix = prefix;
                if (format.Name == "vi-VN")
                    moneyTicketReturn.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_MONEY_TICKET_RETURN), tt).Replace(",", "");
                else
                    moneyTicketReturn.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_MONEY_TICKET_RETURN), tt).Replace(",", "");
                if (vString._getValueToString(moneyTicketReturn.InnerText).Length > 0) invoicedata.AppendChild(moneyTicketReturn);
                XmlElement vatTicket = doc.CreateElement("vatTicket", xmlns);
                vatTicket.Prefix = prefix;
                if (format.Name == "vi-VN")
                    vatTicket.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_VAT_TICKET), vat).Replace(",", "");
                else
                    vatTicket.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_VAT_TICKET), vat).Replace(",", "");
                if (vString._getValueToString(vatTicket.InnerText).Length > 0) invoicedata.AppendChild(vatTicket);
                XmlElement totalvatTicket = doc.CreateElement("totalVatTicket", xmlns);
                totalvatTicket.Prefix = prefix;
                if (format.Name == "vi-VN")
                    totalvatTicket.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL_VAT_TICKET), tvat).Replace(",", "");
                else
                    totalvatTicket.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL_VAT_TICKET), tvat).Replace(",", "");
                if (vString._getValueToString(totalvatTicket.InnerText).Length > 0) invoicedata.AppendChild(totalvatTicket);
                XmlElement totalTicket = doc.CreateElement("totalTicket", xmlns);
                totalTicket.Prefix = prefix;
                if (format.Name == "vi-VN")
                    totalTicket.InnerText = ConvertObject._convertDecimalToStringN("", _attemptConvertDecimal(_item.C_TOTAL_TICKET), tongtien).Replace(",", "");
                else
                    totalTicket.InnerText = ConvertObject._convertDecimalDisplayInvoice("", _attemptConvertDecimal(_item.C_TOTAL_TICKET), tongtien).Replace(",", "");
                if (vString._getValueToString(totalTicket.InnerText).Length > 0) invoicedata.AppendChild(totalTicket);

            }
            return doc;

        }
        /// <summary>
        /// Left-pads a positive number with zeros to seven characters: 42 gives "0000042" and
        /// 12345678 is returned unchanged. Null, zero and negative values all give "0000000".
        /// </summary>
        public static String _replaceSoHoaDon(decimal? _soHoaDon)
        {
            if (_attemptConvertDecimal(_soHoaDon) > 0)
            {
                // The text comes from the decimal's own ToString, so the padding counts every
                // character it produces; for whole numbers that is the digits only.
                String DatanumberArrStr = _soHoaDon.ToString();
                if (DatanumberArrStr.Length < 7)
                {
                    String dataIndexZero = "";
                    // Adds 7 minus the current length in zeros, such as five zeros for "42".
                    for (int j = 0; j < 7 - DatanumberArrStr.Length; j++)
                        dataIndexZero += "0";
                    DatanumberArrStr = dataIndexZero + DatanumberArrStr;
                    return DatanumberArrStr;
                }
                else return _soHoaDon.ToString();
            }
            return "0000000";
        }
        /// <summary>
        /// Tells whether an invoice with the same seller tax code, template code, series and number
        /// already exists on the active backend. Any non-empty result from Db._querySqlString
        /// counts as a match.
        /// </summary>
        public static Boolean _checkExitInvoiceBuy(objSettings _objSettings, InvoiceBuyModel _oInvoiceBuy)
        {
            string _sqlString = "select PK_INVOICE from " + (_objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice_buy" : "mssql_t_ihd_invoice_buy");
            // The three text values go through vString._getValueToStringSpecial; the number is
            // converted with _attemptConvertInt and compared as quoted text, so a missing number
            // is compared as whatever that conversion yields.
            _sqlString += " where C_SELLER_TAXCODE ='" + vString._getValueToStringSpecial(_objSettings, _oInvoiceBuy.C_SELLER_TAXCODE)
                + "' and C_TEMPLATE_CODE ='" + vString._getValueToStringSpecial(_objSettings, _oInvoiceBuy.C_TEMPLATE_CODE)
                + "' and C_INVOICE_SERIES ='" + vString._getValueToStringSpecial(_objSettings, _oInvoiceBuy.C_INVOICE_SERIES)
                + "' and C_INVOICE_NUMBER ='" + NumberUtils._attemptConvertInt(_oInvoiceBuy.C_INVOICE_NUMBER) + "'";
            string _instring = Db._querySqlString(_objSettings, _sqlString);
            // Only the first PK_INVOICE returned matters; empty means no duplicate and gives
            // false.
            if(vString._getValueToString(_instring) != "")
            {
                return true;
            }
            return false;
            
        }

    }
}
