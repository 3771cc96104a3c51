/*
 * Fills an invoice's total fields from its line items, in one of two ways chosen by IsNotTotalVat.
 * Comment lines are dropped first, and every remaining line value is rounded to a decimal count
 * from Publib._formatTypeMoney before it is summed. When IsNotTotalVat is true, the VAT and
 * payment already stored on each line are summed as they stand. Otherwise VAT is recomputed per
 * rate from net line amounts, and the payment is rebuilt from goods, tax, fee and discount. In
 * both ways the sums of discount lines are then subtracted, the optional 70% and 80% reductions
 * are applied in that order, and the results are written onto the passed invoice, which is
 * returned.
 */
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Library
{
    /// <summary>
    /// Holds no state: the only member is static, and all intermediate values live in locals and in
    /// the invoice that is passed in.
    /// </summary>
    public partial class vChargeMoney
    {
        /// <summary>
        /// Mutates and returns _invoice. If the list is null or empty, or the invoice is null, a
        /// new InvoiceModel with default totals is returned and the passed invoice is left
        /// untouched.
        /// </summary>
        public static InvoiceModel _chargeMoneyInvoice(List<GoodsRelateInvoiceModel> _lst, InvoiceModel _invoice, objSettings _objSettings, string _loaitien)
        {
            // Only a value of exactly true selects the branch that sums the stored line VAT and
            // payment; any other value takes the recomputing branch below.
            if (_objSettings._oSystemPara.IsNotTotalVat == true)
            {
                if ((_lst != null) && (_lst.Count > 0) && (_invoice != null))
                {
                    // IsComment lines carry no amounts for the totals, so every sum below works on
                    // this filtered copy; _lst itself is not changed.
                    var lst = _lst.Where(p => !p.IsComment).ToList();

                    // Each lookup returns the number of decimals NumberUtils.Round uses for one
                    // kind of amount, based on the invoice's decimal structure and the currency.
                    // Every line value is rounded with its lookup before summing, so each total
                    // equals the sum of the rounded line values.
                    var _phiBVMT = Publib._formatTypeMoney( vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL) , "PHI_BVMT", _objSettings, _loaitien);

                    int _soluongformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _loaitien);
                    int _tylechietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TY_LE_CK", _objSettings, _loaitien);
                    int _dongiaNTformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DONGIA_NT", _objSettings, _loaitien);
                    int _dongiaformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _loaitien);
                    int _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _loaitien);
                    int _tienchietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _loaitien);
                    int _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _loaitien);
                    int _tongtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _loaitien);
                    int _vatformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "VAT", _objSettings, _loaitien);

                    // The foreign-currency total covers every non-comment line, including discount
                    // lines, and is never reduced later.
                    decimal _slTongNguyenTeBeforeRound = lst.Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE_NTE), _dongiaNTformat));
                    
                    // These are sums over regular lines: the environmental fee, the goods amount
                    // (C_MONEY) and, for each fixed rate, the VAT stored on each line. Lines whose
                    // C_VAT is null, 0, -1 or another rate fall into none of the fixed-rate
                    // buckets.
                    decimal _tong0BeforeRound = lst.Where(p => p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION), _phiBVMT));
                    decimal _tong5BeforeRound = lst.Where(p => p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE), _dongiaformat));
                    decimal _tong10BeforeRound = lst.Where(p => p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat));
                    decimal _vatsBeforeRound = lst.Where(p => p.C_VAT == MyConstant._vat5 && p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat));
                    decimal _vat10BeforeRound = lst.Where(p => p.C_VAT == MyConstant._vat10 && p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat));

                    decimal _vat7BeforeRound = lst.Where(p => p.C_VAT == 7 && p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat));
                    decimal _vat8BeforeRound = lst.Where(p => p.C_VAT == 8 && p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat));
                    decimal _vat35BeforeRound = lst.Where(p => p.C_VAT == 3.5m && p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat));

                    // Sums the line-level discounts of regular lines only; discount lines are
                    // handled separately below.
                    decimal discountBeforeRound = lst.Where(p => p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                    
                    decimal _tongthanhtienVatStatus = _vatsBeforeRound + _vat10BeforeRound;
                    // Selects lines at any rate other than the fixed ones and other than null, 0
                    // or -1. Their VAT is not read from the lines but recomputed per rate in the
                    // loop below.
                    var _listProductGrpByVat = lst.Where(p => p.C_VAT != null && p.C_VAT != -1 && p.C_VAT != 0 && p.C_VAT != MyConstant._vat5 && p.C_VAT != MyConstant._vat10 && p.C_VAT != 7 && p.C_VAT != 8 && p.C_VAT != 3.5m && p.IsDisCount == false).ToList();
                  
                    // Keeps one representative line per distinct rate, used only to drive the
                    // loop. The loop re-filters the full list by that rate, so each rate is
                    // processed exactly once.
                    var _listOneItemPerVat = _listProductGrpByVat.GroupBy(p => p.C_VAT).Select(g => g.First()).ToList();

                    decimal _tongThanhTienArr = 0;
                    decimal _vatMoneyArr = 0;
                   
                    foreach (var item in _listOneItemPerVat)
                    {
                        // The net amount for this rate is the rounded money minus the rounded
                        // discount, per line; the VAT is then rounded once for the whole group.
                        // Example: two 12% lines with money 100,000 and 50,000, and a 10,000
                        // discount on the first, give 140,000 net and 16,800 VAT.
                        var _thanhtien = _listProductGrpByVat.Where(p => p.C_VAT > 0 && p.C_VAT == item.C_VAT).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                        decimal _vatMoney = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_thanhtien) * NumberUtils._attemptConvertDecimal(item.C_VAT) / 100, _tienthueformat);

                        _tongThanhTienArr = _tongThanhTienArr + _thanhtien;
                        _vatMoneyArr = _vatMoneyArr + _vatMoney;
                    }

                    // These stay null unless the matching reduction applies, so the invoice then
                    // records no reduction rather than a zero one.
                    decimal? _tienGiamThueND92 = null;
                    decimal? _tienGiamThueNQ43 = null;

                    // In this branch the payment is the sum of the totals already stored on the
                    // lines; it is not rebuilt from goods, tax and fee.
                    decimal _tongPaymentBeforeRound = lst.Where(p => p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT), _tongtienformat));

                    /* New for product have discount*/
                    decimal _n0_InDiscount = lst.Where(p => p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION), _phiBVMT));
                                      
                    // Sums over discount lines (IsDisCount true) mirror the regular sums so they
                    // can be subtracted from them. The other-rate group has no counterpart, so its
                    // VAT counts regular lines only.
                    decimal _n10_InDiscount = lst.Where(p => p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) );

                    decimal _tongPayment_InDiscount = lst.Where(p => p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT), _tongtienformat));
                     
                    decimal _vat5Before_InDiscount = lst.Where(p => p.C_VAT == MyConstant._vat5 && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat));
                    decimal _vat10Before_InDiscount = lst.Where(p => p.C_VAT == MyConstant._vat10 && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat));

                    decimal _vat7Before_InDiscount = lst.Where(p => p.C_VAT == 7 && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat));
                    decimal _vat8Before_InDiscount = lst.Where(p => p.C_VAT == 8 && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat));
                    decimal _vat35Before_InDiscount = lst.Where(p => p.C_VAT == 3.5m && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat));

                    decimal _n5_InDiscount = lst.Where(p => p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE), _dongiaformat));

                    // Discount lines are subtracted before the reductions, so any reduction is
                    // taken from the net payment.
                    _tong10BeforeRound = _tong10BeforeRound - _n10_InDiscount;
                    _tongPaymentBeforeRound = _tongPaymentBeforeRound - _tongPayment_InDiscount;

                    /* Begin tinh _tienGiamThueND92*/
                    if (NumberUtils._attemptConvertBool(_invoice.C_GIAM_THUE_ND92) || _objSettings.isGiamThueNd92)
                    {
                        // Keeps 70% of the payment and records the removed 30% by reversing the
                        // division: 1,000,000 becomes 700,000 and _tienGiamThueND92 is 300,000.
                        // C_TOTAL is then overwritten with the reduced payment, replacing the
                        // goods total computed above.
                        _tongPaymentBeforeRound = _tongPaymentBeforeRound * 70 / 100;
                        _tienGiamThueND92 = (_tongPaymentBeforeRound * 100 / 70) - _tongPaymentBeforeRound;
                        _tong10BeforeRound = _tongPaymentBeforeRound;
                    }

                    /* Begin tinh _tienGiamThueNQ43*/
                    if (NumberUtils._attemptConvertBool(_invoice.C_GIAM_THUE_NQ43) || _objSettings.isGiamThueNq43)
                    {
                        // Runs after the 70% step, so when both flags hold it works on the already
                        // reduced amount: 700,000 becomes 560,000 and _tienGiamThueNQ43 is
                        // 140,000. Either flag can come from the invoice or from the settings.
                        _tongPaymentBeforeRound = _tongPaymentBeforeRound * 80 / 100;
                        _tienGiamThueNQ43 = (_tongPaymentBeforeRound * 100 / 80) - _tongPaymentBeforeRound;
                        _tong10BeforeRound = _tongPaymentBeforeRound;
                    }

                    // The VAT of discount lines is subtracted after the reductions, and the
                    // reductions never touch the per-rate VAT fields or the total VAT.
                    _vatsBeforeRound = _vatsBeforeRound - _vat5Before_InDiscount;
                    _vat10BeforeRound = _vat10BeforeRound - _vat10Before_InDiscount;
                    _vat7BeforeRound = _vat7BeforeRound - _vat7Before_InDiscount;
                    _vat8BeforeRound = _vat8BeforeRound - _vat8Before_InDiscount;
                    _vat35BeforeRound = _vat35BeforeRound - _vat35Before_InDiscount;
                    _tong0BeforeRound = _tong0BeforeRound - _n0_InDiscount;

                    
                    // C_TOTAL_VAT adds all fixed-rate VAT plus the recomputed other-rate VAT.
                    // C_TOTAL_VAT_OTHER is the same sum without the 5% and 10% parts, so
                    // C_TOTAL_VAT always equals C_TOTAL_VAT5 plus C_TOTAL_VAT10 plus
                    // C_TOTAL_VAT_OTHER.
                    _invoice.C_TOTAL_FOREIGN_CURRENCY = _slTongNguyenTeBeforeRound;/*Tổng nguyên tệ*/
                    _invoice.C_TOTAL = _tong10BeforeRound;/*Tổng tiền sau khi tính tiền giảm thuế*/
                    _invoice.C_TOTAL_ENVIRONMENT_PROTECTION = _tong0BeforeRound;/*Tổng phí BVMT*/
                    _invoice.C_TOTAL_VAT5 = _vatsBeforeRound;/*Tổng thuế GTGT 5%*/
                    _invoice.C_TOTAL_VAT10 = _vat10BeforeRound; /*Tổng thuế GTGT 10%*/
                    _invoice.C_TOTAL_VAT = _vatsBeforeRound + _vat10BeforeRound + _vat7BeforeRound + _vat35BeforeRound + _vatMoneyArr + _vat8BeforeRound;/*Tổng thuế GTGT*/
                    // Holds the line-level discounts of regular lines only, not the amounts of
                    // discount lines.
                    _invoice.C_TOTAL_DISCOUNT = discountBeforeRound;/*Tổng chiết khấu*/
                    _invoice.C_TIEN_GIAM_THUE_ND92 = _tienGiamThueND92;/*Tien giam thue ND92*/
                    _invoice.C_TIEN_GIAM_THUE_NQ43 = _tienGiamThueNQ43; /*Tien giam thue NQ43*/
                    _invoice.C_TOTAL_PAYMENT = _tongPaymentBeforeRound;
                    _invoice.C_TOTAL_VAT_OTHER = _vatMoneyArr + _vat7BeforeRound + _vat35BeforeRound + _vat8BeforeRound;/*Các thuế ngoại trừ vat 5 và vat 10*/
                }
                else
                    _invoice = new InvoiceModel();
                // Callers must use the returned object, because on the empty or null path it is
                // not the one they passed in.
                return _invoice;
            }
            else
            {
                // In this branch VAT is derived from net amounts per rate instead of summing the
                // VAT stored on lines, so it is rounded once per rate rather than once per line.
                if ((_lst != null) && (_lst.Count > 0) && (_invoice != null))
                {
                   
                    List<GoodsRelateInvoiceModel> lst = _lst.Where(p => !p.IsComment).ToList();

                    // Unlike every other lookup, and unlike the first branch, the fee decimals use
                    // the invoice's C_MONEY_TYPE rather than _loaitien.
                    int _phiBVMT = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "PHI_BVMT", _objSettings, _invoice.C_MONEY_TYPE);

                    int _soluongformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _loaitien);

                    int _tylechietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TY_LE_CK", _objSettings, _loaitien);

                    int _dongiaNTformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DONGIA_NT", _objSettings, _loaitien);
                    int _dongiaformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _loaitien);
                    int _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _loaitien);
                    int _tienchietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _loaitien);
                    int _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _loaitien);
                    int _tongtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _loaitien);
                    int _vatformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "VAT", _objSettings, _loaitien);

                    decimal _slTongNguyenTeBeforeRound = lst.Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE_NTE), _dongiaNTformat));
                    // The net amount of regular 5% lines is money minus discount per line, with
                    // VAT rounded once on the group. For example, nets of 1,000,000 and 250,000
                    // give 1,250,000 and 62,500 VAT. Lines at 10%, 7%, 8% and 3.5% follow the same
                    // pattern.
                    decimal _tongdiscount_5_befAfterDiscount = lst
                                   .Where(p => p.C_VAT == MyConstant._vat5 && p.IsDisCount == false)
                                   .Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));

                    decimal _vat5_befAfterDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tongdiscount_5_befAfterDiscount) * 5 / 100, _tienthueformat);



                    decimal _tongdiscount_10_befAfterDiscount = lst
                                  .Where(p => p.C_VAT == MyConstant._vat10 && p.IsDisCount == false)
                                  .Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));

                    decimal _vat10_befAfterDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tongdiscount_10_befAfterDiscount) * 10 / 100, _tienthueformat);

                    /* For new vats*/

                    decimal _tongdiscount_7_befAfterDiscount = lst
                                 .Where(p => p.C_VAT == 7 && p.IsDisCount == false)
                                 .Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));

                    decimal _vat7_befAfterDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tongdiscount_7_befAfterDiscount) * 7 / 100, _tienthueformat);

                    decimal _tongdiscount_8_befAfterDiscount = lst
                                 .Where(p => p.C_VAT == 8 && p.IsDisCount == false)
                                 .Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                    decimal _vat8_befAfterDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tongdiscount_8_befAfterDiscount) * 8 / 100, _tienthueformat);

                    decimal _tongdiscount_35_befAfterDiscount = lst
                                 .Where(p => p.C_VAT == 3.5m && p.IsDisCount == false)
                                 .Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                    decimal _vat35_befAfterDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tongdiscount_35_befAfterDiscount) * 3.5m / 100, _tienthueformat);

                    // Other rates are handled exactly as in the first branch, with one group and
                    // one rounding per distinct rate.
                    var _listProductGrpByVat = lst.Where(p => p.C_VAT != null && p.C_VAT != -1 && p.C_VAT != 0 && p.C_VAT != MyConstant._vat5 && p.C_VAT != MyConstant._vat10 && p.C_VAT != 7 && p.C_VAT != 8 && p.C_VAT != 3.5m && p.IsDisCount == false).ToList();

                    var _listOneItemPerVat = _listProductGrpByVat.GroupBy(p => p.C_VAT).Select(g => g.First()).ToList();

                    decimal _tongThanhTien = 0;
                    decimal _tongVat = 0;

                    foreach (var item in _listOneItemPerVat)
                    {
                        decimal _thanhtien = _listProductGrpByVat.Where(p => p.C_VAT > 0 && p.C_VAT == item.C_VAT).
                                                Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)
                                                        - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                        decimal _vatTien = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_thanhtien) * NumberUtils._attemptConvertDecimal(item.C_VAT) / 100, _tienthueformat);

                        _tongThanhTien = _tongThanhTien + _thanhtien;
                        _tongVat = _tongVat + _vatTien;
                    }

                    // Sums the fee, goods money and line discounts over regular lines, as in the
                    // first branch.
                    decimal _tong0BeforeRound = lst.Where(p => p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION), _phiBVMT));
                    decimal _tong5BeforeRound = lst.Where(p => p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE), _dongiaformat));
                    decimal _tong10BeforeRound = lst.Where(p => p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat));

                    decimal _discountBeforeRound = lst.Where(p => p.IsDisCount == false).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));

                    decimal? _tienGiamThueND92 = null;
                    decimal? _tienGiamThueNQ43 = null;

                    /* New for product have discount*/
                    decimal _n0_InDiscount = lst.Where(p => p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_ENVIRONMENT_PROTECTION), _phiBVMT));
                    // Discount-line VAT is recomputed the same way, from money minus discount
                    // times the rate, and is later subtracted from each rate's VAT. A discount
                    // line at another rate, or at null, 0 or -1, only affects the goods and fee
                    // totals.
                    decimal _n5_InDiscount = lst.Where(p => p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE), _dongiaformat));
                    decimal _n10_InDiscount = lst.Where(p => p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat));

                    decimal _tongdiscount_5_InDiscount = lst.Where(p => p.C_VAT == MyConstant._vat5 && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                    decimal _vat5_InDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tongdiscount_5_InDiscount) * 5 / 100, _tienthueformat);

                    decimal _tongdiscount_10_InDiscount = lst.Where(p => p.C_VAT == MyConstant._vat10 && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                    decimal _vat10_InDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tongdiscount_10_InDiscount) * 10 / 100, _tienthueformat);

                    decimal _tongdiscount_7_InDiscount = lst.Where(p => p.C_VAT == 7 && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                    decimal _vat7_InDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tongdiscount_7_InDiscount) * 7 / 100, _tienthueformat);

                    decimal _tongdiscount_8_InDiscount = lst.Where(p => p.C_VAT == 8 && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                    decimal _vat8_InDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tongdiscount_8_InDiscount) * 8 / 100, _tienthueformat);

                    decimal _tongdiscount_35_InDiscount = lst.Where(p => p.C_VAT == 3.5m && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT), _tienchietkhauformat));
                    decimal _vat35_InDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tongdiscount_35_InDiscount) * 3.5m / 100, _tienthueformat);

                    // Discount lines are netted out of the goods, each fixed-rate VAT and the fee
                    // before any totals are built.
                    _tong10BeforeRound = _tong10BeforeRound - _n10_InDiscount;
                    _vat5_befAfterDiscount = _vat5_befAfterDiscount - _vat5_InDiscount;
                    _vat10_befAfterDiscount = _vat10_befAfterDiscount - _vat10_InDiscount;
                    _vat7_befAfterDiscount = _vat7_befAfterDiscount - _vat7_InDiscount;
                    _vat8_befAfterDiscount = _vat8_befAfterDiscount - _vat8_InDiscount;
                    _vat35_befAfterDiscount = _vat35_befAfterDiscount - _vat35_InDiscount;
                    _tong0BeforeRound = _tong0BeforeRound - _n0_InDiscount;

                    // The total VAT is the fixed-rate VAT after discount lines, plus the
                    // other-rate groups.
                    decimal _tongThue = _vat5_befAfterDiscount + _vat10_befAfterDiscount + _tongVat + _vat7_befAfterDiscount + _vat35_befAfterDiscount + _vat8_befAfterDiscount;

                    // The payment is rebuilt rather than summed from lines. Example: one 10% line
                    // with money 1,000,000 and a 100,000 discount gives VAT 90,000, goods
                    // 1,000,000 and payment 1,000,000 + 90,000 + 0 - 100,000 = 990,000. The
                    // discount is taken out here because the goods total is gross.
                    decimal _tongPayment = _tong10BeforeRound + _tongThue + _tong0BeforeRound - _discountBeforeRound;

                    /* Begin tinh _tienGiamThueND92*/
                    if (NumberUtils._attemptConvertBool(_invoice.C_GIAM_THUE_ND92) || _objSettings.isGiamThueNd92)
                    {
                        // Applies the same 70% and then 80% reductions as the first branch, to the
                        // rebuilt payment: 990,000 becomes 693,000 with a 297,000 reduction, and
                        // C_TOTAL is replaced by the reduced payment.
                        _tongPayment = _tongPayment * 70 / 100;
                        _tienGiamThueND92 = (_tongPayment * 100 / 70) - _tongPayment;
                        _tong10BeforeRound = _tongPayment;
                    }

                    /* Begin tinh _tienGiamThueNQ43*/
                    if (NumberUtils._attemptConvertBool(_invoice.C_GIAM_THUE_NQ43) || _objSettings.isGiamThueNq43)
                    {
                        _tongPayment = _tongPayment * 80 / 100;
                        _tienGiamThueNQ43 = (_tongPayment * 100 / 80) - _tongPayment;
                        _tong10BeforeRound = _tongPayment;
                    }

                    // Unlike the first branch, the VAT fields here hold the recomputed per-rate
                    // values. C_TOTAL_VAT5, C_TOTAL_VAT10 and C_TOTAL_VAT_OTHER still add up to
                    // C_TOTAL_VAT.
                    _invoice.C_TOTAL_FOREIGN_CURRENCY = _slTongNguyenTeBeforeRound;/*Tổng nguyên tệ*/
                                                                                  
                    _invoice.C_TOTAL_ENVIRONMENT_PROTECTION = _tong0BeforeRound;/*Tổng phí BVMT*/
                    
                    _invoice.C_TOTAL = _tong10BeforeRound;/*Tổng tiền sau khi tính tiền giảm thuế*/
                    _invoice.C_TOTAL_VAT5 = _vat5_befAfterDiscount;/*Tổng thuế GTGT 5%*/
                    _invoice.C_TOTAL_VAT10 = _vat10_befAfterDiscount; /*Tổng thuế GTGT 10%*/
                    _invoice.C_TOTAL_VAT = _tongThue;/*Tổng thuế GTGT*/
                    _invoice.C_TOTAL_DISCOUNT = _discountBeforeRound;/*Tổng chiết khấu*/

                    _invoice.C_TIEN_GIAM_THUE_ND92 = _tienGiamThueND92;/*Tien giam thue ND92*/
                    _invoice.C_TIEN_GIAM_THUE_NQ43 = _tienGiamThueNQ43; /*Tien giam thue NQ43*/

                    _invoice.C_TOTAL_PAYMENT = _tongPayment;

                    _invoice.C_TOTAL_VAT_OTHER = _tongVat + _vat7_befAfterDiscount + _vat35_befAfterDiscount + _vat8_befAfterDiscount;/*Các thuế ngoại trừ vat 5 và vat 10*/

                }
                else
                    _invoice = new InvoiceModel();
                // Returns either the caller's updated invoice or, on the empty or null path, a new
                // one.
                return _invoice;
            }
        }
    }
}
