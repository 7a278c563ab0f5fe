/*
 * Draws a connector's coordinate frame as Inventor client graphics: red, green and blue arrows for
 * X, Y and Z, a text label past each arrow tip, and a translucent yellow sphere at the origin. The
 * constructor computes sizes from the owning component's range box. Create derives the axis
 * directions from the connection point and adds seven nodes, and Update clears the nodes and draws
 * them again. An instance built with forDeleteOnly, or without a connection point, has no sizes or
 * axes and cannot Create; only Delete and HasGraphics work on it.
 */
using Autodesk.ETO.AssemblyConnectors.Geometry;
using Autodesk.ETO.AssemblyConnectors.Properties;
using Inventor;
using Autodesk.ETO.AssemblyConnectors.Connectors;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature
{
    public class ClientFeatureGraphics
    {
        /// <summary>
        /// Axis directions indexed 0 = X, 1 = Y, 2 = Z; CalculateAxes fills them before any
        /// graphics are built.
        /// </summary>
        readonly private double[][] connectorAxes = new double[3][];

        private ClientGraphics clientGraphics;
        private ConnectionPoint connectionLocation;

        private Point originPoint;

        private readonly string displayName;
        private readonly double referenceComponentSize;
        private const bool selectable = true;
        private readonly double axisLength;
        private readonly double axisRadius;
        private readonly double axisBodyScale;
        private readonly double annotationScale;

        private const int GraphicsNodeCount = 7;
        /// <summary>
        /// Node IDs count up from 0 for each instance and Delete does not reset them; one Create on
        /// a fresh instance uses IDs 0 to 6.
        /// </summary>
        private int currentGraphicsNodeId = 0;

        public ClientFeatureGraphics(ClientFeature clientFeature, bool forDeleteOnly = false)
        {
            clientGraphics = ClientFeatureUtilities.GetClientGraphics(clientFeature);
            displayName = clientFeature.Name;
            if (!forDeleteOnly)
            {
                Box bounds = clientFeature.Parent.RangeBox;
                referenceComponentSize = bounds.MinPoint.DistanceTo(bounds.MaxPoint);
                if (referenceComponentSize < 10.0)
                {
                    // to prevent arrows from being overly small
                    referenceComponentSize = 10.0;
                }
                // Worked example: a range-box diagonal of 50 gives axisLength 5, axisRadius 0.125
                // and, with annotation scale 1, axisBodyScale 8. A diagonal of 4 is first raised
                // to 10, which gives axisLength 1.
                axisLength = referenceComponentSize / 10.0;
                axisRadius = axisLength / 40.0;
                annotationScale = InventorServerGlobal.InventorServer.GeneralOptions.AnnotationScale;
                // This factor goes to every SetTransformBehavior call for kPixelScaling about the
                // origin; axisLength is at least 1, so the factor is at most 40 times the
                // annotation scale.
                axisBodyScale = 40.0 * annotationScale / axisLength;
            }
        }

        public ClientFeatureGraphics(ClientFeature clientFeature, ConnectionPoint connectionPoint)
            : this(clientFeature)
        {
            this.connectionLocation = connectionPoint;
            this.originPoint = TransientGeometryUtilities.CreatePoint(connectionPoint.Origin);
        }

        public void Create()
        {
            // The axes must exist before any node is added, because every Add method reads
            // connectorAxes.
            CalculateAxes();
            // The order fixes the node IDs: X arrow 0, X label 1, Y arrow 2, Y label 3, Z arrow 4,
            // Z label 5, sphere 6.
            for (int i = 0; i < 3; ++i)
            {
                AddAxisGraphics(i);
                AddAxisLabelGraphics(i);
            }
            AddOriginSphereGraphics();
        }

        public bool Delete()
        {
            bool graphicsHaveChanged = false;
            // Removes every node in the feature's ClientGraphics, not only the nodes this instance
            // added, and reports whether there were any.
            foreach (GraphicsNode node in clientGraphics)
            {
                node.Delete();
                graphicsHaveChanged = true;
            }

            return graphicsHaveChanged;
        }

        public void Update()
        {
            // Deleting first makes the seven new nodes replace the old ones instead of sitting
            // beside them.
            Delete();
            Create();
        }

        /// <summary>
        /// Seven is three arrows, three labels and one sphere; a partial set, such as 3 nodes,
        /// counts as having no graphics.
        /// </summary>
        public bool HasGraphics { get { return clientGraphics.Count == GraphicsNodeCount; } }

        private void CalculateAxes()
        {
            // When a Z axis is given, X is taken as given or made orthogonal to Z, and Y = Z × X
            // completes a right-handed frame; for example Z = (0,0,1) and X = (1,0,0) give Y =
            // (0,1,0).
            if (connectionLocation.ZAxis != null)
            {
                connectorAxes[2] = connectionLocation.ZAxis;
                if (connectionLocation.XAxis != null)
                {
                    connectorAxes[0] = connectionLocation.XAxis;
                }
                else
                {
                    connectorAxes[0] = DoubleArray3DMath.GetArbitraryOrthogonal(connectionLocation.ZAxis);
                }
                connectorAxes[1] = DoubleArray3DMath.CrossProduct(connectorAxes[2], connectorAxes[0]);
            }
            else
            {
                // With no Z axis, the frame falls back to the world X, Y and Z unit vectors.
                for (int i = 0; i < 3; ++i)
                {
                    connectorAxes[i] = DoubleArray3DMath.CreateAxisUnitVector(i);
                }
            }
        }

        private void AddAxisGraphics(int axis)
        {
            GraphicsNode node = clientGraphics.AddNode(GetAvailableGraphicsNodeId());
            SetDefaultProperties(node);

            TransientBRep tbrep = InventorServerGlobal.InventorServer.TransientBRep;

            // The shaft runs from the origin to 70% of axisLength and the cone from there to the
            // tip; with axisLength 5 the cone spans 3.5 to 5 and has a base radius of 0.5.
            double[] coneVector = DoubleArray3DMath.Scale(connectorAxes[axis], axisLength * 0.7);
            Point coneBasePoint = originPoint.Copy();
            coneBasePoint.TranslateBy(TransientGeometryUtilities.CreateVector(coneVector));

            double[] tipVector = DoubleArray3DMath.Scale(connectorAxes[axis], axisLength);
            Point tipPoint = originPoint.Copy();
            tipPoint.TranslateBy(TransientGeometryUtilities.CreateVector(tipVector));

            double coneRadius = axisRadius * 4.0;
            // A top radius near zero turns the cylinder-cone into a pointed cone.
            SurfaceBody cone = tbrep.CreateSolidCylinderCone(
                coneBasePoint,
                tipPoint,
                coneRadius,
                coneRadius,
                0.0001);

            SurfaceBody shaft = tbrep.CreateSolidCylinderCone(originPoint,
                coneBasePoint,
                axisRadius,
                axisRadius,
                axisRadius);

            // The shaft is joined to the cone; the result of the boolean is kept in cone, so cone is
            // the body that gets displayed.
            tbrep.DoBoolean(cone, shaft, BooleanTypeEnum.kBooleanTypeUnion);

            SurfaceGraphics surfaceGraphics = node.AddSurfaceGraphics(cone);

            byte[] color = GetColorComponents(axis);
            surfaceGraphics.Color = InventorServerGlobal.InventorServer.TransientObjects.CreateColor(
                color[0], color[1], color[2]);

            // BurnThrough draws the glyph through model geometry, so the part does not hide it.
            surfaceGraphics.BurnThrough = true;

            surfaceGraphics.SetTransformBehavior(originPoint, DisplayTransformBehaviorEnum.kPixelScaling, axisBodyScale);
        }

        private void AddOriginSphereGraphics()
        {
            GraphicsNode node = clientGraphics.AddNode(GetAvailableGraphicsNodeId());
            SetDefaultProperties(node);

            TransientBRep tbrep = InventorServerGlobal.InventorServer.TransientBRep;

            // The sphere radius is 15% of axisLength, for example 0.75 when axisLength is 5.
            SurfaceBody sphere = tbrep.CreateSolidSphere(originPoint, axisLength * 0.15);

            SurfaceGraphics surfaceGraphics = node.AddSurfaceGraphics(sphere);
            // The fourth argument, 0.6, is the color's opacity, so the yellow sphere is partly
            // see-through.
            surfaceGraphics.Color = InventorServerGlobal.InventorServer.TransientObjects.CreateColor(255, 255, 0, 0.6);
            surfaceGraphics.BurnThrough = true;
            surfaceGraphics.SetTransformBehavior(originPoint, DisplayTransformBehaviorEnum.kPixelScaling, axisBodyScale);
        }

        private void AddAxisLabelGraphics(int axis)
        {
            GraphicsNode node = clientGraphics.AddNode(GetAvailableGraphicsNodeId());
            SetDefaultProperties(node);

            TextGraphics textGraphics = node.AddTextGraphics();
            // 'X' + axis gives the letters X, Y and Z for axes 0 to 2.
            textGraphics.Text = ((char)('X' + axis)).ToString();
            textGraphics.FontSize = 16.0 * annotationScale;
            textGraphics.Bold = true;
            textGraphics.HorizontalAlignment = HorizontalTextAlignmentEnum.kAlignTextCenter;
            textGraphics.VerticalAlignment = VerticalTextAlignmentEnum.kAlignTextBottom;
            byte[] color = GetColorComponents(axis);
            textGraphics.PutTextColor(color[0], color[1], color[2]);
            textGraphics.BurnThrough = true;

            // Each label is anchored 15% beyond its arrow tip, for example at 5.75 when axisLength
            // is 5.
            double[] tipLabelVector = DoubleArray3DMath.Scale(connectorAxes[axis], axisLength * 1.15);
            Point labelPoint = originPoint.Copy();
            labelPoint.TranslateBy(TransientGeometryUtilities.CreateVector(tipLabelVector));
            textGraphics.Anchor = labelPoint;

            textGraphics.SetTransformBehavior(originPoint, DisplayTransformBehaviorEnum.kPixelScaling, axisBodyScale);
        }

        private int GetAvailableGraphicsNodeId()
        {
            return currentGraphicsNodeId++;
        }

        /// <summary>
        /// Returns an RGB triple with only the axis's own channel at 255, so axis 0 gives
        /// {255,0,0}, which is red.
        /// </summary>
        private static byte[] GetColorComponents(int axis)
        {
            byte[] color = new byte[3];
            color[axis] = byte.MaxValue;
            return color;
        }

        private void SetDefaultProperties(GraphicsNode graphicsNode)
        {
            // Excluding the nodes from View All keeps zoom-to-fit from framing the glyphs.
            graphicsNode.ExcludedFromViewAll = true;
            graphicsNode.Selectable = selectable;
        }
    }
}
