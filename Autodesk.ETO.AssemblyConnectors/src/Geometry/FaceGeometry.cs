using Inventor;
using System.Collections.Generic;

namespace Autodesk.ETO.AssemblyConnectors.Geometry
{
    /// <summary>
    /// Used to get the geomtry of a face.
    /// </summary>
    /// <remarks>Face should be retrieved in the proxy context
    /// for proper results to be returned.</remarks>
    internal class FaceGeometry
    {
        private readonly Face face;
        /// <summary>
        /// The face geometry is read once and held as dynamic, so the Is* checks below test its
        /// runtime type.
        /// </summary>
        private readonly dynamic geometry;

        /// <summary>
        /// Set that mapps a FaceGeometryType and a PointIntentEnum
        /// that are supported (respectively). 
        /// </summary>
        private static readonly Dictionary<FaceGeometryType, PointIntentEnum[]> SupportedIntents;

        /// <summary>
        /// Static constructor. 
        /// </summary>
        static FaceGeometry()
        {
            SupportedIntents = new Dictionary<FaceGeometryType, PointIntentEnum[]>();
            // Each face type has a fixed list of intents to try, and callers try them in this
            // order.
            SupportedIntents[FaceGeometryType.Plane] = new PointIntentEnum[] { PointIntentEnum.kFaceGeometry3d_PlaneInfinite_CenterPointIntent };
            SupportedIntents[FaceGeometryType.Sphere] = new PointIntentEnum[] { PointIntentEnum.kCenterPointIntent };
            SupportedIntents[FaceGeometryType.Cylinder] = new PointIntentEnum[] { PointIntentEnum.kFaceGeometry3d_CylinderAxisIntersect_CenterPointIntent, PointIntentEnum.kFaceGeometry3d_CylinderPlaneIntersect_CenterPointIntent, PointIntentEnum.kFaceGeometry3d_CylinderPlaneRollerCenter_CenterPointIntent };
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="face">Face to evaluate.</param>
        internal FaceGeometry(Face face)
        {
            this.face = face;
            geometry = face.Geometry;
        }

        internal bool IsPlanar
        {
            get
            {
                return geometry is Plane;
            }
        }

        internal bool IsCylinder
        {
            get
            {
                return geometry is Cylinder;
            }
        }

        internal bool IsCone
        {
            get
            {
                return geometry is Cone;
            }
        }

        internal bool IsSphere
        {
            get
            {
                return geometry is Sphere;
            }
        }

        internal bool IsTorus
        {
            get
            {
                return geometry is Torus;
            }
        }

        /// <summary>
        /// Array of points of intent supported by the current 
        /// geometry type, or empty array if none.
        /// </summary>
        internal PointIntentEnum[] SupportedPointIntents
        {
            get
            {
                if (IsPlanar)
                {
                    return SupportedIntents[FaceGeometryType.Plane];
                }

                if (IsCylinder)
                {
                    return SupportedIntents[FaceGeometryType.Cylinder];
                }

                if (IsSphere)
                {
                    return SupportedIntents[FaceGeometryType.Sphere];
                }
                
                // Cones, tori and any other face type return an empty array, so no face intent is
                // tried for them.
                return new PointIntentEnum[] { };
            }
        }
    }
}
