using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    public enum AssemblyJointOriginDefinitionType
    {
        /// <summary>
        /// These values are used in place of the matching Inventor enum members.
        /// </summary>
        BetweenTwoFacesOriginDefinitionType = 106499,
        OffsetOriginDefinitionType = 106498,
        InferOriginDefinitionType = 106497,
        /// <summary>
        /// The names the capture code uses: a round face center origin references two faces,
        /// a round-rect edge center origin carries offsets.
        /// </summary>
        kRoundFaceCenterJointOriginDefinitionType = BetweenTwoFacesOriginDefinitionType,
        kRoundRectEdgeCenterJointOriginDefinitionType = OffsetOriginDefinitionType
    }
}
