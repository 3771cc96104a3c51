/*
 * Turns a list of invoices into rows for summary reports, with one static builder per report
 * layout. Each builder first drops invoices whose processing status is HD_XOA or HD_BI_THAY_THE,
 * then groups what is left. Three builders group by customer type, one by issuing user, and one by
 * customer type treated as a class. The customer-type builders switch on the connection type and
 * open a MySQL or SQL Server entity context to look up names, so their output depends on both the
 * settings and the database. Every row is the same flat type, and the STT string carries the row
 * label, so parent rows, child rows and total rows can share one list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using System.Windows.Forms;
using IXVILIA.LIB.Excell;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;

namespace IXVILIA.LIB.Export
{
    /// <summary>
    /// One report row. Each builder fills only the properties its layout needs and leaves the rest
    /// null or zero, so a given row uses a different subset of fields depending on which method
    /// produced it.
    /// </summary>
    public class objBaoCaoTongHop : ICloneable
    {
        #region Con

        /// <summary>
        /// Nested header type that extends ExcellGeneral with five string properties. None of the
        /// builders in this class read or set it.
        /// </summary>
        public class info : ExcellGeneral
        {

            public string KyBaoCao { get; set; }

            public string LoaiHoaDon { get; set; }

            public string NguoiLap { get; set; }

            public string NguoiXuat { get; set; }

            public string Lop { get; set; }
        }

        #endregion

        #region Autho-generated property

        /// <summary>
        /// Row label as text. It can be a plain sequence number ("3"), a parent.child number
        /// ("2.1") or the literal "Tổng:" on the grand-total row.
        /// </summary>
        public string STT { get; set; }

        public string TenNhomKhachHang { get; set; }

        /// <summary>
        /// In _loadDataBasedOnGroupCustomer this column holds the customer-group name on parent
        /// rows and the goods-group name on child rows.
        /// </summary>
        public string TenNhomHang { get; set; }

        public string TenNguoiXuat { get; set; }

        /// <summary>
        /// Set only by _bcTongHopThuHP, where it holds the invoice's C_CUSTOMER_TYPE value.
        /// </summary>
        public string TenLop { get; set; }

        /// <summary>
        /// Number of invoices carrying the row's TenLop value, counted over the filtered invoice
        /// list rather than over joined rows.
        /// </summary>
        public int TongSoHocSinh { get; set; }

        public string TenNhomKhachHangX { get; set; }

        /// <summary>
        /// Null on goods-group child rows so the export leaves the count cell blank under the
        /// parent's count.
        /// </summary>
        public int? SoHoaDonXuatRa { get; set; }

        /// <summary>
        /// Invoice-level payment total, used by _loadData, _loadDataByUser and _bcTongHopThuHP.
        /// </summary>
        public decimal? TongTien { get; set; }

        /// <summary>
        /// Goods-line payment total, used only by _loadDataBasedOnGroupCustomer. It is summed from
        /// goods lines rather than invoice totals.
        /// </summary>
        public decimal? TongTienNhomHang { get; set; }

        public string GhiChu { get; set; }

        #region Nếu không chọn theo lớp

        /// <summary>
        /// Thang1 to Thang12 count invoices by the month of C_INVOICE_DATE for the row's customer
        /// type; only _loadData fills them. Months of different years fall into the same column.
        /// </summary>
        public int? Thang1 { get; set; }

        public int? Thang2 { get; set; }

        public int? Thang3 { get; set; }

        public int? Thang4 { get; set; }

        public int? Thang5 { get; set; }

        public int? Thang6 { get; set; }

        public int? Thang7 { get; set; }

        public int? Thang8 { get; set; }

        public int? Thang9 { get; set; }

        public int? Thang10 { get; set; }

        public int? Thang11 { get; set; }

        public int? Thang12 { get; set; }

        #endregion

        #endregion

        #region For Clone

        /// <summary>
        /// Shallow copy. Every property is a string or a value type, so the copy shares no mutable
        /// state with the source.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Returns a new list of cloned rows; a null input gives an empty list rather than null.
        /// </summary>
        public static List<objBaoCaoTongHop> _cloneList(List<objBaoCaoTongHop> lst)
        {

            List<objBaoCaoTongHop> _lstClone = new List<objBaoCaoTongHop>();

            if (lst != null)
                foreach (var v in lst)
                {
                    _lstClone.Add((objBaoCaoTongHop)v.Clone());
                }
            return _lstClone;
        }

        #endregion

        #region store-procedure

        /// <summary>
        /// Builds a two-level report: one parent row per customer type with the goods-line total,
        /// followed directly by one child row per goods group inside it. The caller passes the
        /// invoice list and the settings that pick the database.
        /// </summary>
        public static List<objBaoCaoTongHop> _loadDataBasedOnGroupCustomer(Library.objSettings _objSettings, List<InvoiceModel> _lstInvoice)
        {
            List<objBaoCaoTongHop> _lst = new List<objBaoCaoTongHop>();
            List<InvoiceModel> _lstInvoiceTempt = new List<InvoiceModel>();

            // Cancelled and replaced invoices are removed before any grouping, so they affect
            // neither the counts nor the totals.
            _lstInvoice = _lstInvoice.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_XOA" && vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_BI_THAY_THE").ToList();
            objBaoCaoTongHop objBaoCaoTongHop = null;
            // A connection type other than the two handled cases falls through to default and
            // returns an empty list.
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    {
                        using (var db = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                        //Nếu Khachhang chọn theo nhom, nhomhang đã chọn theo phân loại hang hóa, chứng loại hàng hóa..
                        _lstInvoiceTempt = _lstInvoice.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0).GroupBy(p => p.C_CUSTOMER_TYPE).Select(g => g.First()).ToList();
                        // _index is captured by the lambdas below and shared between parent and
                        // child rows. The parent increments it, and each child then reads its
                        // current value as its prefix.
                        int _index = 0;
                        // Here _lstInvoiceTempt holds one representative invoice per customer
                        // type. A type is listed only if at least one of its invoices has a number
                        // that NumberUtils._attemptConvertInt turns into a positive value.
                        _lstInvoiceTempt.Select(item => item).ToList().ForEach(p =>
                        {
                            objBaoCaoTongHop = new objBaoCaoTongHop();
                            // Worked example: the first customer type gets "1" and the second gets
                            // "2".
                            objBaoCaoTongHop.STT = (_index = _index + 1).ToString();
                            // Looks up the customer-type name by code. If several list entries
                            // match, the last one wins; if none match, TenNhomHang stays null.
                            db.mysql_t_efylib_list.Where(goodgroup => goodgroup.C_CODE == p.C_CUSTOMER_TYPE).Select(goodgroup => goodgroup.C_NAME).ToList().ForEach(h =>
                            {
                                objBaoCaoTongHop.TenNhomHang = h;
                            });
                            // Counts every filtered invoice of this type, including those with
                            // non-positive numbers that were excluded from choosing the
                            // representatives.
                            objBaoCaoTongHop.SoHoaDonXuatRa = _lstInvoice.Where(w => vString._getValueToString(w.C_CUSTOMER_TYPE) == vString._getValueToString(p.C_CUSTOMER_TYPE)).ToList().Count;
                            var _records = _lstInvoice.Where(w => vString._getValueToString(w.C_CUSTOMER_TYPE) == vString._getValueToString(p.C_CUSTOMER_TYPE));
                            // p comes from _lstInvoice and matches itself, so _records holds at
                            // least one invoice.
                            if (_records != null && _records.Count() > 0)
                            {
                                // Loads the goods lines of all invoices of this customer type.
                                // Both the parent total and the per-group totals below are drawn
                                // from this list.
                                var _lstGoodsRelateTempt = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, _records.ToList()).ToList();
                                
                                //Thanh tien tinh theo nhóm KH
                                objBaoCaoTongHop.TongTienNhomHang = _lstGoodsRelateTempt.Sum(w => w.C_TOTAL_PAYMENT);

                                // The parent row is added before the loop below, so each customer
                                // type appears directly above its goods-group rows.
                                _lst.Add(objBaoCaoTongHop);

                                // Keeps the first goods line per goods code. These line objects
                                // are changed in place by the next loop.
                                var _lstGroupGood = _lstGoodsRelateTempt.GroupBy(w => w.C_GOODS_CODE).Select(g => g.First()).ToList();
                                // Sets C_GROUP_GOODS on each representative line from the goods
                                // catalog, where the last matching catalog row wins. Grouping by
                                // C_GROUP_GOODS at the next step depends on this assignment
                                // running first.
                                _lstGroupGood.Select(_item => _item).ToList().ForEach(w =>
                                {
                                    (from invoiceGoods in _lstGroupGood
                                     join category in db.mysql_t_ihd_goods on invoiceGoods.C_GOODS_CODE equals category.C_GOODS_CODE
                                     where invoiceGoods.C_GOODS_CODE == w.C_GOODS_CODE
                                     select category.C_GROUP_GOODS).ToList().ForEach(h =>
                                     {
                                         w.C_GROUP_GOODS = vString._getValueToString(h);
                                     });
                                    // Normalises the value even when no catalog row matched, so
                                    // that codes with an unfound group collect under one key.
                                    w.C_GROUP_GOODS = vString._getValueToString(w.C_GROUP_GOODS);
                                });

                                // One representative per goods group, used to emit one child row
                                // for each.
                                var _lstGroup = _lstGroupGood.GroupBy(w => w.C_GROUP_GOODS).Select(g => g.First()).ToList();
                                int _indexItem = 0;

                                //Loop theo nhom hang
                                _lstGroup.Select(_item => _item).ToList().ForEach(w =>
                                {
                                    // Starts at zero rather than null. Because Enumerable.Sum over
                                    // nullable decimals returns a non-null value, the running
                                    // total never turns into null.
                                    Nullable<decimal> tongtien = 0;
                                    _lstGroupGood.Select(_item => _item).ToList().ForEach(h =>
                                    {
                                        if (h.C_GROUP_GOODS == vString._getValueToString(w.C_GROUP_GOODS))
                                            tongtien = tongtien + _lstGoodsRelateTempt.Where(k => k.C_GOODS_CODE == h.C_GOODS_CODE).Sum(k => k.C_TOTAL_PAYMENT);
                                    });

                                    objBaoCaoTongHop = new objBaoCaoTongHop();
                                    // Worked example: under parent "2", the child rows read "2.1",
                                    // "2.2" and so on. _indexItem restarts at zero for each
                                    // parent.
                                    objBaoCaoTongHop.STT = _index.ToString() + "." + (_indexItem = _indexItem + 1).ToString();
                                    // Looks up the goods-group name by code. If no row matches,
                                    // the child row has a null name.
                                    db.mysql_t_ihd_group_goods.Where(goodgroup => goodgroup.C_CODE == w.C_GROUP_GOODS).Select(goodgroup => goodgroup.C_NAME).ToList().ForEach(h =>
                                    {
                                        objBaoCaoTongHop.TenNhomHang = h;
                                    });
                                    objBaoCaoTongHop.SoHoaDonXuatRa = null;
                                    objBaoCaoTongHop.TongTienNhomHang = tongtien;
                                    _lst.Add(objBaoCaoTongHop);
                                });
                            }
                        });
                        }
                    }
                    break;
                // Mirrors the MySQL branch against the SQL Server context and tables, with the
                // same row order and numbering.
                case "SqlServer":
                    {
                        using (var db = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                        _lstInvoiceTempt = _lstInvoice.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0).GroupBy(p => p.C_CUSTOMER_TYPE).Select(g => g.First()).ToList();
                        int _indexSQL = 0;
                        _lstInvoiceTempt.Select(item => item).ToList().ForEach(p =>
                        {
                            objBaoCaoTongHop = new objBaoCaoTongHop();
                            objBaoCaoTongHop.STT = (_indexSQL = _indexSQL + 1).ToString();
                            db.mssql_t_efylib_list.Where(goodgroup => goodgroup.C_CODE == p.C_CUSTOMER_TYPE).Select(goodgroup => goodgroup.C_NAME).ToList().ForEach(h =>
                            {
                                objBaoCaoTongHop.TenNhomHang = h;
                            });
                            // Compares C_CUSTOMER_TYPE values through vString._getValueToString,
                            // as the MySQL branch does.
                            objBaoCaoTongHop.SoHoaDonXuatRa = _lstInvoice.Where(w => vString._getValueToString(w.C_CUSTOMER_TYPE) == vString._getValueToString(p.C_CUSTOMER_TYPE)).ToList().Count;
                            var _records = _lstInvoice.Where(w => vString._getValueToString(w.C_CUSTOMER_TYPE) == vString._getValueToString(p.C_CUSTOMER_TYPE));
                            if (_records != null && _records.Count() > 0)
                            {
                                var _lstGoodsRelateTempt = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, _records.ToList()).ToList();
                                
                                //Thanh tien tinh theo nhóm KH
                                objBaoCaoTongHop.TongTienNhomHang = _lstGoodsRelateTempt.Sum(w => w.C_TOTAL_PAYMENT);
                                
                                _lst.Add(objBaoCaoTongHop);


                                var _lstGroupGood = _lstGoodsRelateTempt.GroupBy(w => w.C_GOODS_CODE).Select(g => g.First()).ToList();
                                _lstGroupGood.Select(_item => _item).ToList().ForEach(w =>
                                {
                                    (from invoiceGoods in _lstGroupGood
                                     join category in db.mssql_t_ihd_goods on invoiceGoods.C_GOODS_CODE equals category.C_GOODS_CODE
                                     where invoiceGoods.C_GOODS_CODE == w.C_GOODS_CODE
                                     select category.C_GROUP_GOODS).ToList().ForEach(h =>
                                     {
                                         w.C_GROUP_GOODS = vString._getValueToString(h);
                                     });
                                    w.C_GROUP_GOODS = vString._getValueToString(w.C_GROUP_GOODS);
                                });


                                var _lstGroup = _lstGroupGood.GroupBy(w => w.C_GROUP_GOODS).Select(g => g.First()).ToList();
                                int _indexItem = 0;

                                //Loop theo nhom hang
                                _lstGroup.Select(_item => _item).ToList().ForEach(w =>
                                {
                                    // new decimal() is zero, so this starts from the same value as
                                    // the MySQL branch.
                                    Nullable<decimal> tongtien = new decimal();
                                    _lstGroupGood.Select(_item => _item).ToList().ForEach(h =>
                                    {
                                        if (h.C_GROUP_GOODS == vString._getValueToString(w.C_GROUP_GOODS))
                                            tongtien = tongtien + _lstGoodsRelateTempt.Where(k => k.C_GOODS_CODE == h.C_GOODS_CODE).Sum(k => k.C_TOTAL_PAYMENT);
                                    });

                                    objBaoCaoTongHop = new objBaoCaoTongHop();
                                    objBaoCaoTongHop.STT = _indexSQL.ToString() + "." + (_indexItem = _indexItem + 1).ToString();
                                    db.mssql_t_ihd_group_goods.Where(goodgroup => goodgroup.C_CODE == w.C_GROUP_GOODS).Select(goodgroup => goodgroup.C_NAME).ToList().ForEach(h =>
                                    {
                                        objBaoCaoTongHop.TenNhomHang = h;
                                    });
                                    objBaoCaoTongHop.SoHoaDonXuatRa = null;
                                    objBaoCaoTongHop.TongTienNhomHang = tongtien;
                                    _lst.Add(objBaoCaoTongHop);
                                });
                            }
                        });
                        }
                    }
                    break;
                default:
                    break;
            }
            return _lst;
        }
        /// <summary>
        /// Builds one row per customer type with the invoice count, the invoice total and a count
        /// for each calendar month. Each value is found by rescanning the filtered list for every
        /// row.
        /// </summary>
        public static List<objBaoCaoTongHop> _loadData(Library.objSettings _objSettings, List<InvoiceModel> _lstInvoice)
        {
            List<objBaoCaoTongHop> _lst = new List<objBaoCaoTongHop>();
            List<InvoiceModel> _lstInvoiceTempt = new List<InvoiceModel>();

            // Same status filter as the other builders. Every invoice that passes it must have
            // C_INVOICE_DATE set, because the monthly counts read .Value.
            _lstInvoice = _lstInvoice.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_XOA" && vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_BI_THAY_THE").ToList();

            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    {
                        using (var db = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                        //Nếu Khachhang không chọn theo nhom, nhomhang 
                        _lstInvoiceTempt = _lstInvoice.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0).GroupBy(p => p.C_CUSTOMER_TYPE).Select(g => g.First()).ToList();

                        // The join keeps only customer types that have a matching C_CODE in the
                        // list table. A code with several matching entries yields one row per
                        // entry.
                        _lst = (from invoice in _lstInvoiceTempt
                                join category in db.mysql_t_efylib_list on invoice.C_CUSTOMER_TYPE equals category.C_CODE
                                select new objBaoCaoTongHop
                                {
                                    TenNhomKhachHang = category.C_NAME,
                                    SoHoaDonXuatRa = _lstInvoice.Where(p => p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    TongTien = _lstInvoice.Where(p => p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).Sum(p => p.C_TOTAL_PAYMENT),
                                    GhiChu = "",
                                    Thang1 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 1 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang2 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 2 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang3 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 3 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang4 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 4 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang5 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 5 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang6 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 6 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang7 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 7 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang8 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 8 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang9 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 9 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang10 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 10 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang11 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 11 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang12 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 12 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count
                                }).ToList();
                        }
                    }
                    // STT is not set inside either branch; it is assigned after the switch.
                    break;
                case "SqlServer":
                    {
                        using (var db = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                        _lstInvoiceTempt = _lstInvoice.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0).GroupBy(p => p.C_CUSTOMER_TYPE).Select(g => g.First()).ToList();
                        // The SQL Server branch does no name lookup. TenNhomKhachHang receives the
                        // raw C_CUSTOMER_TYPE value, and every representative produces a row.
                        _lst = (from invoice in _lstInvoiceTempt
                                select new objBaoCaoTongHop
                                {
                                    TenNhomKhachHang = invoice.C_CUSTOMER_TYPE,
                                    SoHoaDonXuatRa = _lstInvoice.Where(p => p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    TongTien = _lstInvoice.Where(p => p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).Sum(p => p.C_TOTAL_PAYMENT),
                                    GhiChu = "",
                                    Thang1 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 1 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang2 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 2 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang3 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 3 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang4 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 4 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang5 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 5 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang6 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 6 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang7 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 7 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang8 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 8 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang9 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 9 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang10 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 10 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang11 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 11 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count,
                                    Thang12 = _lstInvoice.Where(p => p.C_INVOICE_DATE.Value.Month == 12 && p.C_CUSTOMER_TYPE == invoice.C_CUSTOMER_TYPE).ToList().Count
                                }).ToList();
                        }
                    }
                    break;
                default:
                    break;
            }
            // Numbers the rows 1..n in list order, so the labels are assigned after the rows have
            // been built.
            if (_lst.Count > 0)
            {
                int _index = 0;
                _lst.Select(item => item).ToList().ForEach(p => p.STT = (_index = _index + 1).ToString());
            }
            return _lst;
        }
        /// <summary>
        /// Builds one row per issuing user with invoice count and total, sorted by count, followed
        /// by a grand-total row. User keys are replaced with display names from _lstUser where a
        /// match exists.
        /// </summary>
        public static List<objBaoCaoTongHop> _loadDataByUser(Library.objSettings _objSettings, List<InvoiceModel> _lstInvoice, List<UserModel> _lstUser)
        {
            List<objBaoCaoTongHop> _lst = new List<objBaoCaoTongHop>();
            List<InvoiceModel> _lstInvoiceTempt;

            // Ordering by FK_USER first means that, within each user's group, the first invoice
            // (whose C_LOCAL_NOTE becomes GhiChu) is the earliest one in the original order.
            _lstInvoice = _lstInvoice.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_XOA" && vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_BI_THAY_THE").OrderBy(p => p.FK_USER).ToList();
            _lstInvoiceTempt = _lstInvoice.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0 && vString._getValueToString(p.FK_USER) != "").GroupBy(p => p.FK_USER).Select(g => g.First()).ToList();


            // Groups every filtered invoice, including those with an empty FK_USER or a
            // non-positive number. TenNguoiXuat holds the FK_USER key at this stage, and rows are
            // sorted by ascending count.
            _lst = _lstInvoice.GroupBy(l => l.FK_USER)
                   .Select(cl => new objBaoCaoTongHop
                   {
                       TenNguoiXuat = cl.First().FK_USER,
                       SoHoaDonXuatRa = cl.Count(),
                       TongTien = cl.Sum(p => p.C_TOTAL_PAYMENT),
                       GhiChu = cl.First().C_LOCAL_NOTE,
                   })
                   .OrderBy(p => p.SoHoaDonXuatRa).ToList();

            int _index = 0;
            // Numbering happens after the sort. For example, user A with 3 invoices and user B
            // with 1 become "1" for B and "2" for A.
            _lst.Select(item => item).ToList().ForEach(p =>
            {
                p.STT = (_index = _index + 1).ToString();
                // Matches PK_USER against the FK_USER key held in TenNguoiXuat. When no user
                // matches, the raw key stays as the name.
                var _items = _lstUser.Where(v => vString._getValueToString(v.PK_USER) == vString._getValueToString(p.TenNguoiXuat)).FirstOrDefault();
                if (_items != null)
                    p.TenNguoiXuat = vString._getValueToString(_items.C_NAME);
            });

            // The total row is appended only when there is at least one user row. Its count and
            // total add up the rows above; for the example above it shows 4 and the sum of both
            // users' totals.
            if (_lst != null && _lst.Count > 0)
            {
                objBaoCaoTongHop objBaoCaoTongHop = new objBaoCaoTongHop();
                objBaoCaoTongHop.STT = "Tổng:";
                objBaoCaoTongHop.SoHoaDonXuatRa = _lst.Sum(p => NumberUtils._attemptConvertInt(p.SoHoaDonXuatRa));
                objBaoCaoTongHop.TongTien = _lst.Sum(p => NumberUtils._attemptConvertDecimal(p.TongTien));
                _lst.Add(objBaoCaoTongHop);
            }
            return _lst;
        }

        /// <summary>
        /// Builds tuition-collection rows per class (C_CUSTOMER_TYPE), each with the summed payment
        /// and the invoice count. Any exception is shown to the user instead of propagating.
        /// </summary>
        public static List<objBaoCaoTongHop> _bcTongHopThuHP(Library.objSettings _objSettings, List<InvoiceModel> _lstInvoice)
        {
            List<objBaoCaoTongHop> _lst = new List<objBaoCaoTongHop>();
            List<objBaoCaoTongHop> _lstTemp = new List<objBaoCaoTongHop>();

            _lstInvoice = _lstInvoice.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_XOA" && vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_BI_THAY_THE").ToList();
            // Besides cancelled and replaced invoices, adjustment invoices of form DC_GIAM are
            // also removed, so decreasing adjustments are never subtracted from the totals.
            _lstInvoice.RemoveAll(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH" && vString._getValueToString(p.C_ADJUSTED_FORM) == "DC_GIAM");
            string localeMn = _objSettings._oSystemPara.DecimalSymbolComma ? "en-US" : "vi-VN";

            try
            {
                List<CustomerModel> _lstCustomerTemp = new List<CustomerModel>();
                // Loads the customer list that is left-joined to the invoices by customer code.
                _lstCustomerTemp = CustomerModel._loadData(_objSettings);

                // The left join keeps invoices that have no matching customer as one row. An
                // invoice whose code matches several customers yields one row per match, and its
                // payment is then counted that many times in TongTien.
                _lstTemp = (from invoice in _lstInvoice
                            join hs in _lstCustomerTemp on invoice.C_CUSTOMER_CODE equals hs.C_CODE into gj
                            from subpet in gj.DefaultIfEmpty()
                            select new objBaoCaoTongHop
                            {
                                TenLop = invoice != null ? invoice.C_CUSTOMER_TYPE : "",
                                TongTien = invoice != null ? NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_PAYMENT) : 0
                            }).ToList();

                // Groups the flattened rows by class. TongTien sums the joined rows, while
                // TongSoHocSinh counts invoices in _lstInvoice directly, so duplicate join rows
                // raise the total but not the count.
                _lstTemp = (from l in _lstTemp.OrderBy(w => w.TenLop)
                            group l by l.TenLop into cl
                            select new objBaoCaoTongHop
                            {
                                TenLop = cl.First().TenLop,
                                TongTien = cl.Sum(c => c.TongTien),
                                TongSoHocSinh = _lstInvoice.Where(p => p.C_CUSTOMER_TYPE == vString._getValueToString(cl.First().TenLop)).Count()
                            }).ToList();

                int _index = 0;
                // Numbers the classes 1..n in ascending TenLop order, which was set by the OrderBy
                // before grouping.
                _lstTemp.Select(item => item).ToList().ForEach(p => p.STT = vString._getValueToString(_index = _index + 1));
            }
            catch (Exception ex)
            {
                // The error is reported through Publib._showError, and the method then returns
                // whatever _lstTemp held at the moment of failure.
                Publib._showError(ex);
            }
            // The result is _lstTemp; _lst is never filled in this method.
            return _lstTemp;
        }

        #endregion
    }
}
