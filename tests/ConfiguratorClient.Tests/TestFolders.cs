using System;
using System.IO;

namespace ConfiguratorClient.Tests
{
    /// <summary>
    /// Points the user's data folders, where the add-in keeps its settings, at a folder of the
    /// test run before any test reads them.
    /// </summary>
    internal static class TestFolders
    {
        internal static readonly string Root = Path.Combine(Path.GetTempPath(), "ConfiguratorClientTests-" + Guid.NewGuid().ToString("N"));

        static TestFolders()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "local"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "roaming"));
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => { if (Directory.Exists(Root)) Directory.Delete(Root, true); };
        }

        internal static void Use()
        {
        }
    }
}
