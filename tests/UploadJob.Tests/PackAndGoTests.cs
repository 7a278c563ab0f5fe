using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Configurator360AddinClient;
using Configurator360AddinClient.InventorModel;
using Host;
using Inventor;
using Newtonsoft.Json.Linq;
using Xunit;

namespace UploadJob.Tests
{
    /// <summary>
    /// The pack and go of an assembly upload: the client starts the runner beside it and reads its output. The runner's
    /// COM server cannot be created here, so where a test needs the server's work done, a script takes the runner's
    /// place for that test: it records its input and its runs, copies the top-level file into the destination folder
    /// and writes the output given.
    /// </summary>
    public class PackAndGoTests : IDisposable
    {
        private static readonly string Runner = Path.Combine(Path.GetDirectoryName(typeof(Utility).Assembly.Location), "Autodesk.Configurator360.PackAndGoRunner.exe");

        private readonly string folder = TempDirectory.CreateTemporaryDirectory();
        private readonly HostApplication host = new HostApplication();
        private readonly Document assembly;
        private bool scripted;

        public PackAndGoTests()
        {
            File.WriteAllText(Path.Combine(folder, "Pin.ipt"), "{ \"type\": \"part\" }");
            File.WriteAllText(Path.Combine(folder, "Hinge.iam"), "{ \"type\": \"assembly\", \"occurrences\": [ { \"name\": \"Pin:1\", \"file\": \"Pin.ipt\" } ] }");
            assembly = (Document)host.Documents.Open(Path.Combine(folder, "Hinge.iam"), true);
        }

        public void Dispose()
        {
            if (scripted)
            {
                File.Delete(Runner);
                File.Move(Runner + ".real", Runner);
            }
            Directory.Delete(folder, true);
        }

        private void ScriptTheRunner(string output)
        {
            File.Move(Runner, Runner + ".real");
            scripted = true;
            File.WriteAllText(Runner, "#!/bin/sh\n" +
                "cp \"$2\" '" + folder + "/input.json'\n" +
                "echo \"$1\" >> '" + folder + "/runs'\n" +
                "cp \"$(sed -n 's/.*\"TopLevelFilePath\":\"\\([^\"]*\\)\".*/\\1/p' \"$2\")\" \"$(sed -n 's/.*\"DestinationFolder\":\"\\([^\"]*\\)\".*/\\1/p' \"$2\")/\"\n" +
                "echo '" + output + "' > \"$3\"\n");
            Process.Start("chmod", "+x \"" + Runner + "\"").WaitForExit();
        }

        [Fact]
        public void RunnerReportsThatTheComServerCannotBeCreatedAndTheClientShowsIt()
        {
            using (var client = new PackAndGoClient(host, assembly))
            {
                var output = client.GetReferencedFiles();

                Assert.False(output.ComRegistrationError);
                Assert.Contains("not supported", output.Error);
                Assert.Null(output.ReferencedFiles);
                Assert.Equal("HasErrors", UploadService.WindowOpenedBy(() => PackAndGoClient.HasErrors(output)));
            }
        }

        [Fact]
        public void RegistrationErrorIsRetriedOnlyAfterARegistrationThatWorked()
        {
            ScriptTheRunner("{\"ComRegistrationError\":true}");
            using (var client = new PackAndGoClient(host, assembly))
            {
                var output = client.GetReferencedFiles();

                // The registration cannot run here, so the runner ran once.
                Assert.Equal(new[] { "GetFiles" }, File.ReadAllLines(Path.Combine(folder, "runs")));
                Assert.True(output.ComRegistrationError);
                Assert.Equal("HasErrors", UploadService.WindowOpenedBy(() => PackAndGoClient.HasErrors(output)));
            }
        }

        [Fact]
        public void CreatorPacksHostFilesAndCopiesTheOthersIntoTheZip()
        {
            ScriptTheRunner("{}");
            string texture = Path.Combine(folder, "Textures", "Wood.png");
            Directory.CreateDirectory(Path.GetDirectoryName(texture));
            File.WriteAllText(texture, "png");
            string drawing = Path.Combine(folder, "Hinge.IDW");
            var creator = new PackAndGoCreator(host, assembly, null);

            DeletableFile zip = creator.CreateZipFile(new[] { texture, drawing }, false);

            // Host files go to pack and go; the others are copied beside the packed top-level file.
            Assert.Equal(new[] { drawing }, JObject.Parse(File.ReadAllText(Path.Combine(folder, "input.json")))["AdditionalFiles"].Select(f => (string)f));
            Assert.Equal("Hinge.iam", creator.PackedTopLevelFilePath);
            Assert.Equal("Hinge.zip", Path.GetFileName(zip.Path));
            using (var archive = new ZipArchive(File.OpenRead(zip.Path)))
            {
                Assert.Equal(new[] { "Hinge.iam", "Textures/Wood.png" }, archive.Entries.Select(e => e.FullName).OrderBy(n => n));
            }
            zip.Delete();
        }
    }
}
