/*
 * A single static method turns invoices into report rows. It drops invoices by status, then joins
 * the rest to their goods lines in whichever database the settings name. It sums line totals per
 * VAT rate in ascending rate order, and finally numbers each row and sets its rate label.
 */
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Excell;


namespace IXVILIA.LIB.Export
{
    public class objBCTheoMucThueSuat
    {
        public class info: ExcellGeneral
        {
            public string KyBaoCao { get; set; }

            public string LoaiHoaDon { get; set; }

            public string NguoiLap { get; set; }

            public string Lop { get; set; }
        }

        public objBCTheoMucThueSuat()
        {
        }

        public string STT { get; set; }

        public decimal? Vat { get; set; }

        public string ThueSuat { get; set; }

        public int SoHoaDonXuatRa { get; set; }

        public decimal? TongTien { get; set; }

        public string GhiChu { get; set; }



        /// <summary>
        /// Returns an empty list when the connection type matches neither case, since no branch
        /// fills the list.
        /// </summary>
        public static List<objBCTheoMucThueSuat> _loadData(objSettings _objSettings, List<InvoiceModel> _lstInvoice)
        {
            List<objBCTheoMucThueSuat> _lstReturn = new List<objBCTheoMucThueSuat>();

            // Reassigning the parameter to a new list leaves the caller's list untouched.
            _lstInvoice = _lstInvoice.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_XOA" && vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) != "HD_BI_THAY_THE").ToList();

            switch(_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    using (var _mysql_Entities = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType))
                    {

                    // The invoice list is in memory, so this join runs in memory: every goods row
                    // is read and matched by key. An invoice with no goods rows contributes
                    // nothing.
                    _lstReturn = _lstInvoice
                        .Join(_mysql_Entities.mysql_t_ihd_goods_relate_invoice,
                        invoice => invoice.PK_INVOICE,
                        goods => goods.FK_INVOICE,
                        (invoice, goods) => new objBCTheoMucThueSuat
                        {
                            Vat = NumberUtils._attemptConvertDecimal(goods.C_VAT),
                            TongTien = goods.C_TOTAL_PAYMENT,
                            GhiChu = ""
                        }).ToList();
                    }

                    // Sorting first matters because GroupBy keeps first-seen order, so groups come
                    // out ascending, with a null rate first. For example, rates 10, 0 and -1
                    // become -1, 0, 10, so the not-taxable row is numbered 1.
                    _lstReturn = _lstReturn.OrderBy(p => p.Vat).ToList();


                    // The nullable Sum skips null totals. For example, 100, null and 50 at one
                    // rate give 150. The new rows leave STT, ThueSuat and GhiChu unset for the
                    // pass below.
                    _lstReturn = _lstReturn.GroupBy(l => l.Vat)
                        .Select(cl => new objBCTheoMucThueSuat
                        {
                            Vat = cl.First().Vat,
                            TongTien = cl.Sum(c => c.TongTien)
                        }).ToList();
                    break;
                // Same join, ordering and grouping as above, against the SQL Server context.
                case "SqlServer":
                    using (var _mssql_Entities = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType))
                    {

                    _lstReturn = _lstInvoice
                        .Join(_mssql_Entities.mssql_t_ihd_goods_relate_invoice,
                        invoice => invoice.PK_INVOICE,
                        goods => goods.FK_INVOICE,
                        (invoice, goods) => new objBCTheoMucThueSuat
                        {
                            Vat = NumberUtils._attemptConvertDecimal(goods.C_VAT),
                            TongTien = goods.C_TOTAL_PAYMENT,
                            GhiChu = ""
                        }).ToList();
                    }

                    _lstReturn = _lstReturn.OrderBy(p => p.Vat).ToList();

                    _lstReturn = _lstReturn.GroupBy(l => l.Vat)
                        .Select(cl => new objBCTheoMucThueSuat
                        {
                            Vat = cl.First().Vat,
                            TongTien = cl.Sum(c => c.TongTien)
                        }).ToList();
                    break;
            }

            if (_lstReturn.Count > 0)
            {
                int _index = 0;
                // The copied list holds the same objects, so setting STT and ThueSuat here changes
                // the returned rows. Numbering starts at 1.
                _lstReturn.Select(item => item).ToList().ForEach(p =>
                {
                    p.STT = (++_index).ToString();

                    // A row with a null rate keeps a null ThueSuat label.
                    if (p.Vat != null)
                    {
                        if (p.Vat == -1)
                        {
                            p.ThueSuat = "Không chịu thuế";
                        }
                        else
                        {
                            // The G29 format drops trailing zeros, so a rate of 10.00 is shown as
                            // "10 %".
                            p.ThueSuat = (NumberUtils._attemptConvertDecimal(p.Vat)).ToString("G29") + " %";
                        }

                    }
                });

            }

            return _lstReturn;

        }

    }
}
