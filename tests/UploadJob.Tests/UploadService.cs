using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Autodesk.WebServicesUI;
using CloudService;
using Configurator360AddinClient;
using Host;
using Newtonsoft.Json;
using Xunit;

namespace UploadJob.Tests
{
    /// <summary>
    /// What the upload command runs against: the host stand-in as its application, the cloud service stand-in on a free
    /// loopback port that the add-in's Server.txt names, the sign-in stand-in's state file, the user's data folders
    /// and a display (Xvfb) for the wait cursor, all for this run only.
    /// </summary>
    public sealed class UploadService : IDisposable
    {
        public const string Collection = "upload service";

        private readonly string root = Path.Combine(Path.GetTempPath(), "UploadJobTests-" + Guid.NewGuid().ToString("N"));
        private readonly string serverFile = Path.Combine(Path.GetDirectoryName(typeof(Utility).Assembly.Location), "Server.txt");
        private Process display;

        public UploadService()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "local"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "roaming"));
            Environment.SetEnvironmentVariable("SIGNIN_STATE_FILE", Path.Combine(root, "signin.json"));
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                display = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp") { UseShellExecute = false, RedirectStandardOutput = true });
                Environment.SetEnvironmentVariable("DISPLAY", ":" + display.StandardOutput.ReadLine());
            }

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            File.WriteAllText(serverFile, "{\"DeploymentType\":\"dev\",\"Port\":" + port + "}");
            StateFolder = Path.Combine(root, "service");
            Server = new CloudServer(port, StateFolder);
            Server.Start();

            Utility.InventorApplication = new HostApplication();
        }

        public CloudServer Server { get; }

        public string StateFolder { get; }

        /// <summary>
        /// Changes the service's settings for one test; Dispose of the result puts the defaults back.
        /// </summary>
        public IDisposable Change(Action<ServiceSettings> change)
        {
            var settings = new ServiceSettings();
            change(settings);
            string file = Path.Combine(StateFolder, "service.json");
            File.WriteAllText(file, JsonConvert.SerializeObject(settings));
            return new Undo(() => File.WriteAllText(file, JsonConvert.SerializeObject(new ServiceSettings())));
        }

        /// <summary>
        /// The service is down until Dispose of the result.
        /// </summary>
        public IDisposable Down()
        {
            Server.Stop();
            return new Undo(Server.Start);
        }

        /// <summary>
        /// The user signs in or out through the sign-in module.
        /// </summary>
        public static void SignIn(bool signedIn)
        {
            using (var signIn = new CWebServicesUIManager())
            {
                signIn.Initialize();
                Assert.True(signedIn ? signIn.Login() : signIn.Logout());
            }
        }

        /// <summary>
        /// Runs a step that stops at a message box or dialog. Those are WPF, which cannot open here: calling the method
        /// that shows one throws, naming the missing assembly. Returns the method that called it.
        /// </summary>
        public static string WindowOpenedBy(Action step)
        {
            var e = Assert.Throws<FileNotFoundException>(step);
            Assert.StartsWith("PresentationFramework,", e.FileName);
            return new StackTrace(e).GetFrame(0).GetMethod().Name;
        }

        public void Dispose()
        {
            Server.Stop();
            File.Delete(serverFile);
            Directory.Delete(root, true);
            if (display != null)
            {
                display.Kill();
            }
        }

        private sealed class Undo : IDisposable
        {
            private readonly Action undo;

            public Undo(Action undo)
            {
                this.undo = undo;
            }

            public void Dispose() => undo();
        }
    }

    [CollectionDefinition(UploadService.Collection)]
    public class UploadServiceCollection : ICollectionFixture<UploadService>
    {
    }
}
