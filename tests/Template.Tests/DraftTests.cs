using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using VIEW.INVOICE.TEMPLATE;
using Xunit;

namespace Template.Tests
{
    /// <summary>The draft preview against the local API stand-in (App.config: UrlApiVan on 127.0.0.1:18091).</summary>
    public class DraftTests
    {
        [Fact]
        public void DraftPreviewGivesPdfFromTheUnitsNewestTemplate()
        {
            const string mst = "0123456789";
            InvoiceApi.Server.Units[mst] = JObject.FromObject(new { tax_number = mst, name = "Đơn vị A" });
            InvoiceApi.Server.Templates[mst] = new List<JObject> { JObject.FromObject(new { id = "F1", invoice_form = "1", number_form = "1", symbol = "C26TAA",
                form_file = (string)RepxTests._request()["data"]["template"]["content"], create_date = "2026-12-01",
                unit_info = "<root><data_list><row><C_NAME>Đơn vị A</C_NAME><C_FRIENDLY_NAME>Người ký</C_FRIENDLY_NAME></row></data_list></root>" }) };
            using (InvoiceApi.Server.Start(18091))
            {
                string draft = "{\"status\":\"success\",\"data\":{\"item\":[{\"invoice\":{\"invoice_date\":\"2026-12-18\"},\"customer\":{\"name\":\"Khách B\"},\"order\":[{\"item_name\":\"Hàng 1\"}]}]}}";
                using (var pdf = TemplateTests._pdf(JObject.Parse(new ViewTemplate().efyvn_previewInvoiceDraft(draft, "s1"))))
                    Assert.Contains("MẪU", pdf.GetPage(1).Text);
            }
        }
    }
}
