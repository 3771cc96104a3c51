/*
 * Recalculates the money fields of each non-comment goods line on a purchase invoice and returns
 * those lines. One method reads the invoice's decimal structure once per kind of value, then walks
 * each line in order: it computes the unit price after discount, the amount before discount, the
 * discount amount, the tax amount and the total. Each step feeds the next, and every result is
 * rounded to its kind's decimal count before it is written back onto the line.
 */
using IXVILIA.LIB.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Library
{
    public partial class vChargeMoney
    {
        /// <summary>
        /// The returned list holds only the lines whose IsComment is false. Comment lines in the
        /// input are left out of the result and are not touched.
        /// </summary>
        public static List<GoodsRelateInvoiceBuyModel> _chargeMoneyItemInvoiceBuy(List<GoodsRelateInvoiceBuyModel> _lst, string _loaiTien, bool _isRound, InvoiceBuyModel _invoice, objSettings _objSettings)
        {
            List<GoodsRelateInvoiceBuyModel> _lit = _lst.Where(p => p.IsComment == false).ToList();

            // Each call asks Publib for a decimal count for one named kind of value, based on the
            // invoice's C_STRUCTURE_DECIMAL and the currency code. The same settings object is
            // used for every kind.
            int _PHI_BVMTformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "PHI_BVMT", _objSettings, _loaiTien);
            int _CHI_SO_CUformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "CHI_SO_CU", _objSettings, _loaiTien);
            int _CHI_SO_MOIformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "CHI_SO_MOI", _objSettings, _loaiTien);
            int _HE_SOformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "HE_SO", _objSettings, _loaiTien);
            int _SO_Lformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _loaiTien);
            int _tyleCKformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TY_LE_CK", _objSettings, _loaiTien);
            int _DONGIA_NTformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DONGIA_NT", _objSettings, _loaiTien);
            int _DON_GIAformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _loaiTien);
            int _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _loaiTien);
            int _tienchietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _loaiTien);
            int _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _loaiTien);
            int _tongtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _loaiTien);
            int _VATformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "VAT", _objSettings, _loaiTien);

            if (_lit != null && _lit.Count > 0)
            {
                // The lambda sets properties on the list's line objects one line at a time. No
                // line depends on another.
                _lit.Select(item => item).ToList().ForEach(p =>
                {
                    Decimal? _VAT = null;
                    Decimal? _tyleCK = null;
                    Decimal? _thanhtien = null;
                    Decimal? _thanhtienBeforeCK = null;
                    Decimal? _tienchietkhau = null;
                    Decimal? _thueVAT = null;
                    Decimal? _tongtien = null;
                    if (p.C_VAT != null)
                        _VAT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_VAT), _VATformat);
                    if (p.C_DISCOUNT != null)
                        _tyleCK = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_DISCOUNT), _tyleCKformat);
                    // This is the unit price after discount, and it is computed only when both a
                    // discount rate and a price exist. For example, price 200 at rate 10 gives 200
                    // × 90 / 100 = 180.
                    if (_tyleCK != null && p.C_PRICE != null)
                        _thanhtien = NumberUtils.Round((NumberUtils._attemptConvertDecimal(p.C_PRICE) * (100 - NumberUtils._attemptConvertDecimal(_tyleCK))) / 100, _DON_GIAformat);

                    if (p.C_PRICE != null)
                    {
                        // When there is no quantity, the price alone becomes the line amount.
                        // Otherwise the amount is quantity × price, so 3 × 200 = 600.
                        if (p.C_NUMBER == null)
                            _thanhtienBeforeCK = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE), _thanhtienformat);
                        else
                            _thanhtienBeforeCK = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_NUMBER) * NumberUtils._attemptConvertDecimal(p.C_PRICE), _thanhtienformat);
                    }

                    // The discount is taken from the rounded pre-discount amount. For example, 600
                    // × 10 / 100 = 60.
                    if (_thanhtienBeforeCK != null && _tyleCK != null)
                        _tienchietkhau = NumberUtils.Round((NumberUtils._attemptConvertDecimal(_thanhtienBeforeCK) * NumberUtils._attemptConvertDecimal(_tyleCK)) / 100, _tienchietkhauformat);

                    // Tax needs an amount and a rate, and a C_VAT whose integer value is -1 gets
                    // no tax. The tax base is the amount less the discount when there is one, so
                    // (600 − 60) × 10 / 100 = 54.
                    if (_thanhtienBeforeCK != null && _VAT != null && NumberUtils._attemptConvertInt(p.C_VAT) != -1)
                    {
                        if (_tienchietkhau != null)
                            _thueVAT = NumberUtils.Round((
                                 (NumberUtils._attemptConvertDecimal(_thanhtienBeforeCK) - NumberUtils._attemptConvertDecimal(_tienchietkhau))
                                 * NumberUtils._attemptConvertDecimal(_VAT)
                                 ) / 100, _tienthueformat);
                        else
                            _thueVAT = NumberUtils.Round((NumberUtils._attemptConvertDecimal(_thanhtienBeforeCK) * NumberUtils._attemptConvertDecimal(_VAT)) / 100, _tienthueformat);
                    }

                    // The total starts from the amount computed above in this pass.
                    if (_thanhtienBeforeCK != null)
                        _tongtien = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_thanhtienBeforeCK), _tongtienformat);

                    // Tax is added before the discount is subtracted, and the total is rounded
                    // after each step. With an amount of 600, that gives 600 + 54 = 654, then 654 − 60
                    // = 594.
                    if (_thueVAT != null)
                        _tongtien = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tongtien) + NumberUtils._attemptConvertDecimal(_thueVAT), _tongtienformat);
                    if (_tienchietkhau != null)
                        _tongtien = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tongtien) - NumberUtils._attemptConvertDecimal(_tienchietkhau), _tongtienformat);

                    // All five fields are always assigned. A value whose inputs were missing
                    // overwrites the line's earlier value with null.
                    p.C_PRICE_AFTER_DISCOUNT = _thanhtien;
                    p.C_MONEY = _thanhtienBeforeCK;
                    p.C_TOTAL_DISCOUNT = _tienchietkhau;
                    p.C_TOTAL_VAT = _thueVAT;
                    p.C_TOTAL_PAYMENT = _tongtien;
                });


            }
            else
            {
                // An empty input, or one holding only comment lines, returns an empty list.
                _lit = new List<GoodsRelateInvoiceBuyModel>();
            }

            return _lit;
        }
    }
}
