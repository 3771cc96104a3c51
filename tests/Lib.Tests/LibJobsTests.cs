// Tests of the 007 library's job groups, continued: Excel export, synchronisation, sending, notifications, BC26, OCSP.
using System;
using System.Collections.Generic;
using System.IO;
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
    }
}
