/*
 * Highlights the geometry that a connector depends on while its feature is preselected. Each
 * instance reads the connector stored on a native or proxy feature. It asks the joint factory for
 * the origin entities and the alignment entity, relative to the feature's occurrence or the active
 * document. These are then painted in the primary and secondary select colors. The highlight sets
 * are static, so at most one pair exists across all instances, and ClearHighlighting can remove
 * them without an instance. Each ChangeHighlight call with origin entities clears the previous
 * pair before drawing.
 */
using System.Collections.Generic;
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Autodesk.ETO.AssemblyConnectors.JointCreation;
using Inventor;

namespace Autodesk.C360InventorAddin.ConnectorClientFeature
{
    internal class DependencyHighlighter
    {
        private readonly ClientFeature clientFeature;
        private readonly Application application;
        private readonly Document document;
        /// <summary>
        /// Filled by GetEntities. It stays null when the feature or its stored connector is
        /// missing, which makes ChangeHighlight do nothing.
        /// </summary>
        private ICollection<object> originEntities;
        private object alignmentEntity;
        /// <summary>
        /// Static, so a later instance, or the static clear, can delete sets that an earlier
        /// instance created.
        /// </summary>
        private static HighlightSet OriginHighlightSet;
        private static HighlightSet AlignmentHighlightSet;

        internal DependencyHighlighter(ClientFeature clientFeature, Application application)
        {
            this.clientFeature = clientFeature;
            this.application = application;
            // This is the active document, not necessarily the feature's own; the highlight sets
            // and the joint factory both use it.
            document = application.ActiveDocument;
        }

        internal void ChangeHighlight(bool highlight)
        {
            try
            {
                // An ArgumentException during the entity lookup ends the call silently and leaves
                // any existing highlights in place.
                GetEntities();
            }
            catch (System.ArgumentException)
            {
                return;
            }

            // Without origin entities nothing is cleared or drawn, so an alignment entity on its
            // own is never highlighted.
            if (originEntities != null && originEntities.Count > 0)
            {
                // Clearing runs for both true and false, so ChangeHighlight(false) only removes
                // highlights.
                ClearHighlighting();

                if (highlight)
                {
                    OriginHighlightSet = document.CreateHighlightSet();
                    OriginHighlightSet.Color = application.ActiveColorScheme.PrimarySelectColor;

                    foreach (object entity in originEntities)
                    {
                        // Null entries in the origin collection are skipped rather than added to
                        // the set.
                        if (entity != null)
                        {
                            OriginHighlightSet.AddItem(entity);
                        }
                    }

                    if (alignmentEntity != null)
                    {
                        AlignmentHighlightSet = document.CreateHighlightSet();
                        AlignmentHighlightSet.Color = application.ActiveColorScheme.SecondarySelectColor;
                        AlignmentHighlightSet.AddItem(alignmentEntity);
                    }
                }
            }
        }

        private void GetEntities()
        {
            if(clientFeature == null)
            {
                return;
            }

            var connector = ConnectorOnEntity.ReadConnectorOnNativeOrProxy(clientFeature);
            if(connector == null)
            {
                return;
            }
            var jointFactory = AssemblyJointFactory.Create(document);
            ComponentOccurrenceOrDocument owner;
            // A proxy's entities are resolved in its containing occurrence; a native feature uses
            // the active document as owner.
            ClientFeatureProxy proxyFeature = clientFeature as ClientFeatureProxy;
            if (proxyFeature != null)
            {
                owner = new ComponentOccurrenceOrDocument(proxyFeature.ContainingOccurrence);
            }
            else
            {
                owner = new ComponentOccurrenceOrDocument(document);
            }
            originEntities = jointFactory.GetOriginEntities(owner, connector.HalfJoint);
            alignmentEntity = jointFactory.GetAlignmentEntity(owner, connector.HalfJoint);
        }

        /// <summary>
        /// Runs only when an origin set exists. An alignment set is created only after an origin
        /// set, so it never exists alone. Delete failures are ignored, and both references are
        /// reset in every case.
        /// </summary>
        internal static void ClearHighlighting()
        {
            if (OriginHighlightSet != null)
            {
                try
                {
                    if (OriginHighlightSet != null)
                    {
                        OriginHighlightSet.Delete();
                    }
                    if (AlignmentHighlightSet != null)
                    {
                        AlignmentHighlightSet.Delete();
                    }
                }
                catch
                {
                }
                finally
                {
                    OriginHighlightSet = null;
                    AlignmentHighlightSet = null;
                }
            }
        }
    }
}
