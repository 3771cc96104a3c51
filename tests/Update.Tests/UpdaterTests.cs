using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using IXVILIA.UPDATE;
using Xunit;

namespace Update.Tests
{
    public class UpdaterTests
    {
        [Fact]
        public void ApplyPackage_ReplacesAndAddsFilesInTheProgramFolder()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string package = Path.Combine(root, "package"), target = Path.Combine(root, "app"), update = Path.Combine(root, "Update");
            Directory.CreateDirectory(Path.Combine(package, "Config"));
            Directory.CreateDirectory(target);
            Directory.CreateDirectory(update);
            File.WriteAllText(Path.Combine(package, "IXVILIA.Signatures.exe"), "new");
            File.WriteAllText(Path.Combine(package, "Config", "config.xml"), "<root/>");
            File.WriteAllText(Path.Combine(target, "IXVILIA.Signatures.exe"), "old");
            File.WriteAllText(Path.Combine(target, "keep.txt"), "keep");
            ZipFile.CreateFromDirectory(package, Path.Combine(update, "1.0.1.0.zip"));

            var files = UCContinue._applyPackage(Path.Combine(update, "1.0.1.0.zip"), Path.Combine(update, "1.0.1.0"), target);

            Assert.Equal(2, files.Count);
            Assert.Equal("new", File.ReadAllText(Path.Combine(target, "IXVILIA.Signatures.exe")));
            Assert.Equal("<root/>", File.ReadAllText(Path.Combine(target, "Config", "config.xml")));
            Assert.Equal("keep", File.ReadAllText(Path.Combine(target, "keep.txt")));
            Directory.Delete(root, true);
        }

        // The error box (Publib._ShowError of the updater and of the update fetcher) on a one-line error text that holds
        // the exception marker with no line break after it: the box is shown, the call does not throw.
        [Fact]
        public void ShowError_OneLineMarkedMessage_ShowsTheBox()
        {
            var shown = new List<string>();
            using (var t = new Timer { Interval = 500 })
            {
                t.Tick += (o, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) { shown.Add(f.Text); f.Close(); }
                };
                t.Start();
                IXVILIA.UPDATE.Library.Publib._ShowError("Cập nhật không thành công (System.Exception: Không tải được gói cập nhật)", "Lỗi");
                IXVILIA.GETVERSION.Library.Publib._ShowError("Lưu không thành công (System.Data.SqlClient.SqlException: Hết thời gian chờ)", "Lỗi");
            }
            Assert.Equal(new[] { "Lỗi", "Lỗi" }, shown);
        }
    }
}
