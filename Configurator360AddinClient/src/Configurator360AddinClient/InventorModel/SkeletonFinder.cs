using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace Configurator360AddinClient.InventorModel
{
	/// <summary>
	/// Finds the parts that can serve as the skeleton of an assembly: parts placed in the assembly
	/// itself that other parts are derived from, or whose parameters the assembly or its parts
	/// derive.
	/// </summary>
	class SkeletonFinder
	{
		private readonly Document document;

		internal SkeletonFinder(Document document)
		{
			this.document = document;
		}

		/// <summary>
		/// Full file names, each once, in the order found. Empty for anything but an assembly.
		/// </summary>
		internal ICollection<string> FindSkeletonCandidates()
		{
			var candidates = new List<string>();
			var assemblyDocument = document as AssemblyDocument;
			if (assemblyDocument == null)
			{
				return candidates;
			}

			AddCandidates(candidates, assemblyDocument.ComponentDefinition.Parameters.DerivedParameterTables);
			foreach (Document referencedDocument in document.AllReferencedDocuments)
			{
				var partDocument = referencedDocument as PartDocument;
				if (partDocument == null)
				{
					continue;
				}
				var partCompDef = partDocument.ComponentDefinition;
				AddCandidates(candidates, partCompDef.Parameters.DerivedParameterTables);
				foreach (DerivedPartComponent derivedPart in partCompDef.ReferenceComponents.DerivedPartComponents)
				{
					// A derived part broken off from its source no longer follows it.
					if (derivedPart.LinkedToFile)
					{
						AddCandidate(candidates, derivedPart.ReferencedDocumentDescriptor);
					}
				}
			}
			return candidates;
		}

		private void AddCandidates(List<string> candidates, DerivedParameterTables tables)
		{
			foreach (DerivedParameterTable table in tables)
			{
				AddCandidate(candidates, table.ReferencedDocumentDescriptor);
			}
		}

		private void AddCandidate(List<string> candidates, DocumentDescriptor descriptor)
		{
			if (descriptor.ReferenceMissing || descriptor.ReferenceDisabled)
			{
				return;
			}
			// Only a part placed directly in the top-level assembly can be its skeleton.
			var source = descriptor.ReferencedDocument as Document;
			if (source == null || !(source is PartDocument) || !document.ReferencedDocuments.ContainsDocument(source))
			{
				return;
			}
			if (!candidates.Contains(source.FullFileName, StringComparer.OrdinalIgnoreCase))
			{
				candidates.Add(source.FullFileName);
			}
		}
	}
}
