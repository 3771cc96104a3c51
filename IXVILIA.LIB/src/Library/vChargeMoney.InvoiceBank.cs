/*
 * Computes an invoice's header totals from its line items and writes them onto the invoice.
 * Comment lines are dropped first; the rest split into ordinary lines, which add to the totals,
 * and discount lines, which are summed separately and then subtracted. The IsNotTotalVat setting
 * picks the VAT mode: one branch sums the tax amounts already stored on lines at the 5% and 10%
 * constants, the other applies 5% or 10% to the summed taxable amounts. Both modes compute other
 * rates per distinct rate and build the payable amount the same way. Every value is rounded with a
 * format chosen by field key, the invoice's decimal structure and its currency.
 */
using IXVILIA.LIB.Model;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Library
{
    public partial class vChargeMoney
    {
        /// <summary>
        /// Fills the passed invoice's total fields and returns it. If the line list is null or
        /// empty, or the invoice is null, it returns a fresh InvoiceModel instead and leaves the
        /// passed invoice unchanged. The two branches repeat the same steps and differ only in how
        /// the 5% and 10% VAT totals come about.
        /// </summary>
        public static InvoiceModel _chargeMoneyInvoiceBank(List<GoodsRelateInvoiceModel> _lst, InvoiceModel _invoice, objSettings _objSettings)
        {
            // When set, VAT at the 5% and 10% constants is the sum of each line's own C_TOTAL_VAT.
            // Otherwise it is computed from the taxable amounts in the else branch.
            if (_objSettings._oSystemPara.IsNotTotalVat)
            {
                // Both a non-empty list and an invoice are needed, because the rounding formats
                // below read the invoice's C_STRUCTURE_DECIMAL and C_MONEY_TYPE.
                if (_lst != null && _lst.Count > 0 && _invoice != null)
                {
                    // Every total starts as null rather than zero. A figure that no line
                    // contributes to stays null and is written to the invoice as null, not as 0.
                    decimal? _totalForeiGnCurrency = null, _totalVat5 = null, _totalVat10 = null, _totalVat = null, _totalVatOther = null,
                             _totalEnviroment = null, _totalPrice = null, _totalMoney = null, _totalDiscount = null,
                             _totalEnviromentWithDisCount = null, _totalPriceWithDisCount = null, _totalMoneyWithDisCount = null, _totalVat5WithDisCount = null, _totalVat10WithDisCount = null, _totalDiscountWithDisCount = null,
                             _totalPayment = null, _totalAmountVat = null;

                    // Comment lines carry no amounts and are left out of every total below.
                    var _data = _lst.Where(p => !p.IsComment).ToList();

                    // Each format pairs a field key with the invoice's decimal structure and
                    // currency type. Each kind of amount, such as line money, discount, tax or
                    // environmental fee, is rounded with its own format throughout.
                    var _phiBVMTformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "PHI_BVMT", _objSettings, _invoice.C_MONEY_TYPE);
                    var _soluongformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _invoice.C_MONEY_TYPE);
                    var _tylechietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TY_LE_CK", _objSettings, _invoice.C_MONEY_TYPE);
                    var _dongiaNTformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DONGIA_NT", _objSettings, _invoice.C_MONEY_TYPE);
                    var _dongiaformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _invoice.C_MONEY_TYPE);
                    var _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _invoice.C_MONEY_TYPE);
                    var _tienchietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _invoice.C_MONEY_TYPE);
                    var _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _invoice.C_MONEY_TYPE);
                    var _tongtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _invoice.C_MONEY_TYPE);
                    var _vatformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "VAT", _objSettings, _invoice.C_MONEY_TYPE);

                    // The foreign-currency total is set only if at least one line has C_PRICE_NTE.
                    // The sum then runs over all non-comment lines, discount lines included.
                    var _lstPriceNte = _data.Where(p => p.C_PRICE_NTE != null).ToList();
                    if (_lstPriceNte != null && _lstPriceNte.Count > 0)
                        _totalForeiGnCurrency = _data.Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE_NTE), _dongiaNTformat));

                    // Ordinary lines add to the positive totals. Discount lines are gathered
                    // separately further down and subtracted.
                    var _ls = _data.Where(p => p.IsDisCount == false).ToList();
                    if (_ls != null && _ls.Count > 0)
                    {
                        var _ls2 = _ls.Select(item => item).ToList();
                        // The lambda assigns the captured local totals directly, so each line
                        // updates the running figures that the later steps read.
                        _ls2.ForEach(p =>
                        {
                            // A total stays null until the first line that has a value for it.
                            // After that, the running total and the line's amount are each rounded
                            // with the same format before being added.
                            if (p.C_VAT == MyConstant._vat5 && p.C_TOTAL_VAT != null)
                            {
                                // Example: a running 5% VAT total of 1,250 and a line tax of 300
                                // give 1,550. This is the tax amount stored on the line, not one
                                // recomputed from its money.
                                _totalVat5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat5), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat);
                            }

                            if (p.C_VAT == MyConstant._vat10 && p.C_TOTAL_VAT != null)
                            {
                                _totalVat10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat10), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat);
                            }

                            // The environmental fee is summed over ordinary lines and reduced
                            // later by the fee on discount lines.
                            if (p.C_ENVIRONMENT_PROTECTION != null)
                            {
                                _totalEnviroment = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment), _phiBVMTformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION), _phiBVMTformat);
                            }

                            if (p.C_PRICE != null)
                            {
                                _totalPrice = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalPrice), _dongiaformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE), _dongiaformat);
                            }

                            if (p.C_MONEY != null)
                            {
                                _totalMoney = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoney), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat);
                            }

                            // Per-line discount amounts from ordinary lines. Together with
                            // discount lines' amounts, this figure is later subtracted in the
                            // payable amount.
                            if (p.C_TOTAL_DISCOUNT != null)
                            {
                                _totalDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscount), _tienchietkhauformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat);
                            }
                        });
                    }

                    // Other-rate VAT covers ordinary lines whose rate is set and is not -1, 0, or
                    // either of the 5% and 10% constants. Discount lines play no part in this
                    // figure.
                    var _item = _data.Where(p => p.C_VAT != null && p.C_VAT != -1
                             && p.C_VAT != 0 && p.C_VAT != MyConstant._vat5 && p.C_VAT != MyConstant._vat10
                             && p.IsDisCount == false).ToList();

                    // Keeps one representative line per distinct rate, so the loop below runs once
                    // per rate and not once per line.
                    var _groupby = _item.GroupBy(p => p.C_VAT).Select(g => g.First()).ToList();
                    foreach (var item in _groupby)
                    {
                        // Taxable amount for one rate: the sum over that rate's lines of money
                        // minus line discount, each part rounded separately. The C_VAT > 0 filter
                        // means a negative rate other than -1 contributes a zero amount.
                        var _itemDataMoney = _item.Where(p => p.C_VAT > 0 && p.C_VAT == item.C_VAT).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                        // VAT for the rate is computed on the summed amount and rounded once.
                        // Example: rate 8 on a net 1,000,000 gives 1,000,000 × 8 / 100 = 80,000.
                        var _myMoney = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_itemDataMoney) * NumberUtils._attemptConvertDecimal(item.C_VAT) / new decimal(100), _tienthueformat);
                        _totalAmountVat = _totalAmountVat + _itemDataMoney;
                        // The ?? 0 lets the first rate group start the total from zero. Once a
                        // group has been seen, the total is no longer null.
                        _totalVatOther = (_totalVatOther ?? 0) + _myMoney;
                    }

                    // Discount lines are summed into their own "WithDisCount" totals, which are
                    // then taken off the matching ordinary totals.
                    var _itemDiscount = _data.Where(p => p.IsDisCount == true).ToList();
                    if (_itemDiscount != null && _itemDiscount.Count > 0)
                    {
                        var _itemDiscounts = _itemDiscount.Select(item => item).ToList();
                        _itemDiscounts.ForEach(p =>
                        {
                            if (p.C_ENVIRONMENT_PROTECTION != null)
                            {
                                _totalEnviromentWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviromentWithDisCount), _phiBVMTformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION), _phiBVMTformat);
                            }

                            if (p.C_PRICE != null)
                            {
                                _totalPriceWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalPriceWithDisCount), _dongiaformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE), _dongiaformat);
                            }

                            if (p.C_MONEY != null)
                            {
                                _totalMoneyWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyWithDisCount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat);
                            }

                            // In this mode the tax amounts stored on discount lines at 5% and 10%
                            // are summed so they can be deducted from the goods' VAT.
                            if (p.C_VAT == MyConstant._vat5 && p.C_TOTAL_VAT != null)
                            {
                                _totalVat5WithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat5WithDisCount), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat);
                            }

                            if (p.C_VAT == MyConstant._vat10 && p.C_TOTAL_VAT != null)
                            {
                                _totalVat10WithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat10WithDisCount), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat);
                            }

                            // Discount amounts on discount lines are summed as well and deducted
                            // from the discount total further down.
                            if (p.C_TOTAL_DISCOUNT != null)
                            {
                                _totalDiscountWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscountWithDisCount), _tienchietkhauformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat);
                            }
                        });
                    }

                    // Each net figure is ordinary minus discount, computed only if either side
                    // exists, so a figure with no data stays null. Example: goods 500,000 less
                    // discount-line money 50,000 gives 450,000.
                    if (_totalMoney != null || _totalMoneyWithDisCount != null)
                        _totalMoney = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoney), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyWithDisCount), _thanhtienformat);

                    if (_totalVat5 != null || _totalVat5WithDisCount != null)
                        _totalVat5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat5), _tienthueformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat5WithDisCount), _tienthueformat);

                    if (_totalVat10 != null || _totalVat10WithDisCount != null)
                        _totalVat10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat10), _tienthueformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat10WithDisCount), _tienthueformat);

                    if (_totalDiscount != null || _totalDiscountWithDisCount != null)
                        _totalDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscount), _tienchietkhauformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscountWithDisCount), _tienchietkhauformat);

                    if (_totalEnviroment != null || _totalEnviromentWithDisCount != null)
                        _totalEnviroment = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment), _phiBVMTformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviromentWithDisCount), _phiBVMTformat);

                    // The total VAT is set if a 5% or 10% total exists or other-rate VAT is
                    // positive. A null or zero other-rate VAT alone leaves it null, because a
                    // lifted comparison with null is false.
                    if ((_totalVat5 != null || _totalVat10 != null) || (_totalVatOther > 0))
                        _totalVat = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat5), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat10), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVatOther), _tienthueformat);

                    // Payable amount = goods total + VAT + environmental fee − discount. Example:
                    // 450,000 + 45,000 + 10,000 − 20,000 = 485,000.
                    if (_totalMoney != null || _totalVat != null || _totalEnviroment != null || _totalDiscount != null)
                        _totalPayment = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoney), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment), _phiBVMTformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscount), _tienchietkhauformat);

                    // Every total field is overwritten, including with null, so an earlier value
                    // is cleared when the lines no longer support it.
                    _invoice.C_TOTAL_FOREIGN_CURRENCY = _totalForeiGnCurrency;
                    _invoice.C_TOTAL_ENVIRONMENT_PROTECTION = _totalEnviroment;
                    _invoice.C_TOTAL = _totalMoney;
                    _invoice.C_TOTAL_VAT5 = _totalVat5;
                    _invoice.C_TOTAL_VAT10 = _totalVat10;
                    _invoice.C_TOTAL_VAT = _totalVat;
                    _invoice.C_TOTAL_DISCOUNT = _totalDiscount;
                    _invoice.C_TOTAL_PAYMENT = _totalPayment;
                    _invoice.C_TOTAL_VAT_OTHER = _totalVatOther;
                }
                else
                {
                    // With no lines or no invoice the caller gets a blank invoice, not the one
                    // passed in, so all its totals are unset.
                    _invoice = new InvoiceModel();
                }
                return _invoice;
            }
            else
            {
                // Computed-VAT mode: same guard and the same steps as above, except that the 5%
                // and 10% VAT comes from summed taxable amounts.
                if (_lst != null && _lst.Count > 0 && _invoice != null)
                {
                    // Here the 5% and 10% figures come in pairs: a taxable base (Money) and the
                    // VAT computed on it (My). Each has a matching total for discount lines.
                    decimal? _totalForeiGnCurrency = null, _totalMoneyVat5 = null, _totalMyVat5 = null, _totalMoneyVat10 = null,
                             _totalMyVat10 = null, _totalVat = null, _totalVatOther = null, _totalEnviroment = null, _totalPrice = null, _totalMoney = null,
                             _totalDiscount = null, _totalEnviromentWithDisCount = null, _totalPriceWithDisCount = null, _totalMoneyWithDisCount = null, _totalMoneyVat5WithDisCount = null, _totalMyVat5WithDisCount = null, _totalMoneyVat10WithDisCount = null, _totalMyVat10WithDisCount = null,
                             _totalPayment = null, _totalAmountVat = null;

                    var _data = _lst.Where(p => !p.IsComment).ToList();

                    var _phiBVMTformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "PHI_BVMT", _objSettings, _invoice.C_MONEY_TYPE);
                    var _soluongformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _invoice.C_MONEY_TYPE);
                    var _tylechietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TY_LE_CK", _objSettings, _invoice.C_MONEY_TYPE);
                    var _dongiaNTformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DONGIA_NT", _objSettings, _invoice.C_MONEY_TYPE);
                    var _dongiaformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _invoice.C_MONEY_TYPE);
                    var _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _invoice.C_MONEY_TYPE);
                    var _tienchietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _invoice.C_MONEY_TYPE);
                    var _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _invoice.C_MONEY_TYPE);
                    var _tongtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _invoice.C_MONEY_TYPE);
                    var _vatformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "VAT", _objSettings, _invoice.C_MONEY_TYPE);

                    var _lstPriceNte = _data.Where(p => p.C_PRICE_NTE != null).ToList();
                    if (_lstPriceNte != null && _lstPriceNte.Count > 0)
                        _totalForeiGnCurrency = _data.Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE_NTE), _dongiaNTformat));

                    var _ls = _data.Where(p => p.IsDisCount == false).ToList();
                    if (_ls != null && _ls.Count > 0)
                    {
                        var _ls2 = _ls.Select(item => item).ToList();
                        _ls2.ForEach(p =>
                        {
                            // A line at the 5% constant adds money minus line discount to the 5%
                            // base. The line is skipped only if both values are null.
                            if (p.C_VAT == MyConstant._vat5)
                            {
                                // The running base is rounded with the tax format, while the
                                // line's money and discount are rounded with their own formats
                                // before the subtraction.
                                if (p.C_MONEY != null || p.C_TOTAL_DISCOUNT != null)
                                    _totalMoneyVat5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat5), _tienthueformat) + (NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                            }

                            if (p.C_VAT == MyConstant._vat10)
                            {
                                if (p.C_MONEY != null || p.C_TOTAL_DISCOUNT != null)
                                    _totalMoneyVat10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat10), _tienthueformat) + (NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                            }

                            if (p.C_ENVIRONMENT_PROTECTION != null)
                            {
                                _totalEnviroment = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment), _phiBVMTformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION), _phiBVMTformat);
                            }

                            if (p.C_PRICE != null)
                            {
                                _totalPrice = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalPrice), _dongiaformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE), _dongiaformat);
                            }

                            if (p.C_MONEY != null)
                            {
                                _totalMoney = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoney), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat);
                            }

                            if (p.C_TOTAL_DISCOUNT != null)
                            {
                                _totalDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscount), _tienchietkhauformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat);
                            }
                        });

                        // VAT is computed once on the whole 5% base, so rounding happens once per
                        // invoice. Example: three lines of 333 give 999 × 5 / 100 = 49.95, rounded
                        // once, instead of rounding 16.65 three times.
                        if (_totalMoneyVat5 != null)
                            _totalMyVat5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat5) * new decimal(5) / new decimal(100), _tienthueformat);

                        // The same for the 10% base. Example: a base of 2,000,000 gives 200,000.
                        if (_totalMoneyVat10 != null)
                            _totalMyVat10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat10) * new decimal(10) / new decimal(100), _tienthueformat);
                    }

                    // Other-rate VAT is computed exactly as in the first mode: grouped by distinct
                    // rate, rate applied to the summed net amount.
                    var _item = _data.Where(p => p.C_VAT != null && p.C_VAT != -1
                             && p.C_VAT != 0 && p.C_VAT != MyConstant._vat5 && p.C_VAT != MyConstant._vat10
                             && p.IsDisCount == false).ToList();

                    var _groupby = _item.GroupBy(p => p.C_VAT).Select(g => g.First()).ToList();
                    foreach (var item in _groupby)
                    {
                        var _itemDataMoney = _item.Where(p => p.C_VAT > 0 && p.C_VAT == item.C_VAT).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                        var _myMoney = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_itemDataMoney) * NumberUtils._attemptConvertDecimal(item.C_VAT) / new decimal(100), _tienthueformat);
                        _totalAmountVat = _totalAmountVat + _itemDataMoney;
                        _totalVatOther = (_totalVatOther ?? 0) + _myMoney;
                    }
                    // In this mode discount lines' own discount amounts are not gathered, so the
                    // discount total comes from ordinary lines only.
                    var _itemDiscount = _data.Where(p => p.IsDisCount == true).ToList();
                    if (_itemDiscount != null && _itemDiscount.Count > 0)
                    {
                        var _itemDiscounts = _itemDiscount.Select(item => item).ToList();
                        _itemDiscounts.ForEach(p =>
                        {
                            if (p.C_ENVIRONMENT_PROTECTION != null)
                            {
                                _totalEnviromentWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviromentWithDisCount), _phiBVMTformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION), _phiBVMTformat);
                            }

                            if (p.C_PRICE != null)
                            {
                                _totalPriceWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalPriceWithDisCount), _dongiaformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE), _dongiaformat);
                            }

                            if (p.C_MONEY != null)
                            {
                                _totalMoneyWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyWithDisCount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat);
                            }

                            // Discount lines at 5% build their own taxable base the same way as
                            // ordinary lines. The VAT on that base is deducted below.
                            if (p.C_VAT == MyConstant._vat5)
                            {
                                if (p.C_MONEY != null || p.C_TOTAL_DISCOUNT != null)
                                    _totalMoneyVat5WithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat5WithDisCount), _tienthueformat) + (NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                            }

                            // The 10% discount base repeats the 5% step.
                            if (p.C_VAT == MyConstant._vat10)
                            {
                                if (p.C_MONEY != null || p.C_TOTAL_DISCOUNT != null)
                                    _totalMoneyVat10WithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat10WithDisCount), _tienthueformat) + (NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                            }
                        });

                        // Example: a 5% discount base of 40,000 gives 2,000, which is taken off
                        // the goods' 5% VAT.
                        if (_totalMoneyVat5WithDisCount != null)
                            _totalMyVat5WithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat5WithDisCount) * new decimal(5) / new decimal(100), _tienthueformat);

                        if (_totalMoneyVat10WithDisCount != null)
                            _totalMyVat10WithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat10WithDisCount) * new decimal(10) / new decimal(100), _tienthueformat);
                    }

                    // The net goods total is ordinary line money minus discount-line money. It
                    // stays null only when neither side had a value.
                    if (_totalMoney != null || _totalMoneyWithDisCount != null)
                        _totalMoney = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoney), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyWithDisCount), _thanhtienformat);

                    // The net 5% and 10% VAT figures are written to C_TOTAL_VAT5 and
                    // C_TOTAL_VAT10. The bases themselves are not stored on the invoice.
                    if (_totalMyVat5 != null || _totalMyVat5WithDisCount != null)
                        _totalMyVat5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMyVat5), _tienthueformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMyVat5WithDisCount), _tienthueformat);

                    if (_totalMyVat10 != null || _totalMyVat10WithDisCount != null)
                        _totalMyVat10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMyVat10), _tienthueformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMyVat10WithDisCount), _tienthueformat);

                    if (_totalEnviroment != null || _totalEnviromentWithDisCount != null)
                        _totalEnviroment = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment), _phiBVMTformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviromentWithDisCount), _phiBVMTformat);

                    // The same rule as the first mode: this total stays null unless a 5% or 10%
                    // figure exists or other-rate VAT is positive.
                    if ((_totalMyVat5 != null || _totalMyVat10 != null) || (_totalVatOther > 0))
                        _totalVat = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMyVat5), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMyVat10), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVatOther), _tienthueformat);

                    // The payable amount uses the same formula as the first mode, now with the
                    // computed VAT.
                    if (_totalMoney != null || _totalVat != null || _totalEnviroment != null || _totalDiscount != null)
                        _totalPayment = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoney), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment), _phiBVMTformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscount), _tienchietkhauformat);

                    // Writes every computed figure onto the passed invoice, replacing earlier
                    // values, nulls included.
                    _invoice.C_TOTAL_FOREIGN_CURRENCY = _totalForeiGnCurrency;
                    _invoice.C_TOTAL_ENVIRONMENT_PROTECTION = _totalEnviroment;
                    _invoice.C_TOTAL = _totalMoney;
                    _invoice.C_TOTAL_VAT5 = _totalMyVat5;
                    _invoice.C_TOTAL_VAT10 = _totalMyVat10;
                    _invoice.C_TOTAL_VAT = _totalVat;
                    _invoice.C_TOTAL_DISCOUNT = _totalDiscount;
                    _invoice.C_TOTAL_PAYMENT = _totalPayment;
                    _invoice.C_TOTAL_VAT_OTHER = _totalVatOther;
                }
                else
                {
                    // No lines or no invoice gives a new blank invoice, as in the first mode.
                    _invoice = new InvoiceModel();
                }
                // Returns the updated invoice, or the blank one when the guard failed.
                return _invoice;
            }
        }
    }
}
