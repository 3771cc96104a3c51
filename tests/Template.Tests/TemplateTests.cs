using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UglyToad.PdfPig;
using VIEW.INVOICE.TEMPLATE;
using Xunit;

namespace Template.Tests
{
    /// <summary>The web host's part: a JSON request read from a file, handed to the named call by name.</summary>
    public class TemplateTests
    {
        static TemplateTests()
        {
            // Under Mono the test AppDomain's base folder lacks the trailing separator the code joins its file names to.
            var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(AppDomain.CurrentDomain);
            if (setup != null && !setup.ApplicationBase.EndsWith("/")) setup.ApplicationBase += "/";
        }

        internal static JObject _request(Action<JObject> change = null)
        {
            JObject req = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TemplateData", "request.json")));
            change?.Invoke(req);
            return req;
        }

        internal static JObject _call(object service, string method, JObject req, string session = "s1")
            => JObject.Parse((string)service.GetType().GetMethod(method).Invoke(service, new object[] { req.ToString(), session }));

        internal static UglyToad.PdfPig.PdfDocument _pdf(JObject reply)
        {
            Assert.True((string)reply["status"] == "success", (string)reply["message"]);
            return UglyToad.PdfPig.PdfDocument.Open(Convert.FromBase64String((string)reply["message"]));
        }

        // The template's scripts fill in the request's values (the page is laid out by wkhtmltopdf).
        [Theory]
        [InlineData("selvitia_previewInvoiceHtml")]
        [InlineData("efyvn_previewInvoiceHtmlForSeries")]
        [InlineData("selvitia_Test")]
        public void InvoiceHtmlPreviewShowsRequestValues(string method)
        {
            using (var pdf = _pdf(_call(new ViewTemplate(), method, _request())))
                Assert.Contains("Công ty A", string.Join(" ", pdf.GetPage(1).GetWords().Select(w => w.Text)));
        }

        [Fact]
        public void VoucherPreviewGivesPng()
        {
            JObject reply = _call(new ViewTemplate(), "efyvn_previewVoucherHtml", _request(r => r["data"]["template"]["extension_file"] = "PNG"));
            Assert.Equal("success", (string)reply["status"]);
            using (var img = Image.FromStream(new MemoryStream(Convert.FromBase64String((string)reply["message"]))))
                Assert.Equal(794, img.Width);
        }

        [Fact]
        public void DeliveryBillPreviewUsesShippedTemplate()
        {
            using (var pdf = _pdf(_call(new ViewTemplate(), "efyvn_previewDeliveryBillHtml", _request())))
                Assert.Contains("XUẤT KHO", string.Join(" ", pdf.GetPage(1).GetWords().Select(w => w.Text)));
        }

        [Theory]
        [InlineData("A4_DOC", 595, 842)]
        [InlineData("A4_NGANG", 842, 595)]
        [InlineData("A5_NGANG", 595, 420)]
        public void PaperSizeSetsPage(string paper, int width, int height)
        {
            using (var pdf = _pdf(_call(new ViewTemplate(), "selvitia_previewInvoiceHtml", _request(r => r["data"]["template"]["paper_size"] = paper))))
            {
                Assert.Equal(width, pdf.GetPage(1).Width, 0);
                Assert.Equal(height, pdf.GetPage(1).Height, 0);
            }
        }

        [Theory]
        [InlineData("number_form", "", "Mẫu số hóa đơn không được để trống")]
        [InlineData("symbol", "", "Ký hiệu hóa đơn không được để trống")]
        [InlineData("extension_file", "", "Định dạng file không được để trống")]
        [InlineData("extension_file", "DOC", "Định dạng file không hỗ trợ. Chỉ hỗ trợ: PDF | PNG | JPG")]
        public void InvalidTemplateIsRefused(string field, string value, string message)
        {
            JObject reply = _call(new ViewTemplate(), "selvitia_previewInvoiceHtml", _request(r => r["data"]["template"][field] = value));
            Assert.Equal("error", (string)reply["status"]);
            Assert.Equal(message, (string)reply["message"]);
        }

        [Fact]
        public void MalformedJsonIsRefused()
        {
            string reply = new ViewTemplate().efyvn_previewDeliveryBillHtml("{data:", "s1");
            Assert.StartsWith("Dữ liệu đầu vào không hợp lệ", (string)JObject.Parse(reply)["message"]);
        }
    }
}
