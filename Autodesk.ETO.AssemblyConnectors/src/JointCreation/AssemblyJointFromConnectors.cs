using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Autodesk.ETO.AssemblyConnectors.Properties;
using Inventor;
using System;

namespace Autodesk.ETO.AssemblyConnectors.JointCreation
{
    /// <summary>
    /// Creates an assembly joint from two connectors.
    /// </summary>
    public class AssemblyJointFromConnectors
    {
        private AssemblyDocument assemblyDocument; 
        private AssemblyComponentDefinition assemblyCompDef;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="assemblyDocument">The assembly in which the created joints will be added.</param>
        public AssemblyJointFromConnectors(AssemblyDocument assemblyDocument)
        {
            this.assemblyDocument = assemblyDocument;
            assemblyCompDef = assemblyDocument.ComponentDefinition;
        }

        /// <summary>
        /// Creates a joint between two component occurrences using two connectors.
        /// </summary>
        /// <param name="occurrenceA">First component occurrence.</param>
        /// <param name="connectorNameA">Connector name in the first component occurrence.</param>
        /// <param name="occurrenceB">Second component occurrence.</param>
        /// <param name="connectorNameB">Connector name in the second component occurrence.</param>
        /// <returns>The created joint.</returns>
        /// <remarks>The connector features with the given names must exist in the documents
        /// for the given component occurrences.</remarks>
        public AssemblyJoint CreateJoint(ComponentOccurrence occurrenceA, string connectorNameA,
            ComponentOccurrence occurrenceB, string connectorNameB)
        {
            // Get connectors in the context of the corresponding occurrences.
            ConnectorOnEntity connectorA = GetConnector(occurrenceA, connectorNameA);
            // Both connectors are looked up before either is read, so a missing connector name
            // fails with ArgumentException before any missing connector data is reported.
            ConnectorOnEntity connectorB = GetConnector(occurrenceB, connectorNameB);
            // ReadConnector throws NullReferenceException when a connector feature holds no data,
            // so no joint is created for an empty connector.
            Connector[] connectors = new Connector[] { ReadConnector(connectorA), ReadConnector(connectorB) };

            // The connector at index 0 is the one that belongs to occurrence one of the joint.
            int indexOne = 0;
            // The captured joint keeps the connectors in the same order as the occurrences array
            // below: index 0 belongs to occurrence A and index 1 to occurrence B.
            CapturedJoint capturedJoint = new CapturedJoint(connectors, indexOne);

            // The created joint will reference these occurrences.
            ComponentOccurrence[] occurrences =
                new ComponentOccurrence[] { occurrenceA, occurrenceB };

            // The factory is built on the assembly document so the joint is added to that
            // assembly's joints collection.
            AssemblyJointFactory jointFactory = new AssemblyJointFactory(assemblyDocument);
            AssemblyJoint joint = jointFactory.CreateJoint(
                assemblyCompDef.Joints, occurrences, capturedJoint);

            // Attach client data to joint definition.
            // This marks the joint definition as one that has been created by this code.
            ConnectorFeatureInComponent[] occurrencesAndFeatures = new ConnectorFeatureInComponent[]
            {
                new ConnectorFeatureInComponent() { ComponentOccurrence = occurrenceA, ConnectorFeature = connectorA.ClientFeature },
                new ConnectorFeatureInComponent() { ComponentOccurrence = occurrenceB, ConnectorFeature = connectorB.ClientFeature }
            };

            // Client data is attached only after the joint exists, because the references are
            // stored against the created joint.
            ClientFeatureReferences featureReferences = new ClientFeatureReferences(joint, assemblyDocument);
            // Each feature is paired with its own occurrence so the reference stays tied to the
            // occurrence the connector was read from.
            featureReferences.AddConnectorReferences(occurrencesAndFeatures);

            return joint;
        }

        /// <summary>
        /// Gets the requested occurrence with component definitions in its path
        /// matching the definitions in the current assembly.
        /// </summary>
        /// <param name="occurrence">The occurrence to check.</param>
        /// <returns>Component occurrence in the current assembly.</returns>
        /// <remarks>This function should be used when constraining
        /// an opened document to a subassembly.
        /// When an opened document containing a subassembly
        /// is dragged into another assembly, the component definitions
        /// in the subassembly decompose to parts. This breaks references 
        /// between component occurrences and connector features.
        /// Occurrence path is used to retrieve the information of
        /// the previous component definitions and find new component 
        /// occurrences for creating joints, etc.</remarks>
        public ComponentOccurrence GetOccurrenceInContext(ComponentOccurrence occurrence)
        {
            // Path entries up to and including the one whose definition is this assembly are
            // skipped; only the entries after it are resolved.
            bool reachedThisAssembly = false;
            // resolvedCount counts the resolved entries, so the first one is searched among the
            // assembly's top-level occurrences and each later one among the sub-occurrences of the
            // previous match.
            int resolvedCount = 0;
            ComponentOccurrence currentOccurrence = null;
            foreach (ComponentOccurrence pathOccurrence in occurrence.OccurrencePath)
            {
                if (!reachedThisAssembly)
                {
                    try
                    {
                        // The entry whose definition matches this assembly is skipped by the
                        // continue below, so the search starts one level deeper.
                        reachedThisAssembly =
                            pathOccurrence.Definition as AssemblyComponentDefinition == assemblyCompDef;

                        continue;
                    }
                    catch (Exception ex)
                    {
                        // Reading Definition can fail for an entry in the path, and that failure
                        // is wrapped here so the caller gets one exception type.
                        throw new InvalidOperationException(
                            Resources.CannotGetComponentDefinitionInPath, ex);
                    }
                }

                if (resolvedCount == 0)
                {
                    currentOccurrence = ComponentOccurrenceUtilities.FindOccurrence(
                        pathOccurrence, assemblyCompDef.Occurrences);

                }
                else
                {
                    currentOccurrence = ComponentOccurrenceUtilities.FindOccurrence(
                        pathOccurrence, currentOccurrence.SubOccurrences);
                }

                resolvedCount++;

                // If any level cannot be matched, the whole path is treated as broken, rather than
                // returning a partial result.
                if (currentOccurrence == null)
                {
                    throw new ArgumentException(string.Format(
                        Resources.CannotFindComponentInPath, occurrence.Name, pathOccurrence.Name));
                }
            }

            // If no path entry follows the one matching this assembly, nothing is resolved and the
            // given occurrence is returned unchanged.
            return currentOccurrence ?? occurrence;
        }

        /// <summary>
        /// Gets a connector by looking at the document of a proxy object
        /// for a certain component occurrence and a selected connector name.
        /// </summary>
        /// <param name="occurrence">The component occurrence.</param>
        /// <param name="name">The name of the connector.</param>
        /// <returns>The connector.</returns>
        private ConnectorOnEntity GetConnector(ComponentOccurrence occurrence, string name)
        {
            Document document;

            try
            {
                // The connectors are stored in the component's own document, not in the assembly
                // that holds the occurrence.
                document = occurrence.Definition.Document as Document;
            }
            catch (Exception ex)
            {
                // A failure to reach the document is reported as an argument error that names the
                // occurrence.
                throw new ArgumentException(string.Format(
                    Resources.CannotGetTheDocumentForComponent0, occurrence.Name), ex);
            }

            DocumentConnectors documentConnectors = new DocumentConnectors(document);
            ConnectorOnEntity connectorOnEntity = documentConnectors.FindConnector(name);

            if (connectorOnEntity == null)
            {
                throw new ArgumentException(
                    string.Format(Resources.ConnectorNotFound0, name));
            }

            return connectorOnEntity;
        }

        /// <summary>
        /// Gets a connector storage.
        /// This function throws NullReferenceException if there is no 
        /// connector data object inside the connector feature.
        /// </summary>
        /// <param name="connectorOnEntity">Connector on entity.</param>
        /// <returns>Connector storage.</returns>
        private Connector ReadConnector(ConnectorOnEntity connectorOnEntity)
        {
            Connector connector = connectorOnEntity.ReadConnector();

            if (connector == null)
            {
                // A connector feature without data is reported as NullReferenceException, a type
                // callers may rely on.
                throw new NullReferenceException(
                    Resources.ConnectorFeatureHasNoData);
            }

            return connector;
        }
    }

    /// <summary>
    /// Holds a connector together with the component occurrence containing it.
    /// </summary>
    internal class ConnectorWithOccurrence
    {
        /// <summary>
        /// Connector.
        /// </summary>
        internal Connector Connector { get { return connector; } set { connector = value; } }
        private Connector connector;

        /// <summary>
        /// ComponentOccurrence containing the connector.
        /// </summary>
        internal ComponentOccurrence ComponentOccurrence { get { return componentOccurrence; } set { componentOccurrence = value; } }
        private ComponentOccurrence componentOccurrence;
    }

    /// <summary>
    /// Used to check whether the entities referenced by a connector can be accessed.
    /// </summary>
    public class ReferencedEntityVerifier
    {
        /// <summary>
        /// Returns true if the connector has geometry reference entities that have been 
        /// created using geometry proxies obtained from the specified document; otherwise, 
        /// returns false.
        /// </summary>
        /// <param name="connector">Connector.</param>
        /// <param name="doc">Document that contains the connector feature.</param>
        /// <returns>Result.</returns>
        public static bool CanAccessReferencedEntities(Connector connector, Document doc)
        {
            // The factory is created without an assembly; it is used here only to resolve the
            // referenced entities and creates no joint.
            AssemblyJointFactory jointFactory = new AssemblyJointFactory();
            ComponentOccurrenceOrDocument docObject = new ComponentOccurrenceOrDocument(doc);
            HalfJoint halfJoint = connector.HalfJoint;

            try
            {
                // Both the origin and the alignment entities must resolve; if either lookup
                // throws, the connector counts as not accessible.
                jointFactory.GetOriginEntities(docObject, halfJoint);
                jointFactory.GetAlignmentEntity(docObject, halfJoint);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true if the referenced entities can be accessed
        /// in the current context; otherwise, returns false.
        /// </summary>
        /// <param name="connectorOnEntity">Connector on entity.</param>
        /// <param name="doc">Document.</param>
        /// <returns>Result.</returns>
        public static bool CanAccessReferencedEntities(ConnectorOnEntity connectorOnEntity, Document doc)
        {
            // The referenced entities can be resolved in the current context
            // if a proxy can be created for the referenced entities with
            // the main document in focus.
            Connector connector = connectorOnEntity.ReadConnector();
            // A connector with no stored data has nothing to resolve, so it is reported as not
            // accessible instead of throwing.
            if (connector == null)
            {
                return false;
            }

            return CanAccessReferencedEntities(connector, doc);
        }
    }
}
