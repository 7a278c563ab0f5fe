/*
 * Resolves the document behind an assembly occurrence, and returns null instead of throwing when
 * the occurrence is suppressed or its definition cannot be reached.
 */
using System.Diagnostics.CodeAnalysis;
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorStorage
{
    public class ComponentDocument
    {
        private readonly ComponentOccurrence componentOccurrence;

        public ComponentDocument(ComponentOccurrence componentOccurrence)
        {
            this.componentOccurrence = componentOccurrence;
        }

        public Document Document
        {
            get
            {
                // A suppressed occurrence is not asked for its definition at all.
                if (componentOccurrence.Suppressed)
                {
                    return null;
                }

                // Any exception while reading the definition is swallowed and reported as null.
                try
                {
                    return componentOccurrence.Definition.Document as Document;
                }
                catch
                {
                }
                return null;
            }
        }
    }
}
