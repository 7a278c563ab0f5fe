/*
 * Builds an OriginOffsetDefinition for the X and Y origin offsets, with slot 0 holding X and slot
 * 1 holding Y. Each slot gets its parameter data and, when geometry is given, a persistent
 * reference to the geometry the offset is measured from.
 */
using Autodesk.ETO.AssemblyConnectors.Connectors;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    public class OriginOffsetUtilities
    {
        public static OriginOffsetDefinition CaptureSingleOriginOffsets(object originXOffset, object originXOffsetReferencedGeometry, object originYOffset, object originYOffsetReferencedGeometry)
        {
            var offsetDefinition = new OriginOffsetDefinition();
            offsetDefinition.Offsets[0] = new SingleAxisOffsetDefinition();
            offsetDefinition.Offsets[0].OffsetParameterData = ModelNumericParameterData.GetData(originXOffset, false);
            // Null geometry leaves ReferencedGeometry unset; non-null geometry is demoted and
            // identified through the one-argument PersistentIdentifier constructor.
            if (originXOffsetReferencedGeometry != null)
            {
                offsetDefinition.Offsets[0].ReferencedGeometry = new PersistentIdentifier(originXOffsetReferencedGeometry);
            }
            offsetDefinition.Offsets[1] = new SingleAxisOffsetDefinition();
            offsetDefinition.Offsets[1].OffsetParameterData = ModelNumericParameterData.GetData(originYOffset, false);
            if (originYOffsetReferencedGeometry != null)
            {
                offsetDefinition.Offsets[1].ReferencedGeometry = new PersistentIdentifier(originYOffsetReferencedGeometry);
            }

            return offsetDefinition;
        }

    }
}
