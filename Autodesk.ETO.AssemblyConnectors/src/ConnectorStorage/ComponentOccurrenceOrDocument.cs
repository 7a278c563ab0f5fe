/*
 * Holds either an occurrence or a document as the top-level container that
 * PersistentIdentifier.GetEntity resolves against.
 */
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorStorage
{
    public class ComponentOccurrenceOrDocument
    {
        public ComponentOccurrence ComponentOccurrence { get; set; }
        public Document Document { get; set; }

        /// <summary>
        /// The occurrence takes precedence: once it is set, GetEntity ignores Document.
        /// </summary>
        public bool IsComponentOccurrence
        {
            get { return ComponentOccurrence != null; }
        }

        public ComponentOccurrenceOrDocument()
        {
        }

        public ComponentOccurrenceOrDocument(ComponentOccurrence componentOccurrence)
        {
            ComponentOccurrence = componentOccurrence;
        }

        public ComponentOccurrenceOrDocument(Document document)
        {
            Document = document;
        }
    }
}
