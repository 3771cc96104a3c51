using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using IXVILIA.REPORT.GTGT.TT32.DN;
using IXVILIA.REPORT.GTTT.TT32.DN;
using IXVILIA.REPORT.Library;
using Xunit;

namespace Report.Tests
{
    /// <summary>The 005 report jobs, run from their public calls on a layout saved by the report stand-in (GTTT002).</summary>
    public class ReportJobsTests
    {
        static objSettings _settings()
        {
            objSettings s = new objSettings();
            s._oSystemPara = s._oSystemPara ?? new objSystemPara();
            s.PathFileTempt = Path.Combine(Path.GetTempPath(), "report-tests");
            return s;
        }

        static FormTypeModel _formType(int copies)
        {
            return new FormTypeModel
            {
                C_FORM_FILE = Convert.ToBase64String(Publib.GetBuffer(new GTTT002_MultiPages())),
                C_NUMBER_FORM = "02GTTT0/001", C_SYMBOL = "AA/24E", C_PAGE_NUMBER = copies,
                C_PAGE_1 = "Lưu", C_PAGE_2 = "Giao cho người mua", C_PAGE_3 = "Nội bộ", C_IS_MULTI_VAT = "false",
            };
        }

        static UnitModel _unit() { return new UnitModel { C_FRIENDLY_NAME = "Công ty Thử", C_NAME = "CÔNG TY THỬ", C_TAX_CODE = "0101234567" }; }

        static InvoiceModel _invoice() { return new InvoiceModel { C_INVOICE_NUMBER = 123, C_STATUS = "DA_XUAT", C_INVOICE_DATE = new DateTime(2026, 12, 1), C_NUMBER_PRINT = 0, C_TOTAL = 25000, C_TOTAL_VAT = 2500, C_TOTAL_PAYMENT = 27500 }; }

        static List<GoodsRelateInvoiceModel> _goods()
        {
            return new List<GoodsRelateInvoiceModel> { new GoodsRelateInvoiceModel { C_STT = 1, C_GOODS_NAME = "Bút bi", C_NUMBER = 5, C_PRICE = 5000, C_MONEY = 25000, C_VAT = 10, C_TOTAL_VAT = 2500, C_TOTAL_PAYMENT = 27500 } };
        }

        static List<string> _texts(XtraReport report)
        {
            return report.Pages.SelectMany(p => p.Bricks).OfType<TextBrick>().Select(b => b.Text).ToList();
        }

        static XtraReport _load(int copies, out List<XtraReport> perCopy, XtraReport layout = null, List<GoodsRelateInvoiceModel> goods = null)
        {
            FormTypeModel form = _formType(copies);
            if (layout != null) form.C_FORM_FILE = Convert.ToBase64String(Publib.GetBuffer(layout));
            perCopy = null;
            string json = "";
            return vReports._loadReport(_settings(), ref perCopy, form, _unit(), new UserModel(), _invoice(), goods ?? _goods(), vReports._getNumberLien(form), "", false, ref json);
        }

        [Fact]
        public void LoadReport_binds_the_invoice_into_a_stored_layout()
        {
            XtraReport report = _load(1, out _);
            Assert.Single(report.Pages);
            Assert.Contains("Bút bi", _texts(report));
            Assert.Contains(_texts(report), t => t != null && t.Contains("123"));
        }

        [Fact]
        public void LoadReport_binds_the_invoice_into_a_layout_file_without_a_form_type()
        {
            string path = Path.Combine(Path.GetTempPath(), "report-tests-layout.repx");
            new GTTT002_MultiPages().SaveLayout(path);
            List<XtraReport> perCopy = null;
            string json = "";
            XtraReport report = vReports._loadReport(_settings(), ref perCopy, null, _unit(), new UserModel(), _invoice(), _goods(), new List<objLien>(), path, false, ref json);
            Assert.Contains("Bút bi", _texts(report));
        }

        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        public void Copies_give_one_named_copy_and_one_page_each(int copies)
        {
            List<objLien> lien = vReports._getNumberLien(_formType(copies));
            Assert.Equal(copies, lien.Count);
            Assert.Equal("Liên " + copies + ": ", lien.Last().TEN_LIEN.Substring(0, 8));
            XtraReport report = _load(copies, out List<XtraReport> perCopy);
            Assert.Equal(copies, report.Pages.Count);
            Assert.Equal(copies, perCopy.Count);
            Assert.All(report.Pages, p => Assert.Single(p.Bricks.OfType<TextBrick>(), b => b.Text == "Bút bi"));
        }

        [Fact]
        public void LoadReport_prints_a_single_meter_change_line()
        {
            List<GoodsRelateInvoiceModel> goods = new List<GoodsRelateInvoiceModel> { new GoodsRelateInvoiceModel { C_STT = 1, C_GOODS_CODE = "THAY_DOI_CONG_TO", C_GOODS_NAME = "Thay đổi công tơ", C_PREVIOUS_INDEX = "1200", C_CURRENT_INDEX = "1350" } };
            XtraReport report = _load(1, out _, null, goods);
            Assert.Single(report.Pages);
        }

        [Fact]
        public void Vat_layout_prints_the_goods_and_the_vat_total_in_its_pdf()
        {
            string path = Path.Combine(Path.GetTempPath(), "report-tests-gtkt.pdf");
            _load(1, out _, new GTKT001_MultiPages()).ExportToPdf(path);
            using (var pdf = Docnet.Core.DocLib.Instance.GetDocReader(path, new Docnet.Core.Models.PageDimensions(1d)))
            using (var page = pdf.GetPageReader(0))
            {
                Assert.Contains("Bút bi", page.GetText());
                Assert.Contains("2.500", page.GetText());
            }
        }

        [Fact]
        public void Vat_multipage_layout_prints_long_goods_names_whole_in_its_pdf()
        {
            // Two goods names, and one that wraps whichever font stands for Times New Roman.
            string[] names = { "Keo dán ống Tiền Phong", "Bảng từ trắng 1,2x2,4m", "Bảng từ trắng 1,2x2,4m khung nhôm, có chân di động" };
            List<GoodsRelateInvoiceModel> goods = names.Select((n, i) => new GoodsRelateInvoiceModel { C_STT = i + 1, C_GOODS_NAME = n, C_NUMBER = 1, C_PRICE = 5000, C_MONEY = 5000 }).ToList();
            string path = Path.Combine(Path.GetTempPath(), "report-tests-gtkt011.pdf");
            XtraReport report = _load(1, out _, new GTKT011_MultiPages(), goods);
            report.ExportToPdf(path);
            using (var pdf = Docnet.Core.DocLib.Instance.GetDocReader(path, new Docnet.Core.Models.PageDimensions(1d)))
            using (var page = pdf.GetPageReader(0))
            {
                // A wrapped name comes back in lines.
                string text = string.Join(" ", page.GetText().Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                Assert.All(names, n => Assert.Contains(n, text));
            }
            List<TextBrick> cells = report.Pages[0].Bricks.OfType<TextBrick>().Where(b => names.Contains(b.Text)).ToList();
            Assert.Equal(names.Length, cells.Count);
            Assert.All(cells.Zip(cells.Skip(1), (a, b) => b.Rect.Top - a.Rect.Bottom), gap => Assert.True(gap >= 0));
        }

        [Fact]
        public void Reflow_of_pdf_files_puts_two_on_each_a4_page()
        {
            List<FileInfo> files = Enumerable.Range(1, 3).Select(i => new FileInfo(Path.Combine(Path.GetTempPath(), "report-tests-a5-" + i + ".pdf"))).ToList();
            files.ForEach(f => _load(1, out _).ExportToPdf(f.FullName));
            XtraReport report = null;
            Assert.Empty(Lib.Tests.Dialogs._shown(() => report = vReports._loadMultiReportA5toA4(files)));
            Assert.Equal(2, report.Pages.Count);
            Assert.All(report.Pages, p => Assert.Contains(p.Bricks.OfType<ImageBrick>(), b => b.Image != null));
        }

        [Fact]
        public void CreateFilePdf_without_certificate_gives_the_unsigned_pdf()
        {
            string path = "", error = "", json = "";
            string pdf = IXVILIA.REPORT.Library.vPdf._createFilePDF(_settings(), _formType(1), null, _invoice(), _goods(), _unit(), new UserModel(), ref path, ref error, ref json);
            Assert.Equal("", error);
            Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(pdf), 0, 4));
            Assert.True(File.Exists(path));
        }

        [Fact]
        public void LoadInvoiceReport_renders_a_received_invoice_from_the_view_layout()
        {
            InvoiceBuyModel invoice = new InvoiceBuyModel { C_TEMPLATE_CODE = "03XKNB0/001", C_INVOICE_SERIES = "AA/24E", C_INVOICE_NUMBER = 45, C_SELLER_LEGAL_NAME = "NHÀ CUNG CẤP A" };
            List<GoodsRelateInvoiceBuyModel> goods = new List<GoodsRelateInvoiceBuyModel> { new GoodsRelateInvoiceBuyModel { C_GOODS_NAME = "Giấy in" } };
            // The view layouts ship beside the program; here the program's start-up folder is the test runner's.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataFiles", "Templace", "FormType", "TemptView", "03XKNB0.repx"), Publib.PathDataFilesTemptView + "03XKNB0.repx", true);
            XtraReport report = vReports._loadInvoiceReport(_settings(), invoice, goods, _unit());
            Assert.Contains("Giấy in", _texts(report));
        }

        [Fact]
        public void Received_invoice_prints_the_5_percent_payment_of_lines_without_tax_amounts()
        {
            InvoiceBuyModel invoice = new InvoiceBuyModel { C_TEMPLATE_CODE = "01GTKT0/001", C_INVOICE_SERIES = "AA/24E", C_INVOICE_NUMBER = 46, C_SELLER_LEGAL_NAME = "NHÀ CUNG CẤP A" };
            List<GoodsRelateInvoiceBuyModel> goods = new List<GoodsRelateInvoiceBuyModel> { new GoodsRelateInvoiceBuyModel { C_GOODS_NAME = "Giấy in", C_VAT = 5, C_MONEY = 1000000 } };
            Hoadon hd = new Hoadon();
            vReports.CreateDataInvoiceBuy(_settings(), invoice, goods, ref hd, _unit());
            objGoodsRelateInvoice row = (objGoodsRelateInvoice)((Sanpham)hd.Products[0]).OrderDetails[0];
            Assert.Equal(ConvertObject._convertDecimalDisplayInvoice("vi-VN", 1000000m, 0), row.TIEN_THANH_TOAN_GTGT5);
        }

        [Fact]
        public void JsonInvoiceConvertToWeb_carries_the_form_and_the_goods()
        {
            string json = vReports._jsonInvoiceConvertToWeb(_settings(), _unit(), new UserModel(), _invoice(), _goods(), "", "", "", _formType(1), false);
            Assert.Contains("02GTTT0/001", json);
            Assert.Contains("Bút bi", json);
        }

        [Fact]
        public void CreateFilePdf_with_the_test_certificate_gives_a_signed_pdf()
        {
            // The signer of .ci/testcert.sh (bin/testcert), as the signing tests find it.
            string dir = new[] { "testcert", "../testcert" }.Select(d => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, d)).First(d => File.Exists(Path.Combine(d, "signer.pfx")));
            var cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(Path.Combine(dir, "signer.pfx"), "test", System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable);
            string path = "", error = "", json = "";
            string pdf = IXVILIA.REPORT.Library.vPdf._createFilePDF(_settings(), _formType(1), cert, _invoice(), _goods(), _unit(), new UserModel(), ref path, ref error, ref json);
            Assert.Equal("", error);
            Assert.Contains("/ByteRange", System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(pdf)));
        }

        [Fact]
        public void Copy_round_trips_the_layout_and_renders_it()
        {
            XtraReport copy = vReports._copy(new GTTT002_MultiPages());
            Assert.NotNull(copy.FindControl("pnCKS", true));
            Assert.Single(copy.Pages);
        }

        [Fact]
        public void PreviewReport_opens_the_preview_with_the_print_handler()
        {
            XtraReport report = _load(1, out _);
            vReports._previewReport(_settings(), report, new UserModel(), _unit(), new List<InvoiceModel> { _invoice() }, false, _formType(1));
            System.Windows.Forms.Form preview = System.Windows.Forms.Application.OpenForms["ReportPreviewForm"];
            Assert.NotNull(preview);
            preview.Close();
        }

        [Fact]
        public void Designer_save_hook_takes_save_and_writes_the_layout()
        {
            string path = Path.Combine(Path.GetTempPath(), "report-tests-design.repx");
            XRDesignPanel panel = new XRDesignPanel();
            panel.OpenReport(new GTTT002_MultiPages());
            vEditReport.SaveCommandHandler handler = new vEditReport.SaveCommandHandler(panel.Report, path, panel);
            bool useNext = true;
            Assert.True(handler.CanHandleCommand(ReportCommand.SaveFile, ref useNext));
            Assert.False(handler.CanHandleCommand(ReportCommand.OpenFile, ref useNext));
            handler.HandleCommand(ReportCommand.SaveFile, null);
            Assert.Equal(ReportState.Saved, panel.ReportState);
            Assert.NotNull(XtraReport.FromFile(path, true).FindControl("xrPageInfo1", true));
        }
    }
}
