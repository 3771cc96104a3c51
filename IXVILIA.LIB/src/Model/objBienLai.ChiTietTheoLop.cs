/*
 * Turns a list of invoices into receipt report rows, one per invoice. Related goods are first
 * loaded for every invoice and pooled into one list. Each row then fills twenty numbered slots,
 * CT1 to CT20, by asking _getSp for the goods that match the invoice and slot code, and by asking
 * _checkPhieu whether the slot is hidden. A hidden slot shows the goods' C_NUMBER instead of
 * C_TOTAL_PAYMENT and is left out of the total. Rows are sorted by TenLop then FirstName before a
 * second pass numbers them from 1 and sums TongTien, so the numbering follows the sorted order.
 */
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    // <summary>
    // LỚP ĐỐI TƯỢNG CỦA BẢNG BIENLAI
    // </summary>
    public partial class objBienLai : ICloneable
    {
        /// <summary>
        /// Settings are used only to load goods; the invoices drive everything else, and each
        /// result row comes from exactly one invoice, so the row count equals the invoice count.
        /// Per slot, _getSp runs once or twice for the value and once or twice for the name, so up
        /// to four times per invoice, each time against the whole pooled goods list. Work therefore
        /// grows with the number of invoices times the number of pooled goods.
        /// </summary>
        public static List<objBienLai> _bcChiTietTheoLop(objSettings _objSettings, List<InvoiceModel> _lstInvoice)
        {
            List<objBienLai> lstObjLayout = new List<objBienLai>();
            //LOAD LIST SẢN PHẨM
            List<GoodsRelateInvoiceModel> _lstSp = new List<GoodsRelateInvoiceModel>();
           
            // A null _lstInvoice throws NullReferenceException at this foreach. An empty one skips
            // loading, the Select yields nothing and the method returns an empty list. Loading
            // runs once per input invoice, so an invoice listed twice adds its goods to the pool
            // twice.
            foreach (InvoiceModel item in _lstInvoice)
            {
                // The settings object is passed through unchanged for every invoice; this call is
                // the method's only use of it.
                List<GoodsRelateInvoiceModel> _lstSpCopy = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, item);
                // All goods go into one shared list, so choosing the goods that belong to a given
                // invoice and slot is left to _getSp, which receives both the invoice and this
                // whole pool.
                _lstSp.AddRange(_lstSpCopy);
            }

                //LOAD DỮ LIỆU
            lstObjLayout = _lstInvoice.Select(invoice => new objBienLai()
            {
                TenLop = invoice.C_CUSTOMER_TYPE,
                MaHs = invoice.C_CUSTOMER_CODE,
                TenHs = invoice.C_CUSTOMER_NAME,
                SoBienLai = NumberUtils._attemptConvertInt(invoice.C_INVOICE_NUMBER) > 0 ? InvoiceModel._replaceSoHoaDon(invoice.C_INVOICE_NUMBER) : "",
                NgayBienLai = invoice.C_INVOICE_DATE == null ? "" : invoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy"),
                CtValue1 = !_checkPhieu("CT1") ? (_getSp(invoice, _lstSp, "CT1") == null ? 0 : _getSp(invoice, _lstSp, "CT1").C_TOTAL_PAYMENT) :( _getSp(invoice, _lstSp, "CT1") == null ? 0 : _getSp(invoice, _lstSp, "CT1").C_NUMBER),
                CtValue2 = !_checkPhieu("CT2") ? (_getSp(invoice, _lstSp, "CT2") == null ? 0 : _getSp(invoice, _lstSp, "CT2").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT2") == null ? 0 : _getSp(invoice, _lstSp, "CT2").C_NUMBER),
                CtValue3 = !_checkPhieu("CT3") ? (_getSp(invoice, _lstSp, "CT3") == null ? 0 : _getSp(invoice, _lstSp, "CT3").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT3") == null ? 0 : _getSp(invoice, _lstSp, "CT3").C_NUMBER),
                CtValue4 = !_checkPhieu("CT4") ? (_getSp(invoice, _lstSp, "CT4") == null ? 0 : _getSp(invoice, _lstSp, "CT4").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT4") == null ? 0 : _getSp(invoice, _lstSp, "CT4").C_NUMBER),
                CtValue5 = !_checkPhieu("CT5") ? (_getSp(invoice, _lstSp, "CT5") == null ? 0 : _getSp(invoice, _lstSp, "CT5").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT5") == null ? 0 : _getSp(invoice, _lstSp, "CT5").C_NUMBER),
                CtValue6 = !_checkPhieu("CT6") ? (_getSp(invoice, _lstSp, "CT6") == null ? 0 : _getSp(invoice, _lstSp, "CT6").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT6") == null ? 0 : _getSp(invoice, _lstSp, "CT6").C_NUMBER),
                CtValue7 = !_checkPhieu("CT7") ? (_getSp(invoice, _lstSp, "CT7") == null ? 0 : _getSp(invoice, _lstSp, "CT7").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT7") == null ? 0 : _getSp(invoice, _lstSp, "CT7").C_NUMBER),
                CtValue8 = !_checkPhieu("CT8") ? (_getSp(invoice, _lstSp, "CT8") == null ? 0 : _getSp(invoice, _lstSp, "CT8").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT8") == null ? 0 : _getSp(invoice, _lstSp, "CT8").C_NUMBER),
                CtValue9 = !_checkPhieu("CT9") ? (_getSp(invoice, _lstSp, "CT9") == null ? 0 : _getSp(invoice, _lstSp, "CT9").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT9") == null ? 0 : _getSp(invoice, _lstSp, "CT9").C_NUMBER),
                CtValue10 = !_checkPhieu("CT10") ? (_getSp(invoice, _lstSp, "CT10") == null ? 0 : _getSp(invoice, _lstSp, "CT10").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT10") == null ? 0 : _getSp(invoice, _lstSp, "CT10").C_NUMBER),
                CtValue11 = !_checkPhieu("CT11") ? (_getSp(invoice, _lstSp, "CT11") == null ? 0 : _getSp(invoice, _lstSp, "CT11").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT11") == null ? 0 : _getSp(invoice, _lstSp, "CT11").C_NUMBER),
                CtValue12 = !_checkPhieu("CT12") ? (_getSp(invoice, _lstSp, "CT12") == null ? 0 : _getSp(invoice, _lstSp, "CT12").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT12") == null ? 0 : _getSp(invoice, _lstSp, "CT12").C_NUMBER),
                CtValue13 = !_checkPhieu("CT13") ? (_getSp(invoice, _lstSp, "CT13") == null ? 0 : _getSp(invoice, _lstSp, "CT13").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT13") == null ? 0 : _getSp(invoice, _lstSp, "CT13").C_NUMBER),
                CtValue14 = !_checkPhieu("CT14") ? (_getSp(invoice, _lstSp, "CT14") == null ? 0 : _getSp(invoice, _lstSp, "CT14").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT14") == null ? 0 : _getSp(invoice, _lstSp, "CT14").C_NUMBER),
                CtValue15 = !_checkPhieu("CT15") ? (_getSp(invoice, _lstSp, "CT15") == null ? 0 : _getSp(invoice, _lstSp, "CT15").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT15") == null ? 0 : _getSp(invoice, _lstSp, "CT15").C_NUMBER),
                CtValue16 = !_checkPhieu("CT16") ? (_getSp(invoice, _lstSp, "CT16") == null ? 0 : _getSp(invoice, _lstSp, "CT16").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT16") == null ? 0 : _getSp(invoice, _lstSp, "CT16").C_NUMBER),
                CtValue17 = !_checkPhieu("CT17") ? (_getSp(invoice, _lstSp, "CT17") == null ? 0 : _getSp(invoice, _lstSp, "CT17").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT17") == null ? 0 : _getSp(invoice, _lstSp, "CT17").C_NUMBER),
                CtValue18 = !_checkPhieu("CT18") ? (_getSp(invoice, _lstSp, "CT18") == null ? 0 : _getSp(invoice, _lstSp, "CT18").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT18") == null ? 0 : _getSp(invoice, _lstSp, "CT18").C_NUMBER),
                CtValue19 = !_checkPhieu("CT19") ? (_getSp(invoice, _lstSp, "CT19") == null ? 0 : _getSp(invoice, _lstSp, "CT19").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT19") == null ? 0 : _getSp(invoice, _lstSp, "CT19").C_NUMBER),
                CtValue20 = !_checkPhieu("CT20") ? (_getSp(invoice, _lstSp, "CT20") == null ? 0 : _getSp(invoice, _lstSp, "CT20").C_TOTAL_PAYMENT) : (_getSp(invoice, _lstSp, "CT20") == null ? 0 : _getSp(invoice, _lstSp, "CT20").C_NUMBER),
                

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

                GhiChu = invoice.C_NOTE_ON_INVOICE
            })
            .OrderBy(c => c.TenLop).ThenBy(c => c.FirstName).ToList();
            //ĐÁNH SỐ THỨ TỰ
            int _index = 0;
            // Select(item => item).ToList() builds a new list, but it holds the same objBienLai
            // references, so the changes made in ForEach land on the rows of lstObjLayout. This
            // pass must run after the OrderBy so that Stt follows the class and first-name order.
            lstObjLayout.Select(item => item).ToList().ForEach(p => {
                // The postfix increment returns the old count before adding one, so the first row
                // gets 0 + 1 = 1, the second 2, and so on. _index is captured by the lambda and
                // shared across all rows of this call.
                p.Stt =  _index++ + 1;
                // The initializer never sets TongTien, so the sum starts from whatever its current
                // value converts to before any slot is added.
                p.TongTien = NumberUtils._attemptConvertDecimal(p.TongTien);
                // Hidden slots are skipped here because their CtValue holds C_NUMBER rather than
                // C_TOTAL_PAYMENT. Example: CT1 = 500000, CT2 hidden with 3, CT3 = 200000, all
                // other slots 0 and a start of 0 gives TongTien = 700000.
                if (!p.IsCt1PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue1);
                if (!p.IsCt2PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue2);
                if (!p.IsCt3PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue3);
                if (!p.IsCt4PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue4);
                if (!p.IsCt5PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue5);
                if (!p.IsCt6PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue6);
                if (!p.IsCt7PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue7);
                if (!p.IsCt8PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue8);
                if (!p.IsCt9PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue9);
                // Each test uses the same IsCtNPhieuAn flag that chose C_NUMBER for that slot in
                // the initializer. The shown value and its inclusion in the total therefore stay
                // consistent, and a change to _checkPhieu shifts both together.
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
                // Slot 20 is the last. A new slot needs its value, name and flag set in the
                // initializer and its own line here, or it is shown in the row but never added to
                // TongTien.
                if (!p.IsCt20PhieuAn) p.TongTien += NumberUtils._attemptConvertDecimal(p.CtValue20);
            });
            // The rows come back already sorted, numbered and totalled. The caller gets
            // lstObjLayout itself, not the temporary copy used in the numbering pass.
            return lstObjLayout;
        }
    }  
}
