// Tests of the 007 library's job groups (through its own public calls) and of the rules they rest on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Signer;
using Xunit;

namespace Lib.Tests
{
    public partial class LibTests
    {
        static objSettings _settings(string url = "", string user = "0100000000", string pass = "pw") => new objSettings
        {
            _oSystemPara = new objSystemPara { IsReadMoneyFour = true },
            _oConnectionType = new objConnectionType { ConnectionType = "MySqlServer" },
            _oServerConfigHoaDon = new objServerConfig { Url = url, UserName = user, Pass = pass, IsNotShowLogin = true },
        };

        static string _testCertPath()
        {
            for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "testcert", "signer.pfx"))) return Path.Combine(d.FullName, "testcert", "signer.pfx");
            throw new FileNotFoundException("bin/testcert/signer.pfx (run .ci/testcert.sh)");
        }

        static string _testCertPass => Environment.GetEnvironmentVariable("TESTCERT_PASS") ?? "test";

        static X509Certificate2 _testCert() => new X509Certificate2(_testCertPath(), _testCertPass, X509KeyStorageFlags.Exportable);

        static int _freePort() { var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0); l.Start(); int p = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop(); return p; }

        // Money in words (Publib._docTienBangChu): groups, "linh", "mốt", "lăm", "tư", negatives, "nghìn tỷ".
        [Theory]
        [InlineData(21, true, "hai mươi mốt")]
        [InlineData(105, true, "một trăm linh năm")]
        [InlineData(1005, true, "một nghìn không trăm linh năm")]
        [InlineData(-15, true, "Âm mười lăm")]
        [InlineData(24, false, "hai mươi tư")]
        [InlineData(24, true, "hai mươi bốn")]
        [InlineData(1000000000000, true, "một nghìn tỷ")]
        public void MoneyInWords(long amount, bool readFour, string words)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            var s = _settings();
            s._oSystemPara.IsReadMoneyFour = readFour;
            Assert.Equal(words, Publib._docTienBangChu(amount, s));
        }

        // Number display (ConvertObject): fixed digits vs. trimmed digits, rounding half away from zero, culture.
        [Theory]
        [InlineData("", 1234.5, 2, "1,234.50", "1,234.5")]
        [InlineData("", 2.5, 0, "3", "3")]
        [InlineData("vi-VN", 1234.565, 2, "1.234,57", "1.234,57")]
        public void NumberDisplay(string culture, double value, int digits, string n, string display)
        {
            Assert.Equal(n, ConvertObject._convertDecimalToStringN(culture, (decimal)value, digits));
            Assert.Equal(display, ConvertObject._convertDecimalDisplayInvoice(culture, (decimal)value, digits));
        }

        // Line totals (vChargeMoney._chargeMoneyItem): money, discount, VAT and payment, and the NQ43 80% payment.
        [Theory]
        [InlineData(false, 29700)]
        [InlineData(true, 23760)]
        public void LineTotals(bool nq43, decimal payment)
        {
            var line = new GoodsRelateInvoiceModel { C_NUMBER = 3, C_PRICE = 10000, C_DISCOUNT = 10, C_VAT = 10 };
            var r = vChargeMoney._chargeMoneyItem(new List<GoodsRelateInvoiceModel> { line }, "VND", false, new InvoiceModel(), _settings(), false, nq43).Single();
            Assert.Equal(30000m, r.C_MONEY);
            Assert.Equal(3000m, r.C_TOTAL_DISCOUNT);
            Assert.Equal(2700m, r.C_TOTAL_VAT);
            Assert.Equal(payment, r.C_TOTAL_PAYMENT);
        }

        // Purchase line totals (vChargeMoney._chargeMoneyItemInvoiceBuy): the payment is this line's money less discount plus VAT.
        [Fact]
        public void PurchaseLineTotals()
        {
            var line = new GoodsRelateInvoiceBuyModel { C_NUMBER = 3, C_PRICE = 200, C_DISCOUNT = 10, C_VAT = 10 };
            var r = vChargeMoney._chargeMoneyItemInvoiceBuy(new List<GoodsRelateInvoiceBuyModel> { line }, "VND", false, new InvoiceBuyModel(), _settings()).Single();
            Assert.Equal(594m, r.C_TOTAL_PAYMENT);
        }

        // Invoice totals (vChargeMoney._chargeMoneyInvoice): sums by VAT rate, discount lines subtract.
        [Fact]
        public void InvoiceTotals()
        {
            var s = _settings();
            s._oSystemPara.IsNotTotalVat = true;
            var lines = new List<GoodsRelateInvoiceModel>
            {
                new GoodsRelateInvoiceModel { C_MONEY = 1000, C_VAT = 10, C_TOTAL_VAT = 100, C_TOTAL_PAYMENT = 1100 },
                new GoodsRelateInvoiceModel { C_MONEY = 200, C_VAT = 5, C_TOTAL_VAT = 10, C_TOTAL_PAYMENT = 210 },
                new GoodsRelateInvoiceModel { C_MONEY = 100, C_VAT = 10, C_TOTAL_VAT = 10, C_TOTAL_PAYMENT = 110, IsDisCount = true },
            };
            var inv = vChargeMoney._chargeMoneyInvoice(lines, new InvoiceModel(), s, "VND");
            Assert.Equal(1100m, inv.C_TOTAL);
            Assert.Equal(10m, inv.C_TOTAL_VAT5);
            Assert.Equal(90m, inv.C_TOTAL_VAT10);
            Assert.Equal(1200m, inv.C_TOTAL_PAYMENT);
        }

        // XML ⇄ objects (Xml._createXML / _createListObject) keep text with & and ' and typed fields.
        [Fact]
        public void XmlRoundTrip()
        {
            var p = new objProxyClient { IsUsProxy = true, AddressProxy = "a&b'c", PortProxy = "3128", UserName = "Nguyễn" };
            XmlDocument doc = Xml._createXML(new List<objProxyClient> { p }, Xml._pathRootXml);
            var back = Xml._createListObject(doc.InnerXml, new objProxyClient(), Xml._pathRootXml).Single();
            Assert.True(back.IsUsProxy);
            Assert.Equal(p.AddressProxy, back.AddressProxy);
            Assert.Equal(p.UserName, back.UserName);
        }

        // Stored secrets and compressed texts (Security) come back as they went in.
        [Fact]
        public void SecurityRoundTrips()
        {
            Assert.Equal("mật khẩu", Security._decrypt(Security._encrypt("mật khẩu", true), true));
            Assert.Equal("mật khẩu", Security._decrypt(Security._encrypt("mật khẩu", false), false));
            Assert.Equal("thông báo & nội dung", Security._decodeBase64Zlib(Security._zipBase64Encode("thông báo & nội dung")));
            Assert.Equal("user:pass", Security._base64Decode(Security._base64Encode("user:pass")));
        }

        // Web API calls (vAPI._putData) against the local stand-in: a reply, the error reply, an HTTP error.
        [Fact]
        public void ApiCallsAndErrors()
        {
            int port = _freePort();
            var listener = InvoiceApi.Server.Start(port);
            try
            {
                string url = "http://127.0.0.1:" + port + "/api/";
                Assert.Contains("\"status\":\"success\"", vAPI._putData(_settings(url), "POST", "layThoiGian", "{}", false));
                string err = vAPI._putData(_settings(url, pass: ""), "POST", "layThoiGian", "{}", false);
                Assert.Contains("\"code\":\"400\"", err);
                var ex = Assert.Throws<WebException>(() => vAPI._putData(_settings(url), "POST", "khongCo", "{}", false));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)ex.Response).StatusCode);
                // Server time when asked for, the local clock when the server can't be reached.
                Assert.InRange(vDateTime._getDateTime(_settings(url), true), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
                Assert.InRange(vDateTime._getDateTime(_settings("http://127.0.0.1:1/"), true), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            }
            finally { listener.Stop(); }
        }

        // Sign-in (vAPI._dangNhapTaiKhoan) against the stand-in: a token, or the service's error code.
        [Theory]
        [InlineData("pw", "success", null)]
        [InlineData("", "error", "VE005")]
        public void SignIn(string pass, string status, string code)
        {
            int port = _freePort();
            var listener = InvoiceApi.Server.Start(port);
            try
            {
                var s = _settings("", "0100000000", pass);
                s._oServerConfigVan = new objServerConfig { Url = "http://127.0.0.1:" + port + "/van/" };
                var r = vAPI._dangNhapTaiKhoan(s, false);
                Assert.Equal(status, r.status);
                Assert.Equal(code, r.code == "200" ? null : r.code);
                Assert.Equal(status == "success", !string.IsNullOrEmpty(r.data?.jwt_token));
            }
            finally { listener.Stop(); }
        }

        // Files: zip and unzip (Files._addFileToZip / _unFileZip).
        [Fact]
        public void ZipRoundTrip()
        {
            string dir = Path.Combine(Path.GetTempPath(), "libtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string f = Path.Combine(dir, "a.txt"), outDir = Path.Combine(dir, "out");
            File.WriteAllText(f, "hóa đơn");
            Files._addFileToZip(f, Path.Combine(dir, "a"));   // saved as a_<time>.zip
            Assert.True(Files._unFileZip(Directory.GetFiles(dir, "a_*.zip").Single(), outDir));
            Assert.Equal("hóa đơn", File.ReadAllText(Path.Combine(outDir, "a.txt")));
        }

        // XML invoice signing (Xml.Sign_Enveloped_HD) gives a signature that verifies.
        [Fact]
        public void XmlInvoiceSigning()
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml("<inv:transaction xmlns:inv=\"http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1\"><inv:invoices><inv:invoice id=\"data\"><inv:total>100</inv:total></inv:invoice></inv:invoices></inv:transaction>");
            var signed = Xml.Sign_Enveloped_HD(new objConnectionType { ConnectionType = "MySqlServer" }, DateTime.Now, doc, _testCert(), "//inv:transaction/inv:invoices/inv:invoice");
            var sig = signed.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#").Cast<XmlElement>().Single();
            var sx = new System.Security.Cryptography.Xml.SignedXml(signed);
            sx.LoadXml(sig);
            Assert.True(sx.CheckSignature());
        }

        // Remote signing: through the signing service (vRemoteSigning, stand-in in InvoiceApi) and the HSM client (CAG360 stand-in).
        [Fact]
        public void RemoteAndHsmSigning()
        {
            int port = _freePort();
            var listener = InvoiceApi.Server.Start(port);
            try
            {
                var s = _settings();
                s.MST = "0100000000";
                s._oServerConfigRS = new objServerConfig { Url = "http://127.0.0.1:" + port + "/rs/", UserName = "u", Pass = "p" };
                var doc = vRemoteSigning._signXml(s, Security._base64Encode("<inv id=\"data\">1</inv>"));
                Assert.Equal("seller", ((XmlElement)doc.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0]).GetAttribute("Id"));
            }
            finally { listener.Stop(); }

            var hs = _settings();
            hs.PathFileTempt = Path.Combine(Path.GetTempPath(), "libtest-" + Guid.NewGuid().ToString("N")) + "/";
            hs._oSystemPara._objHsmMini = new objHsmMini { PathServer = "http://127.0.0.1:1/", PathFileP12 = _testCertPath(), PasswordP12 = _testCertPass, UserNameNCC = "u", PasswordNCC = "p" };
            var x = new XmlDocument();
            x.LoadXml("<inv:transaction xmlns:inv=\"http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1\"><inv:invoices><inv:invoice id=\"data\"/></inv:invoices></inv:transaction>");
            var err = new vAPI.OutputData.dataOutError();
            string signedB64 = Xml.Sign_By_HsmMini(hs, x, new FormTypeModel { C_INVOICE_FORM = "E" }, new InvoiceModel { C_INVOICE_DATE = DateTime.Now }, ref err);
            Assert.Contains("<SignatureValue>", Security._base64Decode(signedB64));
        }

        // PDF signing (DocumentSigner) and the verification Publib._isCheckVerifyFile uses.
        [Fact]
        public void PdfSignAndVerify()
        {
            string dir = Path.Combine(Path.GetTempPath(), "libtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string pdf = Path.Combine(dir, "a.pdf"), signedPdf = Path.Combine(dir, "a_signed.pdf");
            using (var fs = File.Create(pdf))
            {
                var d = new iTextSharp.text.Document();
                iTextSharp.text.pdf.PdfWriter.GetInstance(d, fs);
                d.Open(); d.Add(new iTextSharp.text.Paragraph("invoice")); d.Close();
            }
            var cert = _testCert();
            Assert.False(Publib._isCheckVerifyFile(pdf));
            DocumentSigner.For(pdf).Sign(pdf, signedPdf, cert, DateTime.Now, null);
            Assert.True(Publib._isCheckVerifyFile(signedPdf, cert.GetSerialNumberString()));
            Assert.False(Publib._isCheckVerifyFile(signedPdf, "01"));
        }

        // Report page helpers (Publib._createReport): pages appended, each part numbered over its own pages.
        [Fact]
        public void ReportPagesMerge()
        {
            DevExpress.XtraReports.UI.XtraReport _part()
            {
                var r = new DevExpress.XtraReports.UI.XtraReport();
                var footer = new DevExpress.XtraReports.UI.PageFooterBand();
                footer.Controls.Add(new DevExpress.XtraReports.UI.XRPageInfo());
                r.Bands.Add(new DevExpress.XtraReports.UI.DetailBand());
                r.Bands.Add(footer);
                r.CreateDocument();
                return r;
            }
            DevExpress.XtraReports.UI.XtraReport parent = null;
            Publib._createReport(true, 1, ref parent, _part());
            Publib._createReport(true, 2, ref parent, _part());
            Assert.Equal(2, parent.Pages.Count);
            var formats = parent.Pages.Select(p => p.OfType<DevExpress.XtraPrinting.PageInfoTextBrick>().Single().Format).ToList();
            Assert.Equal(new[] { " trang {0}/1", " trang 1/1" }, formats);
        }

        // Dropdown data from the shipped lists, and machine info.
        [Fact]
        public void ListsAndMachineInfo()
        {
            var forms = Xml._xmlReadListXML(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xml", "XmlData", "DM_HINH_THUC_HOA_DON.xml"));
            Assert.Contains(forms, f => f.C_CODE == "E");
            Assert.False(string.IsNullOrEmpty(vLogs._getComputerName()));
        }

        // Search criteria are copied field by field.
        [Fact]
        public void FindInvoiceClone()
        {
            var f = new IXVILIA.LIB.Find.FindInvoice { TuNgay = "01/01/2024" };
            Assert.Equal("01/01/2024", ((IXVILIA.LIB.Find.FindInvoice)f.Clone()).TuNgay);
        }
    }
}
