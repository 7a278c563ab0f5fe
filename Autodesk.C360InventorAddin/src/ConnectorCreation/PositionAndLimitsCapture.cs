/*
 * Copies the joint's current position and any limits into a CapturedJoint, choosing by joint type:
 * slide joints get linear values, rotational joints get angular values, cylindrical joints get
 * both, and other types get none. AssemblyJointCapture runs it last while capturing a joint
 * definition, reading through the wrapper it was built with.
 */
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Inventor;
using System;

namespace Autodesk.C360InventorAddin.ConnectorCreation
{
    internal class PositionAndLimitsCapture
    {
        private readonly AssemblyJointDefinitionWrapper jointDefWrapper;

        internal PositionAndLimitsCapture(AssemblyJointDefinitionWrapper jointDefWrapper)
        {
            this.jointDefWrapper = jointDefWrapper;
        }

        internal void Capture(CapturedJoint capturedJoint)
        {
            AssemblyJointDefinition jointDef = jointDefWrapper.AssemblyJointDefinition;
            if (jointDef.JointType == AssemblyJointTypeEnum.kSlideJointType || jointDef.JointType == AssemblyJointTypeEnum.kCylindricalJointType)
            {
                // Linear values are read in order. If a read throws, the exception is swallowed
                // and values read before it stay set, so the position may be captured without its
                // limits.
                try 
                {
                    capturedJoint.LinearPosition = ModelNumericParameterData.GetData(jointDefWrapper.LinearPosition);
                    // Start and end linear limits are checked separately, so either can be present
                    // alone; the angular limits below are read only as a pair.
                    if (jointDef.HasLinearPositionStartLimit)
                        capturedJoint.LinearPositionStartLimit = ModelNumericParameterData.GetData(jointDefWrapper.LinearPositionStartLimit, true);
                    if (jointDef.HasLinearPositionEndLimit)
                        capturedJoint.LinearPositionEndLimit = ModelNumericParameterData.GetData(jointDefWrapper.LinearPositionEndLimit, true);
                }  
                catch (Exception) 
                {
                }
            }

            if (jointDef.JointType == AssemblyJointTypeEnum.kRotationalJointType || jointDef.JointType == AssemblyJointTypeEnum.kCylindricalJointType)
            {
                try 
                {
                    capturedJoint.AngularPosition = ModelNumericParameterData.GetData(jointDefWrapper.AngularPosition);
                    if (jointDef.HasAngularPositionLimits)
                    {
                        capturedJoint.AngularPositionStartLimit = ModelNumericParameterData.GetData(jointDefWrapper.AngularPositionStartLimit, true);
                        capturedJoint.AngularPositionEndLimit = ModelNumericParameterData.GetData(jointDefWrapper.AngularPositionEndLimit, true);
                    }
                }
                catch (Exception)
                {
                    // The end limit is read last, so a failure leaves it unset; the start limit
                    // goes with it to keep the pair whole.
                    capturedJoint.AngularPositionStartLimit = null;
                }
            }
        }
    }
}
