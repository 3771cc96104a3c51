// The remaining DB job groups of 007's models against MariaDB, one test each.
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Export;
using IXVILIA.LIB.Find;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using Xunit;

namespace Lib.Data.Tests
{
    public class JobsTests
    {
        static string _id() => Guid.NewGuid().ToString();

        // Taxpayer unit and service package: the licence counters are stored base64 "user~value".
        [Fact]
        public void UnitAndServicePackage()
        {
            var s = DataTests._settings();
            string id = _id();
            var unit = new UnitModel { PK_UNIT = id, C_USER_NAME = id, C_TAX_CODE = "0101234567", C_NAME = "Đơn vị" };
            Assert.True(UnitModel._update(s, unit, false));
            Assert.Equal("Đơn vị", UnitModel._loadDataByUsername(s, id).C_NAME);
            var p = new ServicePackageModel { PK_IVAN_SERVICE = id, C_REGISTER_DATE = DateTime.Now, C_NUMBER_INVOICE = "100", C_NUMBER_INVOICE_USE = "7" };
            Assert.True(ServicePackageModel._update(s, p, unit, false));
            var row = ServicePackageModel._loadData(s).Single(x => x.PK_IVAN_SERVICE == id);
            Assert.Equal(id + "~7", Security._base64Decode(row.C_NUMBER_INVOICE_USE));
        }

        // Buyer accounts: add one, a bulk insert of two (one INSERT with many rows), read back, delete.
        [Fact]
        public void BuyerAccounts()
        {
            var s = DataTests._settings();
            var one = new BuyerAccountModel { PK_BUYER = _id(), C_CODE = "B1", C_USERNAME = _id(), C_NAME = "Người mua", C_ORDER = 1 };
            Assert.True(BuyerAccountModel._update(s, one, false));
            Assert.Contains(BuyerAccountModel._loadData(s), b => b.PK_BUYER == one.PK_BUYER);
            Exception ex = null;
            var bulk = new[] { new BuyerAccountModel { PK_BUYER = _id(), C_NAME = "A'\\", C_ORDER = 2 }, new BuyerAccountModel { PK_BUYER = _id(), C_ORDER = 3 } }.ToList();
            Assert.Equal(bulk[0].PK_BUYER + ";" + bulk[1].PK_BUYER + ";", BuyerAccountModel._updates(s, bulk, false, ref ex));
            Assert.Null(ex);
            Assert.Equal("A'\\", BuyerAccountModel._loadData(s).Single(b => b.PK_BUYER == bulk[0].PK_BUYER).C_NAME);
            Assert.True(BuyerAccountModel._delete(s, one));
            Assert.DoesNotContain(BuyerAccountModel._loadData(s), b => b.PK_BUYER == one.PK_BUYER);
        }

        // Logs and process rows of an invoice.
        [Fact]
        public void LogsAndProcess()
        {
            var s = DataTests._settings();
            string id = _id();
            Assert.True(LogsModel._addLogs(s, new LogsModel { PK_LOG = id, C_DATE = DateTime.Now, C_ACTION = "THEM", C_DESCRIPTION = id }));
            Assert.Contains(LogsModel._loadData(s, new FindInvoice { TuNgay = DateTime.Today.ToString("dd/MM/yyyy") }), l => l.C_DESCRIPTION == id);
            var inv = new InvoiceModel { PK_INVOICE = id };
            Assert.True(ProcessModel._update(s, inv, new UserModel { PK_USER = "u", C_NAME = "Người lập" }, "Lập hóa đơn", DateTime.Now));
            Assert.True(ProcessModel._checkExit(s, inv, "Lập hóa đơn"));
            Assert.True(ProcessModel._deleteByInvoice(s, inv));
            Assert.Empty(ProcessModel._loadDataByInvoice(s, id));
        }

        // Notifications are stored compressed and read back as plain text.
        [Fact]
        public void Notifications()
        {
            var s = DataTests._settings();
            var n = new NotifyModel { PK_NOTIFY = _id(), C_TITLE = "Thông báo", C_CONTENT = "Nội dung", C_NOTIFY_DATE = DateTime.Now };
            Assert.False(NotifyModel._checkExist(s, n));
            Assert.True(NotifyModel._update(s, n, false));
            Assert.True(NotifyModel._checkExist(s, n));
        }

        // Grid layouts (stored per code and group list) and the computers list.
        [Fact]
        public void GridLayoutsAndComputers()
        {
            var s = DataTests._settings();
            string code = _id();
            Assert.True(GridViewModel._update(s, new GridViewModel { PK_ID = _id(), C_CODE = code, C_NOTE = "A,B", C_PROPERTIES = "<layout/>", C_ORDER = GridViewModel._getOrder(s) }, false));
            Assert.Equal("<layout/>", GridViewModel._getDataByCodeAndGroup(s, code, "B").C_PROPERTIES);
            Assert.True(ComputerModel._update(s, new ComputerModel { PK_ID = code, C_COMPUTER_NAME = "may-1", C_CREATE_DATE = DateTime.Now }, false));
            Assert.Equal("may-1", ComputerModel._getComputerById(s, code).C_COMPUTER_NAME);
        }

        // Attachments in the main database, the invoice file in the file database.
        [Fact]
        public void AttachmentsAndFileDb()
        {
            var s = DataTests._settings();
            var inv = new InvoiceModel { PK_INVOICE = _id() };
            Assert.True(AttachFileModel._update(s, new AttachFileModel { PK_ATTACH_FILE = _id(), FK_INVOICE = inv.PK_INVOICE, C_PATH = "a.pdf", C_ORDER = 1 }, false));
            Assert.Equal("a.pdf", AttachFileModel._loadData(s, inv, false).Single().C_PATH);
            Assert.True(InvoiceFileModel._update(s, new InvoiceFileModel { PK_INVOICE_FILE = _id(), FK_INVOICE = inv.PK_INVOICE, C_TYPE = "XML", C_FILE_CONTENT = "<x/>" }, inv));
            Assert.True(InvoiceFileModel._update(s, new InvoiceFileModel { PK_INVOICE_FILE = _id(), FK_INVOICE = inv.PK_INVOICE, C_TYPE = "XML", C_FILE_CONTENT = "<y/>" }, inv));
            Assert.Equal("<y/>", InvoiceFileModel._loadData(s, inv).Single().C_FILE_CONTENT);
        }
    
        // School-fee debt report: the class heading row, then its students with the term's fee, then the totals.
        [Fact]
        public void SchoolFeeDebtReport()
        {
            var s = DataTests._settings();
            s._oSystemPara = new objSystemPara { MoneyOfMonth = 100 };
            string cls = "L" + _id().Substring(0, 7);
            Assert.True(CustomerModel._update(s, new CustomerModel { C_CODE = cls + "-1", C_NAME = "Nguyễn Văn An", C_GROUP_CODE = cls }));
            var rows = IXVILIA.LIB.Export.objBCChiTietCongNoThuHocPhi._loadData(s, new System.Collections.Generic.List<InvoiceModel>(), cls, new FindInvoice { KyHoaDon = "KY_I" }, "CHUA_THU");
            Assert.Equal(new[] { cls, cls + "-1" }, rows.Take(2).Select(r => r.MaHssv).ToArray());
            Assert.Equal(400m, rows[1].MucHocPhi);
            Assert.Equal(("Tổng cộng: ", 400m), (rows[2].STT, rows[2].CongNo));
        }

        // Paid students (DA_THU): a student with two invoices is one row, paid the sum of both, debt the fee less that.
        [Fact]
        public void SchoolFeeDebtReportPaid()
        {
            var s = DataTests._settings();
            s._oSystemPara = new objSystemPara { MoneyOfMonth = 100 };
            string cls = "L" + _id().Substring(0, 7);
            Assert.True(CustomerModel._update(s, new CustomerModel { C_CODE = cls + "-1", C_NAME = "Nguyễn Văn An", C_GROUP_CODE = cls }));
            var invoices = new List<InvoiceModel> { new InvoiceModel { PK_INVOICE = _id(), C_CUSTOMER_CODE = cls + "-1", C_TOTAL_PAYMENT = 100 }, new InvoiceModel { PK_INVOICE = _id(), C_CUSTOMER_CODE = cls + "-1", C_TOTAL_PAYMENT = 150 } };
            var rows = objBCChiTietCongNoThuHocPhi._loadData(s, invoices, cls, new FindInvoice { KyHoaDon = "KY_I" }, "DA_THU");
            Assert.Equal((cls + "-1", 250m, 150m), (rows[1].MaHssv, rows[1].SoTienDaNop, rows[1].CongNo));
            Assert.Equal(3, rows.Count);
        }

        // Accounting export (objExportDataDramevia._loadData): a goods line takes its store (MaKho) from the goods catalogue.
        [Fact]
        public void ExportStoreCodeOfGoods()
        {
            var s = DataTests._settings();
            string code = _id().Substring(0, 8);
            Assert.True(GoodsModel._update(s, new GoodsModel { C_GOODS_CODE = code, C_GOODS_NAME = "Hàng", C_STORE_CODE = "KHO-" + code }, false));
            var inv = new InvoiceModel { PK_INVOICE = _id(), C_INVOICE_NUMBER = 1, C_INVOICE_DATE = DateTime.Today };
            Assert.True(GoodsRelateInvoiceModel._update(s, new GoodsRelateInvoiceModel { PK_GOODS_RELATE_INVOICE = _id(), FK_INVOICE = inv.PK_INVOICE, C_GOODS_CODE = code, C_GOODS_NAME = "Hàng", C_TOTAL_PAYMENT = 110 }, false));
            Assert.Equal("KHO-" + code, objExportDataDramevia._loadData(s, new List<InvoiceModel> { inv }, new List<FormReleaseModel>(), "").Single().MaKho);
        }

        // Goods-line report by customer type: invoices without a type (null or empty) form one group, listed once.
        [Fact]
        public void GoodsReportByCustomerTypeUntyped()
        {
            var s = DataTests._settings();
            var invoices = new List<InvoiceModel> { new InvoiceModel { PK_INVOICE = _id(), C_INVOICE_NUMBER = 1 }, new InvoiceModel { PK_INVOICE = _id(), C_INVOICE_NUMBER = 2, C_CUSTOMER_TYPE = "" } };
            foreach (var inv in invoices)
                Assert.True(GoodsRelateInvoiceModel._update(s, new GoodsRelateInvoiceModel { PK_GOODS_RELATE_INVOICE = _id(), FK_INVOICE = inv.PK_INVOICE, C_GOODS_NAME = "Hàng", C_TOTAL_PAYMENT = 110 }, false));
            var rows = objBaoCaoChiTiet._loadDataByGroupCustomer(s, invoices);
            Assert.Equal(new[] { "1", "2" }, rows.Skip(1).Select(r => r.STT).ToArray());
            Assert.Equal(220m, rows[0].TongTien);
        }

        // Collection log (objBienLai._bcNhatKyThu): a class's receipts of one day at different hours make one class row; an undated receipt is left out.
        [Fact]
        public void CollectionLogOneRowPerClassAndDay()
        {
            var s = DataTests._settings();
            string cls = _id();
            var invoices = new List<InvoiceModel> { new InvoiceModel { PK_INVOICE = _id(), C_CUSTOMER_TYPE = cls, C_INVOICE_DATE = DateTime.Today.AddHours(8) }, new InvoiceModel { PK_INVOICE = _id(), C_CUSTOMER_TYPE = cls, C_INVOICE_DATE = DateTime.Today.AddHours(14) }, new InvoiceModel { PK_INVOICE = _id(), C_CUSTOMER_TYPE = cls } };
            foreach (var inv in invoices)
                Assert.True(GoodsRelateInvoiceModel._update(s, new GoodsRelateInvoiceModel { PK_GOODS_RELATE_INVOICE = _id(), FK_INVOICE = inv.PK_INVOICE, C_GOODS_CODE = "CT3", C_GOODS_NAME = "Học phí", C_TOTAL_PAYMENT = 100 }, false));
            List<objBienLai> rows = null;
            Assert.Empty(Lib.Tests.Dialogs._shown(() => rows = objBienLai._bcNhatKyThu(s, invoices, "", new List<GoodsModel>())));
            Assert.Equal((2m, 200m), rows.Where(r => r.TenLop == cls).Select(r => (r.SoNop.Value, r.CtValue3.Value)).Single());
        }

        // Fee summaries per class: a class counts only its own lines of the paid item (_bcTongHopCacLoaiTien), and a fee code's row totals its amount once (_bcTongHopCacLoaiTien1).
        [Fact]
        public void FeeSummaryByClass()
        {
            var s = DataTests._settings();
            var invoices = new List<InvoiceModel> { new InvoiceModel { PK_INVOICE = _id(), C_CUSTOMER_TYPE = _id(), C_PAY_TYPE = "CK", C_INVOICE_NUMBER = 1 }, new InvoiceModel { PK_INVOICE = _id(), C_CUSTOMER_TYPE = _id(), C_PAY_TYPE = "CK", C_INVOICE_NUMBER = 2 } };
            foreach (var inv in invoices)
                Assert.True(GoodsRelateInvoiceModel._update(s, new GoodsRelateInvoiceModel { PK_GOODS_RELATE_INVOICE = _id(), FK_INVOICE = inv.PK_INVOICE, C_GOODS_CODE = "CT3", C_GOODS_NAME = "Học phí", C_PRICE = 100, C_TOTAL_PAYMENT = 100 }, false));
            Assert.Equal(new decimal?[] { 1, 1 }, objBienLai._bcTongHopCacLoaiTien(s, invoices, "CK_CT3").Select(r => r.SoNop).ToArray());
            Assert.Equal(new decimal?[] { 100, 100 }, objBienLai._bcTongHopCacLoaiTien1(s, invoices, "CT3").Select(r => r.TongTien).ToArray());
        }
    }
}
