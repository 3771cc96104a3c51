/*
 * Converts one customer-management invoice item into an InvoiceModel, filling the caller's
 * instance rather than creating a new one. The header comes first, then the adjustment status and,
 * for adjustment kinds, the original invoice returned through the ref parameter. Next come the
 * decimal layout and the totals, which are either copied from the source or computed from its
 * order lines, then the payment rounded to that layout and spelled out in words. Buyer fields and
 * one goods line per order follow, and the QR code is built last from the finished record and the
 * original.
 */
using IXVILIA.LIB.Library;
using static IXVILIA.LIB.Library.vAPI.OutputData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : Database.MySql.mysql_t_ihd_invoice, ICloneable
    {
        /// <summary>
        /// Fills and returns the same _obj passed in; item must carry invoice, customer and order
        /// data, and _objGoc is only reassigned for adjustment kinds, otherwise it keeps whatever
        /// the caller passed.
        /// </summary>
        public static InvoiceModel _getInvoiceByJson(InvoiceModel _obj, objSettings _objSettings, FormReleaseModel _oFormReleaseModel, FormTypeModel _oFormTypeModel, InvoiceCrmModel.item item, ref InvoiceModel _objGoc, UnitModel _oUnitModel, UserModel _oUserModel, DateTime _dte)
        {
            dataOutSuccess _vSuccess = new dataOutSuccess();
            dataOutError _error = new dataOutError();
            // Tax rates applied to the order buckets below, each divided by the 100 constant; e.g.
            // 1,200,000 at rate 5 gives 1,200,000 * 5 / 100 = 60,000.
            int IS_CRM_AUTO_VAT_AMOUNT_VAR_5 = 5;
            int IS_CRM_AUTO_VAT_AMOUNT_VAR_100 = 100;
            int IS_CRM_AUTO_VAT_AMOUNT_VAR_8 = 8;
            int IS_CRM_AUTO_VAT_AMOUNT_VAR_10 = 10;
            string myCulture = "en-US";
            int number = 0;
            if (_objSettings != null && _objSettings._oSystemPara != null)
            {
                myCulture = _objSettings._oSystemPara.DecimalSymbolComma ? "en-US" : "vi-VN";
                number = _objSettings._oSystemPara.AfterDecimalNumber;
            }
            // An existing key is kept and a new GUID is made only when it is empty; every goods
            // line copies this key as its FK_INVOICE, so it must be set before the order loop.
            _obj.PK_INVOICE = vString._getValueToString(_obj.PK_INVOICE) == "" ? Guid.NewGuid().ToString() : _obj.PK_INVOICE;
            _obj.C_INVOICE_ID_CRM = vString._getValueToString(item.invoice.id);
            _obj.C_RECEIPTS_NO = vString._getValueToString(item.invoice.receipts_no);
            _obj.C_BOOK_NO = vString._getValueToString(item.invoice.book_no);
            GoodsRelateInvoiceModel _oGoods = new GoodsRelateInvoiceModel();
            _obj.FK_FORM_RELEASE = item.invoice.id_form_release;
            _obj.C_REASON = item.invoice.reson_cancel;
            _obj.C_ADDITIONAL_REFERENCE_DESC = item.invoice.additional_reference_desc;
            if (vString._getValueToString(item.invoice.additional_reference_date) != "" && vDateTime._convertToDataTime(item.invoice.additional_reference_date) != DateTime.MinValue)
            {
                _obj.C_ADDITIONAL_REFERENCE_DATE = vDateTime._convertToDataTime(item.invoice.additional_reference_date);
            }
            // An empty currency defaults to VND and an empty exchange rate to "1", so later
            // currency checks always see a value on the record.
            _obj.C_MONEY_TYPE = vString._getValueToString(item.invoice.currency_code) == "" ? "VND" : vString._getValueToString(item.invoice.currency_code);
            _obj.C_EXCHANG_RATE = vString._getValueToString(item.invoice.exchange_rate) == "" ? "1" : vString._getValueToString(item.invoice.exchange_rate);
            // Maps the source adjustment code to a processing status; codes other than 1, 3, 5, 7
            // and 9 leave C_PROCESS_INVOICE_STATUS as it was on _obj.
            switch (vString._getValueToString(item.invoice.adjustment_type))
            {
                case "1": _obj.C_PROCESS_INVOICE_STATUS = "HD_GOC";
                    break;
                case "3": _obj.C_PROCESS_INVOICE_STATUS = "HD_THAY_THE";
                    break;
                case "5": _obj.C_PROCESS_INVOICE_STATUS = "HD_DIEU_CHINH";
                    break;
                // A deletion also records the converting user as the deleting user.
                case "7": _obj.C_PROCESS_INVOICE_STATUS = "HD_XOA"; _obj.FK_USER_DELETE = _oUserModel != null ? _oUserModel.PK_USER : _obj.FK_USER_DELETE;
                    break;
                case "9": _obj.C_PROCESS_INVOICE_STATUS = "HD_DIEU_CHINH_CK";
                    break;
            }
            // By De Morgan this holds when the adjustment code is 3, 5, 7 or 9, the kinds that
            // refer back to an original; code 1 skips the lookup, so _objGoc stays unchanged.
            if (!(!vString._getValueToString(item.invoice.adjustment_type).Equals("3") && !vString._getValueToString(item.invoice.adjustment_type).Equals("5") && !vString._getValueToString(item.invoice.adjustment_type).Equals("7")) || vString._getValueToString(item.invoice.adjustment_type).Equals("9"))
            {
                // For this unit user name the original is looked up by CRM id alone; every other
                // unit also passes the form release id.
                if (_oUnitModel.C_USER_NAME == "0100000001") _objGoc = _getInvoiceByIdGocCrm(_objSettings, item.invoice.id);
                else
                {
                    _objGoc = _getInvoiceByIdCrm(_objSettings, item.invoice.id, item.invoice.id_form_release);
                }
            }
            // Without a form type the invoice type, form number and symbol become empty strings.
            _obj.C_INVOICE_TYPE = _oFormTypeModel != null ? _oFormTypeModel.C_INVOICE_TYPE : "";
            _obj.C_NUMBER_FORM = _oFormTypeModel != null ? _oFormTypeModel.C_NUMBER_FORM : "";
            _obj.C_SYMBOL = _oFormTypeModel != null ? _oFormTypeModel.C_SYMBOL : "";
            // Creation, invoice and conversion dates all take the single _dte passed in, so they
            // are always equal.
            _obj.C_CREATE_DATE = _dte;
            _obj.C_INVOICE_DATE = _dte;
            _obj.C_DATE_CONVERSION = _dte;
            _obj.C_USER_CONVERSION = _oUserModel != null ? vString._getValueToString(_oUserModel.C_NAME) : "";
            _obj.C_DELIVERY_USER = vString._getValueToString(item.invoice.user_name);
            _obj.C_PAY_TYPE = vString._getValueToString(item.invoice.payment_option);
            _obj.C_PAY_TYPE_NAME = vString._getValueToString(item.invoice.payment_option);
            // This value is overwritten further down by the customer's unit_type, so register_type
            // does not remain on the record.
            _obj.C_CUSTOMER_TYPE = vString._getValueToString(item.invoice.register_type);
            // With sign-after enabled the invoice waits for signing, otherwise it waits for
            // approval.
            _obj.C_STATUS = _objSettings != null && _objSettings._oSystemPara != null && _objSettings._oSystemPara.IsSignAfter ? "CHO_KY" : "CHO_DUYET";
            _obj.C_INVOICE_SOURCE = "CRM";
            _obj.C_LOCAL_NOTE = item.invoice.note;
            _obj.C_USER_DEPARTMENT = vString._getValueToString(item.invoice.department_code);
            _obj.DepartmentName = vString._getValueToString(item.invoice.department_name);
            _obj.C_DEPARTMENT_MEDICAL_EXAMINATION = vString._getValueToString(item.invoice.department_medical_examination_code);
            _obj.DepartmentMedicalExaminationName = vString._getValueToString(item.invoice.department_medical_examination_name);
            _obj.C_INVOICE_SOURCE_CRM = vString._getValueToString(item.invoice.invoice_type_code);
            _obj.C_MONTH = vString._getValueToString(item.invoice.month);
            _obj.C_FROM_DATE = item.invoice.from_date;
            _obj.C_TO_DATE = item.invoice.to_date;
            _obj.C_TRAIN_NAME = vString._getValueToString(item.invoice.train_name);
            _obj.C_ORDER_CODE = vString._getValueToString(item.invoice.order_code);
            _obj.C_TRANSPORT_NUMBER = vString._getValueToString(item.invoice.transport_number);
            _obj.C_DRIVERS_NAME = vString._getValueToString(item.invoice.drivers_name);
            _obj.C_CAR_REGISTERED_NO = vString._getValueToString(item.invoice.car_registered_no);
            // Units in this group get a fixed decimal layout, written as NAME-digits pairs
            // separated by semicolons: VND keeps 0 digits on every money field and 2 on quantity,
            // while foreign currencies keep 4 on unit prices and 2 on amounts and totals.
            if (UnitModel._checkIsPrimeGroup(_oUnitModel.C_TAX_CODE))
            {
                if (item.invoice.currency_code == "VND" || vString._getValueToString(item.invoice.currency_code) == "")
                    _obj.C_STRUCTURE_DECIMAL = "SO_LUONG-2;DONGIA_NT-0;DON_GIA-0;THANH_TIEN-0;VAT-0;TY_LE_CK-0;TIEN_CHIETKHAU-0;TIEN_THUE-0;TONG_TIEN-0;TONG_TIEN_THANH_TOAN-0;TONGTIEN_THANHTOAN-0;DONGIA_SAU_CHIET_KHAU-0;";
                else _obj.C_STRUCTURE_DECIMAL = "SO_LUONG-2;DONGIA_NT-4;DON_GIA-4;THANH_TIEN-2;VAT-0;TY_LE_CK-0;TIEN_CHIETKHAU-0;TIEN_THUE-0;TONG_TIEN-2;TONG_TIEN_THANH_TOAN-2;TONGTIEN_THANHTOAN-2;";
            }
            else
            {
                ConfigModel _oConfig = new ConfigModel();
                // Other units read the layout from configuration; a foreign-currency invoice tries
                // STRUCTURE_DECIMAL_NTE first and falls back to STRUCTURE_DECIMAL, and if neither
                // exists the layout is an empty string.
                if (item.invoice.currency_code == "VND" || vString._getValueToString(item.invoice.currency_code) == "")
                {
                    _oConfig = ConfigModel._loadDataByName(_objSettings, "STRUCTURE_DECIMAL").FirstOrDefault();
                }
                else
                {
                    _oConfig = ConfigModel._loadDataByName(_objSettings, "STRUCTURE_DECIMAL_NTE").FirstOrDefault();
                    if (_oConfig == null)
                    {
                        _oConfig = ConfigModel._loadDataByName(_objSettings, "STRUCTURE_DECIMAL").FirstOrDefault();
                    }
                }
                _obj.C_STRUCTURE_DECIMAL = _oConfig != null ? _oConfig.C_VALUE : "";
            }
            // When the source says it computed the amounts, every header total is copied as given
            // and nothing is recalculated.
            if (NumberUtils._attemptConvertBool(item.invoice.is_crm_auto_value))
            {
                _obj.C_TOTAL = item.invoice.total;
                _obj.C_TOTAL_VAT5 = item.invoice.total_vat_5;
                _obj.C_TOTAL_VAT8 = item.invoice.total_vat_8;
                _obj.C_TOTAL_VAT10 = item.invoice.total_vat_10;
                _obj.C_TOTAL_VAT = item.invoice.total_vat;
                _obj.C_TOTAL_DISCOUNT = item.invoice.total_discount;
                _obj.C_TOTAL_PAYMENT = item.invoice.total_payment;
                _obj.C_TOTAL_NUMBER = item.invoice.total_number;
            }
            else
            {
                // The net total is the sum of all order money; it is passed through
                // ConvertObject._convertDecimalToStringN with the unit culture and
                // vChargeMoney._lamTronTien and parsed back, so the stored total is the value in
                // that formatted form.
                decimal _TOTAL = NumberUtils._attemptConvertDecimal(item.order.Sum(p => NumberUtils._attemptConvertDecimal(p.money)));
                decimal _TOTAL1 = NumberUtils._attemptConvertDecimal(ConvertObject._convertDecimalToStringN(_oUnitModel.SpecificCulture, _TOTAL, vChargeMoney._lamTronTien));
                _obj.C_TOTAL = _TOTAL1;
                // The 5% bucket sums money only over orders whose rate converts to 5; nullable
                // money values that are null are skipped by Sum, and an empty bucket gives 0. The
                // 8% and 10% buckets below follow the same steps.
                decimal? _TOTAL_VAT1 = item.order.Where(p => NumberUtils._attemptConvertInt(p.vat_percentage) == 5).Sum(p => InvoiceCrmModel._moneyAfterDiscount(p)) * IS_CRM_AUTO_VAT_AMOUNT_VAR_5 / IS_CRM_AUTO_VAT_AMOUNT_VAR_100;
                decimal _TOTAL_VAT15 = NumberUtils._attemptConvertDecimal(_TOTAL_VAT1);
                decimal _TOTAL_VAT25 = NumberUtils._attemptConvertDecimal(ConvertObject._convertDecimalToStringN(_oUnitModel.SpecificCulture, _TOTAL_VAT15, vChargeMoney._lamTronTien));
                _obj.C_TOTAL_VAT5 = _TOTAL_VAT25;
                decimal? _TOTAL_VAT05 = item.order.Where(p => NumberUtils._attemptConvertInt(p.vat_percentage) == 8).Sum(p => InvoiceCrmModel._moneyAfterDiscount(p)) * IS_CRM_AUTO_VAT_AMOUNT_VAR_8 / IS_CRM_AUTO_VAT_AMOUNT_VAR_100;
                decimal _TOTAL_VAT05_1 = NumberUtils._attemptConvertDecimal(_TOTAL_VAT05);
                decimal _TOTAL_VAT05_2 = NumberUtils._attemptConvertDecimal(ConvertObject._convertDecimalToStringN(_oUnitModel.SpecificCulture, _TOTAL_VAT05_1, vChargeMoney._lamTronTien));
                _obj.C_TOTAL_VAT8 = _TOTAL_VAT05_2;

                decimal? _TOTAL_VAT11 = item.order.Where(p => NumberUtils._attemptConvertInt(p.vat_percentage) == 10).Sum(p => InvoiceCrmModel._moneyAfterDiscount(p)) * IS_CRM_AUTO_VAT_AMOUNT_VAR_10 / IS_CRM_AUTO_VAT_AMOUNT_VAR_100;
                decimal _TOTAL_VAT15_1 = NumberUtils._attemptConvertDecimal(_TOTAL_VAT11);
                decimal _TOTAL_VAT25_1 = NumberUtils._attemptConvertDecimal(ConvertObject._convertDecimalToStringN(_oUnitModel.SpecificCulture, _TOTAL_VAT15_1, vChargeMoney._lamTronTien));
                _obj.C_TOTAL_VAT10 = _TOTAL_VAT25_1;

                // Orders whose rate is none of -1, 0, 5, 8 or 10 form one further bucket; if no order
                // matches, its amount TOTAL_PAYMENT stays 0.
                var l_VAT_PER = item.order.Where(p => NumberUtils._attemptConvertInt(p.vat_percentage) != -1
                        && NumberUtils._attemptConvertInt(p.vat_percentage) != 0 && NumberUtils._attemptConvertInt(p.vat_percentage) != 5 && NumberUtils._attemptConvertInt(p.vat_percentage) != 8 && NumberUtils._attemptConvertInt(p.vat_percentage) != 10 )
                    .FirstOrDefault();
                decimal TOTAL_PAYMENT = 0;
                if (l_VAT_PER != null)
                {
                    decimal? TOTAL_VAT1 = item.order.Where(p => NumberUtils._attemptConvertInt(p.vat_percentage) != -1
                        && NumberUtils._attemptConvertInt(p.vat_percentage) != 0 && NumberUtils._attemptConvertInt(p.vat_percentage) != 5 && NumberUtils._attemptConvertInt(p.vat_percentage) != 8 && NumberUtils._attemptConvertInt(p.vat_percentage) != 10 ).Sum(p => InvoiceCrmModel._moneyAfterDiscount(p)) * NumberUtils._attemptConvertDecimal(l_VAT_PER.vat_percentage) / IS_CRM_AUTO_VAT_AMOUNT_VAR_100;
                    decimal TOTAL_VAT = NumberUtils._attemptConvertDecimal(TOTAL_VAT1);
                    TOTAL_PAYMENT = NumberUtils._attemptConvertDecimal(ConvertObject._convertDecimalToStringN(_oUnitModel.SpecificCulture, TOTAL_VAT, vChargeMoney._lamTronTien));
                }
                // Payment is the net total plus the 5%, 10% and 8% taxes and the extra bucket,
                // minus the lines' discounts and other amounts converted to int. This branch never
                // sets C_TOTAL_OTHER, so whatever _obj already held is used; e.g.
                // 1,200,000 + 60,000 with both at 0 gives 1,260,000.
                _obj.C_TOTAL_DISCOUNT = NumberUtils._attemptConvertDecimal(item.order.Sum(p => p.money - InvoiceCrmModel._moneyAfterDiscount(p)));
                _obj.C_TOTAL_PAYMENT = _TOTAL1 + _TOTAL_VAT25 + _TOTAL_VAT25_1 + _TOTAL_VAT05_2 + TOTAL_PAYMENT - NumberUtils._attemptConvertInt(_obj.C_TOTAL_DISCOUNT) - NumberUtils._attemptConvertInt(_obj.C_TOTAL_OTHER);

            }
            // Rounding digits come from the TONGTIEN_THANHTOAN entry of the decimal layout and
            // currency, and they apply in both branches, including to copied totals.
            int _ROUND = Publib._formatTypeMoney(vString._getValueToString(_obj.C_STRUCTURE_DECIMAL), "TONGTIEN_THANHTOAN", _objSettings, vString._getValueToString(item.invoice.currency_code));
            _obj.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), _ROUND);
            // The amount in words is built from the already rounded payment, so the words match
            // the stored figure; building them before rounding could give a different value.
            string _WORD = Publib._loadSoTienBangChu(_objSettings, NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), item.invoice.currency_code);
            _obj.C_TOTAL_PAYMENT_WORD = _WORD;

            _obj.C_TAX_CODE = vString._getValueToString(item.customer.tax_number);
            // When the customer has no id, the tax number serves as the customer key.
            _obj.FK_CUSTOMER = vString._getValueToString(item.customer.id) == "" ? vString._getValueToString(item.customer.tax_number) : vString._getValueToString(item.customer.id);
            _obj.C_CUSTOMER_CODE = vString._getValueToString(item.customer.code);
            // Only for this unit user name is the customer name passed through the hexadecimal
            // symbol replacement; all others are stored as received.
            if (_oUnitModel.C_USER_NAME == "0100000002")
                _obj.C_CUSTOMER_NAME = vString._replaceHexadecimalSymbols(vString._getValueToString(item.customer.unit_name));
            else _obj.C_CUSTOMER_NAME = vString._getValueToString(item.customer.unit_name);

            _obj.C_CONTACT_NAME = vString._getValueToString(item.customer.contact);
            _obj.C_CUSTOMER_TYPE = vString._getValueToString(item.customer.unit_type);
            _obj.C_CONTACT_ADRESS = vString._getValueToString(item.customer.address);
            _obj.C_CONTACT_EMAIL = vString._getValueToString(item.customer.email);
            _obj.C_BANK_NUMBER = vString._getValueToString(item.customer.bank_name);
            _obj.C_ACCOUNT_NUMBER = vString._getValueToString(item.customer.bank_account);
            _obj.C_CLOCK_CODE = vString._getValueToString(item.customer.clock_code);
            _obj.C_PEOPLE_NUM = vString._getValueToString(item.customer.people_num);
            _obj.C_POINT_NUM = vString._getValueToString(item.customer.point_num);
            _obj.C_DOB = vString._getValueToString(item.customer.dob);
            // The goods list is replaced, so lines from any earlier content of _obj are dropped
            // rather than appended to.
            _obj._lstSanPham = new List<GoodsRelateInvoiceModel>();

            // Lines are processed and added in the numeric order of their order field, which fixes
            // their sequence in the list.
            foreach (InvoiceCrmModel.orders oOrder in item.order.OrderBy(p => NumberUtils._attemptConvertInt(p.order)))
            {

                _oGoods = new GoodsRelateInvoiceModel();
                _oGoods.PK_GOODS_RELATE_INVOICE = Guid.NewGuid().ToString();
                _oGoods.FK_INVOICE = vString._getValueToString(_obj.PK_INVOICE);
                _oGoods.C_GOODS_CODE = vString._getValueToString(oOrder.item_code);
                // An item code of CK in any letter case marks the line as a discount line.
                if (vString._getValueToString(oOrder.item_code).ToUpper() == "CK")
                {
                    _oGoods.C_IS_DISCOUNT = true.ToString();
                }
                _oGoods.C_GOODS_NAME = vString._getValueToString(oOrder.item_name);
                _oGoods.C_PREVIOUS_INDEX = vString._getValueToString(oOrder.previous_index);
                _oGoods.C_CURRENT_INDEX = vString._getValueToString(oOrder.current_index);
                _oGoods.C_PO_NO = vString._getValueToString(oOrder.po_no);
                _oGoods.C_ITEMS_NUMBER = vString._getValueToString(oOrder.items_number);
                _oGoods.C_FACTOR = oOrder.factor;
                _oGoods.C_METER_NAME = vString._getValueToString(oOrder.meter_name);
                _oGoods.C_CAL_UNIT_CODE = vString._getValueToString(oOrder.unit_name);
                _oGoods.C_ORDER = NumberUtils._attemptConvertInt(oOrder.order);
                _oGoods.C_STT = oOrder.stt;
                // A missing sequence number is filled from the order field, and only for units
                // that pass the _checkIsPriveBex tax-code check; other units keep the null.
                if (oOrder.stt == null && UnitModel._checkIsPriveBex(_oUnitModel.C_TAX_CODE))
                {
                    _oGoods.C_STT = NumberUtils._attemptConvertInt(oOrder.order);
                }
                _oGoods.C_CAL_UNIT = oOrder.unit_name;
                _oGoods.C_NUMBER = oOrder.amount;
                // For this unit user name the unit price is derived as money divided by quantity,
                // e.g. 300,000 / 3 = 100,000; all other units take the source price as given.
                if (_oUnitModel.C_USER_NAME == "0100000001")
                    _oGoods.C_PRICE = NumberUtils._attemptConvertDecimal(oOrder.amount) != 0 ? NumberUtils._attemptConvertDecimal(oOrder.money) / NumberUtils._attemptConvertDecimal(oOrder.amount) : oOrder.price;
                else _oGoods.C_PRICE = oOrder.price;
                _oGoods.C_MONEY = oOrder.money;
                // A line with quantity and price both 0 but money present keeps only its amount,
                // with quantity and price cleared to null.
                if (oOrder.amount == 0 && oOrder.price == 0 && oOrder.money != 0)
                {
                    _oGoods.C_NUMBER = null;
                    _oGoods.C_PRICE = null;
                }
                _oGoods.C_DISCOUNT = oOrder.discount_percentage;
                // A discount is applied only when the rate converts to an int above 0; otherwise
                // C_TOTAL_DISCOUNT stays null and later steps treat it as 0. Computed example:
                // 1,000,000 at 10% gives 100,000.
                if (NumberUtils._attemptConvertInt(_oGoods.C_DISCOUNT) > 0)
                {
                    if (NumberUtils._attemptConvertBool(item.invoice.is_crm_auto_value))
                        _oGoods.C_TOTAL_DISCOUNT = oOrder.money_discount;
                    else _oGoods.C_TOTAL_DISCOUNT = (_oGoods.C_MONEY * _oGoods.C_DISCOUNT) / IS_CRM_AUTO_VAT_AMOUNT_VAR_100;
                }
                // Only 01GTKT invoices carry tax per line. Computed example: money 1,000,000,
                // discount 100,000 and rate 10 give tax 900,000 * 10 / 100 = 90,000 and payment
                // 900,000 + 90,000 = 990,000.
                if (_oFormTypeModel != null && _oFormTypeModel.C_INVOICE_TYPE == "01GTKT")
                {
                    _oGoods.C_VAT = oOrder.vat_percentage;
                    if (NumberUtils._attemptConvertInt(_oGoods.C_VAT) > 0)
                    {
                        if (NumberUtils._attemptConvertBool(item.invoice.is_crm_auto_value))
                            _oGoods.C_TOTAL_VAT = oOrder.money_vat;
                        else _oGoods.C_TOTAL_VAT = (_oGoods.C_MONEY - (_oGoods.C_TOTAL_DISCOUNT ?? 0)) * _oGoods.C_VAT / IS_CRM_AUTO_VAT_AMOUNT_VAR_100;
                    }
                    if (NumberUtils._attemptConvertBool(item.invoice.is_crm_auto_value))
                        _oGoods.C_TOTAL_PAYMENT = oOrder.total_payment;
                    else _oGoods.C_TOTAL_PAYMENT = (_oGoods.C_MONEY - (_oGoods.C_TOTAL_DISCOUNT ?? 0)) + (_oGoods.C_TOTAL_VAT ?? 0);
                }
                else
                {
                    // Other invoice types drop rate and tax, so the line payment is money minus
                    // discount only.
                    _oGoods.C_VAT = null;
                    _oGoods.C_TOTAL_VAT = null;
                    if (NumberUtils._attemptConvertBool(item.invoice.is_crm_auto_value))
                        _oGoods.C_TOTAL_PAYMENT = oOrder.total_payment;
                    else _oGoods.C_TOTAL_PAYMENT = (_oGoods.C_MONEY - (_oGoods.C_TOTAL_DISCOUNT ?? 0));
                }
                // Every line is stored as active, and its accounting entry code comes from
                // ma_dinh_khoan.
                _oGoods.C_STATUS = "HOAT_DONG";
                _oGoods.C_PROVISIONS_ON_ACCOUNTS = vString._getValueToString(oOrder.ma_dinh_khoan);
                _obj._lstSanPham.Add(_oGoods);
            }
            // The QR code is built last because it reads the completed record, its lines and
            // totals, together with the original invoice that was resolved earlier.
            _obj.QRCode = _getQRCode(_oUnitModel, _obj, _objGoc);
            return _obj;
        }
    }
}
