/*
 * Records a model entity as a stored identifier string and later resolves it back, relative to a
 * top-level occurrence or document. Construction can first demote an assembly proxy one level
 * down, and then asks DocumentElementIdentifier for an identifier. GetEntity finds the entity by
 * that identifier in the container's document. For an occurrence container, it also locates the
 * occurrence that holds a face or edge proxy. EntityInComponentOccurrence carries the pair back to
 * the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    public class PersistentIdentifier
    {
        /// <summary>
        /// The stored form of the reference; the parameterless constructor leaves it null.
        /// </summary>
        public string ElementIdentifier { get; set; }

        public PersistentIdentifier()
        {
        }

        public PersistentIdentifier(object proxy)
            : this(proxy, true)
        {
        }

        /// <summary>
        /// With demote set, the identifier is made for the proxy re-expressed in the context one
        /// level below the top assembly.
        /// </summary>
        public PersistentIdentifier(object proxy, bool demote)
        {
            if (demote)
            {
                proxy = DemoteProxy(proxy);
            }

            ElementIdentifier = new DocumentElementIdentifier(proxy).GetOrCreateIdentifier();
        }

        public EntityInComponentOccurrence GetEntity(ComponentOccurrenceOrDocument topLevelContainer)
        {
            // A suppressed or unreadable occurrence gives a null document, and GetEntity then
            // returns null.
            Document topLevelDocument = null;
            if (topLevelContainer.IsComponentOccurrence)
            {
                topLevelDocument = new ComponentDocument(topLevelContainer.ComponentOccurrence).Document;
            }
            else
            {
                topLevelDocument = topLevelContainer.Document;
            }
            if (topLevelDocument != null)
            {
                var entity = DocumentElementIdentifier.FindEntity(topLevelDocument, ElementIdentifier);
                ComponentOccurrence occurrence = null;
                if (topLevelContainer.IsComponentOccurrence)
                {
                    occurrence = GetComponentOccurrenceInContext(entity, topLevelContainer.ComponentOccurrence);
                }
                return new EntityInComponentOccurrence
                {
                    ComponentOccurrence = occurrence,
                    Entity = entity
                };
            }
            return null;
        }

        /// <summary>
        /// A path of one occurrence means the entity sits directly in that component, so its native
        /// object is returned. For longer paths, the occurrence at index 1 of the path supplies an
        /// assembly definition, which re-expresses the proxy. A non-assembly definition, or a
        /// failure reading it, raises InvalidOperationException.
        /// </summary>
        static object DemoteProxy(object topLevelProxy)
        {
            dynamic dynamicTopLevelProxy = topLevelProxy;

            var occurrencePath = ((ComponentOccurrence)dynamicTopLevelProxy.ContainingOccurrence).OccurrencePath;
            if (occurrencePath.Count == 1)
            {
                return dynamicTopLevelProxy.NativeObject;
            }
            var component = occurrencePath[1];

            AssemblyComponentDefinition definition;
            try
            {
                definition = component.Definition as AssemblyComponentDefinition;
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("No assembly component definition is available", ex);
            }
            if (definition == null)
            {
                throw new InvalidOperationException("No assembly component definition is available");
            }
            
            return definition.AdjustProxyContext(topLevelProxy);
        }

        /// <summary>
        /// Face and edge proxies are walked down from the top-level occurrence, matching each
        /// occurrence of the proxy's path among the current occurrence's sub-occurrences; any miss
        /// gives null. Other entities are attributed to the top-level occurrence itself.
        /// </summary>
        static ComponentOccurrence GetComponentOccurrenceInContext(object entity, ComponentOccurrence topLevelOccurrence)
        {
            if (entity is FaceProxy || entity is EdgeProxy)
            {
                dynamic faceOrEdgeProxy = entity;

                var occurrence = topLevelOccurrence;
                if (occurrence == null)
                {
                    return null;
                }
                foreach (ComponentOccurrence containingOccurrence in ((ComponentOccurrence)faceOrEdgeProxy.ContainingOccurrence).OccurrencePath)
                {
                    occurrence = ComponentOccurrenceUtilities.FindOccurrence(containingOccurrence, occurrence.SubOccurrences);
                    if (occurrence == null)
                    {
                        return null;
                    }
                }
                return occurrence;
            }
            return topLevelOccurrence;
        }
    }

    public class EntityInComponentOccurrence
    {
        public ComponentOccurrence ComponentOccurrence { get; set; }

        public object Entity { get; set; }
    }
}
