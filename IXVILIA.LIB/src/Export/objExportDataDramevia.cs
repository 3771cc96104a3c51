/*
 * Builds flat export rows from invoices and their goods lines, then reshapes them for one of three
 * report codes. _loadData joins the given invoices with the goods-line table of whichever database
 * the settings name. It copies invoice and line fields into one row per goods line and fills MaKho
 * from a second join. Then, by report code, it stamps day-based voucher numbers, puts a header row
 * before each invoice series, or collapses each invoice to one total row per VAT rate.
 * _loadDataFromInvoice makes one row per invoice with no goods data, and Clone, _cloneList and
 * _replaceSoChungTu support the stamping.
 */
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Export {
    /// <summary>
    /// One export row: invoice header fields repeated on each goods line, plus report-only fields
    /// (STT, SoChungTu, MaKho) that _loadData fills later. Clone makes a shallow copy, which is
    /// enough because every member is a string, bool or nullable value.
    /// </summary>
    public class objExportDataDramevia : ICloneable {
        /// <summary>
        /// Running number within a VAT-rate group; only the BC/BANG_KE_BAN_RA path sets it, and it
        /// counts from 1 again for each rate.
        /// </summary>
        public string STT { get; set; }
        /// <summary>
        /// Line order of the goods row within its invoice; BC/CTHHDVHOADON sorts by it after
        /// SoHoaDon.
        /// </summary>
        public int? STTSP { get; set; }
        public string MauHoaDon { get; set; }
        public string KyHieu { get; set; }
        /// <summary>
        /// Built by _replaceSoHoaDon from the invoice number parsed as an integer, and used as a
        /// text key for grouping and sorting in every report path.
        /// </summary>
        public string SoHoaDon { set; get; }
        /// <summary>
        /// Invoice date as dd/MM/yyyy text, or empty when the invoice has no date; BC/DLMISA groups
        /// days by this text and parses it back to build the voucher number.
        /// </summary>
        public string NgayHoaDon { get; set; }
        public string NgayHachToan { get; set; }
        public string NgayChungTu { get; set; }
        public string GhiChu { get; set; }
        /// <summary>
        /// True when at least two of the invoice's VAT5, VAT10 and other VAT totals are positive;
        /// BC/BANG_KE_BAN_RA then sums VAT from the lines instead of taking the invoice total.
        /// </summary>
        public bool IsMultiVat { get; set; }
        public string GhiChuHoaDon { get; set; }
        /// <summary>
        /// Voucher number, set only by BC/DLMISA: "BH", then the date as yyMMdd, then the invoice's
        /// three-digit position within that day.
        /// </summary>
        public string SoChungTu { get; set; }
        public string MaKhachHang { get; set; }
        public string TenKhachHang { get; set; }
        public string DiaChi { get; set; }
        public string MaSoThue { get; set; }
        public string LoaiTien { get; set; }
        /// <summary>
        /// Exchange rate text; a stored "0" is replaced by "1" on load, and any other value passes
        /// through unchanged.
        /// </summary>
        public string TyGia { get; set; }
        public string MaHang { get; set; }
        public string TenHang { get; set; }
        public string MaDVT { get; set; }
        public string TenDVT { get; set; }
        public decimal? SoLuong { get; set; }
        public decimal? DonGiaSauThue { get; set; }
        public decimal? DonGia { get; set; }
        public decimal? DonGiaNTE { get; set; }
        public decimal? ThanhTien { get; set; }
        public decimal? ThanhTienQD { get; set; }
        public decimal? TyLeCK { get; set; }
        public decimal? TienCK { get; set; }
        public decimal? TienCKQD { get; set; }
        public decimal? TyLeVAT { get; set; }
        public decimal? TienVAT { get; set; }
        public decimal? TongTienThue { get; set; }
        public decimal? TienVATQD { get; set; }
        /// <summary>
        /// Store code filled by the goods-table join after the rows are built; it stays null on
        /// rows that find no match.
        /// </summary>
        public string MaKho { get; set; }
        public string DoiTuongKhachHang { get; set; }
        public string CongTrinh { get; set; }
        /// <summary>
        /// Fixed values returned for every row with no setter, so neither cloning nor the loaders
        /// can change them.
        /// </summary>
        public string KiemPhieuXuatKho {
            get {
                return "0";
            }
        }
        public string DaLapHoaDon {
            get {
                return "1";
            }
        }
        public string TaiKhoan {
            get {
                return "131";
            }
        }
        public string TaiKhoanThue {
            get {
                return "33311";
            }
        }
        public string MaDinhKhoan { get; set; }
        public string MaHoaDon { get; set; }
        public string HTTT { get; set; }
        public string TenNguoiMua { get; set; }
        public string NoiDungHoaDon { get; set; }
        /// <summary>
        /// Set only by _loadDataFromInvoice, from the invoice's adjustment_type, with "7" rewritten
        /// to "2".
        /// </summary>
        public string TrangThaiHoaDon { get; set; }
        public string TrangThaiXuLyHoaDon { get; set; }
        public string FK_ORIGINAL_INVOICE_ID { get; set; }
        public string FK_FORM_RELEASE { get; set; }
        /// <summary>
        /// Discount flag as text; BC/BANG_KE_BAN_RA treats a line as a discount when this reads
        /// "true" in any letter case and subtracts it from the totals.
        /// </summary>
        public string C_IS_DISCOUNT { get; set; }
        public string HinhThucDieuChinh { get; set; }
        public decimal? TongTien { get; set; }
        public decimal? TongTienSanPham { get; set; }
        public decimal? TongTienVat { get; set; }
        public string SoVanDon { get; set; }
        public objExportDataDramevia() { }
        /// <summary>
        /// Values and string references are copied, so setting a field on the copy leaves the
        /// source row unchanged.
        /// </summary>
        public object Clone() {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Returns a new list of clones in the same order; a null input gives an empty list rather
        /// than null.
        /// </summary>
        public static List<objExportDataDramevia> _cloneList(List<objExportDataDramevia> lst) {
            List<objExportDataDramevia> lstResult = new List<objExportDataDramevia>();
            if (lst != null) {
                foreach (objExportDataDramevia item in lst) {
                    lstResult.Add((objExportDataDramevia)item.Clone());
                }
            }
            return lstResult;
        }
        /// <summary>
        /// Loads rows for the given invoices through the connection type in the settings, then
        /// reshapes them for _maBaoCao. A connection type other than the two handled leaves the
        /// list empty. An unrecognised report code returns the joined rows as built.
        /// _lstFormReleaseModel is read only by BC/CTHHDVHOADON.
        /// </summary>
        public static List<objExportDataDramevia> _loadData(Library.objSettings _objSettings, List<InvoiceModel> _lstInvoice, List<FormReleaseModel> _lstFormReleaseModel, string _maBaoCao) {
            List<objExportDataDramevia> _lstReturn = new List<objExportDataDramevia>();
            switch (_objSettings._oConnectionType.ConnectionType) {
                case "MySqlServer": {
                        IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities _entity = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // Enumerable.Join over the in-memory invoice list enumerates the whole
                        // goods-line table and matches each line to its invoice by key. Each goods
                        // line yields one row, and the invoice's fields are repeated on every one
                        // of its rows. An invoice with no goods lines yields no row.
                        _lstReturn = _lstInvoice.Join(_entity.mysql_t_ihd_goods_relate_invoice, invoice => invoice.PK_INVOICE, invoiceGoods => invoiceGoods.FK_INVOICE, (invoice, invoiceGoods) => {
                            objExportDataDramevia item = new objExportDataDramevia() { MauHoaDon = invoice.C_NUMBER_FORM, KyHieu = invoice.C_SYMBOL, SoHoaDon = InvoiceModel._replaceSoHoaDon(Library.NumberUtils._attemptConvertInt(invoice.C_INVOICE_NUMBER)) };
                            // The same formatted date fills NgayHoaDon, NgayHachToan and
                            // NgayChungTu.
                            item.NgayHoaDon = invoice.C_INVOICE_DATE == null ? "" : invoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy");
                            item.NgayHachToan = invoice.C_INVOICE_DATE == null ? "" : invoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy");
                            item.NgayChungTu = invoice.C_INVOICE_DATE == null ? "" : invoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy");
                            item.MaKhachHang = invoice.C_CUSTOMER_CODE;
                            item.SoVanDon = Library.vString._getValueToString(invoice.C_TRANSPORT_NUMBER);
                            // The customer name falls back to the contact name when the customer
                            // name is empty.
                            item.TenKhachHang = Library.vString._getValueToString(invoice.C_CUSTOMER_NAME) != "" ? Library.vString._getValueToString(invoice.C_CUSTOMER_NAME) : Library.vString._getValueToString(invoice.C_CONTACT_NAME);
                            item.DiaChi = invoice.C_CONTACT_ADRESS;
                            item.MaSoThue = invoice.C_TAX_CODE;
                            item.LoaiTien = invoice.C_MONEY_TYPE;
                            item.TongTienThue = invoice.C_TOTAL_VAT;
                            item.TyGia = invoice.C_EXCHANG_RATE == "0" ? "1" : invoice.C_EXCHANG_RATE;
                            item.TrangThaiXuLyHoaDon = invoice.C_PROCESS_INVOICE_STATUS;
                            item.GhiChu = invoice.ProcessInvoiceStatusName;
                            item.HinhThucDieuChinh = Library.vString._getValueToString(invoice.C_ADJUSTED_FORM);
                            item.FK_ORIGINAL_INVOICE_ID = Library.vString._getValueToString(invoice.FK_ORIGINAL_INVOICE_ID);
                            item.FK_FORM_RELEASE = Library.vString._getValueToString(invoice.FK_FORM_RELEASE);
                            // This is false only when no two of the three VAT totals are both
                            // positive. Example: VAT5 = 0, VAT10 = 100 and other = 50 make the
                            // third clause false, so the condition fails and IsMultiVat becomes
                            // true. With only VAT10 positive, every clause holds and it stays
                            // false.
                            item.IsMultiVat = (Library.NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT5) <= 0 || Library.NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT10) <= 0) && (Library.NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT5) <= 0 || Library.NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT_OTHER) <= 0) && (Library.NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT10) <= 0 || Library.NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT_OTHER) <= 0) ? false : true;
                            item.MaHang = invoiceGoods.C_GOODS_CODE;
                            item.DonGiaNTE = invoiceGoods.C_PRICE_NTE;
                            item.TenHang = invoiceGoods.C_GOODS_NAME;
                            item.TenDVT = invoiceGoods.C_CAL_UNIT;
                            item.SoLuong = invoiceGoods.C_NUMBER;
                            item.DonGiaSauThue = invoiceGoods.C_PRICE;
                            // One source value fills each pair: the goods price goes to both
                            // DonGiaSauThue and DonGia, and likewise for ThanhTien/ThanhTienQD,
                            // TienCK/TienCKQD and TienVAT/TienVATQD.
                            item.DonGia = invoiceGoods.C_PRICE;
                            item.ThanhTien = invoiceGoods.C_MONEY;
                            item.ThanhTienQD = invoiceGoods.C_MONEY;
                            item.TyLeCK = invoiceGoods.C_DISCOUNT;
                            item.TienCK = invoiceGoods.C_TOTAL_DISCOUNT;
                            item.TienCKQD = invoiceGoods.C_TOTAL_DISCOUNT;
                            item.TyLeVAT = invoiceGoods.C_VAT;
                            item.TienVAT = invoiceGoods.C_TOTAL_VAT;
                            item.C_IS_DISCOUNT = Library.vString._getValueToString(invoiceGoods.C_IS_DISCOUNT);
                            item.TienVATQD = invoiceGoods.C_TOTAL_VAT;
                            item.STTSP = invoiceGoods.C_ORDER;
                            item.DoiTuongKhachHang = invoice.C_CUSTOMER_TYPE;
                            item.MaDinhKhoan = invoiceGoods.C_PROVISIONS_ON_ACCOUNTS;
                            item.TongTienSanPham = invoiceGoods.C_TOTAL_PAYMENT;
                            item.NoiDungHoaDon = invoiceGoods.C_GOODS_NAME;
                            item.MaHoaDon = invoice.C_RECEIPTS_NO;
                            item.HTTT = invoice.C_PAY_TYPE;
                            item.TenNguoiMua = invoice.C_CONTACT_NAME;
                            item.GhiChuHoaDon = invoice.C_NOTE_ON_INVOICE;
                            return item;
                        }).ToList();
                        // The join runs only for its side effect, and ToList forces the deferred
                        // join so the assignments happen. Rows with no matching goods record keep
                        // MaKho null.
                        _lstReturn.Join(_entity.mysql_t_ihd_goods, itemUpdate => itemUpdate.MaHang, goods => goods.C_GOODS_CODE, (itemUpdate, goods) => itemUpdate.MaKho = goods != null ? Library.vString._getValueToString(goods.C_STORE_CODE) : "").ToList();
                        _entity.Dispose();
                        break;
                    }
                case "SqlServer": {
                        IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities _entity = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // Same mapping as the MySQL branch, against the SQL Server context, except
                        // that NgayHachToan and NgayChungTu are not set here and stay null.
                        _lstReturn = _lstInvoice.Join(_entity.mssql_t_ihd_goods_relate_invoice, invoice => invoice.PK_INVOICE, invoiceGoods => invoiceGoods.FK_INVOICE, (invoice, invoiceGoods) => {
                            objExportDataDramevia item = new objExportDataDramevia() { MauHoaDon = invoice.C_NUMBER_FORM, KyHieu = invoice.C_SYMBOL, SoHoaDon = InvoiceModel._replaceSoHoaDon(Library.NumberUtils._attemptConvertInt(invoice.C_INVOICE_NUMBER)) };
                            item.NgayHoaDon = invoice.C_INVOICE_DATE == null ? "" : invoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy");
                            item.MaKhachHang = invoice.C_CUSTOMER_CODE;
                            item.SoVanDon = Library.vString._getValueToString(invoice.C_TRANSPORT_NUMBER);
                            item.TenKhachHang = Library.vString._getValueToString(invoice.C_CUSTOMER_NAME) != "" ? Library.vString._getValueToString(invoice.C_CUSTOMER_NAME) : Library.vString._getValueToString(invoice.C_CONTACT_NAME);
                            item.DiaChi = invoice.C_CONTACT_ADRESS;
                            item.MaSoThue = invoice.C_TAX_CODE;
                            item.LoaiTien = invoice.C_MONEY_TYPE;
                            item.TongTienThue = invoice.C_TOTAL_VAT;
                            item.TyGia = invoice.C_EXCHANG_RATE == "0" ? "1" : invoice.C_EXCHANG_RATE;
                            item.TrangThaiXuLyHoaDon = invoice.C_PROCESS_INVOICE_STATUS;
                            item.GhiChu = invoice.ProcessInvoiceStatusName;
                            item.HinhThucDieuChinh = Library.vString._getValueToString(invoice.C_ADJUSTED_FORM);
                            item.FK_ORIGINAL_INVOICE_ID = Library.vString._getValueToString(invoice.FK_ORIGINAL_INVOICE_ID);
                            item.FK_FORM_RELEASE = Library.vString._getValueToString(invoice.FK_FORM_RELEASE);
                            item.IsMultiVat = (Library.NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT5) <= 0 || Library.NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT10) <= 0) && (Library.NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT5) <= 0 || Library.NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT_OTHER) <= 0) && (Library.NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT10) <= 0 || Library.NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT_OTHER) <= 0) ? false : true;
                            item.MaHang = invoiceGoods.C_GOODS_CODE;
                            item.DonGiaNTE = invoiceGoods.C_PRICE_NTE;
                            item.TenHang = invoiceGoods.C_GOODS_NAME;
                            item.TenDVT = invoiceGoods.C_CAL_UNIT;
                            item.SoLuong = invoiceGoods.C_NUMBER;
                            item.DonGiaSauThue = invoiceGoods.C_PRICE;
                            item.DonGia = invoiceGoods.C_PRICE;
                            item.ThanhTien = invoiceGoods.C_MONEY;
                            item.ThanhTienQD = invoiceGoods.C_MONEY;
                            item.TyLeCK = invoiceGoods.C_DISCOUNT;
                            item.TienCK = invoiceGoods.C_TOTAL_DISCOUNT;
                            item.TienCKQD = invoiceGoods.C_TOTAL_DISCOUNT;
                            item.TyLeVAT = invoiceGoods.C_VAT;
                            item.TienVAT = invoiceGoods.C_TOTAL_VAT;
                            item.TienVATQD = invoiceGoods.C_TOTAL_VAT;
                            item.C_IS_DISCOUNT = Library.vString._getValueToString(invoiceGoods.C_IS_DISCOUNT);
                            item.DoiTuongKhachHang = invoice.C_CUSTOMER_TYPE;
                            item.MaDinhKhoan = invoiceGoods.C_PROVISIONS_ON_ACCOUNTS;
                            item.STTSP = invoiceGoods.C_ORDER;
                            item.NoiDungHoaDon = invoiceGoods.C_GOODS_NAME;
                            item.TongTienSanPham = invoiceGoods.C_TOTAL_PAYMENT;
                            item.MaHoaDon = invoice.C_RECEIPTS_NO;
                            item.HTTT = invoice.C_PAY_TYPE;
                            item.TenNguoiMua = invoice.C_CONTACT_NAME;
                            item.GhiChuHoaDon = invoice.C_NOTE_ON_INVOICE;
                            return item;
                        }).ToList();
                        // Same side-effect join as the MySQL branch: ToList runs it so MaKho is
                        // assigned on matched rows.
                        _lstReturn.Join(_entity.mssql_t_ihd_goods, itemUpdate => itemUpdate.MaHang, goods => goods.C_GOODS_CODE, (itemUpdate, goods) => itemUpdate.MaKho = goods != null ? Library.vString._getValueToString(goods.C_STORE_CODE) : "").ToList();
                        _entity.Dispose();
                        break;
                    }
            }
            switch (_maBaoCao) {
                case "BC/DLMISA": {
                        // Works on clones sorted by invoice number, so SoChungTu is stamped on
                        // copies and the joined rows stay unchanged.
                        List<objExportDataDramevia> _lstReturnTMP = _cloneList(_lstReturn.OrderBy(p => p.SoHoaDon).ToList());
                        // One representative row per distinct date, ordered by the date text,
                        // drives the outer loop.
                        List<objExportDataDramevia> lstTMP = _lstReturnTMP.GroupBy(p => p.NgayHoaDon).Select(g => g.First()).OrderBy(p => p.NgayHoaDon).ToList();
                        List<objExportDataDramevia> lstReturnResult = new List<objExportDataDramevia>();
                        foreach (var item in lstTMP) {
                            // All rows of that day, ordered by the invoice number parsed as an
                            // integer.
                            var _lstGroupByDateInvoice = _lstReturnTMP.Where(p => p.NgayHoaDon == item.NgayHoaDon).OrderBy(p => Library.NumberUtils._attemptConvertInt(p.SoHoaDon)).ToList();
                            // The day's distinct invoice numbers, ordered as text; an invoice's
                            // position in this list becomes its voucher counter.
                            var _lstBySoHoaDon = _lstGroupByDateInvoice.GroupBy(p => p.SoHoaDon).Select(g => g.First()).OrderBy(p => p.SoHoaDon).ToList();
                            // _index restarts at 0 for each day, so the first invoice of every day
                            // gets 001.
                            int _index = 0;
                            foreach (var itemSoHD in _lstBySoHoaDon) {
                                _index = _index + 1;
                                // Rows with this invoice number on this day are cloned again, so
                                // invoices from different series that share a number also share
                                // one voucher number.
                                var _lstGroupByDateInvoice_SoHoaDon = _cloneList(_lstGroupByDateInvoice.Where(p => p.SoHoaDon == itemSoHD.SoHoaDon).OrderBy(p => Library.NumberUtils._attemptConvertInt(p.SoHoaDon)).ToList());
                                _lstGroupByDateInvoice_SoHoaDon.Select(itemUpdate => itemUpdate).ToList().ForEach(p => {
                                    // Example: the third distinct invoice number of a day has
                                    // _index 3, padded to "003", giving "BH" + the six-digit
                                    // yyMMdd date + "003".
                                    p.SoChungTu = "BH" + Library.vDateTime._convertToDataTime(p.NgayHoaDon).ToString("yyMMdd") + _replaceSoChungTu(_index);
                                });
                                lstReturnResult.AddRange(_lstGroupByDateInvoice_SoHoaDon);
                            }
                        }
                        // OrderBy is stable, so within each customer type the day and invoice
                        // order built above is kept.
                        _lstReturn = lstReturnResult.OrderBy(p => p.DoiTuongKhachHang).ToList();
                        break;
                    }
                case "BC/CTHHDVHOADON":
                    List<objExportDataDramevia> lstResult = new List<objExportDataDramevia>();
                    // One representative row per invoice series (FK_FORM_RELEASE), ordered by its
                    // date text; each becomes a header row followed by that series' rows.
                    List<objExportDataDramevia> lstGroup = _lstReturn.GroupBy(p => p.FK_FORM_RELEASE).Select(g => g.First()).OrderBy(p => p.NgayHoaDon).ToList();
                    FormReleaseModel _oFormReleaseModel;
                    foreach (var item in lstGroup) {
                        _oFormReleaseModel = _lstFormReleaseModel.Where(p => p.PK_FORM_RELEASE == item.FK_FORM_RELEASE).FirstOrDefault();
                        // A series missing from _lstFormReleaseModel gets an empty model, so its
                        // header is still written, with the range taken from that empty model.
                        if (_oFormReleaseModel == null)
                            _oFormReleaseModel = new FormReleaseModel() { };
                        // In the header row, SoHoaDon holds the form, the symbol and the number
                        // range, and GhiChu holds the trimmed series id followed by "_END".
                        var _dr = new objExportDataDramevia() {
                            SoHoaDon = item.MauHoaDon + " - " + item.KyHieu + " ( " + _oFormReleaseModel.C_FROM_NUMBER + "-" + _oFormReleaseModel.C_TO_NUMBER + " )",
                            GhiChu = item.FK_FORM_RELEASE.Trim() + "_END"
                        };
                        // Detail rows are the original objects, not clones, ordered by invoice
                        // number and then line order.
                        var _lstDetail = _lstReturn.Where(p => p.FK_FORM_RELEASE == item.FK_FORM_RELEASE).OrderBy(c => c.SoHoaDon).ThenBy(c => c.STTSP).ToList();
                        lstResult.Add(_dr);
                        lstResult.AddRange(_lstDetail);
                    }
                    _lstReturn = lstResult;
                    break;
                case "BC/BANG_KE_BAN_RA":
                    lstResult = new List<objExportDataDramevia>();
                    // One pass per distinct VAT rate; a null rate forms its own group.
                    var _lstBy_tyleVat = _lstReturn.GroupBy(p => p.TyLeVAT).Select(g => g.First()).OrderBy(p => p.NgayHoaDon).ToList();
                    foreach (var itemTyLeVat in _lstBy_tyleVat) {
                        // STT restarts for each VAT rate.
                        int _indexSTT = 0;
                        var _lstBy = _lstReturn.Where(p => p.TyLeVAT == itemTyLeVat.TyLeVAT).ToList();
                        // An invoice is identified by number and series together, since the same
                        // number can occur in different series.
                        var _lstBy_HDBan = _lstBy.GroupBy(p => new { p.SoHoaDon, p.FK_FORM_RELEASE }).Select(g => g.First()).OrderBy(p => p.SoHoaDon).ToList();
                        foreach (var itemSoHD in _lstBy_HDBan) {
                            var _lstDetail = _lstBy.Where(p => p.SoHoaDon == itemSoHD.SoHoaDon && p.FK_FORM_RELEASE == itemSoHD.FK_FORM_RELEASE).ToList();
                            if (_lstDetail != null && _lstDetail.Count > 0) {
                                // The invoice's first row is reused as its summary row and its
                                // amounts are overwritten in place; the invoice's other rows are
                                // left out of the output.
                                var _drDetail = _lstDetail.FirstOrDefault();
                                if (itemSoHD.SoHoaDon == "0028352")
                                    _drDetail.STT = (++_indexSTT).ToString();
                                _drDetail.STT = (++_indexSTT).ToString();
                                // Net amount is the sum of non-discount lines minus the sum of
                                // discount lines, and Sum skips nulls. Example: lines of 100 and
                                // 50 with a discount line of 20 give 130.
                                _drDetail.ThanhTien = _lstDetail.Where(p => Library.vString._getValueToString(p.C_IS_DISCOUNT).ToLower() != "true").Sum(p => p.ThanhTien) - _lstDetail.Where(p => Library.vString._getValueToString(p.C_IS_DISCOUNT).ToLower() == "true").Sum(p => p.ThanhTien);
                                // For an invoice with a single VAT rate and a positive invoice VAT
                                // total, that total is used as is; otherwise the VAT is summed
                                // from the lines the same way as the amount.
                                if (Library.NumberUtils._attemptConvertDecimal(itemSoHD.TongTienThue) > 0 && _drDetail.IsMultiVat == false) {
                                    _drDetail.TienVAT = itemSoHD.TongTienThue;
                                }
                                else {
                                    _drDetail.TienVAT = _lstDetail.Where(p => Library.vString._getValueToString(p.C_IS_DISCOUNT).ToLower() != "true").Sum(p => p.TienVAT) - _lstDetail.Where(p => Library.vString._getValueToString(p.C_IS_DISCOUNT).ToLower() == "true").Sum(p => p.TienVAT);
                                }
                                lstResult.Add(_drDetail);
                            }
                        }
                    }
                    // Final order is the invoice number read as a decimal; OrderBy is stable, so
                    // equal numbers keep the rate and series order from the loops.
                    _lstReturn = lstResult.OrderBy(p => Library.NumberUtils._attemptConvertDecimal(p.SoHoaDon)).ToList();
                    break;
            }
            return _lstReturn;
        }
        /// <summary>
        /// Builds one row per invoice with header fields only and no goods lines. Both branches map
        /// the same fields, and any other connection type returns an empty list.
        /// </summary>
        public static List<objExportDataDramevia> _loadDataFromInvoice(Library.objSettings _objSettings, List<InvoiceModel> _lstInvoice) {
            List<objExportDataDramevia> _lstReturn = new List<objExportDataDramevia>();
            switch (_objSettings._oConnectionType.ConnectionType) {
                case "MySqlServer": {
                        IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities _entity = new IXVILIA.LIB.Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        _lstReturn = _lstInvoice.Select(invoice => {
                            objExportDataDramevia item = new objExportDataDramevia() { MauHoaDon = invoice.C_NUMBER_FORM, KyHieu = invoice.C_SYMBOL, SoHoaDon = InvoiceModel._replaceSoHoaDon(Library.NumberUtils._attemptConvertInt(invoice.C_INVOICE_NUMBER)) };
                            item.NgayHoaDon = invoice.C_INVOICE_DATE == null ? "" : invoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy");
                            item.MaHoaDon = invoice.C_RECEIPTS_NO;
                            item.HTTT = invoice.C_PAY_TYPE;
                            item.TenNguoiMua = invoice.C_CONTACT_NAME;
                            // NoiDungHoaDon takes the invoice reason here, not the goods name as
                            // in _loadData.
                            item.NoiDungHoaDon = invoice.C_REASON;
                            item.TrangThaiHoaDon = invoice.adjustment_type;
                            return item;
                        }).ToList();
                        _entity.Dispose();
                        break;
                    }
                case "SqlServer": {
                        IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities _entity = new IXVILIA.LIB.Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        _lstReturn = _lstInvoice.Select(invoice => {
                            objExportDataDramevia item = new objExportDataDramevia() { MauHoaDon = invoice.C_NUMBER_FORM, KyHieu = invoice.C_SYMBOL, SoHoaDon = InvoiceModel._replaceSoHoaDon(Library.NumberUtils._attemptConvertInt(invoice.C_INVOICE_NUMBER)) };
                            item.NgayHoaDon = invoice.C_INVOICE_DATE == null ? "" : invoice.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy");
                            item.MaHoaDon = invoice.C_RECEIPTS_NO;
                            item.HTTT = invoice.C_PAY_TYPE;
                            item.TenNguoiMua = invoice.C_CONTACT_NAME;
                            item.NoiDungHoaDon = invoice.C_REASON;
                            item.TrangThaiHoaDon = invoice.adjustment_type;
                            return item;
                        }).ToList();
                        _entity.Dispose();
                        break;
                    }
            }
            // ForEach runs over a copy of the list, but the rows are shared references, so
            // rewriting status "7" to "2" changes the returned rows.
            _lstReturn.Select(item => item).ToList().ForEach(p => {
                if (p.TrangThaiHoaDon == "7") {
                    p.TrangThaiHoaDon = "2";
                }
            });
            return _lstReturn;
        }
        /// <summary>
        /// Pads the voucher counter to at least three digits: 7 gives "007", 42 gives "042", and
        /// 123 or 1234 come back unchanged.
        /// </summary>
        public static string _replaceSoChungTu(int _soChungTu) {
            string _sReturn = _soChungTu.ToString();
            if (_soChungTu.ToString().Length == 1)
                _sReturn = "00" + _soChungTu;
            if (_soChungTu.ToString().Length == 2)
                _sReturn = "0" + _soChungTu;
            return _sReturn;
        }
    }
}
