using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using IXVILIA.REPORT.GTTT.TT32.DN;
using IXVILIA.REPORT.Library;
using System.Drawing.Printing;
using Xunit;

// The test classes share one database: numbering two invoices at once deadlocks in GetNoInvoice, as the app never does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Report.Tests
{
    /// <summary>The report jobs that read the form release from the local MariaDB (schema IXVILIA.LIB/Database/ixvilia.sql).</summary>
    public class ReportDataTests
    {
        static objSettings _settings()
        {
            return new objSettings
            {
                _oConnectionType = new objConnectionType
                {
                    ConnectionType = "MySqlServer", ServerName = "127.0.0.1", Port = "3306", User = "ixvilia", Password = Security._encrypt("ixvilia", true),
                    DataBaseName = "ixvilia-ihoadon-0101234567", DataBaseFileName = "ixvilia-ihoadon-file-0101234567"
                },
                _oServerConfigHoaDon = new objServerConfig { UserName = "0101234567" },
                _oSystemPara = new objSystemPara(),
                PathFileTempt = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "report-tests"),
                PathFileXml = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xml", "XmlData") + "/",
            };
        }

        /// <summary>Stores a form type with the layout, its release and a unit if there is none, and gives the form type and n invoices of that release.</summary>
        static FormTypeModel _store(objSettings s, XtraReport layout, int n, out List<InvoiceModel> invoices)
        {
            string id = Guid.NewGuid().ToString();
            FormTypeModel form = new FormTypeModel { PK_FORM_TYPE = id, C_INVOICE_TYPE = "02GTTT", C_NUMBER_FORM = "02GTTT0/001", C_SYMBOL = "AA/24E", C_CREATE_DATE = DateTime.Now, C_IS_MULTI_VAT = "false", C_FORM_FILE = Convert.ToBase64String(Publib.GetBuffer(layout)) };
            Assert.True(FormTypeModel._update(s, form, false));
            Assert.True(FormReleaseModel._update(s, new FormReleaseModel { PK_FORM_RELEASE = id, FK_FORM_TYPE = id, C_FROM_NUMBER = 1, C_TO_NUMBER = 10, C_NUMBER_INVOICE_USED = 0, C_START_DATE = DateTime.Today, C_TAX_AUTHORITIES_STATUS = "DA_TB_THUE" }, false));
            if (UnitModel._loadData(s).Count == 0) Assert.True(UnitModel._update(s, new UnitModel { PK_UNIT = Guid.NewGuid().ToString(), C_TAX_CODE = "0101234567", C_NAME = "Đơn vị", C_FRIENDLY_NAME = "Công ty Thử" }, false));
            invoices = Enumerable.Range(1, n).Select(i => new InvoiceModel { PK_INVOICE = Guid.NewGuid().ToString(), FK_FORM_RELEASE = id, C_INVOICE_NUMBER = i, C_STATUS = "DA_XUAT", C_INVOICE_DATE = DateTime.Today }).ToList();
            return form;
        }

        static string _json(string releaseId, string crmId)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                data = new
                {
                    item = new[]
                    {
                        new
                        {
                            invoice = new { id = crmId, id_form_release = releaseId, invoice_date = DateTime.Today, adjustment_type = "1", id_user_name = "u1", user_name = "Người lập", total_payment = 11000m },
                            customer = new { unit_name = "Công ty Mua", address = "Hà Nội" },
                            order = new[] { new { item_name = "Bút bi", unit_name = "Cái", amount = 2m, price = 5000m, money = 10000m, vat_percentage = 10m, money_vat = 1000m } },
                        }
                    }
                }
            });
        }

        [Fact]
        public void CreateInv_stores_a_draft_invoice_from_crm_json()
        {
            objSettings s = _settings();
            FormTypeModel form = _store(s, new GTTT002_MultiPages(), 0, out _);
            string crmId = Guid.NewGuid().ToString();
            string result = vReports._createInv(s, _json(form.PK_FORM_TYPE, crmId));
            Assert.Contains("\"success\"", result);
            Assert.Equal("GHI_TAM", InvoiceModel._getInvoiceByIdCrm(s, crmId).C_STATUS);
        }

        // The issue jobs run up to the licence check, which stays in force: with no activated service package
        // the invoice is neither numbered nor issued.
        [Theory]
        [InlineData("_createInvWaitSign")]
        [InlineData("_exportInvoice")]
        [InlineData("_exportAutoInv")]
        public void Issue_jobs_refuse_without_an_active_service_package(string job)
        {
            objSettings s = _settings();
            FormTypeModel form = _store(s, new GTTT002_MultiPages(), 0, out _);
            string json = _json(form.PK_FORM_TYPE, Guid.NewGuid().ToString()), result;
            if (job == "_createInvWaitSign") result = vReports._createInvWaitSign(s, json, "");
            else if (job == "_exportInvoice") result = vReports._exportInvoice(s, json, "0101234567", "");
            else using (vTransaction t = new vTransaction(s)) result = vReports._exportAutoInv(s, t, json, "");
            Assert.Contains("Gói dịch vụ đăng ký đã hết hạn hoặc hết Số hóa đơn được xuất", result);
        }

        [Fact]
        public void Multi_report_merges_the_invoices_after_one_whose_form_type_is_not_listed()
        {
            objSettings s = _settings();
            FormTypeModel listed = _store(s, new GTTT002_MultiPages(), 1, out List<InvoiceModel> invoices);
            _store(s, new GTTT002_MultiPages(), 1, out List<InvoiceModel> unlisted);
            List<GoodsRelateInvoiceModel> goods = new List<GoodsRelateInvoiceModel> { new GoodsRelateInvoiceModel { C_GOODS_NAME = "Bút bi" } };
            XtraReport report = null;
            List<string> shown = Lib.Tests.Dialogs._shown(() => report = vReports._loadMultiReport(s, new List<FormTypeModel> { listed }, new UnitModel { C_FRIENDLY_NAME = "Công ty Thử", C_TAX_CODE = "0101234567" }, new UserModel(), unlisted.Concat(invoices).ToList(), goods, true, false));
            Assert.True(shown.Count == 0, string.Join("\n", shown));
            Assert.Single(report.Pages);
        }

        // A4 stays as merged; A5 is redrawn two pages to an A4 sheet (TestPT); for A6-to-A5 an A5 source stays and an
        // A5Transverse source comes back page by page in TestPT1; the view-PDF merge keeps the first invoice's report.
        [Theory]
        [InlineData("A5toA4", PaperKind.A4, 3, 3, PaperKind.A4)]
        [InlineData("A5toA4", PaperKind.A5, 3, 2, PaperKind.A4)]
        [InlineData("A6toA5", PaperKind.A5, 3, 3, PaperKind.A5)]
        [InlineData("A6toA5", PaperKind.A5Transverse, 2, 2, PaperKind.A5Transverse)]
        [InlineData("ViewPDF", PaperKind.A4, 2, 2, PaperKind.A4)]
        public void Multi_invoice_merge_and_paper_reflow(string job, PaperKind paper, int invoices, int pages, PaperKind result)
        {
            objSettings s = _settings();
            XtraReport layout = paper == PaperKind.A4 ? (XtraReport)new GTTT002_MultiPages() : new GTTT001_MultiPages { PaperKind = paper };
            List<FormTypeModel> forms = new List<FormTypeModel> { _store(s, layout, invoices, out List<InvoiceModel> list) };
            UnitModel unit = new UnitModel { C_FRIENDLY_NAME = "Công ty Thử", C_TAX_CODE = "0101234567" };
            List<GoodsRelateInvoiceModel> goods = new List<GoodsRelateInvoiceModel> { new GoodsRelateInvoiceModel { C_GOODS_NAME = "Bút bi" } };
            XtraReport report = job == "A5toA4" ? vReports._loadMultiReportA5toA4(s, forms, unit, new UserModel(), list, goods, true, false)
                : job == "A6toA5" ? vReports._loadMultiReportA6toA5(s, forms, unit, new UserModel(), list, goods, true, false)
                : vReports._loadMultiReportViewPDF(s, forms, unit, new UserModel(), list, goods, true, false);
            Assert.Equal(pages, report.Pages.Count);
            Assert.Equal(result, report.PaperKind);
        }
    }
}
