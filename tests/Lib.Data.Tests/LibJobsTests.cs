// The library's DB job groups (007 Modules/Notify, Reports/BC26) against MariaDB.
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Find;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Modules.Notify;
using IXVILIA.LIB.Reports;
using Xunit;

namespace Lib.Data.Tests
{
    public class LibJobsTests
    {
        // Notifications (objNotify): a user's rows newest first, stored texts decoded (zlib base64, escaped quote), status set.
        [Fact]
        public void Notifications()
        {
            var s = DataTests._settings();
            string user = Guid.NewGuid().ToString(), id = Guid.NewGuid().ToString();
            using (var c = Db._setConnectionMySQL(s, false))
            {
                c.Open();
                foreach (var row in new[] { new[] { id, Security._zipBase64Encode("Thông báo"), "Nội dung D3k6CcM66aE=x", "2024-05-02 08:30:00", "false" }, new[] { Guid.NewGuid().ToString(), "Cũ", "", "2024-05-01 08:30:00", "true" } })
                {
                    var cmd = new MySql.Data.MySqlClient.MySqlCommand("insert into T_NOTIFY values (@p0,@user,@p1,@p2,@p3,@p4)", c);
                    cmd.Parameters.AddWithValue("@user", user);
                    for (int i = 0; i < row.Length; i++) cmd.Parameters.AddWithValue("@p" + i, row[i]);
                    Assert.Equal(1, cmd.ExecuteNonQuery());
                }
            }
            var list = objNotify._getAllNotify(s, user);
            Assert.Equal(new[] { "Thông báo", "Cũ" }, list.Select(n => n.Title));
            Assert.Equal(("Nội dung 'x", false, "02/05/2024 08:30"), (list[0].Content, list[0].Status, list[0].NotifyDateDisplay));
            objNotify._updateStatusNotify(s, id, "true");
            Assert.True(objNotify._getAllNotify(s, user)[0].Status);
        }

        // BC26 usage report (BC26_ACModel._loadData): a release 1..5 notified this month, two numbers used: 1-2 used, 3-5 left.
        [Fact]
        public void Bc26Report()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "";
            Assert.Equal(new[] { 1, 2 }, InvoiceTests._issue(s, id, 1, 5, 2, ref message));
            var release = FormReleaseModel._loadDataById(s, id);
            release.C_TAX_AUTHORITIES_STATUS = "DA_TB_THUE";
            release.C_RELEASE_DATE = DateTime.Today;
            var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            var find = new FindInvoice { TuNgay = month.ToString("dd/MM/yyyy"), DenNgay = month.AddMonths(1).AddDays(-1).ToString("dd/MM/yyyy") };
            var keep = new List<InvoiceModel>();
            var row = BC26_ACModel._loadData(s, find, new List<FormReleaseModel> { release }, new List<FormTypeModel> { FormTypeModel._loadDataById(s, id) }, new string[0], ref keep).Single();
            Assert.Equal((1, 5, 5), (row.SoMuaPHTrongKy_TuSo, row.SoMuaPHTrongKy_DenSo, row.TongSoDauKyPHTrongKy));
            Assert.Equal((1, 2, 2, 2), (row.TongSoSuDungXoaBoMatHuy_TuSo, row.TongSoSuDungXoaBoMatHuy_DenSo, row.TongSoSuDungXoaBoMatHuy_Cong, row.TongSoSuDung));
            Assert.Equal((3, 5, 3), (row.SoTonCK_TuSo, row.SoTonCK_DenSo, row.SoTonCK_SoLuong));
        }
    }
}
