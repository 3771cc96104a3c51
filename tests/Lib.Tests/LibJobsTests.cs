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
            string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LibTestData", "BaoCao.xlsx"), f = Path.Combine(_tempDir(), "out.xlsx");
            var rows = new List<objBaoCaoChiTiet>
            {
                new objBaoCaoChiTiet { STT = "1", SoHoaDon = "0000001", TenKhachHang = "Công ty A", TongTien = 1500000 },
                new objBaoCaoChiTiet { STT = "2", SoHoaDon = "0000002", TenKhachHang = "Công ty B", TongTien = 20000 },
            };
            vExcell._exportDataToFileExcell(null, template, rows, f, false, "STT");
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

        // Word footer stamp (Files._addImageToFooterWord) on a two-page .docx with a footer of its own: page 1 (first) and the
        // pages after it (default) each get a footer part (w:ftr) with the signer's name and the picture; the old footer is no longer referenced.
        [Fact]
        public void WordFooterStamp()
        {
            string dir = _tempDir(), png = Path.Combine(dir, "ky.png"), f = Path.Combine(dir, "in.docx"), o = Path.Combine(dir, "out.docx"), rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/";
            using (var b = new System.Drawing.Bitmap(40, 20)) b.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main", R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships", A = "http://schemas.openxmlformats.org/drawingml/2006/main";
            using (var pkg = Package.Open(f, FileMode.Create))
            {
                PackagePart main = pkg.CreatePart(new Uri("/word/document.xml", UriKind.Relative), "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml");
                pkg.CreateRelationship(main.Uri, TargetMode.Internal, rel + "officeDocument");
                PackagePart old = pkg.CreatePart(new Uri("/word/footer1.xml", UriKind.Relative), "application/vnd.openxmlformats-officedocument.wordprocessingml.footer+xml");
                new XDocument(new XElement(W + "ftr", new XElement(W + "p", new XElement(W + "r", new XElement(W + "t", "Chân trang cũ"))))).Save(old.GetStream());
                string id = main.CreateRelationship(old.Uri, TargetMode.Internal, rel + "footer").Id;
                new XDocument(new XElement(W + "document", new XElement(W + "body",
                    new XElement(W + "p", new XElement(W + "r", new XElement(W + "t", "Trang 1"))),
                    new XElement(W + "p", new XElement(W + "r", new XElement(W + "br", new XAttribute(W + "type", "page")), new XElement(W + "t", "Trang 2"))),
                    new XElement(W + "sectPr", new XElement(W + "footerReference", new XAttribute(W + "type", "default"), new XAttribute(R + "id", id)),
                        new XElement(W + "pgSz", new XAttribute(W + "w", 11906), new XAttribute(W + "h", 16838)), new XElement(W + "docGrid", new XAttribute(W + "linePitch", 360)))))).Save(main.GetStream());
            }
            Files._addImageToFooterWord(f, o, png, "Ký bởi: Công ty Văn Số");
            using (var pkg = Package.Open(o, FileMode.Open, FileAccess.Read))
            {
                PackagePart main = pkg.GetPart(new Uri("/word/document.xml", UriKind.Relative));
                XElement sect = XDocument.Load(main.GetStream()).Descendants(W + "sectPr").Single();
                Assert.Equal(new[] { "footerReference", "footerReference", "pgSz", "titlePg", "docGrid" }, sect.Elements().Select(e => e.Name.LocalName));
                Assert.Equal(new[] { "default", "first" }, sect.Elements(W + "footerReference").Select(r => (string)r.Attribute(W + "type")).OrderBy(t => t));
                foreach (XElement r in sect.Elements(W + "footerReference"))
                {
                    PackageRelationship pr = main.GetRelationship((string)r.Attribute(R + "id"));
                    Assert.Equal(rel + "footer", pr.RelationshipType);
                    PackagePart ftr = pkg.GetPart(PackUriHelper.ResolvePartUri(main.Uri, pr.TargetUri));
                    Assert.Equal("application/vnd.openxmlformats-officedocument.wordprocessingml.footer+xml", ftr.ContentType);
                    XDocument x = XDocument.Load(ftr.GetStream());
                    Assert.Equal(W + "ftr", x.Root.Name);
                    Assert.Equal("Ký bởi: Công ty Văn Số", string.Concat(x.Descendants(W + "t").Select(t => t.Value)));
                    var img = new MemoryStream();
                    pkg.GetPart(PackUriHelper.ResolvePartUri(ftr.Uri, ftr.GetRelationship((string)x.Descendants(A + "blip").Single().Attribute(R + "embed")).TargetUri)).GetStream().CopyTo(img);
                    Assert.Equal(File.ReadAllBytes(png), img.ToArray());
                }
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
