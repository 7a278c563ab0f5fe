using Autodesk.ETO.AssemblyConnectors;
using Inventor;
using Microsoft.Win32;
using System.Linq;

namespace Configurator360AddinClient.InventorModel
{
	static class DocumentSaver
	{
		/// <summary>
		/// Saves the current document, if the document as changes or was not loaded from the file.
		/// </summary>
		/// <returns>True if the document was saved.</returns>
		internal static bool SaveFileIfNeeded()
		{
			// Return true if the file is already saved
			if (!FileNeedSave())
				return true;

			// Falls back to a message without a name when the document has never been saved.
			string saveRequiredMessage = null;
			string loadedFileName = GetCurrentLoadedFileName();
			if (!string.IsNullOrEmpty(loadedFileName))
			{
				saveRequiredMessage = string.Format(Properties.Resources.FileNeedSave, loadedFileName);
			}
			else
			{
				saveRequiredMessage = Properties.Resources.FileNeedSaveWithoutFileName;
			}
			if (!AskToSave(saveRequiredMessage))
				return false;

			// The result comes from checking again afterwards. A cancelled, skipped or failed save
			// leaves the document needing a save, so this returns false.
			StartSaveCommand();

			// Return false in case the user chooses not to save.
			return !FileNeedSave();
		}

		/// <summary>
		/// False when the user answers No. Asked from its own method, so that where WPF is missing
		/// only asking fails.
		/// </summary>
		private static bool AskToSave(string saveRequiredMessage)
		{
			var result = System.Windows.MessageBox.Show(saveRequiredMessage, Properties.Resources.ProductName, System.Windows.MessageBoxButton.YesNo);
			return result != System.Windows.MessageBoxResult.No;
		}

		/// <summary>
		/// Returns true only when there is an active document that is dirty or has no file name
		/// yet. With no active document, it returns false.
		/// </summary>
		internal static bool FileNeedSave()
		{
			Document doc = Utility.InventorApplication.ActiveDocument;
			if (doc != null && doc.InventorDocument != null)
			{
				if (doc.InventorDocument.Dirty || string.IsNullOrEmpty(doc.InventorDocument.FullFileName))
				{
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Requires an active document; this reads FullFileName without a null check.
		/// </summary>
		public static string GetCurrentLoadedFileName()
		{
			Document doc = Utility.InventorApplication.ActiveDocument;
			return doc.FullFileName;
		}

		/// <summary>
		/// Run the Save As command associated with the active document.
		/// </summary>
		internal static void StartSaveAsCommand()
		{
			Inventor.Application invApp = Utility.InventorApplication;

			// Check if document is loaded
			if (invApp.ActiveDocument != null)
			{
				// Invoke 'Save As' From ribbon commands (even if we are in a sketch)
				CommandManager commandManager = invApp.CommandManager;
				if (commandManager != null)
				{
					// The control definition name must match exactly as registered in Inventor.
					ControlDefinition commandItem = commandManager.ControlDefinitions["AppFileSaveAsCmd"];
					commandItem.Execute();
				}
			}
		}

		/// <summary>
		/// Save the active document.
		/// </summary>
		internal static void StartSaveCommand()
		{
			Inventor.Application invApp = Utility.InventorApplication;

			// Read-only documents are skipped without a message. The re-check in SaveFileIfNeeded
			// then returns false.
			if (invApp.ActiveDocument != null && invApp.ActiveDocument.IsModifiable)
			{
				CommandManager commandManager = invApp.CommandManager;
				if (commandManager != null)
				{
					ControlDefinition commandItem = commandManager.ControlDefinitions["AppFileSaveCmd"];
					commandItem.Execute();
				}
			}
		}
	}

	static class DocumentUtils
	{
		/// <summary>
		/// Matches by object identity, not by file name.
		/// </summary>
		internal static bool ContainsDocument(this DocumentsEnumerator documents, Document document)
		{
			foreach (Document doc in documents)
			{
				if (doc == document)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true if there are any parameters that the end-user may modify.
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns></returns>
		internal static bool AnyVisibleParameters(Parameters parameters)
		{
			// The root component's parameters are used both in the awc skeleton file and in the Inventor document.
			// The parameter may be interesting or not.
			// It can have its key flag set or not set.
			// The parameter may be driven by other parameters or not.

			// Key parameters are always shown, even if they are driven.
			foreach (Parameter p in parameters)
			{
				// A key parameter is enough on its own, even if driven.
				if (p.IsKey)
				{
					return true;
				}
			}

			// Interesting parameters can be controlled, unless driven.
			foreach (ModelParameter p in parameters.ModelParameters)
			{
				// A renamed model parameter counts only when nothing drives it, because a driven
				// value cannot be set by the user.
				if (p.Renamed && p.DrivenBy.Count == 0)
				{
					return true;
				}
			}

			// Look for user parameters as well
			foreach (UserParameter p in parameters.UserParameters)
			{
				// Any undriven user parameter counts, renamed or not.
				if (p.DrivenBy.Count == 0)
				{
					return true;
				}
			}
			return false;
		}

		internal static bool HasLinkedExcelParameters(Document doc)
		{
			// A document with no parameters has no linked tables.
			Inventor.Parameters parameters = ParameterUtils.GetParameters(doc);
			if (parameters == null)
			{
				return false;
			}
			try
			{
				// Excel tables
				var tables = parameters.ParameterTables;
				if (tables != null)
				{
					foreach (Inventor.ParameterTable table in tables)
					{
						if (table.Linked)
						{
							return true;
						}
					}
				}
			}
			catch
			{
				// When a linked table is not found: AccessViolationException
			}
			return false;
		}

		internal static bool HasInventor2010iLogic(Document doc)
		{
			// Only files last saved with a major version below 15 and containing iLogic are
			// flagged. Newer files pass.
			int major = doc.SoftwareVersionSaved.Major;
			const int Inventor2011MajorVersion = 15;
			return major < Inventor2011MajorVersion && HasiLogic(doc);
		}

		internal static bool HasiLogic(Document doc)
		{
			const string iLogicInterop = @"{3bdd8d79-2179-4b11-8a5a-257b1c0263ac}";
			return DocumentHasInterest(doc, iLogicInterop);
		}

		internal static bool DocumentHasInterest(Document doc, string clientId)
		{
			var interest = FindDocumentInterest(doc, clientId);
			// An interest that exists but is not kInterested is treated as absent.
			return interest != null && interest.InterestType == DocumentInterestTypeEnum.kInterested;
		}

		private static DocumentInterest FindDocumentInterest(Document doc, string clientId)
		{
			// Client ids compare case-insensitively, so hex letter case may differ but braces must
			// match. SingleOrDefault throws if two interests share the id.
			return doc.DocumentInterests.Cast<DocumentInterest>().Where(interest => string.Equals(interest.ClientId, clientId, System.StringComparison.OrdinalIgnoreCase)).SingleOrDefault();
		}
	}
}
