using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using InvoiceApi;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SocketServer.Tests
{
    /// <summary>The invoicing API stand-in on a free port (its account lists the given serials) and a program pointed at it.</summary>
    public class InvoiceSetup : IDisposable
    {
        public readonly ToolInvoices Api;
        public readonly SignaturesProgram Program;
        readonly HttpListener _listener;
        static readonly object _lock = new object();

        public InvoiceSetup() : this(File.ReadAllText(Path.Combine(SignaturesProgram.CertDir, "signer.serial")).Trim()) { }

        protected InvoiceSetup(string serials)
        {
            // the OCSP responder the test certificate names (the signing tests may have it up already)
            lock (_lock)
                try { new TcpClient("127.0.0.1", 18080).Close(); }
                catch (SocketException) { new PkiServer.Server(SignaturesProgram.CertDir).Start(18080); }
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Api = new ToolInvoices(Path.Combine(Path.GetTempPath(), "inv" + port), "tool", "secret", serials);
            _listener = Api.Start(port);
            Program = new SignaturesProgram("http://127.0.0.1:1/", $"http://127.0.0.1:{port}/");
        }

        public void Dispose()
        {
            Program.Dispose();
            _listener.Stop();
        }
    }

    public class NoCertificateSetup : InvoiceSetup
    {
        public NoCertificateSetup() : base("0BAD") { }
    }

    public class InvoiceTests : IClassFixture<InvoiceSetup>
    {
        readonly InvoiceSetup _s;
        public InvoiceTests(InvoiceSetup s) { _s = s; }

        [Fact]
        public void IssueThenCancel_StoreSignedInvoices()
        {
            JObject issued = JObject.Parse(_s.Program.Ask("{\"SvcName\":\"efyvn_exportInvoice\",\"UserName\":\"tool\",\"Pass\":\"secret\",\"data\":{\"Ten\":\"Cong ty A\",\"TgTTTBSo\":\"1100000\"}}"));
            Assert.Equal("success", (string)issued["status"]);
            ToolInvoices.Invoice inv = _s.Api.Invoices[(string)issued["data"]["id"]];
            Assert.Equal("issued", inv.Status);
            Assert.Contains("<TgTTTBSo>1100000</TgTTTBSo>", inv.SignedXml);

            JObject cancelled = JObject.Parse(_s.Program.Ask("{\"SvcName\":\"efyvn_cancelInvoice\",\"UserName\":\"tool\",\"Pass\":\"secret\",\"data\":{\"id\":\"" + inv.Id + "\",\"destroy_reason\":\"Sai thông tin\"}}"));
            Assert.Equal("success", (string)cancelled["status"]);
            Assert.Equal("cancelled", inv.Status);
            Assert.Equal("Sai thông tin", inv.DestroyReason);
            Assert.Contains("Signature", inv.CancelXml);
        }

        // an invoice dated after the certificate's end is refused before signing
        [Fact]
        public void InvoiceDatedAfterCertificate_IsRefused()
        {
            JObject r = JObject.Parse(_s.Program.Ask("{\"SvcName\":\"efyvn_exportInvoice\",\"UserName\":\"tool\",\"Pass\":\"secret\",\"data\":{\"Ten\":\"A\",\"invoice_date\":\"2099-01-01\"}}"));
            Assert.Equal("error", (string)(r["status"] ?? r["Status"]));
            Assert.Contains("hết hạn", (string)(r["Description"] ?? r["message"]));
        }
    }

    public class InvoiceMistakeTests : IClassFixture<NoCertificateSetup>
    {
        readonly InvoiceSetup _s;
        public InvoiceMistakeTests(NoCertificateSetup s) { _s = s; }

        [Theory]
        // the API's own error answer is forwarded unchanged
        [InlineData("\"UserName\":\"tool\",\"Pass\":\"secret\"", "message", "Dữ liệu hóa đơn không được để trống")]
        // no certificate in the store with a serial the API lists
        [InlineData("\"UserName\":\"tool\",\"Pass\":\"secret\",\"data\":{\"Ten\":\"A\"}", "Description", "Không tìm thấy chứng thư số 0BAD!")]
        [InlineData("\"UserName\":\"tool\",\"Pass\":\"sai\",\"data\":{\"Ten\":\"A\"}", "Description", "(401) Unauthorized")]
        public void Mistakes_AreAnswered(string fields, string key, string text)
        {
            JObject r = JObject.Parse(_s.Program.Ask("{\"SvcName\":\"efyvn_exportInvoice\"," + fields + "}"));
            Assert.Equal("error", (string)(r["status"] ?? r["Status"]));
            Assert.Contains(text, (string)r[key]);
        }
    }
}
