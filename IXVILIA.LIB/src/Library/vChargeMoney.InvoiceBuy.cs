/*
 * Works out an InvoiceBuyModel's totals from its goods lines in a single static pass, writes them
 * onto the same invoice object and returns it. Comment rows are dropped first. The remaining rows
 * are split into ordinary lines, summed per field, and discount rows, summed into matching
 * WithDisCount totals that are subtracted afterwards. Every addition rounds both operands with a
 * precision chosen per field kind from the invoice's decimal structure and currency. A system flag
 * picks between two parallel branches that differ only in how the 5% and 10% VAT figures are
 * obtained. Rates other than 0, 5, 10 and -1 are always taxed from their net amount per rate.
 */
using System.Collections.Generic;
using System.Linq;

using IXVILIA.LIB.Model;

namespace IXVILIA.LIB.Library
{
    /// <summary>
    /// Holds no state: its one static method reads only its arguments and the invoice it is given,
    /// so calls do not affect each other.
    /// </summary>
    public partial class vChargeMoney
    {
        /// <summary>
        /// Mutates and returns the passed invoice, or returns a new empty InvoiceBuyModel when
        /// there is nothing to compute; _objSettings must not be null, because its _oSystemPara is
        /// read before any guard.
        /// </summary>
        public static InvoiceBuyModel _chargeMoneyInvoiceBuy(List<GoodsRelateInvoiceBuyModel> _lst, InvoiceBuyModel _invoice, objSettings _objSettings)
        {
            //lưu ý format tiền tương ứng voi form tax
            //Phi bao vệ mooi truong
            if (_objSettings._oSystemPara.IsNotTotalVat)
            {
                // A null or empty line list or a null invoice skips all work; the caller then gets
                // a fresh InvoiceBuyModel instead of the object it passed in.
                if (_lst != null && _lst.Count > 0 && _invoice != null)
                {
                    // Each running total starts as null, so a total that no line ever touches
                    // stays null and is written to the invoice as null rather than 0.
                    decimal? _totalVat5 = null, _totalVat10 = null, _totalEnviroment = null, _totalPrice = null, _totalMoney = null,_totalDiscount= null;
                    // These mirror the totals above but collect only discount rows; they are
                    // subtracted from the ordinary totals once both loops have run.
                    decimal? _totalEnviromentWithDisCount = null, _totalPriceWithDisCount = null, _totalMoneyWithDisCount = null, _totalVat5WithDisCount = null, _totalVat10WithDisCount = null,_totalDiscountWithDisCount= null;
                    //loai bo những hàng ghi chú
                    var _listExceptComment = _lst.Where(p => p.IsComment == false)?.ToList();
                    // Each call looks up a rounding precision for one field kind from the
                    // invoice's decimal structure and currency; the same ints are reused for every
                    // line so all rows round alike.
                    int _phiBVMT = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "PHI_BVMT", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _soLuongformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _tyLeformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TY_LE_CK", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _dongiaNTformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DONGIA_NT", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _dongiaformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _tienchietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _tongtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _vatformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "VAT", _objSettings, _invoice.C_CURRENCY_CODE);
                    //tổng tiền ngoại tệ
                    decimal? _totalMoneyForeign = null;
                    decimal? _totalVat = null;
                    decimal? _totalPayMent = null;
                    decimal? _totalVatOther = null;
                    // Tests whether any non-comment row has a foreign-currency price at all, so
                    // the foreign total stays null for invoices without one.
                    var _listExceptCommentHasPriceNTE = _listExceptComment.Where(p => p.C_PRICE_NTE != null)?.ToList();
                    // Once at least one row has C_PRICE_NTE, the sum runs over every non-comment
                    // row, discount rows included, each price rounded with the foreign unit-price
                    // precision.
                    if (_listExceptCommentHasPriceNTE != null && _listExceptCommentHasPriceNTE.Count > 0)
                        _totalMoneyForeign = _listExceptComment.Sum(p => NumberUtils.Round( NumberUtils._attemptConvertDecimal(p.C_PRICE_NTE), _dongiaNTformat));

                    // Ordinary lines only; discount rows are handled separately so their amounts
                    // can be subtracted rather than added.
                    var _listExceptCommentAndDisCount = _listExceptComment.Where(p => p.IsDisCount == false)?.ToList();
                    //sum theo nhóm thuế
                    if (_listExceptCommentAndDisCount != null && _listExceptCommentAndDisCount.Count > 0)
                    {
                        // The lambda writes into the method's local totals, so the order of rows
                        // does not matter, but each step re-rounds both the running total and the
                        // new value before adding.
                        _listExceptCommentAndDisCount.Select(item=> item)?.ToList()?
                            .ForEach(p =>
                            {
                                // In this branch the 5% total is the plain sum of each line's own
                                // C_TOTAL_VAT; a 5% line whose C_TOTAL_VAT is null adds nothing.
                                // For example, lines with tax 50 and 25 give 75.
                                if(p.C_VAT==MyConstant._vat5 && p.C_TOTAL_VAT!=null)
                                {
                                    _totalVat5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat5),_tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT),_tienthueformat);
                                }
                                // Same as the 5% case for 10% lines; a line whose C_VAT is null
                                // matches neither test.
                                if (p.C_VAT == MyConstant._vat10 && p.C_TOTAL_VAT != null)
                                {
                                    _totalVat10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat10),_tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT),_tienthueformat);
                                }
                                // Environmental fee is collected for any rate, rounded with its
                                // own precision.
                                if (p.C_ENVIRONMENT_PROTECTION != null)
                                {
                                    _totalEnviroment = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment),_phiBVMT) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION),_phiBVMT);
                                }
                                if (p.C_PRICE != null)
                                {
                                    _totalPrice = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalPrice),_dongiaformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE),_dongiaformat);
                                }
                                // C_MONEY is summed gross; the line discounts are collected
                                // separately below and only removed when the payment total is
                                // formed.
                                if (p.C_MONEY != null)
                                {
                                    _totalMoney = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoney),_thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY),_thanhtienformat);
                                }
                                // Line-level discounts from ordinary rows; discount rows'
                                // C_TOTAL_DISCOUNT are gathered later and subtracted from this.
                                if (p.C_TOTAL_DISCOUNT != null)
                                {
                                    _totalDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscount),_tienchietkhauformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT),_tienchietkhauformat);
                                }
                            } );
                    }

                    // Keeps non-discount rows whose rate is set and is none of -1, 0, 5 or 10.
                    // Discount rows are excluded here, so they never reduce _totalVatOther.
                    var _listOtherVat = _listExceptComment.Where(p => (p.C_VAT != null && p.C_VAT != -1 && p.C_VAT != MyConstant._vat5 && p.C_VAT != MyConstant._vat10 && p.C_VAT != 0) && p.IsDisCount== false)?.ToList();
                    //nhóm thuế khác
                    if (_listOtherVat != null)
                    {
                        // One representative row per distinct rate; only its C_VAT is used to
                        // drive the per-rate sum below.
                        var _listListGroupByVat = _listOtherVat.GroupBy(p => p.C_VAT).Select(g => g.First()).ToList();
                        foreach (var item in _listListGroupByVat)
                        {
                            // Net amount for one rate: each row's rounded C_MONEY minus its
                            // rounded C_TOTAL_DISCOUNT. For example, 8% rows of 2,000 less 200 and
                            // 500 less 0 give 2,300.
                            decimal _totalMoneyOtherVat = _listOtherVat.Where(p => (p.C_VAT != null && p.C_VAT > 0) && p.C_VAT == item.C_VAT ).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY),_thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT),_tienchietkhauformat));
                            // Tax for that rate is taken from the net sum and rounded once.
                            // Continuing the example, 2,300 * 8 / 100 = 184.
                            decimal _totalVatOtherVat = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyOtherVat) * NumberUtils._attemptConvertDecimal(item.C_VAT) / 100, _tienthueformat);
                            // The first rate turns the null total into a number, so _totalVatOther
                            // stays null only when no other-rate row exists.
                            _totalVatOther = (_totalVatOther ?? 0) + _totalVatOtherVat;
                        }
                    }

                    //discount
                    var _listDiscount = _listExceptComment.Where(p => p.IsDisCount == true)?.ToList();
                   
                    //sum thuế +tiền chiết khấu discount theo nhóm thuế
                    if (_listDiscount != null && _listDiscount.Count > 0)
                    {
                        // Discount rows are summed field by field, just like ordinary lines, into
                        // the WithDisCount totals that are subtracted next.
                        _listDiscount.Select(item => item)?.ToList()?
                            .ForEach(p =>
                            {
                                if (p.C_ENVIRONMENT_PROTECTION != null)
                                {
                                    _totalEnviromentWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviromentWithDisCount),_phiBVMT) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION),_phiBVMT);
                                }
                                if (p.C_PRICE != null)
                                {
                                    _totalPriceWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalPriceWithDisCount),_dongiaformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE),_dongiaformat);
                                }
                                if (p.C_MONEY != null)
                                {
                                    _totalMoneyWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyWithDisCount),_thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY),_thanhtienformat);
                                }
                                // Discount rows carry their own tax per rate; the 5% and 10% sums
                                // here are later taken off the ordinary 5% and 10% totals.
                                if (p.C_VAT == MyConstant._vat5 && p.C_TOTAL_VAT != null)
                                {
                                    _totalVat5WithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat5WithDisCount),_tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT),_tienthueformat);
                                }
                                if (p.C_VAT == MyConstant._vat10 && p.C_TOTAL_VAT != null)
                                {
                                    _totalVat10WithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat10WithDisCount),_tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT),_tienthueformat);
                                }
                                // Discount amounts recorded on discount rows themselves,
                                // subtracted from _totalDiscount below.
                                if (p.C_TOTAL_DISCOUNT != null)
                                {
                                    _totalDiscountWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscountWithDisCount),_tienchietkhauformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT),_tienchietkhauformat);
                                }
                            });
                    }

                    // Runs when either side has a value, so an invoice with only discount rows
                    // ends with a negative total. For example, lines of 10,000 and a discount row
                    // of 1,000 give 9,000.
                    if (_totalMoney != null || _totalMoneyWithDisCount != null)
                        _totalMoney = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoney),_thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyWithDisCount),_thanhtienformat);
                    // Net 5% tax after discount rows. For example, 500 from lines less 50 from a
                    // discount row gives 450.
                    if (_totalVat5 != null || _totalVat5WithDisCount != null)
                        _totalVat5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat5),_tienthueformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat5WithDisCount),_tienthueformat);
                    // Net 10% tax after discount rows, worked the same way as the 5% total.
                    if (_totalVat10 != null || _totalVat10WithDisCount != null)
                        _totalVat10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat10),_tienthueformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat10WithDisCount),_tienthueformat);

                    // Net line discount: ordinary rows' discounts minus those held on discount
                    // rows.
                    if (_totalDiscount != null || _totalDiscountWithDisCount != null)
                        _totalDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscount),_tienchietkhauformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscountWithDisCount),_tienchietkhauformat);
                    // Net environmental fee after discount rows.
                    if (_totalEnviroment != null || _totalEnviromentWithDisCount != null)
                        _totalEnviroment = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment),_phiBVMT) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviromentWithDisCount),_phiBVMT);


                    // The lifted comparison is false when _totalVatOther is null or not positive.
                    // The overall VAT is left null only when no 5%, 10% or positive other-rate tax
                    // exists.
                    if (_totalVat5 != null || _totalVat10 != null || _totalVatOther > 0)
                        _totalVat = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat5),_tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat10),_tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVatOther),_tienthueformat);

                    // Payment is net money plus VAT plus fee minus line discount. For example,
                    // 9,000 + 450 + 100 - 200 gives 9,350.
                    if (_totalMoney != null || _totalVat != null || _totalEnviroment != null || _totalDiscount!=null)
                        _totalPayMent = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoney),_thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat),_tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment),_phiBVMT) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscount),_tienchietkhauformat);

                    // Every total is assigned even when null, so values already on the invoice are
                    // overwritten rather than kept.
                    _invoice.C_TOTAL_FOREIGN_CURRENCY = _totalMoneyForeign;
                    _invoice.C_TOTAL = _totalMoney;
                    _invoice.C_TOTAL_VAT5 = _totalVat5;
                    _invoice.C_TOTAL_VAT10 = _totalVat10;
                    _invoice.C_TOTAL_VAT = _totalVat;
                    _invoice.C_TOTAL_DISCOUNT = _totalDiscount;
                    _invoice.C_TOTAL_PAYMENT = _totalPayMent;
                    _invoice.C_TOTAL_VAT_OTHER = _totalVatOther;
                }
                else
                    _invoice = new InvoiceBuyModel();
                // The same object the caller passed is returned after mutation, unless the guard
                // replaced it.
                return _invoice;
            }
            else
            {
                // Same guard as the other branch; this branch derives the 5% and 10% tax from net
                // amounts instead of summing line tax.
                if (_lst != null && _lst.Count > 0 && _invoice != null)
                {
                    // These totals hold net money per rate, not tax; tax is worked out from them
                    // after the loop.
                    decimal? _totalMoneyVat5 = null, _totalMoneyVat10 = null, _totalEnviroment = null, _totalPrice = null, _totalMoney = null, _totalDiscount = null;
                    decimal? _totalEnviromentWithDisCount = null, _totalPriceWithDisCount = null, _totalMoneyWithDisCount = null, _totalMoneyVat5WithDisCount = null, _totalMoneyVat10WithDisCount = null;
                    // Tax on discount rows, derived from their net money per rate once the
                    // discount loop finishes.
                    decimal? _totalVat5WithDisCount = null, _totalVat10WithDisCount = null;
                    //loai bo những hàng ghi chú
                    var _listExceptComment = _lst.Where(p => p.IsComment == false)?.ToList();
                    // The precision lookups match the other branch, so rounding is the same
                    // whichever branch runs.
                    int _phiBVMT = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "PHI_BVMT", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _soLuongformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _tyLeformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TY_LE_CK", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _dongiaNTformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DONGIA_NT", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _dongiaformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _tienchietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _tongtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _invoice.C_CURRENCY_CODE);
                    int _vatformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "VAT", _objSettings, _invoice.C_CURRENCY_CODE);
                    //tổng tiền ngoại tệ
                    decimal? _totalMoneyForeign = null;
                    // Filled only from _totalMoneyVat5 after the ordinary-line loop; it stays null
                    // when there are no 5% lines with money or discount.
                    decimal? _totalVat5 = null;
                    decimal? _totalVat10 = null;
                    decimal? _totalVat = null;
                    decimal? _totalPayMent = null;
                    decimal? _totalVatOther = null;
                    // Same foreign-currency rule as the other branch: the sum runs only if some
                    // non-comment row has a foreign price.
                    var _listExceptCommentHasPriceNTE = _listExceptComment.Where(p => p.C_PRICE_NTE != null)?.ToList();
                    if (_listExceptCommentHasPriceNTE != null && _listExceptCommentHasPriceNTE.Count > 0)
                        _totalMoneyForeign = _listExceptComment.Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE_NTE), _dongiaNTformat));

                    // Ordinary lines drive both the per-rate net money and the plain field sums.
                    var _listExceptCommentAndDisCount = _listExceptComment.Where(p => p.IsDisCount == false)?.ToList();
                    //sum thuế 5 +tổng tiền 5 theo nhóm thuế
                    if (_listExceptCommentAndDisCount != null && _listExceptCommentAndDisCount.Count > 0)
                    {
                        _listExceptCommentAndDisCount.Select(item => item)?.ToList()?
                            .ForEach(p =>
                            {
                                // Line tax is ignored here; only the line's money less its own
                                // discount counts toward the 5% base.
                                if (p.C_VAT == MyConstant._vat5)
                                {
                                    // Runs when either amount is present. The running base is
                                    // rounded with the tax precision, while the line's money and
                                    // discount use their own precisions.
                                    if (p.C_MONEY != null || p.C_TOTAL_DISCOUNT!=null)
                                        _totalMoneyVat5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat5), _tienthueformat) + (NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)- NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT),_tienchietkhauformat));
                                    
                                }
                                // The 10% base is built the same way as the 5% one, from each
                                // line's money less its discount.
                                if (p.C_VAT == MyConstant._vat10)
                                {
                                    if (p.C_MONEY != null || p.C_TOTAL_DISCOUNT != null)
                                        _totalMoneyVat10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat10), _tienthueformat) + (NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)- NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT),_tienchietkhauformat));
                                   
                                }
                                // Fee, money and discount sums below match the other branch
                                // exactly.
                                if (p.C_ENVIRONMENT_PROTECTION != null)
                                {
                                    _totalEnviroment = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment), _phiBVMT) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION), _phiBVMT);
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
                        // Tax is applied once to the whole 5% base rather than per line. For
                        // example, a net base of 1,000 gives 50.
                        if (_totalMoneyVat5 != null)
                            _totalVat5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat5) * 5 / 100, _tienthueformat);
                        // Likewise for 10%: a net base of 1,000 gives 100, rounded with the tax
                        // precision.
                        if (_totalMoneyVat10 != null)
                            _totalVat10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat10) * 10 / 100, _tienthueformat);

                    }

                    // Other-rate handling is identical to the other branch: net money per rate
                    // times that rate.
                    var _listOtherVat = _listExceptComment.Where(p => (p.C_VAT != null && p.C_VAT != -1 && p.C_VAT != MyConstant._vat5 && p.C_VAT != MyConstant._vat10 && p.C_VAT != 0) && p.IsDisCount == false)?.ToList();
                    //nhóm thuế khác
                    if (_listOtherVat != null)
                    {
                        // Grouping yields one row per distinct rate, and each group's rows are
                        // then summed by rate.
                        var _listListGroupByVat = _listOtherVat.GroupBy(p => p.C_VAT).Select(g => g.First()).ToList();
                        foreach (var item in _listListGroupByVat)
                        {
                            // Per-rate net amount: rounded money minus rounded discount over every
                            // row sharing that rate.
                            decimal _totalMoneyOtherVat = _listOtherVat.Where(p => (p.C_VAT != null && p.C_VAT > 0) && p.C_VAT == item.C_VAT).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                            // One rounding per rate. For example, a net of 1,500 at 8% gives 120.
                            decimal _totalVatOtherVat = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyOtherVat) * NumberUtils._attemptConvertDecimal(item.C_VAT) / 100, _tienthueformat);
                            // The totals of all other rates are added up; the first one replaces
                            // null.
                            _totalVatOther = (_totalVatOther ?? 0) + _totalVatOtherVat;
                        }
                    }

                    //discount
                    var _listDiscount = _listExceptComment.Where(p => p.IsDisCount == true)?.ToList();

                    //sum thuế +tiền chiết khấu discount theo nhóm thuế
                    if (_listDiscount != null && _listDiscount.Count > 0)
                    {
                        // Unlike the other branch, discount rows' C_TOTAL_DISCOUNT is not
                        // collected here, so _totalDiscount remains the ordinary rows' sum only.
                        _listDiscount.Select(item => item)?.ToList()?
                            .ForEach(p =>
                            {
                                // Fee, unit price and money of discount rows, later subtracted
                                // from the ordinary totals.
                                if (p.C_ENVIRONMENT_PROTECTION != null)
                                {
                                    _totalEnviromentWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviromentWithDisCount), _phiBVMT) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION), _phiBVMT);
                                }
                                if (p.C_PRICE != null)
                                {
                                    _totalPriceWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalPriceWithDisCount), _dongiaformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE), _dongiaformat);
                                }
                                if (p.C_MONEY != null)
                                {
                                    _totalMoneyWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyWithDisCount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat);
                                }
                                // Discount rows get a net base per rate, built like ordinary
                                // lines, so their tax is derived the same way.
                                if (p.C_VAT == MyConstant._vat5)
                                {
                                    // A 5% discount row's money less its own discount is added to
                                    // the base whose tax is removed below.
                                    if (p.C_MONEY != null || p.C_TOTAL_DISCOUNT!=null)
                                        _totalMoneyVat5WithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat5WithDisCount), _tienthueformat) + (NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)-NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT),_tienchietkhauformat));
                                }
                                // The 10% discount base gathers discount rows' money less their
                                // own discounts.
                                if (p.C_VAT == MyConstant._vat10)
                                {
                                    if (p.C_MONEY != null || p.C_TOTAL_DISCOUNT != null)
                                        _totalMoneyVat10WithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat10WithDisCount), _tienthueformat) + (NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT),_tienchietkhauformat));
                                }
                            });
                        // Tax on 5% discount rows is taken from their net base. For example, a
                        // base of 200 gives 10, which is later taken off _totalVat5.
                        if (_totalMoneyVat5WithDisCount != null)
                            _totalVat5WithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat5WithDisCount) * 5 / 100, _tienthueformat);
                        // Tax on 10% discount rows is taken from their net base in the same way,
                        // rounded with the tax precision.
                        if (_totalMoneyVat10WithDisCount != null)
                            _totalVat10WithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyVat10WithDisCount) * 10 / 100, _tienthueformat);
                    }

                    // Net money is ordinary lines minus discount rows, computed when either side
                    // has a value.
                    if (_totalMoney != null || _totalMoneyWithDisCount != null)
                        _totalMoney = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoney),_thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyWithDisCount),_thanhtienformat);
                    // Net 5% tax. For example, 50 from lines less 10 from discount rows gives 40.
                    if (_totalVat5 != null || _totalVat5WithDisCount != null)
                        _totalVat5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat5),_tienthueformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat5WithDisCount),_tienthueformat);
                    // Net 10% tax, formed the same way from the two derived figures.
                    if (_totalVat10 != null || _totalVat10WithDisCount != null)
                        _totalVat10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat10), _tienthueformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat10WithDisCount), _tienthueformat);

                    // Net environmental fee after discount rows.
                    if (_totalEnviroment != null || _totalEnviromentWithDisCount != null)
                        _totalEnviroment = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment),_phiBVMT) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviromentWithDisCount),_phiBVMT);


                    // As in the other branch, a null or non-positive _totalVatOther alone does not
                    // create a VAT total.
                    if (_totalVat5 != null || _totalVat10 != null || _totalVatOther > 0)
                        _totalVat = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat5),_tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat10),_tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVatOther),_tienthueformat);

                    // Payment equals money plus VAT plus fee minus the ordinary rows' discount.
                    if (_totalMoney != null || _totalVat != null || _totalEnviroment != null || _totalDiscount != null)
                        _totalPayMent = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoney),_thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalVat),_tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment),_phiBVMT) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscount),_tienchietkhauformat);

                    // Writes every total onto the passed invoice, replacing earlier values with
                    // null where nothing was found.
                    _invoice.C_TOTAL_FOREIGN_CURRENCY = _totalMoneyForeign;
                    _invoice.C_TOTAL = _totalMoney;
                    _invoice.C_TOTAL_VAT5 = _totalVat5;
                    _invoice.C_TOTAL_VAT10 = _totalVat10;
                    _invoice.C_TOTAL_VAT = _totalVat;
                    _invoice.C_TOTAL_DISCOUNT = _totalDiscount;
                    _invoice.C_TOTAL_PAYMENT = _totalPayMent;
                    _invoice.C_TOTAL_VAT_OTHER = _totalVatOther;
                }
                else
                    _invoice = new InvoiceBuyModel();
                // Returns the mutated invoice, or the new empty one when the guard failed.
                return _invoice;
            }
        }
       
    }
}
