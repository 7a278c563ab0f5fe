using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Configurator360AddinClient.FileSelection;
using Xunit;

namespace PackAndGoRunner.Tests
{
    public class DirectoryScannerTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "scan-" + Guid.NewGuid().ToString("N"));

        public DirectoryScannerTests()
        {
            foreach (string file in new[]
            {
                "top.iam", "top.ipt.lck", "notes.txt", "README", "drawing.idw", "a.ide",
                "sub/part.IPT", "sub/image.png", "sub/LICENSE",
                "OldVersions/old.ipt", "sub/oldversions/older.ipt", "sub/OLDVERSIONS/x.txt",
            })
            {
                string path = Path.Combine(root, file);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, "");
            }
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private IList<string> Scan(bool inventorFilesWanted)
        {
            return DirectoryScanner.GetAllFilesOfType(root, inventorFilesWanted)
                .Select(p => p.Substring(root.Length + 1).Replace('\\', '/'))
                .ToList();
        }

        [Fact]
        public void HostFilesAndFilesWithoutExtension()
        {
            IList<string> found = Scan(true);

            Assert.Equal(
                new[] { "README", "a.ide", "drawing.idw", "top.iam" }.OrderBy(n => n),
                found.Where(n => !n.Contains("/")).OrderBy(n => n));
            Assert.Equal(new[] { "sub/LICENSE", "sub/part.IPT" }, found.Where(n => n.Contains("/")).OrderBy(n => n));
        }

        [Fact]
        public void OtherFilesAndFilesWithoutExtension()
        {
            IList<string> found = Scan(false);

            Assert.Equal(
                new[] { "README", "notes.txt", "sub/LICENSE", "sub/image.png" },
                found.OrderBy(n => n, StringComparer.Ordinal));
        }

        [Fact]
        public void OldVersionsInAnyCaseAndLockFilesAreSkipped()
        {
            IList<string> found = Scan(true).Concat(Scan(false)).ToList();

            Assert.DoesNotContain(found, n => n.IndexOf("oldversions", StringComparison.OrdinalIgnoreCase) >= 0);
            Assert.DoesNotContain(found, n => n.EndsWith(".lck"));
        }

        [Fact]
        public void SubfolderFilesComeBeforeTheFolderOwn()
        {
            IList<string> found = Scan(true);

            int lastSub = found.Select((n, i) => n.StartsWith("sub/") ? i : -1).Max();
            int firstTop = found.Select((n, i) => n.Contains("/") ? int.MaxValue : i).Min();
            Assert.True(lastSub < firstTop);
        }
    }
}
