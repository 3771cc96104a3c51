// The library's DB job groups (007 Modules/Notify, Reports/BC26, the V2 to V3 push, the revocation record) against MariaDB.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using IXVILIA.LIB.Find;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Modules.Notify;
using IXVILIA.LIB.Reports;
using Xunit;

namespace Lib.Data.Tests
{
    public class LibJobsTests
    {
        // Notifications (objNotify): a user's rows newest first, stored texts decoded (zlib base64, escaped quote), status set.
        [Fact]
        public void Notifications()
        {
            var s = DataTests._settings();
            string user = Guid.NewGuid().ToString(), id = Guid.NewGuid().ToString();
            using (var c = Db._setConnectionMySQL(s, false))
            {
                c.Open();
                foreach (var row in new[] { new[] { id, Security._zipBase64Encode("Thông báo"), "Nội dung D3k6CcM66aE=x", "2024-05-02 08:30:00", "false" }, new[] { Guid.NewGuid().ToString(), "Cũ", "", "2024-05-01 08:30:00", "true" } })
                {
                    var cmd = new MySql.Data.MySqlClient.MySqlCommand("insert into T_NOTIFY values (@p0,@user,@p1,@p2,@p3,@p4)", c);
                    cmd.Parameters.AddWithValue("@user", user);
                    for (int i = 0; i < row.Length; i++) cmd.Parameters.AddWithValue("@p" + i, row[i]);
                    Assert.Equal(1, cmd.ExecuteNonQuery());
                }
            }
            var list = objNotify._getAllNotify(s, user);
            Assert.Equal(new[] { "Thông báo", "Cũ" }, list.Select(n => n.Title));
            Assert.Equal(("Nội dung 'x", false, "02/05/2024 08:30"), (list[0].Content, list[0].Status, list[0].NotifyDateDisplay));
            objNotify._updateStatusNotify(s, id, "true");
            Assert.True(objNotify._getAllNotify(s, user)[0].Status);
        }

        // A row with an empty date fails each load of its user, and each failed load gives its connection back:
        // after more of them than the pool holds (100), another user's notifications still load.
        [Fact]
        public void NotificationsFailedLoadsFreeConnections()
        {
            var s = DataTests._settings();
            string user = Guid.NewGuid().ToString();
            using (var c = Db._setConnectionMySQL(s, false))
            {
                c.Open();
                var cmd = new MySql.Data.MySqlClient.MySqlCommand("insert into T_NOTIFY values (@id,@user,'Thông báo','','','false')", c);
                cmd.Parameters.AddWithValue("@id", Guid.NewGuid().ToString());
                cmd.Parameters.AddWithValue("@user", user);
                Assert.Equal(1, cmd.ExecuteNonQuery());
            }
            for (int i = 0; i < 101; i++)
                Assert.Throws<FormatException>(() => objNotify._getAllNotify(s, user));
            Assert.Empty(objNotify._getAllNotify(s, Guid.NewGuid().ToString()));
        }

        // BC26 usage report (BC26_ACModel._loadData): a release 1..5 notified this month, two numbers used: 1-2 used, 3-5 left.
        [Fact]
        public void Bc26Report()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "";
            Assert.Equal(new[] { 1, 2 }, InvoiceTests._issue(s, id, 1, 5, 2, ref message));
            var release = FormReleaseModel._loadDataById(s, id);
            release.C_TAX_AUTHORITIES_STATUS = "DA_TB_THUE";
            release.C_RELEASE_DATE = DateTime.Today;
            var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            var find = new FindInvoice { TuNgay = month.ToString("dd/MM/yyyy"), DenNgay = month.AddMonths(1).AddDays(-1).ToString("dd/MM/yyyy") };
            var keep = new List<InvoiceModel>();
            var row = BC26_ACModel._loadData(s, find, new List<FormReleaseModel> { release }, new List<FormTypeModel> { FormTypeModel._loadDataById(s, id) }, new string[0], ref keep).Single();
            Assert.Equal((1, 5, 5), (row.SoMuaPHTrongKy_TuSo, row.SoMuaPHTrongKy_DenSo, row.TongSoDauKyPHTrongKy));
            Assert.Equal((1, 2, 2, 2), (row.TongSoSuDungXoaBoMatHuy_TuSo, row.TongSoSuDungXoaBoMatHuy_DenSo, row.TongSoSuDungXoaBoMatHuy_Cong, row.TongSoSuDung));
            Assert.Equal((3, 5, 3), (row.SoTonCK_TuSo, row.SoTonCK_DenSo, row.SoTonCK_SoLuong));
        }

        // BC26 with a notified release that has no start date: the report can't be built, and the error is shown, not an empty report alone.
        [Fact]
        public void Bc26ReportError()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "";
            Assert.Equal(new[] { 1 }, InvoiceTests._issue(s, id, 1, 5, 1, ref message));
            var release = FormReleaseModel._loadDataById(s, id);
            release.C_TAX_AUTHORITIES_STATUS = "DA_TB_THUE";
            release.C_START_DATE = null;
            var find = new FindInvoice { TuNgay = DateTime.Today.ToString("dd/MM/yyyy"), DenNgay = DateTime.Today.ToString("dd/MM/yyyy") };
            var keep = new List<InvoiceModel>();
            List<BC26_ACModel> rows = null;
            Assert.Single(Lib.Tests.Dialogs._shown(() => rows = BC26_ACModel._loadData(s, find, new List<FormReleaseModel> { release }, new List<FormTypeModel> { FormTypeModel._loadDataById(s, id) }, new string[0], ref keep)));
            Assert.Empty(rows);
        }

        // V2 to V3 push (_pushDataFromV2ToV3) to the stand-in: the goods file passes its schema (HHOA.xsd), is kept, and the goods are marked converted.
        [Fact]
        public void PushGoodsV2ToV3()
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0); l.Start(); int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            HttpListener listener = InvoiceApi.Server.Start(port);
            try
            {
                var s = DataTests._settings();
                s._oServerConfigVan = new objServerConfig { Url = "http://127.0.0.1:" + port + "/van/", UserName = "0101234567", Pass = "x" };
                s.jwt_token = InvoiceApi.Server.IssueToken("0101234567");
                string code = Guid.NewGuid().ToString().Substring(0, 8);
                var goods = new List<GoodsModel> { new GoodsModel { C_GOODS_CODE = code + "a", C_GOODS_NAME = "Hàng một", C_PRICE = 1000 }, new GoodsModel { C_GOODS_CODE = code + "b", C_GOODS_NAME = "Hàng hai" } };
                foreach (var g in goods) Assert.True(GoodsModel._update(s, g, false));
                int n = 0;
                var doc = objThongTinDangKyCDWebs._createHHOAXml(s, goods, 1, ref n);
                Assert.True(objThongTinDangKyCDWebs._pushDataFromV2ToV3(s, doc, "HHOA", n, 1, "", n));
                Assert.Contains("Hàng hai", InvoiceApi.Server.Conversions["0101234567/HHOA/HHOA1.xml"]);
                Assert.All(goods, g => Assert.Equal("HHOA;1;DA_CHUYEN_DOI", GoodsModel._getDataByCode(s, g.C_GOODS_CODE).C_NOTE));
            }
            finally { listener.Stop(); }
        }

        // Sign-in (vAPI._dangNhapTaiKhoan) with the database connected: the caller's settings get the token and the account is no longer locked.
        [Fact]
        public void SignInConnected()
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0); l.Start(); int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            HttpListener listener = InvoiceApi.Server.Start(port);
            try
            {
                var s = DataTests._settings();
                s._oSystemPara = new objSystemPara();
                s._oConnectionType.IsConnectionSuccess = true;
                s._oServerConfigHoaDon.Pass = "pw";
                s._oServerConfigVan = new objServerConfig { Url = "http://127.0.0.1:" + port + "/van/" };
                s._khoataikhoan = true;
                var r = vAPI._dangNhapTaiKhoan(s, false);
                Assert.Equal("success", r.status);
                Assert.Equal((r.data.jwt_token, false), (s.jwt_token, s._khoataikhoan));
            }
            finally { listener.Stop(); }
        }

        // V2 to V3 invoice file (_createHDONXml): an increase adjustment of goods gives adjustment_form TANG and adjustment_object HH_DV.
        [Fact]
        public void InvoiceFileAdjustment()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "";
            Assert.Equal(new[] { 1 }, InvoiceTests._issue(s, id, 1, 5, 1, ref message));
            var inv = InvoiceModel._loadDataByTBPH(s, id).Single();
            inv.C_PROCESS_INVOICE_STATUS = "HD_DIEU_CHINH";
            inv.C_ADJUSTED_FORM = "DC_TANG";
            inv.C_ADJUSTED_TYPE = "HANGHOA_DICHVU";
            var doc = objThongTinDangKyCDWebs._createHDONXml(new List<InvoiceModel> { inv }, new List<FormReleaseModel> { FormReleaseModel._loadDataById(s, id) },
                new List<FormTypeModel> { FormTypeModel._loadDataById(s, id) }, s, new UserModel());
            Assert.Equal(("TANG", "HH_DV"), (doc.GetElementsByTagName("adjustment_form")[0].InnerText, doc.GetElementsByTagName("adjustment_object")[0].InnerText));
        }

        // Revocation record (vPdf.createPdf): the shipped Word template filled for an issued invoice, saved as a PDF that
        // holds the seller, the buyer, the number and the reason, Vietnamese letters included.
        [Fact]
        public void RevocationRecordPdf()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "", dir = Path.Combine(Path.GetTempPath(), "libtest-" + id), name = "MAU_BIEN_BAN_THU_HOI_HOA_DON_DIEN_TU_NEW.dot";
            Directory.CreateDirectory(dir);
            // The template is read beside the program (Application.StartupPath: here the test runner's folder).
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataFiles", "Templace", "ImportExport", name), Publib.PathDataFilesTemplace + name, true);
            Assert.Equal(new[] { 1 }, InvoiceTests._issue(s, id, 1, 5, 1, ref message));
            var inv = InvoiceModel._loadDataByTBPH(s, id).Single();
            inv.C_REASON = "Sai địa chỉ người mua";
            string pdf = "";
            Assert.Empty(Lib.Tests.Dialogs._shown(() => pdf = vPdf.createPdf(s, new UnitModel { C_NAME = "Công ty Văn Số" }, null, inv, dir, FormReleaseModel._loadDataById(s, id),
                FormTypeModel._loadDataById(s, id), new List<CustomerModel>(), FormTypeModel._loadData(s), FormReleaseModel._loadData(s), "", false)));
            string text;
            using (var d = UglyToad.PdfPig.PdfDocument.Open(pdf)) text = string.Join("\n", d.GetPages().Select(p => p.Text));
            foreach (string v in new[] { "Bên bán (bên A): Công ty Văn Số", "Bên mua (bên B): Khách O'Neil", "thu hồi hóa đơn số 0000001", "Lý do thu hồi: Sai địa chỉ người mua" })
                Assert.Contains(v, text);
        }

        // Revocation record of an invoice whose line is taxed at 8%: the printed tax is that line's 8, not 0.
        [Fact]
        public void RevocationRecordTax8Percent()
        {
            string text;
            using (var d = UglyToad.PdfPig.PdfDocument.Open(_revocationPdf("libtest-", 8))) text = string.Join("\n", d.GetPages().Select(p => p.Text));
            Assert.Contains("Tiền thuế GTGT: 8", text);
        }

        // Revocation record written into a folder whose name holds "docx": the PDF is made in that folder.
        [Fact]
        public void RevocationRecordInDocxFolder()
        {
            string pdf = _revocationPdf("libtest-docx-", 10);
            Assert.True(File.Exists(pdf), pdf);
        }

        // Issues one invoice 100 + VAT at the given rate and makes its revocation record in a new folder; no dialog may show.
        static string _revocationPdf(string folder, decimal vat)
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "", dir = Path.Combine(Path.GetTempPath(), folder + id), name = "MAU_BIEN_BAN_THU_HOI_HOA_DON_DIEN_TU_NEW.dot";
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataFiles", "Templace", "ImportExport", name), Publib.PathDataFilesTemplace + name, true);
            Assert.Equal(new[] { 1 }, InvoiceTests._issue(s, id, 1, 5, 1, ref message));
            var inv = InvoiceModel._loadDataByTBPH(s, id).Single();
            using (var c = Db._setConnectionMySQL(s, false))
            {
                c.Open();
                var cmd = new MySql.Data.MySqlClient.MySqlCommand("update mysql_t_ihd_goods_relate_invoice set C_VAT = @vat, C_TOTAL_VAT = @vat where FK_INVOICE = @id", c);
                cmd.Parameters.AddWithValue("@vat", vat);
                cmd.Parameters.AddWithValue("@id", inv.PK_INVOICE);
                Assert.Equal(1, cmd.ExecuteNonQuery());
            }
            string pdf = "";
            Assert.Empty(Lib.Tests.Dialogs._shown(() => pdf = vPdf.createPdf(s, new UnitModel { C_NAME = "Công ty Văn Số" }, null, inv, dir, FormReleaseModel._loadDataById(s, id),
                FormTypeModel._loadDataById(s, id), new List<CustomerModel>(), FormTypeModel._loadData(s), FormReleaseModel._loadData(s), "", false)));
            return pdf;
        }
    }
}
