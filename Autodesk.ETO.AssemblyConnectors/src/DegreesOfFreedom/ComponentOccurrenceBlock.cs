/*
 * Holds the outcome of a rigid-block search: the block's DOF, the occurrence the search began
 * from, and the occurrences rigidly joined to it.
 */
using System.Collections.Generic;
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.DegreesOfFreedom
{
    public class ComponentOccurrenceBlock
    {
        public DOF Dof { get; set; }

        public ComponentOccurrence SeedOccurrence { get; set; }

        public ISet<ComponentOccurrence> ComponentOccurrences { get; set; }

        /// <summary>
        /// Used when no block is built, so the seed and the member set stay null.
        /// </summary>
        public ComponentOccurrenceBlock(DOF dof)
        {
            Dof = dof;
        }

        public ComponentOccurrenceBlock(DOF dof, ComponentOccurrence seedOccurrence, ISet<ComponentOccurrence> occurrencesInBlock)
        {
            Dof = dof;
            SeedOccurrence = seedOccurrence;
            ComponentOccurrences = occurrencesInBlock;
        }
    }
}
