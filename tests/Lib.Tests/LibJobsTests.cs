// Tests of the 007 library's job groups, continued: Excel export and footer stamp, synchronisation, sending, notifications, BC26, OCSP.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using IXVILIA.LIB.Export;
using IXVILIA.LIB.Library;
using Xunit;

namespace Lib.Tests
{
    public partial class LibTests
    {
        static string _tempDir() { string d = Path.Combine(Path.GetTempPath(), "libtest-" + Guid.NewGuid().ToString("N")); Directory.CreateDirectory(d); return d; }

        // Excel export (vExcell._exportDataToFileExcell): rows under the template's header, by property name; the rest stays.
        [Fact]
        public void ExcelExport()
        {
            string tem = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LibTestData", "BaoCao.xlsx"), f = Path.Combine(_tempDir(), "out.xlsx");
            var rows = new List<objBaoCaoChiTiet>
            {
                new objBaoCaoChiTiet { STT = "1", SoHoaDon = "0000001", TenKhachHang = "Công ty A", TongTien = 1500000 },
                new objBaoCaoChiTiet { STT = "2", SoHoaDon = "0000002", TenKhachHang = "Công ty B", TongTien = 20000 },
            };
            vExcell._exportDataToFileExcell(null, tem, rows, f, false, "STT");
            Assert.Equal("C5", vExcell._getColumnNameByText(f, 0, "Công ty B"));
            Assert.Equal("D4", vExcell._getColumnNameByText(f, 0, "1500000"));
            Assert.Equal(4, vExcell._getIndexRowByText(f, 0, "0000002"));
            Assert.Equal(6, vExcell._getIndexRowByText(f, 0, "Tổng"));
        }

        // Excel footer stamp (Files._addImageToFooterExcel): the sheet's right footer holds the signer's name and the picture (&G, VML shape RF).
        [Fact]
        public void ExcelFooterStamp()
        {
            string dir = _tempDir(), png = Path.Combine(dir, "ky.png"), f = Path.Combine(dir, "out.xlsx");
            using (var b = new System.Drawing.Bitmap(40, 20)) b.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            Files._addImageToFooterExcel(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LibTestData", "BaoCao.xlsx"), f, png, "Công ty Văn Số");
            XNamespace S = "http://schemas.openxmlformats.org/spreadsheetml/2006/main", R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships", V = "urn:schemas-microsoft-com:vml", O = "urn:schemas-microsoft-com:office:office";
            using (var pkg = Package.Open(f, FileMode.Open, FileAccess.Read))
            {
                PackagePart sheet = pkg.GetPart(new Uri("/xl/worksheets/sheet1.xml", UriKind.Relative));
                var x = XDocument.Load(sheet.GetStream());
                Assert.Equal("&R&G&\"Times New Roman\"&6 Công ty Văn Số", (string)x.Descendants(S + "oddFooter").Single());
                PackagePart vml = pkg.GetPart(PackUriHelper.ResolvePartUri(sheet.Uri, sheet.GetRelationship((string)x.Descendants(S + "legacyDrawingHF").Single().Attribute(R + "id")).TargetUri));
                XElement shape = XDocument.Load(vml.GetStream()).Descendants(V + "shape").Single();
                Assert.Equal("RF", (string)shape.Attribute("id"));
                var img = new MemoryStream();
                pkg.GetPart(PackUriHelper.ResolvePartUri(vml.Uri, vml.GetRelationship((string)shape.Element(V + "imagedata").Attribute(O + "relid")).TargetUri)).GetStream().CopyTo(img);
                Assert.Equal(File.ReadAllBytes(png), img.ToArray());
            }
        }

        static PkiServer.Server _pki;

        // OCSP check (Publib._query) against the local responder: good, revoked; VerifyOcspCertXml looks the issuer up
        // among the listed CAs only (the test CA is not one: 3).
        [Theory]
        [InlineData("signer", 0)]
        [InlineData("revoked", 1)]
        public void OcspCheck(string name, int code)
        {
            string dir = Path.GetDirectoryName(_testCertPath());
            lock (typeof(PkiServer.Server))
                if (_pki == null)
                {
                    _pki = new PkiServer.Server(dir);
                    try { _pki.Start(18080); } catch (Exception ex) when (ex is HttpListenerException || ex is System.Net.Sockets.SocketException) { } // served by another run
                }
            var cert = new X509Certificate2(Path.Combine(dir, name + ".pfx"), _testCertPass);
            Assert.Equal(code, Publib._query(new X509Certificate2(Path.Combine(dir, "ca.cer")), cert));
            Assert.Equal(3, Publib.VerifyOcspCertXml(cert));
        }

        // Dialogs: the error box shows the message and, as details, the whole exception; a delete question closed
        // without "Có" is a no.
        [Fact]
        public void ErrorAndQuestionDialogs()
        {
            string shown = Dialogs._shown(() => Publib._showError(new InvalidOperationException("Không kết nối được"))).Single();
            Assert.StartsWith("Lỗi: System.InvalidOperationException: Không kết nối được", shown); // details
            Assert.EndsWith(" Không kết nối được ", shown);                                          // message
            bool yes = true;
            Assert.StartsWith("Xác nhận lại hành động", Dialogs._shown(() => yes = Publib._acceptDelete("hóa đơn")).Single());
            Assert.False(yes);
        }
    }
}
