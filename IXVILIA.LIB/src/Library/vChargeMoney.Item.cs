/*
 * Computes the amounts on every non-comment goods line and returns only those lines, so comment
 * lines are dropped from the result. One call first looks up the decimal count for each amount
 * field. Each line then goes through these steps in order: derive the quantity from readings,
 * convert a foreign price, then compute money, discount, VAT and the total, each rounded with its
 * own digit count. Lines with a positive quantity use quantity times price; other lines take the
 * unit price as their money. The two reduction flags change only the line total, and the first
 * flag wins when both are set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using IXVILIA.LIB;
using IXVILIA.LIB.Model;

namespace IXVILIA.LIB.Library
{
    public partial class vChargeMoney
    {
       /// <summary>
       /// _lst, _invoice and _objSettings are dereferenced without null checks, so a null argument
       /// throws. Each line in the result has its properties overwritten in place.
       /// </summary>
       public static List<GoodsRelateInvoiceModel> _chargeMoneyItem(List<GoodsRelateInvoiceModel> _lst, string _loaiTien, bool _isRound, InvoiceModel _invoice, objSettings _objSettings, bool? isGiamThueNd92, bool? isGiamThueNq43)
        {
            // Lines whose IsComment is true are filtered out here and never reach the caller.
            List<GoodsRelateInvoiceModel> _result = _lst.Where(p => p.IsComment == false).ToList();            
            // Each lookup passes the same decimal-structure string, settings and currency with a
            // different field key. The returned int is used below as the digit count when rounding
            // that one field, so changing a key changes which amounts it rounds. Three of these
            // values are never used.
            int _phiBVMT = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "PHI_BVMT", _objSettings, _loaiTien);
            int _chiso_cu = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "CHI_SO_CU", _objSettings, _loaiTien);
            int _chiso_moi = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "CHI_SO_MOI", _objSettings, _loaiTien);
            int _heso = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "HE_SO", _objSettings, _loaiTien);
            int _soluongformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _loaiTien);
            int _tyleCKformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TY_LE_CK", _objSettings, _loaiTien);
            int _dongiaNTEformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DONGIA_NT", _objSettings, _loaiTien);
            int _dongiaformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _loaiTien);
            int _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _loaiTien);
            int _tienchietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _loaiTien);
            int _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _loaiTien);
            int _tongtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _loaiTien);
            int _VATformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "VAT", _objSettings, _loaiTien);
            // ToList never returns null, so the else branch only replaces an empty list with a
            // fresh empty one.
            if (_result != null && _result.Count > 0)
            {
                _result.Select(item => item)
                    .ToList().ForEach(p =>
                    {
                        int _invoceType = 35;
                        // The quantity is rebuilt from the readings only when all three values are
                        // present and index text is off. Otherwise the supplied C_NUMBER is kept.
                        // Example: previous 120, current 150 and factor 2 give (150−120)×2 = 60,
                        // rounded with the quantity digits.
                        if (p.C_PREVIOUS_INDEX != null && p.C_CURRENT_INDEX != null && p.C_FACTOR!= null && _objSettings._oSystemPara.IsIndexText==false)
                            p.C_NUMBER = NumberUtils.Round(NumberUtils._attemptConvertDecimal(((NumberUtils._attemptConvertDecimal(p.C_CURRENT_INDEX) - NumberUtils._attemptConvertDecimal(p.C_PREVIOUS_INDEX)) * p.C_FACTOR)),_soluongformat);
                        decimal _number = NumberUtils._attemptConvertDecimal(p.C_NUMBER);
                        // This runs before any tax is computed, so a stored rate of 35 is taxed as
                        // 3.5 and the line keeps 3.5.
                        if (p.C_VAT == _invoceType)
                            p.C_VAT = 3.5M;

                        // A positive quantity selects quantity×price. Zero, negative or unparsable
                        // quantities fall to the else branch.
                        if (_number > 0)
                        {
                            // A negative rate is clamped to 0 here, so a rate of −1 produces zero
                            // tax. That tax amount is later replaced with null.
                            decimal _C_VAT = NumberUtils._attemptConvertDecimal(p.C_VAT) < 0 ? 0 : NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_VAT), _VATformat);
                            decimal _C_DISCOUNT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_DISCOUNT), _tyleCKformat);

                            // The conversion happens before C_PRICE is read below. It runs only
                            // when the currency is non-empty, is not "VND" and currency mode is
                            // on. Example: a foreign price of 10 at rate 24000 becomes 240000,
                            // rounded with the unit-price digits.
                            if (vString._getValueToString(p.C_MONEY_TYPE)!="" && vString._getValueToString(p.C_MONEY_TYPE) != "VND" && _objSettings._oSystemPara.IsMoneyCurrency == true)
                                p.C_PRICE = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE_NTE) * NumberUtils._attemptConvertDecimal(p.C_EXCHANG_RATE_INVOICE), _dongiaformat);

                            // This value is only stored for display and uses the unit-price
                            // digits. Example: price 2000 with a 10% discount gives 1800. Money
                            // below still uses the undiscounted price.
                            decimal _price = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE) * (100 - _C_DISCOUNT) / 100, _dongiaformat);
                            p.C_PRICE_AFTER_DISCOUNT = _price;

                            // Money is quantity times the undiscounted price. Example: 60 × 2000 =
                            // 120000.
                            decimal _money = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_NUMBER) * NumberUtils._attemptConvertDecimal(p.C_PRICE), _thanhtienformat);
                            p.C_MONEY = _money;

                            // The discount is taken as a percentage of money. Example: 120000 × 10
                            // / 100 = 12000.
                            decimal _money_chietkhau = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY) * _C_DISCOUNT / 100, _tienchietkhauformat);
                            p.C_TOTAL_DISCOUNT = _money_chietkhau;

                            // Tax is charged on money after discount. Example: (120000 − 12000) ×
                            // 10 / 100 = 10800. The environment fee is added as a fixed amount,
                            // not multiplied by quantity.
                            decimal _money_thue = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY - _money_chietkhau) * _C_VAT / 100, _tienthueformat);
                            decimal _bvmt = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION), _phiBVMT);
                            p.C_TOTAL_VAT = _money_thue;
                            // All three branches sum money + tax + fee − discount. They differ
                            // only in scaling that sum to 70%, 80% or 100%. Example: 120000 +
                            // 10800 + 0 − 12000 = 118800, which scales to 83160 under the first
                            // flag.
                            if (NumberUtils._attemptConvertBool(isGiamThueNd92))
                            {
                                // With _isRound, NumberUtils.Round is given −1 digits instead of
                                // the configured total-amount digits.
                                if (_isRound)
                                    p.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY + _money_thue + _bvmt - _money_chietkhau)*70/100, -1);
                                else
                                    p.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY + _money_thue + _bvmt - _money_chietkhau)*70/100, _tongtienformat);
                                // The total has already been computed with zero tax. C_TOTAL_VAT
                                // is then nulled for a rate of −1 or no rate, so the stored tax is
                                // empty rather than 0.
                                if (NumberUtils._attemptConvertInt(p.C_VAT) == -1 || p.C_VAT == null)
                                    p.C_TOTAL_VAT = null;
                            }
                            else if(NumberUtils._attemptConvertBool(isGiamThueNq43)){
                                if (_isRound)
                                    p.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY + _money_thue + _bvmt - _money_chietkhau)*80/100, -1);
                                else
                                    p.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY + _money_thue + _bvmt - _money_chietkhau)*80/100, _tongtienformat);
                                if (NumberUtils._attemptConvertInt(p.C_VAT) == -1 || p.C_VAT == null)
                                    p.C_TOTAL_VAT = null;
                            }
                            else
                            {
                                if (_isRound)
                                    p.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY + _money_thue + _bvmt - _money_chietkhau), -1);
                                else
                                    p.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY + _money_thue + _bvmt - _money_chietkhau), _tongtienformat);
                                if (NumberUtils._attemptConvertInt(p.C_VAT) == -1 || p.C_VAT == null)
                                    p.C_TOTAL_VAT = null;
                            }
                        }
                        else
                        {
                            // Same rate clamping and discount rounding as the positive-quantity
                            // branch.
                            decimal _C_VAT = NumberUtils._attemptConvertDecimal(p.C_VAT) < 0 ? 0 : NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_VAT), _VATformat);
                            decimal _C_DISCOUNT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_DISCOUNT), _tyleCKformat);

                            if (vString._getValueToString(p.C_MONEY_TYPE) != "" && vString._getValueToString(p.C_MONEY_TYPE) != "VND" && _objSettings._oSystemPara.IsMoneyCurrency == true)
                                p.C_PRICE = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE_NTE) * NumberUtils._attemptConvertDecimal(p.C_EXCHANG_RATE_INVOICE), _dongiaformat);

                            // With no positive quantity, a positive unit price becomes the money
                            // directly. Example: price 50000 gives money 50000. Otherwise C_MONEY
                            // keeps whatever value the line already had.
                            if (NumberUtils._attemptConvertDecimal(p.C_PRICE) > 0)
                                p.C_MONEY = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE), _thanhtienformat);

                            // The discount and tax formulas match the positive-quantity branch but
                            // apply to the money set above. In this branch C_PRICE_AFTER_DISCOUNT
                            // is not updated.
                            decimal _money_chietkhau = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY) * _C_DISCOUNT / 100, _tienchietkhauformat);

                            decimal _money_thue = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY - _money_chietkhau) * _C_VAT / 100, _tienthueformat);
                            p.C_TOTAL_VAT = _money_thue;
                            p.C_TOTAL_DISCOUNT = _money_chietkhau;
                            decimal _bvmt = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION), _phiBVMT);
                            // The total rules are identical to the positive-quantity branch: the
                            // same order of flags, the same scaling and the same nulling of tax
                            // for rate −1 or no rate.
                            if (NumberUtils._attemptConvertBool(isGiamThueNd92))
                            {
                                if (_isRound)
                                    p.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY + _money_thue + _bvmt - _money_chietkhau)*70/100, -1);
                                else
                                    p.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY + _money_thue + _bvmt - _money_chietkhau)*70/100, _tongtienformat);
                                if (NumberUtils._attemptConvertInt(p.C_VAT) == -1 || p.C_VAT == null)
                                    p.C_TOTAL_VAT = null;
                            }
                            else if (NumberUtils._attemptConvertBool(isGiamThueNq43))
                            {
                                if (_isRound)
                                    p.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY + _money_thue + _bvmt - _money_chietkhau)*80/100, -1);
                                else
                                    p.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY + _money_thue + _bvmt - _money_chietkhau)*80/100, _tongtienformat);
                                if (NumberUtils._attemptConvertInt(p.C_VAT) == -1 || p.C_VAT == null)
                                    p.C_TOTAL_VAT = null;
                            }
                            else
                            {
                                if (_isRound)
                                    p.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY + _money_thue + _bvmt - _money_chietkhau), -1);
                                else
                                    p.C_TOTAL_PAYMENT = NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY + _money_thue + _bvmt - _money_chietkhau), _tongtienformat);
                                if (NumberUtils._attemptConvertInt(p.C_VAT) == -1 || p.C_VAT == null)
                                    p.C_TOTAL_VAT = null;
                            }
                        }
                    });
            }
            else
                _result = new List<GoodsRelateInvoiceModel>();
            // The same filtered list is returned with every surviving line's amounts recomputed.
            return _result;
        }
    }
}
