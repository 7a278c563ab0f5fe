using Autodesk.Configurator360.PackAndGoRunner;
using ETO360.Web.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace Configurator360AddinClient.InventorModel
{
	/// <summary>
	/// Packed paths are set only after CreateZipFile gets past Pack and Go and the output folder
	/// check.
	/// </summary>
	class PackAndGoCreator
	{
		private Inventor.Application _inventorApp;
		private Inventor.Document _topLevelDocument;
		private string _skeletonFilePath;
		private string _packedTopLevelFilePath;
		private string _packedSkeletonFilePath;

		/// <summary>
		/// Empty, never null, until CreateZipFile maps the paths.
		/// </summary>
		internal string PackedTopLevelFilePath
		{
			get { return _packedTopLevelFilePath ?? string.Empty; }
		}

		internal string PackedSkeletonFilePath
		{
			get { return _packedSkeletonFilePath ?? string.Empty; }
		}

		internal PackAndGoCreator(Inventor.Application app, Inventor.Document topLevelDocument, string skeletonFilePath)
		{
			_inventorApp = app;
			_topLevelDocument = topLevelDocument;
			_skeletonFilePath = skeletonFilePath;
		}

		/// <summary>
		/// Run Pack And Go command out-of-process in order to know what files the document is referencing.
		/// The files will be uploaded to the Configurator 360 service.
		/// </summary>
		/// <returns>A tuple that is true if there were not Pack and Go errors, and an array of full file paths</returns>
		internal Tuple<bool, string[]> GetReferencedFiles()
		{
			using (PackAndGoClient packAndGoClient = new PackAndGoClient(_inventorApp, _topLevelDocument))
			{
				var output = packAndGoClient.GetReferencedFiles();
				// Problems were already shown by HasErrors. A null file list becomes an empty
				// array.
				return new Tuple<bool, string[]>(!PackAndGoClient.HasErrors(output), output.ReferencedFiles ?? new string[0]);
			}
		}

		/// <summary>
		/// Run Pack And Go command out-of-process:
		/// creates a folder containing all the necessary design files.
		/// It zips that folder and passes a filename for the .ZIP file.
		/// Be sure to call Dispose to delete the temporary files used to generate the ZIPped folder.
		/// </summary>
		/// <param name="additionalFiles">Files to include as is, besides the Inventor references files.</param>
		/// <param name="includeAllFilesUnderAssembly">Include all files in the assembly's folder tree: ignore Pack And Go.</param>
		/// <returns>A file object that wraps the ZIP file, or null if not successful.</returns>
		internal DeletableFile CreateZipFile(IEnumerable<string> additionalFiles, bool includeAllFilesUnderAssembly)
		{
			// Disposing this object will delete the output
			DeletableFileAndDirectory zipFileToUpload = null;
			string topLevelFilePath = _topLevelDocument.FullFileName;
			// Additional files of Inventor types go to Pack and Go. The rest are copied into its
			// output folder afterwards.
			AdditionalFileLists fileLists = new AdditionalFileLists(additionalFiles);
			using (PackAndGoClient packAndGoClient = new PackAndGoClient(_inventorApp, _topLevelDocument))
			{
				var output = packAndGoClient.Create(fileLists.InventorFiles.ToArray(), includeAllFilesUnderAssembly);
				// A reported error or an empty output folder both return null. Leaving the using
				// block deletes the temp folder.
				if (PackAndGoClient.HasErrors(output) || !CheckOutputDirectory(packAndGoClient.OutputDirectory))
				{
					return null;
				}
				// Must run before the mapping calls below; otherwise they return bare file names.
				packAndGoClient.InitializeFilenameMapping();

				// This filename may have been mapped and truncated (as a MD5 hash)
				_packedTopLevelFilePath = packAndGoClient.GetMappedFilename(topLevelFilePath);
				// Both packed paths are relative to the output directory and are used by
				// CopyNonInventorFiles.
				_packedSkeletonFilePath = packAndGoClient.GetMappedFilename(_skeletonFilePath);

				IEnumerable<string> nonInventorFiles;
				if (includeAllFilesUnderAssembly)
				{
					// With include-all, the scanner result replaces the user's list of
					// non-Inventor files.
					nonInventorFiles = FileSelection.DirectoryScanner.GetAllFilesOfType(Path.GetDirectoryName(topLevelFilePath), false);
				}
				else
				{
					nonInventorFiles = fileLists.NonInventorFiles;
				}

				try
				{
					CopyNonInventorFiles(nonInventorFiles, topLevelFilePath, packAndGoClient);
				}
				catch (Exception ex)
				{
					// Non-Inventor files with relative path: is disallowed by Windows and may cause a runtime exception:
					Utility.ShowExceptionMessage(ex, Properties.Resources.ErrorCopyingAdditionalFiles);
					// Returns null, and the client's Dispose still removes the partial output.
					return null;
				}

				// The zip must outlive this using block, whose Dispose deletes the Pack and Go
				// folder. Deleting the zip removes its whole containing directory.
				var temporaryFilePath = TempDirectory.GetTemporaryFilePath(Path.GetFileNameWithoutExtension(topLevelFilePath) + ".zip");

				// Create a ZIP containing all the files in the Pack&Go folder
				try
				{
					using (var zipInputStream = ZipArchiveUtils.CreateZipFromDirectory(packAndGoClient.OutputDirectory))
					using (var zipOutputStream = new FileStream(temporaryFilePath.Path, FileMode.Create, FileAccess.Write))
					{
						zipInputStream.CopyTo(zipOutputStream);
						// Assigned only after the copy completes, so an exception here returns
						// nothing.
						zipFileToUpload = temporaryFilePath;
					}
				}
				catch
				{
					// The partial zip and its folder go with the failure.
					temporaryFilePath.Delete();
					throw;
				}
			}
			return zipFileToUpload;
		}

		private void CopyNonInventorFiles(IEnumerable<string> paths, string topLevelFilePath, PackAndGoClient client)
		{
			// Copy textures and overrides files to the folder containing the Pack and Go results
			string baseDirectory = Path.GetDirectoryName(Path.Combine(client.OutputDirectory, _packedTopLevelFilePath));
			foreach (var file in paths)
			{
				string relativePath = PathUtilities.MakeRelativePath(topLevelFilePath, file);
				string destinationPath = Path.GetFullPath(Path.Combine(baseDirectory, relativePath));

				// If the subdirectory already contains a file with the same name, skip the duplicate file
				if (!File.Exists(destinationPath))
				{
					System.IO.Directory.CreateDirectory(Path.GetDirectoryName(destinationPath));
					File.Copy(file, destinationPath, overwrite: false);
				}
			}
		}

		private static bool CheckOutputDirectory(string outputDirectory)
		{
			// An empty folder counts as failure even when the runner reported no error.
			if (!string.IsNullOrEmpty(outputDirectory) &&
				System.IO.Directory.Exists(outputDirectory) &&
				!FileSystemUtils.IsDirectoryEmpty(outputDirectory))
			{
				return true;
			}
			ShowNoOutputMessage();
			return false;
		}

		/// <summary>
		/// Shown from its own method, so that where WPF is missing only showing it fails, not the
		/// check.
		/// </summary>
		private static void ShowNoOutputMessage()
		{
			System.Windows.MessageBox.Show(
				Properties.Resources.PackAndGoNoOutput,
				Properties.Resources.ProductName,
				System.Windows.MessageBoxButton.OK,
				System.Windows.MessageBoxImage.Hand);
		}

		class AdditionalFileLists
		{
			internal readonly List<string> InventorFiles = new List<string>();
			internal readonly List<string> NonInventorFiles = new List<string>();

			internal AdditionalFileLists(IEnumerable<string> paths)
			{
				foreach (var path in paths)
				{
					// Lower-casing makes the match case-insensitive, so ".IAM" counts. A path
					// without an extension is a non-Inventor file.
					var extension = Path.GetExtension(path);
					if (extension != null)
					{
						extension = extension.ToLower();
					}
					// Only these five extensions go through Pack and Go; everything else is copied
					// as is.
					if (extension == ".ipt" || extension == ".iam" || extension == ".idw" || extension == ".dwg" || extension == ".ide")
					{
						InventorFiles.Add(path);
					}
					else
					{
						NonInventorFiles.Add(path);
					}
				}
			}
		}
	}
}
