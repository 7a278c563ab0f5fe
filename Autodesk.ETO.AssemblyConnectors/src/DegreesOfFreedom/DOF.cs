/*
 * Describes freedom as flat coordinate arrays holding three doubles per vector, serialized under
 * one-letter names with null arrays omitted.
 */
using System.Runtime.Serialization;

namespace Autodesk.ETO.AssemblyConnectors.DegreesOfFreedom
{
    [DataContract]
    public class DOF
    {
        [DataMember(Name = "c", EmitDefaultValue = false, Order = 0)]
        public double[] Center { get; set; }

        [DataMember(Name = "t", EmitDefaultValue = false, Order = 1)]
        public double[] Translations { get; set; }

        [DataMember(Name = "r", EmitDefaultValue = false, Order = 2)]
        public double[] Rotations { get; set; }

        /// <summary>
        /// True for two translation vectors (6 values) and one rotation vector (3 values).
        /// </summary>
        public bool IsPlanar
        {
            get { return Translations != null && Translations.Length == 6 && Rotations != null && Rotations.Length == 3; }
        }

        /// <summary>
        /// The shared NoFreedom instance, with all arrays null, counts as fixed.
        /// </summary>
        public bool IsFixed
        {
            get { return Center == null && Translations == null && Rotations == null; }
        }
    }
}
