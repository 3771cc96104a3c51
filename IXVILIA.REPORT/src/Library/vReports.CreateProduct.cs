/*
 * Turns an invoice, its goods rows and the seller's settings into a Sanpham report whose
 * OrderDetails hold one objGoodsRelateInvoice per printable goods row. Each row carries its own
 * formatted cells plus the same invoice-wide VAT, payment and amount-in-words summary.
 * CreateProduct first works out a decimal precision per field kind and a culture from the
 * settings. It then walks the rows ordered by C_ORDER, taking row cells from the current row and
 * rebuilding the summary totals on every pass from the whole goods list and the invoice's stored
 * totals. The invoice-level rate text is matched from the invoice's own rate, and the same row
 * objects are handed back through the ref list.
 */
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
namespace IXVILIA.REPORT.Library
{
    /// <summary>
    /// Holds the static builder for the invoice goods report; the class declares no fields, so
    /// nothing is kept between calls.
    /// </summary>
    public partial class vReports
    {
        /// <summary>
        /// Builds and returns the goods-table report. _lstSp is replaced with a new list that
        /// receives every row object added to the report. isND92 is set to true only when the
        /// invoice-level rate is 3.5 or 7 and a matching VAT label was found; otherwise it keeps
        /// the caller's value. Inside the loop _oSettings._oSystemPara is read with no null check,
        /// so callers must supply both whenever the goods list has printable rows.
        /// </summary>
        private static Sanpham CreateProduct(objSettings _oSettings,InvoiceModel _InvoiceModel, UnitModel _oUnitModel, List<GoodsRelateInvoiceModel> _lstSanPham, FormTypeModel _oFormTypeModel, ref List<objGoodsRelateInvoice> _lstSp, ref bool isND92)
        {
            // Sentinel rate -1 that marks a row without VAT; it is only compared against and never
            // reassigned.
            int _Vat = -1;
            Sanpham myReport = new Sanpham();

            // The out list is rebuilt from scratch, so anything the caller put in it before the
            // call is dropped.
            _lstSp = new List<objGoodsRelateInvoice>();
            // _sNoVAT is the filler text printed in every empty cell and hidden summary field. On
            // a sample form (IsHoaDonMau) it is blank, so those cells print nothing.
            string _sNoVAT = vString._getValueToString(_oFormTypeModel.C_DISPLAY_NO_VAT);
            if (_oFormTypeModel.IsHoaDonMau) _sNoVAT = "";

            // Each format value is a number of decimal places that Publib._formatTypeMoney picks
            // from the invoice's decimal structure, a field key and the currency. These values are
            // passed to ConvertObject._convertDecimalDisplayInvoice for display and to
            // NumberUtils.Round before summing. The value keyed PHI_BVMT formats the environment
            // fee.
            int _dongiaformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "PHI_BVMT", _oSettings, _InvoiceModel.C_MONEY_TYPE);
            // Quantity precision formats quantities, the multiplying factor and the real import
            // and export amounts. It also rounds each quantity before the total quantity is
            // summed.
            int _soluongformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "SO_LUONG", _oSettings, _InvoiceModel.C_MONEY_TYPE);
            int _tylechietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "TY_LE_CK", _oSettings, _InvoiceModel.C_MONEY_TYPE);
            int _dongiantformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "DONGIA_NT", _oSettings, _InvoiceModel.C_MONEY_TYPE);
            // The DON_GIA precision serves both the unit price and the price after discount.
            int _dongiaformatV2 = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "DON_GIA", _oSettings, _InvoiceModel.C_MONEY_TYPE);
            // Amount precision formats row amounts and the pre-tax money per rate. It also rounds
            // each row's C_MONEY before those per-rate sums are built.
            int _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "THANH_TIEN", _oSettings, _InvoiceModel.C_MONEY_TYPE);
            int _tienchietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _oSettings, _InvoiceModel.C_MONEY_TYPE);
            int _VatFormat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "VAT", _oSettings, _InvoiceModel.C_MONEY_TYPE);
            // VAT-amount precision rounds each row's C_TOTAL_VAT before it is summed per rate, and
            // formats every VAT total.
            int _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "TIEN_THUE", _oSettings, _InvoiceModel.C_MONEY_TYPE);
            int _tongtiengdinhformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "TONG_TIEN", _oSettings, _InvoiceModel.C_MONEY_TYPE);
            // Payment precision formats the per-rate payment columns and both grand totals. The
            // adjustment fallbacks below use the TONG_TIEN precision instead.
            int _tnttformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "TONGTIEN_THANHTOAN", _oSettings, _InvoiceModel.C_MONEY_TYPE);
            int _tygiaformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "TY_GIA", _oSettings, _InvoiceModel.C_MONEY_TYPE);

            // Culture for digit grouping and the decimal mark; it stays en-US when the settings or
            // their system parameters are missing.
            string _locale = "en-US";

            int _iAfterDecimalNumber = 0;
            if(_oSettings != null && _oSettings._oSystemPara != null){
                // DecimalSymbolComma true selects en-US and false selects vi-VN.
                _locale = (_oSettings._oSystemPara.DecimalSymbolComma ? "en-US" : "vi-VN");
                _iAfterDecimalNumber = _oSettings._oSystemPara.AfterDecimalNumber;
            }
                // These two live outside the loop. The label matched for one row is therefore
                // still set when later rows, and the invoice-level rate text, are processed.
                List<objGennerateSelectBox> _lstVAT = new List<objGennerateSelectBox>();
                objGennerateSelectBox _VatText = null;
                // Only rows with a goods code or a goods name become report rows, in C_ORDER
                // order. All totals below still sum over the whole _lstSanPham, blank rows
                // included, in the list's own order.
                foreach (GoodsRelateInvoiceModel sp in _lstSanPham.Where(p => vString._getValueToString(p.C_GOODS_CODE) != "" || vString._getValueToString(p.C_GOODS_NAME) != "").OrderBy(p=>p.C_ORDER))
                {
                    objGoodsRelateInvoice _obj = new objGoodsRelateInvoice();
                    // The serial number prints only on rows that have a name, so code-only rows
                    // show no number.
                    if (vString._getValueToString(sp.C_GOODS_NAME) != "")
                        _obj.STT = vString._getValueToString(sp.C_STT);
                    else
                        _obj.STT = "";
                    _obj.ORDER = sp.C_ORDER;
                    // A rate of -1 marks a no-VAT row, which shows the filler text. A discount row
                    // (C_IS_DISCOUNT reading TRUE in any case) shows nothing instead.
                    if (NumberUtils._attemptConvertInt(sp.C_VAT) == -1)
                    {
                        _obj.THUE_SUAT_GTGT_ITEM = _sNoVAT;
                        if (vString._getValueToString(sp.C_IS_DISCOUNT).ToUpper() == "TRUE")
                            _obj.THUE_SUAT_GTGT_ITEM = "";
                    }
                    
                    else if (sp.C_VAT != null && NumberUtils._attemptConvertInt(sp.C_VAT) != -1)
                    {
                        // The label lookup runs when Publib._IsDecimal accepts the rate, when the
                        // rate converts to -2, or when it is 7. Any other rate falls to the plain
                        // integer text in the else branch.
                        if (!(!Publib._IsDecimal(sp.C_VAT) && NumberUtils._attemptConvertInt(sp.C_VAT) != -2) || NumberUtils._attemptConvertInt(sp.C_VAT) == 7)
                        {
                            // The rate is formatted with the VAT precision and matched against the
                            // notes of the VAT option list, with dots and commas stripped from
                            // both sides. For example, 3.5 formatted with one decimal in en-US
                            // gives 3.5, which strips to 35 and matches a note written 3,5 or 3.5.
                            _obj.THUE_SUAT_GTGT_ITEM = ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(sp.C_VAT), _VatFormat);
                            _lstVAT = vSelectBox._loadVAT(_oSettings, _lstVAT);
                            // Rate 7 is matched against a note of 7 or 70 instead, so a note
                            // written 7,0 or 7.0 also matches.
                            if(NumberUtils._attemptConvertInt(sp.C_VAT) == 7)
                                _VatText = _lstVAT.Where(p=>p.C_NOTE.Replace(".", "").Replace(",", "") == "7" || p.C_NOTE.Replace(".", "").Replace(",", "") == "70").FirstOrDefault();
                            else
                                _VatText = _lstVAT.Where(p => p.C_NOTE.Replace(".", "").Replace(",", "") == _obj.THUE_SUAT_GTGT_ITEM.Replace(".", "").Replace(",", "")).FirstOrDefault();
                            // When a label is found, its C_NAME replaces the number. When none is
                            // found, the formatted number stays and _VatText is left null for this
                            // pass.
                            if (_VatText != null)
                                _obj.THUE_SUAT_GTGT_ITEM = _VatText.C_NAME;
                        }
                        else
                        {
                            // On this branch, discount rows print nothing and other rows print the
                            // rate as a whole number.
                            if (vString._getValueToString(sp.C_IS_DISCOUNT).ToUpper() == "TRUE")
                                _obj.THUE_SUAT_GTGT_ITEM = "";
                            else
                            {
                                if (sp.C_VAT == null)
                                    _obj.THUE_SUAT_GTGT_ITEM = "";
                                else
                                    _obj.THUE_SUAT_GTGT_ITEM = NumberUtils._attemptConvertInt(sp.C_VAT).ToString();
                            }
                        }
                        // The percent sign is added only on this branch. The filler of a -1 row
                        // therefore never gets it, and empty discount cells stay empty.
                        if (vString._getValueToString(_obj.THUE_SUAT_GTGT_ITEM) != "" && _oSettings._oSystemPara.IsDisplayPercentVat)
                        {
                            _obj.THUE_SUAT_GTGT_ITEM += "%";
                        }
                    }
                    // Row VAT and row total carry the invoice currency code as a suffix when the
                    // matching setting is on. A null amount prints as empty, not as the filler.
                    if (_oSettings._oSystemPara.IsAddTotalVatProduct)
                        _obj.TIEN_THUE_GTGT_ITEM = sp.C_TOTAL_VAT != null ? ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(sp.C_TOTAL_VAT), _tienthueformat) + " " + _InvoiceModel.C_MONEY_TYPE : "";
                    else
                        _obj.TIEN_THUE_GTGT_ITEM = sp.C_TOTAL_VAT != null ? ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(sp.C_TOTAL_VAT), _tienthueformat) : "";
                    if (_oSettings._oSystemPara.IsAddTotalPaymentProduct)
                        _obj.THANH_TIEN_GTGT_ITEM = sp.C_TOTAL_PAYMENT != null ? ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(sp.C_TOTAL_PAYMENT), _tongtiengdinhformat) + " " + _InvoiceModel.C_MONEY_TYPE : "";
                    else
                        _obj.THANH_TIEN_GTGT_ITEM = sp.C_TOTAL_PAYMENT != null ? ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(sp.C_TOTAL_PAYMENT), _tongtiengdinhformat) : "";
                    // Sample forms leave the goods code unset.
                    if (!_oFormTypeModel.IsHoaDonMau)
                        _obj.MA_HANG_HOA = vString._getValueToString(sp.C_GOODS_CODE);
                    // Increase and decrease adjustments of goods (type HANGHOA_DICHVU) print the
                    // adjusted goods name in place of the normal one.
                    if ((_InvoiceModel.C_ADJUSTED_FORM == "DC_GIAM" && _InvoiceModel.C_ADJUSTED_TYPE == "HANGHOA_DICHVU") || (_InvoiceModel.C_ADJUSTED_FORM == "DC_TANG" && _InvoiceModel.C_ADJUSTED_TYPE == "HANGHOA_DICHVU"))
                        _obj.TEN_HANG_HOA = vString._getValueToString(sp.C_GOODS_NAME_DIEUCHINH);
                    else
                        _obj.TEN_HANG_HOA = vString._getValueToString(sp.C_GOODS_NAME);
                    _obj.DON_VI_TINH = vString._getValueToString(sp.C_CAL_UNIT);
                    // With IsDisplayNoVat on, an empty unit or quantity cell shows the filler
                    // text.
                    if (_oSettings._oSystemPara.IsDisplayNoVat && _obj.DON_VI_TINH == "")
                        _obj.DON_VI_TINH = _sNoVAT;
                    _obj.SO_LUONG = sp.C_NUMBER != null ? ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(sp.C_NUMBER), _soluongformat) : "";
                    if (_oSettings._oSystemPara.IsDisplayNoVat && _obj.SO_LUONG == "")
                        _obj.SO_LUONG = _sNoVAT;
                    _obj.TY_GIA_HANG_HOA = sp.C_EXCHANG_RATE_GOODS != null ? ConvertObject._convertDecimalDisplayInvoice(_locale,NumberUtils._attemptConvertDecimal(sp.C_EXCHANG_RATE_GOODS), _tygiaformat) : "";
                    // The transaction date prints as day/month/year and is skipped when it is
                    // missing or DateTime.MinValue.
                    if (sp.C_TRANSACTION_DATE != null && sp.C_TRANSACTION_DATE != DateTime.MinValue) _obj.NGAY_GIAO_DICH = ((DateTime)sp.C_TRANSACTION_DATE).ToString("dd/MM/yyyy");
                    // Total quantity sums C_NUMBER over all goods rows that have a nonzero price
                    // or the code KM_0801205601, each rounded to the quantity precision first.
                    // With precision 2, quantities 1.234 and 2.5 give 1.23 + 2.50 = 3.73. The same
                    // sum is recomputed and stored on every row, and an empty formatted result
                    // shows the filler.
                    decimal _iSumTotalMoney = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => NumberUtils._attemptConvertDecimal(p.C_PRICE) != 0 || p.C_GOODS_CODE == "KM_0801205601").Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_NUMBER), _soluongformat)));
                    _obj.TONG_ĐN_TT = ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(_iSumTotalMoney), _soluongformat);
                    if (_obj.TONG_ĐN_TT == "")
                        _obj.TONG_ĐN_TT = _sNoVAT;
                    // The environment fee is an invoice-level value, copied onto every row and
                    // formatted with the PHI_BVMT precision.
                    _obj.PHI_BAO_VE_MOI_TRUONG = _InvoiceModel.C_TOTAL_ENVIRONMENT_PROTECTION != null ? ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_ENVIRONMENT_PROTECTION), _dongiaformat) : "";
                    if (_obj.PHI_BAO_VE_MOI_TRUONG == "")
                        _obj.PHI_BAO_VE_MOI_TRUONG = _sNoVAT;
                    // Old and new meter indexes start as the row's own values. The two blocks
                    // below may overwrite them.
                    _obj.CHI_SO_CU = vString._getValueToString(sp.C_PREVIOUS_INDEX);
                    _obj.CHI_SO_MOI = vString._getValueToString(sp.C_CURRENT_INDEX);

                    // When IsIndexText is off and any goods row has the code THAY_DOI_CONG_TO,
                    // every row's old and new index are overwritten with the previous-to-current
                    // pairs of the first and second goods rows, such as 1200 -> 1350. The
                    // THAY_DOI_CONG_TO row also loses its name. The new index is overwritten only
                    // when the goods list holds at least two rows.
                    if(!_oSettings._oSystemPara.IsIndexText)
                    {
                        List<GoodsRelateInvoiceModel> _lstCheckIndex = _lstSanPham.Where(p => vString._getValueToString(p.C_GOODS_CODE) == "THAY_DOI_CONG_TO").ToList();
                        if(_lstCheckIndex != null && _lstCheckIndex.Count > 0){
                            if (_obj.MA_HANG_HOA == "THAY_DOI_CONG_TO")
                                _obj.TEN_HANG_HOA = "";
                            _obj.CHI_SO_CU = vString._getValueToString(_lstSanPham[0].C_PREVIOUS_INDEX) + " -> " + vString._getValueToString(_lstSanPham[0].C_CURRENT_INDEX);
                            if (_lstSanPham.Count > 1)
                            _obj.CHI_SO_MOI = vString._getValueToString(_lstSanPham[1].C_PREVIOUS_INDEX) + " -> " + vString._getValueToString(_lstSanPham[1].C_CURRENT_INDEX); 
                        }
                    }

                    // A clock-code change on the invoice runs after the block above and overrides
                    // its index text. The new index reads 1 -> current, and a null index prints as
                    // empty.
                    if (NumberUtils._attemptConvertBool(_InvoiceModel.C_IS_CHANGE_CLOCK_CODE))
                    {
                        if (sp.C_PREVIOUS_INDEX != null)
                            _obj.CHI_SO_CU = vString._getValueToString(sp.C_PREVIOUS_INDEX) + " -> " + vString._getValueToString(sp.C_PREVIOUS_INDEX);
                        else
                            _obj.CHI_SO_CU = "";
                        if (sp.C_CURRENT_INDEX != null)
                            _obj.CHI_SO_MOI = "1 -> " + vString._getValueToString(sp.C_CURRENT_INDEX);
                        else
                            _obj.CHI_SO_MOI = ""; 
                    }
                    // The multiplying factor and the real export and import quantities use the
                    // quantity precision; a null value prints as empty.
                    _obj.HE_SO_NHAN = sp.C_FACTOR != null ? ConvertObject._convertDecimalDisplayInvoice(_locale,NumberUtils._attemptConvertDecimal(sp.C_FACTOR), _soluongformat) : "";
                    _obj.BO_CS = vString._getValueToString(sp.C_METER_NAME);
                    _obj.SO_DON_HANG = vString._getValueToString(sp.C_PO_NO);
                    _obj.SO_ITEMS_NUMBER = vString._getValueToString(sp.C_ITEMS_NUMBER);
                    _obj.SO_LUONG_THUC_XUAT = sp.C_NUMBER_REAL_EXPORT != null ? ConvertObject._convertDecimalDisplayInvoice(_locale,NumberUtils._attemptConvertDecimal(sp.C_NUMBER_REAL_EXPORT), _soluongformat) : "";
                    _obj.SO_LUONG_THUC_NHAP = sp.C_NUMBER_REAL_IMPORT != null ? ConvertObject._convertDecimalDisplayInvoice(_locale,NumberUtils._attemptConvertDecimal(sp.C_NUMBER_REAL_IMPORT), _soluongformat) : "";
                    _obj.NUOC_SAN_XUAT = vString._getValueToString(sp.C_MADE_IN_NAME);
                    _obj.LO = vString._getValueToString(sp.C_LOT);
                    _obj.HAN_DUNG = vString._getValueToString(sp.C_EXPIRY_DATE);
                    // Unit price and price after discount share the DON_GIA precision and gain the
                    // currency suffix when IsAddPrice is on. Only the unit price falls back to the
                    // filler text when it is empty.
                    if (_oSettings._oSystemPara.IsAddPrice)
                        _obj.DON_GIA = sp.C_PRICE == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(sp.C_PRICE), _dongiaformatV2) + " " + _InvoiceModel.C_MONEY_TYPE;
                    else
                        _obj.DON_GIA = sp.C_PRICE == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(sp.C_PRICE), _dongiaformatV2);
                    if (_oSettings._oSystemPara.IsDisplayNoVat && _obj.DON_GIA == "")
                        _obj.DON_GIA = _sNoVAT;
                    if (_oSettings._oSystemPara.IsAddPrice)
                        _obj.DON_GIA_SAU_CK = sp.C_PRICE_AFTER_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(sp.C_PRICE_AFTER_DISCOUNT), _dongiaformatV2) + " " + _InvoiceModel.C_MONEY_TYPE;
                    else
                        _obj.DON_GIA_SAU_CK = sp.C_PRICE_AFTER_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(sp.C_PRICE_AFTER_DISCOUNT), _dongiaformatV2);
                    // The row amount is C_MONEY minus the row discount C_TOTAL_DISCOUNT, so
                    // 1,000,000 with a 50,000 discount prints 950,000. A null C_MONEY prints empty
                    // whatever the discount is.
                    if (_oSettings._oSystemPara.IsAddMoney)
                        _obj.THANH_TIEN = sp.C_MONEY == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(sp.C_MONEY) - NumberUtils._attemptConvertDecimal(sp.C_TOTAL_DISCOUNT), _thanhtienformat) + " " + _InvoiceModel.C_MONEY_TYPE;
                    else
                        _obj.THANH_TIEN = sp.C_MONEY == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(sp.C_MONEY) - NumberUtils._attemptConvertDecimal(sp.C_TOTAL_DISCOUNT), _thanhtienformat);
                    if (_oSettings._oSystemPara.IsDisplayNoVat && _obj.THANH_TIEN == "")
                        _obj.THANH_TIEN = _sNoVAT;
                    // For units in group DIEN-NUOC, a row whose price is set but zero has its
                    // quantity and amount blanked, except the row coded KM_0801205601. This runs
                    // after the filler step above, so these cells end up empty rather than showing
                    // the filler.
                    if (_oUnitModel.C_GROUP_UNIT_CODE == "DIEN-NUOC" && NumberUtils._attemptConvertDecimal(sp.C_PRICE) == 0 && sp.C_PRICE != null)
                    {
                        if (sp.C_GOODS_CODE != "KM_0801205601")
                        {
                            _obj.SO_LUONG = "";
                            _obj.THANH_TIEN = "";
                        }
                    }
                    
                    // Row discount, discount rate and invoice discount pass through
                    // _attemptConvertDecimal before formatting, so they keep the precision their
                    // format allows.
                    _obj.CHIET_KHAU_TUNG_SP = sp.C_TOTAL_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_locale,NumberUtils._attemptConvertDecimal(sp.C_TOTAL_DISCOUNT), _tienchietkhauformat);
                    _obj.TY_LE_CK_ITEM = sp.C_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_locale,NumberUtils._attemptConvertDecimal(sp.C_DISCOUNT), _tylechietkhauformat);
                    _obj.CHIET_KHAU_TONG = _InvoiceModel.C_TOTAL_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_locale,NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_DISCOUNT), _tienchietkhauformat);
                    // The invoice-level rate comes from the first goods row with a non-null C_VAT,
                    // in the list's own order rather than C_ORDER. A new empty model stands in
                    // when no such row exists, so _objThueSuat is never null below.
                    List<GoodsRelateInvoiceModel> _list = _lstSanPham.Where(p => p.C_VAT != null).ToList();
                    GoodsRelateInvoiceModel _objThueSuat = _list.FirstOrDefault();
                    if(_objThueSuat == null) _objThueSuat = new GoodsRelateInvoiceModel();
                    // A missing or -1 invoice rate prints the filler text.
                    if (_objThueSuat.C_VAT == null || NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) == -1)
                    {
                        _obj.THUE_SUAT_GTGT = _sNoVAT;
                    }
                    
                    else if (_objThueSuat.C_VAT != null && NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) != -1)
                    {
                        // This is the same rate test as for the row cell. The text comes from
                        // _VatText, the label matched here for the invoice-level rate in the same
                        // way as for a row; the formatted rate stays when no label is found.
                        if (!(!Publib._IsDecimal(_objThueSuat.C_VAT) && NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) != -2) || NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) == 7)
                        {
                            string _sThueSuat = ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(_objThueSuat.C_VAT), _VatFormat);
                            _obj.THUE_SUAT_GTGT = _sThueSuat;
                            _lstVAT = vSelectBox._loadVAT(_oSettings, _lstVAT);
                            if (NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) == 7)
                                _VatText = _lstVAT.Where(p => p.C_NOTE.Replace(".", "").Replace(",", "") == "7" || p.C_NOTE.Replace(".", "").Replace(",", "") == "70").FirstOrDefault();
                            else
                                _VatText = _lstVAT.Where(p => p.C_NOTE.Replace(".", "").Replace(",", "") == _sThueSuat.Replace(".", "").Replace(",", "")).FirstOrDefault();
                            if (_VatText != null)
                            {
                                // Rates 3.5 and 7 set isND92 for the caller and drop a trailing
                                // percent sign from the label, so a label 7% becomes 7. The 3.5
                                // text also gets a leading space.
                                if (NumberUtils._attemptConvertDecimal(_objThueSuat.C_VAT) == (decimal)3.5 || NumberUtils._attemptConvertDecimal(_objThueSuat.C_VAT) == 7)
                                {
                                    isND92 = true;
                                    string _sLastChar = _VatText.C_NAME.Substring(_VatText.C_NAME.Length - 1);
                                    if (_sLastChar == "%")
                                    {
                                        if (NumberUtils._attemptConvertDecimal(_objThueSuat.C_VAT) == (decimal)3.5)
                                            _obj.THUE_SUAT_GTGT = " " + _VatText.C_NAME.Substring(0, _VatText.C_NAME.Length - 1);
                                        else
                                            _obj.THUE_SUAT_GTGT = _VatText.C_NAME.Substring(0, _VatText.C_NAME.Length - 1);
                                    }
                                    else
                                        _obj.THUE_SUAT_GTGT = _VatText.C_NAME;
                                }
                                else
                                    _obj.THUE_SUAT_GTGT = _VatText.C_NAME;
                            }
                        }
                        else _obj.THUE_SUAT_GTGT = NumberUtils._attemptConvertInt(_objThueSuat.C_VAT).ToString();
                    }
                    // A ticket rate of -1 prints the filler; any other rate prints as its plain
                    // ToString text.
                    _obj.THUE_SUAT_DV_GTGT = _InvoiceModel.C_VAT_TICKET.ToString() == "-1" ? _sNoVAT : _InvoiceModel.C_VAT_TICKET.ToString();
                    // The mere presence of a 0% row decides whether the 0% VAT total is printed.
                    GoodsRelateInvoiceModel _objThueSuat0 = _lstSanPham.Where(p => p.C_VAT == 0).FirstOrDefault();
                    // Each per-rate VAT total adds the rounded C_TOTAL_VAT of non-discount rows at
                    // that rate. The same sum over that rate's discount rows is then subtracted.
                    decimal _iSumTotalVatThue0 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 0 && !NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                    decimal _iSumTotalVatThueKhong = 0, _iSumTotalVatThue5 = 0, _iSumTotalVatThue8 = 0, _iSumTotalVatThue10 = 0;
                    // The general VAT total prefers the invoice's stored C_TOTAL_VAT. When that is
                    // zero or missing, it is rebuilt from the rows that share the invoice-level
                    // rate. Example: rows at 10% with VAT 100,000 and 20,000, plus a 10% discount
                    // row with VAT 5,000, give 115,000.
                    if (NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT) == 0)
                    {
                        _iSumTotalVatThueKhong = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == _objThueSuat.C_VAT && !NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                        decimal _iSumDiscountTotalVatThueKhong = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == _objThueSuat.C_VAT && NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                        _iSumTotalVatThueKhong = _iSumTotalVatThueKhong - _iSumDiscountTotalVatThueKhong;
                    }
                    else _iSumTotalVatThueKhong = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT);
                    // The 5% and 10% totals likewise prefer the stored C_TOTAL_VAT5 and
                    // C_TOTAL_VAT10 when nonzero. The 8% total is always summed from the rows.
                    if (NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT5) == 0)
                    {
                        _iSumTotalVatThue5 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 5 && !NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                        decimal _iSumDiscountTotalVatThue5 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 5 && NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                        _iSumTotalVatThue5 = _iSumTotalVatThue5 - _iSumDiscountTotalVatThue5;
                    }
                    else _iSumTotalVatThue5 = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT5);
                    _iSumTotalVatThue8 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 8 && !NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                    decimal _iSumDiscountTotalVatThue8 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 8 && NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                    _iSumTotalVatThue8 = _iSumTotalVatThue8 - _iSumDiscountTotalVatThue8;
                    if (NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT10) == 0)
                    {
                        _iSumTotalVatThue10 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 10 && !NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                        decimal _iSumDiscountTotalVatThue10 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 10 && NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                        _iSumTotalVatThue10 = _iSumTotalVatThue10 - _iSumDiscountTotalVatThue10;
                    }
                    else _iSumTotalVatThue10 = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT10);
                    // These sums take the C_MONEY of discount rows at each rate, rounded to the
                    // amount precision. They are netted off the pre-tax money below.
                    decimal _iSumDiscountTotalVatThue0 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 0 && NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                    decimal _iSumDiscountNoProductVatThueOther = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == -1 && NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                    decimal _iSumDiscountNoProductVatThue0 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 0 && NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                    decimal _iSumDiscountNoProductVatThue5 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 5 && NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                    decimal _iSumDiscountNoProductVatThue8 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 8 && NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                    decimal _iSumDiscountNoProductVatThue10 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 10 && NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                    // The 0% VAT total is netted against its discount rows here, after the other
                    // rates were netted above.
                    _iSumTotalVatThue0 = _iSumTotalVatThue0 - _iSumDiscountTotalVatThue0;
                    // Total VAT defaults to the sum of the 5, 8 and 10% totals. Any non-null
                    // stored C_TOTAL_VAT replaces it, even zero.
                    decimal _iThueTuTong = _iSumTotalVatThue5 + _iSumTotalVatThue8 + _iSumTotalVatThue10;
                    if (_InvoiceModel != null && _InvoiceModel.C_TOTAL_VAT != null)
                    {
                        _iThueTuTong = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT);
                    }
                    // Pre-tax money per rate is the rounded C_MONEY of non-discount rows minus the
                    // discount sums above. With 5% rows of 1,500,000 and 600,000 and a 5% discount
                    // row of 100,000, the 5% base is 2,000,000.
                    decimal _iSumNoProductVatThueOther = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == -1 && !NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                    decimal _iSumNoProductVatThue0 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 0 && !NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                    decimal _iSumNoProductVatThue5 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 5 && !NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                    decimal _iSumNoProductVatThue8 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 8 && !NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                    decimal _iSumNoProductVatThue10 = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => p.C_VAT == 10 && !NumberUtils._attemptConvertBool(p.C_IS_DISCOUNT)).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                    _iSumNoProductVatThueOther = _iSumNoProductVatThueOther - _iSumDiscountNoProductVatThueOther;
                    _iSumNoProductVatThue0 = _iSumNoProductVatThue0 - _iSumDiscountNoProductVatThue0;
                    _iSumNoProductVatThue5 = _iSumNoProductVatThue5 - _iSumDiscountNoProductVatThue5;
                    _iSumNoProductVatThue8 = _iSumNoProductVatThue8 - _iSumDiscountNoProductVatThue8;
                    _iSumNoProductVatThue10 = _iSumNoProductVatThue10 - _iSumDiscountNoProductVatThue10;


                    // Real export and import totals sum every goods row, including rows that print
                    // no line.
                    decimal _iSumQuantityReal = NumberUtils._attemptConvertDecimal(_lstSanPham.Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_NUMBER_REAL_EXPORT),_soluongformat)));
                    decimal _iSumNoQuantityReal = NumberUtils._attemptConvertDecimal(_lstSanPham.Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_NUMBER_REAL_IMPORT), _soluongformat)));
                    // _sumTotal starts as C_TOTAL and prints as the overall pre-tax amount. One
                    // adjustment branch below can zero it.
                    decimal _sumTotal = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL);
                    // Payment per rate is VAT plus net money, while the no-VAT column has no tax
                    // part. Continuing the 5% example, a VAT of 100,000 gives 2,100,000.
                    decimal _iSumAll = _iSumNoProductVatThueOther;
                    decimal _iSumAll0 = _iSumTotalVatThue0 + _iSumNoProductVatThue0;
                    decimal _iSumAll5 = _iSumTotalVatThue5 + _iSumNoProductVatThue5;
                    decimal _iSumAll8 = _iSumTotalVatThue8 + _iSumNoProductVatThue8;
                    decimal _iSumAll10 = _iSumTotalVatThue10 + _iSumNoProductVatThue10;
                    decimal _iTotalProductNumber = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_NUMBER);
                    decimal _iTotalProductOther = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_OTHER);
                    decimal _iChargeMoneyReturn = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_MONEY_TICKET_RETURN);
                    decimal _iCongTienHang = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL);
                    decimal _iMONEY_TICKET = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_MONEY_TICKET);
                    decimal _iTOTAL_VAT_TICKET = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT_TICKET);
                    decimal _iTOTAL_TICKET = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_TICKET);
                    decimal _iTotalPayment = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_PAYMENT);
                    decimal _iTONG_TIEN_THANH_TOAN = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_PAYMENT);
                    // The after-tax ticket amount is total payment minus the total ticket amount,
                    // for example 5,500,000 - 500,000 = 5,000,000.
                    decimal _iTONG_TIEN_THANH_TOAN_SAU_THUE = _iTONG_TIEN_THANH_TOAN - _iTOTAL_TICKET;
                    // The goods total prints even when it is zero; only a missing C_TOTAL shows
                    // the filler.
                    if (_InvoiceModel.C_TOTAL != null)
                        _obj.CONG_TIEN_HANG = ConvertObject._convertDecimalDisplayInvoice(_locale, _iCongTienHang, _tongtiengdinhformat);
                    else
                        _obj.CONG_TIEN_HANG = _sNoVAT;

                    // Real import and export totals print only when positive; zero or negative
                    // shows the filler.
                    if ( _iSumNoQuantityReal > 0)
                        _obj.TONG_SO_LUONG_THUC_NHAP = ConvertObject._convertDecimalDisplayInvoice(_locale,_iSumNoQuantityReal,_soluongformat);
                    else
                        _obj.TONG_SO_LUONG_THUC_NHAP = _sNoVAT;
                    if (_iSumQuantityReal > 0)
                        _obj.TONG_SO_LUONG_THUC_XUAT = ConvertObject._convertDecimalDisplayInvoice(_locale,_iSumQuantityReal,_soluongformat);
                    else
                        _obj.TONG_SO_LUONG_THUC_XUAT = _sNoVAT;
                    // The currency suffix goes on the goods total only when it is positive.
                    if (_oSettings._oSystemPara.IsAddTotalNoVat && _iCongTienHang > 0)
                        _obj.CONG_TIEN_HANG += " " + _InvoiceModel.C_MONEY_TYPE;
                    // The plain VAT field is always the filler, so the all-hidden test further
                    // down depends only on the per-rate VAT fields.
                    _obj.TIEN_THUE_GTGT = _sNoVAT;
                    // The general VAT is hidden when the invoice-level rate is missing or -1.
                    if(_objThueSuat == null || _objThueSuat.C_VAT == null || _objThueSuat.C_VAT == _Vat)
                    {
                        _obj.TIEN_THUE_GTGT_CHUNG = _sNoVAT;
                    }
                        
                    else
                    {
                        _obj.TIEN_THUE_GTGT_CHUNG = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumTotalVatThueKhong, _tienthueformat);
                        if (_oSettings._oSystemPara.IsAddTotalVat && _iSumTotalVatThueKhong > 0)
                            _obj.TIEN_THUE_GTGT_CHUNG += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                        

                    // Unlike the other rates, the 0% VAT total prints whenever a 0% row exists,
                    // even as zero. It gets the suffix for any non-negative value.
                    if (_objThueSuat0 != null)
                    {
                        _obj.TIEN_THUE_GTGT0 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumTotalVatThue0, _tienthueformat);
                        if (_oSettings._oSystemPara.IsAddTotalVat && _iSumTotalVatThue0 >= 0)
                            _obj.TIEN_THUE_GTGT0 += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    else
                        _obj.TIEN_THUE_GTGT0 = _sNoVAT;

                    // The 5% VAT total prints only when positive; otherwise it shows the filler.
                    // The exception is an invoice adjusted as DC_KHAC/KHAC whose invoice-level
                    // rate is 5: there the stored C_TOTAL_VAT5 prints instead, zero included.
                    _obj.TIEN_THUE_GTGT5 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumTotalVatThue5, _tienthueformat);
                    if (_iSumTotalVatThue5 > 0)
                    {
                        if (_oSettings._oSystemPara.IsAddTotalVat && _iSumTotalVatThue5 > 0)
                            _obj.TIEN_THUE_GTGT5 += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    else
                    {
                        if (_InvoiceModel.C_ADJUSTED_FORM == "DC_KHAC"  && _InvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_objThueSuat.C_VAT != null && NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) == 5)
                            {
                                _obj.TIEN_THUE_GTGT5 = ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT5), _tienthueformat);
                                if (_oSettings._oSystemPara.IsAddTotalVat && NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT5) >= 0)
                                    _obj.TIEN_THUE_GTGT5 += " " + _InvoiceModel.C_MONEY_TYPE;
                            }
                            else _obj.TIEN_THUE_GTGT5 = _sNoVAT;
                        }
                        else _obj.TIEN_THUE_GTGT5 = _sNoVAT;
                    }

                    // The 8% total has no adjustment fallback; a zero or negative total prints the
                    // filler.
                    _obj.TIEN_THUE_GTGT8 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumTotalVatThue8, _tienthueformat);
                    if (_iSumTotalVatThue8 > 0)
                    {
                        if (_oSettings._oSystemPara.IsAddTotalVat && _iSumTotalVatThue8 > 0)
                            _obj.TIEN_THUE_GTGT8 += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    else _obj.TIEN_THUE_GTGT8 = _sNoVAT;

                    // The 10% total follows the 5% rules, with C_TOTAL_VAT10 as the fallback.
                    _obj.TIEN_THUE_GTGT10 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumTotalVatThue10, _tienthueformat);
                    if (_iSumTotalVatThue10 > 0)
                    {
                        if (_oSettings._oSystemPara.IsAddTotalVat && _iSumTotalVatThue10 > 0)
                            _obj.TIEN_THUE_GTGT10 += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    else
                    {
                        if (_InvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _InvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_objThueSuat.C_VAT != null && NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) == 10)
                            {
                                _obj.TIEN_THUE_GTGT10 = ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT10), _tienthueformat);
                                if (_oSettings._oSystemPara.IsAddTotalVat && NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT10) >= 0)
                                    _obj.TIEN_THUE_GTGT10 += " " + _InvoiceModel.C_MONEY_TYPE;
                            }
                            else _obj.TIEN_THUE_GTGT10 = _sNoVAT;
                        }
                        else _obj.TIEN_THUE_GTGT10 = _sNoVAT;
                    }
                    // Total VAT shows the filler in two cases. One is when the only VAT-bearing
                    // row has rate -1 and the total is zero. The other is when every per-rate VAT
                    // field above is the filler and C_TOTAL_VAT_OTHER is not positive.
                    _obj.TONG_TIEN_THUE_GTGT = ConvertObject._convertDecimalDisplayInvoice(_locale, _iThueTuTong, _tienthueformat);
                    if (_list != null && _list.Count == 1 && _objThueSuat != null && _objThueSuat.C_VAT != null && _objThueSuat.C_VAT == _Vat)
                    {
                        if (_iThueTuTong == 0)
                            _obj.TONG_TIEN_THUE_GTGT = _sNoVAT;
                    }
                    if (_obj.TIEN_THUE_GTGT == _sNoVAT && _obj.TIEN_THUE_GTGT0 == _sNoVAT && _obj.TIEN_THUE_GTGT5 == _sNoVAT && _obj.TIEN_THUE_GTGT8 == _sNoVAT && _obj.TIEN_THUE_GTGT10 == _sNoVAT && NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT_OTHER) <= 0)
                        _obj.TONG_TIEN_THUE_GTGT = _sNoVAT;
                    // The suffix is added last, so the comparisons above see the bare value.
                    if (_oSettings._oSystemPara.IsAddTotalVat && _obj.TONG_TIEN_THUE_GTGT != _sNoVAT)
                        _obj.TONG_TIEN_THUE_GTGT += " " + _InvoiceModel.C_MONEY_TYPE;
                    // Pre-tax money without VAT prints whenever it is nonzero, negative included.
                    // When it is zero, only a DC_KHAC/KHAC adjustment with invoice-level rate -1
                    // prints the invoice C_TOTAL in its place.
                    _obj.TIEN_HH_DV_GTGT_KHONG_THUE = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumNoProductVatThueOther, _thanhtienformat);
                    if (_iSumNoProductVatThueOther == 0)
                    {
                        if (_InvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _InvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) == -1)
                            {
                                _obj.TIEN_HH_DV_GTGT_KHONG_THUE = ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL), _thanhtienformat);
                                if (_oSettings._oSystemPara.IsAddTotalNoVat && NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL) >= 0)
                                    _obj.TIEN_HH_DV_GTGT_KHONG_THUE += " " + _InvoiceModel.C_MONEY_TYPE;
                            }
                            else _obj.TIEN_HH_DV_GTGT_KHONG_THUE = _sNoVAT;
                        }
                        else _obj.TIEN_HH_DV_GTGT_KHONG_THUE = _sNoVAT;
                    }
                    else
                    {
                        // The suffix here depends only on IsAddTotalNoVat, since this branch is
                        // reached only for a nonzero sum.
                        if (_oSettings._oSystemPara.IsAddTotalNoVat)
                            _obj.TIEN_HH_DV_GTGT_KHONG_THUE += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    // The 0% pre-tax column uses the same zero test and the same adjustment
                    // fallback, keyed on an invoice-level rate of 0.
                    _obj.TIEN_HH_DV_GTGT0 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumNoProductVatThue0, _thanhtienformat);
                    if (_iSumNoProductVatThue0 == 0)
                    {
                        if (_InvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _InvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_objThueSuat.C_VAT != null && NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) == 0)
                            {
                                _obj.TIEN_HH_DV_GTGT0 = ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL), _thanhtienformat);
                                if (_oSettings._oSystemPara.IsAddTotalNoVat && NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL) >= 0)
                                    _obj.TIEN_HH_DV_GTGT0 += " " + _InvoiceModel.C_MONEY_TYPE;
                                // For seller tax code 5400498117, this fallback also zeroes
                                // _sumTotal, which makes the overall pre-tax amount below print
                                // the filler. That field is built later, so this block must stay
                                // before it.
                                if (vString._getValueToString(_oUnitModel.C_TAX_CODE) == "5400498117")
                                    _sumTotal = 0;
                            }
                            else _obj.TIEN_HH_DV_GTGT0 = _sNoVAT;
                        }
                        else _obj.TIEN_HH_DV_GTGT0 = _sNoVAT;
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalNoVat)
                            _obj.TIEN_HH_DV_GTGT0 += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    // The 5% pre-tax column follows the same pattern, keyed on an invoice-level
                    // rate of 5.
                    _obj.TIEN_HH_DV_GTGT5 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumNoProductVatThue5, _thanhtienformat);
                    if (_iSumNoProductVatThue5 == 0)
                    {
                        if (_InvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _InvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_objThueSuat.C_VAT != null && NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) == 5)
                            {
                                _obj.TIEN_HH_DV_GTGT5 = ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL), _thanhtienformat);
                                if (_oSettings._oSystemPara.IsAddTotalNoVat && NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL) >= 0)
                                    _obj.TIEN_HH_DV_GTGT5 += " " + _InvoiceModel.C_MONEY_TYPE;
                            }
                            else _obj.TIEN_HH_DV_GTGT5 = _sNoVAT;
                        }
                        else _obj.TIEN_HH_DV_GTGT5 = _sNoVAT;
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalNoVat)
                            _obj.TIEN_HH_DV_GTGT5 += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    // The 8% pre-tax column has no adjustment fallback; zero prints the filler.
                    _obj.TIEN_HH_DV_GTGT8 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumNoProductVatThue8, _thanhtienformat);
                    if (_iSumNoProductVatThue8 == 0)
                        _obj.TIEN_HH_DV_GTGT8 = _sNoVAT;
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalNoVat)
                            _obj.TIEN_HH_DV_GTGT8 += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    // The 10% pre-tax column follows the same pattern, keyed on an invoice-level
                    // rate of 10.
                    _obj.TIEN_HH_DV_GTGT10 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumNoProductVatThue10, _thanhtienformat);
                    if (_iSumNoProductVatThue10 == 0)
                    {
                        if (_InvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _InvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_objThueSuat.C_VAT != null && NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) == 10)
                            {
                                _obj.TIEN_HH_DV_GTGT10 = ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL), _thanhtienformat);
                                if (_oSettings._oSystemPara.IsAddTotalNoVat && NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL) >= 0)
                                    _obj.TIEN_HH_DV_GTGT10 += " " + _InvoiceModel.C_MONEY_TYPE;
                            }
                            else _obj.TIEN_HH_DV_GTGT10 = _sNoVAT;
                        }
                        else _obj.TIEN_HH_DV_GTGT10 = _sNoVAT;
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalNoVat)
                            _obj.TIEN_HH_DV_GTGT10 += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    // The overall pre-tax amount comes from C_TOTAL, or zero if the branch above
                    // cleared it, and zero prints the filler.
                    _obj.TONG_TIEN_HH_DV_GTGT = ConvertObject._convertDecimalDisplayInvoice(_locale, _sumTotal, _thanhtienformat);
                    if (_sumTotal == 0)
                    {
                        _obj.TONG_TIEN_HH_DV_GTGT = _sNoVAT;
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalNoVat)
                            _obj.TONG_TIEN_HH_DV_GTGT += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    // Ticket amounts choose their precision through Publib._IsDecimal. They use
                    // AfterDecimalNumber from the settings when it accepts the value, and
                    // vChargeMoney._lamTronTien otherwise. A null stored value prints the filler.
                    if (_InvoiceModel.C_MONEY_TICKET_RETURN != null)
                        _obj.TIEN_PHI_HOAN_VE = Publib._IsDecimal(_iChargeMoneyReturn) ? ConvertObject._convertDecimalDisplayInvoice(_locale,_iChargeMoneyReturn, _oSettings._oSystemPara.AfterDecimalNumber) : ConvertObject._convertDecimalDisplayInvoice(_locale, _iChargeMoneyReturn, vChargeMoney._lamTronTien);
                    else
                        _obj.TIEN_PHI_HOAN_VE = _sNoVAT;
                    // Other charges use the discount precision on the first branch. A missing
                    // value prints empty for seller tax code 0102374156 and the filler for
                    // everyone else.
                    if (_InvoiceModel.C_TOTAL_OTHER != null)
                        _obj.TIEN_PHI_KHAC = Publib._IsDecimal(_iTotalProductOther) ? ConvertObject._convertDecimalDisplayInvoice(_locale, _iTotalProductOther, _tienchietkhauformat) : ConvertObject._convertDecimalDisplayInvoice(_locale, _iTotalProductOther, vChargeMoney._lamTronTien);
                    else
                    {
                        if (vString._getValueToString(_oUnitModel.C_TAX_CODE) == "0102374156")
                            _obj.TIEN_PHI_KHAC = "";
                        else
                            _obj.TIEN_PHI_KHAC = _sNoVAT;
                    }
                    // Total quantity follows the same two-way precision choice, with the quantity
                    // precision on the first branch.
                    if (_InvoiceModel.C_TOTAL_NUMBER != null)
                        _obj.TONG_SO_LUONG = Publib._IsDecimal(_iTotalProductNumber) ? ConvertObject._convertDecimalDisplayInvoice(_locale, _iTotalProductNumber, _soluongformat) : ConvertObject._convertDecimalDisplayInvoice(_locale, _iTotalProductNumber, vChargeMoney._lamTronTien);
                    else
                        _obj.TONG_SO_LUONG = _sNoVAT;
                    // The after-tax ticket amount is derived rather than stored, so it always
                    // prints, zero included.
                    _obj.TONG_TIEN_VE_SAU_THUE = Publib._IsDecimal(_iTONG_TIEN_THANH_TOAN_SAU_THUE) ? ConvertObject._convertDecimalDisplayInvoice(_locale, _iTONG_TIEN_THANH_TOAN_SAU_THUE, _oSettings._oSystemPara.AfterDecimalNumber) : ConvertObject._convertDecimalDisplayInvoice(_locale, _iTONG_TIEN_THANH_TOAN_SAU_THUE, vChargeMoney._lamTronTien);
                    if (_InvoiceModel.C_MONEY_TICKET != null)
                        _obj.TIEN_PHI_DV_BAN_VE = Publib._IsDecimal(_iMONEY_TICKET) ? ConvertObject._convertDecimalDisplayInvoice(_locale, _iMONEY_TICKET, _oSettings._oSystemPara.AfterDecimalNumber) : ConvertObject._convertDecimalDisplayInvoice(_locale, _iMONEY_TICKET, vChargeMoney._lamTronTien);
                    else
                        _obj.TIEN_PHI_DV_BAN_VE = _sNoVAT;

                    if (_InvoiceModel.C_TOTAL_TICKET != null)
                        _obj.TONG_PHI_DV_SAU_THUE = Publib._IsDecimal(_iTOTAL_TICKET) ? ConvertObject._convertDecimalDisplayInvoice(_locale, _iTOTAL_TICKET, _oSettings._oSystemPara.AfterDecimalNumber) : ConvertObject._convertDecimalDisplayInvoice(_locale, _iTOTAL_TICKET, vChargeMoney._lamTronTien);
                    else
                        _obj.TONG_PHI_DV_SAU_THUE = _sNoVAT;

                    if (_InvoiceModel.C_TOTAL_VAT_TICKET != null)
                        _obj.TIEN_THUE_DV = Publib._IsDecimal(_iTOTAL_VAT_TICKET) ? ConvertObject._convertDecimalDisplayInvoice(_locale, _iTOTAL_VAT_TICKET, _oSettings._oSystemPara.AfterDecimalNumber) : ConvertObject._convertDecimalDisplayInvoice(_locale, _iTOTAL_VAT_TICKET, vChargeMoney._lamTronTien);
                    else
                        _obj.TIEN_THUE_DV = _sNoVAT;
                    // Payment without VAT follows the zero-test pattern. Its adjustment fallback
                    // prints C_TOTAL with the TONG_TIEN precision when the invoice-level rate is
                    // -1.
                    _obj.TIEN_THANH_TOAN_KHONG_THUE = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumAll, _tnttformat);
                    if (_iSumAll == 0)
                    {
                        if (_InvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _InvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) == -1)
                            {
                                _obj.TIEN_THANH_TOAN_KHONG_THUE = ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL), _tongtiengdinhformat);
                                if (_oSettings._oSystemPara.IsAddTotalPayment && NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL) >= 0)
                                    _obj.TIEN_THANH_TOAN_KHONG_THUE += " " + _InvoiceModel.C_MONEY_TYPE;
                            }
                            else _obj.TIEN_THANH_TOAN_KHONG_THUE = _sNoVAT;
                        }
                        else _obj.TIEN_THANH_TOAN_KHONG_THUE = _sNoVAT;
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalPayment)
                            _obj.TIEN_THANH_TOAN_KHONG_THUE += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    // The 0% payment falls back to the invoice C_TOTAL alone, since no tax is
                    // added at 0%.
                    _obj.TIEN_THANH_TOAN_GTGT0 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumAll0, _tnttformat);
                    if (_iSumAll0 == 0)
                    {
                        if (_InvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _InvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_objThueSuat.C_VAT != null && NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) == 0)
                            {
                                _obj.TIEN_THANH_TOAN_GTGT0 = ConvertObject._convertDecimalDisplayInvoice(_locale, NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL), _tongtiengdinhformat);
                                if (_oSettings._oSystemPara.IsAddTotalPayment && NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL) >= 0)
                                    _obj.TIEN_THANH_TOAN_GTGT0 += " " + _InvoiceModel.C_MONEY_TYPE;
                            }
                            else _obj.TIEN_THANH_TOAN_GTGT0 = _sNoVAT;
                        }
                        else _obj.TIEN_THANH_TOAN_GTGT0 = _sNoVAT;
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalPayment)
                            _obj.TIEN_THANH_TOAN_GTGT0 += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    // The 5% payment fallback prints C_TOTAL plus C_TOTAL_VAT5, for example
                    // 1,000,000 + 50,000 = 1,050,000.
                    _obj.TIEN_THANH_TOAN_GTGT5 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumAll5, _tnttformat);
                    if (_iSumAll5 == 0)
                    {
                        if (_InvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _InvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_objThueSuat.C_VAT != null && NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) == 5)
                            {
                                _iSumAll5 = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL) + NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT5);
                                _obj.TIEN_THANH_TOAN_GTGT5 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumAll5, _tongtiengdinhformat);
                                if (_oSettings._oSystemPara.IsAddTotalPayment && _iSumAll5 >= 0)
                                    _obj.TIEN_THANH_TOAN_GTGT5 += " " + _InvoiceModel.C_MONEY_TYPE;
                            }
                            else _obj.TIEN_THANH_TOAN_GTGT5 = _sNoVAT;
                        }
                        else _obj.TIEN_THANH_TOAN_GTGT5 = _sNoVAT;
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalPayment)
                            _obj.TIEN_THANH_TOAN_GTGT5 += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    // The 8% payment has no adjustment fallback; zero prints the filler.
                    _obj.TIEN_THANH_TOAN_GTGT8 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumAll8, _tnttformat);
                    if (_iSumAll8 == 0)
                        _obj.TIEN_THANH_TOAN_GTGT8 = _sNoVAT;
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalPayment)
                            _obj.TIEN_THANH_TOAN_GTGT8 += " " + _InvoiceModel.C_MONEY_TYPE;
                    }
                    // The 10% payment fallback prints C_TOTAL plus C_TOTAL_VAT10, for example
                    // 2,000,000 + 200,000 = 2,200,000.
                    _obj.TIEN_THANH_TOAN_GTGT10 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumAll10, _tnttformat);
                    if (_iSumAll10 == 0)
                    {
                        if (_InvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _InvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_objThueSuat.C_VAT != null && NumberUtils._attemptConvertInt(_objThueSuat.C_VAT) == 10)
                            {
                                _iSumAll10 = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL) + NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT10);
                                _obj.TIEN_THANH_TOAN_GTGT10 = ConvertObject._convertDecimalDisplayInvoice(_locale, _iSumAll10, _tongtiengdinhformat);
                                if (_oSettings._oSystemPara.IsAddTotalPayment && _iSumAll10 >= 0)
                                    _obj.TIEN_THANH_TOAN_GTGT10 += " " + _InvoiceModel.C_MONEY_TYPE;
                            }
                            else _obj.TIEN_THANH_TOAN_GTGT10 = _sNoVAT;
                        }
                        else _obj.TIEN_THANH_TOAN_GTGT10 = _sNoVAT;
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalPayment)
                            _obj.TIEN_THANH_TOAN_GTGT10 += " " + _InvoiceModel.C_MONEY_TYPE;
                    }

                    // Both grand-total fields format the same C_TOTAL_PAYMENT. A stored zero
                    // prints as zero; only a missing value prints the filler, and then no suffix
                    // is added.
                    _obj.TONG_TIEN_THANH_TOAN = ConvertObject._convertDecimalDisplayInvoice(_locale,_iTONG_TIEN_THANH_TOAN, _tnttformat);
                    if (_iTONG_TIEN_THANH_TOAN == 0 && _InvoiceModel.C_TOTAL_PAYMENT == null)
                        _obj.TONG_TIEN_THANH_TOAN = _sNoVAT;
                    if (_oSettings._oSystemPara.IsAddTotalPayment && _obj.TONG_TIEN_THANH_TOAN != _sNoVAT)
                        _obj.TONG_TIEN_THANH_TOAN += " " + _InvoiceModel.C_MONEY_TYPE;

                    _obj.TONG_TIEN_THANH_TOAN_CHUNG = ConvertObject._convertDecimalDisplayInvoice(_locale,_iTotalPayment, _tnttformat);
                    if (_iTotalPayment == 0 && _InvoiceModel.C_TOTAL_PAYMENT == null)
                        _obj.TONG_TIEN_THANH_TOAN_CHUNG = _sNoVAT;
                    if (_oSettings._oSystemPara.IsAddTotalPayment && _obj.TONG_TIEN_THANH_TOAN_CHUNG != _sNoVAT)
                        _obj.TONG_TIEN_THANH_TOAN_CHUNG += " " + _InvoiceModel.C_MONEY_TYPE;
                    // When C_TOTAL and C_TOTAL_PAYMENT are both missing on a DC_KHAC/KHAC
                    // adjustment for seller tax code 0313812835, the goods total and both grand
                    // totals are blanked.
                    if (_InvoiceModel.C_TOTAL == null && _InvoiceModel.C_TOTAL_PAYMENT == null)
                    {
                        if (_InvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _InvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (vString._getValueToString(_oUnitModel.C_TAX_CODE) == "0313812835")
                            {
                                _obj.TONG_TIEN_THANH_TOAN = "";
                                _obj.CONG_TIEN_HANG = "";
                                _obj.TONG_TIEN_THANH_TOAN_CHUNG = "";
                            }
                        }
                    }
                    // Both word variables start from the stored C_TOTAL_PAYMENT_WORD; each may
                    // later be overwritten with generated text.
                    string _iTotalPaymentWord = vString._getValueToString(_InvoiceModel.C_TOTAL_PAYMENT_WORD);
                    string _iTotalPaymentWordNull = vString._getValueToString(_InvoiceModel.C_TOTAL_PAYMENT_WORD);
                    // Stored words equal to không (compared in lower case) on an invoice whose
                    // adjustment_type is 5 print the filler in both word fields.
                    if (_iTotalPaymentWordNull.ToLower() == "không" && _InvoiceModel.adjustment_type == "5")
                        _obj.SO_TIEN_BANG_CHU = _obj.SO_TIEN_BANG_CHU_CHUNG = _sNoVAT;
                    else
                    {
                        // Stored words print with their first letter upper-cased, so một triệu
                        // đồng becomes Một triệu đồng. Substring is reached only for non-empty
                        // text.
                        if (vString._getValueToString(_iTotalPaymentWordNull) != "")
                        {
                            string _sTotalTextOneChar = (vString._getValueToString(_iTotalPaymentWord).Substring(0, 1).ToUpper() + vString._getValueToString(_iTotalPaymentWord).Substring(1));
                            _obj.SO_TIEN_BANG_CHU = vString._getValueToString(_sTotalTextOneChar);
                            if (_InvoiceModel.C_MONEY_TYPE == "VND" || vString._getValueToString(_InvoiceModel.C_MONEY_TYPE) == "")
                                _obj.SO_TIEN_BANG_CHU = vString._getValueToString(_sTotalTextOneChar);
                        }
                        else
                        {
                            // With no stored words, Publib._docTienBangChu builds them from the
                            // total payment. đồng chẵn. is appended only for VND or an empty
                            // currency; for other currencies SO_TIEN_BANG_CHU is left unset.
                            _iTotalPaymentWordNull = Publib._docTienBangChu(_iTONG_TIEN_THANH_TOAN, _oSettings);
                            if (vString._getValueToString(_iTotalPaymentWordNull) != "")
                            {
                                string _sTotalTextOneChar = (vString._getValueToString(_iTotalPaymentWordNull).Substring(0, 1).ToUpper() + vString._getValueToString(_iTotalPaymentWordNull).Substring(1));
                                if (_InvoiceModel.C_MONEY_TYPE == "VND" || vString._getValueToString(_InvoiceModel.C_MONEY_TYPE) == "")
                                    _obj.SO_TIEN_BANG_CHU = vString._getValueToString(_sTotalTextOneChar) + " đồng chẵn.";
                            }
                        }
                        // SO_TIEN_BANG_CHU_CHUNG follows the same stored-or-generated rules and
                        // the same VND-only suffix.
                        if (vString._getValueToString(_iTotalPaymentWord) != "")
                        {
                            string _sTotalTextOneChar = (vString._getValueToString(_iTotalPaymentWord).Substring(0, 1).ToUpper() + vString._getValueToString(_iTotalPaymentWord).Substring(1));
                            _obj.SO_TIEN_BANG_CHU_CHUNG = vString._getValueToString(_sTotalTextOneChar);
                            if (_InvoiceModel.C_MONEY_TYPE == "VND" || vString._getValueToString(_InvoiceModel.C_MONEY_TYPE) == "")
                                _obj.SO_TIEN_BANG_CHU_CHUNG = vString._getValueToString(_sTotalTextOneChar);
                        }
                        else
                        {
                            _iTotalPaymentWord = Publib._docTienBangChu(_iTONG_TIEN_THANH_TOAN, _oSettings);
                            if (vString._getValueToString(_iTotalPaymentWord) != "")
                            {
                                string _sTotalTextOneChar = (vString._getValueToString(_iTotalPaymentWord).Substring(0, 1).ToUpper() + vString._getValueToString(_iTotalPaymentWordNull).Substring(1));
                                if (_InvoiceModel.C_MONEY_TYPE == "VND" || vString._getValueToString(_InvoiceModel.C_MONEY_TYPE) == "")
                                    _obj.SO_TIEN_BANG_CHU_CHUNG = vString._getValueToString(_sTotalTextOneChar) + " đồng chẵn.";
                            }
                        }
                    }
                    // On a DC_KHAC/KHAC adjustment, a row whose own C_MONEY is zero sets total VAT
                    // and grand total to the filler and empties the words. These summary fields
                    // can therefore differ between rows of one invoice.
                    if (_InvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _InvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                    {
                        if (NumberUtils._attemptConvertDecimal(sp.C_MONEY) == 0)
                        {
                            _obj.TONG_TIEN_THUE_GTGT = _sNoVAT;
                            _obj.TONG_TIEN_THANH_TOAN = _sNoVAT;
                            _obj.SO_TIEN_BANG_CHU = "";
                        }
                    }
                    // The finished row object is added both to the report's OrderDetails and to
                    // the caller's list.
                    myReport.OrderDetails.Add(_obj);
                   _lstSp.Add(_obj);
                }
                // An empty goods list yields one placeholder row whose summary fields all hold the
                // filler. A non-empty list whose rows all lack both code and name adds no rows at
                // all.
                if (_lstSanPham.Count == 0 || _lstSanPham == null)
                {
                    objGoodsRelateInvoice _obj = new objGoodsRelateInvoice();
                    _obj.TIEN_THUE_GTGT = _sNoVAT;
                    _obj.TIEN_THUE_GTGT0 = _sNoVAT;
                    _obj.TIEN_THUE_GTGT5 = _sNoVAT;
                    _obj.TIEN_THUE_GTGT8 = _sNoVAT;
                    _obj.TIEN_THUE_GTGT10 = _sNoVAT;
                    _obj.TONG_TIEN_THUE_GTGT = _sNoVAT;
                    _obj.TIEN_THUE_GTGT_CHUNG = _sNoVAT;
                    _obj.TIEN_THANH_TOAN_KHONG_THUE = _sNoVAT;
                    _obj.TIEN_THANH_TOAN_GTGT0 = _sNoVAT;
                    _obj.TIEN_THANH_TOAN_GTGT5 = _sNoVAT;
                    _obj.TIEN_THANH_TOAN_GTGT8 = _sNoVAT;
                    _obj.TIEN_THANH_TOAN_GTGT10 = _sNoVAT;
                    _obj.TONG_TIEN_THANH_TOAN = _sNoVAT;
                    _obj.TONG_TIEN_THANH_TOAN_CHUNG = _sNoVAT;
                    _obj.THUE_SUAT_GTGT = _sNoVAT;
                    _obj.CONG_TIEN_HANG = _sNoVAT;
                    _obj.TIEN_HH_DV_GTGT_KHONG_THUE = _sNoVAT;
                    _obj.TIEN_HH_DV_GTGT0 = _sNoVAT;
                    _obj.TIEN_HH_DV_GTGT5 = _sNoVAT;
                    _obj.TIEN_HH_DV_GTGT8 = _sNoVAT;
                    _obj.TIEN_HH_DV_GTGT10 = _sNoVAT;
                    _obj.TONG_TIEN_HH_DV_GTGT = _sNoVAT;
                    _obj.PHI_BAO_VE_MOI_TRUONG = _sNoVAT;
                    myReport.OrderDetails.Add(_obj);
                    _lstSp.Add(_obj);
                }
                // The report is returned with its rows filled, either one per printable goods row
                // or the single placeholder.
                return myReport;
            
        }
    }

}
