/*
 * Turns a list of purchase invoices into flat report rows, one row per goods line. `_loadData`
 * picks the MySQL or SQL Server entity context from the configured connection type and joins each
 * invoice on its key with that database's goods-line table. Each row gets text copies of the
 * invoice header, the line's goods fields and amounts rounded by the rule
 * `Library.Publib._formatTypeMoney` gives for that invoice and currency. Rows are numbered in the
 * order the join yields them. `Clone` and `_cloneList` give callers copies they can change without
 * touching the loaded rows.
 */
using IXVILIA.LIB.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Export
{
    /// <summary>
    /// One report row holds the invoice header values, repeated on every goods line of that
    /// invoice, plus that line's own goods and amount values. Most text fields pass through
    /// `_getValueToString` and the date is preformatted, so the row can be exported as-is.
    /// </summary>
    public class objBaoCaoChiTietHoaDonMuaVao : ICloneable
    {
        /// <summary>
        /// Running row number across the whole result, stored as text and starting at "1".
        /// </summary>
        public string STT { get; set; }   
        public int? STTSP { get; set; }
        public string MauHoaDon { get; set; }
        public string KyHieu { get; set; }
        public string SoHoaDon { get; set; }
        public string NgayHoaDon { get; set; }
        public string MaSoThue { get; set; }
        public string TenNguoiBan { get; set; }
        public string DiaChi { get; set; }
        public string LoaiTien { get; set; }
        /// <summary>
        /// The numeric fields are nullable decimals that `_loadData` fills with values it has
        /// already rounded.
        /// </summary>
        public decimal? TyGia { get; set; }
        public string MaHang { get; set; }
        public string TenHang { get; set; }
        public string TenDVT { get; set; }
        public decimal? SoLuong { get; set; }
        public decimal? DonGia { get; set; }
        public decimal? ThanhTien { get; set; }
        public decimal? TyLeVAT { get; set; }
        public decimal? TienVAT { get; set; }
        public decimal? TongTienSanPham { get; set; }
        /// <summary>
        /// Copied straight from `ProcessInvoiceStatusName` without `_getValueToString`, so it keeps
        /// whatever that property holds, null included.
        /// </summary>
        public string TrangThaiHoaDon { get; set; }
        public string GhiChuHoaDon { get; set; }
        
        #region _Method

        public objBaoCaoChiTietHoaDonMuaVao()
        {
        }
        /// <summary>
        /// MemberwiseClone makes a shallow copy. Every property here is a string or a nullable
        /// value type, so changing a property on the copy never changes the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Returns a new list with a clone of each item, in the same order. A null input gives an
        /// empty list rather than null, while a null item inside the list would throw when Clone is
        /// called on it.
        /// </summary>
        public static List<objBaoCaoChiTietHoaDonMuaVao> _cloneList(List<objBaoCaoChiTietHoaDonMuaVao> lst)
        {
            List<objBaoCaoChiTietHoaDonMuaVao> _lstReturn = new List<objBaoCaoChiTietHoaDonMuaVao>();
            if (lst != null)
            {
                foreach (objBaoCaoChiTietHoaDonMuaVao item in lst)
                {
                    _lstReturn.Add((objBaoCaoChiTietHoaDonMuaVao)item.Clone());
                }
            }

            return _lstReturn;

        }   

        #endregion

        #region Invoice Local
        /// <summary>
        /// `_lstInvoice` must not be null, since Enumerable.Join throws ArgumentNullException on a
        /// null outer sequence. Any connection type other than the two cases falls through the
        /// switch and returns an empty list.
        /// </summary>
        public static List<objBaoCaoChiTietHoaDonMuaVao> _loadData(Library.objSettings _objSettings, List<InvoiceBuyModel> _lstInvoice)
        {
            List<objBaoCaoChiTietHoaDonMuaVao> _lstReturn = new List<objBaoCaoChiTietHoaDonMuaVao>();
            // Both branches build the same row shape and differ only in the context and goods
            // table read. Every amount is converted to decimal and then passed to
            // `NumberUtils.Round` with the value `_formatTypeMoney` returns for four inputs: the
            // invoice's C_STRUCTURE_DECIMAL, a field tag such as "DON_GIA" or "TIEN_THUE", the
            // settings and the currency code. Equal amounts on invoices with different decimal
            // structures or currencies can therefore round differently.
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    {
                        // In the rows built below, SoHoaDon is filled through
                        // `InvoiceModel._replaceSoHoaDon` only when the invoice number converts to
                        // an integer above zero, and is empty otherwise. A null issue date gives
                        // an empty NgayHoaDon, otherwise a dd/MM/yyyy string whose "/" is the
                        // current culture's date separator.
                        Database.MySql.mysql_ihoadonEntities _dbContext = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // Counter captured by the result selector. Each produced row increments it
                        // before use, so numbering starts at 1. Because ToList enumerates the
                        // query once, the numbers run without gaps.
                        int _index = 0;
                        // `_lstInvoice` is an in-memory list, so this is Enumerable.Join: the
                        // goods table is read from the database and matched in memory where
                        // PK_INVOICE equals FK_INVOICE. It is an inner join, so an invoice with no
                        // goods lines gives no row, and a duplicated invoice gives its lines
                        // twice. Output follows the invoice list order, then the order goods rows
                        // come back. For example, invoice A with 2 lines and invoice B with 1 line
                        // give STT "1" and "2" for A and "3" for B.
                        _lstReturn = _lstInvoice.Join(_dbContext.mysql_t_ihd_goods_relate_invoice_buy, invoice => invoice.PK_INVOICE,
                                                       invoiceGoods => invoiceGoods.FK_INVOICE,
                                                       (invoice, invoiceGoods) => new objBaoCaoChiTietHoaDonMuaVao()
                                                       {
                                                           STT = (++_index).ToString(),
                                                           MauHoaDon = Library.vString._getValueToString(invoice.C_TEMPLATE_CODE),
                                                           KyHieu = Library.vString._getValueToString(invoice.C_INVOICE_SERIES),
                                                           SoHoaDon = Library.NumberUtils._attemptConvertInt(invoice.C_INVOICE_NUMBER) > 0 ? InvoiceModel._replaceSoHoaDon(Library.NumberUtils._attemptConvertInt(invoice.C_INVOICE_NUMBER)) : "",
                                                           NgayHoaDon = invoice.C_INVOICE_ISSUED_DATE == null ? "" : invoice.C_INVOICE_ISSUED_DATE.Value.ToString("dd/MM/yyyy"),
                                                           MaSoThue = Library.vString._getValueToString(invoice.C_SELLER_TAXCODE),
                                                           TenNguoiBan = Library.vString._getValueToString(invoice.C_SELLER_LEGAL_NAME),
                                                           DiaChi = Library.vString._getValueToString(invoice.C_SELLER_ADDRESS_LINE),
                                                           LoaiTien = Library.vString._getValueToString(invoice.C_CURRENCY_CODE),
                                                           TyGia = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoice.C_EXCHANG_RATE), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TY_GIA", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                           MaHang = Library.vString._getValueToString(invoiceGoods.C_GOODS_CODE),
                                                           TenHang = Library.vString._getValueToString(invoiceGoods.C_GOODS_NAME),
                                                           TenDVT = Library.vString._getValueToString(invoiceGoods.C_CAL_UNIT),
                                                           SoLuong = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoiceGoods.C_NUMBER), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                           DonGia = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoiceGoods.C_PRICE), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                           ThanhTien = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoiceGoods.C_MONEY), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                           TyLeVAT = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoiceGoods.C_VAT), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "VAT", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                           TienVAT = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoiceGoods.C_TOTAL_VAT), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                           TongTienSanPham = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoiceGoods.C_TOTAL_PAYMENT), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                           TrangThaiHoaDon = invoice.ProcessInvoiceStatusName,
                                                           GhiChuHoaDon = Library.vString._getValueToString(invoice.C_NOTES)                                                                            
                                                       }).ToList();
                        _dbContext.Dispose();
                        break;
                    }

                case "SqlServer":
                    {
                        // Only one case runs per call, so this branch keeps its own counter, which
                        // also starts the numbering at 1.
                        Database.SqlServer.mssql_ihoadonEntities _dbContext = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        int _indexSql = 0;
                        // Same matching, ordering and numbering as the MySQL branch, but against
                        // the SQL Server goods table. It likewise reads that table into memory and
                        // drops invoices that have no goods lines.
                        _lstReturn = _lstInvoice.Join(_dbContext.mssql_t_ihd_goods_relate_invoice_buy, invoice => invoice.PK_INVOICE,
                                                   invoiceGoods => invoiceGoods.FK_INVOICE,
                                                   (invoice, invoiceGoods) => new objBaoCaoChiTietHoaDonMuaVao()
                                                   {
                                                       STT = (++_indexSql).ToString(),
                                                       MauHoaDon = Library.vString._getValueToString(invoice.C_TEMPLATE_CODE),
                                                       KyHieu = Library.vString._getValueToString(invoice.C_INVOICE_SERIES),
                                                       SoHoaDon = Library.NumberUtils._attemptConvertInt(invoice.C_INVOICE_NUMBER) > 0 ? InvoiceModel._replaceSoHoaDon(Library.NumberUtils._attemptConvertInt(invoice.C_INVOICE_NUMBER)) : "",
                                                       NgayHoaDon = invoice.C_INVOICE_ISSUED_DATE == null ? "" : invoice.C_INVOICE_ISSUED_DATE.Value.ToString("dd/MM/yyyy"),
                                                       MaSoThue = Library.vString._getValueToString(invoice.C_SELLER_TAXCODE),
                                                       TenNguoiBan = Library.vString._getValueToString(invoice.C_SELLER_LEGAL_NAME),
                                                       DiaChi = Library.vString._getValueToString(invoice.C_SELLER_ADDRESS_LINE),
                                                       LoaiTien = Library.vString._getValueToString(invoice.C_CURRENCY_CODE),
                                                       TyGia = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoice.C_EXCHANG_RATE), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TY_GIA", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                       MaHang = Library.vString._getValueToString(invoiceGoods.C_GOODS_CODE),
                                                       TenHang = Library.vString._getValueToString(invoiceGoods.C_GOODS_NAME),
                                                       TenDVT = Library.vString._getValueToString(invoiceGoods.C_CAL_UNIT),
                                                       SoLuong = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoiceGoods.C_NUMBER), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                       DonGia = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoiceGoods.C_PRICE), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                       ThanhTien = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoiceGoods.C_MONEY), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                       TyLeVAT = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoiceGoods.C_VAT), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "VAT", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                       TienVAT = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoiceGoods.C_TOTAL_VAT), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                       TongTienSanPham = Library.NumberUtils.Round(Library.NumberUtils._attemptConvertDecimal(invoiceGoods.C_TOTAL_PAYMENT), Library.Publib._formatTypeMoney(Library.vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, Library.vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                                       TrangThaiHoaDon = invoice.ProcessInvoiceStatusName,
                                                       GhiChuHoaDon = Library.vString._getValueToString(invoice.C_NOTES)
                                                   }).ToList();
                        _dbContext.Dispose();
                        break;
                    }
            }

            // The result is empty when no invoice matched a goods line or the connection type was
            // not recognised. Callers get new row objects on each call, not cached ones.
            return _lstReturn;
        }
        #endregion
    }
}
