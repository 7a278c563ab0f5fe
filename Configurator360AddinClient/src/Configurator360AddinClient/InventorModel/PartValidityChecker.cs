using Inventor;

namespace Configurator360AddinClient.InventorModel
{
	/// <summary>
	/// Validates that the host's part documents can be uploaded.
	/// </summary>
	class PartValidityChecker : DesignValidityChecker
	{
		private readonly PartDocument partDocument;

		internal PartValidityChecker(PartDocument partDocument)
			: base(partDocument)
		{
			this.partDocument = partDocument;
		}

		internal override DesignValidityResult CheckValidity()
		{
			var result = new DesignValidityResult(topLevelDocument.DisplayName);
			var partCompDef = partDocument.ComponentDefinition;
			if (partCompDef.IsiPartMember)
			{
				// As with iAssemblies, an iPart works once it is placed into an assembly.
				result.AddError(WouldWorkInAssemblyMessage(ValidationMessages.iPartMember));
			}
			if (partCompDef.IsiPartFactory)
			{
				result.AddError(WouldWorkInAssemblyMessage(ValidationMessages.iPartFactory));
			}
			if (DocumentUtils.HasInventor2010iLogic(topLevelDocument))
			{
				result.AddError(ValidationMessages.Inventor2010iLogic);
			}
			// Values from a linked spreadsheet cannot be changed by the end-user.
			if (DocumentUtils.HasLinkedExcelParameters(topLevelDocument))
			{
				result.AddWarning(ValidationMessages.LinkedExcelParameters);
			}
			if (!DocumentUtils.AnyVisibleParameters(partCompDef.Parameters))
			{
				result.AddWarning(ValidationMessages.NoVisibleParameters);
			}
			return result;
		}
	}
}
