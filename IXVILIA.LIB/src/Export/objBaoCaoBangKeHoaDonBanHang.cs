/*
 * Turns a list of invoices into numbered report rows, one per invoice with a positive number, in
 * ascending number order, each paired with a seller user. The static loader filters and sorts the
 * invoices, fetches users, and inner-joins the two on the invoice's user key. It then projects
 * each pair into a row with display strings, the invoice-currency amounts and the converted
 * amounts. The running row counter is local to one call, so numbering restarts at 1 each time.
 */
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Export;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;

namespace IXVILIA.LIB.Export
{
    public class objBaoCaoBangKeHoaDonBanHang
    {
        public string STT { get; set; }
        public string SoHoaDon { get; set; }
        public string NgayHoaDon { get; set; }
        public string SoGiaoDich { get; set; }
        public string OderType { get; set; }
        public string NguoiBan { get; set; }
        public string MaKhachHang { get; set; }
        public string TenKhachHang { get; set; }
        public string DiaChi { get; set; }
        public string LoaiTien { get; set; }
        public decimal? TienHang { get; set; }
        public bool? C_IS_ONLY_DISCOUNT { get; set; }
        public decimal? TienThue { get; set; }
        public decimal? TongTien { get; set; }
        public decimal? TyGia { get; set; }
        /// <summary>
        /// The three converted amounts equal the raw ones when the currency is "VND"; otherwise
        /// each is the raw amount times the exchange rate, rounded to 2 places, e.g. 100 at rate
        /// 23000.555 gives 2300055.50.
        /// </summary>
        public decimal? TienHangQuyDoi { get; set; }
        public decimal? TienThueQuyDoi { get; set; }
        public decimal? TongTienQuyDoi { get; set; }
        /// <summary>
        /// Set to a fixed awaiting-signature label when the status is "CHO_KY", otherwise to the
        /// invoice's ProcessInvoiceStatusName.
        /// </summary>
        public string TrangThaiHoaDon { get; set; }
        public string HinhThucDieuChinh { get; set; }
        public string TrangThaiXuLyHoaDon { get; set; }
        public string FK_ORIGINAL_INVOICE_ID { get; set; }
        public string NguoiChuyen { get; set; }
        /// <summary>
        /// The passed-in invoice list is only read; the method reassigns its own parameter to a
        /// filtered, sorted copy.
        /// </summary>
        public static List<objBaoCaoBangKeHoaDonBanHang> _loadData(objSettings _objSettings, List<InvoiceModel> _lstInvoice)
        {
            List<objBaoCaoBangKeHoaDonBanHang> _lsts = new List<objBaoCaoBangKeHoaDonBanHang>();
            // Users are fetched with a filter holding a fixed user name; only users returned here
            // can appear as sellers.
            List<UserModel> _lstUser = UserModel._loadData(_objSettings, new UserModel { C_USER_NAME = "efyadmin" });
            // Invoices numbered zero or less are excluded, and sorting here fixes both the row
            // order and the numbering.
            _lstInvoice = _lstInvoice.Where(p => p.C_INVOICE_NUMBER > 0).OrderBy(p => p.C_INVOICE_NUMBER).ToList();
            // Incremented inside the projection, so numbers are assigned as ToList enumerates the
            // join, which keeps the sorted invoice order, giving "1", "2" and so on.
            int _index = 0;
            // An inner join drops invoices whose FK_USER matches no PK_USER, and gives one row per
            // match, so two users with the same key repeat the invoice.
            _lsts = _lstInvoice.Join(_lstUser, invoice => invoice.FK_USER, user => user.PK_USER, (invoice, user) => new objBaoCaoBangKeHoaDonBanHang
            {
                STT = (++_index).ToString(),
                SoHoaDon = invoice == null ? "" : InvoiceModel._replaceSoHoaDon((decimal?)invoice.C_INVOICE_NUMBER),
                NgayHoaDon = invoice.C_INVOICE_DATE == null ? "" : invoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy"),
                SoGiaoDich = invoice == null ? "" : invoice.C_RECEIPTS_NO,
                OderType = invoice == null ? "" : invoice.C_INVOICE_SOURCE_CRM,
                NguoiBan = user == null ? "" : user.C_NAME,
                MaKhachHang = invoice == null ? "" : invoice.C_CUSTOMER_CODE,
                TenKhachHang = invoice == null ? "" : invoice.C_CUSTOMER_NAME,
                DiaChi = invoice == null ? "" : invoice.C_CONTACT_ADRESS,
                LoaiTien = invoice == null ? "" : vString._getValueToString(invoice.C_MONEY_TYPE),
                TienHang = NumberUtils._attemptConvertDecimal(invoice.C_TOTAL),
                TienThue = NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT),
                TongTien = NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_PAYMENT),
                TyGia = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_EXCHANG_RATE), 2),
                TienHangQuyDoi = vString._getValueToString(invoice.C_MONEY_TYPE) == "VND" ? NumberUtils._attemptConvertDecimal(invoice.C_TOTAL) : NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL) * NumberUtils._attemptConvertDecimal(invoice.C_EXCHANG_RATE), 2),
                TienThueQuyDoi = vString._getValueToString(invoice.C_MONEY_TYPE) == "VND" ? NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT) : NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT) * NumberUtils._attemptConvertDecimal(invoice.C_EXCHANG_RATE), 2),
                TongTienQuyDoi = vString._getValueToString(invoice.C_MONEY_TYPE) == "VND" ? NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_PAYMENT) : NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_PAYMENT) * NumberUtils._attemptConvertDecimal(invoice.C_EXCHANG_RATE), 2),
                TrangThaiHoaDon = invoice.C_STATUS == "CHO_KY" ? "Hóa đơn chờ ký" : invoice.ProcessInvoiceStatusName,
                HinhThucDieuChinh = vString._getValueToString(invoice.C_ADJUSTED_FORM),
                TrangThaiXuLyHoaDon = invoice.C_PROCESS_INVOICE_STATUS,
                C_IS_ONLY_DISCOUNT = invoice != null && NumberUtils._attemptConvertBool(invoice.C_IS_ONLY_DISCOUNT),
                NguoiChuyen = invoice == null ? "" : invoice.C_DELIVERY_USER
            }).ToList();
            return _lsts;
        }
    }
}
