/*
 * Builds invoice totals in one pass over the item lines, writing them onto the given invoice and
 * returning it. Lines flagged as comments are dropped first, and the rest are split into ordinary
 * lines and discount lines. Each amount is rounded to its field's decimal count before summing.
 * Price, amount, payment and 5% and 10% VAT are summed per group, and the discount-line sums are
 * then subtracted from the ordinary sums. Other VAT rates are recomputed from the net amount per
 * rate rather than read from the lines.
 */
using IXVILIA.LIB.Model;
using static IXVILIA.LIB.Model.InvoiceCrmModel;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Library
{
    public partial class vChargeMoney
    {
        /// <summary>
        /// Needs a non-empty list and a non-null invoice; otherwise the caller's invoice is left
        /// untouched and a new blank InvoiceModel is returned instead of null.
        /// </summary>
        public static InvoiceModel _chargeMoneyInvoiceEstate(List<GoodsRelateInvoiceModel> _lst, InvoiceModel _invoice, objSettings _objSettings)
        {
            if (_lst != null && _lst.Count > 0 && _invoice != null)
            {
                // Comment lines are removed here, so no total below ever includes them.
                List<GoodsRelateInvoiceModel> _lstGoodsInvoice = _lst.Where(p => p.IsComment == false).ToList();
                // Each field gets its own decimal count, looked up from the invoice's decimal
                // structure, the field key, the settings and the currency. Rounding happens per
                // line before summing, so two lines of 1.004 at 2 decimals total 2.00, not 2.01.
                int _floatquantityformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _invoice.C_MONEY_TYPE);
                int _floatratediscountformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TY_LE_CK", _objSettings, _invoice.C_MONEY_TYPE);
                int _dongiaNTformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DONGIA_NT", _objSettings, _invoice.C_MONEY_TYPE);
                int _dongiaformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _invoice.C_MONEY_TYPE);
                int _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _invoice.C_MONEY_TYPE);
                int _tienchietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _invoice.C_MONEY_TYPE);
                int _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _invoice.C_MONEY_TYPE);
                int _tongtienformat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _invoice.C_MONEY_TYPE);
                int _thuevat = Publib._formatTypeMoney(vString._getValueToString(_invoice.C_STRUCTURE_DECIMAL), "VAT", _objSettings, _invoice.C_MONEY_TYPE);
                //quy doi tong tien sang ngoai te
                decimal _totalForeignCurrency = _lstGoodsInvoice.Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE_NTE), _dongiaNTformat));

                //xử lý đơn giá sau quy đổi ko bao gồm chiết khấu
                decimal _C_PRICE = _lstGoodsInvoice.Where(p => p.IsDisCount == false).Sum(p=>NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE), _dongiaformat));

                //xử lý thành tiền ko bao gồm chiết khấu
                decimal _C_MONEY = _lstGoodsInvoice.Where(p => p.IsDisCount == false).Sum(p=>NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat));

                //xử lý tiền thuế 5
                decimal _C_TOTAL_VAT_FIVE = _lstGoodsInvoice.Where(p => p.C_VAT == MyConstant._vat5 && p.IsDisCount == false).Sum(p=> NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT),_tienthueformat));

                //thuế 10
                decimal _C_TOTAL_VAT_TEN = _lstGoodsInvoice.Where(p => p.C_VAT == MyConstant._vat10 && p.IsDisCount == false).Sum(p=>NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT),_tienthueformat));

                //xử lý tổng hợp thuế khác 5,10
                List<GoodsRelateInvoiceModel> _lstGoodsWithoutDis = _lstGoodsInvoice.Where(p => p.C_VAT.HasValue && p.C_VAT != -1 && p.C_VAT != 0 && p.C_VAT != MyConstant._vat5 && p.C_VAT != MyConstant._vat10 && p.IsDisCount == false).ToList();

                //xử lý phần nhiều thuế suất
                List<GoodsRelateInvoiceModel> _lstDistinctVat = _lstGoodsWithoutDis.GroupBy(p => p.C_VAT).Select(g => g.First()).ToList();

                // Running totals for the rates other than 5 and 10: the net amount and the tax on
                // it. Lines with no rate, rate 0 or rate -1 fall into neither these nor the 5/10
                // sums, so their tax is totalled nowhere.
                decimal _C_TOTAL_V = 0;
                decimal _C_TOTAL_TV = 0;

                // One representative line per distinct rate, so each rate is processed once.
                foreach (GoodsRelateInvoiceModel item in _lstDistinctVat)
                {
                    // Net base per rate is the rounded amount minus the rounded discount of every
                    // line at that rate. Tax is then base times rate over 100, rounded once for
                    // the rate, e.g. base 1,000 at rate 8 gives 80, instead of summing each line's
                    // own VAT.
                    decimal _C_TOTAL_VAT_INVOICE_OTHER = _lstGoodsWithoutDis.Where(p => p.C_VAT == item.C_VAT).Sum(p=>NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY),_thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT),_tienchietkhauformat));

                    //tinh tien thue truoc
                    decimal _C_TOTAL_VAT_INVOICE = NumberUtils.Round((NumberUtils._attemptConvertDecimal(_C_TOTAL_VAT_INVOICE_OTHER) * NumberUtils._attemptConvertDecimal((decimal)item.C_VAT)) / 100, _tienthueformat);

                    _C_TOTAL_V += _C_TOTAL_VAT_INVOICE_OTHER;
                    _C_TOTAL_TV += _C_TOTAL_VAT_INVOICE;
                }

                // Discount total comes only from the discount field of ordinary lines; discount
                // lines are not added or subtracted here.
                decimal _C_TOTAL_VAT_DISCOUNT = _lstGoodsInvoice.Where(p => p.IsDisCount == false).Sum(p=> NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_DISCOUNT),_tienchietkhauformat));

                decimal _C_TOTAL_PAYMENT_F = _C_TOTAL_VAT_FIVE + _C_TOTAL_VAT_TEN + _C_TOTAL_TV;

                // Ordinary-line payment before netting; the discount lines' payment is subtracted
                // further down.
                decimal _C_TOTAL_PAYMENT = _lstGoodsInvoice.Where(p => p.IsDisCount == false).Sum(p=>NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT),_tongtienformat));

                //xử lý lấy danh sách sp hh cks
                decimal _C_PRICE_DISCOUNT = _lstGoodsInvoice.Where(p => p.IsDisCount == true).Sum(p=>NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE),_dongiaformat));

                //xử lý lấy danh sách sp hh cks
                decimal _C_MONEY_DISCOUNT = _lstGoodsInvoice.Where(p => p.IsDisCount == true).Sum(p=> NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY),_thanhtienformat));

                //xử lý lấy danh sách sp hh cks
                decimal _C_TOTAL_PAYMENT_DISCOUNT = _lstGoodsInvoice.Where(p => p.IsDisCount == true).Sum(p=>NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT),_tongtienformat));

                //xử lý tiền thue VAT 5 sp hh cks
                decimal _C_TOTAL_VAT_FIVE_DISCOUNT = _lstGoodsInvoice.Where(p => p.C_VAT == MyConstant._vat5 && p.IsDisCount == true).Sum(p=>NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT),_tienthueformat));

                //xử lý tiền thue VAT 10 sp hh cks
                decimal _C_TOTAL_VAT_TEN_DISCOUNT = _lstGoodsInvoice.Where(p => p.C_VAT == MyConstant._vat10 && p.IsDisCount == true).Sum(p=> NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT),_tienthueformat));

                //gán vào trường
                _C_MONEY = _C_MONEY - _C_MONEY_DISCOUNT;
                // Discount-line sums are subtracted from the ordinary sums, so a discount line
                // stored as 110 against ordinary lines paying 1,100 leaves 990.
                _C_TOTAL_PAYMENT = _C_TOTAL_PAYMENT - _C_TOTAL_PAYMENT_DISCOUNT;
                _C_TOTAL_VAT_FIVE = _C_TOTAL_VAT_FIVE - _C_TOTAL_VAT_FIVE_DISCOUNT;
                _C_TOTAL_VAT_TEN = _C_TOTAL_VAT_TEN - _C_TOTAL_VAT_TEN_DISCOUNT;

                //xử lý lưu trường dữ liệu
                _invoice.C_TOTAL_FOREIGN_CURRENCY = _totalForeignCurrency;
                _invoice.C_TOTAL = _C_MONEY;
                _invoice.C_TOTAL_VAT5 = _C_TOTAL_VAT_FIVE;
                _invoice.C_TOTAL_VAT10 = _C_TOTAL_VAT_TEN;
                // Holds only the netted 5% and 10% tax; tax at other rates is stored separately in
                // C_TOTAL_VAT_OTHER and is not added here.
                _invoice.C_TOTAL_VAT = _C_TOTAL_VAT_FIVE + _C_TOTAL_VAT_TEN;
                _invoice.C_TOTAL_DISCOUNT = _C_TOTAL_VAT_DISCOUNT;
                _invoice.C_TOTAL_PAYMENT = _C_TOTAL_PAYMENT;
                // Sum of the per-rate tax from the loop, each rate rounded on its own.
                _invoice.C_TOTAL_VAT_OTHER = _C_TOTAL_TV;
            }
            else
                _invoice = new InvoiceModel
                {

                };

            // Either the caller's own invoice with its totals overwritten, or the new blank model
            // from the else branch.
            return _invoice;
        }

        /// <summary>
        /// The list is never read; the same invoice instance comes back unchanged.
        /// </summary>
        public static InvoiceModel _chargeMoneyInvoice(List<orders> _lst, InvoiceModel _invoice)
        {
            return _invoice;
        }
    }
}
