/*
 * Turns lists of InvoiceModel records into flat lists of objBaoCaoChiTiet rows, with group header
 * rows, numbered invoice rows and a closing total row already in the order a sheet shows them.
 * Each grouped builder drops HD_XOA and HD_BI_THAY_THE invoices and sorts by the grouping key. It
 * then clones the first invoice of each group into a header row that carries a marker string and
 * the group sum, and inserts that row just ahead of the invoice. A second pass over the mapped
 * rows finds the marker, swaps the group code for a display name from a lookup list and blanks the
 * invoice-only columns. Numbering writes C_ORDER onto the caller's InvoiceModel objects, and
 * _loadDataInvoice builds no groups but totals by invoice status.
 */
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Excell;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Export
{
    /// <summary>
    /// Each instance is one output row; the same columns hold invoice data, a group header or the
    /// total, depending on which builder made the row and whether a marker string is present.
    /// </summary>
    public class objBaoCaoChiTiet
    {
        #region"Properties"
        /// <summary>
        /// Holds C_ORDER as text on invoice rows and is empty on header rows, where C_ORDER is 0.
        /// It holds the group name on _loadDataByGroupCustomer headers and "Tổng:" on the total
        /// row.
        /// </summary>
        public string STT { get; set; }
        /// <summary>
        /// Carries the invoice number on invoice rows, the group's display name on most header
        /// rows, and a count such as "12 hóa đơn" on the total row.
        /// </summary>
        public string SoHoaDon { get; set; }
        public string MauSo { get; set; }

        public string KyHieu { get; set; }
        public string NgayHoaDon { get; set; }
        public string SoGiaoDich { get; set; }
        public string OderType { get; set; }
        public string NguoiBan { get; set; }
        public string MaKhachHang { get; set; }
        public string LoaiTien { get; set; }
        /// <summary>
        /// TienHang and TienThue are filled only by _loadDataInvoice, on its invoice rows and on
        /// its total row.
        /// </summary>
        public Nullable<decimal> TienHang { get; set; }
        public Nullable<decimal> TienThue { get; set; }


        public string TenKhachHang { get; set; }
        public string TenNhomDichVu { get; set; }
        /// <summary>
        /// In _loadDataByPhongBan and _loadDataByUser this also carries the MERGE_BOLD_PB or
        /// MERGE_BOLD_DTKH marker, which tells header rows apart from invoice rows and stays on the
        /// returned row.
        /// </summary>
        public string DiaChi { get; set; }
        public string MaLop { get; set; }
        public string LyDoHuy { get; set; }
        public string FK_ORIGINAL_INVOICE_ID { get; set; }

        /// <summary>
        /// HinhThucDieuChinh, TrangThaiXuLyHoaDon and FK_ORIGINAL_INVOICE_ID copy C_ADJUSTED_FORM,
        /// C_PROCESS_INVOICE_STATUS and FK_ORIGINAL_INVOICE_ID as they are, and _loadData blanks
        /// them on header rows.
        /// </summary>
        public string HinhThucDieuChinh { get; set; }
        public string TrangThaiXuLyHoaDon { get; set; }
        /// <summary>
        /// Holds C_CUSTOMER_CODE in _loadData and C_TAX_CODE elsewhere. On header rows it holds the
        /// MERGE_BOLD_PB or MERGE_BOLD_CT marker, which the total filters rely on.
        /// </summary>
        public string MaSoThue { get; set; }
        /// <summary>
        /// Filled only by _loadDataByGroupCustomer: it holds the payment of one goods line on
        /// detail rows and the group's summed goods payment on header rows.
        /// </summary>
        public Nullable<decimal> TongTienMatHang { get; set; }
        public Nullable<decimal> TongTien { get; set; }
        public string GhiChu { get; set; }
        /// <summary>
        /// Starts as the C_INVOICE_SOURCE_CRM code and is replaced by a _lstThanhToanBHYT name in
        /// _loadDataByPhongBan and _loadDataByUser; header rows have it cleared.
        /// </summary>
        public string ThanhToanBHYT { get; set; }
        public string TrangThaiHoaDon { get; set; }
        #endregion

        /// <summary>
        /// Adds KyBaoCao, LoaiHoaDon and NguoiLap as plain strings to what ExcellGeneral already
        /// holds.
        /// </summary>
        public class info : ExcellGeneral
        {

            /*  Các hình thức xuất */
            public string KyBaoCao { get; set; }
            public string LoaiHoaDon { get; set; }
            public string NguoiLap { get; set; }
        }
        #region"Loaddata"

        #region"BangTongHop"
        /// <summary>
        /// Builds the customer-type report: a header per type, the numbered invoices under it, and
        /// a total row. Example: type A with invoices of 100, 200 and 300 and type B with one of 50
        /// give header A (600), rows 1 to 3, header B (50), row 1, and then "Tổng:" with 650 and "4
        /// hóa đơn".
        /// </summary>
        public static List<objBaoCaoChiTiet> _loadData(objSettings _objSettings, List<InvoiceModel> _lstInvoice, List<objGennerateSelectBox> _lstLop)
        {
            List<objBaoCaoChiTiet> _lst = new List<objBaoCaoChiTiet>();
            // Ordering by C_CUSTOMER_TYPE makes each type's invoices contiguous, so a header
            // inserted before a group's first invoice lands at the top of that group. ToList makes
            // a new list, so the inserts below leave the caller's list as it was, though the
            // elements are shared.
            _lstInvoice = (from p in _lstInvoice where vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_XOA" && vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_BI_THAY_THE" orderby p.C_CUSTOMER_TYPE select p).ToList();
            // Takes one representative per type. An invoice whose C_INVOICE_NUMBER doesn't convert
            // to a positive int, or whose type is empty, doesn't start a group. Empty-type
            // invoices get no header at all but still appear as rows and in the total.
            List<InvoiceModel> _lstInvoiceDepartment = (from p in _lstInvoice where NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0 && vString._getValueToString(p.C_CUSTOMER_TYPE) != "" group p by p.C_CUSTOMER_TYPE into g select g.First()).ToList();
            foreach (InvoiceModel item in _lstInvoiceDepartment)
            {
                int _index = 0;
                // Recomputed against the live list on each pass; headers inserted earlier carry an
                // empty C_CUSTOMER_TYPE, so they never match here.
                List<InvoiceModel> _lstInvoiceItems = (from p in _lstInvoice where p.C_CUSTOMER_TYPE == item.C_CUSTOMER_TYPE select p).ToList();
                // Drops HD_DIEU_CHINH invoices with C_ADJUSTED_FORM DC_GIAM from this group's
                // numbering and header sum only; they stay in _lstInvoice and are still mapped to
                // rows.
                _lstInvoiceItems.RemoveAll(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH" && vString._getValueToString(p.C_ADJUSTED_FORM) == "DC_GIAM");
                // Numbers the group 1, 2, 3 in list order by writing C_ORDER onto the shared
                // InvoiceModel objects; numbering restarts for every group.
                _lstInvoiceItems.Select(itemUpdate => itemUpdate).ToList().ForEach(p => p.C_ORDER = ++_index);
                InvoiceModel _invoiceInsert = _lstInvoice.FirstOrDefault(p => p.C_CUSTOMER_TYPE == item.C_CUSTOMER_TYPE);
                if (_invoiceInsert != null)
                {
                    // Position of the group's first invoice; inserting there pushes that invoice
                    // down one place, so the header sits directly above it.
                    int _indexInsert = _lstInvoice.IndexOf(_invoiceInsert);
                    // The header is a clone, so the real invoice keeps its own fields. C_ORDER 0
                    // later maps to an empty STT, C_NUMBER_FORM carries the type code into MauSo,
                    // and the marker goes into C_CUSTOMER_CODE, which maps to MaSoThue.
                    InvoiceModel _itemClone = (InvoiceModel)_invoiceInsert.Clone();
                    _itemClone.C_ORDER = 0;
                    _itemClone.C_NUMBER_FORM = item.C_CUSTOMER_TYPE;
                    _itemClone.C_TOTAL_PAYMENT = _lstInvoiceItems.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                    _itemClone.C_CUSTOMER_CODE = "MERGE_BOLD_PB";
                    // Clearing the type keeps this header out of every later group query and out
                    // of the grouping itself.
                    _itemClone.C_CUSTOMER_TYPE = "";
                    _lstInvoice.Insert(_indexInsert, _itemClone);
                }
            }
            // Maps every list entry, headers included, to a row. STT and NgayHoaDon read the
            // invoice before any null check, so entries must be non-null.
            _lst = (from invoice in _lstInvoice
                    select new objBaoCaoChiTiet
                    {
                        // GhiChu shows "Hóa đơn chờ ký" for CHO_KY invoices and
                        // ProcessInvoiceStatusName otherwise.
                        STT = invoice.C_ORDER == 0 ? "" : invoice.C_ORDER.ToString(),
                        MauSo = invoice == null ? "" : invoice.C_NUMBER_FORM,
                        KyHieu = invoice == null ? "" : invoice.C_SYMBOL,
                        SoHoaDon = invoice == null ? "" : InvoiceModel._replaceSoHoaDon(invoice.C_INVOICE_NUMBER),
                        NgayHoaDon = invoice.C_INVOICE_DATE == null ? "" : invoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy"),
                        TenKhachHang = invoice == null ? "" : invoice.CustomerNameDisplay,
                        MaSoThue = invoice == null ? "" : invoice.C_CUSTOMER_CODE,
                        DiaChi = invoice == null ? "" : invoice.C_CONTACT_ADRESS,
                        TongTien = invoice == null ? new Nullable<decimal>(0) : invoice.C_TOTAL_PAYMENT,
                        GhiChu = invoice == null ? "" : invoice.C_STATUS == "CHO_KY" ? "Hóa đơn chờ ký" : invoice.ProcessInvoiceStatusName,
                        TrangThaiXuLyHoaDon = invoice.C_PROCESS_INVOICE_STATUS,
                        HinhThucDieuChinh = vString._getValueToString(invoice.C_ADJUSTED_FORM),
                        FK_ORIGINAL_INVOICE_ID = vString._getValueToString(invoice.FK_ORIGINAL_INVOICE_ID)
                    }).ToList();
            // A header is recognised by the marker in MaSoThue. Its type code moves from MauSo to
            // SoHoaDon and is replaced by the C_NAME of the _lstLop entry whose C_CODE matches;
            // when none matches, the code stays.
            _lst.Select(item => item).ToList().ForEach(p =>
            {
                if (p.MaSoThue == "MERGE_BOLD_PB")
                {
                    p.SoHoaDon = p.MauSo;
                    p.MauSo = "";
                    objGennerateSelectBox _objGennerateSelect = _lstLop.Where(v => vString._getValueToString(v.C_CODE) == vString._getValueToString(p.SoHoaDon)).FirstOrDefault();
                    if (_objGennerateSelect != null)
                        p.SoHoaDon = vString._getValueToString(_objGennerateSelect.C_NAME);
                    // Blanks the invoice-only columns copied from the cloned invoice, leaving
                    // SoHoaDon, MaSoThue, DiaChi and the subtotal in TongTien on the header.
                    p.KyHieu = "";
                    p.NgayHoaDon = "";
                    p.TenKhachHang = "";
                    p.GhiChu = "";
                    p.TrangThaiXuLyHoaDon = "";
                    p.HinhThucDieuChinh = "";
                    p.FK_ORIGINAL_INVOICE_ID = "";
                }
            });
            // The closing row is added only when there is at least one row, so an empty input
            // gives an empty list.
            if (_lst != null && _lst.Count > 0)
            {
                objBaoCaoChiTiet objBaoCaoTong = new objBaoCaoChiTiet();
                objBaoCaoTong.STT = "Tổng:";
                // Excluding marker rows keeps group subtotals from being counted twice. Every
                // other row is summed and counted, ungrouped ones and DC_GIAM ones included.
                objBaoCaoTong.TongTien = _lst.Where(p => p.MaSoThue != "MERGE_BOLD_PB").Sum(p => NumberUtils._attemptConvertDecimal(p.TongTien));
                objBaoCaoTong.SoHoaDon = _lst.Where(p => p.MaSoThue != "MERGE_BOLD_PB").Count() + " hóa đơn";
                _lst.Add(objBaoCaoTong);
            }
          
            return _lst;
        }
        #endregion"BangTongHop"

        #region"BangTongHopBaoCaoChi"
        /// <summary>
        /// Builds the goods-line report per customer type. Each type gets a header row with the
        /// group name in STT and the summed goods payment, then one numbered row for each goods
        /// line of each invoice in the type, carrying that line's service-group name. There is no
        /// total row, and a connection type other than MySqlServer or SqlServer returns an empty
        /// list.
        /// </summary>
        public static List<objBaoCaoChiTiet> _loadDataByGroupCustomer(objSettings _objSettings, List<InvoiceModel> _lstInvoice)
        {
            List<objBaoCaoChiTiet> _lst = new List<objBaoCaoChiTiet>();
            List<InvoiceModel> _lstInvoiceGroup = new List<InvoiceModel>();
            // Unlike the other grouped builders, this list is not sorted, since rows are built
            // group by group and not inserted into it.
            _lstInvoice = _lstInvoice.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_XOA" && vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_BI_THAY_THE").ToList();
            // Shared by the lambdas below: it holds the header object first and then each detail
            // row in turn. Each object is added to _lst before the variable is reused.
            objBaoCaoChiTiet _objBaoCaoChiTiet = null;
            // Both branches run the same steps and differ only in the entity context used to read
            // the name list, so a change to one has to be made to the other.
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    {
                        var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // One representative per C_CUSTOMER_TYPE among invoices whose number
                        // converts to a positive int; unlike the other builders, the type may be
                        // null or empty here.
                        _lstInvoiceGroup = (from p in _lstInvoice where NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0 group p by vString._getValueToString(p.C_CUSTOMER_TYPE) into g select g.First()).ToList();
                        _lstInvoiceGroup.Select(item => item).ToList().ForEach(p =>
                        {
                            _objBaoCaoChiTiet = new objBaoCaoChiTiet();
                            // Looks up the type's display name by C_CODE; when several entries
                            // match, the last one written wins.
                            _mysql_ihoadonEntities.mysql_t_efylib_list.Where(goodgroup => goodgroup.C_CODE == p.C_CUSTOMER_TYPE).Select(goodgroup => goodgroup.C_NAME).ToList().ForEach(h =>
                            {
                                _objBaoCaoChiTiet.STT = vString._getValueToString(h);
                            });
                            // A missing name is replaced by a single space, not left empty.
                            if (_objBaoCaoChiTiet.STT == null || _objBaoCaoChiTiet.STT == "") _objBaoCaoChiTiet.STT = " ";
                            // The group's invoices, with null and empty types treated alike;
                            // invoices whose numbers didn't let them start a group are taken in
                            // too.
                            List<InvoiceModel> _lstInvoiceTemp = (from w in _lstInvoice
                                                                  where vString._getValueToString(w.C_CUSTOMER_TYPE) == vString._getValueToString(p.C_CUSTOMER_TYPE)
                                                                  select w).ToList();
                            // The group always holds at least its own representative invoice, so
                            // this branch runs for every group.
                            if (_lstInvoiceTemp != null && _lstInvoiceTemp.Count > 0)
                            {
                                /*  Lấy list mặt hàng */
                                List<GoodsRelateInvoiceModel> _lstGoodsRelateTempt = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, _lstInvoiceTemp).ToList();
                                // The header's goods sum covers every goods line loaded for the
                                // group's invoices, and TongTien repeats it. MERGE_BOLD_CT in
                                // MaSoThue marks the row as a header, since detail rows carry
                                // C_TAX_CODE there.
                                _objBaoCaoChiTiet.TongTienMatHang = _lstGoodsRelateTempt.Sum(w => w.C_TOTAL_PAYMENT);
                                _objBaoCaoChiTiet.TongTien = _objBaoCaoChiTiet.TongTienMatHang;
                                _objBaoCaoChiTiet.MaSoThue = "MERGE_BOLD_CT";
                                /*  End list mặt hàng */
                                List<GoodsModel> _lstHangHoa = GoodsModel._loadData(_objSettings);
                                List<GroupGoodsModel> _lstNhomHangHoa = GroupGoodsModel._loadData(_objSettings);
                                // The header goes in before the detail rows, so it appears above
                                // them.
                                _lst.Add(_objBaoCaoChiTiet);
                                /*  Add list các hóa đơn */
                                int _indexItems = 0;
                                // The counter restarts per group and counts goods lines, not
                                // invoices: an invoice with three lines takes numbers 1 to 3, and
                                // an invoice with no goods lines adds no row.
                                _lstInvoiceTemp.Select(_item => _item).ToList().ForEach(w =>
                                {
                                    /*   Update nhóm loại hàng hóa theo từng hóa đơn */
                                    List<GoodsRelateInvoiceModel> _lstGoodsRelate = _lstGoodsRelateTempt.Where(c => c.FK_INVOICE == w.PK_INVOICE).ToList();
                                    _lstGoodsRelate.Select(_item => _item).ToList().ForEach(k =>
                                    {
                                        // Resolves the line's goods group from the catalogue by
                                        // C_GOODS_CODE and writes it onto the loaded goods line
                                        // itself; when the code is not found, the line keeps the
                                        // C_GROUP_GOODS it was loaded with.
                                        GoodsModel _objGood = _lstHangHoa.Where(d => d.C_GOODS_CODE == k.C_GOODS_CODE).FirstOrDefault();
                                        if (_objGood != null)
                                            k.C_GROUP_GOODS = vString._getValueToString(_objGood.C_GROUP_GOODS);
                                        _objBaoCaoChiTiet = new objBaoCaoChiTiet();
                                        _objBaoCaoChiTiet.STT = (++_indexItems).ToString();
                                        _objBaoCaoChiTiet.SoHoaDon = InvoiceModel._replaceSoHoaDon(w.C_INVOICE_NUMBER);
                                        _objBaoCaoChiTiet.MauSo = vString._getValueToString(w.C_NUMBER_FORM);
                                        _objBaoCaoChiTiet.KyHieu = vString._getValueToString(w.C_SYMBOL);
                                        _objBaoCaoChiTiet.NgayHoaDon = w.C_INVOICE_DATE == null ? "" : w.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy");
                                        _objBaoCaoChiTiet.MaSoThue = vString._getValueToString(w.C_TAX_CODE);
                                        _objBaoCaoChiTiet.TenKhachHang = vString._getValueToString(w.C_CUSTOMER_NAME);
                                        _objBaoCaoChiTiet.GhiChu = vString._getValueToString(w.C_NOTE_ON_INVOICE);
                                        // Detail rows carry only the line's payment in
                                        // TongTienMatHang; TongTien stays null on them.
                                        _objBaoCaoChiTiet.TongTienMatHang = NumberUtils._attemptConvertDecimal(k.C_TOTAL_PAYMENT);
                                        // TenNhomDichVu stays null when the line has no group code
                                        // or its code matches no GroupGoodsModel.
                                        if (vString._getValueToString(k.C_GROUP_GOODS) != "")
                                        {
                                            GroupGoodsModel _objGroupGood = _lstNhomHangHoa.Where(d => d.C_CODE == k.C_GROUP_GOODS).FirstOrDefault();
                                            if (_objGroupGood != null)
                                                _objBaoCaoChiTiet.TenNhomDichVu = _objGroupGood.C_NAME;
                                        }
                                        _lst.Add(_objBaoCaoChiTiet);

                                    });
                                });
                                /*  End add hóa đơn */
                            }
                        });
                        _mysql_ihoadonEntities.Dispose();
                    }
                    break;
                case "SqlServer":
                    {
                        // Same steps as the MySqlServer branch, reading names through the SQL
                        // Server context. Here the header is added before the catalogues are
                        // loaded, which leaves the row order unchanged.
                        var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        _lstInvoiceGroup = (from p in _lstInvoice where NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0 group p by vString._getValueToString(p.C_CUSTOMER_TYPE) into g select g.First()).ToList();
                        _lstInvoiceGroup.Select(item => item).ToList().ForEach(p =>
                        {
                            _objBaoCaoChiTiet = new objBaoCaoChiTiet();
                            // As above, the last matching C_NAME wins, and a type with no name
                            // falls back to a single space.
                            _mssql_ihoadonEntities.mssql_t_efylib_list.Where(goodgroup => goodgroup.C_CODE == p.C_CUSTOMER_TYPE).Select(goodgroup => goodgroup.C_NAME).ToList().ForEach(h =>
                            {
                                _objBaoCaoChiTiet.STT = vString._getValueToString(h);
                            });
                            if (_objBaoCaoChiTiet.STT == null || _objBaoCaoChiTiet.STT == "") _objBaoCaoChiTiet.STT = " ";
                            List<InvoiceModel> _lstInvoiceTemp = (from w in _lstInvoice
                                                                  where vString._getValueToString(w.C_CUSTOMER_TYPE) == vString._getValueToString(p.C_CUSTOMER_TYPE)
                                                                  select w).ToList();
                            if (_lstInvoiceTemp != null && _lstInvoiceTemp.Count > 0)
                            {
                                /*  Lấy list mặt hàng */
                                List<GoodsRelateInvoiceModel> _lstGoodsRelateTempt = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, _lstInvoiceTemp).ToList();
                                _objBaoCaoChiTiet.TongTienMatHang = _lstGoodsRelateTempt.Sum(w => w.C_TOTAL_PAYMENT);
                                _objBaoCaoChiTiet.TongTien = _objBaoCaoChiTiet.TongTienMatHang;
                                _objBaoCaoChiTiet.MaSoThue = "MERGE_BOLD_CT";
                                /*  End list mặt hàng */
                                _lst.Add(_objBaoCaoChiTiet);
                                List<GoodsModel> _lstHangHoa = GoodsModel._loadData(_objSettings);
                                List<GroupGoodsModel> _lstNhomHangHoa = GroupGoodsModel._loadData(_objSettings);
                                /*  Add list các hóa đơn */
                                int _indexItems = 0;
                                // Detail numbering restarts per group and advances once per goods
                                // line, exactly as in the MySqlServer branch.
                                _lstInvoiceTemp.Select(_item => _item).ToList().ForEach(w =>
                                {
                                    /*   Update nhóm loại hàng hóa theo từng hóa đơn */
                                    List<GoodsRelateInvoiceModel> _lstGoodsRelate = _lstGoodsRelateTempt.Where(c => c.FK_INVOICE == w.PK_INVOICE).ToList();
                                    _lstGoodsRelate.Select(_item => _item).ToList().ForEach(k =>
                                    {
                                        GoodsModel _objGood = _lstHangHoa.Where(d => d.C_GOODS_CODE == k.C_GOODS_CODE).FirstOrDefault();
                                        if (_objGood != null)
                                            k.C_GROUP_GOODS = vString._getValueToString(_objGood.C_GROUP_GOODS);
                                        _objBaoCaoChiTiet = new objBaoCaoChiTiet();
                                        _objBaoCaoChiTiet.STT = (++_indexItems).ToString();
                                        _objBaoCaoChiTiet.SoHoaDon = InvoiceModel._replaceSoHoaDon(w.C_INVOICE_NUMBER);
                                        _objBaoCaoChiTiet.MauSo = vString._getValueToString(w.C_NUMBER_FORM);
                                        _objBaoCaoChiTiet.KyHieu = vString._getValueToString(w.C_SYMBOL);
                                        _objBaoCaoChiTiet.NgayHoaDon = w.C_INVOICE_DATE == null ? "" : w.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy");
                                        _objBaoCaoChiTiet.MaSoThue = vString._getValueToString(w.C_TAX_CODE);
                                        _objBaoCaoChiTiet.TenKhachHang = vString._getValueToString(w.C_CUSTOMER_NAME);
                                        _objBaoCaoChiTiet.GhiChu = vString._getValueToString(w.C_NOTE_ON_INVOICE);
                                        _objBaoCaoChiTiet.TongTienMatHang = NumberUtils._attemptConvertDecimal(k.C_TOTAL_PAYMENT);
                                        if (vString._getValueToString(k.C_GROUP_GOODS) != "")
                                        {
                                            GroupGoodsModel _objGroupGood = _lstNhomHangHoa.Where(d => d.C_CODE == k.C_GROUP_GOODS).FirstOrDefault();
                                            if (_objGroupGood != null)
                                                _objBaoCaoChiTiet.TenNhomDichVu = _objGroupGood.C_NAME;
                                        }
                                        _lst.Add(_objBaoCaoChiTiet);

                                    });
                                });
                                /*  End add hóa đơn */
                            }
                        });
                        _mssql_ihoadonEntities.Dispose();
                    }
                    break;
            }
            return _lst;
        }
        #endregion"BangTongHopBaoCaoChi"

        #region"BangTongHoTheoPhongBan"
        /// <summary>
        /// Builds a two-level report: a header per C_USER_DEPARTMENT, under it a header per
        /// C_CUSTOMER_TYPE found in that department, then the invoices numbered within each type,
        /// and a total row. Department names come from _lstPhongBan, type names from
        /// _lstDoiTuongKhachHang and ThanhToanBHYT text from _lstThanhToanBHYT, each matched by
        /// C_CODE.
        /// </summary>
        public static List<objBaoCaoChiTiet> _loadDataByPhongBan(objSettings _objSettings, List<InvoiceModel> _lstInvoice,
            List<objGennerateSelectBox> _lstPhongBan, List<objGennerateSelectBox> _lstDoiTuongKhachHang, List<objGennerateSelectBox> _lstThanhToanBHYT)
        {
            List<objBaoCaoChiTiet> _lst = new List<objBaoCaoChiTiet>();
            // Sorting by department keeps each department's invoices together, so its header lands
            // above them. Types within a department are not sorted, so a type header goes above
            // that type's first invoice wherever it falls.
            _lstInvoice = (from p in _lstInvoice where vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_XOA" && vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_BI_THAY_THE" orderby p.C_USER_DEPARTMENT select p).ToList();
            // A department starts a group only through an invoice whose number converts to a
            // positive int; empty departments get no header.
            List<InvoiceModel> _lstInvoiceUserDepartment = (from p in _lstInvoice where NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0 && vString._getValueToString(p.C_USER_DEPARTMENT) != "" group p by p.C_USER_DEPARTMENT into g select g.First()).ToList();
            foreach (InvoiceModel item in _lstInvoiceUserDepartment)
            {
                int _index = 0;
                // Taken before any customer-type header is inserted for this department, so the
                // department sum covers invoices only. Those headers keep C_USER_DEPARTMENT and
                // would be summed as well if this ran after them.
                List<InvoiceModel> _lstInvoiceItems = (from p in _lstInvoice where p.C_USER_DEPARTMENT == item.C_USER_DEPARTMENT select p).ToList();
                InvoiceModel _invoiceInsert = _lstInvoiceItems.FirstOrDefault();
                if (_invoiceInsert != null)
                {
                    int _indexInsert = _lstInvoice.IndexOf(_invoiceInsert);
                    InvoiceModel _itemClone = (InvoiceModel)_invoiceInsert.Clone();
                    _itemClone.C_ORDER = 0;
                    _itemClone.C_NUMBER_FORM = item.C_USER_DEPARTMENT;
                    _itemClone.C_TOTAL_PAYMENT = _lstInvoiceItems.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                    // The department marker goes into C_CONTACT_ADRESS, which maps to DiaChi. The
                    // empty C_CUSTOMER_TYPE keeps this header out of the customer-type grouping
                    // that follows.
                    _itemClone.C_CONTACT_ADRESS = "MERGE_BOLD_PB";
                    _itemClone.C_CUSTOMER_TYPE = "";
                    _lstInvoice.Insert(_indexInsert, _itemClone);
                }
                /*  Add loại đối tượng hao hang */
                List<InvoiceModel> _lstInvoiceCustomerType = (from p in _lstInvoice where NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0 && vString._getValueToString(p.C_CUSTOMER_TYPE) != "" && p.C_USER_DEPARTMENT == item.C_USER_DEPARTMENT group p by p.C_CUSTOMER_TYPE into g select g.First()).ToList();
                // Sub-groups come from this department's invoices with a non-empty type and a
                // number that converts to a positive int, in list order.
                foreach (InvoiceModel itemHT in _lstInvoiceCustomerType)
                {
                    _index = 0;
                    // Numbering restarts at 1 for each type. This department's invoices with an
                    // empty type are not numbered here and keep whatever C_ORDER they carry.
                    _lstInvoiceItems = (from p in _lstInvoice where p.C_CUSTOMER_TYPE == itemHT.C_CUSTOMER_TYPE && p.C_USER_DEPARTMENT == item.C_USER_DEPARTMENT select p).ToList();
                    _lstInvoiceItems.Select(itemUpdate => itemUpdate).ToList().ForEach(p => p.C_ORDER = ++_index);
                    _invoiceInsert = _lstInvoiceItems.FirstOrDefault();
                    if (_invoiceInsert != null)
                    {
                        // Because the department header was inserted at the same spot earlier, the
                        // type whose first invoice is the department's first gets its header right
                        // below the department header.
                        int _indexInsert = _lstInvoice.IndexOf(_invoiceInsert);
                        InvoiceModel _itemClone = (InvoiceModel)_invoiceInsert.Clone();
                        _itemClone.C_ORDER = 0;
                        _itemClone.C_NUMBER_FORM = itemHT.C_CUSTOMER_TYPE;
                        _itemClone.C_TOTAL_PAYMENT = _lstInvoiceItems.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                        // MERGE_BOLD_DTKH marks the type header; the clone keeps its type and
                        // department, and C_NUMBER_FORM carries the type code into MauSo.
                        _itemClone.C_CONTACT_ADRESS = "MERGE_BOLD_DTKH";
                        _lstInvoice.Insert(_indexInsert, _itemClone);
                    }
                }
            }
            /*  Bind dữ liệu */
            _lst = (from invoice in _lstInvoice
                    select new objBaoCaoChiTiet
                    {
                        // ThanhToanBHYT takes the C_INVOICE_SOURCE_CRM code, which the next pass
                        // turns into a name.
                        STT = invoice.C_ORDER == 0 ? "" : invoice.C_ORDER.ToString(),
                        MauSo = invoice == null ? "" : invoice.C_NUMBER_FORM,
                        KyHieu = invoice == null ? "" : invoice.C_SYMBOL,
                        SoHoaDon = invoice == null ? "" : InvoiceModel._replaceSoHoaDon(invoice.C_INVOICE_NUMBER),
                        NgayHoaDon = invoice == null || invoice.C_INVOICE_DATE == null ? "" : invoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy"),
                        TenKhachHang = invoice == null ? "" : invoice.CustomerNameDisplay,
                        DiaChi = invoice == null ? "" : invoice.C_CONTACT_ADRESS,
                        TongTien = invoice == null ? new Nullable<decimal>(0) : invoice.C_TOTAL_PAYMENT,
                        ThanhToanBHYT = invoice == null ? "" : invoice.C_INVOICE_SOURCE_CRM
                    }).ToList();
            // For every row, the ThanhToanBHYT code becomes the matching _lstThanhToanBHYT name
            // when one exists; header rows then have it cleared.
            _lst.Select(item => item).ToList().ForEach(p =>
            {
                objGennerateSelectBox _objGennerate = _lstThanhToanBHYT.Where(v => vString._getValueToString(v.C_CODE) == vString._getValueToString(p.ThanhToanBHYT)).FirstOrDefault();
                if (_objGennerate != null) p.ThanhToanBHYT = _objGennerate.C_NAME;
                if (p.DiaChi == "MERGE_BOLD_PB" || p.DiaChi == "MERGE_BOLD_DTKH")
                {
                    // Department headers show the department name in SoHoaDon. Type headers keep
                    // the type in MauSo, translated to its _lstDoiTuongKhachHang name, and leave
                    // SoHoaDon empty, so the two levels land in different columns.
                    if (p.DiaChi == "MERGE_BOLD_PB")
                    {
                        p.SoHoaDon = p.MauSo;
                        p.MauSo = "";
                        objGennerateSelectBox _objGennerateSelect = _lstPhongBan.Where(v => vString._getValueToString(v.C_CODE) == vString._getValueToString(p.SoHoaDon)).FirstOrDefault();
                        if (_objGennerateSelect != null)
                            p.SoHoaDon = vString._getValueToString(_objGennerateSelect.C_NAME);
                    }
                    else
                    {
                        p.SoHoaDon = "";
                        objGennerateSelectBox _objGennerateSelect = _lstDoiTuongKhachHang.Where(v => vString._getValueToString(v.C_CODE) == vString._getValueToString(p.MauSo)).FirstOrDefault();
                        if (_objGennerateSelect != null)
                            p.MauSo = vString._getValueToString(_objGennerateSelect.C_NAME);
                    }

                    // Clears the invoice-only columns inherited from the cloned invoice on both
                    // header kinds; DiaChi keeps its marker.
                    p.KyHieu = "";
                    p.NgayHoaDon = "";
                    p.TenKhachHang = "";
                    p.GhiChu = "";
                    p.ThanhToanBHYT = "";
                }
            });
            if (_lst != null && _lst.Count > 0)
            {
                objBaoCaoChiTiet objBaoCaoTong = new objBaoCaoChiTiet();
                objBaoCaoTong.STT = "Tổng:";
                // Both marker kinds are excluded, so neither department nor type subtotals enter
                // the grand total or the invoice count.
                objBaoCaoTong.TongTien = _lst.Where(p => p.DiaChi != "MERGE_BOLD_PB" && p.DiaChi != "MERGE_BOLD_DTKH").Sum(p => NumberUtils._attemptConvertDecimal(p.TongTien));
                objBaoCaoTong.SoHoaDon = _lst.Where(p => p.DiaChi != "MERGE_BOLD_PB" && p.DiaChi != "MERGE_BOLD_DTKH").Count() + " hóa đơn";
                _lst.Add(objBaoCaoTong);
            }
            return _lst;
        }
        #endregion"BangTongHoTheoPhongBan"

        #region"BangTongHoTheoNguoiDung"
        /// <summary>
        /// Groups invoices by FK_USER, with a header per seller that shows the user's C_NAME and
        /// invoice count, the invoices numbered within each seller, and a total row. TenKhachHang
        /// here comes from C_CONTACT_NAME, not CustomerNameDisplay.
        /// </summary>
        public static List<objBaoCaoChiTiet> _loadDataByUser(objSettings _objSettings, List<InvoiceModel> _lstInvoice, List<UserModel> _lstUser, List<objGennerateSelectBox> _lstThanhToanBHYT)
        {
            List<objBaoCaoChiTiet> _lst = new List<objBaoCaoChiTiet>();
            // Ordering by FK_USER keeps each seller's invoices together in the list that headers
            // are inserted into.
            _lstInvoice = (from p in _lstInvoice where vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_XOA" && vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_BI_THAY_THE" orderby p.FK_USER, p.C_INVOICE_NUMBER descending select p).ToList();
            List<InvoiceModel> _lstInvoiceUserDepartment = (from p in _lstInvoice where NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0 && vString._getValueToString(p.FK_USER) != "" group p by p.FK_USER into g select g.First()).ToList();
            foreach (InvoiceModel item in _lstInvoiceUserDepartment)
            {
                int _index = 0;
                // Numbering follows descending C_INVOICE_NUMBER, so the seller's highest number
                // gets 1, and the header is inserted at that invoice's position.
                var _lstInvoiceItems = (from p in _lstInvoice where vString._getValueToString(p.FK_USER) == vString._getValueToString(item.FK_USER) select p).OrderByDescending(p => p.C_INVOICE_NUMBER).ToList();
                _lstInvoiceItems.Select(itemUpdate => itemUpdate).ToList().ForEach(p => p.C_ORDER = ++_index);
                InvoiceModel _invoiceInsert = _lstInvoiceItems.FirstOrDefault();
                if (_invoiceInsert != null)
                {
                    int _indexInsert = _lstInvoice.IndexOf(_invoiceInsert);
                    InvoiceModel _itemClone = (InvoiceModel)_invoiceInsert.Clone();
                    _itemClone.C_ORDER = 0;
                    // Packs the user key and the group size into one string, e.g. "u1~3" for three
                    // invoices, for the second pass to split.
                    _itemClone.C_NUMBER_FORM = item.FK_USER + "~" + _lstInvoiceItems.Count;
                    _itemClone.C_TOTAL_PAYMENT = _lstInvoiceItems.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                    _itemClone.C_CONTACT_ADRESS = "MERGE_BOLD_PB";
                    _itemClone.C_CUSTOMER_TYPE = "";
                    _lstInvoice.Insert(_indexInsert, _itemClone);
                }
            }
            _lst = (from invoice in _lstInvoice
                    select new objBaoCaoChiTiet
                    {
                        STT = invoice.C_ORDER == 0 ? "" : invoice.C_ORDER.ToString(),
                        MauSo = invoice == null ? "" : invoice.C_NUMBER_FORM,
                        KyHieu = invoice == null ? "" : invoice.C_SYMBOL,
                        SoHoaDon = invoice == null ? "" : InvoiceModel._replaceSoHoaDon(invoice.C_INVOICE_NUMBER),
                        NgayHoaDon = invoice.C_INVOICE_DATE == null ? "" : invoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy"),
                        TenKhachHang = invoice == null ? "" : invoice.C_CONTACT_NAME,
                        MaSoThue = invoice == null ? "" : invoice.C_CUSTOMER_CODE,
                        DiaChi = invoice == null ? "" : invoice.C_CONTACT_ADRESS,
                        TongTien = invoice == null ? new Nullable<decimal>(0) : invoice.C_TOTAL_PAYMENT,
                        ThanhToanBHYT = invoice == null ? "" : invoice.C_INVOICE_SOURCE_CRM,
                    }).ToList();
            _lst.Select(item => item).ToList().ForEach(p =>
            {
                objGennerateSelectBox _objGennerate = _lstThanhToanBHYT.Where(v => vString._getValueToString(v.C_CODE) == vString._getValueToString(p.ThanhToanBHYT)).FirstOrDefault();
                if (_objGennerate != null) p.ThanhToanBHYT = _objGennerate.C_NAME;
                if (p.DiaChi == "MERGE_BOLD_PB")
                {
                    p.SoHoaDon = p.MauSo;
                    p.MauSo = "";
                    // Only a value containing '~' is treated as packed: "u1~3" becomes the matched
                    // user's C_NAME plus " (3 hóa đơn)", and stays "u1~3" when no PK_USER matches.
                    if (p.SoHoaDon.Split('~').Length > 1)
                    {
                        UserModel _objUser = _lstUser.Where(v => vString._getValueToString(v.PK_USER) == vString._getValueToString(p.SoHoaDon.Split('~')[0])).FirstOrDefault();
                        if (_objUser != null)
                            p.SoHoaDon = vString._getValueToString(_objUser.C_NAME) + " (" + p.SoHoaDon.Split('~')[1] + " hóa đơn)";
                    }
                    p.KyHieu = "";
                    p.NgayHoaDon = "";
                    p.TenKhachHang = "";
                    p.GhiChu = "";
                    p.ThanhToanBHYT = "";
                }

            });
            if (_lst != null && _lst.Count > 0)
            {
                objBaoCaoChiTiet objBaoCaoTong = new objBaoCaoChiTiet();
                objBaoCaoTong.STT = "Tổng:";
                // Seller headers carry MERGE_BOLD_PB in DiaChi, so excluding them keeps their
                // subtotals out of the grand total and the count.
                objBaoCaoTong.TongTien = _lst.Where(p => p.DiaChi != "MERGE_BOLD_PB").Sum(p => NumberUtils._attemptConvertDecimal(p.TongTien));
                objBaoCaoTong.SoHoaDon = _lst.Where(p => p.DiaChi != "MERGE_BOLD_PB").Count() + " hóa đơn";
                _lst.Add(objBaoCaoTong);
            }
            return _lst;
        }
        #endregion"BangTongHoTheoNguoiDung"

        #region"BangTongHopHoaDon"
        /// <summary>
        /// Builds a flat list of invoice rows with seller name, goods value, tax and status, then a
        /// total row. No header rows are made, and no status is filtered out of the rows.
        /// </summary>
        public static List<objBaoCaoChiTiet> _loadDataInvoice(objSettings _objSettings, List<InvoiceModel> _lstInvoice, string _taxCode)
        {
            List<objBaoCaoChiTiet> _lst = new List<objBaoCaoChiTiet>();
            /*  Đổ list tên người bán */
            List<UserModel> _lstUser = UserModel._loadData(_objSettings, new UserModel() { C_USER_NAME = "efyadmin" });
            // The inner join keeps only invoices whose FK_USER matches a PK_USER in the loaded
            // user list, so an invoice without a match gets no row; the totals below still read
            // every invoice in _lstInvoice.
            _lst = (from invoice in _lstInvoice
                    join vUser in _lstUser
                        on invoice.FK_USER equals vUser.PK_USER
                    select new objBaoCaoChiTiet
                    {
                        // TienThue uses C_TOTAL_VAT when present and otherwise the sum of
                        // C_TOTAL_VAT5, C_TOTAL_VAT10 and C_TOTAL_VAT_OTHER. LyDoHuy carries
                        // C_REASON only for HD_XOA invoices, and TenKhachHang switches to
                        // C_CUSTOMER_NAME when UnitModel._checkIsPrimeGroup accepts _taxCode.
                        STT = invoice.C_ORDER == 0 ? "" : invoice.C_ORDER.ToString(),
                        MauSo = invoice == null ? "" : invoice.C_NUMBER_FORM,
                        KyHieu = invoice == null ? "" : invoice.C_SYMBOL,
                        SoHoaDon = invoice == null ? "" : InvoiceModel._replaceSoHoaDon(invoice.C_INVOICE_NUMBER),
                        NgayHoaDon = invoice == null || invoice.C_INVOICE_DATE == null ? "" : invoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy"),
                        TenKhachHang = UnitModel._checkIsPrimeGroup(_taxCode) ? invoice.C_CUSTOMER_NAME : invoice.CustomerNameDisplay,
                        DiaChi = invoice == null ? "" : invoice.C_CONTACT_ADRESS,
                        TongTien = invoice == null ? new Nullable<decimal>(0) : invoice.C_TOTAL_PAYMENT,
                        TrangThaiHoaDon = invoice == null ? "" : invoice.C_STATUS == "CHO_KY" ? "Hóa đơn chờ ký" : invoice.ProcessInvoiceStatusName,
                        SoGiaoDich = invoice == null ? "" : invoice.C_RECEIPTS_NO,
                        OderType = invoice == null ? "" : invoice.C_INVOICE_SOURCE_CRM,
                        NguoiBan = vUser == null ? "" : vUser.C_NAME,
                        MaSoThue = invoice == null ? "" : invoice.C_TAX_CODE,
                        MaKhachHang = invoice == null ? "" : invoice.C_CUSTOMER_CODE,
                        LoaiTien = invoice == null ? "" : invoice.C_MONEY_TYPE,
                        TienHang = NumberUtils._attemptConvertDecimal(invoice.C_TOTAL),
                        TienThue = invoice.C_TOTAL_VAT == null ? NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT5) + NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT10) + NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT_OTHER) : NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT),
                        LyDoHuy = invoice == null ? "" : vString._getValueToString(invoice.C_PROCESS_INVOICE_STATUS) == "HD_XOA" ? vString._getValueToString(invoice.C_REASON) : "",
                        TrangThaiXuLyHoaDon = invoice.C_PROCESS_INVOICE_STATUS,
                        HinhThucDieuChinh = vString._getValueToString(invoice.C_ADJUSTED_FORM),
                        FK_ORIGINAL_INVOICE_ID = vString._getValueToString(invoice.FK_ORIGINAL_INVOICE_ID)
                    }).ToList();
            /*End đổ list tên người bán*/
            if (_lst != null && _lst.Count > 0)
            {
                objBaoCaoChiTiet objBaoCaoTong = new objBaoCaoChiTiet();
                objBaoCaoTong.STT = "Tổng:";
                // HD_GOC invoices count unless C_STATUS is GIU_SO, and HD_THAY_THE and
                // HD_BI_DIEU_CHINH invoices count as they are. HD_DIEU_CHINH invoices split by
                // C_ADJUSTED_FORM: DC_TANG is added and DC_GIAM subtracted in each sum below.
                List<InvoiceModel> _lstInvoiceGoc = _lstInvoice.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_GOC" && p.C_STATUS != "GIU_SO").ToList();
                List<InvoiceModel> _lstInvoiceThayThe = _lstInvoice.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_BI_THAY_THE").ToList();
                List<InvoiceModel> _lstInvoiceThayThem = _lstInvoice.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_THAY_THE").ToList();
                List<InvoiceModel> _lstInvoiceHuy = _lstInvoice.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_XOA").ToList();
                List<InvoiceModel> _lstInvoiceDCBiDieuChinh = _lstInvoice.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_BI_DIEU_CHINH").ToList();
                List<InvoiceModel> _lstInvoiceDieuChinhTang = _lstInvoice.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH" && vString._getValueToString(p.C_ADJUSTED_FORM) == "DC_TANG").ToList();
                List<InvoiceModel> _lstInvoiceDieuChinhGiam = _lstInvoice.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH" && vString._getValueToString(p.C_ADJUSTED_FORM) == "DC_GIAM").ToList();
                // Example: an HD_GOC invoice with C_TOTAL 1000, a DC_TANG adjustment of 200 and a
                // DC_GIAM adjustment of 50 give TienHang 1000 + 200 - 50 = 1150; invoices with any
                // other status add nothing.
                objBaoCaoTong.TienHang = _lstInvoiceGoc.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL)) + _lstInvoiceThayThem.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL))
                    + _lstInvoiceDCBiDieuChinh.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL))
                    + _lstInvoiceDieuChinhTang.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL))
                    - _lstInvoiceDieuChinhGiam.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL));
                // Tax follows the row rule per invoice, splitting each list by whether C_TOTAL_VAT
                // has a value. Example: an original with no C_TOTAL_VAT and C_TOTAL_VAT10 100, a
                // DC_TANG with C_TOTAL_VAT 20 and a DC_GIAM with C_TOTAL_VAT 5 give 100 + 20 - 5 =
                // 115.
                objBaoCaoTong.TienThue = _lstInvoiceGoc.Where(p => !p.C_TOTAL_VAT.HasValue).Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT5) + NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT10) + NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT_OTHER))
                    + _lstInvoiceGoc.Where(p => p.C_TOTAL_VAT.HasValue).Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT))
                    + _lstInvoiceThayThem.Where(p => !p.C_TOTAL_VAT.HasValue).Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT5) + NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT10) + NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT_OTHER))
                    + _lstInvoiceThayThem.Where(p => p.C_TOTAL_VAT.HasValue).Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT))
                    + _lstInvoiceDCBiDieuChinh.Where(p => !p.C_TOTAL_VAT.HasValue).Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT5) + NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT10) + NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT_OTHER))
                    + _lstInvoiceDCBiDieuChinh.Where(p => p.C_TOTAL_VAT.HasValue).Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT))
                    + _lstInvoiceDieuChinhTang.Where(p => !p.C_TOTAL_VAT.HasValue).Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT5) + NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT10) + NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT_OTHER))
                    + _lstInvoiceDieuChinhTang.Where(p => p.C_TOTAL_VAT.HasValue).Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT))
                    - _lstInvoiceDieuChinhGiam.Where(p => !p.C_TOTAL_VAT.HasValue).Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT5) + NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT10) + NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT_OTHER))
                    - _lstInvoiceDieuChinhGiam.Where(p => p.C_TOTAL_VAT.HasValue).Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT));
                /*  Replace tổng tiền */
                objBaoCaoTong.TongTien = _lstInvoiceGoc.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT)) + _lstInvoiceThayThem.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT))
                    + _lstInvoiceDCBiDieuChinh.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT))
                    + _lstInvoiceDieuChinhTang.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT))
                    - _lstInvoiceDieuChinhGiam.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                // No header rows are built here, so the count covers every joined invoice, HD_XOA
                // and HD_BI_THAY_THE included, even though the money sums leave those out.
                objBaoCaoTong.SoHoaDon = _lst.Where(p => p.DiaChi != "MERGE_BOLD_PB" && p.DiaChi != "MERGE_BOLD_DTKH").Count() + " hóa đơn";
                _lst.Add(objBaoCaoTong);
            }
            return _lst;
        }
        #endregion"BangTongHopHoaDon"

        #endregion
    }
}
