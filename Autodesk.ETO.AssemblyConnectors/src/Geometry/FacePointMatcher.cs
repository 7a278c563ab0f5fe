using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.Properties;
using Inventor;
using System.Diagnostics;

namespace Autodesk.ETO.AssemblyConnectors.Geometry
{
    /// <summary>
    /// Provides helper methods for finding a face point.
    /// </summary>
    public class FacePointMatcher
    {
        private readonly Face face;
        private readonly FaceGeometry faceGeometry;
        private readonly double tolerance;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="tolerance">The tolerance to be used to test equivalency of points.</param>
        public FacePointMatcher(Face face, double tolerance)
        {
            this.face = face;
            faceGeometry = new FaceGeometry(face);
            this.tolerance = tolerance;
        }

        /// <summary>
        /// Finds a point on a face.
        /// </summary>
        /// <param name="originPoint">The original point.</param>
        /// <returns>
        /// Face point, vertex position, edge point, or null if impossible to represent the
        /// given point using a CAD supported constraint.
        /// </returns>
        public OriginSnapSpec FindPoint(Point originPoint)
        {
            FaceWithSnap facePoint = FindFacePoint(originPoint);
            if (facePoint != null)
            {
                return facePoint;
            }

            // Check edge points after facePoint, because Edges will also take the FaceGeometryType
            // if we're trying to snap to a vertex of a circular face.
            // Normally we would use the GeometryIntent type directly
            // in the creation of the joint connectors (for origin and reference entities creation), but
            // snapping to vertices is a special case implemented only in the loader,
            // since there is no geometry intent that we can use to uniquely identify Vertexes of Faces.
            return FindEdgePoint(originPoint);
        }

        private FaceWithSnap FindFacePoint(Point originPoint)
        {
            // The grandparent of the face is expected to be a part or assembly definition, or a
            // work surface whose parent is one.
            dynamic faceDef = face.Parent.Parent;
            PartComponentDefinition partDef = faceDef as PartComponentDefinition;
            AssemblyComponentDefinition asmDef = null;
            if (partDef == null)
            {
                asmDef = faceDef as AssemblyComponentDefinition;
            }

            // When creating a workPlane/Surface/Axis, this function could have been
            // called twice - once with PartDef that will fail (and assert in Debug),
            // and second time with AsmDef which will succeed.
            // Get the actual creator of the surface, part or asm
            // Return on either part or asm not found
            if (partDef == null && asmDef == null)
            {
                WorkSurface workSurface = faceDef as WorkSurface;
                if (workSurface != null)
                {
                    partDef = workSurface.Parent as PartComponentDefinition;
                    if (partDef == null)
                    {
                        asmDef = workSurface.Parent as AssemblyComponentDefinition;
                    }
                }
            }

            if (partDef == null && asmDef == null)
            {
                Debug.Assert(false, Resources.AssemblyConnectorsFaceParentIsNeither);

                return null;
            }

            // A torus is rejected before any intent is created, so FindPoint falls back to the
            // edge points.
            if (faceGeometry.IsTorus)
            {
                // A torus has a geometry type but Inventor
                // cannot find geometry intent at the torus center.
                return null;
            }

            // In order to use kEndPointIntent it's required to call CreateGeometryIntent
            // with the face component that owns the vertex before using the kEndPointIntent.
            // The reason is that Inventor will use the Z of a Vertex as a fallback which returns
            // correct results in integral subcomponents / base components.
            // However, when using primitives or sketches/workplanes/workaxes in a base component,
            // this becomes unreliable and inaccurate especially when using a component inside
            // a subassembly multiple levels deep
            foreach (PointIntentEnum pointIntentType in faceGeometry.SupportedPointIntents)
            {
                Point connectorPoint = CreateFaceGeometryIntentPoint(pointIntentType, asmDef, partDef);

                // A null point means the intent could not be evaluated, and the next intent is
                // tried.
                if (connectorPoint != null && connectorPoint.DistanceTo(originPoint) <= tolerance)
                {
                    return new FaceWithSnap() { Face = face, PointSnap = new PointSnap(pointIntentType) };
                }
            }

            return null;
        }

        private Point CreateFaceGeometryIntentPoint(PointIntentEnum pointIntentType, AssemblyComponentDefinition assemCompDef, PartComponentDefinition partCompDef)
        {
            GeometryIntent intent = null;
            if (partCompDef != null)
            {
                intent = partCompDef.CreateGeometryIntent(face, pointIntentType);
            }
            if (assemCompDef != null)
            {
                // When both definitions are set, the assembly's intent replaces the part's intent.
                intent = assemCompDef.CreateGeometryIntent(face, pointIntentType);
            }
            if (intent != null)
            {
                try
                {
                    // Failures to evaluate the intent are swallowed so that one unsupported intent
                    // does not stop the search.
                    return IntentPoint.GetPoint(intent);
                }
                catch
                {
                }
            }

            return null;
        }

        private EdgeWithSnap FindEdgePoint(Point originPoint)
        {
            EdgeWithSnap nonLineEdgePoint = null;
            foreach (Edge edge in face.Edges)
            {
                EdgeWithSnap edgePoint = EdgePointMatcher.FindPoint(edge, originPoint, tolerance);
                if (edgePoint != null)
                {
                    if (EdgeEvaluator.IsLine(edge))
                    {
                        // A line edge returns at once, while a non-line match is kept only as a
                        // fallback and is replaced by any later non-line match.
                        return edgePoint;
                    }
                    else
                    {
                        nonLineEdgePoint = edgePoint;
                    }
                }
            }

            return nonLineEdgePoint;
        }
    }
}
