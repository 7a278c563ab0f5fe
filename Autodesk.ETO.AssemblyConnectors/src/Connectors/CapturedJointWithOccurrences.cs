using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    /// <summary>
    /// Pairs a captured joint with the occurrences it joins.
    /// </summary>
    public class CapturedJointWithOccurrences
    {
        /// <summary>
        /// Gets the captured joint.
        /// </summary>
        public CapturedJoint CapturedJoint { get; set; }

        /// <summary>
        /// Gets the occurrences.
        /// </summary>
        public Inventor.ComponentOccurrence[] Occurrences { get; set; }
    }
}
