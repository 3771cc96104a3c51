using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using IXVILIA.Signer.Lib;
using Xunit;

namespace Signer.Tests
{
    /// <summary>Test certificates of .ci/testcert.sh (bin/testcert) and the local PkiServer on 127.0.0.1:18080.</summary>
    public class Pki
    {
        public static readonly string Dir = _find();
        private static readonly object _lock = new object();
        private static PkiServer.Server _server;

        private static string _find()
        {
            for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
                foreach (string c in new[] { Path.Combine(d.FullName, "testcert"), Path.Combine(d.FullName, "bin", "testcert") })
                    if (File.Exists(Path.Combine(c, "signer.pfx"))) return c;
            throw new FileNotFoundException("bin/testcert/signer.pfx: run .ci/testcert.sh");
        }

        public static X509Certificate2 Cert(string name) =>
            new X509Certificate2(Path.Combine(Dir, name + (name == "ca" ? ".cer" : ".pfx")), "test", X509KeyStorageFlags.Exportable);

        public static void Start()
        {
            lock (_lock)
                if (_server == null)
                {
                    _server = new PkiServer.Server(Dir);
                    try { _server.Start(18080); } catch (Exception ex) when (ex is System.Net.HttpListenerException || ex is System.Net.Sockets.SocketException) { } // already served by another test run
                }
        }
    }

    public class SignerTests
    {
        // Mono: once System.Web loads (AppConfig), this AppDomain's appSettings read empty, so BCTSignFile reads TSA_URL first.
        static SignerTests() => System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(wSigner.BCT.BCTSignFile).TypeHandle);

        const string Invoice = "<HDon><DLHDon Id=\"data\"><TTChung><SHDon>1</SHDon></TTChung><NDHDon><Ten>Cong ty A</Ten></NDHDon></DLHDon><DSCKS><NBan /></DSCKS></HDon>";

        static objFile Obj(string ext, string content) => new objFile { Extension = ext, Content = content, NodeSign = "/HDon/DSCKS/NBan", IdSigner = "data", Name = "f." + ext };

        // IHDTT78 signs #IdSigner (the data) and #TimeStamp; "" signs #data under the signature Id IdSigner.
        [Theory]
        [InlineData("IHDTT78", "data")]
        [InlineData("IHD", "")]
        [InlineData("BHXH", "")]
        [InlineData("", "seller")]
        public void SingServer_SignsXml_AndVerifyServerAcceptsIt(string appCode, string idSigner)
        {
            string name = "", err = "";
            objFile obj = Obj("xml", Convert.ToBase64String(Encoding.UTF8.GetBytes(Invoice)));
            obj.IdSigner = idSigner;
            string signed = wSigner.Signer.SingServer(Pki.Cert("signer"), DateTime.Now, appCode, obj, ref name, ref err);

            Assert.Equal("Nguyen Van Test", name);
            Assert.Contains("<SHDon>1</SHDon>", Encoding.UTF8.GetString(Convert.FromBase64String(signed)));
            string verify = wSigner.Signer.VerifyServer(signed, "xml");
            Assert.Contains("\"signatureStatus\":true", verify);
            Assert.Contains("\"serialNumber\":\"1000\"", verify);
            // With its chain embedded, the signer is still checked against its own signature and the CA is no signer.
            string xml = Encoding.UTF8.GetString(Convert.FromBase64String(signed)), ca = Convert.ToBase64String(Pki.Cert("ca").RawData);
            Assert.Equal(verify, wSigner.Signer.VerifyServer(Convert.ToBase64String(Encoding.UTF8.GetBytes(xml.Insert(xml.IndexOf("</X509Certificate>") + 18, "<X509Certificate>" + ca + "</X509Certificate>"))), "xml"));
        }

        [Fact]
        public void XmlSigner_TwoStepHashAndJoin_Verifies()
        {
            var input = new MemoryStream(Encoding.UTF8.GetBytes("<PhieuGNHS><Data>1</Data><CKyDTu /></PhieuGNHS>"));
            var output = new MemoryStream();

            wSigner.DocumentSigner.For("f.xml").Sign(input, output, Pki.Cert("signer"), DateTime.Now);

            Assert.Contains("\"signatureStatus\":true", wSigner.Signer.VerifyServer(Convert.ToBase64String(output.ToArray()), "xml"));
        }

        // As installed: the blank stamp image beside the program (the build copies it beside the tests) and <Fonts>/times.ttf (README).
        static objFile PdfObj()
        {
            foreach (string png in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataFiles", "Images")))
                File.Copy(png, Path.Combine(Publib.PathImage, Path.GetFileName(png)), true);
            string fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            if (!File.Exists(Path.Combine(fonts, "times.ttf")))
            {
                Directory.CreateDirectory(fonts);
                File.Copy("/usr/share/fonts/truetype/liberation2/LiberationSerif-Regular.ttf", Path.Combine(fonts, "times.ttf"));
            }
            var ms = new MemoryStream();
            var doc = new iTextSharp.text.Document();
            iTextSharp.text.pdf.PdfWriter.GetInstance(doc, ms);
            doc.Open(); doc.Add(new iTextSharp.text.Paragraph("Hoa don 1")); doc.Close();
            return Obj("pdf", Convert.ToBase64String(ms.ToArray()));
        }

        [Fact]
        public void SingServer_PdfStamp_ReadsInVietnamese_WithoutItextStatusLayer()
        {
            objFile obj = PdfObj();
            obj.SignedBy = "Phòng Kế toán";
            string name = "", err = "";
            DateTime date = DateTime.Now;

            byte[] signed = Convert.FromBase64String(wSigner.Signer.SingServer(Pki.Cert("signer"), date, "IHD", obj, ref name, ref err));

            // The page as a viewer draws it: the stamp's appearance flattened into the page.
            var flat = new MemoryStream();
            var stamper = new iTextSharp.text.pdf.PdfStamper(new iTextSharp.text.pdf.PdfReader(signed), flat) { FormFlattening = true };
            stamper.Close();
            string text = string.Join(" ", UglyToad.PdfPig.PdfDocument.Open(flat.ToArray()).GetPage(1).GetWords().Select(w => w.Text));
            Assert.Contains("Ký bởi: Phòng Kế toán Ngày ký: " + date.ToString("dd/MM/yyyy HH:mm:ss"), text);
            Assert.DoesNotContain("Not Verified", text);
        }

        [Fact]
        public void SingServer_SignsPdf_WithTimestampAndLtv_AndVerifyServerAcceptsIt()
        {
            Pki.Start();
            objFile obj = PdfObj();
            obj.isTimeStamp = "1"; obj.tsaCode = true; obj.isEnrichLT = "1";
            string name = "", err = "";

            string signed = wSigner.Signer.SingServer(Pki.Cert("signer"), DateTime.Now, "SOHOA", obj, ref name, ref err);

            var reader = new iTextSharp.text.pdf.PdfReader(Convert.FromBase64String(signed));
            Assert.True(reader.AcroFields.VerifySignature(reader.AcroFields.GetSignatureNames()[0]).VerifyTimestampImprint());
            Assert.NotNull(reader.Catalog.Get(new iTextSharp.text.pdf.PdfName("DSS")));
            // The DSS is a later revision that only adds validation data: the signature stays valid.
            Assert.Contains("\"signatureStatus\":true", wSigner.Signer.VerifyServer(signed, "pdf"));
        }

        // BHXH stamps "Ký bởi: <signer>" into the header of a PDF (no zip package) before signing it.
        [Fact]
        public void SingServer_BhxhPdf_StampsSignerNameInHeader()
        {
            objFile obj = PdfObj();
            string name = "", err = "";

            byte[] signed = Convert.FromBase64String(wSigner.Signer.SingServer(Pki.Cert("signer"), DateTime.Now, "BHXH", obj, ref name, ref err));

            string text = string.Join(" ", UglyToad.PdfPig.PdfDocument.Open(signed).GetPage(1).GetWords().Select(w => w.Text));
            Assert.Contains("Ký bởi: NGUYEN VAN TEST", text);
        }

        [Fact]
        public void VerifyXml_SingleSignature_Verifies()
        {
            string name = "", err = "";
            string signed = wSigner.Signer.SingServer(Pki.Cert("signer"), DateTime.Now, "IHDTT78", Obj("xml", Convert.ToBase64String(Encoding.UTF8.GetBytes(Invoice))), ref name, ref err);
            var doc = new System.Xml.XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(Encoding.UTF8.GetString(Convert.FromBase64String(signed)));

            Assert.True(wSigner.Signer.VerifyXml(doc));
        }

        [Theory]
        [InlineData("signer", 0)]
        [InlineData("revoked", 1)]
        public void OcspQuery_AnswersGoodOrRevoked(string cert, int expected)
        {
            Pki.Start();
            Assert.Equal(expected, IXVILIA.Signer.Lib.Publib._query(Pki.Cert("ca"), Pki.Cert(cert)));
        }

        // A "good" answer for the signer, signed by the test CA itself, valid until nextUpdate.
        static byte[] CaOcspAnswer(DateTime nextUpdate, bool withCerts)
        {
            var parser = new Org.BouncyCastle.X509.X509CertificateParser();
            var ca = parser.ReadCertificate(Pki.Cert("ca").RawData);
            object key;
            using (var r = new StreamReader(Path.Combine(Pki.Dir, "ca.key"))) key = new Org.BouncyCastle.OpenSsl.PemReader(r).ReadObject();
            var caKey = key is Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair pair ? pair.Private : (Org.BouncyCastle.Crypto.AsymmetricKeyParameter)key;
            var gen = new Org.BouncyCastle.Ocsp.BasicOcspRespGenerator(ca.GetPublicKey());
            gen.AddResponse(new Org.BouncyCastle.Ocsp.CertificateID(Org.BouncyCastle.Ocsp.CertificateID.HashSha1, ca, parser.ReadCertificate(Pki.Cert("signer").RawData).SerialNumber),
                Org.BouncyCastle.Ocsp.CertificateStatus.Good, nextUpdate.AddDays(-1), nextUpdate, null);
            var basic = gen.Generate(new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WithRSA", caKey), withCerts ? new[] { ca } : null, nextUpdate.AddDays(-1));
            return new Org.BouncyCastle.Ocsp.OCSPRespGenerator().Generate(Org.BouncyCastle.Ocsp.OCSPRespGenerator.Successful, basic).GetEncoded();
        }

        static int ProcessOcsp(byte[] answer) => wSigner.Library.Publib._processOcspResponse(
            new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(Pki.Cert("ca").RawData),
            new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(Pki.Cert("signer").RawData), answer);

        // An answer kept from earlier, past its nextUpdate, says nothing of the certificate today.
        [Fact]
        public void ProcessOcspResponse_PastNextUpdate_IsNotGood()
        {
            Assert.Equal(0, ProcessOcsp(CaOcspAnswer(DateTime.UtcNow.AddHours(12), true)));
            Assert.NotEqual(0, ProcessOcsp(CaOcspAnswer(DateTime.UtcNow.AddDays(-3), true)));
        }

        // Signed with the CA's own key, an answer may leave its certificates out.
        [Fact]
        public void ProcessOcspResponse_CaSignedWithoutCertificates_IsGood()
        {
            Assert.Equal(0, ProcessOcsp(CaOcspAnswer(DateTime.UtcNow.AddHours(12), false)));
        }

        [Theory]
        [InlineData("xml")]
        [InlineData("pdf")]
        public void SingServer_EmptyContent_Throws(string ext)
        {
            string name = "", err = "";
            Assert.ThrowsAny<Exception>(() => wSigner.Signer.SingServer(Pki.Cert("signer"), DateTime.Now, "IHDTT78", Obj(ext, ""), ref name, ref err));
        }
    }
}
