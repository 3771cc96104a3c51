/*
 * Copies an invoice, its seller unit, its form type and the current user into the Hoadon record
 * passed by reference, turning raw model values into the display strings the report binds to.
 * Defaults are set first (display culture, decimal places for the exchange rate, a loaded unit or
 * an empty invoice) so the later steps can read them without checks. Dates, seller, buyer,
 * currency, tax-reduction notes, status and warehouse fields are then filled in a fixed order, and
 * some later writes deliberately overwrite earlier ones. CreateProduct then builds the product
 * lines, which are attached to the record before the JSON data is built from the same record and
 * the original goods list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.XtraReports.UI;
using System.Drawing.Imaging;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using Newtonsoft.Json;

namespace IXVILIA.REPORT.Library
{
    public partial class vReports
    {
        /// <summary>
        /// Returns a collection that holds only the filled _oHD. It also sets _jsonDataInvoice and
        /// lets CreateProduct update isND92. _oHD must already exist, because it is written through
        /// without a null check. _oFormTypeModel, _oUnitLogin and _oSettings._oSystemPara are read
        /// directly later on.
        /// </summary>
        public static InvoiceCollection CreateData(IXVILIA.LIB.Library.objSettings _oSettings, UnitModel _oUnitLogin, UnitModel _oUnitModel, UserModel _oUserModel, InvoiceModel _oInvoiceModel, List<GoodsRelateInvoiceModel> _lstSanPham,
            string _SoLien, string _bansao, string _strchuyendoiNN, ref Hoadon _oHD, FormTypeModel _oFormTypeModel, bool _isPrinterConvert,
            ref string _jsonDataInvoice, ref bool isND92)
        {
            // Both defaults remain in effect when no settings or system parameters are given.
            var _language = "en-US";
            var _errorTax = 0;
            if (_oSettings != null && _oSettings._oSystemPara != null)
            {
                // The culture name is passed to every _convertDecimalDisplayInvoice call below, so
                // it controls how each displayed amount is formatted.
                _language = _oSettings._oSystemPara.DecimalSymbolComma ? "en-US" : "vi-VN";
                _errorTax = _oSettings._oSystemPara.AfterDecimalNumber;
            }
            

            // Number of decimal places used for the exchange rate. It stays 0 when the invoice has
            // no decimal structure.
            var NumberTax = 0;
            // Publib._formatTypeMoney is asked for the "TY_GIA" entry of the invoice's decimal
            // structure, together with the currency. The result is used only when the exchange
            // rate is formatted.
            if (_oInvoiceModel != null && IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL) != "")
                NumberTax = IXVILIA.LIB.Library.Publib._formatTypeMoney(IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL)
                    , "TY_GIA", _oSettings, IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE));

            InvoiceCollection reportCollection = new InvoiceCollection();
            // With no unit given, the seller unit is looked up by the configured invoice-server
            // user name. This relies on _oSettings being non-null.
            if (_oUnitModel == null)
                _oUnitModel = UnitModel._loadDataByUsername(_oSettings, _oSettings._oServerConfigHoaDon.UserName);

            // An empty model stands in for a missing invoice, so every later read returns empty
            // values rather than failing.
            if (_oInvoiceModel == null)
                _oInvoiceModel = new InvoiceModel();

            _oHD.MA_BAO_MAT_HD = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CERTIFIED_ID);
            _oHD.SO_HD = InvoiceModel._replaceSoHoaDon(IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(_oInvoiceModel.C_INVOICE_NUMBER));
            // For templates edited through the API, seller and form fields receive bracketed
            // tokens such as "[MAU_SO]" in place of real values.
            _oHD.MAU_SO_HD = _oFormTypeModel.IsEditTemplateByApi ? "[MAU_SO]" : IXVILIA.LIB.Library.vString._getValueToString(_oFormTypeModel.C_NUMBER_FORM);
            _oHD.KY_HIEU_HD = _oFormTypeModel.IsEditTemplateByApi ? "[KY_HIEU]" : IXVILIA.LIB.Library.vString._getValueToString(_oFormTypeModel.C_SYMBOL);
            _oHD.GHI_CHU = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_NOTE_ON_INVOICE);
            _oHD.NOI_XUAT_HOA_DON = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_PLACES_EXPORT_INV_NAME);
            _oHD.DIA_CHI_NOI_XUAT = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_ADDRESS_EXPORT_INV);
            // A null date or DateTime.MinValue skips all date fields, so the printed date parts
            // stay as they were on _oHD.
            if (_oInvoiceModel.C_INVOICE_DATE.HasValue && _oInvoiceModel.C_INVOICE_DATE != DateTime.MinValue)
            {
                _oHD.NGAY_LAP_HD = _oInvoiceModel.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy");
                _oHD.NGAY_HD = _oInvoiceModel.C_INVOICE_DATE.Value.ToString("dd");
                _oHD.THANG_HD = _oInvoiceModel.C_INVOICE_DATE.Value.ToString("MM");
                _oHD.NAM_HD = _oInvoiceModel.C_INVOICE_DATE.Value.ToString("yyyy");
                _oHD.NGAY_THANG_NAM_HD = _oInvoiceModel.C_INVOICE_DATE;
                // When IsNoDisplaySign is off, the signing date also shows the time. For example,
                // a value of 5 March at 14:30:00 prints as "05/03/yyyy 14:30:00"; when the flag is
                // on, only "05/03/yyyy" is printed.
                if (!_oSettings._oSystemPara.IsNoDisplaySign)
                    _oHD.NGAY_KY = _oInvoiceModel.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy HH:mm:ss");
                else
                    _oHD.NGAY_KY = _oInvoiceModel.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy");

                _oHD.IsNotDisplayHHmmss = _oSettings._oSystemPara.IsNoDisplaySign;
            }

            // Start định dạng giờ ngày tháng hóa đơn
            if (IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_MONTH) != "")
            {
                // The receipt month and year are only derived for units outside the "DIEN-NUOC"
                // group. KY_HOA_DON is still set for every group.
                if (_oUnitLogin.C_GROUP_UNIT_CODE != "DIEN-NUOC")
                {
                    // Keeps the characters from index 5 onward, so a month of "2023-09" gives
                    // "09". A shorter value would make Substring throw.
                    _oHD.THANG_BIEN_LAI = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_MONTH).Substring(5);
                    if (IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_YEAR) != "")
                    {
                        // Months 8 to 12 take the first half of a split year, and months 1 to 7
                        // take the second half. With C_YEAR "2023-2024", month "09" gives "2023"
                        // and month "03" gives "2024". A month that does not parse into 1 to 12
                        // leaves NAM_BIEN_LAI unset.
                        if (IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(_oHD.THANG_BIEN_LAI) >= 8
                            && IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(_oHD.THANG_BIEN_LAI) <= 12)
                            _oHD.NAM_BIEN_LAI = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_YEAR).Split('-')[0];
                        else if (IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(_oHD.THANG_BIEN_LAI) >= 1
                            && IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(_oHD.THANG_BIEN_LAI) <= 7)
                            _oHD.NAM_BIEN_LAI = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_YEAR).Split('-')[1];
                    }
                }
                _oHD.KY_HOA_DON = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_MONTH);
            }
            // End định dạng giờ ngày tháng hóa đơn
            var _dateTimeSysDate = System.DateTime.Now;
            // When a connection type is configured, the reference time comes from
            // vDateTime._getDateTime instead of the local clock.
            if (_oSettings != null && _oSettings._oConnectionType != null)
                _dateTimeSysDate = vDateTime._getDateTime(_oSettings, false);

            // Conversion date and converter are only filled when printing as a converted invoice.
            if (_isPrinterConvert)
            {
                // Thêm mới thông tin chuyển đổi
                if (_oInvoiceModel.C_DATE_CONVERSION.HasValue)
                {
                    // IsNoDisplayConvert drops the hours and minutes from the conversion date.
                    if (!_oSettings._oSystemPara.IsNoDisplayConvert)
                        _oHD.NGAY_CD = _oInvoiceModel.C_DATE_CONVERSION.Value.ToString("dd/MM/yyyy HH:mm");
                    else
                        _oHD.NGAY_CD = _oInvoiceModel.C_DATE_CONVERSION.Value.ToString("dd/MM/yyyy");
                }
                else
                {
                    // A missing conversion date is written back into the invoice model as the
                    // reference time. The caller's model therefore comes back with
                    // C_DATE_CONVERSION set.
                    _oInvoiceModel.C_DATE_CONVERSION = _dateTimeSysDate;
                    if (!_oSettings._oSystemPara.IsNoDisplayConvert)
                        _oHD.NGAY_CD = _oInvoiceModel.C_DATE_CONVERSION.Value.ToString("dd/MM/yyyy HH:mm");
                    else
                        _oHD.NGAY_CD = _oInvoiceModel.C_DATE_CONVERSION.Value.ToString("dd/MM/yyyy");
                }

                // The stored conversion user takes priority. Otherwise the current user's name is
                // used, which requires _oUserModel to be non-null.
                if (IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_USER_CONVERSION) != "")
                    _oHD.NGUOI_CD = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_USER_CONVERSION);
                else _oHD.NGUOI_CD = IXVILIA.LIB.Library.vString._getValueToString(_oUserModel.C_NAME);

                // IsNotDisplayPrinter blanks the converter name after it has been chosen.
                if (_oSettings._oSystemPara.IsNotDisplayPrinter)
                    _oHD.NGUOI_CD = "";
            }
            // This runs after the date and conversion steps, so a sample invoice always prints no
            // signing date or converter, whatever was set above. The conversion date becomes an
            // empty date outline.
            if (_oFormTypeModel.IsHoaDonMau)
            {
                _oHD.NGAY_KY = "";
                _oHD.NGUOI_CD = "";
                _oHD.NGAY_CD = "  /  /   ";
            }

            _oHD.TEN_TAU = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_TRAIN_NAME);
            _oHD.SO_VAN_DON = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_TRANSPORT_NUMBER);
            _oHD.TEN_LAI_XE = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_DRIVERS_NAME);
            _oHD.BIEN_KIEM_SOAT = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CAR_REGISTERED_NO);


            // START KIỂM TRA MST ĐĂNG KÝ
            if (UnitModel._checkIsPrimeGroup(_oUnitLogin.C_TAX_CODE))
            {
                // For units in the prime group, the receipt number is only printed when the
                // invoice has a source. Every other unit always gets the receipt number.
                if (IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_INVOICE_SOURCE) != "")
                {
                    _oHD.SO_PHIEU = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_RECEIPTS_NO);
                }
            }
            else
                _oHD.SO_PHIEU = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_RECEIPTS_NO);

            // END KIỂM TRA MST ĐĂNG KÝ

            _oHD.NGAY_SINH = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_DOB);
            // When C_NOT_VIEW_DETAIL_ORI converts to true, the original detail text is hidden.
            _oHD.CHI_TIET_HD = NumberUtils._attemptConvertBool(_oInvoiceModel.C_NOT_VIEW_DETAIL_ORI)
                                        ? ""
                                        : IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.ChiTietHD);
            _oHD.BANSAO_DV = _bansao;
            _oHD.HD_CHUYEN_DOI_NUOC_NGOAI = _strchuyendoiNN;
            _oHD.SO_LIEN = _SoLien;
            // The signer is the logged-in unit's friendly name, while TEN_DV comes from the seller
            // unit. The two can differ when a separate _oUnitModel is passed in.
            _oHD.KY_BOI = IXVILIA.LIB.Library.vString._getValueToString(_oUnitLogin.C_FRIENDLY_NAME).ToUpper();
            _oHD.TEN_DV = IXVILIA.LIB.Library.vString._getValueToString(_oUnitModel.C_NAME).ToUpper();
            _oHD.NGAY_KY_MUA = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_BUYER_SIGNED_DATE);
            _oHD.KY_BOI_MUA = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_BUYER_SIGNED_NAME);

            // Splits the tax code into characters joined by spaces, so "0123" prints as "0 1 2 3".
            _oHD.MST_DV = _oFormTypeModel.IsEditTemplateByApi ? "[MST_DV]" : String.Join(" ", IXVILIA.LIB.Library.vString._getValueToString(_oUnitModel.C_TAX_CODE).Select(c => c));
            _oHD.DIA_CHI_DK_DV = IXVILIA.LIB.Library.vString._getValueToString(_oUnitModel.C_ADRESS);
            _oHD.DIA_CHI_GD_DV = IXVILIA.LIB.Library.vString._getValueToString(_oUnitModel.C_TRANSITION_ADRESS);
            _oHD.DIEN_THOAI_DV = _oFormTypeModel.IsEditTemplateByApi ? "[DIEN_THOAI]" : IXVILIA.LIB.Library.vString._getValueToString(_oUnitModel.C_PHONE);
            _oHD.FAX_DV = _oFormTypeModel.IsEditTemplateByApi ? "[FAX_DV]" : IXVILIA.LIB.Library.vString._getValueToString(_oUnitModel.C_FAX);
            _oHD.EMAIL_DV = _oFormTypeModel.IsEditTemplateByApi ? "[EMAIL]" : IXVILIA.LIB.Library.vString._getValueToString(_oUnitModel.C_EMAIL);
            _oHD.WEBSITE_DV = _oFormTypeModel.IsEditTemplateByApi ? "[WEBSITE]" : IXVILIA.LIB.Library.vString._getValueToString(_oUnitModel.C_WEBSITE);
            _oHD.TAI_KHOAN_DV = _oFormTypeModel.IsEditTemplateByApi ? "[TAI_KHOAN]" : IXVILIA.LIB.Library.vString._getValueToString(_oUnitModel.C_ACCOUNT_BANK);
            _oHD.CHI_NHANH_TAI_KHOAN_DV = _oFormTypeModel.IsEditTemplateByApi ? "[CHI_NHANH_TAI_KHOAN]" : IXVILIA.LIB.Library.vString._getValueToString(_oUnitModel.C_BANK_NAME);

            // Unset period dates leave TU_NGAY and DEN_NGAY untouched.
            if (_oInvoiceModel.C_FROM_DATE != null)
                _oHD.TU_NGAY = _oInvoiceModel.C_FROM_DATE.Value.ToString("dd/MM/yyyy");
            if (_oInvoiceModel.C_TO_DATE != null)
                _oHD.DEN_NGAY = _oInvoiceModel.C_TO_DATE.Value.ToString("dd/MM/yyyy");
            // This line and the two after it show the resolved display name when it is present,
            // and otherwise fall back to the raw stored value.
            _oHD.LOP = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.GroupName) == "" ? IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CUSTOMER_TYPE) : IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.GroupName);
            _oHD.NAM_HOC = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_YEAR);
            _oHD.PHONG_BAN = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.DepartmentName) == "" ? IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_USER_DEPARTMENT) : IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.DepartmentName);
            _oHD.KHOA_KHAM_BENH = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.DepartmentMedicalExaminationName) == "" ? IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_DEPARTMENT_MEDICAL_EXAMINATION) : IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.DepartmentMedicalExaminationName);
            // Start thông tin khác hàng
            if (_oUnitLogin.C_GROUP_UNIT_CODE == "HS-SV")
                _oHD.TEN_NGUOI_MUA = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CUSTOMER_NAME);
            else
                _oHD.TEN_NGUOI_MUA = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CONTACT_NAME);

            // For "DIEN-NUOC" units, a non-empty customer name replaces the contact name chosen
            // just above.
            if (_oUnitLogin.C_GROUP_UNIT_CODE == "DIEN-NUOC" && IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CUSTOMER_NAME) != "")
                _oHD.TEN_NGUOI_MUA = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CUSTOMER_NAME);

            _oHD.MA_KHACH_HANG = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CUSTOMER_CODE);
            // For "HS-SV" units, the customer name is already used as the buyer name, so the buyer
            // unit name is left blank.
            if (_oUnitLogin.C_GROUP_UNIT_CODE != "HS-SV")
                _oHD.TEN_DV_MUA = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CUSTOMER_NAME);
            else
                _oHD.TEN_DV_MUA = "";
            // Falls back to the contact name when the customer name is empty.
            _oHD.TEN_KHACH_HANG = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CUSTOMER_NAME) != "" ? IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CUSTOMER_NAME) : IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CONTACT_NAME);
            _oHD.DIA_CHI_MUA = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CONTACT_ADRESS);
            _oHD.DIEN_THOAI_MUA = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CONTACT_MOBILE);
            // The payment type name is preferred, with the raw payment type code as the fallback.
            _oHD.HINH_THUC_TT = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_PAY_TYPE_NAME) == "" ? IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_PAY_TYPE) : IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_PAY_TYPE_NAME);
            // Account and bank are always joined with a space, so when both are empty the field is
            // a single space.
            _oHD.TAI_KHOAN_MUA = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_ACCOUNT_NUMBER) + " " + IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_BANK_NUMBER);
            _oHD.VPGD = "";
            _oHD.SO_CONG_TO = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CLOCK_CODE);
            _oHD.SO_HO = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_PEOPLE_NUM);
            _oHD.SO_COT = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_POINT_NUM);
            // End khách hàng

            string _ExchangeRate = IXVILIA.LIB.Library.ConvertObject._convertDecimalDisplayInvoice(_language, NumberUtils._attemptConvertDecimal(IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_EXCHANG_RATE)), NumberTax);
            // VND and an empty currency produce no rate line. Any other currency prints "1 <code>
            // = <rate> VND", and USD is spelled out in its own branch in the same form.
            if (IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) == "USD")
            {
                _oHD.TY_GIA = "Tỷ giá: 1 USD = " + _ExchangeRate + " VND";
            }
            else if (IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) != "" && IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) != "VND")
                _oHD.TY_GIA = "Tỷ giá: 1 " + IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) + " = " + _ExchangeRate + " VND";

            // This is the same currency test as above, and it gives the short rate-only text.
            if (IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) != "" && IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) != "VND")
                _oHD.TY_GIA_NGOAI_TE = _ExchangeRate + " VND";
            _oHD.DON_VI_TIEN_TE = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE);
            _oHD.QRCode = _oInvoiceModel.QRCode;
            _oHD.MST_MUA = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_TAX_CODE);
            _oHD.SO_HD_XACTHUC = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_CERTIFIED_ID);
            // When there is no verification code, a row of dots is printed in its place.
            _oHD.MA_XACTHUC = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_VERIFY_INVOICE_CODE) == "" ? "................................." : IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_VERIFY_INVOICE_CODE);
            // When reduction type ND92 applies and an amount exists, the reduced amount is shown
            // using the "TONGTIEN_THANHTOAN" decimal setting, followed by a fixed note.
            if (IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_oInvoiceModel.C_GIAM_THUE_ND92)
                && _oInvoiceModel.C_TIEN_GIAM_THUE_ND92.HasValue)
            {
                var _errDecimalRedu = IXVILIA.LIB.Library.Publib._formatTypeMoney(IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL)
                    , "TONGTIEN_THANHTOAN", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                _oHD.C_TIEN_GIAM_TRU = "Đã giảm " + IXVILIA.LIB.Library.ConvertObject._convertDecimalDisplayInvoice(_language, _oInvoiceModel.C_TIEN_GIAM_THUE_ND92.Value, _errDecimalRedu)
                    + " tương ứng 30% mức tỷ lệ để tính thuế giá trị gia tăng theo Nghị quyết số 406/NQ-UBTVQH15";
            }
            // This uses the same form as the block above. Because it runs later, its note
            // overwrites the ND92 one when both flags are set.
            if (IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_oInvoiceModel.C_GIAM_THUE_NQ43)
                && _oInvoiceModel.C_TIEN_GIAM_THUE_NQ43.HasValue)
            {
                var _errDecimalRedu = IXVILIA.LIB.Library.Publib._formatTypeMoney(IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL)
                    , "TONGTIEN_THANHTOAN", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                _oHD.C_TIEN_GIAM_TRU = "Đã giảm " + IXVILIA.LIB.Library.ConvertObject._convertDecimalDisplayInvoice(_language, _oInvoiceModel.C_TIEN_GIAM_THUE_NQ43.Value, _errDecimalRedu)
                    + " tương ứng 20% mức tỷ lệ để tính thuế giá trị gia tăng theo Nghị quyết số 43/2022/QH15";
            }

            // A deleted invoice shows the deleted label in both status fields. A replaced invoice
            // also prints as deleted, but its temporary field shows the replaced label. Any other
            // status leaves both fields unchanged.
            if (_oInvoiceModel.C_PROCESS_INVOICE_STATUS == "HD_XOA")
            {
                _oHD.TRANG_THAI_HOA_DON_TEMPT = "Hóa đơn xóa bỏ";
                _oHD.TRANG_THAI_HOA_DON = "Hóa đơn xóa bỏ";
            }
            else if (_oInvoiceModel.C_PROCESS_INVOICE_STATUS == "HD_BI_THAY_THE")
            {
                _oHD.TRANG_THAI_HOA_DON = "Hóa đơn xóa bỏ";
                _oHD.TRANG_THAI_HOA_DON_TEMPT = "Hóa đơn bị thay thế";
            }

            // Spreads the buyer tax code into up to 14 single-character fields for a boxed layout.
            // A 10-character code fills NUMBER1 to NUMBER10 and sets NUMBER11 to NUMBER14 to "".
            // Characters past the 14th are not shown, and an empty code skips all 14 fields.
            if (_oHD.MST_MUA != null && _oHD.MST_MUA.Length > 0)
            {
                _oHD.NUMBER1 = _oHD.MST_MUA.Length > 0 ? _oHD.MST_MUA.Substring(0, 1) : "";
                _oHD.NUMBER2 = _oHD.MST_MUA.Length > 1 ? _oHD.MST_MUA.Substring(1, 1) : "";
                _oHD.NUMBER3 = _oHD.MST_MUA.Length > 2 ? _oHD.MST_MUA.Substring(2, 1) : "";
                _oHD.NUMBER4 = _oHD.MST_MUA.Length > 3 ? _oHD.MST_MUA.Substring(3, 1) : "";
                _oHD.NUMBER5 = _oHD.MST_MUA.Length > 4 ? _oHD.MST_MUA.Substring(4, 1) : "";
                _oHD.NUMBER6 = _oHD.MST_MUA.Length > 5 ? _oHD.MST_MUA.Substring(5, 1) : "";
                _oHD.NUMBER7 = _oHD.MST_MUA.Length > 6 ? _oHD.MST_MUA.Substring(6, 1) : "";
                _oHD.NUMBER8 = _oHD.MST_MUA.Length > 7 ? _oHD.MST_MUA.Substring(7, 1) : "";
                _oHD.NUMBER9 = _oHD.MST_MUA.Length > 8 ? _oHD.MST_MUA.Substring(8, 1) : "";
                _oHD.NUMBER10 = _oHD.MST_MUA.Length > 9 ? _oHD.MST_MUA.Substring(9, 1) : "";
                _oHD.NUMBER11 = _oHD.MST_MUA.Length > 10 ? _oHD.MST_MUA.Substring(10, 1) : "";
                _oHD.NUMBER12 = _oHD.MST_MUA.Length > 11 ? _oHD.MST_MUA.Substring(11, 1) : "";
                _oHD.NUMBER13 = _oHD.MST_MUA.Length > 12 ? _oHD.MST_MUA.Substring(12, 1) : "";
                _oHD.NUMBER14 = _oHD.MST_MUA.Length > 13 ? _oHD.MST_MUA.Substring(13, 1) : "";
            }

            // START XUAT KHO
            _oHD.SO_XUAT = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_DELIVERY_ORDER_NUMBER);
            // These warehouse-delivery fields are copied as text, with a null value becoming "".
            _oHD.NGUOI_XUAT = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_DELIVERY_ORDER_BY);
            _oHD.NOI_DUNG_XUAT = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_DELIVERY_ORDER_CONTENT);
            _oHD.NGUOI_VAN_CHUYEN = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_DELIVERY_BY);
            _oHD.SO_HOP_DONG = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_TRANSPORTATION_CONTRACT);
            _oHD.PHUONG_TIEN_VAN_CHUYEN = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_TRANSPORTATION_METHOD);
            _oHD.KHO_XUAT = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_FROM_WAREHOUSE_NAME);
            _oHD.KHO_NHAP = IXVILIA.LIB.Library.vString._getValueToString(_oInvoiceModel.C_TO_WAREHOUSE_NAME);
            // The delivery date is split into day, month and year only when it is set.
            if (_oInvoiceModel.C_DELIVERY_ORDER_DATE != null)
            {
                _oHD.NGAY_XUAT = _oInvoiceModel.C_DELIVERY_ORDER_DATE.Value.ToString("dd");
                _oHD.THANG_XUAT = _oInvoiceModel.C_DELIVERY_ORDER_DATE.Value.ToString("MM");
                _oHD.NAM_XUAT = _oInvoiceModel.C_DELIVERY_ORDER_DATE.Value.ToString("yyyy");
            }

            // END XUAT KHO

            var lstOrigGood = new List<objGoodsRelateInvoice>();
            // Builds the product data from the line items and fills lstOrigGood through the ref
            // parameter. It may also update isND92, which reaches the caller unchanged.
            var _oSanPham = CreateProduct(_oSettings, _oInvoiceModel, _oUnitModel, _lstSanPham, _oFormTypeModel, ref lstOrigGood, ref isND92);

            // The product data must be attached before the JSON is built, because
            // _createJsonDataInvoice reads it from _oHD.
            _oHD.Add(_oSanPham);
            reportCollection.Add(_oHD);
            // The JSON is built from the completed record, the original goods list and the form
            // type, and it is returned to the caller through _jsonDataInvoice.
            _jsonDataInvoice = _createJsonDataInvoice(_oHD, lstOrigGood, _oFormTypeModel);
            return reportCollection;
        }        
    }
}
