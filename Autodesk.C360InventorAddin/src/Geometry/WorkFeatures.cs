/*
 * Creates named fixed work points and work axes in Inventor part and assembly documents. The
 * Document and occurrence overloads dispatch on the document type to the part or assembly
 * overload, and any other type gets no work point. Each creator adds the feature through the
 * component definition, then passes it to SetName, which tries the requested name and then
 * suffixed variants until one is accepted.
 */
namespace Autodesk.C360InventorAddin.Geometry
{
    using Autodesk.ETO.AssemblyConnectors;
    using Inventor;

    internal class WorkFeatures
    {
        internal static void CreateWorkpoint(Document document, string name, Point point)
        {
            if (document is PartDocument partDocument)
            {
                CreateWorkpoint(partDocument, name, point);
            }
            else if (document is AssemblyDocument assemblyDocument)
            {
                CreateWorkpoint(assemblyDocument, name, point);
            }
        }

        internal static void CreateWorkpoint(AssemblyDocument assemblyDocument, string name, Point point)
        {
            var workPoint = assemblyDocument.ComponentDefinition.WorkPoints.AddFixed(point, false);
            SetName(workPoint, name);
        }

        internal static void CreateWorkpoint(PartDocument partDocument, string name, Point point)
        {
            var workPoint = partDocument.ComponentDefinition.WorkPoints.AddFixed(point, false);
            SetName(workPoint, name);
        }

        internal static void CreateWorkpoint(ComponentOccurrence occurrence, string name, Point point)
        {
            // The work point goes into the document the occurrence references, not into the
            // assembly that holds the occurrence.
            if (occurrence.Definition.Document is Document document)
            {
                if (document is PartDocument partDocument)
                {
                    CreateWorkpoint(partDocument, name, point);
                }
                else if (document is AssemblyDocument assemblyDocument)
                {
                    CreateWorkpoint(assemblyDocument, name, point);
                }
            }
        }

        internal static WorkAxis CreateWorkAxis(AssemblyDocument assemblyDocument, string name, Point point, UnitVector axis, bool construction = false)
        {
            var workAxis = assemblyDocument.ComponentDefinition.WorkAxes.AddFixed(point, axis, construction);
            // With AutoResize off, the size set below stays: the axis runs from point to point
            // plus axis, one unit long, e.g. point (1,2,3) and axis (0,0,1) give a far point of
            // (1,2,4).
            workAxis.AutoResize = false;
            var farPoint = Autodesk.ETO.AssemblyConnectors.InventorServerGlobal.InventorServer.TransientGeometry.CreatePoint(
                point.X + axis.X,
                point.Y + axis.Y,
                point.Z + axis.Z);
            workAxis.SetSize(point, farPoint);
            SetName(workAxis, name);
            return workAxis;
        }

        /// <summary>
        /// Sets the Name.
        /// </summary>
        /// <param name="workFeature">The work point or work axis.</param>
        /// <param name="name">The name.</param>
        /// <remarks>
        /// Duplicate names are not permitted.
        /// </remarks>
        internal static void SetName(dynamic workFeature, string name)
        {
            // A blank or whitespace name leaves the feature with the name it already has.
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }

            bool nameIsDuplicate;
            var candidateName = name;
            int index = 0;
            do
            {
                nameIsDuplicate = false;
                try
                {
                    // The dynamic call works on any feature with a settable Name; any exception
                    // from the setter is treated as a duplicate name.
                    workFeature.Name = candidateName;
                }
                catch
                {
                    nameIsDuplicate = true;
                }

                if (nameIsDuplicate)
                {
                    index++;
                    // For a requested name of Pin this tries Pin, Pin_1, Pin_2 and so on.
                    candidateName = string.Format("{0}_{1}", name, index);
                }
            }
            // A name refused for another reason is refused with every suffix too, so the tries
            // end after 1000 suffixes and the feature keeps the name it has.
            while (nameIsDuplicate && index <= 1000);
        }
    }
}
