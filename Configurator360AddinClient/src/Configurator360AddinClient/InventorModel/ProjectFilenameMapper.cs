using System.Collections.Generic;
using System.IO;
using ETO360.Web.Utilities;
using Inventor;

namespace Configurator360AddinClient.InventorModel
{
	/// <summary>
	/// Maps a file of the design's project to where Pack and Go put it in the output project: a
	/// file under the workspace, a workgroup or a library keeps its path below the same folder of
	/// the output project. Results are relative to the output project's folder.
	/// </summary>
	class ProjectFilenameMapper
	{
		private readonly List<KeyValuePair<string, string>> sourceRoots;
		private readonly List<KeyValuePair<string, string>> outputRoots;
		private readonly string outputProjectFilePath;

		internal ProjectFilenameMapper(DesignProject sourceProject, DesignProject outputProject)
		{
			sourceRoots = GetRoots(sourceProject);
			outputRoots = GetRoots(outputProject);
			outputProjectFilePath = outputProject.FullFileName;
		}

		/// <summary>
		/// A file under none of the source project's folders, or whose folder the output project
		/// lacks, maps to its bare file name. Null stays null.
		/// </summary>
		internal string MapFilePath(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
			{
				return filePath;
			}
			// The deepest folder holding the file wins, so a library inside the workspace is
			// mapped as a library.
			KeyValuePair<string, string>? bestRoot = null;
			foreach (var root in sourceRoots)
			{
				if (FileSystemUtils.IsInDirectoryCone(root.Value, filePath) && (bestRoot == null || root.Value.Length > bestRoot.Value.Value.Length))
				{
					bestRoot = root;
				}
			}
			if (bestRoot != null)
			{
				foreach (var root in outputRoots)
				{
					if (root.Key == bestRoot.Value.Key)
					{
						string pathBelowRoot = Path.GetFullPath(filePath).Substring(bestRoot.Value.Value.Length);
						return PathUtilities.MakeRelativePath(outputProjectFilePath, Path.Combine(root.Value, pathBelowRoot));
					}
				}
			}
			return Path.GetFileName(filePath);
		}

		/// <summary>
		/// Pairs of a key ("Workspace", "Workgroup:name" or "Library:name") and the folder's full
		/// path ending in a separator. Relative folders are relative to the project file's folder.
		/// </summary>
		private static List<KeyValuePair<string, string>> GetRoots(DesignProject project)
		{
			var roots = new List<KeyValuePair<string, string>>();
			string projectFolder = Path.GetDirectoryName(project.FullFileName);
			AddRoot(roots, "Workspace", projectFolder, project.WorkspacePath);
			foreach (ProjectPath projectPath in project.WorkgroupPaths)
			{
				AddRoot(roots, "Workgroup:" + projectPath.Name, projectFolder, projectPath.Path);
			}
			foreach (ProjectPath projectPath in project.LibraryPaths)
			{
				AddRoot(roots, "Library:" + projectPath.Name, projectFolder, projectPath.Path);
			}
			return roots;
		}

		private static void AddRoot(List<KeyValuePair<string, string>> roots, string key, string projectFolder, string folder)
		{
			if (string.IsNullOrEmpty(folder))
			{
				return;
			}
			string fullPath = Path.GetFullPath(Path.Combine(projectFolder, folder)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			roots.Add(new KeyValuePair<string, string>(key, fullPath + Path.DirectorySeparatorChar));
		}
	}
}
