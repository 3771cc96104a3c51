/*
 * Produces the rows of a per-class tuition receivables report from a list of invoices. _loadData
 * drops deleted and replaced invoices, gathers the students of each requested class behind a
 * marker row for that class, and left-joins them to their invoices so that students without an
 * invoice still appear. Each joined row gets a period fee from the monthly rate, reduced by any
 * exemption, and a note built from the invoice's goods lines. Rows are then merged per student
 * into a paid total and a debt that never goes below zero. Finally, students are numbered within
 * each class, the marker rows become class subtotals, and a grand total row is appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Find;
using IXVILIA.LIB.Category;

namespace IXVILIA.LIB.Export
{
    /// <summary>
    /// One report row, which can be a student, a class subtotal or the closing grand total; STT,
    /// MaHssv and TenHssv tell these apart.
    /// </summary>
    public class objBCChiTietCongNoThuHocPhi
    {
        public string InvoiceId { get; set; }
        /// <summary>
        /// Running number of a student within its class; a class subtotal row holds the class code
        /// here, and the grand total holds its label text.
        /// </summary>
        public string STT { get; set; }
        public string NgayHoaDon { get; set; }
        public string SoHoaDon { get; set; }
        public string MaLop { get; set; }
        public string MaMienGiam { get; set; }
        public string TenMienGiam { get; set; }
        /// <summary>
        /// Student code; on a class subtotal row it equals the class code, which is how the
        /// numbering pass finds that row.
        /// </summary>
        public string MaHssv { get; set; }
        /// <summary>
        /// On a class subtotal row this is the class code followed by "_END", the marker that keeps
        /// the row out of its own sums.
        /// </summary>
        public string TenHssv { get; set; }
        /// <summary>
        /// Fee due for the billing period after exemption; null on a class row whose class has no
        /// student rows.
        /// </summary>
        public decimal? MucHocPhi { get; set; }
        public decimal? SoTienDaNop { get; set; }
        /// <summary>
        /// Fee minus total paid, set to zero when payments exceed the fee.
        /// </summary>
        public decimal? CongNo { get; set; }
        public string GhiChu { get; set; }
        public string NoiDungThu { get; set; }

        /// <summary>
        /// _lop is a comma-separated list of class codes, and its order sets the order of the class
        /// blocks. _trangthaithu keeps only students without an invoice (CHUA_THU) or with one
        /// (DA_THU); any other value keeps all students. _find supplies the billing period and the
        /// invoice type.
        /// </summary>
        public static List<objBCChiTietCongNoThuHocPhi> _loadData(objSettings _objSettings, List<InvoiceModel> _lstInvoice, string _lop, FindInvoice _find,string _trangthaithu)
        {
            // Deleted and replaced invoices are dropped first, so they count neither as payments
            // nor as a sign that a student has paid.
            _lstInvoice = _lstInvoice.Where(p => p.C_PROCESS_INVOICE_STATUS != "HD_XOA" && p.C_PROCESS_INVOICE_STATUS != "HD_BI_THAY_THE").ToList();
            var _lst = new List<objBCChiTietCongNoThuHocPhi>();
            var _lstStudent = new List<CustomerModel>();
            var _lstStudentInvoice = new List<CustomerModel>();
            // Culture used only to format amounts inside the notes.
            var _specificCulture = _objSettings._oSystemPara.DecimalSymbolComma ? "en-US" : "vi-VN";
            _lstStudent = CustomerModel._loadData(_objSettings);
            var _arrLop = _lop.Split(',').Select(p => p.Trim()).ToArray();

            for (int i = 0; i < _arrLop.Length; i++)
            {
                // Marker row for the class: its code and group are the class code and its name
                // gets "_END", so it stays inside the class block through the joins and grouping
                // and later becomes the class subtotal.
                var objClass = new CustomerModel();
                objClass.C_CODE = _arrLop[i];
                objClass.C_NAME = _arrLop[i] +"_END";
                objClass.C_GROUP_CODE = _arrLop[i];
                // Students whose group code matches the class, sorted by first name; this order
                // carries through to their numbers.
                var _lstStudentGroup = _lstStudent.Where(p => vString._getValueToString(p.C_GROUP_CODE) == vString._getValueToString(_arrLop[i])).OrderBy(p => p.FirstName).ToList();
                // CHUA_THU keeps students with no remaining invoice. DA_THU keeps students with at
                // least one remaining invoice, each listed once.
                if (_trangthaithu == "CHUA_THU")
                _lstStudentGroup = _lstStudentGroup.Where(a => !_lstInvoice.Select(b => b.C_CUSTOMER_CODE).Contains(a.C_CODE)).ToList() ;
                else if(_trangthaithu == "DA_THU")
                    _lstStudentGroup = _lstStudentGroup.Where(a => _lstInvoice.Select(b => b.C_CUSTOMER_CODE).Contains(a.C_CODE)).ToList();
                // A class with no matching students adds nothing, not even its marker row, so it
                // gets no subtotal.
                if (_lstStudentGroup != null && _lstStudentGroup.Count > 0)
                {
                    _lstStudentInvoice.Add(objClass);
                    _lstStudentInvoice.AddRange(_lstStudentGroup);
                }
            }
            var _lstCate = new List<CategorysTypeModel>();
            // Exemption categories, used only to turn an invoice's exemption code into its display
            // name.
            var _lstTyLeMienGiam = vSelectBox._loadDanhMuc(_objSettings, "DM_TY_LE_MIEN_GIAM_HOC_PHI", ref _lstCate);
            // Left outer join: one row per student and invoice, or one row with empty invoice
            // fields and zero paid when the student has no invoice. Marker rows fall in the second
            // case unless an invoice carries the class code as its customer code.
            _lst = _lstStudentInvoice.GroupJoin(_lstInvoice, hs => hs.C_CODE, invoice => invoice.C_CUSTOMER_CODE, (hs, gj) => new { hs, gj })
                .SelectMany(a => a.gj.DefaultIfEmpty(), (a, subpet) => new objBCChiTietCongNoThuHocPhi()
                {
                    InvoiceId = subpet != null ? subpet.PK_INVOICE : "",
                    SoHoaDon = subpet != null ? InvoiceModel._replaceSoHoaDon(subpet.C_INVOICE_NUMBER) : "",
                    NgayHoaDon = subpet == null ? "" : (subpet.C_INVOICE_DATE != null ? subpet.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy") : ""),
                    MaLop = a.hs != null ? a.hs.C_GROUP_CODE : "",
                    MaHssv = a.hs != null ? a.hs.C_CODE : "",
                    TenHssv = a.hs != null ? a.hs.C_NAME : "",
                    SoTienDaNop = subpet != null ? NumberUtils._attemptConvertDecimal(subpet.C_TOTAL_PAYMENT) : 0,
                    MaMienGiam = subpet != null ? subpet.C_FREE_REDUCED : "",
                    TenMienGiam = _lstTyLeMienGiam.Where(p => p.C_CODE == (subpet != null ? subpet.C_FREE_REDUCED : "")).FirstOrDefault() != null ? _lstTyLeMienGiam.Where(p => p.C_CODE == (subpet != null ? subpet.C_FREE_REDUCED : "")).FirstOrDefault().C_NAME : "",
                    NoiDungThu = subpet != null ? subpet.C_REASON : ""
                   
                }).ToList();
            _lst.Select(item => item).ToList().ForEach(p =>
                {
                    int _soThangMienGiam = 2;
                    // The fee is the monthly rate times the months in the period: 4 for KY_I, 5
                    // for KY_II, 9 for any full-year period and 1 otherwise. With a rate of 100000
                    // and KY_II, the fee is 500000.
                    if (_find.KyHoaDon == "KY_I")
                        p.MucHocPhi = _objSettings._oSystemPara.MoneyOfMonth * 4;
                    else if (_find.KyHoaDon == "KY_II")
                        p.MucHocPhi = _objSettings._oSystemPara.MoneyOfMonth * 5;
                    else if (_find.KyHoaDon == "CA_NAM" || _find.KyHoaDon == "NAM_TRUOC" || _find.KyHoaDon == "NAM_SAU" || _find.KyHoaDon == "NAM_NAY")
                        p.MucHocPhi = _objSettings._oSystemPara.MoneyOfMonth * 9;
                    else
                        p.MucHocPhi = _objSettings._oSystemPara.MoneyOfMonth;
                    // MIEN_GIAM_50 halves the fee (500000 becomes 250000) and MIEN_GIAM_100 sets
                    // it to zero; other codes leave it unchanged.
                    if (p.MaMienGiam == "MIEN_GIAM_50")
                        p.MucHocPhi = p.MucHocPhi / _soThangMienGiam;
                    else if (p.MaMienGiam == "MIEN_GIAM_100")
                        p.MucHocPhi = 0;
                    // A missing exemption code is set to KHONG_MIEN_GIAM only after the fee is
                    // computed, so it never changes the amount.
                    if (vString._getValueToString(p.MaMienGiam) == "")
                        p.MaMienGiam = "KHONG_MIEN_GIAM";
                    // Goods lines of the row's invoice feed the note, which is built only when at
                    // least one line comes back.
                    var _lstGoodsInvoice = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, p.InvoiceId);
                    if (_lstGoodsInvoice.Count > 0)
                    {
                        // For invoice type 02GTTT the note is one sentence: the invoice date and
                        // number when a date exists, the goods names each on its own line, and the
                        // row's amount paid with no decimals.
                        if (_find.LoaiHoaDon == "02GTTT")
                            p.GhiChu = (vString._getValueToString(p.NgayHoaDon) != "" ? "- Ngày hóa đơn " + p.NgayHoaDon : "") + (vString._getValueToString(p.NgayHoaDon) != "" ? ", số hóa đơn " + p.SoHoaDon + ": " : "")
                                        + string.Join("\r\n", _lstGoodsInvoice.Select(c => c.C_GOODS_NAME).ToArray()) + ", Tổng tiền: " + IXVILIA.LIB.Library.ConvertObject._convertDecimalToStringN(_specificCulture, NumberUtils._attemptConvertDecimal(p.SoTienDaNop), 0) + " đồng.";
                        else
                        {
                            var GhiChu = "";
                            _lstGoodsInvoice.Select(item => item).ToList().ForEach(w =>
                                {
                                    // Other types list each goods line as "name= value". The value
                                    // is the quantity C_NUMBER when the line has no payment amount
                                    // and the amount in đồng otherwise; lines whose amount is zero
                                    // or less are skipped.
                                    if (w.C_TOTAL_PAYMENT == null)
                                        GhiChu = GhiChu + vString._getValueToString(w.C_GOODS_NAME) + "= " + IXVILIA.LIB.Library.ConvertObject._convertDecimalToStringN(_specificCulture, NumberUtils._attemptConvertDecimal(w.C_NUMBER), 0) + "\r\n";
                                    else
                                    {
                                        if (NumberUtils._attemptConvertDecimal(w.C_TOTAL_PAYMENT) > 0)
                                            GhiChu = GhiChu + vString._getValueToString(w.C_GOODS_NAME) + "= " + IXVILIA.LIB.Library.ConvertObject._convertDecimalToStringN(_specificCulture, NumberUtils._attemptConvertDecimal(w.C_TOTAL_PAYMENT), 0) + " đồng \r\n";
                                    }
                                });
                            p.GhiChu = GhiChu;

                            p.MaMienGiam = "KHONG_MIEN_GIAM";
                        }
                    }
                });
            // For 02GTTT the merged note starts with the exemption name when the first row has an
            // exemption, followed by a heading and every row's note. The note stays empty whenever
            // the first row has none, whatever later rows hold.
            if(_find.LoaiHoaDon =="02GTTT")
            {
                // Rows are merged per student code in order of first appearance, so each marker
                // row stays ahead of its students. Fee, invoice number, date and content come from
                // the first row, and payments are summed. For example, a fee of 500000 with
                // payments of 300000 and 100000 gives a debt of 100000, while payments totalling
                // 600000 give 0.
                _lst = _lst.GroupBy(l => l.MaHssv)
                    .Select(cl => new objBCChiTietCongNoThuHocPhi
                    {
                        MaLop = cl.First().MaLop,
                        MaHssv = cl.First().MaHssv,
                        TenHssv = cl.First().TenHssv,
                        MucHocPhi = cl.First().MucHocPhi,
                        SoHoaDon = cl.First().SoHoaDon,
                        NgayHoaDon = cl.First().NgayHoaDon,
                        SoTienDaNop = cl.Sum(c => c.SoTienDaNop),
                        CongNo = cl.First().MucHocPhi - cl.Sum(c => c.SoTienDaNop) < 0 ? 0 : cl.First().MucHocPhi - cl.Sum(c => c.SoTienDaNop),
                        GhiChu = vString._getValueToString(cl.First().GhiChu) != "" ? (vString._getValueToString(cl.First().MaMienGiam) != "KHONG_MIEN_GIAM" ? "Hưởng miễn, giảm: " + cl.First().TenMienGiam + "\r\n" : "") + "Khoản thu đã nộp:\r\n" + string.Join("\r\n", cl.Select(c => c.GhiChu).ToArray()) : "",
                        NoiDungThu = cl.First().NoiDungThu
                    }).ToList();
            }
            else
            {
                // Other types join the per-row notes directly, again only when the first row has a
                // note.
                _lst = _lst.GroupBy(l => l.MaHssv)
                    .Select(cl => new objBCChiTietCongNoThuHocPhi
                    {
                        MaLop = cl.First().MaLop,
                        MaHssv = cl.First().MaHssv,
                        TenHssv = cl.First().TenHssv,
                        MucHocPhi = cl.First().MucHocPhi,
                        SoHoaDon = cl.First().SoHoaDon,
                        NgayHoaDon = cl.First().NgayHoaDon,
                        SoTienDaNop = cl.Sum(c => c.SoTienDaNop),
                        CongNo = cl.First().MucHocPhi - cl.Sum(c => c.SoTienDaNop) < 0 ? 0 : cl.First().MucHocPhi - cl.Sum(c => c.SoTienDaNop),
                        GhiChu = vString._getValueToString(cl.First().GhiChu) != "" ? string.Join("\r\n", cl.Select(c => c.GhiChu).ToArray()) : "",
                        NoiDungThu = cl.First().NoiDungThu
                    }).ToList();
            }


            // Runs after merging so that subtotals read the final per-student debts; within each
            // class block the marker row comes first.
            for (int i = 0; i < _arrLop.Length; i++)
            {
                int _index = 0;
                _lst.Where(itemUpdate => itemUpdate.MaLop == vString._getValueToString(_arrLop[i]))
                    .ToList().ForEach(
                        p =>
                        {
                            // Student rows are numbered 1, 2, 3 within the class; the marker row
                            // is recognised by a student code equal to the class code.
                            if (p.MaHssv != vString._getValueToString(_arrLop[i]))
                                p.STT = (++_index).ToString();
                            else
                            {
                                p.STT = vString._getValueToString(_arrLop[i]);
                                // When the block holds more than its marker row, the marker row
                                // gets the fee, paid and debt summed over the class rows except
                                // the one named with "_END". The debt subtotal adds per-student
                                // debts already floored at zero, so one student's overpayment does
                                // not lower it.
                                var _lstUpdate = _lst.Where(w => vString._getValueToString(w.MaLop) == vString._getValueToString(_arrLop[i])).ToList();
                                if (_lstUpdate != null && _lstUpdate.Count > 1)
                                {
                                    p.MucHocPhi = _lst.Where(w => vString._getValueToString(w.MaLop) == vString._getValueToString(_arrLop[i]) && vString._getValueToString(w.TenHssv) != vString._getValueToString(_arrLop[i]) + "_END").Sum(w => NumberUtils._attemptConvertDecimal(w.MucHocPhi));
                                    p.SoTienDaNop = _lst.Where(w => vString._getValueToString(w.MaLop) == vString._getValueToString(_arrLop[i]) && vString._getValueToString(w.TenHssv) != vString._getValueToString(_arrLop[i]) + "_END").Sum(w => NumberUtils._attemptConvertDecimal(w.SoTienDaNop));
                                    p.CongNo = _lst.Where(w => vString._getValueToString(w.MaLop) == vString._getValueToString(_arrLop[i]) && vString._getValueToString(w.TenHssv) != vString._getValueToString(_arrLop[i]) + "_END").Sum(w => NumberUtils._attemptConvertDecimal(w.CongNo));
                                }
                                else
                                {
                                    // When the marker row stands alone, its amounts are cleared to
                                    // null instead of keeping the fee computed earlier.
                                    p.MucHocPhi = null;
                                    p.SoTienDaNop = null;
                                    p.CongNo = null;
                                }
                            }
                        });
            }
            if (_lst != null && _lst.Count > 0)
            {
                var _objTotal = new objBCChiTietCongNoThuHocPhi();
                _objTotal.STT = "Tổng cộng: ";
                // The grand total sums only rows whose STT converts to a positive integer, which
                // are the numbered students. Subtotal rows hold the class code there, so they are
                // not added again as long as that code does not convert to a positive integer.
                _objTotal.MucHocPhi = _lst.Where(p => NumberUtils._attemptConvertInt(p.STT) > 0).Sum(p => NumberUtils._attemptConvertDecimal(p.MucHocPhi));
                _objTotal.SoTienDaNop = _lst.Where(p => NumberUtils._attemptConvertInt(p.STT) > 0).Sum(p => NumberUtils._attemptConvertDecimal(p.SoTienDaNop));
                _objTotal.CongNo = _lst.Where(p => NumberUtils._attemptConvertInt(p.STT) > 0).Sum(p => NumberUtils._attemptConvertDecimal(p.CongNo));
                _lst.Add(_objTotal);
            }
            return _lst;
        }
    }
}
