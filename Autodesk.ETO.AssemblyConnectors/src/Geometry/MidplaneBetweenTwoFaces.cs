using Inventor;
using System;

namespace Autodesk.ETO.AssemblyConnectors.Geometry
{
    /// <summary>
    /// Calculate properties of a midplane. Created specifically for use in a midplane joint.
    /// </summary>
    internal class MidplaneBetweenTwoFaces
    {
        /// <summary>
        /// Calculates the point and orientation of the connector.
        /// </summary>
        /// <param name="referenceConnectionPoint">Reference point on the connector.</param>
        /// <param name="faceObjects">Collection containing two face objects.</param>
        /// <returns>A ConnectionPoint object containing the point and orientation of the reference point.</returns>
        internal static ConnectionPoint CalculatePointOnMidplane(ConnectionPoint referenceConnectionPoint, FaceCollection faceObjects)
        {
            if (faceObjects == null || faceObjects.Count != 2)
            {
                throw new ArgumentException("Invalid FaceCollection in CalculatePointOnMidplane");
            }

            Face[] faces = new Face[2];
            Plane[] facePlanes = new Plane[2];

            for (int i = 0; i < 2; i++)
            {
                // FaceCollection indexing starts at 1, so positions 1 and 2 hold the two faces.
                Face currentFace = faceObjects[i + 1] as Face;
                if (currentFace == null)
                {
                    throw new InvalidOperationException("Face is null in CalculatePointOnMidplane.");
                }

                faces[i] = currentFace;
                facePlanes[i] = currentFace.Geometry as Plane;

                if (facePlanes[i] == null)
                {
                    throw new InvalidOperationException("Face is not planar in CalculatePointOnMidplane.");
                }
            }

            // For the 2 faces, we want to find the normals of the faces (by dividing the normals
            //  by the Face's IsParamReversed propery). The Inventor normals are pointing toward the
            // center of the component. 
            double[] normalFace1 = GetNormalOfPlaneOnFace(faces[0], facePlanes[0]);
            double[] normalFace2 = GetNormalOfPlaneOnFace(faces[1], facePlanes[1]);

            // If the normals are facing the same way, we want to reverse one, otherwise, we'll end up with an ambiguous vector 
            // (zero length) which is not helpful.
            double direction = DoubleArray3DMath.DotProduct(normalFace1, normalFace2) > 0 ? 1 : -1;

            // Get a vector that is in between the normals of the 2 faces.
            double[] zAxis = new double[3];
            for (int j = 0; j != 3; j++)
            {
                // The normals are averaged; with (0,0,1) and (0,0,-1) the dot product is -1, so
                // the first normal is flipped and zAxis is (0,0,-1).
                zAxis[j] = 0.5 * ((direction * normalFace1[j]) + normalFace2[j]);
            }
            // Normalize throws if the sum is still zero.
            zAxis = DoubleArray3DMath.Normalize(zAxis);

            // Choose a line through the connectedConnector's reference point that is in the direction of the vector we just found.
            Line lineAtConstraint = InventorServerGlobal.InventorServer.TransientGeometry.CreateLine(
                TransientGeometryUtilities.CreatePoint(referenceConnectionPoint.Origin), TransientGeometryUtilities.CreateVector(zAxis));

            // Find the point where the line intersects the plane on face 1.
            Point intersectionPoint = facePlanes[0].IntersectWithLine(lineAtConstraint);
            // The origin is halfway between the reference point and its projection onto face 1
            // along zAxis.
            double[] pointCoords = DoubleArray3DMath.MidPoint(
                referenceConnectionPoint.Origin,TransientGeometryUtilities.GetCoordinates(intersectionPoint));

            double[] xAxis = null;

            if (referenceConnectionPoint.XAxis != null)
            {
                // Remove the zAxis component from the original XAxis vector, to compute
                // an orthogonal XAxis that preserves as much as possible of the original orientation.
                double coeffZ = DoubleArray3DMath.DotProduct(referenceConnectionPoint.XAxis, zAxis);
                // Subtracting the Z component makes X perpendicular to Z; Normalize throws if the
                // original X was parallel to zAxis.
                xAxis = DoubleArray3DMath.Normalize(
                    DoubleArray3DMath.AddVectorToPoint(referenceConnectionPoint.XAxis, -coeffZ, zAxis));
            }

            // XAxis stays null when the reference point has none.
            return new ConnectionPoint() { Origin = pointCoords, ZAxis = zAxis, XAxis = xAxis };
        }

        /// <summary>
        /// Returns the normal of the plane on the given (possibly IsParamReversed) face.
        /// The normal of the plane is reversed when the face is IsParamReversed.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="plane">The plane.</param>
        /// <returns>The normal of the plane on the given (possibly IsParamReversed) face.</returns>
        private static double[] GetNormalOfPlaneOnFace(Face face, Plane plane)
        {
            // Use the DoubleArray return value below because we don't need the extra capabilities of Inventor
            // operations here (also, an Inventor internal server error can be caused here).
            double[] normalCoords = TransientGeometryUtilities.GetCoordinates(plane.Normal);

            if (!face.IsParamReversed)
            {
                // The plane normal is flipped for reversed faces so it matches the face's side.
                return normalCoords;
            }

            return DoubleArray3DMath.ReverseDirection(normalCoords);
        }
    }
}
