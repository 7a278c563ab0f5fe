using System;
using System.Diagnostics;
using System.IO;

namespace Autodesk.Configurator360.PackAndGoRunner
{
    internal static class DllVersionVerifier
    {
        // If we are unable to compile the DLL correctly,
        // it might happen that the runner does not warn the user
        // about this error and instead gives an exception while
        // running the Pack'n'Go. That situation is undesirable,
        // therefore this class verifies that the expected
        // DTInterop.dll is used.
        // This is required because otherwise we would
        // not show an error in the situation where
        // the compiled Runner.exe behaves differently from
        // the runner.exe with which the unit tests are run.
        internal static bool VersionIsOk(int expectedVersion)
        {
            // Only the first module whose file name matches is checked; a second loaded copy with
            // another version is never looked at.
            foreach (ProcessModule module in Process.GetCurrentProcess().Modules)
            {
                string moduleFilename = Path.GetFileName(module.FileName);
                if (string.Equals(moduleFilename, "DTInterop.dll", StringComparison.OrdinalIgnoreCase))
                {
                    // Only the major part of the file version is compared, so any minor or build
                    // difference still passes.
                    return module.FileVersionInfo.FileMajorPart == expectedVersion;
                }
            }

            // Reaching here means DTInterop.dll is not loaded in this process at all, which counts
            // as a failure.
            return false;
        }
    }
}
