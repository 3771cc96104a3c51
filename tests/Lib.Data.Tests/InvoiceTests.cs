// Invoice jobs against MariaDB: numbering through GetNoInvoice (range and licence counter), read back, search,
// and the report rows built from issued invoices.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using IXVILIA.LIB.Export;
using IXVILIA.LIB.Find;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using Xunit;

namespace Lib.Data.Tests
{
    public class InvoiceTests
    {
        const string _admin = "u0000000-0000-0000-0000-000000000001"; // efyadmin, seeded by the schema

        // A form type and a release from..to, then `calls` invoices numbered through GetNoInvoice; returns the numbers.
        internal static List<int> _issue(objSettings s, string id, int from, int to, int calls, ref string message, Action before = null)
        {
            s._oSystemPara = new objSystemPara();
            var type = new FormTypeModel { PK_FORM_TYPE = id, C_INVOICE_TYPE = "01GTKT", C_NUMBER_FORM = "01GTKT0/001", C_SYMBOL = "C" + id.Substring(0, 5).ToUpper(), C_CREATE_DATE = DateTime.Now };
            Assert.True(FormTypeModel._update(s, type, false));
            var release = new FormReleaseModel { PK_FORM_RELEASE = id, FK_FORM_TYPE = id, C_FROM_NUMBER = from, C_TO_NUMBER = to, C_NUMBER_INVOICE_USED = 0, C_START_DATE = DateTime.Today };
            Assert.True(FormReleaseModel._update(s, release, false));
            Assert.True(GetNoInvoice._createRow(s, release, false));
            var unit = new UnitModel { PK_UNIT = id, C_TAX_CODE = "0101234567", C_NAME = "Đơn vị" };
            var package = new ServicePackageModel { PK_IVAN_SERVICE = id, C_REGISTER_DATE = DateTime.Now };
            Assert.True(ServicePackageModel._update(s, package, unit, false));
            before?.Invoke();
            var numbers = new List<int>();
            for (int i = 0; i < calls; i++)
            {
                var inv = new InvoiceModel
                {
                    PK_INVOICE = Guid.NewGuid().ToString(), FK_FORM_RELEASE = id, FK_USER = _admin, C_INVOICE_DATE = DateTime.Today, C_CUSTOMER_NAME = "Khách O'Neil",
                    C_CUSTOMER_TYPE = id, C_PROCESS_INVOICE_STATUS = "HD_GOC", C_STATUS = "DA_XUAT", C_MONEY_TYPE = "VND", C_TOTAL = 100, C_TOTAL_VAT = 10, C_TOTAL_PAYMENT = 110,
                    _lstSanPham = new List<GoodsRelateInvoiceModel> { new GoodsRelateInvoiceModel { C_GOODS_NAME = "Hàng", C_NUMBER = 1, C_PRICE = 100, C_MONEY = 100, C_VAT = 10, C_TOTAL_PAYMENT = 110 } }
                };
                string idSyn = ""; XmlDocument xml = null;
                numbers.Add(GetNoInvoice._getNoInvoiceAndCreateInv(s, release, inv, unit, package, ref message, false, false, ref idSyn, ref xml, true, null));
            }
            return numbers;
        }

        // Numbers 1 and 2 of a release 1..2 go to two new invoices (lines, process row, used count, licence counter);
        // the third call finds the range used up and writes nothing.
        [Fact]
        public void NumberingCreateReadSearch()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "";
            var numbers = _issue(s, id, 1, 2, 3, ref message);
            Assert.True(numbers[0] == 1, message);
            Assert.Equal(new[] { 1, 2, 0 }, numbers);
            Assert.Equal("Mẫu hóa đơn này đã hết số !", message);

            var invoices = InvoiceModel._loadDataByTBPH(s, id);
            Assert.Equal(new int?[] { 1, 2 }, invoices.Select(p => p.C_INVOICE_NUMBER).OrderBy(p => p).ToArray());
            var first = InvoiceModel._getInvoiceById(s, invoices[0].PK_INVOICE);
            Assert.Equal("Khách O'Neil", first.C_CUSTOMER_NAME);
            Assert.Single(GoodsRelateInvoiceModel._loadDataByInvoice(s, first));
            Assert.Single(ProcessModel._loadDataByInvoice(s, first.PK_INVOICE));
            Assert.Equal(2, FormReleaseModel._loadDataById(s, id).C_NUMBER_INVOICE_USED);
            var found = InvoiceModel._loadData(s, new FindInvoice { TenKhachHang = "O'Neil", KyHieu = "C" + id.Substring(0, 5).ToUpper(), PageSize = 10, PageNumber = 1 },
                FormReleaseModel._loadData(s), FormTypeModel._loadData(s), new List<CustomerModel>(), new string[0]);
            Assert.Equal(2, found.Count(p => p.FK_FORM_RELEASE == id));
            Assert.Equal("0101234567~2", Security._base64Decode(ServicePackageModel._loadData(s).Single(p => p.PK_IVAN_SERVICE == id).C_NUMBER_INVOICE_USE));
        }

        // The originals numbered after a given number (keep-number loaders): only those in the listed statuses,
        // or in any status when the list is empty.
        [Fact]
        public void KeepNumberLoaders()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "";
            Assert.Equal(new[] { 1, 2 }, _issue(s, id, 1, 5, 2, ref message));
            Assert.Empty(InvoiceModel._loadDataKeepNumber(s, id, 0, new FindInvoice { TrangThai = "GIU_SO;CHO_KY" }));
            Assert.Equal(new int?[] { 2 }, InvoiceModel._loadDataKeepNumber(s, id, 1, new FindInvoice()).Select(p => p.C_INVOICE_NUMBER));
            Assert.Equal(2, InvoiceModel._loadDataKeepNumberPrime(s, id, 0, new FindInvoice { TrangThai = "" }).Count);
            Assert.Equal(2, InvoiceModel._loadDataKeepNumberOther(s, id, DateTime.Today, new FindInvoice()).Count);
        }

        // Report rows of the sales reports from one issued invoice (seller efyadmin, 100 + 10% VAT).
        [Fact]
        public void SalesReports()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "";
            Assert.Equal(new[] { 1 }, _issue(s, id, 1, 5, 1, ref message));
            Assert.True(CategorysListModel._update(s, new CategorysListModel { PK_LISTTYPE = Guid.NewGuid().ToString(), C_CODE = id, C_NAME = "Nhóm khách" }, false));
            var invoices = InvoiceModel._loadDataByTBPH(s, id);

            var list = objBaoCaoBangKeHoaDonBanHang._loadData(s, invoices).Single();
            Assert.Equal(("Quản trị", 110m, "VND"), (list.NguoiBan, list.TongTien, list.LoaiTien));
            var detail = objBaoCaoChiTiet._loadDataInvoice(s, invoices, "0101234567");
            Assert.Equal(110m, detail[0].TongTien);
            var vat = objBCTheoMucThueSuat._loadData(s, invoices).Single();
            Assert.Equal((10m, 110m), (vat.Vat, vat.TongTien));
            var total = objBaoCaoTongHop._loadData(s, invoices).Single();
            Assert.Equal(("Nhóm khách", 1, 110m), (total.TenNhomKhachHang, total.SoHoaDonXuatRa, total.TongTien));
            var row = objExportDataDramevia._loadDataFromInvoice(s, invoices).Single();
            Assert.Equal((DateTime.Today.ToString("dd/MM/yyyy"), "0000001"), (row.NgayHoaDon, row.SoHoaDon));
        }
    
        // Purchase invoices: the INSERT builders, read back with its lines, and both purchase reports.
        [Fact]
        public void PurchaseInvoicesAndReports()
        {
            var s = DataTests._settings();
            s._oSystemPara = new objSystemPara();
            string id = Guid.NewGuid().ToString();
            var buy = new InvoiceBuyModel
            {
                PK_INVOICE = id, C_SELLER_LEGAL_NAME = "Bên bán O'Neil", C_SELLER_TAXCODE = "0109999999", C_TEMPLATE_CODE = "1", C_INVOICE_SERIES = "C23TAA",
                C_INVOICE_NUMBER = 7, C_INVOICE_ISSUED_DATE = DateTime.Today, C_CURRENCY_CODE = "VND", C_TOTAL = 100, C_TOTAL_VAT = 10, C_TOTAL_PAYMENT = 110
            };
            Assert.True(Db._execSqlString(s, InvoiceBuyModel._queryCreateInvoiceBuy(s, buy, false)));
            Assert.True(Db._execSqlString(s, InvoiceBuyModel._queryCreateInvoiceBuy(s, new InvoiceBuyModel { PK_INVOICE = Guid.NewGuid().ToString(), C_SELLER_LEGAL_NAME = "Chưa có số" }, false)));
            var line = new GoodsRelateInvoiceBuyModel { PK_GOODS_RELATE_INVOICE = Guid.NewGuid().ToString(), FK_INVOICE = id, C_GOODS_NAME = "Hàng", C_NUMBER = 1, C_PRICE = 100, C_VAT = 10, C_TOTAL_PAYMENT = 110 };
            Assert.True(Db._execSqlString(s, GoodsRelateInvoiceBuyModel._queryCreate(s, line, false)));
            var read = InvoiceBuyModel._getInvoiceById(s, id);
            Assert.Equal(("Bên bán O'Neil", 110m), (read.C_SELLER_LEGAL_NAME, read.C_TOTAL_PAYMENT));
            Assert.Single(GoodsRelateInvoiceBuyModel._loadDataByInvoice(s, id));

            var list = new List<InvoiceBuyModel> { read };
            var row = objBangKeHoaDonMuaVao._loadData(s, list).Single();
            Assert.Equal(("0000007", "1 - C23TAA", 110m), (row.SoHoaDon, row.MauSoKyHieu, row.TongTien));
            Assert.Equal("Hàng", objBaoCaoChiTietHoaDonMuaVao._loadData(s, list).First().TenHang);
        }

        // Purchase goods grid footer (vBandedGridViewBuy): two 10% lines of 100 and 200 show 300, tax 30 and payment 330.
        [Fact]
        public void PurchaseGoodsGridFooterTotals()
        {
            var s = DataTests._settings();
            s._oSystemPara = new objSystemPara();
            var view = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView { DataSource = new List<GoodsRelateInvoiceBuyModel> {
                new GoodsRelateInvoiceBuyModel { C_GOODS_NAME = "Hàng một", C_NUMBER = 1, C_PRICE = 100, C_MONEY = 100, C_VAT = 10, C_TOTAL_VAT = 10 },
                new GoodsRelateInvoiceBuyModel { C_GOODS_NAME = "Hàng hai", C_NUMBER = 2, C_PRICE = 100, C_MONEY = 200, C_VAT = 10, C_TOTAL_VAT = 20 } } };
            var grid = new vBandedGridViewBuy(view, s, "vi-VN", new UnitModel());
            var totals = new List<object>();
            using (var bmp = new System.Drawing.Bitmap(100, 20))
            using (var g = System.Drawing.Graphics.FromImage(bmp))
                Assert.Empty(Lib.Tests.Dialogs._shown(() =>
                {
                    foreach (string field in new[] { "C_MONEY", "C_TOTAL_VAT", "C_TOTAL_PAYMENT" })
                    {
                        var e = new DevExpress.XtraGrid.Views.Grid.FooterCellCustomDrawEventArgs { Column = new DevExpress.XtraGrid.Columns.GridColumn { FieldName = field },
                            Cache = new DevExpress.Utils.Drawing.GraphicsCache(g), Bounds = new System.Drawing.Rectangle(0, 0, 100, 20) };
                        grid.bandedGridView_CustomDrawFooterCell_SP(view, e);
                        totals.Add(e.Info.Value);
                    }
                }));
            Assert.Equal(new object[] { 300m, 30m, 330m }, totals);
        }
    
        // Update (entity set) and delete of invoices: an unnumbered draft goes, an issued invoice stays;
        // a sync-queue row of the issued invoice, written and read back.
        [Fact]
        public void UpdateDeleteAndSyncQueue()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "";
            Assert.Equal(new[] { 1 }, _issue(s, id, 1, 5, 1, ref message));
            var issued = InvoiceModel._loadDataByTBPH(s, id).Single();
            issued.C_NOTE_ON_INVOICE = "Ghi chú";
            Assert.True(InvoiceModel._update(s, issued, true));
            Assert.Equal("Ghi chú", InvoiceModel._getInvoiceById(s, issued.PK_INVOICE).C_NOTE_ON_INVOICE);

            var draft = new InvoiceModel { PK_INVOICE = Guid.NewGuid().ToString(), FK_FORM_RELEASE = id, C_INVOICE_DATE = DateTime.Today, C_STATUS = "GIU_SO" };
            Assert.True(InvoiceModel._update(s, draft, false));
            Assert.True(InvoiceModel._deletes(s, draft.PK_INVOICE + ";", ref message), message);
            Assert.Null(InvoiceModel._getInvoiceById(s, draft.PK_INVOICE).PK_INVOICE);
            Assert.False(InvoiceModel._deletes(s, issued.PK_INVOICE, ref message));
            Assert.Equal("Hóa đơn đã xuất không thể xóa.", message);

            var syn = new InvoiceSynModel { PK_SYNCHRONOUS = Guid.NewGuid().ToString(), FK_INVOICE = issued.PK_INVOICE, C_STATUS = "CHUA_DONG_BO", C_PROCESS_INVOICE_STATUS = "HD_GOC", C_MESSAGE = "HE017" };
            Assert.True(Db._execSqlString(s, InvoiceSynModel._queryCreateSynInvoice(s, syn, false)));
            Assert.Equal("CHUA_DONG_BO", InvoiceSynModel._loadDataById(s, syn.PK_SYNCHRONOUS).C_STATUS);
            // Read back by invoice and saved again, the row keeps its message.
            Assert.True(InvoiceSynModel._update(s, Assert.Single(InvoiceSynModel._loadDataByInvoice(s, issued)), true));
            Assert.Equal("HE017", InvoiceSynModel._loadDataById(s, syn.PK_SYNCHRONOUS).C_MESSAGE);
        }

        // An update run in a transaction keeps the export address, and one on the ended transaction throws its error;
        // a batch delete that meets an issued invoice rolls back whole, and the draft keeps its file row.
        [Fact]
        public void TransactionUpdateAndBatchDelete()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "";
            Assert.Equal(new[] { 1 }, _issue(s, id, 1, 5, 1, ref message));
            var issued = InvoiceModel._loadDataByTBPH(s, id).Single();
            issued.C_ADDRESS_EXPORT_INV = "Kho Cầu Giấy";
            var tran = new vTransaction(s);
            Assert.True(InvoiceModel._updateTransaction(s, tran, issued));
            Assert.True(InvoiceModel._updateInfoServer(s, tran, issued));
            tran._commit();
            Assert.Throws<InvalidOperationException>(() => InvoiceModel._updateInfoServer(s, tran, issued));
            Assert.Equal("Kho Cầu Giấy", InvoiceModel._getInvoiceById(s, issued.PK_INVOICE).C_ADDRESS_EXPORT_INV);

            var draft = new InvoiceModel { PK_INVOICE = Guid.NewGuid().ToString(), FK_FORM_RELEASE = id, C_INVOICE_DATE = DateTime.Today, C_STATUS = "GIU_SO" };
            Assert.True(InvoiceModel._update(s, draft, false));
            Assert.True(InvoiceFileModel._update(s, new InvoiceFileModel(draft, "pdf"), draft));
            Assert.False(InvoiceModel._deletes(s, draft.PK_INVOICE + ";" + issued.PK_INVOICE, ref message));
            Assert.Single(InvoiceFileModel._loadData(s, draft));
        }

        // The invoice XML: a VAT breakdown's taxable amount adds up the line amounts (2 x 50 and 1 x 30 at 10% give 130).
        [Fact]
        public void InvoiceXmlTaxBreakdown()
        {
            var s = DataTests._settings();
            s._oSystemPara = new objSystemPara();
            var inv = new InvoiceModel { PK_INVOICE = Guid.NewGuid().ToString(), C_INVOICE_DATE = DateTime.Today, C_MONEY_TYPE = "VND", C_TOTAL = 130, C_TOTAL_VAT = 13, C_TOTAL_PAYMENT = 143 };
            var lines = new List<GoodsRelateInvoiceModel>
            {
                new GoodsRelateInvoiceModel { C_GOODS_NAME = "Hàng", C_NUMBER = 2, C_PRICE = 50, C_MONEY = 100, C_VAT = 10, C_TOTAL_PAYMENT = 110 },
                new GoodsRelateInvoiceModel { C_GOODS_NAME = "Khác", C_NUMBER = 1, C_PRICE = 30, C_MONEY = 30, C_VAT = 10, C_TOTAL_PAYMENT = 33 }
            };
            var xml = InvoiceModel._createInvoiceXml(s, new List<InvoiceModel> { inv }, null, lines, new UnitModel { C_TAX_CODE = "0101234567" }, new FormTypeModel { C_INVOICE_TYPE = "01GTKT" });
            Assert.Equal("130", xml.GetElementsByTagName("inv:vatTaxableAmount")[0].InnerText);
        }

        // An invoice from the CRM/web JSON: header, buyer and a line whose VAT and payment are worked out here.
        [Fact]
        public void InvoiceFromJson()
        {
            var s = DataTests._settings();
            s._oSystemPara = new objSystemPara();
            var item = Newtonsoft.Json.JsonConvert.DeserializeObject<InvoiceCrmModel.item>(@"{
                ""invoice"": { ""id"": ""crm-1"", ""adjustment_type"": ""1"", ""currency_code"": ""VND"" },
                ""customer"": { ""code"": ""KH1"", ""unit_name"": ""Công ty A"", ""tax_number"": ""0109999999"", ""email"": ""a@b.vn"" },
                ""order"": [ { ""order"": ""1"", ""item_name"": ""Hàng"", ""unit_name"": ""Cái"", ""amount"": 2, ""price"": 50, ""money"": 100, ""vat_percentage"": 10 } ] }");
            var goc = new InvoiceModel();
            var inv = InvoiceModel._getInvoiceByJson(new InvoiceModel(), s, new FormReleaseModel(), new FormTypeModel { C_INVOICE_TYPE = "01GTKT" }, item, ref goc,
                new UnitModel { C_TAX_CODE = "0101234567" }, new UserModel { PK_USER = _admin, C_NAME = "Quản trị" }, DateTime.Today);
            Assert.Equal(("crm-1", "HD_GOC", "CRM", "CHO_DUYET"), (inv.C_INVOICE_ID_CRM, inv.C_PROCESS_INVOICE_STATUS, inv.C_INVOICE_SOURCE, inv.C_STATUS));
            var line = inv._lstSanPham.Single();
            Assert.Equal(("Hàng", 10m, 110m), (line.C_GOODS_NAME, line.C_TOTAL_VAT.Value, line.C_TOTAL_PAYMENT.Value));
        }

        // Header totals worked out here: an 8% line and a 7% line (the bucket of other rates) each add their tax once.
        [Fact]
        public void InvoiceFromJsonTaxTotals()
        {
            var s = DataTests._settings();
            s._oSystemPara = new objSystemPara();
            var item = Newtonsoft.Json.JsonConvert.DeserializeObject<InvoiceCrmModel.item>(@"{
                ""invoice"": { ""id"": ""crm-2"", ""adjustment_type"": ""1"", ""currency_code"": ""VND"" },
                ""customer"": { ""unit_name"": ""Công ty A"" },
                ""order"": [ { ""order"": ""1"", ""money"": 100, ""vat_percentage"": 8 }, { ""order"": ""2"", ""money"": 100, ""vat_percentage"": 7 } ] }");
            var goc = new InvoiceModel();
            var inv = InvoiceModel._getInvoiceByJson(new InvoiceModel(), s, new FormReleaseModel(), new FormTypeModel { C_INVOICE_TYPE = "01GTKT" }, item, ref goc,
                new UnitModel { C_TAX_CODE = "0101234567" }, new UserModel { PK_USER = _admin }, DateTime.Today);
            Assert.Equal((8m, 215m), (inv.C_TOTAL_VAT8.Value, inv.C_TOTAL_PAYMENT.Value));
        }
    }
}
