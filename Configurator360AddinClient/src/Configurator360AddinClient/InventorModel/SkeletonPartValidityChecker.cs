using Inventor;

namespace Configurator360AddinClient.InventorModel
{
	/// <summary>
	/// Validates the skeleton part of a skeleton-based assembly. The skeleton's parameters drive the
	/// whole design, so what is only a warning for a part is an error here.
	/// </summary>
	class SkeletonPartValidityChecker : IDesignValidityChecker
	{
		private readonly PartDocument skeletonDocument;

		internal SkeletonPartValidityChecker(PartDocument skeletonDocument)
		{
			this.skeletonDocument = skeletonDocument;
		}

		public DesignValidityResult CheckValidity()
		{
			var document = (Document)skeletonDocument;
			var result = new DesignValidityResult(document.DisplayName);
			var partCompDef = skeletonDocument.ComponentDefinition;
			if (partCompDef.IsiPartMember)
			{
				result.AddError(ValidationMessages.iPartMember);
			}
			if (partCompDef.IsiPartFactory)
			{
				result.AddError(ValidationMessages.iPartFactory);
			}
			if (DocumentUtils.HasLinkedExcelParameters(document))
			{
				result.AddError(ValidationMessages.LinkedExcelParameters);
			}
			if (!DocumentUtils.AnyVisibleParameters(partCompDef.Parameters))
			{
				result.AddError(ValidationMessages.SkeletonNoVisibleParameters);
			}
			return result;
		}
	}
}
