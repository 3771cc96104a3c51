/*
 * Turns a list of issued receipts into one summary row per class for a fee report. The filter
 * string is first split into a payment method and an optional fee item code. Receipts are narrowed
 * by payment method, and the goods lines of each remaining receipt are loaded and tagged with that
 * receipt's class so they can be summed per class. The first receipt of each class supplies the
 * row's descriptive fields, and the twenty fixed item codes CT1 to CT20 supply the amounts and
 * names. A final pass numbers the rows and adds up each total, skipping items for which
 * _checkPhieu returns true.
 */
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    public partial class objBienLai : ICloneable
    {
        /// <summary>
        /// _khoanthu may be empty (no filter), a bare "CK" or "TM", or a method and an item code
        /// joined by an underscore. The result is an empty list when no receipts survive the
        /// filter.
        /// </summary>
        public static List<objBienLai> _bcTongHopCacLoaiTien(objSettings _objSettings, List<InvoiceModel> _lstInvoice,string _khoanthu)
        {

            // Both parts stay empty when no filter is given. That turns off the payment filter
            // below and the payer recount at the end.
            string _httt = "";
            string _makhoanthu = "";
            if (vString._getValueToString(_khoanthu) != "")
            {
                // A bare "CK" or "TM" selects only a payment method. Any other value must contain
                // an underscore: "CK_CT3" yields method "CK" and item code "CT3", and text after a
                // second underscore is dropped.
                if (_khoanthu != "CK" && _khoanthu != "TM")
                {
                    _httt = _khoanthu.Split('_')[0];
                    _makhoanthu = _khoanthu.Split('_')[1];
                }
                else
                {
                    // Here _makhoanthu stays empty, so SoNop keeps its per-class receipt count.
                    _httt = _khoanthu;
                }
               
            }
            var _lstObj = new List<objBienLai>();

            // Collects every goods line of every filtered receipt in one flat list, which all rows
            // later search by class and item code.
            var _lstSp = new List<GoodsRelateInvoiceModel>();
            // With no method, every receipt passed in is kept.
            if (vString._getValueToString(_httt) != "")
            {
                
                // Only "CK" is matched exactly. Any other method, such as "TM", keeps every
                // receipt whose pay type is not "CK", so receipts with a blank pay type fall on
                // that side.
                if (vString._getValueToString(_httt) == "CK")
                {
                    _lstInvoice = _lstInvoice.Where(p => vString._getValueToString(p.C_PAY_TYPE) == vString._getValueToString(_httt)).ToList();
                }
                else
                {
                    _lstInvoice = _lstInvoice.Where(p => vString._getValueToString(p.C_PAY_TYPE) != "CK").ToList();
                }
            }
            foreach (var item in _lstInvoice)
            {
                // Lines are loaded with one call per receipt. Each line is tagged with its
                // receipt's class because the projection below filters lines by CustomerType, not
                // by receipt.
                var _lstTemp1 = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, item);
                _lstTemp1.Select(itemUpdate => itemUpdate).ToList().ForEach(p => p.CustomerType = item.C_CUSTOMER_TYPE);
                // After the loop, _lstSp holds the lines of all filtered receipts. It must be
                // complete before the projection runs, since every class total is summed from it.
                _lstSp.AddRange(_lstTemp1);
            }
            // GroupBy keeps classes in order of first appearance, and First takes the earliest
            // receipt of each class in the filtered list. That one receipt alone supplies the
            // row's student code, name, receipt number, date and note. Receipts with a null class
            // form a single group.
            var _lstTemp = _lstInvoice.GroupBy(p => p.C_CUSTOMER_TYPE).Select(g => g.First()).ToList();
            // For each item code, the same _checkPhieu result decides what is summed and is also
            // stored in the matching IsCtNPhieuAn flag. When it is true, quantities (C_NUMBER) are
            // summed; otherwise payments (C_TOTAL_PAYMENT) are summed. For example, two CT2 lines
            // in one class paying 150000 and 200000 give CtValue2 = 350000. A name comes from the
            // line _getSp returns for the code, or stays empty when it returns null. SoNop counts
            // the class's receipts whose number is above zero.
            _lstObj = _lstTemp
                .Select(invoice => new objBienLai()
                {
                    MaHs = invoice.C_CUSTOMER_CODE,
                    TenHs = invoice.C_CUSTOMER_NAME,
                    MaLop = invoice.C_CUSTOMER_TYPE,
                    SoBienLai = NumberUtils._attemptConvertInt(invoice.C_INVOICE_NUMBER) <= 0 ? "" : InvoiceModel._replaceSoHoaDon(invoice.C_INVOICE_NUMBER),
                    NgayBienLai = invoice.C_INVOICE_DATE == null ? "" : invoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy"),
                    CtValue1 = _checkPhieu("CT1") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT1").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT1").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue2 = _checkPhieu("CT2") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT2").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT2").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue3 = _checkPhieu("CT3") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT3").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT3").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue4 = _checkPhieu("CT4") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT4").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT4").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue5 = _checkPhieu("CT5") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT5").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT5").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue6 = _checkPhieu("CT6") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT6").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT6").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue7 = _checkPhieu("CT7") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT7").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT7").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue8 = _checkPhieu("CT8") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT8").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT8").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue9 = _checkPhieu("CT9") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT9").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT9").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue10 = _checkPhieu("CT10") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT10").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT10").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue11 = _checkPhieu("CT11") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT11").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT11").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue12 = _checkPhieu("CT12") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT12").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT12").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue13 = _checkPhieu("CT13") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT13").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT13").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue14 = _checkPhieu("CT14") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT14").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT14").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue15 = _checkPhieu("CT15") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT15").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT15").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue16 = _checkPhieu("CT16") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT16").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT16").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue17 = _checkPhieu("CT17") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT17").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT17").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue18 = _checkPhieu("CT18") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT18").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT18").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue19 = _checkPhieu("CT19") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT19").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT19").Sum(p => p.C_TOTAL_PAYMENT),
                    CtValue20 = _checkPhieu("CT20") ? _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT20").Sum(p => p.C_NUMBER) : _lstSp.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == "CT20").Sum(p => p.C_TOTAL_PAYMENT),
                    CtName1 = _getSp(invoice, _lstSp, "CT1") != null ? _getSp(invoice, _lstSp, "CT1").C_GOODS_NAME : "",
                    CtName2 = _getSp(invoice, _lstSp, "CT2") != null ? _getSp(invoice, _lstSp, "CT2").C_GOODS_NAME : "",
                    CtName3 = _getSp(invoice, _lstSp, "CT3") != null ? _getSp(invoice, _lstSp, "CT3").C_GOODS_NAME : "",
                    CtName4 = _getSp(invoice, _lstSp, "CT4") != null ? _getSp(invoice, _lstSp, "CT4").C_GOODS_NAME : "",
                    CtName5 = _getSp(invoice, _lstSp, "CT5") != null ? _getSp(invoice, _lstSp, "CT5").C_GOODS_NAME : "",
                    CtName6 = _getSp(invoice, _lstSp, "CT6") != null ? _getSp(invoice, _lstSp, "CT6").C_GOODS_NAME : "",
                    CtName7 = _getSp(invoice, _lstSp, "CT7") != null ? _getSp(invoice, _lstSp, "CT7").C_GOODS_NAME : "",
                    CtName8 = _getSp(invoice, _lstSp, "CT8") != null ? _getSp(invoice, _lstSp, "CT8").C_GOODS_NAME : "",
                    CtName9 = _getSp(invoice, _lstSp, "CT9") != null ? _getSp(invoice, _lstSp, "CT9").C_GOODS_NAME : "",
                    CtName10 = _getSp(invoice, _lstSp, "CT10") != null ? _getSp(invoice, _lstSp, "CT10").C_GOODS_NAME : "",
                    CtName11 = _getSp(invoice, _lstSp, "CT11") != null ? _getSp(invoice, _lstSp, "CT11").C_GOODS_NAME : "",
                    CtName12 = _getSp(invoice, _lstSp, "CT12") != null ? _getSp(invoice, _lstSp, "CT12").C_GOODS_NAME : "",
                    CtName13 = _getSp(invoice, _lstSp, "CT13") != null ? _getSp(invoice, _lstSp, "CT13").C_GOODS_NAME : "",
                    CtName14 = _getSp(invoice, _lstSp, "CT14") != null ? _getSp(invoice, _lstSp, "CT14").C_GOODS_NAME : "",
                    CtName15 = _getSp(invoice, _lstSp, "CT15") != null ? _getSp(invoice, _lstSp, "CT15").C_GOODS_NAME : "",
                    CtName16 = _getSp(invoice, _lstSp, "CT16") != null ? _getSp(invoice, _lstSp, "CT16").C_GOODS_NAME : "",
                    CtName17 = _getSp(invoice, _lstSp, "CT17") != null ? _getSp(invoice, _lstSp, "CT17").C_GOODS_NAME : "",
                    CtName18 = _getSp(invoice, _lstSp, "CT18") != null ? _getSp(invoice, _lstSp, "CT18").C_GOODS_NAME : "",
                    CtName19 = _getSp(invoice, _lstSp, "CT19") != null ? _getSp(invoice, _lstSp, "CT19").C_GOODS_NAME : "",
                    CtName20 = _getSp(invoice, _lstSp, "CT20") != null ? _getSp(invoice, _lstSp, "CT20").C_GOODS_NAME : "",
                    IsCt1PhieuAn = _checkPhieu("CT1"),
                    IsCt2PhieuAn = _checkPhieu("CT2"),
                    IsCt3PhieuAn = _checkPhieu("CT3"),
                    IsCt4PhieuAn = _checkPhieu("CT4"),
                    IsCt5PhieuAn = _checkPhieu("CT5"),
                    IsCt6PhieuAn = _checkPhieu("CT6"),
                    IsCt7PhieuAn = _checkPhieu("CT7"),
                    IsCt8PhieuAn = _checkPhieu("CT8"),
                    IsCt9PhieuAn = _checkPhieu("CT9"),
                    IsCt10PhieuAn = _checkPhieu("CT10"),
                    IsCt11PhieuAn = _checkPhieu("CT11"),
                    IsCt12PhieuAn = _checkPhieu("CT12"),
                    IsCt13PhieuAn = _checkPhieu("CT13"),
                    IsCt14PhieuAn = _checkPhieu("CT14"),
                    IsCt15PhieuAn = _checkPhieu("CT15"),
                    IsCt16PhieuAn = _checkPhieu("CT16"),
                    IsCt17PhieuAn = _checkPhieu("CT17"),
                    IsCt18PhieuAn = _checkPhieu("CT18"),
                    IsCt19PhieuAn = _checkPhieu("CT19"),
                    IsCt20PhieuAn = _checkPhieu("CT20"),

                    SoNop = _lstInvoice.Where(p => p.C_INVOICE_NUMBER > 0 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).Count(),

                    GhiChu = invoice.C_NOTE_ON_INVOICE

                })
                .OrderBy(c => c.MaLop).ThenBy(c => c.FirstName).ToList();
            // Numbering runs after the sort, so Stt follows class order.
            var _index = 0;
            // ForEach runs over a copied list, but the elements are the same objBienLai instances,
            // so every change lands on the rows returned.
            _lstObj.Select(item => item).ToList().ForEach(p =>
            {
                // When the filter names an item code, SoNop is replaced by a count of goods lines
                // that carry that code and have a positive payment. This counts lines, not
                // receipts.
                if (_makhoanthu != "")
                {
                    p.SoNop = _lstSp.Where(w => w.CustomerType == p.MaLop && w.C_GOODS_CODE == _makhoanthu && NumberUtils._attemptConvertDecimal(w.C_TOTAL_PAYMENT) > 0).Count();
                }

                // The pre-increment numbers the first row 1, the second 2, and so on.
                p.Stt = ++_index;
                // The total is rebuilt from zero, and only unflagged items are added, because a
                // flagged item holds a quantity rather than money. Example: CT1 flagged with 20,
                // CT2 = 500000 and CT3 = 300000 give TongTien = 800000.
                p.TongTien = 0;

                // Only codes CT1 to CT20 reach the report. Goods lines with any other code are
                // loaded but never summed or named.
                if (!p.IsCt1PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue1);
                if (!p.IsCt2PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue2);
                if (!p.IsCt3PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue3);
                if (!p.IsCt4PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue4);
                if (!p.IsCt5PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue5);
                if (!p.IsCt6PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue6);
                if (!p.IsCt7PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue7);
                if (!p.IsCt8PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue8);
                if (!p.IsCt9PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue9);
                if (!p.IsCt10PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue10);
                if (!p.IsCt11PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue11);
                if (!p.IsCt12PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue12);
                if (!p.IsCt13PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue13);
                if (!p.IsCt14PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue14);
                if (!p.IsCt15PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue15);
                if (!p.IsCt16PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue16);
                if (!p.IsCt17PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue17);
                if (!p.IsCt18PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue18);
                if (!p.IsCt19PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue19);
                if (!p.IsCt20PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue20);
            });


            // The result has one row per class present in the filtered receipts, ordered by class
            // code and numbered from 1.
            return _lstObj;
        }
    }
}
