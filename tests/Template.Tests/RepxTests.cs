using System;
using System.IO;
using System.Linq;
using System.Threading;
using DevExpress.XtraReports.UI;
using Newtonsoft.Json.Linq;
using VIEW.INVOICE.TEMPLATE;
using Xunit;

namespace Template.Tests
{
    /// <summary>The .repx previews, with a layout in the report stand-in's format: a title, the bound invoice number and buyer.</summary>
    public class RepxTests
    {
        internal static JObject _request(int rows = 1, float goodsHeight = 100)
        {
            var report = new XtraReport();
            var detail = new DetailBand { Name = "Detail" };
            detail.Controls.Add(new XRLabel { Name = "lblTitle", Text = "HÓA ĐƠN MẪU", SizeF = new System.Drawing.SizeF(300, 25) });
            var number = new XRLabel { Name = "lblSoHD", LocationF = new System.Drawing.PointF(0, 30) };
            number.DataBindings.Add(new XRBinding("Text", null, "SO_HD"));
            detail.Controls.Add(number);
            var buyer = new XRLabel { Name = "lblBuyer", LocationF = new System.Drawing.PointF(0, 60), SizeF = new System.Drawing.SizeF(300, 25) };
            buyer.DataBindings.Add(new XRBinding("Text", null, "TEN_DV_MUA"));
            detail.Controls.Add(buyer);
            var products = new DetailReportBand { Name = "DetailReport", DataMember = "Products" };
            var goods = new DetailReportBand { Name = "DetailReport1", DataMember = "Products.OrderDetails" };
            goods.Bands.Add(new DetailBand { Name = "DetailGoods", HeightF = goodsHeight });
            products.Bands.Add(goods);
            report.Bands.Add(detail);
            report.Bands.Add(products);
            using (var ms = new MemoryStream())
            {
                report.SaveLayout(ms);
                return TemplateTests._request(r =>
                {
                    r["data"]["template"]["content"] = Convert.ToBase64String(ms.ToArray());
                    r["data"]["item"][0]["order"] = new JArray(Enumerable.Range(1, rows).Select(i => new JObject { ["item_name"] = "Hàng " + i }));
                });
            }
        }

        [Theory]
        [InlineData("efyvn_previewInvoice")]
        [InlineData("efyvn_viewInvoiceParallel")]
        public void RepxPreviewGivesPdf(string method)
        {
            using (var pdf = TemplateTests._pdf(TemplateTests._call(new ViewTemplateRepx(), method, _request())))
                Assert.Contains("HÓA ĐƠN MẪU 0000012", string.Join(" ", pdf.GetPage(1).GetWords().Select(w => w.Text)));
        }

        [Theory]
        [InlineData(1, "success", "")]
        [InlineData(30, "error", "Hóa đơn bị tràn trang.")]
        public void OverflowCheckCountsPages(int rows, string status, string message)
        {
            JObject reply = TemplateTests._call(new ViewTemplateRepx(), "efyvn_overflowPageInvoice", _request(rows));
            Assert.Equal(status, (string)reply["status"]);
            Assert.Equal(message, (string)reply["message"]);
        }

        // Two invoices of one page each fit their pages.
        [Fact]
        public void OverflowCheckPassesOnePageInvoices()
        {
            JObject req = _request();
            req["data"]["item"] = new JArray(req["data"]["item"][0], req["data"]["item"][0]);
            Assert.Equal("success", (string)TemplateTests._call(new ViewTemplateRepx(), "efyvn_overflowPageInvoice", req)["status"]);
        }

        // A multi-page sample of three invoices, a page each whatever its sample rows, ends with their pages.
        [Theory]
        [InlineData("efyvn_previewInvoice")]
        [InlineData("efyvn_viewInvoiceParallel")]
        public void MultiPageSampleOfThreeInvoicesEnds(string method)
        {
            JObject req = _request(goodsHeight: 20);
            req["data"]["template"]["is_multi_pages"] = "1";
            req["data"]["item"] = new JArray(Enumerable.Repeat(req["data"]["item"][0], 3));
            JObject reply = null;
            var call = new Thread(() => reply = TemplateTests._call(new ViewTemplateRepx(), method, req)) { IsBackground = true };
            call.Start();
            Assert.True(call.Join(TimeSpan.FromSeconds(60)), "no reply within a minute");
            using (var pdf = TemplateTests._pdf(reply))
                Assert.Equal(3, pdf.NumberOfPages);
        }

        [Fact]
        public void EditTemplateReturnsChangedLayout()
        {
            JObject req = _request();
            req["data"]["template"]["watermark_text"] = "BẢN NHÁP";
            JObject reply = TemplateTests._call(new ViewTemplateRepx(), "efyvn_editTemplateInvoice", req);
            Assert.Equal("success", (string)reply["status"]);
            Assert.NotEqual("", (string)reply["template"]);
        }

        [Theory]
        [InlineData("..\\..\\..\\x")]
        [InlineData("../../../x")]
        public void SessionOutsideTheTempFolderIsRefused(string session)
        {
            Assert.Contains("Phiên làm việc không hợp lệ", (string)TemplateTests._call(new ViewTemplateRepx(), "efyvn_previewInvoice", _request(), session)["message"]);
            Assert.Equal("Dữ liệu đầu vào không hợp lệ", (string)TemplateTests._call(new ViewTemplate(), "efyvn_previewInvoiceDraft", _request(), session)["message"]);
        }
    }
}
