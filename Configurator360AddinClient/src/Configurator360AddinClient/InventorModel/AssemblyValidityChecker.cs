/*
 * Checks an assembly document for conditions that block upload and collects them in a
 * DesignValidityResult. iAssembly members and factories, old-version iLogic, an assembly with no
 * occurrences and an intent-flagged document are errors, while a lack of user-editable parameters
 * is only a warning. The intent check switches off that parameter check.
 */
using Inventor;

namespace Configurator360AddinClient.InventorModel
{
	/// <summary>
	/// Validates that Inventor assembly documents can be uploaded.
	/// </summary>
	class AssemblyValidityChecker : DesignValidityChecker
	{
		private readonly AssemblyDocument assemblyDocument;
		private bool checkAssemblyParameters;

		internal AssemblyValidityChecker(AssemblyDocument assemblyDocument, bool checkAssemblyParameters)
			: base(assemblyDocument)
		{
			this.assemblyDocument = assemblyDocument;
			this.checkAssemblyParameters = checkAssemblyParameters;
		}

		internal override DesignValidityResult CheckValidity()
		{
			var result = new DesignValidityResult(assemblyDocument.DisplayName);
			var assemblyCompDef = assemblyDocument.ComponentDefinition;
			if (assemblyCompDef.IsiAssemblyMember)
			{
				result.AddError(WouldWorkInAssemblyMessage(ValidationMessages.iAssemblyMember));
			}
			if (assemblyCompDef.IsiAssemblyFactory)
			{
				result.AddError(WouldWorkInAssemblyMessage(ValidationMessages.iAssemblyFactory));
			}
			if (DocumentUtils.HasInventor2010iLogic(topLevelDocument))
			{
				result.AddError(ValidationMessages.Inventor2010iLogic);
			}

			if (assemblyCompDef.Occurrences.Count == 0)
			{
				result.AddError(ValidationMessages.NoComponents);
			}
			if (IsIntentAssembly)
			{
				result.AddError(ValidationMessages.InventorEtoModel);
				// This is stored in the field, so this call and any later call on the same checker
				// skip the visible-parameter warning.
				checkAssemblyParameters = false;
			}

			if (checkAssemblyParameters && !DocumentUtils.AnyVisibleParameters(assemblyCompDef.Parameters))
			{
				result.AddWarning(ValidationMessages.NoVisibleParameters);
			}
			return result;
		}

		private bool IsIntentAssembly
		{
			get
			{
				const string IntentInterop = @"{7B2D71D4-8F71-4600-8EFC-B5A2F785B926}";
				// Both conditions must hold: the document registers interest for that client id,
				// and it carries a private stream named Intent.
				return (DocumentUtils.DocumentHasInterest(topLevelDocument, IntentInterop) && topLevelDocument.HasPrivateStream("Intent"));
			}
		}
	}
}
