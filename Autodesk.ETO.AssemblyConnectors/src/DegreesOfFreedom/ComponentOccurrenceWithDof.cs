/*
 * Pairs an occurrence with the partial DOF read for it while the analyzer examines a block.
 */
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.DegreesOfFreedom
{
    public class ComponentOccurrenceWithDof
    {
        public DOF Dof { get; set; }

        public ComponentOccurrence Occurrence { get; set; }

        public ComponentOccurrenceWithDof(ComponentOccurrence occurrence, DOF dof)
        {
            Occurrence = occurrence;
            Dof = dof;
        }
    }
}
