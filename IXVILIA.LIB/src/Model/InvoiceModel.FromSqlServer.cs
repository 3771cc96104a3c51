/*
 * Converts invoice records between two entity shapes. The constructor reads a SQL Server invoice
 * entity into an InvoiceModel, which is itself a MySQL invoice entity because it inherits from
 * one. The static _modelToEntities writes a model's fields onto an existing MySQL entity and
 * returns that same object. A typical path builds the model from the SQL Server row, then calls
 * _modelToEntities with a MySQL entity so that entity receives every field. On both legs,
 * text-like fields pass through vString._getValueToString, while dates, amounts, counters and
 * flags are assigned as they are. The two members share no state; each reads only its own
 * arguments.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

using IXVILIA.LIB.Library;


namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : Database.MySql.mysql_t_ihd_invoice, ICloneable
    {
        /// <summary>
        /// Copies the row field by field after base() has run, so any value the base constructor
        /// sets is overwritten for every column listed here. _item is dereferenced on the first
        /// line, so passing null throws NullReferenceException before any field is set. The source
        /// row is only read, never changed.
        /// </summary>
        public InvoiceModel(Database.SqlServer.mssql_t_ihd_invoice _item) : base()
        {
            // Keys and foreign keys pass through vString._getValueToString rather than a direct
            // assignment. The model holds whatever that helper returns for the SQL Server value,
            // and the same helper runs again when the model is written out.
            PK_INVOICE = vString._getValueToString(_item.PK_INVOICE);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_INVOICE_ID = vString._getValueToString(_item.FK_INVOICE_ID);
            FK_ORIGINAL_INVOICE_ID = vString._getValueToString(_item.FK_ORIGINAL_INVOICE_ID);
            FK_FORM_RELEASE = vString._getValueToString(_item.FK_FORM_RELEASE);
            FK_USER = vString._getValueToString(_item.FK_USER);
            FK_USER_DELETE = vString._getValueToString(_item.FK_USER_DELETE);
            FK_APPROVER = vString._getValueToString(_item.FK_APPROVER);
            FK_CUSTOMER = vString._getValueToString(_item.FK_CUSTOMER);
            C_TAX_CODE = vString._getValueToString(_item.C_TAX_CODE);
            C_USER_DEPARTMENT = vString._getValueToString(_item.C_USER_DEPARTMENT);
            C_DEPARTMENT_MEDICAL_EXAMINATION = vString._getValueToString(_item.C_DEPARTMENT_MEDICAL_EXAMINATION);
            C_CUSTOMER_CODE = vString._getValueToString(_item.C_CUSTOMER_CODE);
            C_CUSTOMER_NAME = vString._getValueToString(_item.C_CUSTOMER_NAME);
            C_CUSTOMER_TYPE = vString._getValueToString(_item.C_CUSTOMER_TYPE);
            C_CUSTOMER_OBJECT = vString._getValueToString(_item.C_CUSTOMER_OBJECT);
            C_FREE_REDUCED = vString._getValueToString(_item.C_FREE_REDUCED);
            C_MONTH = vString._getValueToString(_item.C_MONTH);
            // Period bounds are assigned directly, unlike the month and year text around them, so
            // both sides must have compatible types for this to compile. No check is made that
            // C_FROM_DATE comes before C_TO_DATE.
            C_FROM_DATE = _item.C_FROM_DATE;
            C_TO_DATE = _item.C_TO_DATE;
            C_YEAR = vString._getValueToString(_item.C_YEAR);
            C_CONTACT_NAME = vString._getValueToString(_item.C_CONTACT_NAME);
            C_CONTACT_MOBILE = vString._getValueToString(_item.C_CONTACT_MOBILE);
            C_CONTACT_EMAIL = vString._getValueToString(_item.C_CONTACT_EMAIL);
            C_CONTACT_ADRESS = vString._getValueToString(_item.C_CONTACT_ADRESS);
            C_PLACES_EXPORT_INV_CODE = vString._getValueToString(_item.C_PLACES_EXPORT_INV_CODE);
            C_PLACES_EXPORT_INV_NAME = vString._getValueToString(_item.C_PLACES_EXPORT_INV_NAME);
            C_ACCOUNT_NUMBER = vString._getValueToString(_item.C_ACCOUNT_NUMBER);
            C_BANK_NUMBER = vString._getValueToString(_item.C_BANK_NUMBER);
            C_CLOCK_CODE = vString._getValueToString(_item.C_CLOCK_CODE);
            C_PEOPLE_NUM = vString._getValueToString(_item.C_PEOPLE_NUM);
            C_POINT_NUM = vString._getValueToString(_item.C_POINT_NUM);
            // Invoice, create and delete dates are copied unchanged, so a row with a C_DELETE_DATE
            // keeps it and nothing here filters that row out.
            C_INVOICE_DATE = _item.C_INVOICE_DATE;
            C_CREATE_DATE = _item.C_CREATE_DATE;
            C_DELETE_DATE = _item.C_DELETE_DATE;
            C_LOT_INVOICE = vString._getValueToString(_item.C_LOT_INVOICE);
            // The invoice number and its temporary counterpart are copied directly, while
            // C_LOT_INVOICE just above goes through the string helper. Keep each field's form the
            // same as in _modelToEntities so a round trip yields the same value.
            C_INVOICE_NUMBER = _item.C_INVOICE_NUMBER;
            C_INVOICE_NUMBER_TEMPT = _item.C_INVOICE_NUMBER_TEMPT;
            C_CERTIFIED_ID = vString._getValueToString(_item.C_CERTIFIED_ID);
            C_VERIFY_INVOICE_CODE = vString._getValueToString(_item.C_VERIFY_INVOICE_CODE);
            C_MONEY_TYPE = vString._getValueToString(_item.C_MONEY_TYPE);
            C_EXCHANG_RATE = vString._getValueToString(_item.C_EXCHANG_RATE);
            C_PAY_TYPE = vString._getValueToString(_item.C_PAY_TYPE);
            C_NOTE_ON_INVOICE = vString._getValueToString(_item.C_NOTE_ON_INVOICE);
            C_PAYMENT_TERM = _item.C_PAYMENT_TERM;
            C_LOCAL_NOTE = vString._getValueToString(_item.C_LOCAL_NOTE);
            C_REASON = vString._getValueToString(_item.C_REASON);
            // Every amount from here to C_TOTAL_PAYMENT is copied as stored, and none is
            // recomputed. For example, a row with C_TOTAL 1000, C_TOTAL_VAT 100 and
            // C_TOTAL_WITH_VAT 1200 gives a model with exactly those three numbers, even though
            // 1000 plus 100 is 1100.
            C_TOTAL_FOREIGN_CURRENCY = _item.C_TOTAL_FOREIGN_CURRENCY;
            C_TOTAL = _item.C_TOTAL;
            C_TOTAL_NUMBER = _item.C_TOTAL_NUMBER;
            C_TOTAL_DISCOUNT = _item.C_TOTAL_DISCOUNT;
            C_TOTAL_VAT5 = _item.C_TOTAL_VAT5;
            C_TOTAL_VAT10 = _item.C_TOTAL_VAT10;
            C_TOTAL_VAT_OTHER = _item.C_TOTAL_VAT_OTHER;
            C_TOTAL_VAT = _item.C_TOTAL_VAT;
            C_TOTAL_WITH_VAT = _item.C_TOTAL_WITH_VAT;
            C_TOTAL_OTHER = _item.C_TOTAL_OTHER;
            C_MONEY_TICKET = _item.C_MONEY_TICKET;
            C_MONEY_TICKET_RETURN = _item.C_MONEY_TICKET_RETURN;
            C_VAT_TICKET = _item.C_VAT_TICKET;
            C_TOTAL_VAT_TICKET = _item.C_TOTAL_VAT_TICKET;
            C_TOTAL_TICKET = _item.C_TOTAL_TICKET;
            C_TOTAL_PAYMENT = _item.C_TOTAL_PAYMENT;
            // The amount in words is taken over as it stands rather than rebuilt from
            // C_TOTAL_PAYMENT, so changing only the payment total leaves the two out of step.
            C_TOTAL_PAYMENT_WORD = _item.C_TOTAL_PAYMENT_WORD;
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_PROCESS_INVOICE_STATUS = vString._getValueToString(_item.C_PROCESS_INVOICE_STATUS);
            C_AUTO_VALUE = vString._getValueToString(_item.C_AUTO_VALUE);
            C_ORDER_CODE = vString._getValueToString(_item.C_ORDER_CODE);
            C_AUTO_VALUE_REVERSE = vString._getValueToString(_item.C_AUTO_VALUE_REVERSE);
            C_AUTO_PRINT = vString._getValueToString(_item.C_AUTO_PRINT);
            // The print count is copied as a value, not as text, and building the model does not
            // increment it.
            C_NUMBER_PRINT = _item.C_NUMBER_PRINT;
            C_ADJUSTED_FORM = vString._getValueToString(_item.C_ADJUSTED_FORM);
            C_ADJUSTED_TYPE = vString._getValueToString(_item.C_ADJUSTED_TYPE);
            C_ADDITIONAL_REFERENCE_DESC = vString._getValueToString(_item.C_ADDITIONAL_REFERENCE_DESC);
            C_ADDITIONAL_REFERENCE_DATE = _item.C_ADDITIONAL_REFERENCE_DATE;
            C_DATE_CONVERSION = _item.C_DATE_CONVERSION;
            C_USER_CONVERSION = vString._getValueToString(_item.C_USER_CONVERSION);
            C_STATUS_RECEIVE_INVOICE = vString._getValueToString(_item.C_STATUS_RECEIVE_INVOICE);
            C_STATUS_RECEIVE_INV = vString._getValueToString(_item.C_STATUS_RECEIVE_INV);
            C_IP_RECEIVED = vString._getValueToString(_item.C_IP_RECEIVED);
            C_RECEIVED_DATE = _item.C_RECEIVED_DATE;
            C_DATA_ERROR_GW = vString._getValueToString(_item.C_DATA_ERROR_GW);
            C_DELIVERY_ORDER_NUMBER = vString._getValueToString(_item.C_DELIVERY_ORDER_NUMBER);
            C_DELIVERY_ORDER_DATE = _item.C_DELIVERY_ORDER_DATE;
            C_DELIVERY_ORDER_BY = vString._getValueToString(_item.C_DELIVERY_ORDER_BY);
            C_DELIVERY_ORDER_CONTENT = vString._getValueToString(_item.C_DELIVERY_ORDER_CONTENT);
            C_DELIVERY_BY = vString._getValueToString(_item.C_DELIVERY_BY);
            C_TRANSPORTATION_CONTRACT = vString._getValueToString(_item.C_TRANSPORTATION_CONTRACT);
            C_TRANSPORTATION_METHOD = vString._getValueToString(_item.C_TRANSPORTATION_METHOD);
            C_FROM_WAREHOUSE = vString._getValueToString(_item.C_FROM_WAREHOUSE);
            C_TO_WAREHOUSE = vString._getValueToString(_item.C_TO_WAREHOUSE);
            C_FROM_WAREHOUSE_NAME = vString._getValueToString(_item.C_FROM_WAREHOUSE_NAME);
            C_TO_WAREHOUSE_NAME = vString._getValueToString(_item.C_TO_WAREHOUSE_NAME);
            C_DELIVERY_DATE = _item.C_DELIVERY_DATE;
            C_CONTENT = vString._getValueToString(_item.C_CONTENT);
            C_DELIVERY_USER = vString._getValueToString(_item.C_DELIVERY_USER);
            C_INVOICE_ID_CRM = vString._getValueToString(_item.C_INVOICE_ID_CRM);
            C_INVOICE_SOURCE = vString._getValueToString(_item.C_INVOICE_SOURCE);
            C_INVOICE_SOURCE_CRM = vString._getValueToString(_item.C_INVOICE_SOURCE_CRM);
            C_LINK_FILE = vString._getValueToString(_item.C_LINK_FILE);
            C_RECEIPTS_NO = vString._getValueToString(_item.C_RECEIPTS_NO);
            C_BOOK_NO = vString._getValueToString(_item.C_BOOK_NO);
            C_STRUCTURE_DECIMAL = vString._getValueToString(_item.C_STRUCTURE_DECIMAL);
            C_TRANSPORT_NUMBER = vString._getValueToString(_item.C_TRANSPORT_NUMBER);
            C_TRAIN_NAME = vString._getValueToString(_item.C_TRAIN_NAME);
            C_ADDRESS_EXPORT_INV = vString._getValueToString(_item.C_ADDRESS_EXPORT_INV);
            // The buyer-sign flag is assigned directly, but the signed date on the next line goes
            // through the string helper like the text fields, unlike the other dates in this
            // constructor.
            C_IS_BUYER_SIGN = _item.C_IS_BUYER_SIGN;
            C_BUYER_SIGNED_DATE = vString._getValueToString(_item.C_BUYER_SIGNED_DATE);
            C_BUYER_SIGNED_NAME = vString._getValueToString(_item.C_BUYER_SIGNED_NAME);
            C_UNIT_INFO = vString._getValueToString(_item.C_UNIT_INFO);
            C_EXPORT_FORM = vString._getValueToString(_item.C_EXPORT_FORM);
            C_DRIVERS_NAME = vString._getValueToString(_item.C_DRIVERS_NAME);
            C_CAR_REGISTERED_NO = vString._getValueToString(_item.C_CAR_REGISTERED_NO);
            C_XML_DATA = vString._getValueToString(_item.C_XML_DATA);
            C_ID_EXCEL = vString._getValueToString(_item.C_ID_EXCEL);
            // From here to the end come the original-invoice references and the tax-reduction
            // fields. The original invoice's date and number are copied as values, and its form
            // and symbol as helper output.
            C_IS_ONLY_DISCOUNT = _item.C_IS_ONLY_DISCOUNT;
            C_INVOICE_DATE_ORI = _item.C_INVOICE_DATE_ORI;
            C_INVOICE_NUMBER_ORI = _item.C_INVOICE_NUMBER_ORI;
            C_INVOICE_FORM_ORI = vString._getValueToString(_item.C_INVOICE_FORM_ORI);
            C_SYMBOL_ORI = vString._getValueToString(_item.C_SYMBOL_ORI);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
            C_NOT_VIEW_DETAIL_ORI = _item.C_NOT_VIEW_DETAIL_ORI;
            C_IS_CHANGE_CLOCK_CODE = _item.C_IS_CHANGE_CLOCK_CODE;
            C_DOB = _item.C_DOB;
            // Reduction flags and their amounts are copied separately, so a flag and its amount
            // can disagree and nothing here reconciles them.
            C_GIAM_THUE_ND92 = _item.C_GIAM_THUE_ND92;
            C_GIAM_THUE_NQ43 = _item.C_GIAM_THUE_NQ43;
            C_TIEN_GIAM_THUE_ND92 = _item.C_TIEN_GIAM_THUE_ND92;
            C_TIEN_GIAM_THUE_NQ43 = _item.C_TIEN_GIAM_THUE_NQ43;
            C_RATE_PERCENT = _item.C_RATE_PERCENT;
            C_TOTAL_VAT8 = _item.C_TOTAL_VAT8;
        }


        /// <summary>
        /// Writes every listed field of _item onto _in and returns the reference that was passed
        /// in, not a new object. A caller can therefore hand over an entity held by an Entity
        /// Framework context and save it afterwards. Any property not listed below keeps the value
        /// _in had before the call. Passing null for either argument throws NullReferenceException
        /// at the first assignment.
        /// </summary>
        public static Database.MySql.mysql_t_ihd_invoice _modelToEntities(InvoiceModel _item, Database.MySql.mysql_t_ihd_invoice _in)
        {
            // The primary key is overwritten as well, so _in ends up carrying _item's key whatever
            // key it held before.
            _in.PK_INVOICE = vString._getValueToString(_item.PK_INVOICE);
            _in.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            _in.FK_INVOICE_ID = vString._getValueToString(_item.FK_INVOICE_ID);
            _in.FK_ORIGINAL_INVOICE_ID = vString._getValueToString(_item.FK_ORIGINAL_INVOICE_ID);
            _in.FK_FORM_RELEASE = vString._getValueToString(_item.FK_FORM_RELEASE);
            _in.FK_USER = vString._getValueToString(_item.FK_USER);
            _in.FK_USER_DELETE = vString._getValueToString(_item.FK_USER_DELETE);
            _in.FK_APPROVER = vString._getValueToString(_item.FK_APPROVER);
            _in.FK_CUSTOMER = vString._getValueToString(_item.FK_CUSTOMER);
            _in.C_TAX_CODE = vString._getValueToString(_item.C_TAX_CODE);
            _in.C_USER_DEPARTMENT = vString._getValueToString(_item.C_USER_DEPARTMENT);
            _in.C_DEPARTMENT_MEDICAL_EXAMINATION = vString._getValueToString(_item.C_DEPARTMENT_MEDICAL_EXAMINATION);
            _in.C_CUSTOMER_CODE = vString._getValueToString(_item.C_CUSTOMER_CODE);
            _in.C_CUSTOMER_NAME = vString._getValueToString(_item.C_CUSTOMER_NAME);
            _in.C_CUSTOMER_TYPE = vString._getValueToString(_item.C_CUSTOMER_TYPE);
            _in.C_CUSTOMER_OBJECT = vString._getValueToString(_item.C_CUSTOMER_OBJECT);
            _in.C_FREE_REDUCED = vString._getValueToString(_item.C_FREE_REDUCED);
            _in.C_MONTH = vString._getValueToString(_item.C_MONTH);
            _in.C_YEAR = vString._getValueToString(_item.C_YEAR);
            _in.C_FROM_DATE = _item.C_FROM_DATE;
            _in.C_TO_DATE = _item.C_TO_DATE;
            _in.C_CONTACT_NAME = vString._getValueToString(_item.C_CONTACT_NAME);
            _in.C_CONTACT_MOBILE = vString._getValueToString(_item.C_CONTACT_MOBILE);
            _in.C_CONTACT_EMAIL = vString._getValueToString(_item.C_CONTACT_EMAIL);
            _in.C_CONTACT_ADRESS = vString._getValueToString(_item.C_CONTACT_ADRESS);
            _in.C_PLACES_EXPORT_INV_CODE = vString._getValueToString(_item.C_PLACES_EXPORT_INV_CODE);
            _in.C_ACCOUNT_NUMBER = vString._getValueToString(_item.C_ACCOUNT_NUMBER);
            _in.C_BANK_NUMBER = vString._getValueToString(_item.C_BANK_NUMBER);
            _in.C_CLOCK_CODE = vString._getValueToString(_item.C_CLOCK_CODE);
            _in.C_PEOPLE_NUM = vString._getValueToString(_item.C_PEOPLE_NUM);
            _in.C_POINT_NUM = vString._getValueToString(_item.C_POINT_NUM);
            _in.C_INVOICE_DATE = _item.C_INVOICE_DATE;
            _in.C_CREATE_DATE = _item.C_CREATE_DATE;
            _in.C_DELETE_DATE = _item.C_DELETE_DATE;
            _in.C_LOT_INVOICE = vString._getValueToString(_item.C_LOT_INVOICE);
            // The invoice number is written unconditionally, so whatever number _in already
            // carried is replaced by the model's.
            _in.C_INVOICE_NUMBER = _item.C_INVOICE_NUMBER;
            _in.C_INVOICE_NUMBER_TEMPT = _item.C_INVOICE_NUMBER_TEMPT;
            _in.C_CERTIFIED_ID = vString._getValueToString(_item.C_CERTIFIED_ID);
            _in.C_VERIFY_INVOICE_CODE = vString._getValueToString(_item.C_VERIFY_INVOICE_CODE);
            _in.C_MONEY_TYPE = vString._getValueToString(_item.C_MONEY_TYPE);
            _in.C_EXCHANG_RATE = vString._getValueToString(_item.C_EXCHANG_RATE);
            _in.C_PAY_TYPE = vString._getValueToString(_item.C_PAY_TYPE);
            _in.C_NOTE_ON_INVOICE = vString._getValueToString(_item.C_NOTE_ON_INVOICE);
            _in.C_PAYMENT_TERM = _item.C_PAYMENT_TERM;
            _in.C_LOCAL_NOTE = vString._getValueToString(_item.C_LOCAL_NOTE);
            _in.C_REASON = vString._getValueToString(_item.C_REASON);
            // Totals are written without recalculation. With C_TOTAL 500 and C_TOTAL_DISCOUNT 50
            // on the model, _in receives 500 and 50, and its C_TOTAL_WITH_VAT is whatever the
            // model held, not a value worked out from those two.
            _in.C_TOTAL_FOREIGN_CURRENCY = _item.C_TOTAL_FOREIGN_CURRENCY;
            _in.C_TOTAL_NUMBER = _item.C_TOTAL_NUMBER;
            _in.C_TOTAL = _item.C_TOTAL;
            _in.C_TOTAL_DISCOUNT = _item.C_TOTAL_DISCOUNT;
            _in.C_TOTAL_VAT5 = _item.C_TOTAL_VAT5;
            _in.C_TOTAL_VAT10 = _item.C_TOTAL_VAT10;
            _in.C_TOTAL_VAT_OTHER = _item.C_TOTAL_VAT_OTHER;
            _in.C_TOTAL_VAT = _item.C_TOTAL_VAT;
            _in.C_TOTAL_WITH_VAT = _item.C_TOTAL_WITH_VAT;
            _in.C_TOTAL_OTHER = _item.C_TOTAL_OTHER;
            _in.C_MONEY_TICKET = _item.C_MONEY_TICKET;
            _in.C_MONEY_TICKET_RETURN = _item.C_MONEY_TICKET_RETURN;
            _in.C_VAT_TICKET = _item.C_VAT_TICKET;
            _in.C_TOTAL_VAT_TICKET = _item.C_TOTAL_VAT_TICKET;
            _in.C_TOTAL_TICKET = _item.C_TOTAL_TICKET;
            _in.C_TOTAL_PAYMENT = _item.C_TOTAL_PAYMENT;
            _in.C_TOTAL_PAYMENT_WORD = _item.C_TOTAL_PAYMENT_WORD;
            _in.C_STATUS = vString._getValueToString(_item.C_STATUS);
            _in.C_PROCESS_INVOICE_STATUS = vString._getValueToString(_item.C_PROCESS_INVOICE_STATUS);
            _in.C_ORDER_CODE = vString._getValueToString(_item.C_ORDER_CODE);
            _in.C_AUTO_VALUE = vString._getValueToString(_item.C_AUTO_VALUE);
            _in.C_AUTO_VALUE_REVERSE = vString._getValueToString(_item.C_AUTO_VALUE_REVERSE);
            _in.C_AUTO_PRINT = vString._getValueToString(_item.C_AUTO_PRINT);
            _in.C_NUMBER_PRINT = _item.C_NUMBER_PRINT;
            _in.C_ADJUSTED_FORM = vString._getValueToString(_item.C_ADJUSTED_FORM);
            _in.C_ADJUSTED_TYPE = vString._getValueToString(_item.C_ADJUSTED_TYPE);
            _in.C_ADDITIONAL_REFERENCE_DESC = vString._getValueToString(_item.C_ADDITIONAL_REFERENCE_DESC);
            // Reference and conversion dates go across directly, beside the reference text and
            // conversion user, which pass through the helper.
            _in.C_ADDITIONAL_REFERENCE_DATE = _item.C_ADDITIONAL_REFERENCE_DATE;
            _in.C_DATE_CONVERSION = _item.C_DATE_CONVERSION;
            _in.C_USER_CONVERSION = vString._getValueToString(_item.C_USER_CONVERSION);
            _in.C_STATUS_RECEIVE_INVOICE = vString._getValueToString(_item.C_STATUS_RECEIVE_INVOICE);
            _in.C_STATUS_RECEIVE_INV = vString._getValueToString(_item.C_STATUS_RECEIVE_INV);
            _in.C_IP_RECEIVED = vString._getValueToString(_item.C_IP_RECEIVED);
            _in.C_RECEIVED_DATE = _item.C_RECEIVED_DATE;
            _in.C_DATA_ERROR_GW = vString._getValueToString(_item.C_DATA_ERROR_GW);
            _in.C_DELIVERY_ORDER_NUMBER = vString._getValueToString(_item.C_DELIVERY_ORDER_NUMBER);
            _in.C_DELIVERY_ORDER_DATE = _item.C_DELIVERY_ORDER_DATE;
            _in.C_DELIVERY_ORDER_BY = vString._getValueToString(_item.C_DELIVERY_ORDER_BY);
            _in.C_DELIVERY_ORDER_CONTENT = vString._getValueToString(_item.C_DELIVERY_ORDER_CONTENT);
            _in.C_DELIVERY_BY = vString._getValueToString(_item.C_DELIVERY_BY);
            _in.C_TRANSPORTATION_CONTRACT = vString._getValueToString(_item.C_TRANSPORTATION_CONTRACT);
            _in.C_TRANSPORTATION_METHOD = vString._getValueToString(_item.C_TRANSPORTATION_METHOD);
            _in.C_FROM_WAREHOUSE = vString._getValueToString(_item.C_FROM_WAREHOUSE);
            _in.C_TO_WAREHOUSE = vString._getValueToString(_item.C_TO_WAREHOUSE);
            _in.C_FROM_WAREHOUSE_NAME = vString._getValueToString(_item.C_FROM_WAREHOUSE_NAME);
            _in.C_TO_WAREHOUSE_NAME = vString._getValueToString(_item.C_TO_WAREHOUSE_NAME);
            _in.C_DELIVERY_DATE = _item.C_DELIVERY_DATE;
            _in.C_CONTENT = vString._getValueToString(_item.C_CONTENT);
            _in.C_DELIVERY_USER = vString._getValueToString(_item.C_DELIVERY_USER);
            _in.C_INVOICE_ID_CRM = vString._getValueToString(_item.C_INVOICE_ID_CRM);
            _in.C_INVOICE_SOURCE = vString._getValueToString(_item.C_INVOICE_SOURCE);
            _in.C_INVOICE_SOURCE_CRM = vString._getValueToString(_item.C_INVOICE_SOURCE_CRM);
            _in.C_LINK_FILE = vString._getValueToString(_item.C_LINK_FILE);
            _in.C_RECEIPTS_NO = vString._getValueToString(_item.C_RECEIPTS_NO);
            _in.C_BOOK_NO = vString._getValueToString(_item.C_BOOK_NO);
            _in.C_STRUCTURE_DECIMAL = vString._getValueToString(_item.C_STRUCTURE_DECIMAL);
            _in.C_TRANSPORT_NUMBER = vString._getValueToString(_item.C_TRANSPORT_NUMBER);
            _in.C_TRAIN_NAME = vString._getValueToString(_item.C_TRAIN_NAME);
            _in.C_ADDRESS_EXPORT_INV = vString._getValueToString(_item.C_ADDRESS_EXPORT_INV);
            // C_PLACES_EXPORT_INV_NAME is written here, far from C_PLACES_EXPORT_INV_CODE, while
            // the constructor sets the two together. When checking that both lists cover the same
            // columns, compare by name rather than by position.
            _in.C_PLACES_EXPORT_INV_NAME = vString._getValueToString(_item.C_PLACES_EXPORT_INV_NAME);
            _in.C_IS_BUYER_SIGN = _item.C_IS_BUYER_SIGN;
            // As in the constructor, the signed date passes through the string helper while the
            // sign flag above is copied as is.
            _in.C_BUYER_SIGNED_DATE = vString._getValueToString(_item.C_BUYER_SIGNED_DATE);
            _in.C_BUYER_SIGNED_NAME = vString._getValueToString(_item.C_BUYER_SIGNED_NAME);
            _in.C_UNIT_INFO = vString._getValueToString(_item.C_UNIT_INFO);
            _in.C_EXPORT_FORM = vString._getValueToString(_item.C_EXPORT_FORM);
            _in.C_DRIVERS_NAME = vString._getValueToString(_item.C_DRIVERS_NAME);
            _in.C_CAR_REGISTERED_NO = vString._getValueToString(_item.C_CAR_REGISTERED_NO);
            _in.C_XML_DATA = vString._getValueToString(_item.C_XML_DATA);
            _in.C_ID_EXCEL = vString._getValueToString(_item.C_ID_EXCEL);
            _in.C_IS_ONLY_DISCOUNT = _item.C_IS_ONLY_DISCOUNT;
            _in.C_INVOICE_DATE_ORI = _item.C_INVOICE_DATE_ORI;
            _in.C_INVOICE_NUMBER_ORI = _item.C_INVOICE_NUMBER_ORI;
            _in.C_INVOICE_FORM_ORI = vString._getValueToString(_item.C_INVOICE_FORM_ORI);
            _in.C_SYMBOL_ORI = vString._getValueToString(_item.C_SYMBOL_ORI);
            _in.C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
            _in.C_NOT_VIEW_DETAIL_ORI = _item.C_NOT_VIEW_DETAIL_ORI;
            _in.C_IS_CHANGE_CLOCK_CODE = _item.C_IS_CHANGE_CLOCK_CODE;
            _in.C_DOB = _item.C_DOB;
            // The reduction flags, their amounts, C_RATE_PERCENT and C_TOTAL_VAT8 are copied as
            // stored, and C_TOTAL_VAT written earlier is not adjusted by them.
            _in.C_GIAM_THUE_ND92 = _item.C_GIAM_THUE_ND92;
            _in.C_GIAM_THUE_NQ43 = _item.C_GIAM_THUE_NQ43;
            _in.C_TIEN_GIAM_THUE_ND92 = _item.C_TIEN_GIAM_THUE_ND92;
            _in.C_TIEN_GIAM_THUE_NQ43 = _item.C_TIEN_GIAM_THUE_NQ43;
            _in.C_RATE_PERCENT = _item.C_RATE_PERCENT;
            _in.C_TOTAL_VAT8 = _item.C_TOTAL_VAT8;
            // Returning the argument lets the call be used inline, for example as the value passed
            // on to a save. The caller's own reference to _in sees the same changes.
            return _in;
        }

    }


}
