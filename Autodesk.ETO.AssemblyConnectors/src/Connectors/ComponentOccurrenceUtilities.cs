using Inventor;
using System;
using System.Linq;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    /// <summary>
    /// A utility class for working with <see cref="ComponentOccurrences"/> objects.
    /// </summary>
    public class ComponentOccurrenceUtilities
    {
        /// <summary>
        /// Finds the occurrence node in a particular assembly that corresponds to a specific <see cref="ComponentOccurrence"/>.
        /// This is useful when working with occurrences in a child assembly, where multiple assembly levels are involved.
        /// </summary>
        /// <param name="compOcc">The component occurrence you want to find.</param>
        /// <param name="comps">The components collection of an assembly.</param>
        /// <returns>If occurrence <paramref name="compOcc"/> is in a different sub-assembly document than that of
        /// <paramref name="comps"/>, this method will find the occurrence in <paramref name="comps"/> that
        /// corresponds to <paramref name="compOcc"/>. If the specified occurrence is found in the provided
        /// collection, it will be returned. Otherwise, this method returns null.</returns>
        public static ComponentOccurrence FindOccurrence( ComponentOccurrence compOcc, ComponentOccurrences comps )
        {
            // Matching goes by occurrence name only, so the overload works across assembly levels
            // where object identity differs.
            try
            {
                // A missing name makes the indexer throw, which is turned into a null result
                // below.
                return comps.get_ItemByName( compOcc.Name );
            }
            catch
            {
                // Every exception, not only "name not found", gives null.
                return null;
            }
        }

        /// <summary>
        /// Finds the occurrence node in a particular assembly that corresponds to a specific <see cref="ComponentOccurrence"/>.
        /// This is useful when working with occurrences in a child assembly, where multiple assembly levels are involved.
        /// </summary>
        /// <param name="compOcc">The component occurrence you want to find.</param>
        /// <param name="comps">The components collection of an assembly occurrence.</param>
        /// <returns>If occurrence <paramref name="compOcc"/> is in a different sub-assembly document than that of
        /// <paramref name="comps"/>, this method will find the occurrence in <paramref name="comps"/> that
        /// corresponds to <paramref name="compOcc"/>. If the specified occurrence is found in the provided
        /// collection, it will be returned. Otherwise, this method returns null.</returns>
        public static ComponentOccurrence FindOccurrence(ComponentOccurrence compOcc, ComponentOccurrencesEnumerator comps)
        {
            // Get the name of the thing we're trying to find
            string nameToFind = compOcc.Name;
            // Perform name-matching in a case-sensitive fashion
            // The match will be null if the intended occurrence isn't listed.
            return comps
                .Cast<ComponentOccurrence>()
                .FirstOrDefault(occ => occ.Name.Equals(nameToFind, StringComparison.Ordinal));
        }
    }
}
