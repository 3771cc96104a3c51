/*
 * Maps invoice models into rows of one flat report class through three static builders that share
 * no state except the settings passed in. `_loadData` turns purchase invoices into numbered rows,
 * rounding each amount to the precision `Publib._formatTypeMoney` gives for the invoice's decimal
 * structure and currency. `_loadBaoCao` joins purchase invoices to their goods lines from the
 * database picked by the connection type. It then collapses the lines into one row per goods group
 * and invoice, summing the amounts. `_loadDataBaoCaoBanRaMuaVao` maps sales and purchase invoices
 * into the same row type, merges them, and emits each tax-code group behind a synthetic heading
 * row.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Model;


namespace IXVILIA.LIB.Export
{
    /// <summary>
    /// One row type serves all three listings, and each builder fills only some fields: `_loadData`
    /// fills `MauSoKyHieu`, while the other two fill `MauSo` and `KyHieu` separately.
    /// </summary>
    public class objBangKeHoaDonMuaVao
    {
        /// <summary>
        /// Holds the 1-based row number as text; `_loadData` numbers across the whole list, while
        /// the other builders restart at 1 inside each group.
        /// </summary>
        public string STT { get; set; }
        public string SoHoaDon { get; set; }
        public string NgayHoaDon { get; set; }
        public string MauSoKyHieu { get; set; }
        public string MauSo { get; set; }
        public string KyHieu { get; set; }
        public string NguoiBan { get; set; }
        public string MaSoThue { get; set; }
        public string DiaChi { get; set; }
        public string LoaiTien { get; set; }
        public decimal? TyGia { get; set; }
        public decimal? TienChietKhau { get; set; }
        public decimal? TienHang { get; set; }
        public decimal? ThanhTien { get; set; }
        public decimal? TienThue { get; set; }
        public decimal? TongTien { get; set; }
        public string TrangThaiHoaDon { get; set; }
        public string GhiChu { get; set; }
        /// <summary>
        /// Filled from the goods line's `C_MADE_IN_CODE` in `_loadBaoCao`, where it is the outer
        /// grouping key.
        /// </summary>
        public string NhomHHDV { get; set; }
        public decimal? TongTienHHDV { get; set; }
        public decimal? TongTienThue { get; set; }
        public string LoaiHoaDon { get; set; }
        /// <summary>
        /// Sort key in the combined listing: 0 marks a sales row and 1 a purchase row, so sales
        /// sort ahead of purchases.
        /// </summary>
        public int order { get; set; }
        public string sellerLegalName { get; set; }
        public string sellerTaxCode { get; set; }
        public string sellerAddressLine { get; set; }
        public string sellerCountryCode { get; set; }
        public string sellerPhoneNumber { get; set; }
        public string sellerEmail { get; set; }
        public string sellerBankName { get; set; }
        public string sellerBankAccount { get; set; }
        public string sellerContactPersonName { get; set; }
        public string sellerSignedPersonName { get; set; }
        public string sellerSubmittedPersonName { get; set; }
        public string Description { get; set; }
        public int stt { get; set; }
        /// <summary>
        /// Returns one row per purchase invoice with a positive number, in input order; each money
        /// field goes through `NumberUtils.Round` with a precision chosen per invoice from its
        /// decimal structure, a field key and its currency.
        /// </summary>
        public static List<objBangKeHoaDonMuaVao> _loadData(objSettings _objSettings, List<InvoiceBuyModel> _lstInvoice)
        {
            List<objBangKeHoaDonMuaVao> lstResult = new List<objBangKeHoaDonMuaVao>();

            List<UserModel> objUserModel = UserModel._loadData(_objSettings, new UserModel { C_USER_NAME = "efyadmin" });

            // Invoices whose number is not greater than zero are removed before numbering, so
            // `STT` counts only the invoices that are kept.
            _lstInvoice = _lstInvoice.Where(p => p.C_INVOICE_NUMBER > 0).ToList();
            // The lambda below captures and increments this counter, and `ToList` enumerates the
            // projection once in order; e.g. three kept invoices get "1", "2", "3".
            int _index = 0;

            // `TienHang` is rounded with the "THANH_TIEN" key rather than a key of its own, so
            // goods amount and line amount share one precision rule.
            lstResult = _lstInvoice.Select(invoice => new objBangKeHoaDonMuaVao()
            {
                STT = (++_index).ToString(),
                SoHoaDon = invoice != null ? InvoiceModel._replaceSoHoaDon((decimal?)invoice.C_INVOICE_NUMBER) : "",
                NgayHoaDon = invoice.C_INVOICE_ISSUED_DATE != null ? ((DateTime)invoice.C_INVOICE_ISSUED_DATE).ToString("dd/MM/yyyy") : "",
                MauSoKyHieu = vString._getValueToString(invoice.C_TEMPLATE_CODE) + " - " + vString._getValueToString(invoice.C_INVOICE_SERIES),
                NguoiBan = vString._getValueToString(invoice.C_SELLER_LEGAL_NAME),
                MaSoThue = vString._getValueToString(invoice.C_SELLER_TAXCODE),
                DiaChi = vString._getValueToString(invoice.C_SELLER_ADDRESS_LINE),
                LoaiTien = invoice != null ? vString._getValueToString(invoice.C_CURRENCY_CODE) : "",
                TyGia = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_EXCHANG_RATE), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TY_GIA", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                TienChietKhau = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_DISCOUNT), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                TienHang = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                TienThue = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                TongTien = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_PAYMENT), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                TrangThaiHoaDon = invoice.ProcessInvoiceStatusName,
                GhiChu = vString._getValueToString(invoice.C_NOTES),
            }).ToList();

            return lstResult;
        }

        /// <summary>
        /// Builds one row per goods line of each invoice, then merges lines with the same goods
        /// group and invoice key into a single row whose amounts are the sums.
        /// </summary>
        public static List<objBangKeHoaDonMuaVao> _loadBaoCao(objSettings _objSettings, List<InvoiceBuyModel> _lstInvoice)
        {
            List<objBangKeHoaDonMuaVao> lstResult = new List<objBangKeHoaDonMuaVao>();

            // The connection type string selects the entity context; any value other than the two
            // handled leaves `lstResult` empty, and the method then returns an empty list.
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    {
                        var context = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // Because the outer source is an in-memory list, this is a LINQ-to-Objects
                        // join: the goods table is enumerated in full and matched on `FK_INVOICE`.
                        // Invoices without goods lines yield no rows, and an invoice with n lines
                        // yields n rows sharing its header fields.
                        lstResult = (from invoice in _lstInvoice
                                     join invoiceGoods in context.mysql_t_ihd_goods_relate_invoice_buy
                                     on invoice.PK_INVOICE equals invoiceGoods.FK_INVOICE
                                     select new objBangKeHoaDonMuaVao
                                     {
                                         // Amounts here come from the goods line (`C_MONEY`,
                                         // `C_TOTAL_VAT`), but their rounding precision still
                                         // comes from the parent invoice's decimal structure and
                                         // currency.
                                         MauSo = vString._getValueToString(invoice.C_TEMPLATE_CODE),
                                         KyHieu = vString._getValueToString(invoice.C_INVOICE_SERIES),
                                         SoHoaDon = InvoiceModel._replaceSoHoaDon(((decimal?)NumberUtils._attemptConvertInt(invoice.C_INVOICE_NUMBER))),
                                         NgayHoaDon = invoice.C_INVOICE_ISSUED_DATE != null ? ((DateTime)invoice.C_INVOICE_ISSUED_DATE).ToString("dd/MM/yyyy") : "",
                                         NguoiBan = vString._getValueToString(invoice.C_SELLER_LEGAL_NAME),
                                         MaSoThue = vString._getValueToString(invoice.C_SELLER_TAXCODE),
                                         ThanhTien = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoiceGoods.C_MONEY), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                         TienThue = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoiceGoods.C_TOTAL_VAT), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                         LoaiTien = invoice != null ? vString._getValueToString(invoice.C_CURRENCY_CODE) : "",
                                         TyGia = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_EXCHANG_RATE), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TY_GIA", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                         NhomHHDV = vString._getValueToString(invoiceGoods.C_MADE_IN_CODE),
                                         TrangThaiHoaDon = invoice.ProcessInvoiceStatusName,
                                     }).ToList();
                    }
                    break;
                case "SqlServer":
                    {
                        // Same projection as the MySQL branch against the SQL Server context; a
                        // change to one mapping needs the same change in the other, or the report
                        // will differ by database.
                        var context = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        lstResult = (from invoice in _lstInvoice
                                     join invoiceGoods in context.mssql_t_ihd_goods_relate_invoice_buy
                                     on invoice.PK_INVOICE equals invoiceGoods.FK_INVOICE
                                     select new objBangKeHoaDonMuaVao
                                     {
                                         MauSo = vString._getValueToString(invoice.C_TEMPLATE_CODE),
                                         KyHieu = vString._getValueToString(invoice.C_INVOICE_SERIES),
                                         SoHoaDon = InvoiceModel._replaceSoHoaDon(((decimal?)NumberUtils._attemptConvertInt(invoice.C_INVOICE_NUMBER))),
                                         NgayHoaDon = invoice.C_INVOICE_ISSUED_DATE != null ? ((DateTime)invoice.C_INVOICE_ISSUED_DATE).ToString("dd/MM/yyyy") : "",
                                         NguoiBan = vString._getValueToString(invoice.C_SELLER_LEGAL_NAME),
                                         MaSoThue = vString._getValueToString(invoice.C_SELLER_TAXCODE),
                                         ThanhTien = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoiceGoods.C_MONEY), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                         TienThue = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoiceGoods.C_TOTAL_VAT), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                         LoaiTien = invoice != null ? vString._getValueToString(invoice.C_CURRENCY_CODE) : "",
                                         TyGia = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_EXCHANG_RATE), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TY_GIA", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                                         NhomHHDV = vString._getValueToString(invoiceGoods.C_MADE_IN_CODE),
                                         TrangThaiHoaDon = invoice.ProcessInvoiceStatusName,
                                     }).ToList();
                    }
                    break;
                default:
                    break;
            }

            List<objBangKeHoaDonMuaVao> lstSummedResult = new List<objBangKeHoaDonMuaVao>();
            // `GroupBy` keeps groups in order of first appearance, so this yields one
            // representative row per distinct goods group in the order the joined rows first
            // showed it.
            List<objBangKeHoaDonMuaVao> lstGroupFirstRows = lstResult.GroupBy(p => p.NhomHHDV).Select(g => g.First()).ToList();

            foreach (var item in lstGroupFirstRows)
            {
                // Numbering restarts at 1 for every goods group.
                int STT = 0;
                var lstTempLoc = lstResult.Where(p => p.NhomHHDV == item.NhomHHDV).ToList();
                // Distinct invoices within the group, keyed by tax code, template, series and
                // number. `NgayHoaDon` is a dd/MM/yyyy string, so the ordering is textual and
                // compares the day first. For example, day 02 of any month sorts before day 15 of
                // any month.
                var lstSpecificTempLoc = lstTempLoc.GroupBy(g => new { g.MaSoThue, g.MauSo, g.KyHieu, g.SoHoaDon }).Select(g => g.First()).OrderBy(p => p.NgayHoaDon).ToList();
                foreach (var itemSoHD in lstSpecificTempLoc)
                {
                    // Collects every goods line of this invoice inside the current group, which is
                    // the set to be summed.
                    var lstInvoiceLines = lstTempLoc.Where(p => p.MaSoThue == itemSoHD.MaSoThue && p.SoHoaDon == itemSoHD.SoHoaDon && p.MauSo == itemSoHD.MauSo && p.KyHieu == itemSoHD.KyHieu).ToList();
                    // The representative row was taken from `lstTempLoc`, so this list always
                    // holds at least that row.
                    if (lstInvoiceLines != null && lstInvoiceLines.Count() > 0)
                    {
                        // The first line row is reused as the output row and changed in place. Its
                        // amounts are overwritten with the group sums; e.g. lines of 100 and 50
                        // give `ThanhTien` = 150. `Sum` over `decimal?` skips nulls and gives 0
                        // when every value is null.
                        var it = lstInvoiceLines.FirstOrDefault();
                        it.STT = (++STT).ToString();
                        it.ThanhTien = lstInvoiceLines.Sum(p => p.ThanhTien);
                        it.TienThue = lstInvoiceLines.Sum(p => p.TienThue);
                        lstSummedResult.Add(it);
                    }
                }
            }
            // The final sort is again textual on the date string across all groups, and it is
            // stable. Rows with equal dates keep their group order, and the per-group `STT` values
            // can appear interleaved in the result.
            lstResult = lstSummedResult.OrderBy(p => p.NgayHoaDon).ToList();
            return lstResult;
        }

        /// <summary>
        /// Returns a flat list made of a heading row, then that tax code's invoice rows, repeated
        /// for each tax code; sales rows come before purchase rows within a group.
        /// </summary>
        public static List<objBangKeHoaDonMuaVao> _loadDataBaoCaoBanRaMuaVao(objSettings _objSettings, List<InvoiceBuyModel> _lstInvoiceMuaVao, List<InvoiceModel> _lstInvoiceBanRa)
        {
            List<objBangKeHoaDonMuaVao> lstResult = new List<objBangKeHoaDonMuaVao>();
            List<objBangKeHoaDonMuaVao> lstResultBanRa = new List<objBangKeHoaDonMuaVao>();
            List<objBangKeHoaDonMuaVao> lstResultMuaVao = new List<objBangKeHoaDonMuaVao>();
            List<objBangKeHoaDonMuaVao> lstResultExpand = new List<objBangKeHoaDonMuaVao>();

            // Purchase invoices compare their number directly, while sales invoices below convert
            // it with `_attemptConvertInt` first; both keep only numbers greater than zero.
            _lstInvoiceMuaVao = _lstInvoiceMuaVao.Where(p => p.C_INVOICE_NUMBER > 0).ToList();
            _lstInvoiceBanRa = _lstInvoiceBanRa.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0).ToList();
            #region Mua
            // Purchase rows carry the seller as counterparty, the label "Hóa đơn mua vào" and
            // `order` 1.
            lstResultMuaVao = _lstInvoiceMuaVao.Select(invoice => new objBangKeHoaDonMuaVao
            {
                SoHoaDon = invoice != null ? InvoiceModel._replaceSoHoaDon((decimal?)invoice.C_INVOICE_NUMBER) : "",
                NgayHoaDon = invoice.C_INVOICE_ISSUED_DATE != null ? ((DateTime)invoice.C_INVOICE_ISSUED_DATE).ToString("dd/MM/yyyy") : "",
                MauSo = vString._getValueToString(invoice.C_TEMPLATE_CODE),
                KyHieu = vString._getValueToString(invoice.C_INVOICE_SERIES),
                NguoiBan = vString._getValueToString(invoice.C_SELLER_LEGAL_NAME),
                MaSoThue = vString._getValueToString(invoice.C_SELLER_TAXCODE),
                DiaChi = vString._getValueToString(invoice.C_SELLER_ADDRESS_LINE),
                LoaiTien = invoice != null ? vString._getValueToString(invoice.C_CURRENCY_CODE) : "",
                TyGia = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_EXCHANG_RATE), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TY_GIA", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                TienChietKhau = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_DISCOUNT), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                TienHang = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                TienThue = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                TongTien = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_PAYMENT), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, vString._getValueToString(invoice.C_CURRENCY_CODE))),
                TrangThaiHoaDon = invoice.ProcessInvoiceStatusName,
                GhiChu = vString._getValueToString(invoice.C_NOTES),
                LoaiHoaDon = "Hóa đơn mua vào",
                order = 1,
            }).ToList();
            #endregion
            #region Bán ra
            // Sales rows put the buyer in the counterparty columns. `NguoiBan` takes the customer
            // name and falls back to the contact name when the customer name is empty; `MaSoThue`
            // takes the buyer's tax code. They carry `order` 0.
            lstResultBanRa = _lstInvoiceBanRa.Select(invoice => new objBangKeHoaDonMuaVao
            {
                MauSo = invoice.C_NUMBER_FORM,
                KyHieu = invoice.C_SYMBOL,
                SoHoaDon = invoice != null ? InvoiceModel._replaceSoHoaDon((decimal?)invoice.C_INVOICE_NUMBER) : "",
                NgayHoaDon = invoice.C_INVOICE_DATE != null ? ((DateTime)invoice.C_INVOICE_DATE).ToString("dd/MM/yyyy") : "",
                NguoiBan = vString._getValueToString(invoice.C_CUSTOMER_NAME) != "" ? invoice.C_CUSTOMER_NAME : invoice.C_CONTACT_NAME,
                MaSoThue = vString._getValueToString(invoice.C_TAX_CODE),
                DiaChi = invoice != null ? invoice.C_CONTACT_ADRESS : "",
                LoaiTien = invoice != null ? vString._getValueToString(invoice.C_MONEY_TYPE) : "",
                TyGia = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_EXCHANG_RATE), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TY_GIA", _objSettings, vString._getValueToString(invoice.C_MONEY_TYPE))),
                TienChietKhau = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_DISCOUNT), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, vString._getValueToString(invoice.C_MONEY_TYPE))),
                TienHang = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, vString._getValueToString(invoice.C_MONEY_TYPE))),
                TienThue = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_VAT), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, vString._getValueToString(invoice.C_MONEY_TYPE))),
                TongTien = NumberUtils.Round(NumberUtils._attemptConvertDecimal(invoice.C_TOTAL_PAYMENT), Publib._formatTypeMoney(vString._getValueToString(invoice.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, vString._getValueToString(invoice.C_MONEY_TYPE))),
                TrangThaiHoaDon = invoice.ProcessInvoiceStatusName,
                GhiChu = vString._getValueToString(invoice.C_NOTE_ON_INVOICE),
                LoaiHoaDon = "Hóa đơn bán ra",
                order = 0,
            }).ToList();
            #endregion
            // Sales rows are added before purchase rows. That order matters below: the first row
            // of each tax-code group supplies the heading's name and the group's `order`, so a tax
            // code present in both lists takes both from its sales row.
            lstResultExpand.AddRange(lstResultBanRa);
            lstResultExpand.AddRange(lstResultMuaVao);

            // Heading groups sort by the `order` of their first row, then by tax code. For
            // example, if code A appears only in purchases and code B in both lists, B's group
            // (order 0) comes before A's (order 1).
            List<objBangKeHoaDonMuaVao> lstGroupFirstRows = lstResultExpand.GroupBy(p => p.MaSoThue).Select(g => g.First()).OrderBy(p => p.order).ThenBy(p => p.MaSoThue).ToList();
            foreach (var item in lstGroupFirstRows)
            {
                // The heading row is a fresh object with only `SoHoaDon` and `GhiChu` set; its
                // amounts stay null and it gets no `STT`.
                objBangKeHoaDonMuaVao objBangKeHoaDonMuaVao = new objBangKeHoaDonMuaVao();
                // The heading shows the counterparty name with "(MST:code)" appended, or just the
                // name when the tax code is empty.
                if (vString._getValueToString(item.MaSoThue) != "")
                    objBangKeHoaDonMuaVao.SoHoaDon = item.NguoiBan + " (MST:" + item.MaSoThue + ")";
                else
                    objBangKeHoaDonMuaVao.SoHoaDon = item.NguoiBan;
                // `GhiChu` of the heading holds a marker built from the trimmed tax code followed
                // by "_END".
                objBangKeHoaDonMuaVao.GhiChu = item.MaSoThue.Trim() + "_END";

                // Within a group, sales precede purchases, then rows run from the highest date
                // string down, then by invoice number string descending; both comparisons are
                // textual.
                var lstTaxCodeRows = lstResultExpand.Where(p => p.MaSoThue == item.MaSoThue).OrderBy(c => c.order).ThenByDescending(c => c.NgayHoaDon).ThenByDescending(c => c.SoHoaDon).ToList();
                lstResult.Add(objBangKeHoaDonMuaVao);
                // Row numbers restart at 1 after each heading.
                int STT = 0;
                foreach (var itemResult in lstTaxCodeRows)
                {
                    // Numbering changes the row objects taken from `lstResultExpand` in place; the
                    // same instances are then appended to the result.
                    itemResult.STT = (++STT).ToString();
                }
                lstResult.AddRange(lstTaxCodeRows);
            }
            // The result alternates heading row, numbered invoice rows, heading row, and so on, in
            // the group order fixed above.
            lstResultExpand = lstResult;
            return lstResultExpand;
        }
    }
}
