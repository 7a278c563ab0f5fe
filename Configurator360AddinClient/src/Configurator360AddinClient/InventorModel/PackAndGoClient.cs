using Autodesk.Configurator360.PackAndGoRunner;
using Inventor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Configurator360AddinClient.InventorModel
{
	/// <summary>
	/// Client interface to PackAndGoRunner.exe.
	/// PackAndGoRunner is a 32-bit EXE meant to be run out-of-process because:
	/// the Inventor AddIn is limited to 4 GB of memory,
	/// a call to Pack and Go calls Inventor EXE in a very memory-consuming way,
	/// and most importantly, it is not possible to set DDItingAware=false for an AddIn and call PackAndGo in the same process.
	/// 
	/// The output files are put in a temporary folder.
	/// The folder is to be deleted.
	/// </summary>
	class PackAndGoClient : IDisposable
	{
		const bool preserveFolderStructure = true;
		private string topLevelFilePath;
		private Inventor.Application _inventorApp;
		private PackAndGoInput input;
		private string outputDirectory;
		private string inputFilePath;
		private string outputFilePath;
		private DesignProject outputProject; // valid if preserveFolderStructure==true
		private ProjectFilenameMapper filenameMapper;
		private bool _disposed = false;

		internal string OutputDirectory
		{
			get { return outputDirectory; }
		}

		/// <summary>
		/// Constructor creates the temporary directory and the filenames for the in/out files.
		/// </summary>
		internal PackAndGoClient(Inventor.Application app, Document topLevelDocument)
		{
			_inventorApp = app;
			topLevelFilePath = topLevelDocument.FullFileName;
			DesignProject activeDesignProject = _inventorApp.DesignProjectManager.ActiveDesignProject;
			string projectPath = activeDesignProject.FullFileName;
			// The directory and both temp files exist from here on (GetTempFileName creates an
			// empty file). Construct only inside a using block so Dispose removes them.
			outputDirectory = TempDirectory.CreateTemporaryDirectory();
			inputFilePath = Path.GetTempFileName();
			outputFilePath = Path.GetTempFileName();

			input =
				new PackAndGoInput
				{
					TopLevelFilePath = topLevelFilePath,
					ProjectFilePath = projectPath,
					ProjectIsDefault = ProjectUtils.ProjectIsDefault(activeDesignProject),
					DestinationFolder = outputDirectory
				};
		}

		/// <summary>
		/// Calls PackAndGoRunner to figure out which files a document probably references.
		/// </summary>
		internal PackAndGoOutput GetReferencedFiles()
		{
			return RunCommandWithRetry(PackAndGoCommand.GetFiles);
		}
		/// <summary>
		/// Calls PackAndGoRunner's CreateFolder command so that the files are put in the folder designated when this object was constructed.
		/// </summary>
		internal PackAndGoOutput Create(string[] additionalFiles, bool includeAllFilesUnderAssembly)
		{
			input.AdditionalFiles = additionalFiles;
			input.IncludeAllFilesUnderAssembly = includeAllFilesUnderAssembly;
			return RunCommandWithRetry(PackAndGoCommand.Create);
		}

		/// <summary>
		/// The input is rewritten on every run, so values set by Create and the current Inventor
		/// version reach the runner.
		/// </summary>
		private PackAndGoOutput RunCommandWithRetry(PackAndGoCommand command)
		{
			input.InventorMajorVersion = _inventorApp.SoftwareVersion.Major;
			JsonUtilities.WriteJsonFile(inputFilePath, input);
			var output = RunCommand(command);
			// Register runs only after a COM registration error and retries once, only if it
			// returns 0. A second failure is returned and reported by HasErrors.
			if (output.ComRegistrationError && PackAndGoRegister.Register() == 0)
			{
				// Successfully registered -> try again
				output = RunCommand(command);
			}

			return output;
		}

		private PackAndGoOutput RunCommand(PackAndGoCommand command)
		{
			// The exit code is not checked; the output file alone decides the result.
			RunPackAndGo(command, inputFilePath, outputFilePath);
			return JsonUtilities.ReadJsonFile<PackAndGoOutput>(outputFilePath);
		}

		/// <summary>
		/// Shows one message for the first problem found, in this order: registration, runner
		/// error, missing files. True means the caller should stop.
		/// </summary>
		internal static bool HasErrors(PackAndGoOutput output)
		{
			if (output.ComRegistrationError)
			{
				ShowMessage(string.Format(Properties.Resources.PackAndGoRegistrationError, "DTInterop.dll"), false);
				return true;
			}
			else if (!string.IsNullOrEmpty(output.Error))
			{
				ShowMessage(Properties.Resources.PackAndGoError + System.Environment.NewLine + output.Error, false);
				return true;
			}
			else if (FilesAreMissing(output.MissingFiles))
			{
				return true;
			}
			return false;
		}

		internal void InitializeFilenameMapping()
		{
			if (outputProject == null)
			{
				try
				{
					// The project file is expected next to the output, named after the top-level
					// file. For example, C:\w\Bracket.iam gives <output>\Bracket.ipj.
					var filePath = Path.Combine(outputDirectory, Path.GetFileNameWithoutExtension(topLevelFilePath) + ".ipj");
					// Registered with Inventor here; Dispose calls Remove on it.
					outputProject = _inventorApp.DesignProjectManager.DesignProjects.AddExisting(filePath);
					filenameMapper = new ProjectFilenameMapper(_inventorApp.DesignProjectManager.ActiveDesignProject, outputProject);
				}
				catch
				{
					// Initialization failed and something is seriously wrong. Just move on. The user will discover this soon enough.
				}
			}
		}

		/// <summary>
		/// Without a mapper only the bare file name is returned, so any folder structure is lost.
		/// </summary>
		internal string GetMappedFilename(string filename)
		{
			if (filenameMapper != null)
			{
				return filenameMapper.MapFilePath(filename);
			}
			return Path.GetFileName(filename);
		}

		private static int RunPackAndGo(PackAndGoCommand command, string inputFilePath, string outputFilePath)
		{
			var startPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// Each argument is quoted so paths with spaces stay whole, for example "GetFiles"
			// "C:\...\tmp1.tmp" "C:\...\tmp2.tmp".
			string args = string.Format(CultureInfo.CurrentCulture,
				"\"{0}\" \"{1}\" \"{2}\"",
				Enum.GetName(command.GetType(), command),
				inputFilePath,
				outputFilePath);

			var processStartInfo = new ProcessStartInfo();
			processStartInfo.FileName = Path.Combine(startPath, "Autodesk.Configurator360.PackAndGoRunner.exe");
			processStartInfo.Arguments = args;
			processStartInfo.CreateNoWindow = true;
			processStartInfo.UseShellExecute = false;
			using (Process p = Process.Start(processStartInfo))
			{
				// Blocks the calling thread until the runner exits, with no timeout.
				p.WaitForExit();
				return p.ExitCode;
			}
		}

		/// <summary>
		/// Returns true only when names remain after filtering, and the user has been told.
		/// </summary>
		private static bool FilesAreMissing(string[] missingFilesList)
		{
			if (missingFilesList == null || missingFilesList.Length == 0)
			{
				return false;
			}

			missingFilesList = FilterMissingFilenames(missingFilesList);
			if (missingFilesList.Length == 0)
			{
				return false;
			}

			StringBuilder sb = new StringBuilder();
			sb.AppendLine(Properties.Resources.UnresolvedReferences);
			sb.AppendLine();
			// At most 20 names are listed. With 25 missing files, 20 lines and then "..." are
			// shown.
			const int MaxReportedFiles = 20;
			int length = Math.Min(missingFilesList.Length, MaxReportedFiles);
			for (int i = 0; i < length; i++)
			{
				sb.AppendLine(missingFilesList[i]);
			}
			if (length < missingFilesList.Length)
			{
				sb.AppendLine("...");
			}

			ShowMessage(sb.ToString(), true);
			return true;
		}

		/// <summary>
		/// Shown from its own method, so that where WPF is missing only showing it fails, not the
		/// checks. The list of missing files is information; the others are errors.
		/// </summary>
		private static void ShowMessage(string text, bool isInformation)
		{
			System.Windows.MessageBox.Show(
				text,
				Properties.Resources.ProductName,
				System.Windows.MessageBoxButton.OK,
				isInformation ? System.Windows.MessageBoxImage.Asterisk : System.Windows.MessageBoxImage.Hand);
		}

		private static string[] FilterMissingFilenames(string[] missingFiles)
		{
			List<string> result = new List<string>(missingFiles.Length);
			foreach (var filename in missingFiles)
			{
				// "Embedding " text is a whitelist for filenames that should be ignored
				if (!filename.StartsWith("Embedding ") || !filename.EndsWith("\\"))
				{
					result.Add(filename);
				}
			}
			return result.ToArray();
		}
		#region IDisposable implementation

		/// <summary>
		/// Deletes the temporary files after Configurator 360 AddIn is finished with the Pack and Go output.
		/// </summary>
		public void Dispose()
		{
			if (_disposed)
				return;
			// The flag is set before any deletes, so a second call does nothing even if the first
			// one threw.
			_disposed = true;

			if (!string.IsNullOrEmpty(inputFilePath))
			{
				File.Delete(inputFilePath);
			}

			if (!string.IsNullOrEmpty(outputFilePath))
			{
				File.Delete(outputFilePath);
			}

			FileSystemUtils.DirectoryDeleteIgnoreReadOnly(outputDirectory);

			// Null unless InitializeFilenameMapping succeeded.
			if (outputProject != null)
			{
				outputProject.Remove();
			}
		}

		#endregion
	}
}
