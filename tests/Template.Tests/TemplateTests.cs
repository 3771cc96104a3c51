using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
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

        /// <summary>Changes the HTML inside the request's base64 template.</summary>
        internal static void _changeHtml(JObject req, Func<string, string> change)
        {
            JObject raw = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String((string)req["data"]["template"]["content"])));
            raw["html"] = change((string)raw["html"]);
            req["data"]["template"]["content"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(raw.ToString()));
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

        // Multi-line cells (the goods name and a pre-line journey column) keep the table script whole, line breaks as breaks.
        [Fact]
        public void MultiLineCellsShowInTheTable()
        {
            JObject req = _request(r =>
            {
                _changeHtml(r, html => html.Replace("<th class=\"columnThanhTien\">", "<th class=\"columnTenHanhTrinh\">Hành trình</th><th class=\"columnThanhTien\">"));
                r["data"]["item"][0]["order"][0]["item_name"] = "Hàng 1\nloại A";
                r["data"]["item"][0]["order"][0]["journey_name"] = "Hà Nội\nHải Phòng";
            });
            using (var pdf = _pdf(_call(new ViewTemplate(), "selvitia_previewInvoiceHtml", req)))
            {
                string text = string.Join(" ", pdf.GetPage(1).GetWords().Select(w => w.Text));
                Assert.Contains("Hải Phòng", text);
                Assert.Contains("loại A", text);
                Assert.DoesNotContain("\\", text);
            }
        }

        // In view mode a numeric VAT rate leaves the VAT total written where the template has no rate cell.
        [Theory]
        [InlineData("efyvn_previewInvoiceHtmlForSeries")]
        [InlineData("selvitia_Test")]
        public void VatTotalShowsWithoutRateCell(string method)
        {
            JObject req = _request(r =>
            {
                _changeHtml(r, html => html.Replace("</table>", "</table>\n<div>Tiền thuế GTGT: <span class=\"total-amount-vat\"></span></div>"));
                r["data"]["item"][0]["invoice"]["vat_percentage"] = "10";
                r["data"]["item"][0]["invoice"]["total_amount_vat"] = "200";
            });
            using (var pdf = _pdf(_call(new ViewTemplate(), method, req)))
                Assert.Contains("GTGT: 200", string.Join(" ", pdf.GetPage(1).GetWords().Select(w => w.Text)));
        }

        // HTML output is the page the PDF is made from: the template with the script that fills in the request's values.
        [Theory]
        [InlineData("selvitia_previewInvoiceHtml", "Khách B")]
        [InlineData("efyvn_previewInvoiceHtmlForSeries", "Khách B")]
        [InlineData("selvitia_Test", "Khách B")]
        [InlineData("efyvn_previewVoucherHtml", "Công ty A")]
        [InlineData("efyvn_previewDeliveryBillHtml", "Khách B")]
        public void HtmlPreviewCarriesRequestValues(string method, string shown)
        {
            JObject reply = _call(new ViewTemplate(), method, _request(r => r["data"]["template"]["extension_file"] = "HTML"));
            Assert.Equal("success", (string)reply["status"]);
            Assert.Contains(shown, Encoding.UTF8.GetString(Convert.FromBase64String((string)reply["message"])));
        }

        [Fact]
        public void VoucherPreviewGivesPng()
        {
            JObject reply = _call(new ViewTemplate(), "efyvn_previewVoucherHtml", _request(r => r["data"]["template"]["extension_file"] = "PNG"));
            Assert.Equal("success", (string)reply["status"]);
            using (var img = Image.FromStream(new MemoryStream(Convert.FromBase64String((string)reply["message"]))))
                Assert.Equal(794, img.Width);
        }

        // An image holds every page, one below the other: two invoices give an image two A4 pages high.
        [Theory]
        [InlineData("selvitia_previewInvoiceHtml")]
        [InlineData("efyvn_previewInvoiceHtmlForSeries")]
        [InlineData("selvitia_Test")]
        [InlineData("efyvn_previewVoucherHtml")]
        [InlineData("efyvn_previewDeliveryBillHtml")]
        public void ImagePreviewHoldsEveryPage(string method)
        {
            JObject reply = _call(new ViewTemplate(), method, _request(r =>
            {
                r["data"]["template"]["extension_file"] = "PNG";
                ((JArray)r["data"]["item"]).Add(r["data"]["item"][0].DeepClone());
            }));
            Assert.True((string)reply["status"] == "success", (string)reply["message"]);
            using (var img = Image.FromStream(new MemoryStream(Convert.FromBase64String((string)reply["message"]))))
                Assert.Equal(2 * 1123, img.Height);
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

        // An apostrophe in the buyer's signer, the exporter, the seller's name or signer (a voucher's too) or the buyer's bank, a line break in the buyer's phone or a quote in a goods line's lot or engine number shows as written.
        [Theory]
        [InlineData("selvitia_Test", "customer", "sign_name", "Công ty O'Neil", "O'Neil")]
        [InlineData("selvitia_previewInvoiceHtml", "customer", "sign_name", "Công ty O'Neil", "O'Neil")]
        [InlineData("selvitia_Test", "customer", "tel", "0912345678\n0243456789", "0243456789")]
        [InlineData("selvitia_Test", "order", "lot", "Lô \"A12\"", "\"A12\"")]
        [InlineData("selvitia_Test", "seler", "name", "Công ty O'Neil", "O'Neil")]
        [InlineData("selvitia_Test", "customer", "bank_name", "Ngân hàng O'Neil", "O'Neil")]
        [InlineData("selvitia_Test", "order", "engine_number", "Máy \"K12\"", "\"K12\"")]
        [InlineData("selvitia_previewInvoiceHtml", "invoice", "export_storekeeper_name", "Ông O'Neil", "O'Neil")]
        [InlineData("efyvn_previewVoucherHtml", "seler", "name", "Công ty O'Neil", "O'Neil")]
        [InlineData("efyvn_previewVoucherHtml", "seler", "sign_name", "Bà O'Neil", "O'Neil")]
        public void QuotedBuyerAndGoodsValuesShow(string method, string part, string field, string value, string shown)
        {
            JObject req = _request(r =>
            {
                _changeHtml(r, html => html.Replace("</table>", "</table>\n<div><span class=\"NgayHD\"></span><span class=\"ThangHD\"></span><span class=\"NamHD\"></span></div>"
                    + "<div>Người mua ký: <span class=\"seler-sign-name-buyer\"></span></div><div>Điện thoại: <span class=\"value-11111121-549a-01ea-e507-cc7b0ab28a69\"></span></div>"
                    + "<div>Tài khoản: <span class=\"value-d0f2a367-8ca8-006a-eb0c-cf3261f00a1c\"></span></div><div>Người xuất: <span class=\"exporter-sign-name\"></span></div><div>Người bán ký: <span class=\"seler-sign-name\"></span></div>")
                    .Replace("<th class=\"columnThanhTien\">", "<th class=\"name-2a783984-576d-c322-7843-bdacf97ac189\">Số lô</th><th class=\"columnSoMay\">Số máy</th><th class=\"columnThanhTien\">"));
                r["data"]["template"]["invoice_template"] = "0";
                r["data"]["template"]["is_view_signature"] = "1";
                r["data"]["item"][0]["customer"]["sign_date"] = "18/12/2026";
                (part == "order" ? r["data"]["item"][0]["order"][0] : r["data"]["item"][0][part])[field] = value;
            });
            using (var pdf = _pdf(_call(new ViewTemplate(), method, req)))
                Assert.Contains(shown, string.Join(" ", pdf.GetPage(1).GetWords().Select(w => w.Text)));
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
