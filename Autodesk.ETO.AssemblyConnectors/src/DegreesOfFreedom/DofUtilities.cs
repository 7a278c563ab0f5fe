/*
 * Reads an occurrence's degrees of freedom from Inventor and converts them to a DOF, using the
 * shared extremes for the all-free and all-fixed cases.
 */
using Inventor;
using Autodesk.ETO.AssemblyConnectors.Geometry;

namespace Autodesk.ETO.AssemblyConnectors.DegreesOfFreedom
{
    class DofUtilities
    {
        internal static DOF GetRelativeDof(ComponentOccurrence occurrence)
        {
            int degreesOfTranslationalFreedom;
            ObjectsEnumerator degreesOfTranslationalFreedomVectors;
            int degreesOfRotationalFreedom;
            ObjectsEnumerator degreesOfRotationalFreedomVectors;
            Inventor.Point location;
            occurrence.GetDegreesOfFreedom(out degreesOfTranslationalFreedom,
                out degreesOfTranslationalFreedomVectors, out degreesOfRotationalFreedom,
                out degreesOfRotationalFreedomVectors, out location);

            // Three free translations and three free rotations mean fully free, returned as null.
            if (degreesOfTranslationalFreedom == 3 && degreesOfRotationalFreedom == 3)
            {
                // fully free
                return DofExtremes.FullyFree;
            }
            if (degreesOfTranslationalFreedom == 0 && degreesOfRotationalFreedom == 0)
            {
                // fully restricted
                return DofExtremes.NoFreedom;
            }
            // Each vector takes three slots, so arrays are sized count*3. For example, two
            // translations and one rotation give lengths 6 and 3, which IsPlanar checks. A zero
            // count gives an empty array, and Center holds the location point's coordinates.
            var degreeOfFreedom = new DOF()
            {
                Translations = new double[degreesOfTranslationalFreedom * 3],
                Rotations = new double[degreesOfRotationalFreedom * 3],
                Center = TransientGeometryUtilities.GetCoordinates(location)
            };
            // i advances by three per vector, writing X, Y, Z in order, and is reset before the
            // rotation vectors.
            int i = 0;
            foreach (Vector vector in degreesOfTranslationalFreedomVectors)
            {
                degreeOfFreedom.Translations[i++] = vector.X;
                degreeOfFreedom.Translations[i++] = vector.Y;
                degreeOfFreedom.Translations[i++] = vector.Z;
            }
            i = 0;
            foreach (Vector vector in degreesOfRotationalFreedomVectors)
            {
                degreeOfFreedom.Rotations[i++] = vector.X;
                degreeOfFreedom.Rotations[i++] = vector.Y;
                degreeOfFreedom.Rotations[i++] = vector.Z;
            }
            return degreeOfFreedom;
        }
    }
}
