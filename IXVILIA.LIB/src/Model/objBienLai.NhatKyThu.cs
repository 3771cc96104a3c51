/*
 * Turns a list of receipts into the ordered rows of a collection log. For each distinct invoice
 * date and customer type it emits one class row; a heading row comes before it when a new day
 * starts, a day-total row follows when the day ends, and one month-total row closes the list.
 * Every data row is filled the same way: the detail lines of its invoices are loaded through
 * GoodsRelateInvoiceModel._loadDataByInvoice, and each code CT1 to CT20 becomes a quantity or an
 * amount, as chosen by _checkPhieu. A second pass over the finished list then sets TongTien on
 * every row from the columns that hold money. All rows go into one shared list in the order they
 * are made, and the closing sort by MaLop keeps that order for rows with equal keys.
 */
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    public partial class objBienLai : ICloneable
    {
        /// <summary>
        /// Returns the rows for every receipt in _lstInvoice. _objSettings only flows to the detail
        /// loader, and _lstGoodModel is only read to find the CT1 entry whose C_PRICE prices
        /// TienAnTon. A null or empty _lstInvoice yields an empty list.
        /// </summary>
        public static List<objBienLai> _bcNhatKyThu(objSettings _objSettings, List<InvoiceModel> _lstInvoice , string _lop, List<GoodsModel> _lstGoodModel)
        {
            List<objBienLai> lstItem = new List<objBienLai>();
            // Rows pile up here in report order: the heading, that day's class rows, the day
            // total, and at the very end the month total. The TongTien pass and the closing sort
            // both work on this list.
            List<objBienLai> lstBienLai = new List<objBienLai>();
            // Holds one representative invoice per distinct date and customer type. Its index i
            // drives the main loop, and comparing the neighbours at i-1 and i+1 tells where a day
            // starts and ends.
            List<InvoiceModel> _lstInvBaseDate = new List<InvoiceModel>();
            List<InvoiceModel> lstInvoice = new List<InvoiceModel>();
            // Rebuilt on every pass with the invoices of the current representative's day and
            // customer type.
            List<InvoiceModel> _lstInvDate = new List<InvoiceModel>();
            List<GoodsRelateInvoiceModel> lstGoodsRelateInvoiceModel;
            // Looked up once, before the loop. FirstOrDefault leaves g null when no goods entry
            // has code CT1, and every TienAnTon below then becomes 0 instead of throwing.
            GoodsModel g = _lstGoodModel.Where(p => p.C_GOODS_CODE == "CT1").FirstOrDefault();
            try
            {
                // A null or empty input skips the whole build, so not even a month-total row is
                // returned.
                if (_lstInvoice != null && _lstInvoice.Count > 0)
                {
                    // Invoices whose date or customer type reads as empty through
                    // vString._getValueToString are dropped here, so they never get a class row.
                    // Grouping is on the day of C_INVOICE_DATE, as given by Convert_DDMMYYY, together
                    // with the customer type, and each group keeps its first invoice. OrderBy then sorts by date; because
                    // it is stable, representatives with the same date stay in first-appearance
                    // order.
                    _lstInvBaseDate = _lstInvoice.Where(p => vString._getValueToString(p.C_INVOICE_DATE) != "" && vString._getValueToString(p.C_CUSTOMER_TYPE) != "").GroupBy(x => new  { NGAY = vDateTime.Convert_DDMMYYY(x.C_INVOICE_DATE.Value), x.C_CUSTOMER_TYPE }).Select(ss => ss.FirstOrDefault()).OrderBy(p => p.C_INVOICE_DATE).ToList();
                                      
                    if (_lstInvBaseDate != null && _lstInvBaseDate.Count > 0)
                    {
                        // Each pass appends up to three rows, in this order: a heading when a new
                        // day starts, the class row for the representative, and a day total when
                        // the next representative falls on another day. The order of these appends
                        // is what places headings and totals around the class rows.
                        for (int i = 0; i < _lstInvBaseDate.Count; i++)
                        {
                            // Gathers every invoice that shares the representative's day and
                            // customer type, not only the representative itself; days are compared
                            // through Convert_DDMMYYY results rather than raw DateTime values.
                            // Invoices with a null date are skipped here.
                            _lstInvDate = _lstInvoice.Where(p => p.C_INVOICE_DATE.HasValue && vDateTime.Convert_DDMMYYY(p.C_INVOICE_DATE.Value) == vDateTime.Convert_DDMMYYY(_lstInvBaseDate[i].C_INVOICE_DATE.Value) && vString._getValueToString(p.C_CUSTOMER_TYPE) == vString._getValueToString(_lstInvBaseDate[i].C_CUSTOMER_TYPE)).OrderBy(p => p.C_CUSTOMER_TYPE).ToList();
                            // A heading row opens the first day and every change of day between
                            // neighbouring representatives. Example: representatives dated 01, 01
                            // and 02 get headings before i = 0 and i = 2, but none before i = 1.
                            if (i > 0)
                            {
                                if (vDateTime.Convert_DDMMYYY(_lstInvBaseDate[i].C_INVOICE_DATE.Value) != vDateTime.Convert_DDMMYYY(_lstInvBaseDate[i-1].C_INVOICE_DATE.Value))
                                {
                                    objBienLai it_1 = new objBienLai();
                                    // Heading rows only set TenLop, with the fixed dd/MM/yyyy
                                    // format. Their value fields keep whatever the new object
                                    // starts with, and the later TongTien pass runs over them too.
                                    it_1.TenLop = "Ngày " + _lstInvBaseDate[i].C_INVOICE_DATE.Value.ToString("dd/MM/yyyy");
                                    lstBienLai.Add(it_1);
                                }
                            }
                            else
                            {
                                objBienLai it_1 = new objBienLai();
                                it_1.TenLop = "Ngày " + _lstInvBaseDate[i].C_INVOICE_DATE.Value.ToString("dd/MM/yyyy");
                                lstBienLai.Add(it_1);
                            }

                            // Lay danh sach hoa don chi tiet
                            lstGoodsRelateInvoiceModel = new List<GoodsRelateInvoiceModel>();
                            // Collects the detail lines of every invoice in the group into one
                            // list, and all CT columns of the class row are computed from it. The
                            // same invoices are loaded again for the day total and once more for
                            // the month total.
                            foreach (InvoiceModel item in _lstInvDate)
                            {
                                List<GoodsRelateInvoiceModel> _lstGoods = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, item);
                                lstGoodsRelateInvoiceModel.AddRange(_lstGoods);
                            }

                            // The class row for this day and customer type.
                            objBienLai it = new objBienLai();

                            // Indexing [0] cannot fail here: the representative itself meets the
                            // filter above, so the list holds at least one invoice. TenLop takes
                            // the raw customer type, not the string returned by _getValueToString.
                            it.TenLop = _lstInvDate[0].C_CUSTOMER_TYPE ;
                            // SoNop counts invoices, not detail lines; an invoice with five lines
                            // still adds 1.
                            it.SoNop = _lstInvDate.Count;
                            // For each code CT1 to CT20, _checkPhieu picks the measure: when it
                            // returns true the column holds _getNumber of the matching lines,
                            // otherwise _getTotalPayment. The same flag is stored in the
                            // IsCt..PhieuAn fields below, and the TongTien pass depends on the two
                            // agreeing. Changing one rule without the other would mix counts into
                            // money sums.
                            it.CtValue1 = _checkPhieu("CT1") ? _getNumber(lstGoodsRelateInvoiceModel, "CT1") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT1");
                            it.CtValue2 = _checkPhieu("CT2") ? _getNumber(lstGoodsRelateInvoiceModel, "CT2") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT2");
                            it.CtValue3 = _checkPhieu("CT3") ? _getNumber(lstGoodsRelateInvoiceModel, "CT3") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT3");
                            it.CtValue4 = _checkPhieu("CT4") ? _getNumber(lstGoodsRelateInvoiceModel, "CT4") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT4");
                            it.CtValue5 = _checkPhieu("CT5") ? _getNumber(lstGoodsRelateInvoiceModel, "CT5") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT5");
                            it.CtValue6 = _checkPhieu("CT6") ? _getNumber(lstGoodsRelateInvoiceModel, "CT6") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT6");
                            it.CtValue7 = _checkPhieu("CT7") ? _getNumber(lstGoodsRelateInvoiceModel, "CT7") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT7");
                            it.CtValue8 = _checkPhieu("CT8") ? _getNumber(lstGoodsRelateInvoiceModel, "CT8") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT8");
                            it.CtValue9 = _checkPhieu("CT9") ? _getNumber(lstGoodsRelateInvoiceModel, "CT9") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT9");
                            it.CtValue10 = _checkPhieu("CT10") ? _getNumber(lstGoodsRelateInvoiceModel, "CT10") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT10");
                            it.CtValue11 = _checkPhieu("CT11") ? _getNumber(lstGoodsRelateInvoiceModel, "CT11") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT11");
                            it.CtValue12 = _checkPhieu("CT12") ? _getNumber(lstGoodsRelateInvoiceModel, "CT12") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT12");
                            it.CtValue13 = _checkPhieu("CT13") ? _getNumber(lstGoodsRelateInvoiceModel, "CT13") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT13");
                            it.CtValue14 = _checkPhieu("CT14") ? _getNumber(lstGoodsRelateInvoiceModel, "CT14") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT14");
                            it.CtValue15 = _checkPhieu("CT15") ? _getNumber(lstGoodsRelateInvoiceModel, "CT15") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT15");
                            it.CtValue16 = _checkPhieu("CT16") ? _getNumber(lstGoodsRelateInvoiceModel, "CT16") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT16");
                            it.CtValue17 = _checkPhieu("CT17") ? _getNumber(lstGoodsRelateInvoiceModel, "CT17") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT17");
                            it.CtValue18 = _checkPhieu("CT18") ? _getNumber(lstGoodsRelateInvoiceModel, "CT18") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT18");
                            it.CtValue19 = _checkPhieu("CT19") ? _getNumber(lstGoodsRelateInvoiceModel, "CT19") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT19");
                            it.CtValue20 = _checkPhieu("CT20") ? _getNumber(lstGoodsRelateInvoiceModel, "CT20") : _getTotalPayment(lstGoodsRelateInvoiceModel, "CT20");

                            // The names come from this group's own detail lines. Only class rows
                            // receive CtName values; heading and total rows never set them.
                            it.CtName1 = _getGoodName(lstGoodsRelateInvoiceModel, "CT1");
                            it.CtName2 = _getGoodName(lstGoodsRelateInvoiceModel, "CT2");
                            it.CtName3 = _getGoodName(lstGoodsRelateInvoiceModel, "CT3");
                            it.CtName4 = _getGoodName(lstGoodsRelateInvoiceModel, "CT4");
                            it.CtName5 = _getGoodName(lstGoodsRelateInvoiceModel, "CT5");
                            it.CtName6 = _getGoodName(lstGoodsRelateInvoiceModel, "CT6");
                            it.CtName7 = _getGoodName(lstGoodsRelateInvoiceModel, "CT7");
                            it.CtName8 = _getGoodName(lstGoodsRelateInvoiceModel, "CT8");
                            it.CtName9 = _getGoodName(lstGoodsRelateInvoiceModel, "CT9");
                            it.CtName10 = _getGoodName(lstGoodsRelateInvoiceModel, "CT10");
                            it.CtName11 = _getGoodName(lstGoodsRelateInvoiceModel, "CT11");
                            it.CtName12 = _getGoodName(lstGoodsRelateInvoiceModel, "CT12");
                            it.CtName13 = _getGoodName(lstGoodsRelateInvoiceModel, "CT13");
                            it.CtName14 = _getGoodName(lstGoodsRelateInvoiceModel, "CT14");
                            it.CtName15 = _getGoodName(lstGoodsRelateInvoiceModel, "CT15");
                            it.CtName16 = _getGoodName(lstGoodsRelateInvoiceModel, "CT16");
                            it.CtName17 = _getGoodName(lstGoodsRelateInvoiceModel, "CT17");
                            it.CtName18 = _getGoodName(lstGoodsRelateInvoiceModel, "CT18");
                            it.CtName19 = _getGoodName(lstGoodsRelateInvoiceModel, "CT19");
                            it.CtName20 = _getGoodName(lstGoodsRelateInvoiceModel, "CT20");

                            // These flags mark which columns hold counts. The TongTien pass skips
                            // every column whose flag is true.
                            it.IsCt1PhieuAn = _checkPhieu("CT1");
                            it.IsCt2PhieuAn = _checkPhieu("CT2");
                            it.IsCt3PhieuAn = _checkPhieu("CT3");
                            it.IsCt4PhieuAn = _checkPhieu("CT4");
                            it.IsCt5PhieuAn = _checkPhieu("CT5");
                            it.IsCt6PhieuAn = _checkPhieu("CT6");
                            it.IsCt7PhieuAn = _checkPhieu("CT7");
                            it.IsCt8PhieuAn = _checkPhieu("CT8");
                            it.IsCt9PhieuAn = _checkPhieu("CT9");
                            it.IsCt10PhieuAn = _checkPhieu("CT10");
                            it.IsCt11PhieuAn = _checkPhieu("CT11");
                            it.IsCt12PhieuAn = _checkPhieu("CT12");
                            it.IsCt13PhieuAn = _checkPhieu("CT13");
                            it.IsCt14PhieuAn = _checkPhieu("CT14");
                            it.IsCt15PhieuAn = _checkPhieu("CT15");
                            it.IsCt16PhieuAn = _checkPhieu("CT16");
                            it.IsCt17PhieuAn = _checkPhieu("CT17");
                            it.IsCt18PhieuAn = _checkPhieu("CT18");
                            it.IsCt19PhieuAn = _checkPhieu("CT19");
                            it.IsCt20PhieuAn = _checkPhieu("CT20");

                            // TienAnTon multiplies column CT1 by the CT1 unit price found before
                            // the loop. Example: CtValue1 = 12 and C_PRICE = 15000 give 180000.
                            // The later pass never adds TienAnTon into TongTien.
                            if (g != null)
                            {
                                it.TienAnTon = it.CtValue1 * g.C_PRICE;
                            }
                            else
                            {
                                it.TienAnTon = 0;
                            }
                            // Appended after any heading from this pass, so the class row sits
                            // under that day's heading.
                            lstBienLai.Add(it);

                            // Decides whether this representative is the last one of its day: true
                            // at the final index, or when the next representative's day differs.
                            // Example: days 01, 01 and 02 give false at i = 0, true at i = 1 and
                            // true at i = 2.
                            bool _isTotalDate = false;
                            if (i == (_lstInvBaseDate.Count - 1))
                            {
                                _isTotalDate = true;
                            }
                            else if (i < (_lstInvBaseDate.Count - 1))
                            {
                                if (vDateTime.Convert_DDMMYYY(_lstInvBaseDate[i].C_INVOICE_DATE.Value) != vDateTime.Convert_DDMMYYY(_lstInvBaseDate[i+1].C_INVOICE_DATE.Value))
                                {
                                    _isTotalDate = true;
                                }
                            }
                            // The day total filters _lstInvoice by day only, with no customer-type
                            // test. It therefore also counts invoices whose empty type kept them
                            // out of every class row, so its figures can exceed the sum of that
                            // day's class rows.
                            if (_isTotalDate)
                            {
                                // Tong ngay
                                List<InvoiceModel> _lst_total_date = _lstInvoice.Where(p => p.C_INVOICE_DATE.HasValue && vDateTime.Convert_DDMMYYY(p.C_INVOICE_DATE.Value) == vDateTime.Convert_DDMMYYY(_lstInvBaseDate[i].C_INVOICE_DATE.Value)).OrderBy(p => p.C_CUSTOMER_TYPE).ToList();
                                // Total rows get TenLop and values only; no CtName is set on them.
                                objBienLai it_total_date = new objBienLai();
                                it_total_date.TenLop = "Tổng ngày";

                                List<GoodsRelateInvoiceModel> lstGoodsRelateInvoiceModelTotalDate = new List<GoodsRelateInvoiceModel>();
                                // The list is never empty here, since it holds at least the
                                // current group's invoices, so a day-total row is added whenever
                                // _isTotalDate is true.
                                if (_lst_total_date != null && _lst_total_date.Count > 0)
                                {
                                    // Reloads the detail lines of every invoice of the day, across
                                    // all customer types, apart from the per-class lists built
                                    // earlier.
                                    foreach (InvoiceModel item in _lst_total_date)
                                    {
                                        List<GoodsRelateInvoiceModel> _lstGoods = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, item);
                                        lstGoodsRelateInvoiceModelTotalDate.AddRange(_lstGoods);
                                    }

                                    // Invoice count for the whole day.
                                    it_total_date.SoNop = _lst_total_date.Count;
                                    // The same column rule as the class rows, applied to the day's
                                    // combined lines. Because _checkPhieu takes only the code, a
                                    // given column is a count or an amount in the same way on
                                    // every row.
                                    it_total_date.CtValue1 = _checkPhieu("CT1") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT1") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT1");
                                    it_total_date.CtValue2 = _checkPhieu("CT2") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT2") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT2");
                                    it_total_date.CtValue3 = _checkPhieu("CT3") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT3") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT3");
                                    it_total_date.CtValue4 = _checkPhieu("CT4") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT4") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT4");
                                    it_total_date.CtValue5 = _checkPhieu("CT5") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT5") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT5");
                                    it_total_date.CtValue6 = _checkPhieu("CT6") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT6") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT6");
                                    it_total_date.CtValue7 = _checkPhieu("CT7") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT7") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT7");
                                    it_total_date.CtValue8 = _checkPhieu("CT8") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT8") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT8");
                                    it_total_date.CtValue9 = _checkPhieu("CT9") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT9") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT9");
                                    it_total_date.CtValue10 = _checkPhieu("CT10") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT10") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT10");
                                    it_total_date.CtValue11 = _checkPhieu("CT11") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT11") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT11");
                                    it_total_date.CtValue12 = _checkPhieu("CT12") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT12") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT12");
                                    it_total_date.CtValue13 = _checkPhieu("CT13") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT13") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT13");
                                    it_total_date.CtValue14 = _checkPhieu("CT14") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT14") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT14");
                                    it_total_date.CtValue15 = _checkPhieu("CT15") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT15") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT15");
                                    it_total_date.CtValue16 = _checkPhieu("CT16") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT16") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT16");
                                    it_total_date.CtValue17 = _checkPhieu("CT17") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT17") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT17");
                                    it_total_date.CtValue18 = _checkPhieu("CT18") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT18") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT18");
                                    it_total_date.CtValue19 = _checkPhieu("CT19") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT19") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT19");
                                    it_total_date.CtValue20 = _checkPhieu("CT20") ? _getNumber(lstGoodsRelateInvoiceModelTotalDate, "CT20") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalDate, "CT20");

                                    it_total_date.IsCt1PhieuAn = _checkPhieu("CT1");
                                    it_total_date.IsCt2PhieuAn = _checkPhieu("CT2");
                                    it_total_date.IsCt3PhieuAn = _checkPhieu("CT3");
                                    it_total_date.IsCt4PhieuAn = _checkPhieu("CT4");
                                    it_total_date.IsCt5PhieuAn = _checkPhieu("CT5");
                                    it_total_date.IsCt6PhieuAn = _checkPhieu("CT6");
                                    it_total_date.IsCt7PhieuAn = _checkPhieu("CT7");
                                    it_total_date.IsCt8PhieuAn = _checkPhieu("CT8");
                                    it_total_date.IsCt9PhieuAn = _checkPhieu("CT9");
                                    it_total_date.IsCt10PhieuAn = _checkPhieu("CT10");
                                    it_total_date.IsCt11PhieuAn = _checkPhieu("CT11");
                                    it_total_date.IsCt12PhieuAn = _checkPhieu("CT12");
                                    it_total_date.IsCt13PhieuAn = _checkPhieu("CT13");
                                    it_total_date.IsCt14PhieuAn = _checkPhieu("CT14");
                                    it_total_date.IsCt15PhieuAn = _checkPhieu("CT15");
                                    it_total_date.IsCt16PhieuAn = _checkPhieu("CT16");
                                    it_total_date.IsCt17PhieuAn = _checkPhieu("CT17");
                                    it_total_date.IsCt18PhieuAn = _checkPhieu("CT18");
                                    it_total_date.IsCt19PhieuAn = _checkPhieu("CT19");
                                    it_total_date.IsCt20PhieuAn = _checkPhieu("CT20");

                                    // Meal value for the day, from the day's CT1 column and the
                                    // same unit price.
                                    if (g != null)
                                    {
                                        it_total_date.TienAnTon = it_total_date.CtValue1 * g.C_PRICE;
                                    }
                                    else
                                    {
                                        it_total_date.TienAnTon = 0;
                                    }
                                    // Appended right after the day's last class row, so it comes
                                    // before the next day's heading.
                                    lstBienLai.Add(it_total_date);
                                }
                            }
                        }

                        // Tong thang
                        objBienLai it_total_month = new objBienLai();
                        // Built once after the loop ends, from every invoice in _lstInvoice.
                        it_total_month.TenLop = "Tổng tháng";

                        List<GoodsRelateInvoiceModel> lstGoodsRelateInvoiceModelTotalMonth = new List<GoodsRelateInvoiceModel>();
                        // Covers the whole input, including invoices left out of the class rows
                        // because of an empty customer type. The list passed in sets the period;
                        // nothing here checks that its dates fall within one month.
                        foreach (InvoiceModel item in _lstInvoice)
                        {
                            List<GoodsRelateInvoiceModel> _lstGoods = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, item);
                            lstGoodsRelateInvoiceModelTotalMonth.AddRange(_lstGoods);
                        }

                        // This SoNop is the full input count, so it can be larger than the sum of
                        // the class rows' SoNop.
                        it_total_month.SoNop = _lstInvoice.Count;
                        // Columns over all lines of all receipts, by the same per-code rule as the
                        // other rows.
                        it_total_month.CtValue1 = _checkPhieu("CT1") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT1") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT1");
                        it_total_month.CtValue2 = _checkPhieu("CT2") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT2") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT2");
                        it_total_month.CtValue3 = _checkPhieu("CT3") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT3") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT3");
                        it_total_month.CtValue4 = _checkPhieu("CT4") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT4") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT4");
                        it_total_month.CtValue5 = _checkPhieu("CT5") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT5") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT5");
                        it_total_month.CtValue6 = _checkPhieu("CT6") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT6") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT6");
                        it_total_month.CtValue7 = _checkPhieu("CT7") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT7") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT7");
                        it_total_month.CtValue8 = _checkPhieu("CT8") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT8") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT8");
                        it_total_month.CtValue9 = _checkPhieu("CT9") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT9") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT9");
                        it_total_month.CtValue10 = _checkPhieu("CT10") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT10") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT10");
                        it_total_month.CtValue11 = _checkPhieu("CT11") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT11") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT11");
                        it_total_month.CtValue12 = _checkPhieu("CT12") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT12") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT12");
                        it_total_month.CtValue13 = _checkPhieu("CT13") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT13") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT13");
                        it_total_month.CtValue14 = _checkPhieu("CT14") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT14") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT14");
                        it_total_month.CtValue15 = _checkPhieu("CT15") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT15") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT15");
                        it_total_month.CtValue16 = _checkPhieu("CT16") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT16") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT16");
                        it_total_month.CtValue17 = _checkPhieu("CT17") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT17") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT17");
                        it_total_month.CtValue18 = _checkPhieu("CT18") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT18") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT18");
                        it_total_month.CtValue19 = _checkPhieu("CT19") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT19") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT19");
                        it_total_month.CtValue20 = _checkPhieu("CT20") ? _getNumber(lstGoodsRelateInvoiceModelTotalMonth, "CT20") : _getTotalPayment(lstGoodsRelateInvoiceModelTotalMonth, "CT20");

                        it_total_month.IsCt1PhieuAn = _checkPhieu("CT1");
                        it_total_month.IsCt2PhieuAn = _checkPhieu("CT2");
                        it_total_month.IsCt3PhieuAn = _checkPhieu("CT3");
                        it_total_month.IsCt4PhieuAn = _checkPhieu("CT4");
                        it_total_month.IsCt5PhieuAn = _checkPhieu("CT5");
                        it_total_month.IsCt6PhieuAn = _checkPhieu("CT6");
                        it_total_month.IsCt7PhieuAn = _checkPhieu("CT7");
                        it_total_month.IsCt8PhieuAn = _checkPhieu("CT8");
                        it_total_month.IsCt9PhieuAn = _checkPhieu("CT9");
                        it_total_month.IsCt10PhieuAn = _checkPhieu("CT10");
                        it_total_month.IsCt11PhieuAn = _checkPhieu("CT11");
                        it_total_month.IsCt12PhieuAn = _checkPhieu("CT12");
                        it_total_month.IsCt13PhieuAn = _checkPhieu("CT13");
                        it_total_month.IsCt14PhieuAn = _checkPhieu("CT14");
                        it_total_month.IsCt15PhieuAn = _checkPhieu("CT15");
                        it_total_month.IsCt16PhieuAn = _checkPhieu("CT16");
                        it_total_month.IsCt17PhieuAn = _checkPhieu("CT17");
                        it_total_month.IsCt18PhieuAn = _checkPhieu("CT18");
                        it_total_month.IsCt19PhieuAn = _checkPhieu("CT19");
                        it_total_month.IsCt20PhieuAn = _checkPhieu("CT20");

                        // Meal value over the whole input; it is 0 when no CT1 goods entry exists.
                        if (g != null)
                        {
                            it_total_month.TienAnTon = it_total_month.CtValue1 * g.C_PRICE;
                        }
                        else
                        {
                            it_total_month.TienAnTon = 0;
                        }
                        // Appended last, so it ends the list before the sort.
                        lstBienLai.Add(it_total_month);
                        // Runs only after every row exists, heading rows included, so TongTien is
                        // set on each of them. Select(...).ToList() iterates a copy of the list,
                        // but the copy holds the same row objects, so the changes land in
                        // lstBienLai.
                        lstBienLai.Select(item => item).ToList().ForEach(p =>
                        {
                            // TongTien starts from its current value, passed through
                            // NumberUtils._attemptConvertDecimal, and then grows by each money
                            // column.
                            p.TongTien = NumberUtils._attemptConvertDecimal(p.TongTien);

                            // Count columns are skipped so quantities never mix into money.
                            // Example: CT1 flagged true with 12 tickets, plus unflagged CT2 =
                            // 500000 and CT3 = 200000, gives TongTien = 700000 on top of the
                            // starting value.
                            if (!p.IsCt1PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue1);
                            }
                            if (!p.IsCt2PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue2);
                            }
                            if (!p.IsCt3PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue3);
                            }
                            if (!p.IsCt4PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue4);
                            }
                            if (!p.IsCt5PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue5);
                            }
                            if (!p.IsCt6PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue6);
                            }
                            if (!p.IsCt7PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue7);
                            }
                            if (!p.IsCt8PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue8);
                            }
                            if (!p.IsCt9PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue9);
                            }
                            if (!p.IsCt10PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue10);
                            }
                            if (!p.IsCt11PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue11);
                            }
                            if (!p.IsCt12PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue12);
                            }
                            if (!p.IsCt13PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue13);
                            }
                            if (!p.IsCt14PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue14);
                            }
                            if (!p.IsCt15PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue15);
                            }
                            if (!p.IsCt16PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue16);
                            }
                            if (!p.IsCt17PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue17);
                            }
                            if (!p.IsCt18PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue18);
                            }
                            if (!p.IsCt19PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue19);
                            }
                            if (!p.IsCt20PhieuAn)
                            {
                                p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue20);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as one from a failed detail load, is handed to
                // Publib._showError and goes no further. The method still returns the rows
                // appended before the failure, which may lack their totals.
                Publib._showError(ex);
            }
            // MaLop is not set anywhere in this method. Because LINQ OrderBy is stable, rows that
            // share a MaLop keep the order they were appended in, and that keeps headings and
            // totals around their class rows.
            lstItem = lstBienLai.OrderBy(p => p.MaLop).ToList();

            // Always a new list, empty when nothing was built.
            return lstItem;
        }
    }
}
