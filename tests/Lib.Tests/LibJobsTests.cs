// Tests of the 007 library's job groups, continued: Excel export, synchronisation, sending, notifications, BC26, OCSP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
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
