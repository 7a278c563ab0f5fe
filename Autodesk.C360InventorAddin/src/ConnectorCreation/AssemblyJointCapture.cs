using Autodesk.ETO.AssemblyConnectors.Geometry;
using Inventor;
using resources = Autodesk.C360InventorAddin.resources;
using Autodesk.ETO.AssemblyConnectors.Connectors;

namespace Autodesk.C360InventorAddin.ConnectorCreation
{
    /// <summary>
    /// The main class of the Assembly Joint Capture Menu, which can capture both Assembly Joints and Occurrence Joints. 
    /// Uses specialized Helper Classes for smaller sub-tasks in the captures
    /// </summary>
    internal class AssemblyJointCapture
    {
        /// <summary>
        /// Get all the components from the joint. Can be 2 or 1(grounded joint) components
        /// </summary>
        /// <param name="joint"></param>
        /// <returns></returns>
        internal ComponentOccurrence[] GetComponents(AssemblyJoint joint)
        {
            // For a grounded joint one of the two entries may be null, but the array length is
            // always 2.
            return new[] { joint.OccurrenceOne, joint.OccurrenceTwo };
        }

        /// <summary>
        /// Checks whether the joint has valid origins.
        /// </summary>
        internal bool OriginsAreValid(AssemblyJoint joint)
        {
            GeometryIntent originOne = null;
            GeometryIntent originTwo = null;
            // Reading an origin can throw for some joints, so any exception is treated the same as
            // a missing origin.
            try
            {
                originOne = joint.Definition.OriginOne;
                originTwo = joint.Definition.OriginTwo;
            }
            catch
            {
            }
            return originOne != null && originTwo != null;
        }

        /// <summary>
        /// Uses the captured joint from <see cref="CaptureJoint"/>, create Connectors from it, for the part that will be 
        /// added to the server. Requires componentsWanted to be a 2 length array.
        /// </summary>
        internal Connector[] CaptureToConnectors(AssemblyJoint joint, string[] connectorNames, bool[] componentsWanted)
        {
            // The joint is captured once and that capture is shared by both connectors.
            CapturedJoint jointCapture = CaptureJoint(joint);
            var connectors = new Connector[2];
            // Index 0 and 1 match the joint's first and second half, so componentsWanted and
            // connectorNames must each have at least 2 entries.
            for (int compIndex = 0; compIndex < 2; compIndex++)
            {
                // An unwanted side leaves a null at its index, so callers must expect a sparse
                // array.
                if (componentsWanted[compIndex])
                {
                    connectors[compIndex] = new Connector(jointCapture, compIndex)
                    {
                        Name = connectorNames[compIndex]
                    };
                }
            }
            return connectors;
        }

        /// <summary>
        /// Contains captured joint data in as much concrete data as possible. Does not have Half Joint data e.g components, 
        /// that is applied to the joint upon 'Realization'.
        /// </summary>
        internal CapturedJoint CaptureJoint(AssemblyJoint joint)
        {
            var capturedJoint = new CapturedJoint
            {
                Name = joint.Name
            };
            CaptureJointDefinition(joint, capturedJoint);
            // Rigid joints never keep Locked or Protected, whatever the joint's own flags say.
            bool isRigidJoint = capturedJoint.JointType == AssemblyJointTypeEnum.kRigidJointType;
            capturedJoint.Locked = !isRigidJoint && joint.Locked;
            capturedJoint.Protected = !isRigidJoint && joint.Protected;

            return capturedJoint;
        }

        /// <summary>
        /// (Helper) Captures connector data from the Inventor Join Definition
        /// </summary>
        private void CaptureJointDefinition(AssemblyJoint joint, CapturedJoint capturedJoint)
        {
            AssemblyJointDefinition jointDef = joint.Definition;
            capturedJoint.JointType = jointDef.JointType;
            var jointDefWrapper = new AssemblyJointDefinitionWrapper(jointDef);
            capturedJoint.FlipAlignmentDirection = jointDef.FlipAlignmentDirection;
            capturedJoint.FlipOriginDirection = jointDef.FlipOriginDirection;

            // Offsets are captured before origins, but both only write to their own half-joint
            // fields, so the order is not load-bearing.
            CaptureOriginOffsets(jointDefWrapper, capturedJoint);

            // Origin capture throws InvalidOperationException when no valid snap point is found,
            // which aborts the whole joint capture.
            OriginDefinition origin1 = OriginDefinitionCapture.Capture(joint.Name, jointDefWrapper.OriginOneDefinitionType, jointDefWrapper.OriginOne, jointDefWrapper.OriginOneReferencedFaces);
            OriginDefinition origin2 = OriginDefinitionCapture.Capture(joint.Name, jointDefWrapper.OriginTwoDefinitionType, jointDefWrapper.OriginTwo, jointDefWrapper.OriginTwoReferencedFaces);
            capturedJoint.HalfJoints[0].OriginDefinition = origin1;
            capturedJoint.HalfJoints[1].OriginDefinition = origin2;

            CaptureAlignments(jointDefWrapper, capturedJoint);

            //Capture the gap value, except for ball and cylindrical joints.
            if (jointDef.JointType != AssemblyJointTypeEnum.kBallJointType && jointDef.JointType != AssemblyJointTypeEnum.kCylindricalJointType)
            {
                // Ball and cylindrical joints skip the gap, and a null parameter leaves any
                // existing GapParameter unchanged.
                ModelNumericParameterData parmData = ModelNumericParameterData.GetData(jointDefWrapper.Gap);
                if (parmData != null)
                    capturedJoint.GapParameter = parmData;
            }

            var positionAndLimitsCapture = new PositionAndLimitsCapture(jointDefWrapper);
            positionAndLimitsCapture.Capture(capturedJoint);
        }

        private void CaptureOriginOffsets(AssemblyJointDefinitionWrapper jointDefWrapper, CapturedJoint capturedJoint)
        {
            // Only round-rect edge center origins carry X and Y offsets; other origin types leave
            // OriginOffsetDefinition unset.
            if (jointDefWrapper.OriginOneDefinitionType == AssemblyJointOriginDefinitionType.kRoundRectEdgeCenterJointOriginDefinitionType)
            {
                capturedJoint.HalfJoints[0].OriginOffsetDefinition = OriginOffsetUtilities.CaptureSingleOriginOffsets(
                    jointDefWrapper.OriginOneXOffset, jointDefWrapper.OriginOneXOffsetReferencedGeometry,
                    jointDefWrapper.OriginOneYOffset, jointDefWrapper.OriginOneYOffsetReferencedGeometry);
            }
            if (jointDefWrapper.OriginTwoDefinitionType == AssemblyJointOriginDefinitionType.kRoundRectEdgeCenterJointOriginDefinitionType)
            {
                capturedJoint.HalfJoints[1].OriginOffsetDefinition = OriginOffsetUtilities.CaptureSingleOriginOffsets(
                    jointDefWrapper.OriginTwoXOffset, jointDefWrapper.OriginTwoXOffsetReferencedGeometry,
                    jointDefWrapper.OriginTwoYOffset, jointDefWrapper.OriginTwoYOffsetReferencedGeometry);
            }
        }

        private void CaptureAlignments(AssemblyJointDefinitionWrapper jointDefWrapper, CapturedJoint capturedJoint)
        {
            // A missing alignment leaves the half-joint's AlignmentEntity unset instead of storing
            // an empty identifier.
            if (jointDefWrapper.AlignmentOne != null)
            {
                capturedJoint.HalfJoints[0].AlignmentEntity = new PersistentIdentifier(jointDefWrapper.AlignmentOne);
            }
            if (jointDefWrapper.AlignmentTwo != null)
            {
                capturedJoint.HalfJoints[1].AlignmentEntity = new PersistentIdentifier(jointDefWrapper.AlignmentTwo);
            }
        }
    }
}
