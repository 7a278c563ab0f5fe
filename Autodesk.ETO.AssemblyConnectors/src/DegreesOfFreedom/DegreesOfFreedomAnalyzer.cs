/*
 * Classifies how a group of rigidly joined assembly occurrences can move. GetRigidBlock grows a
 * block from a seed by following rigid joints through the candidate set given at construction. The
 * block is then ruled fixed if it is grounded or rigidly tied to a non-candidate. It is ruled
 * fully free if it has no other joints or a member reads as fully free. Otherwise it takes the DOF
 * that DofUtilities reports for its single partly free member.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.Geometry;

namespace Autodesk.ETO.AssemblyConnectors.DegreesOfFreedom
{
    public class DegreesOfFreedomAnalyzer
    {
        private readonly AssemblyDocument assemblyDocument;
        private readonly AssemblyComponentDefinition assemblyCompDef;
        /// <summary>
        /// Occurrences allowed to join a block; anything outside this set is treated as unable to
        /// move.
        /// </summary>
        private ISet<ComponentOccurrence> possiblyFreeOccurrences;

        public DegreesOfFreedomAnalyzer(AssemblyDocument assemblyDocument, ISet<ComponentOccurrence> possiblyFreeOccurrences)
        {
            this.assemblyDocument = assemblyDocument;
            this.assemblyCompDef = assemblyDocument.ComponentDefinition;
            this.possiblyFreeOccurrences = possiblyFreeOccurrences;
        }

        public ComponentOccurrenceBlock GetRigidBlock(ComponentOccurrence occurrence)
        {
            // A non-candidate seed yields a block carrying only NoFreedom, with SeedOccurrence and
            // ComponentOccurrences left null.
            if (!possiblyFreeOccurrences.Contains(occurrence))
            {
                return new ComponentOccurrenceBlock(DofExtremes.NoFreedom);
            }
            var occurrencesBlock = new HashSet<ComponentOccurrence>() { occurrence };
            CollectRigidConnections(occurrence, occurrencesBlock);
            // ignore blocks with grounded occurrences
            if (occurrencesBlock.Any(o => o.Grounded))
            {
                return new ComponentOccurrenceBlock(DofExtremes.NoFreedom, occurrence, occurrencesBlock);
            }
            // Collects members that have at least one non-rigid joint; a member is added once per
            // such joint, but only the count is used.
            var possiblyRestrictedOrMovingOccurrences = new List<ComponentOccurrence>(occurrencesBlock.Count);
            foreach (var occInBlock in occurrencesBlock)
            {
                foreach (AssemblyJoint joint in occInBlock.Joints)
                {
                    if (joint.Definition.JointType == AssemblyJointTypeEnum.kRigidJointType)
                    {
                        var otherOccurrence = AssemblyJointUtilities.OtherComponent(joint, occInBlock);
                        // Rigid joints to other candidates lead inside the block already, since
                        // CollectRigidConnections followed them.
                        if (possiblyFreeOccurrences.Contains(otherOccurrence))
                        {
                            continue;
                        }
                        // other occurrence is not free to move

                        return new ComponentOccurrenceBlock(DofExtremes.NoFreedom, occurrence, occurrencesBlock);
                    }
                    possiblyRestrictedOrMovingOccurrences.Add(occInBlock);
                }
            }
            // The block has only rigid joints among its own members, so it is reported fully free.
            if (possiblyRestrictedOrMovingOccurrences.Count == 0)
            {
                return new ComponentOccurrenceBlock(DofExtremes.FullyFree, occurrence, occurrencesBlock);
            }
            var occurrencesWithDof = new List<ComponentOccurrenceWithDof>(occurrencesBlock.Count);
            foreach (var occInBlock in occurrencesBlock)
            {
                // FullyFree is null and NoFreedom is one shared instance, so these checks compare
                // references. A null DOF ends the loop as fully free, and the shared instance is
                // dropped.
                var dof = DofUtilities.GetRelativeDof(occInBlock);
                if (dof == DofExtremes.FullyFree)
                {
                    return new ComponentOccurrenceBlock(DofExtremes.FullyFree, occurrence, occurrencesBlock);
                }
                if (dof != DofExtremes.NoFreedom)
                {
                    occurrencesWithDof.Add(new ComponentOccurrenceWithDof(occInBlock, dof));
                }
            }
            if (occurrencesWithDof.Count == 0)
            {
                return new ComponentOccurrenceBlock(DofExtremes.NoFreedom, occurrence, occurrencesBlock);
            }
            // With exactly one partly free member, its DOF becomes the block's; two or more partly
            // free members fall through to FullyFree.
            if (occurrencesWithDof.Count == 1)
            {
                var dof = occurrencesWithDof[0].Dof;
                // The branch covers two translations plus one rotation, or translation only; the
                // seed's range-box midpoint then replaces the location GetRelativeDof stored.
                if (dof.IsPlanar || dof.Rotations == null || dof.Rotations.Length == 0)
                {
                    // do not set center point for pin joints because the pin's center causes an infinitely small DOF
                    SetDofCenter(dof, occurrence);
                }
                return new ComponentOccurrenceBlock(dof, occurrence, occurrencesBlock);
            }
            return new ComponentOccurrenceBlock(DofExtremes.FullyFree, occurrence, occurrencesBlock);
        }

        /// <summary>
        /// Depth-first walk over rigid joints that adds each unvisited candidate reached and
        /// recurses from it; the Contains check stops cycles, e.g. A-B-A ends after B.
        /// </summary>
        private void CollectRigidConnections(ComponentOccurrence occurrence, ISet<ComponentOccurrence> occurrencesBlock)
        {
            foreach (AssemblyJoint joint in occurrence.Joints)
            {
                var otherOccurrence = AssemblyJointUtilities.OtherComponent(joint, occurrence);
                if (joint.Definition.JointType == AssemblyJointTypeEnum.kRigidJointType && !occurrencesBlock.Contains(otherOccurrence)
                    && possiblyFreeOccurrences.Contains(otherOccurrence))
                {
                    occurrencesBlock.Add(otherOccurrence);
                    CollectRigidConnections(otherOccurrence, occurrencesBlock);
                }
            }
        }

        private static void SetDofCenter(DOF dof, ComponentOccurrence occurrence)
        {
            dof.Center = ComponentCenterPoint(occurrence);
        }

        /// <summary>
        /// GetBoxData fills the min and max corners of the occurrence's range box, and their
        /// midpoint is returned as the center.
        /// </summary>
        private static double[] ComponentCenterPoint(ComponentOccurrence occurrence)
        {
            var rangeBox = occurrence.RangeBox;
            var minPoint = new double[] { };
            var maxPoint = new double[] { };
            rangeBox.GetBoxData(ref minPoint, ref maxPoint);
            return DoubleArray3DMath.MidPoint(minPoint, maxPoint);
        }
    }
}
