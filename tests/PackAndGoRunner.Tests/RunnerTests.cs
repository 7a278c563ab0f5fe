using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PackAndGoRunner.Tests
{
    public class RunnerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "pgrunner-" + Guid.NewGuid().ToString("N"));

        public RunnerTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static void Run(params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Configurator360.PackAndGoRunner.exe");
            bool onMono = Type.GetType("Mono.Runtime") != null;
            var info = new ProcessStartInfo(onMono ? "mono" : exe)
            {
                Arguments = (onMono ? "\"" + exe + "\" " : "") + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")),
                UseShellExecute = false,
            };
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
            }
        }

        private string WriteInput(string destination)
        {
            string input = Path.Combine(folder, "input.json");
            File.WriteAllText(input, new JObject
            {
                ["TopLevelFilePath"] = Path.Combine(folder, "model.iam"),
                ["DestinationFolder"] = destination,
                ["InventorMajorVersion"] = 24,
            }.ToString());
            return input;
        }

        [Fact]
        public void TooFewArgumentsOrUnknownCommandWriteNoOutput()
        {
            string input = WriteInput(Path.Combine(folder, "dest"));
            string output = Path.Combine(folder, "output.json");

            Run("GetFiles", input);
            Run("Explode", input, output);

            Assert.False(File.Exists(output));
        }

        [Fact]
        public void GetFilesCreatesDestinationAndWritesOutputWithoutNulls()
        {
            string destination = Path.Combine(folder, "dest");
            string input = WriteInput(destination);
            string output = Path.Combine(folder, "output.json");

            Run("getfiles", input, output);

            Assert.True(Directory.Exists(destination));
            JObject written = JObject.Parse(File.ReadAllText(output));
            // The pack-and-go COM server cannot be created here: the run reports that as an error
            // or as a registration problem, never with file lists.
            Assert.True(written["Error"] != null || (bool)written["ComRegistrationError"]);
            Assert.Null(written["ReferencedFiles"]);
            Assert.Null(written["MissingFiles"]);
        }
    }
}
