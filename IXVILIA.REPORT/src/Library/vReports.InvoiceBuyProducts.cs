/*
 * Builds the printable detail rows of a purchase invoice from the invoice header and its goods
 * lines, and returns them in a Sanpham and also in the ref list. First it looks up a precision for
 * each kind of amount. Two passes over the lines then sum goods amounts and tax per VAT rate, one
 * pass for ordinary lines and one for discount lines. The discount sums are subtracted from the
 * ordinary sums, and tax totals on the invoice header replace computed tax where present. A final
 * pass emits one row per named line, each carrying its own formatted fields plus the same
 * invoice-level totals, and an empty list yields a single placeholder row.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Category;
using System.Windows.Forms;
using System.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Database;

namespace IXVILIA.REPORT.Library
{
    public partial class vReports
    {
        /// <summary>
        /// Returns a Sanpham whose OrderDetails holds the built rows. _lstSp is replaced by a new
        /// list that receives the same rows in the same order, so whatever the caller passed in is
        /// discarded. _InvoiceModel is read for header totals and is also written to, since its
        /// currency code is overwritten.
        /// </summary>
        private static Sanpham CreateProductInvoiceBuy(objSettings _oSettings, InvoiceBuyModel _InvoiceModel, List<GoodsRelateInvoiceBuyModel> _lstSanPham, ref List<objGoodsRelateInvoice> _lstSp)
        {
            // Rate code compared against the first rated line when deciding whether the overall
            // tax amount is shown; -1 is the same code that prints as the placeholder in the rate
            // columns.
            int iVAT = -1;
            Sanpham productObj = new Sanpham();
            _lstSp = new List<objGoodsRelateInvoice>();
            // Placeholder printed in every total or rate field that has no value, so those cells
            // read "/" instead of staying empty.
            string strTax = "/";
            // Set on the caller's model before the precision lookups below, so every lookup is
            // keyed on this currency code whatever the invoice carried.
            _InvoiceModel.C_CURRENCY_CODE = "VND";
            // Each precision is looked up by a field key against the invoice's decimal structure
            // string and the settings. The resulting int is passed as the digit count to
            // NumberUtils.Round and to the display formatter, and each kind of amount keeps its
            // own precision throughout the method.
            int _phiBVMT = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "PHI_BVMT", _oSettings, _InvoiceModel.C_CURRENCY_CODE);
            int _soluongformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "SO_LUONG", _oSettings, _InvoiceModel.C_CURRENCY_CODE);
            int _chietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "TY_LE_CK", _oSettings, _InvoiceModel.C_CURRENCY_CODE);
            int _dongiaNTformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "DONGIA_NT", _oSettings, _InvoiceModel.C_CURRENCY_CODE);
            int _dongiaformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "DON_GIA", _oSettings, _InvoiceModel.C_CURRENCY_CODE);
            int _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "THANH_TIEN", _oSettings, _InvoiceModel.C_CURRENCY_CODE);
            int _tienchietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _oSettings, _InvoiceModel.C_CURRENCY_CODE);
            int _VATformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "VAT", _oSettings, _InvoiceModel.C_CURRENCY_CODE);
            int _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "TIEN_THUE", _oSettings, _InvoiceModel.C_CURRENCY_CODE);
            int _tongtienformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "TONG_TIEN", _oSettings, _InvoiceModel.C_CURRENCY_CODE);
            int _tongtienthanhtoanformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "TONGTIEN_THANHTOAN", _oSettings, _InvoiceModel.C_CURRENCY_CODE);
            int _tygiaformat = Publib._formatTypeMoney(vString._getValueToString(_InvoiceModel.C_STRUCTURE_DECIMAL), "TY_GIA", _oSettings, _InvoiceModel.C_CURRENCY_CODE);
            string strCurrentDecimal = "en-US";
            int _AfterDecimalNumber = 0;
            if (_oSettings != null && _oSettings._oSystemPara != null)
            {
                strCurrentDecimal = _oSettings._oSystemPara.DecimalSymbolComma ? "en-US" : "vi-VN";
                _AfterDecimalNumber = _oSettings._oSystemPara.AfterDecimalNumber;
            }
            // _objVAT is declared outside the row loop; the invoice-level rate does its own lookup
            // for the first rated line.
            List<objGennerateSelectBox> _lstVAT = new List<objGennerateSelectBox>();
            objGennerateSelectBox _objVAT = new objGennerateSelectBox();
            // All accumulators start as null and stay null until some line contributes. A null
            // total later therefore means no line of that kind existed, and the printed field
            // falls back to the placeholder.
            decimal? _tienThue = null;
            decimal? _tienThue5 = null;
            decimal? _tienThue10 = null;
            decimal? _tienhhdv = null;
            decimal? _tienhhdv0 = null;
            decimal? _tienhhdv5 = null;
            decimal? _tienhhdv10 = null;
            decimal? _tienhhdvX = null;
            decimal? _totalEnviroment = null;
            decimal? _totalPrice = null;
            decimal? _totalMoney = null;
            decimal? _totalDiscount = null;

            // These twins collect the same sums as above but from discount lines only; they are
            // subtracted from the first set further down.
            decimal? _tienThue5WithDiscount = null;
            decimal? _tienThue10WithDiscount = null;
            decimal? _tienhhdvWithDiscount = null;
            decimal? _tienhhdv0WithDiscount = null;
            decimal? _tienhhdv5WithDiscount = null;
            decimal? _tienhhdv10WithDiscount = null;
            decimal? _tienhhdvXWithDiscount = null;
            decimal? _totalEnviromentWithDisCount = null;
            decimal? _totalPriceWithDisCount = null;
            decimal? _totalMoneyWithDisCount = null;
            decimal? _totalDiscountWithDisCount = null;
            decimal? _tongtienVND = null;

            if (_lstSanPham.Where(p => p.C_PRICE_NTE.HasValue).ToList() != null && _lstSanPham.Where(p => p.C_PRICE_NTE.HasValue).ToList().Count > 0)
                _tongtienVND = _lstSanPham.Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_PRICE_NTE), _dongiaNTformat));
            // Ordinary lines are summed first. Each step adds the rounded running total to the
            // rounded line value at that field's precision, so a total equals the sum of the
            // rounded amounts. For example, with precision 0, money of 1000.4 and 2000.4 gives
            // 1000 + 2000 = 3000, not 3000.8.
            List<GoodsRelateInvoiceBuyModel> lstProductNotDisCount = _lstSanPham.Where(p => p.IsDisCount == false).ToList();
            if (lstProductNotDisCount != null && lstProductNotDisCount.Count() > 0)
            {
                (from productNotDisCount in lstProductNotDisCount
                 select productNotDisCount).ToList().ForEach(w =>
                 {
                     // The rate checks are separate ifs, not else-ifs, so one line can feed
                     // several buckets. A 5% line adds to both the 5% tax sum and the 5% goods
                     // sum, and also to _tienhhdvX whenever Publib._IsDecimal accepts its rate.
                     int iThue5 = 5;
                     int iThue10 = 10;
                     int iThueX = -1;
                     // Tax is summed only for the 5% and 10% rates; lines rated -1 or 0 contribute
                     // goods amounts only.
                     if (w.C_VAT == iThue5 && w.C_TOTAL_VAT != null)
                     {
                         _tienThue5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue5), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_VAT), _tienthueformat);
                     }
                     if (w.C_VAT == iThue10 && w.C_TOTAL_VAT != null)
                     {
                         _tienThue10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue10), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_VAT), _tienthueformat);
                     }
                     if (w.C_VAT == iThueX && w.C_MONEY != null)
                     {
                         _tienhhdv = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                     }
                     // A rate of 0 has its own bucket, separate from -1, so zero-rated and untaxed
                     // goods end up in different printed fields.
                     if (w.C_VAT == 0 && w.C_MONEY != null)
                     {
                         _tienhhdv0 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv0), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                     }
                     if (w.C_VAT == iThue5 && w.C_MONEY != null)
                     {
                         _tienhhdv5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv5), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                     }
                     if (w.C_VAT == iThue10 && w.C_MONEY != null)
                     {
                         _tienhhdv10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv10), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                     }
                     if (Publib._IsDecimal(w.C_VAT) == true && w.C_MONEY != null)
                     {
                         _tienhhdvX = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdvX), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                     }
                     // The environment, price, money and discount totals take every line
                     // regardless of its rate.
                     if (w.C_ENVIRONMENT_PROTECTION != null)
                     {
                         _totalEnviroment = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment), _phiBVMT) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_ENVIRONMENT_PROTECTION), _phiBVMT);
                     }
                     if (w.C_PRICE != null)
                     {
                         _totalPrice = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalPrice), _dongiaformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_PRICE), _dongiaformat);
                     }
                     if (w.C_MONEY != null)
                     {
                         _totalMoney = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoney), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                     }
                     if (w.C_TOTAL_DISCOUNT != null)
                     {
                         _totalDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscount), _tienchietkhauformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_DISCOUNT), _tienchietkhauformat);
                     }
                 });
            }

            // Same bucketing as the first pass, applied to lines flagged as discount lines and
            // written into the WithDiscount sums.
            List<GoodsRelateInvoiceBuyModel> lstProductDisCount = _lstSanPham.Where(p => p.IsDisCount == true).ToList();
            if (lstProductDisCount != null && lstProductDisCount.Count() > 0)
            {
                (from productDisCount in lstProductDisCount
                 select productDisCount).ToList().ForEach(w =>
                 {
                     int iThue5 = 5;
                     int iThue10 = 10;
                     int iThueX = -1;
                     if (w.C_VAT == iThue5 && w.C_TOTAL_VAT != null)
                     {
                         _tienThue5WithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue5WithDiscount), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_VAT), _tienthueformat);
                     }
                     if (w.C_VAT == iThue10 && w.C_TOTAL_VAT != null)
                     {
                         _tienThue10WithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue10WithDiscount), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_VAT), _tienthueformat);
                     }
                     if (w.C_VAT == iThueX && w.C_MONEY != null)
                     {
                         _tienhhdvWithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdvWithDiscount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                     }
                     if (w.C_VAT == 0 && w.C_MONEY != null)
                     {
                         _tienhhdv0WithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv0WithDiscount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                     }
                     if (w.C_VAT == iThue5 && w.C_MONEY != null)
                     {
                         _tienhhdv5WithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv5WithDiscount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                     }
                     if (w.C_VAT == iThue10 && w.C_MONEY != null)
                     {
                         _tienhhdv10WithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv10WithDiscount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                     }
                     if (Publib._IsDecimal(w.C_VAT) == true && w.C_MONEY != null)
                     {
                         _tienhhdvXWithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdvXWithDiscount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                     }
                     if (w.C_ENVIRONMENT_PROTECTION != null)
                     {
                         _totalEnviromentWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviromentWithDisCount), _phiBVMT) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_ENVIRONMENT_PROTECTION), _phiBVMT);
                     }
                     if (w.C_PRICE != null)
                     {
                         _totalPriceWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalPriceWithDisCount), _dongiaformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_PRICE), _dongiaformat);
                     }
                     if (w.C_MONEY != null)
                     {
                         _totalMoneyWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyWithDisCount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                     }
                     if (w.C_TOTAL_DISCOUNT != null)
                     {
                         _totalDiscountWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscountWithDisCount), _tienchietkhauformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_DISCOUNT), _tienchietkhauformat);
                     }
                 });
            }

            // Nets each goods bucket as the ordinary sum minus the discount sum, both rounded at
            // the amount precision. The step runs when either side has a value, so a rate that has
            // only discount lines still gets a result. For example, 10% goods of 1,000,000 and a
            // 10% discount line of 100,000 leave _tienhhdv10 at 900,000.
            if (_tienhhdv != null || _tienhhdvWithDiscount != null)
                _tienhhdv = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdvWithDiscount), _thanhtienformat);
            if (_tienhhdv0 != null || _tienhhdv0WithDiscount != null)
                _tienhhdv0 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv0), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv0WithDiscount), _thanhtienformat);
            if (_tienhhdv5 != null || _tienhhdv5WithDiscount != null)
                _tienhhdv5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv5), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv5WithDiscount), _thanhtienformat);
            if (_tienhhdv10 != null || _tienhhdv10WithDiscount != null)
                _tienhhdv10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv10), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv10WithDiscount), _thanhtienformat);
            if (_tienhhdvX != null || _tienhhdvXWithDiscount != null)
                _tienhhdvX = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdvX), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdvXWithDiscount), _thanhtienformat);

            // Payment amounts per rate are captured here, after the goods buckets are netted but
            // before the tax sums are netted or replaced by header values. For untaxed and 0%
            // goods, the payment equals the netted goods amount.
            decimal? _tienhhdvKTT = _tienhhdv;
            decimal? _tienhhdv0KTT = _tienhhdv0;
            decimal? _tienhhdv5KTT = null;
            // The 5% payment adds the ordinary lines' 5% tax sum to the netted 5% goods amount.
            // With netted goods of 1,000,000 and tax of 50,000, it is 1,050,000.
            if (_tienThue5 != null || _tienhhdv5 != null)
            {
                _tienhhdv5KTT = NumberUtils._attemptConvertDecimal(_tienThue5) + NumberUtils._attemptConvertDecimal(_tienhhdv5);
            }
            decimal? _tienhhdv10KTT = null;
            if (_tienThue10 != null || _tienhhdv10 != null)
            {
                _tienhhdv10KTT = NumberUtils._attemptConvertDecimal(_tienThue10) + NumberUtils._attemptConvertDecimal(_tienhhdv10);
            }
            // A 5% tax total on the invoice header takes precedence. Only without it is the
            // computed sum netted against the discount lines' 5% tax. Either way, the value
            // settled here is what the 5% tax field prints.
            if (_InvoiceModel.C_TOTAL_VAT5 == null)
            {
                if (_tienThue5 != null || _tienThue5WithDiscount != null)
                    _tienThue5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue5), _tienthueformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue5WithDiscount), _tienthueformat);
            }
            else
                _tienThue5 = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT5);

            // The same precedence applies to the 10% tax total: the header value wins, otherwise
            // ordinary tax minus discount-line tax.
            if (_InvoiceModel.C_TOTAL_VAT10 == null)
            {
                if (_tienThue10 != null || _tienThue10WithDiscount != null)
                    _tienThue10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue10), _tienthueformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue10WithDiscount), _tienthueformat);
            }
            else
                _tienThue10 = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT10);
            // The overall tax total comes only from the header and is never summed from lines. It
            // stays null, and prints the placeholder, when the header lacks it.
            if (_InvoiceModel.C_TOTAL_VAT != null)
                _tienThue = NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_VAT);

            // Produces one row per line that has a goods code or name, in C_ORDER order. Lines
            // with neither still count in the totals above but get no row of their own. If the
            // list is non-empty but every line lacks both, no row is produced at all, since the
            // placeholder row below is added only for an empty list.
            foreach (GoodsRelateInvoiceBuyModel provObj in _lstSanPham.Where(p => vString._getValueToString(p.C_GOODS_CODE) != "" || vString._getValueToString(p.C_GOODS_NAME) != "").OrderBy(p => p.C_ORDER))
            {
                objGoodsRelateInvoice _obj = new objGoodsRelateInvoice();
                // The sequence number is shown only for lines with a name; a line identified by
                // code alone prints an empty STT.
                if (vString._getValueToString(provObj.C_GOODS_NAME) != "")
                    _obj.STT = vString._getValueToString(provObj.C_STT);
                else _obj.STT = "";
                _obj.ORDER = provObj.C_ORDER;
                // Rate -1 prints the placeholder, except on lines whose C_IS_DISCOUNT reads "TRUE"
                // in any letter case, which print nothing.
                if (NumberUtils._attemptConvertInt(provObj.C_VAT) == -1)
                {
                    _obj.THUE_SUAT_GTGT_ITEM = strTax;
                    if (vString._getValueToString(provObj.C_IS_DISCOUNT).ToUpper() == "TRUE")
                        _obj.THUE_SUAT_GTGT_ITEM = "";
                }
                else if (provObj.C_VAT != null && NumberUtils._attemptConvertInt(provObj.C_VAT) != -1)
                {
                    // By De Morgan, this condition holds when Publib._IsDecimal accepts the rate,
                    // when the rate converts to -2, or when it converts to 7. Such rates are
                    // formatted with the VAT precision and, where possible, replaced by a named
                    // VAT entry.
                    if (!(Publib._IsDecimal(provObj.C_VAT) == false && NumberUtils._attemptConvertInt(provObj.C_VAT) != -2) ||
                        NumberUtils._attemptConvertInt(provObj.C_VAT) == 7)
                    {
                        _obj.THUE_SUAT_GTGT_ITEM = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(provObj.C_VAT), _VATformat);
                        _lstVAT = vSelectBox._loadVAT(_oSettings, _lstVAT);
                        // The comparison strips dots and commas from both sides, so the match does
                        // not depend on the culture's decimal symbol; "5.5" and "5,5" both become
                        // "55". When no entry matches, the formatted number stays as the displayed
                        // rate.
                        _objVAT = _lstVAT.Where(p => p.C_NOTE.Replace(".", "").Replace(",", "") == _obj.THUE_SUAT_GTGT_ITEM.Replace(".", "").Replace(",", "")).FirstOrDefault();
                        if (_objVAT != null)
                            _obj.THUE_SUAT_GTGT_ITEM = _objVAT.C_NAME;
                    }
                    else
                    {
                        // Any other rate prints as a whole number, or as empty on discount lines.
                        if (vString._getValueToString(provObj.C_IS_DISCOUNT).ToUpper() == "TRUE")
                            _obj.THUE_SUAT_GTGT_ITEM = "";
                        else
                        {
                            if (provObj.C_VAT == null)
                                _obj.THUE_SUAT_GTGT_ITEM = "";
                            else
                                _obj.THUE_SUAT_GTGT_ITEM = NumberUtils._attemptConvertInt(provObj.C_VAT).ToString();
                        }
                    }
                }
                // Per-line tax and payment amounts print empty when their source is null; the
                // placeholder is used only in the total fields.
                _obj.TIEN_THUE_GTGT_ITEM = provObj.C_TOTAL_VAT != null ? ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(provObj.C_TOTAL_VAT), _tienthueformat) : "";
                _obj.THANH_TIEN_GTGT_ITEM = provObj.C_TOTAL_PAYMENT != null ? ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(provObj.C_TOTAL_PAYMENT), _tongtienformat) : "";
                _obj.MA_HANG_HOA = vString._getValueToString(provObj.C_GOODS_CODE);
                _obj.TEN_HANG_HOA = vString._getValueToString(provObj.C_GOODS_NAME);
                _obj.DON_VI_TINH = vString._getValueToString(provObj.C_CAL_UNIT);
                // Quantity, exchange rate and both prices each use their own precision from the
                // lookups at the top, all formatted with the same culture.
                _obj.SO_LUONG = provObj.C_NUMBER != null ? ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(provObj.C_NUMBER), _soluongformat) : "";
                _obj.TY_GIA_HANG_HOA = provObj.C_EXCHANG_RATE_GOODS != null ? ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(provObj.C_EXCHANG_RATE_GOODS), _tygiaformat) : "";
                _obj.DON_GIA = provObj.C_PRICE == null ? "" : ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(provObj.C_PRICE), _dongiaformat);
                _obj.DON_GIA_SAU_CK = provObj.C_PRICE_AFTER_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(provObj.C_PRICE_AFTER_DISCOUNT), _dongiaformat);
                // The printed line amount is money minus the line's own discount; money of
                // 1,000,000 with a discount of 50,000 prints 950,000. The field is empty when
                // C_MONEY is null, whatever the discount.
                _obj.THANH_TIEN = provObj.C_MONEY == null ? "" : ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(provObj.C_MONEY) - NumberUtils._attemptConvertDecimal(provObj.C_TOTAL_DISCOUNT), _thanhtienformat);
                _obj.CHIET_KHAU_TUNG_SP = provObj.C_TOTAL_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(provObj.C_TOTAL_DISCOUNT), _tienchietkhauformat);
                _obj.TY_LE_CK_ITEM = provObj.C_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(provObj.C_DISCOUNT), _chietkhauformat);
                _obj.CHIET_KHAU_TONG = _InvoiceModel.C_TOTAL_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_DISCOUNT), _tienchietkhauformat);

                // The invoice-level rate comes from the first line in the whole list that has any
                // rate, including discount lines and lines that get no row. If no line has one, a
                // blank model stands in and the rate prints the placeholder. The value is rebuilt
                // on every row from the same source, so each row carries it.
                List<GoodsRelateInvoiceBuyModel> goodsVat = _lstSanPham.Where(p => p.C_VAT != null).ToList();
                GoodsRelateInvoiceBuyModel prov = goodsVat.FirstOrDefault();
                if (prov == null) prov = new GoodsRelateInvoiceBuyModel();
                if (prov.C_VAT == null || NumberUtils._attemptConvertInt(prov.C_VAT) == -1)
                    _obj.THUE_SUAT_GTGT = strTax;
                else if (prov.C_VAT != null && NumberUtils._attemptConvertInt(prov.C_VAT) != -1)
                {
                    if (!(Publib._IsDecimal(prov.C_VAT) == false && NumberUtils._attemptConvertInt(prov.C_VAT) != -2) ||
                        NumberUtils._attemptConvertInt(prov.C_VAT) == 7)
                    {
                        // Looks up the VAT entry for the first rated line the same way as for a
                        // row; the formatted rate stays when no entry matches.
                        _obj.THUE_SUAT_GTGT = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(prov.C_VAT), _VATformat);
                        _lstVAT = vSelectBox._loadVAT(_oSettings, _lstVAT);
                        _objVAT = _lstVAT.Where(p => p.C_NOTE.Replace(".", "").Replace(",", "") == _obj.THUE_SUAT_GTGT.Replace(".", "").Replace(",", "")).FirstOrDefault();
                        if (_objVAT != null)
                            _obj.THUE_SUAT_GTGT = _objVAT.C_NAME;
                    }
                    else
                        _obj.THUE_SUAT_GTGT = NumberUtils._attemptConvertInt(prov.C_VAT).ToString();
                }
                // Service rate from the header: its text "-1" prints the placeholder, and anything
                // else prints as that text.
                _obj.THUE_SUAT_DV_GTGT = _InvoiceModel.C_VAT_TICKET.ToString() == "-1" ? strTax : _InvoiceModel.C_VAT_TICKET.ToString();
                GoodsRelateInvoiceBuyModel iscontainVAT0 = _lstSanPham.Where(p => p.C_VAT == 0).FirstOrDefault();
                // The header goods total feeds both CONG_TIEN_HANG here and TONG_TIEN_HH_DV_GTGT
                // below, each at its own precision.
                _obj.CONG_TIEN_HANG = _InvoiceModel.C_TOTAL != null ? ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL), _tongtienformat) : strTax;
                // The plain tax-amount field, and the 0% tax field below, always print the
                // placeholder.
                _obj.TIEN_THUE_GTGT = strTax;
                // The common tax amount is shown only when the first rated line has a rate other
                // than -1 and the header carries a total tax.
                if (prov.C_VAT == null || prov.C_VAT == iVAT)
                    _obj.TIEN_THUE_GTGT_CHUNG = strTax;
                else
                {
                    if (_tienThue != null)
                        _obj.TIEN_THUE_GTGT_CHUNG = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_tienThue), _tienthueformat);
                    else _obj.TIEN_THUE_GTGT_CHUNG = strTax;
                }

                _obj.TIEN_THUE_GTGT0 = strTax;
                // The tax totals are formatted from values settled before the loop, so every row
                // carries identical totals.
                if (_tienThue5 != null)
                    _obj.TIEN_THUE_GTGT5 = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_tienThue5), _tienthueformat);
                else _obj.TIEN_THUE_GTGT5 = strTax;

                if (_tienThue10 != null)
                    _obj.TIEN_THUE_GTGT10 = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_tienThue10), _tienthueformat);
                else _obj.TIEN_THUE_GTGT10 = strTax;

                if (_tienThue != null)
                    _obj.TONG_TIEN_THUE_GTGT = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_tienThue), _tienthueformat);
                else _obj.TONG_TIEN_THUE_GTGT = strTax;

                // Goods amounts per rate are the netted bucket sums; a bucket no line reached
                // stays null and prints the placeholder.
                if (_tienhhdv != null)
                    _obj.TIEN_HH_DV_GTGT_KHONG_THUE = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_tienhhdv), _thanhtienformat);
                else _obj.TIEN_HH_DV_GTGT_KHONG_THUE = strTax;

                if (_tienhhdv0 != null)
                    _obj.TIEN_HH_DV_GTGT0 = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_tienhhdv0), _thanhtienformat);
                else _obj.TIEN_HH_DV_GTGT0 = strTax;

                if (_tienhhdv5 != null)
                    _obj.TIEN_HH_DV_GTGT5 = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_tienhhdv5), _thanhtienformat);
                else _obj.TIEN_HH_DV_GTGT5 = strTax;

                if (_tienhhdv10 != null)
                    _obj.TIEN_HH_DV_GTGT10 = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_tienhhdv10), _thanhtienformat);
                else _obj.TIEN_HH_DV_GTGT10 = strTax;

                if (_InvoiceModel.C_TOTAL != null)
                    _obj.TONG_TIEN_HH_DV_GTGT = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL), _thanhtienformat);
                else _obj.TONG_TIEN_HH_DV_GTGT = strTax;

                // Payment amounts per rate use the payment precision and the values captured
                // before the tax netting.
                if (_tienhhdvKTT != null)
                    _obj.TIEN_THANH_TOAN_KHONG_THUE = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_tienhhdvKTT), _tongtienthanhtoanformat);
                else _obj.TIEN_THANH_TOAN_KHONG_THUE = strTax;

                if (_tienhhdv0KTT != null)
                    _obj.TIEN_THANH_TOAN_GTGT0 = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_tienhhdv0KTT), _tongtienthanhtoanformat);
                else _obj.TIEN_THANH_TOAN_GTGT0 = strTax;

                if (_tienhhdv5KTT != null)
                    _obj.TIEN_THANH_TOAN_GTGT5 = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_tienhhdv5KTT), _tongtienthanhtoanformat);
                else _obj.TIEN_THANH_TOAN_GTGT5 = strTax;

                if (_tienhhdv10KTT != null)
                    _obj.TIEN_THANH_TOAN_GTGT10 = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_tienhhdv10KTT), _tongtienthanhtoanformat);
                else _obj.TIEN_THANH_TOAN_GTGT10 = strTax;

                // The grand total comes from the header, and the common grand total copies
                // whatever this produced, placeholder included.
                if (_InvoiceModel.C_TOTAL_PAYMENT != null)
                    _obj.TONG_TIEN_THANH_TOAN = ConvertObject._convertDecimalDisplayInvoice(strCurrentDecimal, NumberUtils._attemptConvertDecimal(_InvoiceModel.C_TOTAL_PAYMENT), _tongtienthanhtoanformat);
                else _obj.TONG_TIEN_THANH_TOAN = strTax;

                _obj.TONG_TIEN_THANH_TOAN_CHUNG = _obj.TONG_TIEN_THANH_TOAN;
                _obj.SO_TIEN_BANG_CHU = vString._getValueToString(_InvoiceModel.C_TOTAL_PAYMENT_WORD);
                // The same row is appended to both outputs, keeping the two lists in step.
                productObj.OrderDetails.Add(_obj);
                _lstSp.Add(_obj);
            }

            // An empty goods list yields one row with only the summary fields set, all to the
            // placeholder, so the output is never empty in that case. Line fields such as the
            // goods name stay unset on that row.
            if (_lstSanPham.Count == 0 || _lstSanPham == null)
            {
                objGoodsRelateInvoice _obj = new objGoodsRelateInvoice();
                _obj.TIEN_THUE_GTGT = strTax;
                _obj.TIEN_THUE_GTGT0 = strTax;
                _obj.TIEN_THUE_GTGT5 = strTax;
                _obj.TIEN_THUE_GTGT10 = strTax;
                _obj.TONG_TIEN_THUE_GTGT = strTax;
                _obj.TIEN_THUE_GTGT_CHUNG = strTax;
                _obj.TIEN_THANH_TOAN_KHONG_THUE = strTax;
                _obj.TIEN_THANH_TOAN_GTGT0 = strTax;
                _obj.TIEN_THANH_TOAN_GTGT5 = strTax;
                _obj.TIEN_THANH_TOAN_GTGT10 = strTax;
                _obj.TONG_TIEN_THANH_TOAN = strTax;
                _obj.TONG_TIEN_THANH_TOAN_CHUNG = strTax;
                _obj.THUE_SUAT_GTGT = strTax;
                
                _obj.CONG_TIEN_HANG = strTax;
                _obj.TIEN_HH_DV_GTGT_KHONG_THUE = strTax;
                _obj.TIEN_HH_DV_GTGT0 = strTax;
                _obj.TIEN_HH_DV_GTGT5 = strTax;
                _obj.TIEN_HH_DV_GTGT10 = strTax;
                _obj.TONG_TIEN_HH_DV_GTGT = strTax;
                _obj.PHI_BAO_VE_MOI_TRUONG = strTax;
                productObj.OrderDetails.Add(_obj);
                _lstSp.Add(_obj);
            }

            return productObj;
        }
    }
}
