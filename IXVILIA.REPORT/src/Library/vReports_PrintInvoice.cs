/*
 * Turns one invoice, its line items and the seller's form settings into a single JSON string that
 * a web converter renders as a PDF. The seller is resolved first: from the invoice or form info
 * text, read as XML, else as JSON, else loaded by username. Line amounts and taxes are then summed
 * per VAT rate, discount lines are netted off, and stored invoice totals override the computed
 * ones. Every figure becomes display text using the culture and per-field precision from the
 * settings, with one row per item and an adjustment note taken from the original invoice. An
 * anonymous object is then serialized; any exception, or an invoice with no item rows, yields an
 * empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Category;
using System.Data;
using DevExpress.XtraReports.UI;
using Newtonsoft.Json;

namespace IXVILIA.REPORT.Library
{
    public partial class vReports
    {
        /// <summary>
        /// Tạo chuỗi JSON dữ liệu hóa đơn (mẫu, người bán, hóa đơn, khách hàng, hàng hóa) để chuyển đổi trên web
        /// </summary>
        /// <param name="_oSettings"></param>
        /// <param name="_oUnitLogin"></param>
        /// <param name="_oUserModel"></param>
        /// <param name="_oInvoiceModel"></param>
        /// <param name="_lstSanPham"></param>
        /// <param name="_SoLien"></param>
        /// <returns></returns>
        public static string _jsonInvoiceConvertToWeb(objSettings _oSettings, UnitModel _oUnitLogin, UserModel _oUserModel, InvoiceModel _oInvoiceModel, List<GoodsRelateInvoiceModel> _lstSanPham, string _SoLien, string _bansao, string _strchuyendoiNN, FormTypeModel _oFormTypeModel, bool _isPrinterConvert)
        {
            // Everything below runs inside one try block. Any exception from parsing, loading or
            // formatting is swallowed at the end and becomes an empty string, so callers get the
            // same result for a failure as for an invoice with no lines.
            try
            {
                // A null invoice or form type is replaced with an empty model, so the many
                // property reads that follow need no null checks of their own.
                if (_oInvoiceModel == null)
                    _oInvoiceModel = new InvoiceModel();
                if (_oFormTypeModel == null)
                    _oFormTypeModel = new FormTypeModel();

                #region ================ LẤY CÔNG TY ================
                // The seller starts as an empty model. It is replaced when the info text parses,
                // or by the database lookup further down when the XML read yields no element.
                UnitModel _oUnit = new UnitModel();
                // Seller info comes from the form type by default, but a non-empty C_UNIT_INFO on
                // the invoice wins, so the invoice's own stored seller data takes precedence over
                // the form's current data.
                string _unitInfo = vString._getValueToString(_oFormTypeModel.C_UNIT_INFO);

                if (_oInvoiceModel != null && vString._getValueToString(_oInvoiceModel.C_UNIT_INFO) != "")
                    _unitInfo = vString._getValueToString(_oInvoiceModel.C_UNIT_INFO);

                // The text is first read as XML into a UnitModel list and the first entry is
                // taken. If the XML read throws, the same text is read as JSON using the fixed key
                // names below. If that also fails, the exception reaches the outer catch and the
                // method returns an empty string.
                try
                {
                    // An empty info string skips parsing entirely and leaves the empty model in
                    // place, which is not null, so the username lookup below does not run either.
                    if (vString._getValueToString(_unitInfo) != "")
                        _oUnit = Xml._createListObject<UnitModel>(_unitInfo, new UnitModel(), Xml._pathRootXml).FirstOrDefault();
                }
                catch
                {
                    // In this JSON branch the empty model from above is filled field by field.
                    // _oUnit is therefore never null afterwards, and the username lookup is
                    // skipped even when some keys are missing from the JSON.
                    dynamic _json = Newtonsoft.Json.JsonConvert.DeserializeObject(_unitInfo);
                    _oUnit.C_NAME = vString._getValueToString(_json["name"]);
                    _oUnit.C_TAX_CODE = vString._getValueToString(_json["tax_code"]);
                    _oUnit.C_ADRESS = vString._getValueToString(_json["business_address"]);
                    _oUnit.C_PHONE = vString._getValueToString(_json["phone"]);
                    _oUnit.C_EMAIL = vString._getValueToString(_json["company_email"]);
                    _oUnit.C_FAX = vString._getValueToString(_json["fax"]);
                    _oUnit.C_WEBSITE = vString._getValueToString(_json["website"]);
                    _oUnit.C_BANK_NAME = vString._getValueToString(_json["bank_name"]);
                    _oUnit.C_ACCOUNT_BANK = vString._getValueToString(_json["bank_account_number"]);
                }

                // _oUnit can be null here only when the XML path ran and FirstOrDefault found no
                // element. The seller is then loaded by the invoice server account name held in
                // settings.
                if (_oUnit == null)
                    _oUnit = UnitModel._loadDataByUsername(_oSettings, _oSettings._oServerConfigHoaDon.UserName);
                #endregion

                // The culture decides the decimal and group separators of every displayed number.
                // DecimalSymbolComma true picks en-US and false picks vi-VN; when there are no
                // settings or no system parameters, en-US is kept.
                string _culture = "en-US";
                int _AfterDecimalNumber = 0;
                if (_oSettings != null && _oSettings._oSystemPara != null)
                {
                    _culture = _oSettings._oSystemPara.DecimalSymbolComma ? "en-US" : "vi-VN";
                    _AfterDecimalNumber = _oSettings._oSystemPara.AfterDecimalNumber;
                }

                // Each _formatTypeMoney call returns an integer precision for one kind of field,
                // such as exchange rate, VAT rate, quantity, price, amount, tax, total, fee or
                // discount rate. It is chosen from the invoice's C_STRUCTURE_DECIMAL, the settings
                // and the currency, and the same integer is passed to both NumberUtils.Round and
                // the display formatter for that field.
                int _tigiaformat = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "TY_GIA", _oSettings, vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE));
                int _vatformat = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "VAT", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                // The exchange rate is formatted once here and reused in two places: the rate
                // sentence below and the exchange_rate field of the JSON.
                string _exchangeRoundDisplay = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(vString._getValueToString(_oInvoiceModel.C_EXCHANG_RATE)), _tigiaformat);

                // A rate sentence is built only for a currency other than VND; an empty or VND
                // currency leaves it empty. For example, currency EUR with a rate that formats as
                // 25,000 gives "Tỷ giá: 1 EUR = 25,000 VND". USD produces the same shape from its
                // own branch.
                string _strGioBan = "";
                if (vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) == "USD")
                    _strGioBan = "Tỷ giá: 1 USD = " + _exchangeRoundDisplay + " VND";
                else
                {
                    if (vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) != "" && vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) != "VND")
                        _strGioBan = "Tỷ giá: 1 " + vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) + " = " + _exchangeRoundDisplay + " VND";
                }

                // This text is filled under the same condition as the rate sentence and is the
                // short rate-only text, so it stays empty for VND or a missing currency. It goes to
                // the JSON as exchange_rate_nte.
                string _strTongTienQuyDoi = "";
                if (vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) != "" && vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) != "VND")
                    _strTongTienQuyDoi = _exchangeRoundDisplay + " VND";

                // Lines without a goods name are dropped for every later step: the per-rate sums,
                // the first-VAT-line lookup, the total quantity, the meter readings and the item
                // rows all see only named lines. Reassigning the parameter leaves the caller's
                // list untouched.
                _lstSanPham = _lstSanPham.Where(p => vString._getValueToString(p.C_GOODS_NAME) != "").ToList();

                // The first named line that has any VAT value stands for the whole invoice in
                // several places. It sets the header rate, and in the zero-amount adjustment
                // branches it picks which rate column shows the stored invoice total. When no line
                // has a rate, an empty model is used, so those checks read a null C_VAT instead of
                // failing.
                var _dataVATNotNull = _lstSanPham.Where(p => p.C_VAT != null).ToList();
                GoodsRelateInvoiceModel _dtlVATNotNull = _dataVATNotNull.FirstOrDefault();
                if (_dtlVATNotNull == null)
                    _dtlVATNotNull = new GoodsRelateInvoiceModel();

                // This is used only to decide whether the 0% tax amount is shown. Without any 0%
                // line, the 0% tax column shows the placeholder text even if a 0% tax sum exists.
                var _dataGTGTVat0 = _lstSanPham.Where(p => p.C_VAT == 0).FirstOrDefault();

                int _round = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "VAT", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                int _soluongformat = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "SO_LUONG", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                int _dongiaformat = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "DON_GIA", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                int _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "THANH_TIEN", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                int _tienchietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                int _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "TIEN_THUE", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                int _tongtienformat = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "TONG_TIEN", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                int _tongtienarformat = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "TONGTIEN_THANHTOAN", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                int _dongiantformat = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "DONGIA_NT", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                int _phiBVMT = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "PHI_BVMT", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                int _tigiangtformat = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "TY_GIA", _oSettings, _oInvoiceModel.C_MONEY_TYPE);
                int _tylechietkhauformat = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL), "TY_LE_CK", _oSettings, _oInvoiceModel.C_MONEY_TYPE);

                // All accumulators start null rather than 0. Null means no line fed that bucket,
                // and later that null is what selects the placeholder text instead of a formatted
                // zero. The first group sums ordinary lines; the WithDiscount group sums discount
                // lines, which are subtracted from the first group afterwards.
                decimal? _tienThue5 = null,
                         _tienThue0 = null,
                         _tienThue10 = null,
                         _tienhhdv = null,
                         _tienhhdv0 = null,
                         _tienhhdv5 = null,
                         _tienhhdv10 = null,
                         _tienhhdvX = null,
                         _totalEnviroment = null,
                         _totalPrice = null,
                         _totalMoney = null,
                         _totalDiscount = null

                         #region =============== TỔNG TIỀN CHIẾT KHẤU ===============
                         ,
                         _tienThue5WithDiscount = null,
                         _tienThue0WithDiscount = null,
                         _tienThue10WithDiscount = null,
                         _tienhhdvWithDiscount = null,
                         _tienhhdv0WithDiscount = null,
                         _tienhhdv5WithDiscount = null,
                         _tienhhdv10WithDiscount = null,
                         _tienhhdvXWithDiscount = null,
                         _totalEnviromentWithDisCount = null,
                         _totalPriceWithDisCount = null,
                         _totalMoneyWithDisCount = null,
                         _totalDiscountWithDisCount = null;
                         #endregion

                // _tongTienThanhToan comes from the invoice's C_TOTAL and is shown as the pre-tax
                // total. _tongTienThanhToanChu comes from C_TOTAL_PAYMENT and feeds the payment
                // total and the generated amount in words. Each stays null when its invoice field
                // is null.
                decimal? _tongTienThanhToan = null;
                decimal? _tongTienThanhToanChu = null;

                if (_oInvoiceModel.C_TOTAL != null)
                    _tongTienThanhToan = NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL);

                if (_oInvoiceModel.C_TOTAL_PAYMENT != null)
                    _tongTienThanhToanChu = NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_PAYMENT);

                // Only ordinary lines are summed here. Discount lines are summed separately below
                // so that each can be netted off its own rate bucket.
                var _lstSanPhamDataFilter = _lstSanPham.Where(p => !p.IsDisCount).ToList(); // lấy danh sách các sp không phải dòng chiết khấu
                if (_lstSanPhamDataFilter != null && _lstSanPhamDataFilter.Count > 0)
                {
                    // Each sum is built as Round(running total) plus Round(line value) at that
                    // field's precision, so the result is a sum of already rounded values rather
                    // than one rounding at the end. With a tax precision of 0 decimals and two 5%
                    // lines of 1.4 tax each, the 5% bucket ends at 1 + 1 = 2, not 3.
                    _lstSanPhamDataFilter.Select(product => product).ToList().ForEach(w =>
                    {
                        // Rate codes in C_VAT: 5 and 10 are the percentage rates and 0 is the zero
                        // rate. The code -1 collects its amounts in _tienhhdv with no tax sum, and
                        // elsewhere in this method -1 is displayed as the placeholder text. A line
                        // that matches none of these and no decimal rate adds only to the four
                        // general totals below.
                        int _vat5 = 5, _vat10 = 10, _vatKhongChiue = -1;
                        #region ================== TỔNG TIỀN THUẾ ==================
                        //================ Cộng tiền thuế theo từng thuế suất ================
                        if (w.C_VAT == _vat5 && w.C_TOTAL_VAT != null)
                            _tienThue5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue5), _tienthueformat)
                                         + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_VAT), _tienthueformat);

                        // Zero-rate tax is still summed, because the 0% tax column shows its
                        // formatted value whenever at least one 0% line exists.
                        if (w.C_VAT == 0 && w.C_TOTAL_VAT != null)
                            _tienThue0 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue0), _tienthueformat)
                                        + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_VAT), _tienthueformat);

                        if (w.C_VAT == _vat10 && w.C_TOTAL_VAT != null)
                            _tienThue10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue10), _tienthueformat)
                                          + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_VAT), _tienthueformat);
                        #endregion

                        #region ==================== THÀNH TIỀN ====================
                        //================== Cộng thành tiền theo từng thuế suất ==================
                        if (w.C_VAT == _vatKhongChiue && w.C_MONEY != null)
                            _tienhhdv = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);

                        if (w.C_VAT == 0 && w.C_MONEY != null)
                            _tienhhdv0 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv0), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);

                        if (w.C_VAT == _vat5 && w.C_MONEY != null)
                            _tienhhdv5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv5), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);

                        if (w.C_VAT == _vat10 && w.C_MONEY != null)
                            _tienhhdv10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv10), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);

                        // Lines whose rate passes Publib._IsDecimal also collect their amounts in
                        // _tienhhdvX. This check is independent of the -1, 0, 5 and 10 checks
                        // above.
                        if (Publib._IsDecimal(w.C_VAT) && w.C_MONEY != null)
                            _tienhhdvX = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdvX), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                        #endregion

                        #region ======= TỔNG TIỀN MÔI TRƯỜNG + TỔNG ĐƠN GIÁ + THÀNH TIỀN TRƯỚC THUẾ + TỔNG TIỀN CHIẾT KHẤU =======
                        // These four totals run over every ordinary line whatever its rate, each
                        // at its own precision: environment fee, unit price, amount and line
                        // discount.
                        if (w.C_ENVIRONMENT_PROTECTION != null)
                            _totalEnviroment = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviroment), _phiBVMT) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_ENVIRONMENT_PROTECTION), _phiBVMT);

                        if (w.C_PRICE != null)
                            _totalPrice = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalPrice), _dongiaformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_PRICE), _dongiaformat);

                        if (w.C_MONEY != null)
                            _totalMoney = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoney), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);

                        if (w.C_TOTAL_DISCOUNT != null)
                            _totalDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscount), _tienchietkhauformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_DISCOUNT), _tienchietkhauformat);
                        #endregion

                    });
                }

                // Discount lines are the ones flagged IsDisCount. They are bucketed by the same
                // rules as ordinary lines, so each rate's discount can be subtracted from that
                // rate's sums.
                var _lstSanPhamDataFilterWithDiscount = _lstSanPham.Where(p => p.IsDisCount).ToList(); // lấy danh sách tất cả các item bị chiết khấu
                if (_lstSanPhamDataFilterWithDiscount != null && _lstSanPhamDataFilterWithDiscount.Count > 0)
                {
                    _lstSanPhamDataFilterWithDiscount.Select(product => product).ToList().ForEach(w =>
                    {
                        // The rate codes match the ordinary loop. Keeping the bucket rules
                        // identical is what makes the later subtraction line up rate by rate.
                        int _vat5 = 5, _vat10 = 10, _vatKhongChiue = -1;
                        #region ================== TỔNG TIỀN THUẾ ==================
                        //================ Cộng tiền thuế của các dòng chiết khấu ================
                        if (w.C_VAT == _vat5 && w.C_TOTAL_VAT != null)
                            _tienThue5WithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue5WithDiscount), _tienthueformat)
                                                     + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_VAT), _tienthueformat);

                        if (w.C_VAT == 0 && w.C_TOTAL_VAT != null)
                            _tienThue0WithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue0WithDiscount), _tienthueformat)
                                                     + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_VAT), _tienthueformat);

                        if (w.C_VAT == _vat10 && w.C_TOTAL_VAT != null)
                            _tienThue10WithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue10WithDiscount), _tienthueformat)
                                                      + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_VAT), _tienthueformat);
                        #endregion

                        #region ==================== THÀNH TIỀN ====================
                        //================== Cộng thành tiền của các dòng chiết khấu ==================
                        if (w.C_VAT == _vatKhongChiue && w.C_MONEY != null)
                            _tienhhdvWithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdvWithDiscount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);

                        if (w.C_VAT == 0 && w.C_MONEY != null)
                            _tienhhdv0WithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv0WithDiscount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);

                        if (w.C_VAT == _vat5 && w.C_MONEY != null)
                            _tienhhdv5WithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv5WithDiscount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);

                        if (w.C_VAT == _vat10 && w.C_MONEY != null)
                            _tienhhdv10WithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv10WithDiscount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);

                        if (Publib._IsDecimal(w.C_VAT) && w.C_MONEY != null)
                            _tienhhdvXWithDiscount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdvXWithDiscount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);
                        #endregion

                        #region ======= TỔNG TIỀN MÔI TRƯỜNG + TỔNG ĐƠN GIÁ + THÀNH TIỀN TRƯỚC THUẾ + TỔNG TIỀN CHIẾT KHẤU =======
                        if (w.C_ENVIRONMENT_PROTECTION != null)
                            _totalEnviromentWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalEnviromentWithDisCount), _phiBVMT) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_ENVIRONMENT_PROTECTION), _phiBVMT);

                        if (w.C_PRICE != null)
                            _totalPriceWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalPriceWithDisCount), _dongiaformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_PRICE), _dongiaformat);

                        if (w.C_MONEY != null)
                            _totalMoneyWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalMoneyWithDisCount), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_MONEY), _thanhtienformat);

                        if (w.C_TOTAL_DISCOUNT != null)
                            _totalDiscountWithDisCount = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_totalDiscountWithDisCount), _tienchietkhauformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(w.C_TOTAL_DISCOUNT), _tienchietkhauformat);
                        #endregion
                    });
                }

                // Thành tiền sau khi trừ các dòng chiết khấu
                if (_tienhhdv != null || _tienhhdvWithDiscount != null)
                    _tienhhdv = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdvWithDiscount), _thanhtienformat);

                // Each rate's net amount is the ordinary sum minus the discount sum, both rounded.
                // The subtraction runs only when one side has a value, so a rate missing from both
                // loops stays null and later shows the placeholder. Example: 10% lines totalling
                // 1,000,000 and a 10% discount line of 100,000 leave _tienhhdv10 at 900,000. A
                // discount line with no ordinary line at that rate gives a negative value.
                if (_tienhhdv0 != null || _tienhhdv0WithDiscount != null)
                    _tienhhdv0 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv0), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv0WithDiscount), _thanhtienformat);


                if (_tienhhdv5 != null || _tienhhdv5WithDiscount != null)
                    _tienhhdv5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv5), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv5WithDiscount), _thanhtienformat);

                if (_tienhhdv10 != null || _tienhhdv10WithDiscount != null)
                    _tienhhdv10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv10), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv10WithDiscount), _thanhtienformat);

                if (_tienhhdvX != null || _tienhhdvXWithDiscount != null)
                    _tienhhdvX = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdvX), _thanhtienformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdvXWithDiscount), _thanhtienformat);


                // Tổng thuế
                if (_tienThue0 != null || _tienThue0WithDiscount != null)
                    _tienThue0 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue0), _tienthueformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue0WithDiscount), _tienthueformat);

                // For 5% and 10%, a stored tax total on the invoice (C_TOTAL_VAT5 or
                // C_TOTAL_VAT10) replaces the netted line sum. This happens only when some 5% or
                // 10% line or discount line exists; otherwise the bucket stays null even if the
                // invoice stores a value. Example: 5% line taxes summing to 49,999 with a stored
                // C_TOTAL_VAT5 of 50,000 show 50,000.
                if (_tienThue5 != null || _tienThue5WithDiscount != null)
                {
                    if (_oInvoiceModel.C_TOTAL_VAT5 != null)
                        _tienThue5 = NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_VAT5);
                    else
                        _tienThue5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue5), _tienthueformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue5WithDiscount), _tienthueformat);
                }

                if (_tienThue10 != null || _tienThue10WithDiscount != null)
                {
                    if (_oInvoiceModel.C_TOTAL_VAT10 != null)
                        _tienThue10 = NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_VAT10);
                    else
                        _tienThue10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue10), _tienthueformat) - NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue10WithDiscount), _tienthueformat);
                }

                // Total tax is the 5% amount plus the 10% amount; the 0% tax is not added. A
                // stored C_TOTAL_VAT on the invoice overrides it, rounded to the tax precision,
                // even when no 5% or 10% line exists.
                decimal? _tienThueTotal = null;
                if (_tienThue5 != null || _tienThue10 != null)
                    _tienThueTotal = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue5), _tienthueformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue10), _tienthueformat);

                if (_oInvoiceModel != null && _oInvoiceModel.C_TOTAL_VAT != null)
                    _tienThueTotal = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_VAT), _tienthueformat);

                // Tổng thành tiền
                decimal? _tienHHDVTotal = _tienhhdv;
                // Each per-rate gross total adds the net amount and the tax of the same rate, each
                // at its own precision. Example: a 10% net amount of 900,000 and 10% tax of 90,000
                // give _tienHHDVTotal10 = 990,000. The -1 gross total, _tienHHDVTotal, is just the
                // net amount, since no tax is kept for that code.
                decimal? _tienHHDVTotal0 = null;
                if (_tienhhdv0 != null || _tienThue0 != null)
                    _tienHHDVTotal0 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv0), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue0), _tienthueformat);

                decimal? _tienHHDVTotal5 = null;
                if (_tienhhdv5 != null || _tienThue5 != null)
                    _tienHHDVTotal5 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv5), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue5), _tienthueformat);

                decimal? _tienHHDVTotal10 = null;
                if (_tienhhdv10 != null || _tienThue10 != null)
                    _tienHHDVTotal10 = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienhhdv10), _thanhtienformat) + NumberUtils.Round(NumberUtils._attemptConvertDecimal(_tienThue10), _tienthueformat);

                // The VAT option list is filled the first time a row or the header needs it.
                // _dtlItem holds the option last matched; the header rate does its own lookup for
                // the first VAT line.
                List<objGennerateSelectBox> _lstVatSelect = new List<objGennerateSelectBox>();
                objGennerateSelectBox _dtlItem = new objGennerateSelectBox();

                #region ================ TỔNG TIỀN THUẾ ================
                // ================= Tổng tiền không chịu thuế ================= 
                string _stringTongThueKCT = vString._getValueToString(_oFormTypeModel.C_DISPLAY_NO_VAT);
                // _stringTongThueKCT, the form's C_DISPLAY_NO_VAT text, is the placeholder used
                // throughout wherever a value is absent or hidden. Comparisons against it below
                // also decide whether a currency suffix is added.
                string _tienhhdvTotalDisplay = "";
                // All four net-amount columns share one display rule. Null gives the placeholder.
                // A non-zero value is formatted and gets a space plus the currency code when
                // IsAddTotalNoVat is set. Zero stays a formatted zero, except on a DC_KHAC/KHAC
                // adjustment: there the column matching the first VAT line's rate shows the
                // invoice's C_TOTAL, and every other column shows the placeholder.
                if (_tienhhdv == null)
                    _tienhhdvTotalDisplay = _stringTongThueKCT;
                else
                {
                    _tienhhdvTotalDisplay = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienhhdv), _thanhtienformat);

                    // Only an exact zero can swap in C_TOTAL. A negative net amount, for example
                    // from a discount line larger than the ordinary lines, follows the non-zero
                    // branch and is shown as is, with the suffix rule of that branch.
                    if (_tienhhdv == 0)
                    {
                        // On this adjustment kind, the figure shown comes from C_TOTAL rather than
                        // from the zero sum. Example: first VAT line -1, C_TOTAL 2,000,000,
                        // currency VND and IsAddTotalNoVat set gives 2,000,000 VND. A negative
                        // C_TOTAL is shown without the currency code.
                        if (_oInvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _oInvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == -1)
                            {
                                _tienhhdvTotalDisplay = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL), _thanhtienformat);
                                if (_oSettings._oSystemPara.IsAddTotalNoVat && NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL) >= 0)
                                    _tienhhdvTotalDisplay = _tienhhdvTotalDisplay + " " + _oInvoiceModel.C_MONEY_TYPE;
                            }
                            else
                                _tienhhdvTotalDisplay = _stringTongThueKCT;
                        }
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalNoVat)
                            _tienhhdvTotalDisplay = _tienhhdvTotalDisplay + " " + _oInvoiceModel.C_MONEY_TYPE;
                    }
                }

                // The 0% net amount follows the same rule; its C_TOTAL fallback applies when the
                // first VAT line's rate is 0.
                string _tienhhdvTotalDisplay0 = "";
                if (_tienhhdv0 == null)
                    _tienhhdvTotalDisplay0 = _stringTongThueKCT;
                else
                {
                    _tienhhdvTotalDisplay0 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienhhdv0), _thanhtienformat);

                    if (_tienhhdv0 == 0)
                    {
                        if (_oInvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _oInvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            // Unlike the -1 check, the 0, 5 and 10 checks first require a non-null
                            // C_VAT. This keeps a first VAT line without a rate, including the
                            // empty model, from ever selecting the 0% column.
                            if (_dtlVATNotNull.C_VAT != null && NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == 0)
                            {
                                _tienhhdvTotalDisplay0 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL), _thanhtienformat);
                                if (_oSettings._oSystemPara.IsAddTotalNoVat && NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL) >= 0)
                                    _tienhhdvTotalDisplay0 = _tienhhdvTotalDisplay0 + " " + _oInvoiceModel.C_MONEY_TYPE;

                                // For the single seller tax code compared here, this zero-rate
                                // adjustment case also sets the pre-tax total, which is formatted
                                // further down, to 0. Every other seller keeps C_TOTAL.
                                if (vString._getValueToString(_oUnit.C_TAX_CODE) == "5400498117")
                                {
                                    _tongTienThanhToan = 0;
                                }
                            }
                            else
                                _tienhhdvTotalDisplay0 = _stringTongThueKCT;
                        }
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalNoVat)
                            _tienhhdvTotalDisplay0 = _tienhhdvTotalDisplay0 + " " + _oInvoiceModel.C_MONEY_TYPE;
                    }
                }

                // The 5% net amount follows the same rule; its C_TOTAL fallback applies when the
                // first VAT line's rate is 5.
                string _tienhhdvTotalDisplay5 = "";
                if (_tienhhdv5 == null)
                    _tienhhdvTotalDisplay5 = _stringTongThueKCT;
                else
                {
                    _tienhhdvTotalDisplay5 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienhhdv5), _thanhtienformat);

                    if (_tienhhdv5 == 0)
                    {
                        if (_oInvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _oInvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_dtlVATNotNull.C_VAT != null && NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == 5)
                            {
                                _tienhhdvTotalDisplay5 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL), _thanhtienformat);
                                if (_oSettings._oSystemPara.IsAddTotalNoVat && NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL) >= 0)
                                    _tienhhdvTotalDisplay5 = _tienhhdvTotalDisplay5 + " " + _oInvoiceModel.C_MONEY_TYPE;
                            }
                            else
                                _tienhhdvTotalDisplay5 = _stringTongThueKCT;
                        }
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalNoVat)
                            _tienhhdvTotalDisplay5 = _tienhhdvTotalDisplay5 + " " + _oInvoiceModel.C_MONEY_TYPE;
                    }
                }

                // The 10% net amount follows the same rule; its C_TOTAL fallback applies when the
                // first VAT line's rate is 10.
                string _tienhhdvTotalDisplay10 = "";
                if (_tienhhdv10 == null)
                    _tienhhdvTotalDisplay10 = _stringTongThueKCT;
                else
                {
                    _tienhhdvTotalDisplay10 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienhhdv10), _thanhtienformat);

                    if (_tienhhdv10 == 0)
                    {
                        if (_oInvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _oInvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_dtlVATNotNull.C_VAT != null && NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == 10)
                            {
                                _tienhhdvTotalDisplay10 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL), _thanhtienformat);
                                if (_oSettings._oSystemPara.IsAddTotalNoVat && NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL) >= 0)
                                    _tienhhdvTotalDisplay10 = _tienhhdvTotalDisplay10 + " " + _oInvoiceModel.C_MONEY_TYPE;
                            }
                            else
                                _tienhhdvTotalDisplay10 = _stringTongThueKCT;
                        }
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalNoVat)
                            _tienhhdvTotalDisplay10 = _tienhhdvTotalDisplay10 + " " + _oInvoiceModel.C_MONEY_TYPE;
                    }
                }

                // ======================= Tổng tiền trước thuế ======================= 
                string _tongTienTruocThueDisplay = "";
                // The pre-tax total display comes straight from the invoice's C_TOTAL (or 0 if the
                // seller rule above applied), not from the line sums. The currency suffix follows
                // IsAddTotalNoVat.
                if (_tongTienThanhToan == null)
                    _tongTienTruocThueDisplay = _stringTongThueKCT;
                else
                {
                    _tongTienTruocThueDisplay = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tongTienThanhToan), _thanhtienformat);
                    if (_oSettings._oSystemPara.IsAddTotalNoVat)
                        _tongTienTruocThueDisplay = _tongTienTruocThueDisplay + " " + _oInvoiceModel.C_MONEY_TYPE;
                }
                #endregion

                // The 0% tax is shown only when a 0% line exists. The suffix is added for zero and
                // positive values, so a 0% line with zero tax can read 0 VND when IsAddTotalVat is
                // set.
                string _tienThueDisplay0 = "";
                if (_dataGTGTVat0 != null && _tienThue0 != null)
                {
                    _tienThueDisplay0 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienThue0), _tienthueformat);

                    if (_oSettings._oSystemPara.IsAddTotalVat && _tienThue0 >= 0)
                        _tienThueDisplay0 = _tienThueDisplay0 + " " + _oInvoiceModel.C_MONEY_TYPE;
                }
                else
                    _tienThueDisplay0 = _stringTongThueKCT;

                // The 5% tax display works as follows. A positive amount is formatted and may get
                // the suffix. Zero or negative stays a formatted value without suffix, except on a
                // DC_KHAC/KHAC adjustment: there a first VAT line of 5 shows the stored
                // C_TOTAL_VAT5, and any other first rate shows the placeholder. Null always shows
                // the placeholder.
                string _tienThueDisplay5 = "";
                if (_tienThue5 != null)
                {
                    _tienThueDisplay5 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienThue5), _tienthueformat);
                    if (_tienThue5 > 0)
                    {
                        if (_oSettings._oSystemPara.IsAddTotalVat && _tienThue5 > 0)
                            _tienThueDisplay5 = _tienThueDisplay5 + " " + _oInvoiceModel.C_MONEY_TYPE;
                    }
                    else
                    {
                        if (_oInvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _oInvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_dtlVATNotNull.C_VAT != null && NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == 5)
                            {
                                _tienThueDisplay5 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_VAT5), _tienthueformat);

                                if (_oSettings._oSystemPara.IsAddTotalVat && NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_VAT5) >= 0)
                                    _tienThueDisplay5 = _tienThueDisplay5 + " " + _oInvoiceModel.C_MONEY_TYPE;
                            }
                            else
                                _tienThueDisplay5 = _stringTongThueKCT;
                        }
                    }
                }
                else
                    _tienThueDisplay5 = _stringTongThueKCT;

                // The 10% tax uses the same rules as the 5% column, with rate 10 and
                // C_TOTAL_VAT10.
                string _tienThueDisplay10 = "";
                if (_tienThue10 == null)
                    _tienThueDisplay10 = _stringTongThueKCT;
                else
                {
                    _tienThueDisplay10 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienThue10), _tienthueformat);

                    if (_tienThue10 > 0)
                    {
                        if (_oSettings._oSystemPara.IsAddTotalVat && _tienThue10 > 0)
                            _tienThueDisplay10 = _tienThueDisplay10 + " " + _oInvoiceModel.C_MONEY_TYPE;
                    }
                    else
                    {
                        if (_oInvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _oInvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_dtlVATNotNull.C_VAT != null && NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == 10)
                            {
                                _tienThueDisplay10 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_VAT10), _tienthueformat);

                                if (_oSettings._oSystemPara.IsAddTotalVat && NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_VAT10) >= 0)
                                    _tienThueDisplay10 = _tienThueDisplay10 + " " + _oInvoiceModel.C_MONEY_TYPE;
                            }
                            else
                                _tienThueDisplay10 = _stringTongThueKCT;
                        }
                    }
                }

                // The total tax display starts from _tienThueTotal and falls back to the
                // placeholder in two cases. One is when the only rated line is a -1 line and the
                // total is zero. The other is when all three rate columns already show the
                // placeholder and the invoice stores no C_TOTAL_VAT. The suffix goes only on a
                // real number, which is why that check comes last.
                string _tienhhdvTotalDisplayIncludeTax = "";
                if (_tienThueTotal == null)
                    _tienhhdvTotalDisplayIncludeTax = _stringTongThueKCT; // không chịu thuế
                else
                {
                    _tienhhdvTotalDisplayIncludeTax = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienThueTotal), _tienthueformat);

                    // Count == 1 means exactly one named line has any rate at all. With two -1
                    // lines, or a -1 line plus another rate, this fallback does not apply.
                    if (_dataVATNotNull != null && _dataVATNotNull.Count == 1 && _dtlVATNotNull != null && _dtlVATNotNull.C_VAT == -1)
                    {
                        if (_tienThueTotal == 0)
                            _tienhhdvTotalDisplayIncludeTax = _stringTongThueKCT;// không chịu thuế
                    }

                    if (_tienThueDisplay0 == _stringTongThueKCT && _tienThueDisplay5 == _stringTongThueKCT && _tienThueDisplay10 == _stringTongThueKCT && _oInvoiceModel.C_TOTAL_VAT == null)
                        _tienhhdvTotalDisplayIncludeTax = _stringTongThueKCT;

                    if (_oSettings._oSystemPara.IsAddTotalVat && _tienhhdvTotalDisplayIncludeTax != _stringTongThueKCT)
                        _tienhhdvTotalDisplayIncludeTax = _tienhhdvTotalDisplayIncludeTax + " " + _oInvoiceModel.C_MONEY_TYPE;
                }

                // The -1 gross total is formatted at the payment precision. In the zero-adjustment
                // fallback it reads C_TOTAL at the total precision instead. Its suffix follows
                // IsAddTotalPayment rather than the tax flags.
                string _tongThuetong = "";
                if (_tienHHDVTotal == null)
                    _tongThuetong = _stringTongThueKCT;
                else
                {
                    _tongThuetong = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienHHDVTotal), _tongtienarformat);

                    if (_tienHHDVTotal == 0)
                    {
                        if (_oInvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _oInvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == -1)
                            {
                                _tongThuetong = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL), _tongtienformat);
                                if (_oSettings._oSystemPara.IsAddTotalPayment && NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL) >= 0)
                                    _tongThuetong = _tongThuetong + " " + _oInvoiceModel.C_MONEY_TYPE;
                            }
                            else
                                _tongThuetong = _stringTongThueKCT;
                        }
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalPayment)
                            _tongThuetong = _tongThuetong + " " + _oInvoiceModel.C_MONEY_TYPE;
                    }
                }

                // The 0% gross total follows the same pattern. Its fallback shows C_TOTAL alone,
                // because the zero rate adds no tax.
                string _tongThuetongOpenTaxSupplier = "";
                if (_tienHHDVTotal0 == null)
                    _tongThuetongOpenTaxSupplier = _stringTongThueKCT;
                else
                {
                    _tongThuetongOpenTaxSupplier = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienHHDVTotal0), _tongtienarformat);

                    if (_tienHHDVTotal0 == 0)
                    {
                        if (_oInvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _oInvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_dtlVATNotNull.C_VAT != null && NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == 0)
                            {
                                _tongThuetongOpenTaxSupplier = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL), _tongtienformat);
                                if (_oSettings._oSystemPara.IsAddTotalPayment && NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL) >= 0)
                                    _tongThuetongOpenTaxSupplier = _tongThuetongOpenTaxSupplier + " " + _oInvoiceModel.C_MONEY_TYPE;
                            }
                            else
                                _tongThuetongOpenTaxSupplier = _stringTongThueKCT;
                        }
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalPayment)
                            _tongThuetongOpenTaxSupplier = _tongThuetongOpenTaxSupplier + " " + _oInvoiceModel.C_MONEY_TYPE;
                    }
                }

                // In the 5% zero-adjustment fallback, the gross total is rebuilt as C_TOTAL plus
                // the stored C_TOTAL_VAT5, and _tienHHDVTotal5 is overwritten before formatting.
                // Example: C_TOTAL 1,000,000 and C_TOTAL_VAT5 50,000 show 1,050,000.
                string _tongThuetongOpenTaxSupplier5 = "";
                if (_tienHHDVTotal5 == null)
                    _tongThuetongOpenTaxSupplier5 = _stringTongThueKCT;
                else
                {
                    _tongThuetongOpenTaxSupplier5 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienHHDVTotal5), _tongtienarformat);

                    if (_tienHHDVTotal5 == 0)
                    {
                        if (_oInvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _oInvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_dtlVATNotNull.C_VAT != null && NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == 5)
                            {
                                _tienHHDVTotal5 = NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL) + NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_VAT5);
                                _tongThuetongOpenTaxSupplier5 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienHHDVTotal5), _tongtienformat);
                                // The suffix test uses the rebuilt sum, so a negative result is
                                // shown without the currency code.
                                if (_oSettings._oSystemPara.IsAddTotalPayment && _tienHHDVTotal5 >= 0)
                                    _tongThuetongOpenTaxSupplier5 = _tongThuetongOpenTaxSupplier5 + " " + _oInvoiceModel.C_MONEY_TYPE;
                            }
                            else
                                _tongThuetongOpenTaxSupplier5 = _stringTongThueKCT;
                        }
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalPayment)
                            _tongThuetongOpenTaxSupplier5 = _tongThuetongOpenTaxSupplier5 + " " + _oInvoiceModel.C_MONEY_TYPE;
                    }
                }

                // The 10% gross total mirrors the 5% column, rebuilding from C_TOTAL plus
                // C_TOTAL_VAT10 in the zero-adjustment fallback.
                string _tongThuetongOpenTaxSupplier10 = "";
                if (_tienHHDVTotal10 == null)
                    _tongThuetongOpenTaxSupplier10 = _stringTongThueKCT;
                else
                {
                    _tongThuetongOpenTaxSupplier10 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienHHDVTotal10), _tongtienarformat);

                    if (_tienHHDVTotal10 == 0)
                    {
                        if (_oInvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _oInvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                        {
                            if (_dtlVATNotNull.C_VAT != null && NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == 10)
                            {
                                _tienHHDVTotal10 = NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL) + NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_VAT10);
                                _tongThuetongOpenTaxSupplier10 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tienHHDVTotal10), _tongtienformat);
                                if (_oSettings._oSystemPara.IsAddTotalPayment && _tienHHDVTotal10 >= 0)
                                    _tongThuetongOpenTaxSupplier10 = _tongThuetongOpenTaxSupplier10 + " " + _oInvoiceModel.C_MONEY_TYPE;
                            }
                            else
                                _tongThuetongOpenTaxSupplier10 = _stringTongThueKCT;
                        }
                    }
                    else
                    {
                        if (_oSettings._oSystemPara.IsAddTotalPayment)
                            _tongThuetongOpenTaxSupplier10 = _tongThuetongOpenTaxSupplier10 + " " + _oInvoiceModel.C_MONEY_TYPE;
                    }
                }

                // ================= Tổng tiền thanh toán ====================
                string _tongTienThanhToanDisplay = "";
                // The payment total comes from C_TOTAL_PAYMENT and feeds both
                // total_amount_with_vat and total_payment in the JSON. The suffix is skipped
                // whenever the placeholder is shown.
                if (_tongTienThanhToanChu == null)
                    _tongTienThanhToanDisplay = _stringTongThueKCT;
                else
                {
                    _tongTienThanhToanDisplay = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tongTienThanhToanChu), _tongtienarformat);
                    if (_tongTienThanhToanChu == 0 && _oInvoiceModel.C_TOTAL_PAYMENT == null)
                        _tongTienThanhToanDisplay = _stringTongThueKCT;

                    if (_oSettings._oSystemPara.IsAddTotalPayment && _tongTienThanhToanDisplay != _stringTongThueKCT)
                        _tongTienThanhToanDisplay = _tongTienThanhToanDisplay + " " + _oInvoiceModel.C_MONEY_TYPE;
                }

                // For the one seller tax code compared here, a DC_KHAC/KHAC adjustment that stores
                // neither C_TOTAL nor C_TOTAL_PAYMENT shows an empty payment total instead of the
                // placeholder.
                if (_oInvoiceModel.C_TOTAL == null && _oInvoiceModel.C_TOTAL_PAYMENT == null)
                {
                    if (_oInvoiceModel.C_ADJUSTED_FORM == "DC_KHAC" && _oInvoiceModel.C_ADJUSTED_TYPE == "KHAC")
                    {
                        if (_oUnit.C_TAX_CODE == "0313812835")
                            _tongTienThanhToanDisplay = "";
                    }
                }

                // ================= Số tiền viết bằng chữ ====================
                string _tienBangChu = "";
                // The amount in words prefers the stored C_TOTAL_PAYMENT_WORD. It is read twice:
                // once to test for the special zero word, and once as the text to capitalize.
                string _tienBangChuGoc = vString._getValueToString(_oInvoiceModel.C_TOTAL_PAYMENT_WORD);
                string _docTien = vString._getValueToString(_oInvoiceModel.C_TOTAL_PAYMENT_WORD);
                // The test runs after ToLower, so "Không" also matches. The adjustment_type check
                // limits the placeholder swap to type 5; on any other invoice the word is kept and
                // capitalized.
                if (_docTien.ToLower() == "không" && _oInvoiceModel.adjustment_type == "5")
                    _tienBangChu = _stringTongThueKCT;
                else
                {
                    if (vString._getValueToString(_docTien) != "")
                    {
                        // Only the first character changes case; the rest keeps its case, so "một
                        // triệu đồng" becomes "Một triệu đồng". The non-empty check above is what
                        // makes Substring(0, 1) valid.
                        string _vietHoa = vString._getValueToString(_tienBangChuGoc).Substring(0, 1).ToUpper() + vString._getValueToString(_tienBangChuGoc).Substring(1);
                        _tienBangChu = vString._getValueToString(_vietHoa);
                        if (_oInvoiceModel.C_MONEY_TYPE == "VND" || vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) == "")
                            _tienBangChu = vString._getValueToString(_vietHoa);
                    }
                    else
                    {
                        // With no stored text, the words are generated from the payment total.
                        // They are used only for VND or an empty currency, with " đồng chẵn."
                        // appended. For any other currency _tienBangChu stays empty.
                        _docTien = Publib._docTienBangChu(NumberUtils._attemptConvertDecimal(_tongTienThanhToanChu), _oSettings);
                        if (vString._getValueToString(_docTien) != "")
                        {
                            string _vietHoaDoc = vString._getValueToString(_docTien).Substring(0, 1).ToUpper() + vString._getValueToString(_docTien).Substring(1);
                            if (_oInvoiceModel.C_MONEY_TYPE == "VND" || vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE) == "")
                                _tienBangChu = vString._getValueToString(_vietHoaDoc) + " đồng chẵn.";
                        }
                    }
                }

                // This builds one display row per item, made entirely of strings. Numbers are
                // formatted with the same culture and per-field precisions as the totals.
                List<objGoodsRelateInvoice> lstReport = new List<objGoodsRelateInvoice>();

                #region ========= LẤY DANH SÁCH THÔNG TIN SẢN PHẨM CỦA INVOICE =========
                // Rows are emitted sorted by C_ORDER, not in list order, and the JSON order array
                // keeps that sequence.
                foreach (GoodsRelateInvoiceModel _item in _lstSanPham.Where(p => vString._getValueToString(p.C_GOODS_CODE) != "" || vString._getValueToString(p.C_GOODS_NAME) != "").OrderBy(p => p.C_ORDER))
                {
                    objGoodsRelateInvoice _obj = new objGoodsRelateInvoice();
                    #region ================ GÁN GIÁ TRỊ ================
                    // Row numbers appear only on named lines; a row without a name gets an empty
                    // STT.
                    if (vString._getValueToString(_item.C_GOODS_NAME) != "")
                        _obj.STT = vString._getValueToString(_item.C_STT);
                    else
                        _obj.STT = "";

                    // ORDER keeps the raw C_ORDER value for the JSON's order field, next to the
                    // display STT.
                    _obj.ORDER = _item.C_ORDER;

                    // The row's VAT rate text is set by rate. -1 shows the placeholder, or empty
                    // text on a discount line, where C_IS_DISCOUNT is the text true in any case.
                    // Decimal rates and the codes -2 and 7 take the label of a matching VAT
                    // option. Any other integer rate is printed as the integer. A null rate is not
                    // assigned here.
                    if (NumberUtils._attemptConvertInt(_item.C_VAT) == -1)
                    {
                        _obj.THUE_SUAT_GTGT_ITEM = _stringTongThueKCT;
                        if (vString._getValueToString(_item.C_IS_DISCOUNT).ToUpper() == "TRUE")
                            _obj.THUE_SUAT_GTGT_ITEM = ""; // Nếu là dòng chiết khấu thì không hiển thị
                    }
                    else
                    {
                        if (_item.C_VAT != null && NumberUtils._attemptConvertInt(_item.C_VAT) != -1)
                        {
                            if (Publib._IsDecimal(_item.C_VAT) || NumberUtils._attemptConvertInt(_item.C_VAT) == -2 || NumberUtils._attemptConvertInt(_item.C_VAT) == 7)
                            {
                                // The formatted rate is compared with each option's C_NOTE after
                                // dots and commas are stripped from both, so the match works under
                                // either culture. For example, a note of 3,5 matches a rate
                                // formatted as 3.5, since both compare as 35. Rate 7 instead
                                // matches a note of 7 or one that strips to 70, such as 7.0. When
                                // no option matches, the formatted number stays as the rate text.
                                _obj.THUE_SUAT_GTGT_ITEM = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_VAT), _vatformat);
                                _lstVatSelect = vSelectBox._loadVAT(_oSettings, _lstVatSelect);

                                if (NumberUtils._attemptConvertInt(_item.C_VAT) == 7)
                                    _dtlItem = _lstVatSelect.Where(p => p.C_NOTE.Replace(".", "").Replace(",", "") == "7" || p.C_NOTE.Replace(".", "").Replace(",", "") == "70")
                                                            .FirstOrDefault();
                                else
                                    _dtlItem = _lstVatSelect.Where(p => p.C_NOTE.Replace(".", "").Replace(",", "") == _obj.THUE_SUAT_GTGT_ITEM.Replace(".", "").Replace(",", ""))
                                                            .FirstOrDefault();


                                if (_dtlItem != null)
                                    _obj.THUE_SUAT_GTGT_ITEM = _dtlItem.C_NAME;
                            }
                            else
                            {
                                if (vString._getValueToString(_item.C_IS_DISCOUNT).ToUpper() == "TRUE")
                                    _obj.THUE_SUAT_GTGT_ITEM = "";// Nếu là dòng chiết khấu thì không hiển thị
                                else
                                {
                                    if (_item.C_VAT == null)
                                        _obj.THUE_SUAT_GTGT_ITEM = "";
                                    else
                                        _obj.THUE_SUAT_GTGT_ITEM = NumberUtils._attemptConvertInt(_item.C_VAT).ToString();
                                }
                            }

                            // ============== hiển thị phần trăm =============
                            if (vString._getValueToString(_obj.THUE_SUAT_GTGT_ITEM) != "" && _oSettings._oSystemPara.IsDisplayPercentVat)
                            {
                                // The percent sign is appended only to a non-empty rate text and
                                // only when IsDisplayPercentVat is set. The -1 placeholder branch
                                // never reaches this step.
                                _obj.THUE_SUAT_GTGT_ITEM += "%";
                            }
                        }
                    }


                    // Per-row tax and gross amounts become empty strings when the line value is
                    // null. The currency suffix is controlled separately for each, by
                    // IsAddTotalVatProduct and IsAddTotalPaymentProduct.
                    if (_oSettings._oSystemPara.IsAddTotalVatProduct)
                        _obj.TIEN_THUE_GTGT_ITEM = _item.C_TOTAL_VAT != null ? ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_TOTAL_VAT), _tienthueformat) + " " + _oInvoiceModel.C_MONEY_TYPE : "";
                    else
                        _obj.TIEN_THUE_GTGT_ITEM = _item.C_TOTAL_VAT != null ? ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_TOTAL_VAT), _tienthueformat) : "";

                    if (_oSettings._oSystemPara.IsAddTotalPaymentProduct)
                        _obj.THANH_TIEN_GTGT_ITEM = _item.C_TOTAL_PAYMENT != null ? ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_TOTAL_PAYMENT), _tongtienformat) + " " + _oInvoiceModel.C_MONEY_TYPE : "";
                    else
                        _obj.THANH_TIEN_GTGT_ITEM = _item.C_TOTAL_PAYMENT != null ? ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_TOTAL_PAYMENT), _tongtienformat) : "";

                    // The goods code is filled only when the form is not a sample-invoice form
                    // (IsHoaDonMau false). The meter-change check further down compares against
                    // this field, so on sample forms it never matches a row.
                    if (_oFormTypeModel.IsHoaDonMau == false)
                        _obj.MA_HANG_HOA = vString._getValueToString(_item.C_GOODS_CODE);

                    // For goods/service increase or decrease adjustments, the row shows
                    // C_GOODS_NAME_DIEUCHINH instead of the line's own name.
                    if (_oInvoiceModel.C_ADJUSTED_FORM == "DC_GIAM" && _oInvoiceModel.C_ADJUSTED_TYPE == "HANGHOA_DICHVU"
                        || _oInvoiceModel.C_ADJUSTED_FORM == "DC_TANG" && _oInvoiceModel.C_ADJUSTED_TYPE == "HANGHOA_DICHVU")
                        _obj.TEN_HANG_HOA = vString._getValueToString(_item.C_GOODS_NAME_DIEUCHINH);
                    else
                        _obj.TEN_HANG_HOA = vString._getValueToString(_item.C_GOODS_NAME);

                    _obj.DON_VI_TINH = vString._getValueToString(_item.C_CAL_UNIT);

                    // With IsDisplayNoVat set, blank unit, quantity, environment fee, price and
                    // amount fields are filled with the placeholder instead of being left empty.
                    if (_oSettings._oSystemPara.IsDisplayNoVat && _obj.DON_VI_TINH == "")
                        _obj.DON_VI_TINH = _stringTongThueKCT;

                    // The quantity uses the quantity precision; a null quantity gives an empty
                    // string, which the IsDisplayNoVat step below may replace.
                    _obj.SO_LUONG = _item.C_NUMBER != null ? ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_NUMBER), _soluongformat) : "";

                    if (_oSettings._oSystemPara.IsDisplayNoVat && _obj.SO_LUONG == "")
                        _obj.SO_LUONG = _stringTongThueKCT;

                    // The per-line exchange rate uses the same TY_GIA precision as the
                    // invoice-level rate.
                    _obj.TY_GIA_HANG_HOA = _item.C_EXCHANG_RATE_GOODS != null ? ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_EXCHANG_RATE_GOODS), _tigiangtformat) : "";

                    // A transaction date equal to DateTime.MinValue is treated like no date and
                    // leaves the field unset.
                    if (_item.C_TRANSACTION_DATE != null && _item.C_TRANSACTION_DATE != DateTime.MinValue)
                        _obj.NGAY_GIAO_DICH = _item.C_TRANSACTION_DATE.Value.ToString("dd/MM/yyyy");

                    // The total quantity counts lines with a non-zero price, plus the one goods
                    // code named here even at zero price. Each quantity is rounded to the quantity
                    // precision before summing. The value is the same for every row and is
                    // recomputed for each. Example: a quantity of 2 at price 10 and a quantity of
                    // 3 at price 0 give 2.
                    decimal _tongsoluong = NumberUtils._attemptConvertDecimal(_lstSanPham.Where(p => NumberUtils._attemptConvertDecimal(p.C_PRICE) != 0 || p.C_GOODS_CODE == "KM_0801205601")
                                         .Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_NUMBER), _soluongformat)));

                    // An empty formatted total falls back to the placeholder.
                    _obj.TONG_ĐN_TT = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_tongsoluong), _soluongformat);
                    if (_obj.TONG_ĐN_TT == "")
                        _obj.TONG_ĐN_TT = _stringTongThueKCT;

                    // The invoice-level environment fee, not the line's own
                    // C_ENVIRONMENT_PROTECTION, is written into every row.
                    _obj.PHI_BAO_VE_MOI_TRUONG = _oInvoiceModel.C_TOTAL_ENVIRONMENT_PROTECTION != null ? ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_ENVIRONMENT_PROTECTION), _phiBVMT) : "";

                    if (_oSettings._oSystemPara.IsDisplayNoVat && _obj.PHI_BAO_VE_MOI_TRUONG == "")
                        _obj.PHI_BAO_VE_MOI_TRUONG = _stringTongThueKCT;

                    // By default the meter indices are copied as text; the two blocks below may
                    // overwrite them.
                    _obj.CHI_SO_CU = vString._getValueToString(_item.C_PREVIOUS_INDEX);
                    _obj.CHI_SO_MOI = vString._getValueToString(_item.C_CURRENT_INDEX);

                    /* Hiển thị chỉ số cũ và chỉ số mới khi _oSettings._oSystemPara.IsIndexText = false*/
                    if (_oSettings._oSystemPara.IsIndexText == false)
                    {
                        // When IsIndexText is false and a THAY_DOI_CONG_TO line exists, every row
                        // shows old -> new readings from the first two lines of the name-filtered
                        // list, and the THAY_DOI_CONG_TO row loses its name. The first line fills
                        // the previous-index column and the second fills the current-index column.
                        // With fewer than two named lines, the current-index column keeps the
                        // row's own reading.
                        List<GoodsRelateInvoiceModel> _lstItemIndexChangeClock = _lstSanPham.Where(p => vString._getValueToString(p.C_GOODS_CODE) == "THAY_DOI_CONG_TO").ToList();
                        if (_lstItemIndexChangeClock != null && _lstItemIndexChangeClock.Count > 0)
                        {
                            if (_obj.MA_HANG_HOA == "THAY_DOI_CONG_TO")
                                _obj.TEN_HANG_HOA = "";

                            _obj.CHI_SO_CU = vString._getValueToString(_lstSanPham[0].C_PREVIOUS_INDEX) + " -> " + vString._getValueToString(_lstSanPham[0].C_CURRENT_INDEX);
                            if (_lstSanPham.Count > 1)
                                _obj.CHI_SO_MOI = vString._getValueToString(_lstSanPham[1].C_PREVIOUS_INDEX) + " -> " + vString._getValueToString(_lstSanPham[1].C_CURRENT_INDEX);
                        }
                    }

                    // When C_IS_CHANGE_CLOCK_CODE converts to true, both indices are rewritten in
                    // arrow form from the row's own values. The current index always starts from
                    // 1, so a current index of 250 shows 1 -> 250. A null index gives an empty
                    // field. This runs after the block above and overrides it.
                    if (NumberUtils._attemptConvertBool(_oInvoiceModel.C_IS_CHANGE_CLOCK_CODE))
                    {
                        if (_item.C_PREVIOUS_INDEX != null)
                            _obj.CHI_SO_CU = vString._getValueToString(_item.C_PREVIOUS_INDEX) + " -> " + vString._getValueToString(_item.C_PREVIOUS_INDEX);
                        else
                            _obj.CHI_SO_CU = "";

                        if (_item.C_CURRENT_INDEX != null)
                            _obj.CHI_SO_MOI = "1 -> " + vString._getValueToString(_item.C_CURRENT_INDEX);
                        else
                            _obj.CHI_SO_MOI = "";
                    }

                    // The multiplier factor and the real export and import quantities all use the
                    // quantity precision.
                    _obj.HE_SO_NHAN = _item.C_FACTOR != null ? ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_FACTOR), _soluongformat) : "";
                    _obj.BO_CS = vString._getValueToString(_item.C_METER_NAME);
                    // Order number, item number, country of origin, lot and expiry date pass
                    // through as text with no formatting.
                    _obj.SO_DON_HANG = vString._getValueToString(_item.C_PO_NO);
                    _obj.SO_ITEMS_NUMBER = vString._getValueToString(_item.C_ITEMS_NUMBER);
                    _obj.SO_LUONG_THUC_XUAT = _item.C_NUMBER_REAL_EXPORT != null ? ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_NUMBER_REAL_EXPORT), _soluongformat) : "";
                    _obj.SO_LUONG_THUC_NHAP = _item.C_NUMBER_REAL_IMPORT != null ? ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_NUMBER_REAL_IMPORT), _soluongformat) : "";

                    _obj.NUOC_SAN_XUAT = vString._getValueToString(_item.C_MADE_IN_NAME);
                    _obj.LO = vString._getValueToString(_item.C_LOT);
                    _obj.HAN_DUNG = vString._getValueToString(_item.C_EXPIRY_DATE);

                    // IsAddPrice adds the currency suffix to both the price and the price after
                    // discount; a null price gives an empty string.
                    if (_oSettings._oSystemPara.IsAddPrice)
                        _obj.DON_GIA = _item.C_PRICE == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_PRICE), _dongiaformat) + " " + _oInvoiceModel.C_MONEY_TYPE;
                    else
                        _obj.DON_GIA = _item.C_PRICE == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_PRICE), _dongiaformat);

                    if (_oSettings._oSystemPara.IsDisplayNoVat && _obj.DON_GIA == "")
                        _obj.DON_GIA = _stringTongThueKCT;

                    if (_oSettings._oSystemPara.IsAddPrice)
                        _obj.DON_GIA_SAU_CK = _item.C_PRICE_AFTER_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_PRICE_AFTER_DISCOUNT), _dongiaformat) + " " + _oInvoiceModel.C_MONEY_TYPE;
                    else
                        _obj.DON_GIA_SAU_CK = _item.C_PRICE_AFTER_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_PRICE_AFTER_DISCOUNT), _dongiaformat);

                    // The row amount is shown net of the line's own discount: C_MONEY 1,000,000
                    // with C_TOTAL_DISCOUNT 50,000 shows 950,000. The null test is on C_MONEY
                    // only.
                    if (_oSettings._oSystemPara.IsAddMoney)
                        _obj.THANH_TIEN = _item.C_MONEY == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_MONEY) - NumberUtils._attemptConvertDecimal(_item.C_TOTAL_DISCOUNT), _thanhtienformat) + " " + _oInvoiceModel.C_MONEY_TYPE;
                    else
                        _obj.THANH_TIEN = _item.C_MONEY == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_MONEY) - NumberUtils._attemptConvertDecimal(_item.C_TOTAL_DISCOUNT), _thanhtienformat);

                    if (_oSettings._oSystemPara.IsDisplayNoVat && _obj.THANH_TIEN == "")
                        _obj.THANH_TIEN = _stringTongThueKCT;

                    // For a seller in the DIEN-NUOC group, a line with an explicit zero price has
                    // its quantity and amount blanked, except for the one goods code named here.
                    // The explicit null check keeps a missing price from counting as zero. This
                    // runs after the IsDisplayNoVat fill-ins, so those fields end up empty rather
                    // than showing the placeholder.
                    if (_oUnit.C_GROUP_UNIT_CODE == "DIEN-NUOC" && NumberUtils._attemptConvertDecimal(_item.C_PRICE) == 0 && _item.C_PRICE != null)
                    {
                        if (_item.C_GOODS_CODE != "KM_0801205601")
                        {
                            _obj.SO_LUONG = "";
                            _obj.THANH_TIEN = "";
                        }
                    }

                    _obj.CHIET_KHAU_TUNG_SP = _item.C_TOTAL_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_TOTAL_DISCOUNT), _tienchietkhauformat);
                    _obj.TY_LE_CK_ITEM = _item.C_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_item.C_DISCOUNT), _tylechietkhauformat);
                    #endregion

                    lstReport.Add(_obj);
                }
                #endregion


                #region ============= THUẾ SUẤT (header) =============
                // The header rate comes from the first VAT line, using the same branch layout as
                // the row rate text. A null or -1 rate shows the placeholder, or empty text when
                // that line is a discount line.
                string _hienThue = "";
                if (_dtlVATNotNull.C_VAT == null || NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == -1)
                {
                    _hienThue = _stringTongThueKCT;
                    if (vString._getValueToString(_dtlVATNotNull.C_IS_DISCOUNT).ToUpper() == "TRUE")
                        _hienThue = ""; // Nếu là dòng chiết khấu thì không hiển thị
                }
                else
                {
                    if (_dtlVATNotNull.C_VAT != null && NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) != -1)
                    {
                        if (Publib._IsDecimal(_dtlVATNotNull.C_VAT) || NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == -2
                            || NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == 7)
                        {
                            // For decimal rates and the codes -2 and 7, the header looks up the
                            // VAT option matching the first VAT line, the same way the item loop
                            // does for each row.
                            _lstVatSelect = vSelectBox._loadVAT(_oSettings, _lstVatSelect);
                            string _vatHeaderDisplay = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_dtlVATNotNull.C_VAT), _vatformat);
                            if (NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT) == 7)
                                _dtlItem = _lstVatSelect.Where(p => p.C_NOTE.Replace(".", "").Replace(",", "") == "7" || p.C_NOTE.Replace(".", "").Replace(",", "") == "70")
                                                        .FirstOrDefault();
                            else
                                _dtlItem = _lstVatSelect.Where(p => p.C_NOTE.Replace(".", "").Replace(",", "") == _vatHeaderDisplay.Replace(".", "").Replace(",", ""))
                                                        .FirstOrDefault();

                            if (_dtlItem != null)
                            {
                                // For 3.5 and 7, a trailing % in the option name is cut off so
                                // that the percent step below decides whether one is shown; 3.5
                                // also gets a leading space. Example: an option name of 7% becomes
                                // 7, and then 7% again when IsDisplayPercentVat is set.
                                if (NumberUtils._attemptConvertDecimal(_dtlVATNotNull.C_VAT) == (decimal)3.5 || NumberUtils._attemptConvertDecimal(_dtlVATNotNull.C_VAT) == 7)
                                {
                                    string _ktTenVAT = _dtlItem.C_NAME.Substring(_dtlItem.C_NAME.Length - 1);
                                    if (_ktTenVAT == "%")
                                    {
                                        if (NumberUtils._attemptConvertDecimal(_dtlVATNotNull.C_VAT) == (decimal)3.5)
                                            _hienThue = " " + _dtlItem.C_NAME.Substring(0, _dtlItem.C_NAME.Length - 1);
                                        else
                                            _hienThue = _dtlItem.C_NAME.Substring(0, _dtlItem.C_NAME.Length - 1);
                                    }
                                    else
                                        _hienThue = _dtlItem.C_NAME;
                                }
                                else
                                    _hienThue = _dtlItem.C_NAME;
                            }
                        }
                        else
                        {
                            if (vString._getValueToString(_dtlVATNotNull.C_IS_DISCOUNT).ToUpper() == "TRUE")
                                _hienThue = ""; // Nếu là dòng chiết khấu thì không hiển thị
                            else
                            {
                                if (_dtlVATNotNull.C_VAT == null)
                                    _hienThue = "";
                                else
                                    _hienThue = NumberUtils._attemptConvertInt(_dtlVATNotNull.C_VAT).ToString();
                            }
                        }
                        // As for rows, the percent sign is added only to a non-empty value and
                        // only when IsDisplayPercentVat is set.
                        if (vString._getValueToString(_hienThue) != "" && _oSettings._oSystemPara.IsDisplayPercentVat)
                        {
                            _hienThue += "%";
                        }
                    }
                }
                #endregion


                #region ========= NGƯỜI DÙNG ĐIỀU CHỈNH (DÀNH CHO HÓA ĐƠN ĐIỀU CHỈNH) =============
                // When the invoice points to an original invoice, the code loads that invoice, its
                // form release and its form type, then writes a sentence naming the original's
                // number, symbol and date. The sentence is stored in the caller's
                // InvoiceModel.ChiTietHD, so this call changes the passed-in object.
                InvoiceModel _oInvoceModelDieuChinh = new InvoiceModel();
                if (vString._getValueToString(_oInvoiceModel.FK_ORIGINAL_INVOICE_ID) != "")
                {
                    _oInvoceModelDieuChinh = InvoiceModel._getInvoiceById(_oSettings, _oInvoiceModel.FK_ORIGINAL_INVOICE_ID);
                    FormReleaseModel _oFormReleaseModelOld = FormReleaseModel._loadDataById(_oSettings, _oInvoceModelDieuChinh.FK_FORM_RELEASE);
                    // ChiTietHD is written only when both the original's form release and its form
                    // type are found; otherwise it keeps whatever the caller set.
                    if (_oFormReleaseModelOld != null)
                    {
                        FormTypeModel _oFormTypeModelOld = FormTypeModel._loadDataByTPPH(_oSettings, _oFormReleaseModelOld);
                        if (_oFormTypeModelOld != null)
                        {
                            string _DC_HDDC = "";
                            // Only replacement (HD_THAY_THE) and adjustment (HD_DIEU_CHINH) get a
                            // sentence. Any other status writes an empty ChiTietHD, clearing its
                            // previous content.
                            if (_oInvoiceModel.C_PROCESS_INVOICE_STATUS == "HD_THAY_THE")
                            {
                                // The original's number goes through _replaceSoHoaDon and its date
                                // uses dd/MM/yyyy. A missing date leaves the sentence ending in
                                // "ngày ".
                                _DC_HDDC = "Hóa đơn này thay thế hóa đơn số " + InvoiceModel._replaceSoHoaDon(NumberUtils._attemptConvertInt(_oInvoceModelDieuChinh.C_INVOICE_NUMBER)) + ", ký hiệu " + _oFormTypeModelOld.C_SYMBOL + " ngày " + (_oInvoceModelDieuChinh.C_INVOICE_DATE == null ? "" : _oInvoceModelDieuChinh.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy"));
                            }
                            else if (_oInvoiceModel.C_PROCESS_INVOICE_STATUS == "HD_DIEU_CHINH")
                            {
                                _DC_HDDC = "Hóa đơn này điều chỉnh cho hóa đơn số " + InvoiceModel._replaceSoHoaDon(NumberUtils._attemptConvertInt(_oInvoceModelDieuChinh.C_INVOICE_NUMBER)) + ", ký hiệu " + _oFormTypeModelOld.C_SYMBOL + " ngày " + (_oInvoceModelDieuChinh.C_INVOICE_DATE == null ? "" : _oInvoceModelDieuChinh.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy"));
                            }

                            _oInvoiceModel.ChiTietHD = _DC_HDDC;
                        }
                    }
                }
                #endregion

                #region NẠP TIỀN ĐIỆN - NƯỚC (HÌNH THỨC 37)
                // Each other-fee and ticket figure falls back to the placeholder when null.
                // Amounts use the total precision, and the ticket tax amount uses the tax
                // precision.
                string _hienTienPhiKhac = "";
                if (_oInvoiceModel.C_TOTAL_OTHER != null)
                    _hienTienPhiKhac = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_OTHER), _tongtienformat);
                else
                    _hienTienPhiKhac = _stringTongThueKCT;

                string _hienMoneyTicket = "";
                if (_oInvoiceModel.C_MONEY_TICKET != null)
                    _hienMoneyTicket = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_MONEY_TICKET), _tongtienformat);
                else
                    _hienMoneyTicket = _stringTongThueKCT;

                string _hienMoneyTicketReturn = "";
                if (_oInvoiceModel.C_MONEY_TICKET_RETURN != null)
                    _hienMoneyTicketReturn = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_MONEY_TICKET_RETURN), _tongtienformat);
                else
                    _hienMoneyTicketReturn = _stringTongThueKCT;

                string _hienVATTicket = "";
                // The ticket VAT rate is shown as raw ToString() text, not formatted by culture;
                // the value -1 becomes the placeholder.
                _hienVATTicket = _oInvoiceModel.C_VAT_TICKET.ToString() == "-1" ? _stringTongThueKCT : _oInvoiceModel.C_VAT_TICKET.ToString();

                string _hienTongtienVATTicket = "";
                if (_oInvoiceModel.C_TOTAL_VAT_TICKET != null)
                    _hienTongtienVATTicket = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_VAT_TICKET), _tienthueformat);
                else
                    _hienTongtienVATTicket = _stringTongThueKCT;

                string _hienTotalTicket = "";
                if (_oInvoiceModel.C_TOTAL_TICKET != null)
                    _hienTotalTicket = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_TICKET), _tongtienformat);
                else
                    _hienTotalTicket = _stringTongThueKCT;
                #endregion

                #region ================ GIẢM THUẾ ================
                string _vLaHienTienGiamThueND92 = "";
                // The two reduction flags go into the JSON as booleans. text_exemption_decree and
                // money_resolution_43 are formatted from the stored amounts whether or not their
                // flag is set.
                bool _isGiamThue = NumberUtils._attemptConvertBool(_oInvoiceModel.C_GIAM_THUE_ND92);
                bool _isGiamThueNQ43 = NumberUtils._attemptConvertBool(_oInvoiceModel.C_GIAM_THUE_NQ43);
                if (_oInvoiceModel.C_TIEN_GIAM_THUE_ND92 != null && NumberUtils._attemptConvertBool(_oInvoiceModel.C_GIAM_THUE_ND92))
                {
                    _vLaHienTienGiamThueND92 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TIEN_GIAM_THUE_ND92), _tongtienarformat);
                }

                if (_oInvoiceModel.C_TIEN_GIAM_THUE_NQ43 != null && NumberUtils._attemptConvertBool(_oInvoiceModel.C_GIAM_THUE_NQ43))
                {
                    _vLaHienTienGiamThueND92 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TIEN_GIAM_THUE_NQ43), _tongtienarformat);
                }
                #endregion

                #region ============== Lấy tên người tạo hóa đơn (người chuyển đổi) ==============
                string _basePerson = "";
                // ================ Hiển thị người chuyển đổi ===============
                if (vString._getValueToString(_oInvoiceModel.C_USER_CONVERSION) != "")
                    _basePerson = vString._getValueToString(_oInvoiceModel.C_USER_CONVERSION);
                else
                    _basePerson = vString._getValueToString(_oUserModel.C_NAME);

                if (_oSettings._oSystemPara.IsNotDisplayPrinter)
                    _basePerson = "";
                #endregion

                #region ============== Lấy ngày chuyển đổi ==============
                string _baseDate = "";
                if (_oInvoiceModel.C_DATE_CONVERSION != null)
                {
                    if (_oSettings._oSystemPara.IsNoDisplayConvert == false)
                        _baseDate = _oInvoiceModel.C_DATE_CONVERSION.Value.ToString("dd/MM/yyyy HH:mm");
                    else
                        _baseDate = _oInvoiceModel.C_DATE_CONVERSION.Value.ToString("dd/MM/yyyy");
                }

                #endregion


                // Tên người mua hàng
                string _chedoGiua = "";
                // The buyer contact shown depends on the logged-in unit's group, not the seller's.
                // HS-SV uses the customer name and other groups use the contact name. DIEN-NUOC
                // switches to the customer name whenever one exists.
                if (_oUnitLogin.C_GROUP_UNIT_CODE == "HS-SV")
                    _chedoGiua = vString._getValueToString(_oInvoiceModel.C_CUSTOMER_NAME);
                else
                    _chedoGiua = vString._getValueToString(_oInvoiceModel.C_CONTACT_NAME);

                if (_oUnitLogin.C_GROUP_UNIT_CODE == "DIEN-NUOC" && vString._getValueToString(_oInvoiceModel.C_CUSTOMER_NAME) != "")
                    _chedoGiua = vString._getValueToString(_oInvoiceModel.C_CUSTOMER_NAME);


                // =========== Kiểm tra xóa thì hiển thị 'Hóa đơn xóa bỏ' ==============
                if (lstReport != null && lstReport.Count > 0)
                {
                    // JSON is built only when at least one row exists; otherwise an empty string
                    // is returned. process_invoice carries HD_XOA or HD_BI_THAY_THE unchanged and
                    // is empty for any other status.
                    string _isDelete = "";
                    if (_oInvoiceModel.C_PROCESS_INVOICE_STATUS == "HD_XOA")
                        _isDelete = "HD_XOA";
                    else if (_oInvoiceModel.C_PROCESS_INVOICE_STATUS == "HD_BI_THAY_THE")
                        _isDelete = "HD_BI_THAY_THE";

                    #region ======================= TẠO DỮ LIỆU JSON ====================
                    // Property names are serialized verbatim as JSON keys, so renaming one changes
                    // the output. data.template holds form settings plus fixed flags, such as PDF
                    // output and a visible signature. data.item is a one-element array holding the
                    // seller, invoice, customer and order blocks. In the invoice block,
                    // invoice_date uses yyyy-MM-dd HH:mm:ss.fff, an empty verification code
                    // becomes dots, and invoice_detail is blanked when C_NOT_VIEW_DETAIL_ORI is
                    // true. Payment and department names fall back to their codes when empty.
                    var _rptSource = new
                    {
                        data = new
                        {
                            template = new
                            {
                                content = "",
                                number_form = _oFormTypeModel.C_NUMBER_FORM,
                                symbol = _oFormTypeModel.C_SYMBOL,
                                extension_file = "PDF",
                                edit_template = 0,
                                is_template_convert = 0,
                                invoice_template = 0,
                                is_multi_pages = NumberUtils._attemptConvertBool(_oFormTypeModel.C_IS_MULTI_PAGES),
                                seller_sign_position = true,
                                is_view_signature = 1,
                                is_use_form_convert = NumberUtils._attemptConvertBool(_oFormTypeModel.C_IS_USE_FORM_CONVERT)
                            },
                            item = new[]
                            {
                                new
                                {
                                    // Seller and signer names are upper-cased. When
                                    // IsEditTemplateByApi is set, the tax code, phone, email, fax,
                                    // website and bank fields carry bracketed tokens instead of
                                    // the seller's values. Otherwise the tax code is split into
                                    // characters joined by spaces and then all spaces are removed,
                                    // which leaves the code with every space stripped, so 12 34
                                    // becomes 1234.
                                    seler = new
                                    {
                                        name = vString._getValueToString(_oUnit.C_NAME).ToUpper(),
                                        sign_name = vString._getValueToString(_oUnit.C_FRIENDLY_NAME).ToUpper(),
                                        tax_number = _oFormTypeModel.IsEditTemplateByApi ? "[MST_DV]" : string.Join(" ", vString._getValueToString(_oUnit.C_TAX_CODE).Select(c => c)).Replace(" ", ""),
                                        address = vString._getValueToString(_oUnit.C_ADRESS),
                                        tel = _oFormTypeModel.IsEditTemplateByApi ? "[DIEN_THOAI]" : vString._getValueToString(_oUnit.C_PHONE),
                                        email = _oFormTypeModel.IsEditTemplateByApi ? "[EMAIL]" : vString._getValueToString(_oUnit.C_EMAIL),
                                        fax = _oFormTypeModel.IsEditTemplateByApi ? "[FAX_DV]" : vString._getValueToString(_oUnit.C_FAX),
                                        website = _oFormTypeModel.IsEditTemplateByApi ? "[WEBSITE]" : vString._getValueToString(_oUnit.C_WEBSITE),
                                        bank_name = _oFormTypeModel.IsEditTemplateByApi ? "[CHI_NHANH_TAI_KHOAN]" : vString._getValueToString(_oUnit.C_BANK_NAME),
                                        bank_account = _oFormTypeModel.IsEditTemplateByApi ? "[TAI_KHOAN]" : vString._getValueToString(_oUnit.C_ACCOUNT_BANK)
                                    },
                                    invoice = new
                                    {
                                        invoice_number = InvoiceModel._replaceSoHoaDon(NumberUtils._attemptConvertInt(_oInvoiceModel.C_INVOICE_NUMBER)),
                                        invoice_date = _oInvoiceModel.C_INVOICE_DATE == null ? "" : _oInvoiceModel.C_INVOICE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                        is_not_display_hhmmss = _oSettings._oSystemPara.IsNoDisplaySign,
                                        invoice_code = vString._getValueToString(_oInvoiceModel.C_VERIFY_INVOICE_CODE) == "" ? "........." : vString._getValueToString(_oInvoiceModel.C_VERIFY_INVOICE_CODE),
                                        qr_code = _oInvoiceModel.QRCode,
                                        invoice_detail = NumberUtils._attemptConvertBool(_oInvoiceModel.C_NOT_VIEW_DETAIL_ORI) ? "" : vString._getValueToString(_oInvoiceModel.ChiTietHD),  /*Chi tiết hóa đơn điều chỉnh*/
                                        exchange_rate = _exchangeRoundDisplay, /* Tỷ giá */
                                        exchange_rate_nte = _strTongTienQuyDoi,
                                        currency = _oInvoiceModel.C_MONEY_TYPE,
                                        payment_option = vString._getValueToString(_oInvoiceModel.C_PAY_TYPE_NAME) == "" ? vString._getValueToString(_oInvoiceModel.C_PAY_TYPE) : vString._getValueToString(_oInvoiceModel.C_PAY_TYPE_NAME), // hình thức TT
                                        department_name = vString._getValueToString(_oInvoiceModel.DepartmentName) == "" ? vString._getValueToString(_oInvoiceModel.C_USER_DEPARTMENT) : vString._getValueToString(_oInvoiceModel.DepartmentName),
                                        vat_percentage = _hienThue,
                                        display_vat = _stringTongThueKCT,
                                        process_invoice = _isDelete,
                                        amount_product_without_vat_kthue = _tienhhdvTotalDisplay,
                                        amount_product_without_vat_0 = _tienhhdvTotalDisplay0,
                                        amount_product_without_vat_5 = _tienhhdvTotalDisplay5,
                                        amount_product_without_vat_10 = _tienhhdvTotalDisplay10,
                                        total_amount_product_without_vat = _tongTienTruocThueDisplay,
                                        amount_vat_0 = _tienThueDisplay0,
                                        amount_vat_5 = _tienThueDisplay5,
                                        amount_vat_10 = _tienThueDisplay10,
                                        total_amount_vat = _tienhhdvTotalDisplayIncludeTax,
                                        total_amount_with_vat_kthue = _tongThuetong,
                                        total_amount_with_vat_0 = _tongThuetongOpenTaxSupplier,
                                        total_amount_with_vat_5 = _tongThuetongOpenTaxSupplier5,
                                        total_amount_with_vat_10 = _tongThuetongOpenTaxSupplier10,
                                        total_amount_with_vat = _tongTienThanhToanDisplay,
                                        total_payment = _tongTienThanhToanDisplay,
                                        total_payment_word = _tienBangChu,
                                        train_name = vString._getValueToString(_oInvoiceModel.C_TRAIN_NAME),
                                        transport_number = vString._getValueToString(_oInvoiceModel.C_TRANSPORT_NUMBER),
                                        receipts_no = vString._getValueToString(_oInvoiceModel.C_RECEIPTS_NO),
                                        dob = vString._getValueToString(_oInvoiceModel.C_DOB),
                                        places_export_inv = vString._getValueToString(_oInvoiceModel.C_PLACES_EXPORT_INV_NAME),
                                        address_export_inv = vString._getValueToString(_oInvoiceModel.C_ADDRESS_EXPORT_INV),
                                        money_type = vString._getValueToString(_oInvoiceModel.C_MONEY_TYPE),
                                        note_on_invoice = vString._getValueToString(_oInvoiceModel.C_NOTE_ON_INVOICE),
                                        total_amount_discount = _oInvoiceModel.C_TOTAL_DISCOUNT == null ? "" : ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_DISCOUNT), _tienchietkhauformat), /* Tien chiet khau */

                                        // Thông tin phiếu xuất kho nội bộ
                                        delivery_order_number = vString._getValueToString(_oInvoiceModel.C_DELIVERY_ORDER_NUMBER),
                                        delivery_order_date = _oInvoiceModel.C_DELIVERY_ORDER_DATE == null ? "" : _oInvoiceModel.C_DELIVERY_ORDER_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                        delivery_order_by = vString._getValueToString(_oInvoiceModel.C_DELIVERY_ORDER_BY),
                                        delivery_order_content = vString._getValueToString(_oInvoiceModel.C_DELIVERY_ORDER_CONTENT),
                                        delivery_by = vString._getValueToString(_oInvoiceModel.C_DELIVERY_BY),
                                        transportation_contract = vString._getValueToString(_oInvoiceModel.C_TRANSPORTATION_CONTRACT),
                                        transportation_method = vString._getValueToString(_oInvoiceModel.C_TRANSPORTATION_METHOD),
                                        from_warehouse_name = vString._getValueToString(_oInvoiceModel.C_FROM_WAREHOUSE_NAME),
                                        to_warehouse_name = vString._getValueToString(_oInvoiceModel.C_TO_WAREHOUSE_NAME),
                                        is_exemption_decree = _isGiamThue,
                                        is_resolution_43 = _isGiamThueNQ43,
                                        text_exemption_decree = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TIEN_GIAM_THUE_ND92), _tongtienarformat),
                                        money_resolution_43 = ConvertObject._convertDecimalDisplayInvoice(_culture, NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TIEN_GIAM_THUE_NQ43), _tongtienarformat),
                                        study_year = vString._getValueToString(_oInvoiceModel.C_YEAR),
                                        /* START - Tiền phí khác (hình thức 37) */
                                        amount_after_vat_other = _hienTienPhiKhac,
                                        money_service_ticket = _hienMoneyTicket,
                                        money_ticket_return = _hienMoneyTicketReturn,
                                        vat_service_ticket = _hienVATTicket,
                                        total_vat_service_ticket = _hienTongtienVATTicket,
                                        total_service_ticket_with_vat = _hienTotalTicket,
                                        /* END - Tiền phí khác (hình thức 37) */
                                        department_code = vString._getValueToString(_oInvoiceModel.C_USER_DEPARTMENT),
                                        department_medical_examination_name = vString._getValueToString(_oInvoiceModel.C_DEPARTMENT_MEDICAL_EXAMINATION),
                                        /* START - Nạp tiền điện nước */
                                        clock_code = vString._getValueToString(_oInvoiceModel.C_CLOCK_CODE),
                                        people_num = vString._getValueToString(_oInvoiceModel.C_PEOPLE_NUM),
                                        point_num = vString._getValueToString(_oInvoiceModel.C_POINT_NUM),
                                        /* END - Nạp tiền điện nước */
                                        /* START - Học phí */
                                        period_invoice = vString._getValueToString(_oInvoiceModel.C_MONTH),
                                        from_date = _oInvoiceModel.C_FROM_DATE == null ? "" : _oInvoiceModel.C_FROM_DATE.Value.ToString("dd/MM/yyyy"),
                                        to_date = _oInvoiceModel.C_TO_DATE == null ? "" : _oInvoiceModel.C_TO_DATE.Value.ToString("dd/MM/yyyy")
                                        /* END - Học phí */
                                    },
                                    customer = new
                                    {
                                        tax_number = vString._getValueToString(_oInvoiceModel.C_TAX_CODE),
                                        name = vString._getValueToString(_oInvoiceModel.C_CUSTOMER_NAME),
                                        unit_type = vString._getValueToString(_oInvoiceModel.GroupName) == "" ? vString._getValueToString(_oInvoiceModel.C_CUSTOMER_TYPE) : vString._getValueToString(_oInvoiceModel.GroupName),
                                        address = vString._getValueToString(_oInvoiceModel.C_CONTACT_ADRESS),
                                        contact = _chedoGiua,
                                        bank_name = vString._getValueToString(_oInvoiceModel.C_ACCOUNT_NUMBER) + " " + vString._getValueToString(_oInvoiceModel.C_BANK_NUMBER),
                                        code = vString._getValueToString(_oInvoiceModel.C_CUSTOMER_CODE),
                                        class_name = vString._getValueToString(_oInvoiceModel.GroupName) == "" ? vString._getValueToString(_oInvoiceModel.C_CUSTOMER_TYPE) : vString._getValueToString(_oInvoiceModel.GroupName),
                                        student_code = vString._getValueToString(_oInvoiceModel.C_CUSTOMER_CODE),
                                        student_name = vString._getValueToString(_oInvoiceModel.C_CUSTOMER_NAME),
                                        tel = vString._getValueToString(_oInvoiceModel.C_CONTACT_MOBILE),
                                        sign_name = vString._getValueToString(_oInvoiceModel.C_BUYER_SIGNED_NAME),
                                        sign_date = vString._getValueToString(_oInvoiceModel.C_BUYER_SIGNED_DATE),
                                        email = vString._getValueToString(_oInvoiceModel.C_CONTACT_EMAIL)
                                    },
                                    order = from p in lstReport
                                            select new
                                            {
                                                // Each order entry copies one display row in the
                                                // C_ORDER sequence of lstReport. Here vat_percentage
                                                // is the per-row rate, while vat_percentage in the
                                                // invoice block is the header rate.
                                                stt = p.STT,
                                                item_code = p.MA_HANG_HOA,
                                                item_name = p.TEN_HANG_HOA,
                                                amount = p.SO_LUONG,
                                                price = p.DON_GIA,
                                                price_after_discount = p.DON_GIA_SAU_CK,
                                                unit_name = p.DON_VI_TINH,
                                                vat_percentage = p.THUE_SUAT_GTGT_ITEM,
                                                total_vat = p.TIEN_THUE_GTGT_ITEM,
                                                money = p.THANH_TIEN,
                                                money_with_vat = p.THANH_TIEN_GTGT_ITEM,
                                                discount = p.TY_LE_CK_ITEM,
                                                total_discount = p.CHIET_KHAU_TUNG_SP,
                                                // ---------------- Cột hóa đơn mẫu - //
                                                previous_index = p.CHI_SO_CU,
                                                current_index = p.CHI_SO_MOI,
                                                factor = p.HE_SO_NHAN,
                                                meter_name = p.BO_CS,
                                                number_real_export = p.SO_LUONG_THUC_XUAT,
                                                number_real_import = p.SO_LUONG_THUC_NHAP,
                                                // ---------------- Cột hóa đơn mẫu - //
                                                lot = p.LO,
                                                expiry_date = p.HAN_DUNG,
                                                total_number = p.TONG_ĐN_TT,
                                                total_orther = p.TIEN_PHI_KHAC /*START Nạp tiền điện nước */,
                                                total_ticket_with_vat = p.TONG_TIEN_VE_SAU_THUE,
                                                money_ticket = p.TIEN_PHI_DV_BAN_VE,
                                                total_ticket = p.TONG_PHI_DV_SAU_THUE,
                                                total_vat_ticket = p.TIEN_THUE_DV /*END Nạp tiền điện nước */,
                                                country_name = p.NUOC_SAN_XUAT,
                                                total_number_real_export = p.TONG_SO_LUONG_THUC_XUAT,
                                                total_number_real_import = p.TONG_SO_LUONG_THUC_NHAP,
                                                order = p.ORDER,
                                                contract_order = p.SO_DON_HANG,
                                                items_number = p.SO_ITEMS_NUMBER,
                                                product_date = p.NGAY_GIAO_DICH,
                                                product_exchange_rate = p.TY_GIA_HANG_HOA
                                            }
                                }
                            }
                        }
                    };

                    // Serialization uses Newtonsoft's default settings, so string values appear
                    // exactly as built above and null values are written as JSON null.
                    string strRedult = JsonConvert.SerializeObject(_rptSource);

                    return strRedult;
                    #endregion
                }
                else
                    return "";
            }
            catch (Exception ex)
            {
                // Any exception, whether from seller parsing, a database load, a short item list
                // or a null value read, returns an empty string. Callers cannot tell this apart
                // from an invoice with no rows.
                return "";
            }
        }
    }
}
