using System.IO;
using System.IO.Compression;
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
    }
}
