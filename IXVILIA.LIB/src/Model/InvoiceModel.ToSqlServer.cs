/*
 * Copies an InvoiceModel, which extends mysql_t_ihd_invoice, into an mssql_t_ihd_invoice record
 * and makes shallow copies of single models or lists of them. _modelToEntities writes straight
 * into the record the caller supplies and returns that same object, so the caller owns the target
 * and decides whether it is new or existing. Clone underlies _cloneList, which loops over a list
 * and clones each element in turn. No state is shared between calls, and the methods can be called
 * in any order.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Database.SqlServer;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        #region Convert
      
        /// <summary>
        /// Every assignment below overwrites the matching property on _in, so properties of _in not
        /// listed here keep whatever they held before. Both arguments must be non-null: reading a
        /// property of a null _item or setting one on a null _in throws NullReferenceException on
        /// the first line. The same _in object is returned, so the result can be used inline or
        /// ignored.
        /// </summary>
        public static mssql_t_ihd_invoice _modelToEntities(InvoiceModel _item, mssql_t_ihd_invoice _in)
        {
            // The key is copied as well, so mapping onto an existing record replaces its
            // PK_INVOICE with the model's key.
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
            // The period dates are copied directly without the string helper, so their type
            // carries over unchanged.
            _in.C_FROM_DATE = _item.C_FROM_DATE;
            _in.C_TO_DATE = _item.C_TO_DATE;
            _in.C_YEAR = vString._getValueToString(_item.C_YEAR);
            _in.C_CONTACT_NAME = vString._getValueToString(_item.C_CONTACT_NAME);
            _in.C_CONTACT_MOBILE = vString._getValueToString(_item.C_CONTACT_MOBILE);
            _in.C_CONTACT_EMAIL = vString._getValueToString(_item.C_CONTACT_EMAIL);
            _in.C_CONTACT_ADRESS = vString._getValueToString(_item.C_CONTACT_ADRESS);
            _in.C_PLACES_EXPORT_INV_CODE = vString._getValueToString(_item.C_PLACES_EXPORT_INV_CODE);
            _in.C_PLACES_EXPORT_INV_NAME = vString._getValueToString(_item.C_PLACES_EXPORT_INV_NAME);
            _in.C_ACCOUNT_NUMBER = vString._getValueToString(_item.C_ACCOUNT_NUMBER);
            _in.C_BANK_NUMBER = vString._getValueToString(_item.C_BANK_NUMBER);
            _in.C_CLOCK_CODE = vString._getValueToString(_item.C_CLOCK_CODE);
            _in.C_PEOPLE_NUM = vString._getValueToString(_item.C_PEOPLE_NUM);
            _in.C_POINT_NUM = vString._getValueToString(_item.C_POINT_NUM);
            _in.C_INVOICE_DATE = _item.C_INVOICE_DATE;
            // C_CREATE_DATE is nullable on the model and is resolved here. For example, a model
            // with no creation date that is mapped twice gets two different timestamps, because
            // DateTime.Now is read in local time on each call. A model that has a value keeps it
            // exactly.
            _in.C_CREATE_DATE = _item.C_CREATE_DATE == null ? DateTime.Now : _item.C_CREATE_DATE.Value;
            _in.C_DELETE_DATE = _item.C_DELETE_DATE;
            _in.C_LOT_INVOICE = vString._getValueToString(_item.C_LOT_INVOICE);
            // Invoice numbers, like the monetary totals further down, are assigned directly rather
            // than through vString._getValueToString.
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
            // This block of totals, VAT amounts and ticket amounts is assigned as is, so the
            // record holds exactly the figures the model already computed. Nothing is recalculated
            // or checked here.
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
            _in.C_AUTO_VALUE = vString._getValueToString(_item.C_AUTO_VALUE);
            _in.C_AUTO_VALUE_REVERSE = vString._getValueToString(_item.C_AUTO_VALUE_REVERSE);
            _in.C_ORDER_CODE = vString._getValueToString(_item.C_ORDER_CODE);
            _in.C_AUTO_PRINT = vString._getValueToString(_item.C_AUTO_PRINT);
            _in.C_NUMBER_PRINT = _item.C_NUMBER_PRINT;
            _in.C_ADJUSTED_FORM = vString._getValueToString(_item.C_ADJUSTED_FORM);
            _in.C_ADJUSTED_TYPE = vString._getValueToString(_item.C_ADJUSTED_TYPE);
            _in.C_ADDITIONAL_REFERENCE_DESC = vString._getValueToString(_item.C_ADDITIONAL_REFERENCE_DESC);
            _in.C_ADDITIONAL_REFERENCE_DATE = _item.C_ADDITIONAL_REFERENCE_DATE;
            _in.C_DATE_CONVERSION = _item.C_DATE_CONVERSION;
            _in.C_USER_CONVERSION = vString._getValueToString(_item.C_USER_CONVERSION);
            _in.C_STATUS_RECEIVE_INVOICE = vString._getValueToString(_item.C_STATUS_RECEIVE_INVOICE);
            _in.C_STATUS_RECEIVE_INV = vString._getValueToString(_item.C_STATUS_RECEIVE_INV);
            _in.C_IP_RECEIVED = vString._getValueToString(_item.C_IP_RECEIVED);
            _in.C_RECEIVED_DATE = _item.C_RECEIVED_DATE;
            // Later groups are separated by blank lines but follow the same rule: text-like fields
            // go through vString._getValueToString, and dates, numbers and flags are assigned
            // directly.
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
            // C_IS_BUYER_SIGN is copied directly, while the signed date on the next line goes
            // through the string helper, unlike the other date fields in this method.
            _in.C_IS_BUYER_SIGN = _item.C_IS_BUYER_SIGN;
            _in.C_BUYER_SIGNED_DATE = vString._getValueToString(_item.C_BUYER_SIGNED_DATE);
            _in.C_BUYER_SIGNED_NAME = vString._getValueToString(_item.C_BUYER_SIGNED_NAME);
            _in.C_UNIT_INFO = vString._getValueToString(_item.C_UNIT_INFO);
            _in.C_EXPORT_FORM = vString._getValueToString(_item.C_EXPORT_FORM);
            _in.C_DRIVERS_NAME = vString._getValueToString(_item.C_DRIVERS_NAME);
            _in.C_CAR_REGISTERED_NO = vString._getValueToString(_item.C_CAR_REGISTERED_NO);

            _in.C_XML_DATA = vString._getValueToString(_item.C_XML_DATA);
            _in.C_ID_EXCEL = vString._getValueToString(_item.C_ID_EXCEL);
            // C_IS_ONLY_DISCOUNT is a direct copy, so its value and type pass through unchanged.
            _in.C_IS_ONLY_DISCOUNT = _item.C_IS_ONLY_DISCOUNT;

            // The _ORI fields copy the reference data of another invoice. Their date and number
            // are copied directly, and the form and symbol go through the string helper.
            _in.C_INVOICE_DATE_ORI = _item.C_INVOICE_DATE_ORI;
            _in.C_INVOICE_NUMBER_ORI = _item.C_INVOICE_NUMBER_ORI;
            _in.C_INVOICE_FORM_ORI = vString._getValueToString(_item.C_INVOICE_FORM_ORI);
            _in.C_SYMBOL_ORI = vString._getValueToString(_item.C_SYMBOL_ORI);
            _in.C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
            _in.C_NOT_VIEW_DETAIL_ORI = _item.C_NOT_VIEW_DETAIL_ORI;
            _in.C_IS_CHANGE_CLOCK_CODE = _item.C_IS_CHANGE_CLOCK_CODE;
            _in.C_DOB = _item.C_DOB;
            // The C_GIAM_THUE and C_TIEN_GIAM_THUE fields, the rate percent and C_TOTAL_VAT8 are
            // all assigned directly, like the earlier totals.
            _in.C_GIAM_THUE_ND92 = _item.C_GIAM_THUE_ND92;
            _in.C_GIAM_THUE_NQ43 = _item.C_GIAM_THUE_NQ43;
            _in.C_TIEN_GIAM_THUE_ND92 = _item.C_TIEN_GIAM_THUE_ND92;
            _in.C_TIEN_GIAM_THUE_NQ43 = _item.C_TIEN_GIAM_THUE_NQ43;
            _in.C_RATE_PERCENT = _item.C_RATE_PERCENT;
            _in.C_TOTAL_VAT8 = _item.C_TOTAL_VAT8;
            return _in;
        }
        /// <summary>
        /// MemberwiseClone makes a shallow copy. Value-type fields and strings behave as
        /// independent copies, but any field that holds a mutable object is shared between the
        /// original and the clone, so changing that object through one shows through the other. The
        /// result is typed object, so callers must cast it, as _cloneList does.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
        /// <summary>
        /// Builds a new list of shallow clones in the same order as the input. The returned list is
        /// always a fresh instance, so adding or removing entries never affects the caller's list.
        /// </summary>
        public static List<InvoiceModel> _cloneList(List<InvoiceModel> lst)
        {
            List<InvoiceModel> lstClone = new List<InvoiceModel>();
            // A null input list yields an empty list rather than null, so callers can enumerate
            // the result without a null check. For example, _cloneList(null).Count is 0.
            if (lst != null)
            {
                foreach (InvoiceModel item in lst)
                {
                    // A null element inside the list makes item.Clone() throw
                    // NullReferenceException, so the list must contain only non-null models. Each
                    // cast back to InvoiceModel always succeeds, because MemberwiseClone keeps the
                    // runtime type of the item.
                    lstClone.Add((InvoiceModel)item.Clone());
                }
            }
            return lstClone;
        }
        #endregion
    }
}
