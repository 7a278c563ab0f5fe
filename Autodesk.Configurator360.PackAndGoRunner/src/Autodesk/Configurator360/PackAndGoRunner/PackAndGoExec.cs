using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Configurator360AddinClient;
using Configurator360AddinClient.FileSelection;
using PackAndGoLib;

namespace Autodesk.Configurator360.PackAndGoRunner
{
    internal static class PackAndGoExec
    {
        internal static void RunPackAndGo(
            PackAndGoCommand command,
            string inputsPath,
            string outputsPath)
        {
            // A missing or unreadable input file throws here, outside the try in the inner
            // overload, so no output file is written.
            var input = JsonUtilities.ReadJsonFile<PackAndGoInput>(inputsPath);
            PackAndGoOutput output = RunPackAndGo(command, input);
            JsonUtilities.WriteJsonFile(outputsPath, output);
        }

        private static PackAndGoOutput RunPackAndGo(
            PackAndGoCommand command,
            PackAndGoInput input)
        {
            var output = new PackAndGoOutput();
            try
            {
                // The destination folder is created before the COM object, so it exists even when
                // the run ends in a registration error.
                Directory.CreateDirectory(input.DestinationFolder);
                PackAndGoComponent application;

                try
                {
                    // A class that is not registered on the machine surfaces as COMException or
                    // FileNotFoundException, both reported as a registration problem.
                    Type type = Marshal.GetTypeFromCLSID(new Guid("F2D4F4E5-EEA1-46FF-A83B-A270C92DAE4B"));
                    application = (PackAndGoComponent)Activator.CreateInstance(type);
                }
                catch (COMException)
                {
                    return PackAndGoOutput.WithComRegistrationError();
                }
                catch (FileNotFoundException)
                {
                    return PackAndGoOutput.WithComRegistrationError();
                }

                // The version check runs after activation because DTInterop.dll is only loaded
                // into the process once the COM object exists.
                if (!DllVersionVerifier.VersionIsOk(input.InventorMajorVersion))
                {
                    return PackAndGoOutput.WithComRegistrationError();
                }

                PackAndGo package = application.CreatePackAndGo(
                    input.TopLevelFilePath,
                    input.DestinationFolder);

                package.ProjectFile = input.ProjectFilePath;
                package.SkipLibraries = false;
                package.SkipTemplates = true;
                package.IncludeLinkedFiles = true;
                package.SkipStyles = true;
                package.KeepFolderHierarchy = true;// always use old behavior when using 'all subfolders'
                package.CollectWorkgroups = !package.KeepFolderHierarchy;

                // Make IPackAndGo_GetPackageFiles call to get an
                // initial list of referenced files in the package.
                package.GetPackageFiles(out string[] files);

                // Call SearchForReferencedFiles method to find
                // out which files are referenced that may not exist.
                package.SearchForReferencedFiles(out string[] referencedFilenames, out object missingFiles);
                // MissingFiles comes back as an untyped object; only a non-empty string array is
                // copied, so the field stays null and is left out of the JSON otherwise.
                if (missingFiles is string[] missingFilenames && missingFilenames.Length > 0)
                {
                    output.MissingFiles = missingFilenames;
                }

                // Stays null for drawing top-level files, which then contribute only their
                // referenced files.
                string[] referencingFilenames = null;

                // No need to look at the project files for SearchForReferencingFiles
                // if this is not an .idw or .dwg file.
                if (!IsDrawingFileName(input.TopLevelFilePath))
                {
                    // Files can happen to sit in a different location and not be part of the project.
                    // (For example, vault files are in the workspace folder, not the default folder).
                    string searchFolder = Path.GetDirectoryName(input.TopLevelFilePath);
                    package.SearchForReferencingFiles(ref referencedFilenames, out referencingFilenames, false, searchFolder, true);

                }

                // Determine new set of packaging files.
                string[] allFilenames = referencedFilenames;
                // A non-null first entry is also required, so an array holding only null slots is
                // treated as no result.
                if (referencingFilenames != null && referencingFilenames.Length > 0 && referencingFilenames[0] != null)
                {
                    // Filter out any non-drawing files
                    referencingFilenames = DrawingsOnlyFilter(referencingFilenames);

                    // The referenced and referencing lists are joined without removing duplicates.
                    allFilenames = ConcatenateArrays(allFilenames, referencingFilenames);
                }

                // GetFiles stops before any extra files or folder scan are added and before
                // anything is copied.
                if (command == PackAndGoCommand.GetFiles)
                {
                    output.ReferencedFiles = allFilenames;
                    return output;
                }

                // None, or any other value, returns an empty result without packaging.
                if (command != PackAndGoCommand.Create)
                {
                    return output;
                }

                // Extra files go in only for Create; a null AdditionalFiles leaves the list
                // unchanged.
                allFilenames = ConcatenateArrays(allFilenames, input.AdditionalFiles);

                if (input.IncludeAllFilesUnderAssembly)
                {
                    // The scan deduplicates case-insensitively, so files already listed are not
                    // added twice here.
                    allFilenames = AddAllInventorFilesUnderFolder(allFilenames, input.TopLevelFilePath);
                }

                package.AddFilesToPackage(ref allFilenames);

                // Final call to create the package.
                package.CreatePackage();
            }
            catch (Exception exception)
            {
                // Any failure after activation, including one from the COM calls, is reported as
                // its message rather than thrown.
                output.Error = exception.Message;
            }

            return output;
        }

        private static string[] DrawingsOnlyFilter(IEnumerable<string> filenames)
        {
            return filenames.Where(IsDrawingFileName).ToArray();
        }

        private static bool IsDrawingFileName(string filename)
        {
            // Null or empty names count as non-drawings, so the filter drops them.
            if (string.IsNullOrEmpty(filename))
            {
                return false;
            }

            string extension = Path.GetExtension(filename);
            if (extension == null)
            {
                return false;
            }

            // The culture-sensitive ToLower is used here, unlike the invariant form in
            // DirectoryScanner.
            extension = extension.ToLower();

            return extension == ".idw" || extension == ".dwg";
        }

        /// <summary>
        /// Pack&Go GUI normally wants all the .idw/.dwg files, which it searches referencing from the assembly.
        /// Though there may be drawings that are not referencing the assembly and assembly feature sets etc.
        /// that are not referenced in any drawing, or the main assembly.
        /// This method detects those files and adds the file paths to additionalFiles, and returns the concatenated list of strings.
        /// </summary>
        /// <param name="additionalFiles">This starts the list and is expanded with missing files (if any) in this method.</param>
        /// <param name="topLevelFilePath">Used as a starting point for scanning for Inventor files.</param>
        /// <returns>Union of the given additionalFiles, plus the Inventor files added here from a folder scan.</returns>
        private static string[] AddAllInventorFilesUnderFolder(IEnumerable<string> additionalFiles, string topLevelFilePath)
        {
            string containingFolder = Path.GetDirectoryName(topLevelFilePath);

            IList<string> allInventorFilePaths = DirectoryScanner.GetAllFilesOfType(containingFolder, inventorFilesWanted: true);

            // The set also makes the result order unspecified, so callers must not rely on the
            // order of the incoming array.
            var allFilePaths = new HashSet<string>(additionalFiles, StringComparer.OrdinalIgnoreCase);

            // Add all Inventor files from the folder scan into the set that is ready to be returned.
            allFilePaths.UnionWith(allInventorFilePaths);

            return allFilePaths.ToArray();
        }

        private static string[] ConcatenateArrays(string[] arrayA, string[] arrayB)
        {
            // Returns one of the inputs as-is when the other is empty, so the result may be null
            // or share the caller's array.
            if (arrayA == null || arrayA.Length == 0)
            {
                return arrayB;
            }

            if (arrayB == null || arrayB.Length == 0)
            {
                return arrayA;
            }

            // For example, 3 plus 2 entries give a 5-slot array with arrayB starting at index 3.
            var combinedLength = arrayA.Length + arrayB.Length;
            var result = new string[combinedLength];
            arrayA.CopyTo(result, 0);
            arrayB.CopyTo(result, arrayA.Length);
            return result;
        }
    }
}
