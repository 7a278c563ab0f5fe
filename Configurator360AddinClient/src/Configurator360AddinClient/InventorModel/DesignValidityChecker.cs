/*
 * Chooses a checker by document type: assemblies and parts get their own subclasses, and any other
 * document falls back to this base class, whose check always reports an unsupported-type error.
 * Callers use CreateChecker and then CheckValidity, either directly or through
 * IDesignValidityChecker.
 */
using Inventor;

namespace Configurator360AddinClient.InventorModel
{
	/// <summary>
	/// Validate that a document can be uploaded. All checks can result in errors or warnings.
	/// </summary>
	class DesignValidityChecker : IDesignValidityChecker
	{
		protected Document topLevelDocument;

		internal static DesignValidityChecker CreateChecker(Document doc, bool checkAssemblyParameters)
		{
			if (doc is AssemblyDocument)
			{
				return new AssemblyValidityChecker((AssemblyDocument)doc, checkAssemblyParameters);
			}
			if (doc is PartDocument)
			{
				return new PartValidityChecker((PartDocument)doc);
			}
			return new DesignValidityChecker(doc);
		}

		internal DesignValidityChecker(Document doc)
		{
			topLevelDocument = doc;
		}

		internal virtual DesignValidityResult CheckValidity()
		{
			var result = new DesignValidityResult(topLevelDocument.DisplayName);
			result.AddError(ValidationMessages.UnsupportedDocumentType);
			return result;
		}

		DesignValidityResult IDesignValidityChecker.CheckValidity()
		{
			return CheckValidity();
		}

		internal static string WouldWorkInAssemblyMessage(string baseMessage)
		{
			// Puts the "place into an assembly" hint on its own line after the base message.
			return baseMessage + System.Environment.NewLine + ValidationMessages.PlaceIntoAnAssembly;
		}
	}
}
