/*
 * Snap settings for a connector origin: a point intent with a validity flag, attached to either an
 * edge or a face.
 */
using System.Diagnostics.CodeAnalysis;
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    public class PointSnap
    {
        public bool IsValid { get; set; }

        public PointIntentEnum PointIntent { get; set; }

        /// <summary>
        /// Leaves IsValid false; only the intent constructor sets it to true.
        /// </summary>
        public PointSnap()
        {
        }

        public PointSnap(PointIntentEnum intentEnum)
        {
            PointIntent = intentEnum;
            IsValid = true;
        }
    }

    public class OriginSnapSpec
    {
        public Connectors.PointSnap PointSnap { get; set; }
    }

    public class EdgeWithSnap : OriginSnapSpec
    {
        public Edge Edge { get; set; }
    }

    public class FaceWithSnap : OriginSnapSpec
    {
        public Face Face { get; set; }
    }

}
