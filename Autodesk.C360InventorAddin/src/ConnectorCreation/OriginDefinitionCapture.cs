/*
 * Turns one joint origin into an OriginDefinition, taking a geometry intent plus its definition
 * type. The definition names the origin's topology by persistent identifiers and describes the
 * origin as a snap on that topology. AssemblyJointCapture calls Capture once for each half joint.
 * The intent type is recorded first, and referenced faces are stored for the round-face-centre
 * type. The origin's face or edge is then matched to a point snap; if no valid snap results,
 * Capture throws instead of returning a partial definition.
 */
using Autodesk.ETO.AssemblyConnectors.Geometry;
using Inventor;
using resources = Autodesk.C360InventorAddin.resources;
using Autodesk.ETO.AssemblyConnectors.Connectors;

namespace Autodesk.C360InventorAddin.ConnectorCreation
{
    // Captures the joint origin definition to an OriginDefinition.
    internal class OriginDefinitionCapture
    {
        internal static OriginDefinition Capture(
            string jointName, 
            AssemblyJointOriginDefinitionType originDefinitionType, 
            GeometryIntent origin, 
            FaceCollection referencedFaces)
        {
            var originDefinition = new OriginDefinition { DefinitionType = originDefinitionType };

            var originPoint = GetOriginIntentPoint(originDefinition, origin);

            if (originDefinition.DefinitionType == AssemblyJointOriginDefinitionType.kRoundFaceCenterJointOriginDefinitionType)
            {
                // Inventor collections are 1-based, so referencedFaces[1] and [2] fill slots 0 and
                // 1; this branch expects at least two faces in the collection.
                originDefinition.ReferencedFaces = new PersistentIdentifier[2];
                for (int i = 0; i < 2; i++)
                {
                    originDefinition.ReferencedFaces[i] = new PersistentIdentifier(referencedFaces[i + 1]);
                }
            }

            // Find the closest point in the topology, by scanning all of it.
            var faceProxy = origin.Geometry as FaceProxy;
            var edgeProxy = origin.Geometry as EdgeProxy;
            var point = origin.Point;

            // A face origin may snap to one of the face's edges. That edge is found on the native
            // body, so it is wrapped in a proxy in the face's occurrence before it is identified,
            // keeping it in the same assembly context as the face.
            if (faceProxy != null)
            {
                originDefinition.MainTopologyType = TopologyType.Face;
                originDefinition.MainTopology = new PersistentIdentifier(faceProxy);
                var snapSpec = new FacePointMatcher(faceProxy.NativeObject, PointComparison.Tolerance).FindPoint(point);
                if (snapSpec != null)
                {
                    originDefinition.PointSnap = snapSpec.PointSnap;
                    var snapSpecEdge = snapSpec as EdgeWithSnap;
                    if (snapSpecEdge != null)
                    {
                        EdgeProxy edge = ProxyUtils.CreateGeometryProxy<EdgeProxy>(faceProxy.ContainingOccurrence, snapSpecEdge.Edge);
                        originDefinition.SubTopology = new PersistentIdentifier(edge);
                    }
                }
            }
            else if (edgeProxy != null)
            {
                originDefinition.MainTopologyType = TopologyType.Edge;
                originDefinition.MainTopology = new PersistentIdentifier(edgeProxy);
                var snapSpec = EdgePointMatcher.FindPoint(edgeProxy.NativeObject, point, PointComparison.Tolerance);
                if (snapSpec != null)
                {
                    originDefinition.PointSnap = snapSpec.PointSnap;
                }
            }

            // The joint name is formatted into the resource message so the user can tell which
            // joint's origin could not be resolved.
            if (originDefinition.PointSnap == null || !originDefinition.PointSnap.IsValid)
            {
                throw new System.InvalidOperationException(string.Format(resources.CannotIdentifyOriginPoint, jointName));
            }

            return originDefinition;
        }

        private static Point GetOriginIntentPoint(OriginDefinition originDefinition, GeometryIntent origin)
        {
            // Records the intent type on the definition as a side effect; a point is returned only
            // for a geometry intent whose value is a Point, otherwise null.
            originDefinition.GeometryIntentType = origin.IntentType;
            var originIntent = origin.Intent;
            Point originPoint = null;
            switch (originDefinition.GeometryIntentType)
            {
                case IntentTypeEnum.kPointIntent:
                    var kind = (PointIntentEnum)originIntent;
                    break;
                case IntentTypeEnum.kGeometryIntent:
                    originPoint = originIntent as Point;
                    break;
            }
            return originPoint;
        }
    }
}
