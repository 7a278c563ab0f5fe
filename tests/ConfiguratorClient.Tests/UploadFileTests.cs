using System.IO;
using System.IO.Compression;
using System.Linq;
using Configurator360AddinClient.InventorModel;
using Xunit;

namespace ConfiguratorClient.Tests
{
    public class UploadFileTests
    {
        [Fact]
        public void TemporaryCopyIsDeletedWithItsFolder()
        {
            string source = Path.GetTempFileName();
            File.WriteAllText(source, "part");

            DeletableFile copy = TempDirectory.CreateTemporaryCopy(source);
            string folder = Path.GetDirectoryName(copy.Path);
            Assert.Equal(Path.GetFileName(source), Path.GetFileName(copy.Path));
            Assert.Equal("part", File.ReadAllText(copy.Path));

            copy.Delete();
            Assert.False(Directory.Exists(folder));
            Assert.Null(copy.Path);
            File.Delete(source);
        }

        [Fact]
        public void ZipHoldsEveryFileByItsPathBelowTheFolder()
        {
            string folder = TempDirectory.CreateTemporaryDirectory();
            Directory.CreateDirectory(Path.Combine(folder, "Parts"));
            File.WriteAllText(Path.Combine(folder, "Frame.iam"), "assembly");
            File.WriteAllText(Path.Combine(folder, "Parts", "Bolt.ipt"), "part");

            using (Stream zip = ZipArchiveUtils.CreateZipFromDirectory(folder))
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Read))
            {
                Assert.Equal(new[] { "Frame.iam", "Parts/Bolt.ipt" }, archive.Entries.Select(e => e.FullName).OrderBy(n => n));
                using (var reader = new StreamReader(archive.GetEntry("Parts/Bolt.ipt").Open()))
                {
                    Assert.Equal("part", reader.ReadToEnd());
                }
            }
            Directory.Delete(folder, true);
        }
    }
}
