using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using VIEW.INVOICE.TEMPLATE;
using Xunit;
using Xunit.Abstractions;

// One call at a time, the draft first: in the test domain, once a preview has used HttpUtility.HtmlEncode, Mono's
// System.Web no longer reads the host's settings (App.config), and the draft needs UrlApiVan from them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Template.Tests.DraftFirst", "Template.Tests")]

namespace Template.Tests
{
    public class DraftFirst : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
            => collections.OrderBy(c => c.DisplayName.Contains(nameof(DraftTests)) ? 0 : 1);
    }

    /// <summary>The draft preview against the local API stand-in (App.config: UrlApiVan on 127.0.0.1:18091), its unit and template in data files.</summary>
    public class DraftTests
    {
        [Fact]
        public void DraftPreviewGivesPdfWithTheDraftsBuyer()
        {
            string dir = Path.Combine(Path.GetTempPath(), "invoiceapi-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "units"));
            Directory.CreateDirectory(Path.Combine(dir, "templates"));
            File.WriteAllText(Path.Combine(dir, "units", "0123456789.json"), "{\"tax_number\":\"0123456789\",\"name\":\"Đơn vị A\"}");
            File.WriteAllText(Path.Combine(dir, "templates", "0123456789.json"), new JArray(JObject.FromObject(new { id = "F1", invoice_form = "1", number_form = "1",
                symbol = "C26TAA", form_file = (string)RepxTests._request()["data"]["template"]["content"], create_date = "2026-12-01",
                unit_info = "<root><data_list><row><C_NAME>Đơn vị A</C_NAME><C_FRIENDLY_NAME>Người ký</C_FRIENDLY_NAME></row></data_list></root>" })).ToString());
            InvoiceApi.Server.DataFolder = dir;
            using (InvoiceApi.Server.Start(18091))
            {
                string draft = "{\"status\":\"success\",\"data\":{\"item\":[{\"invoice\":{\"invoice_date\":\"2026-12-18\"},\"customer\":{\"unit_name\":\"Công ty CP Bình Minh\"},\"order\":[{\"item_name\":\"Hàng 1\"}]}]}}";
                using (var pdf = TemplateTests._pdf(JObject.Parse(new ViewTemplate().efyvn_previewInvoiceDraft(draft, "s1"))))
                    Assert.Contains("Công ty CP Bình Minh", string.Join(" ", pdf.GetPage(1).GetWords().Select(w => w.Text)));
            }
            Directory.Delete(dir, true);
        }
    }
}
