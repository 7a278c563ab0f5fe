/*
 * FullyFree is null and NoFreedom is one shared empty DOF, so callers compare by reference.
 */
namespace Autodesk.ETO.AssemblyConnectors.DegreesOfFreedom
{
    public class DofExtremes
    {
        public static DOF FullyFree
        {
            get { return null; }
        }

        public static DOF NoFreedom
        {
            get { return noFreedom; }
        }

        private static DOF noFreedom = new DOF();
    }
}
