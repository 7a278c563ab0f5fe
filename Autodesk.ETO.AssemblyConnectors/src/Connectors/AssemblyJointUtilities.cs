using Inventor;
using System;
using System.Linq;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    /// <summary>
    /// Provides methods to access and work with joints in an assembly.
    /// </summary>
    public class AssemblyJointUtilities
    {
        /// <summary>
        /// Set once by the constructor; every lookup and rename in this instance works against this
        /// single collection.
        /// </summary>
        AssemblyJoints joints;

        /// <summary>
        /// Create an <see cref="AssemblyJointUtilities"/> object for an assembly joints collection.
        /// </summary>
        /// <param name="joints">The assembly joint collection to modify.</param>
        public AssemblyJointUtilities(AssemblyJoints joints)
        {
            this.joints = joints;
        }

        /// <summary>
        /// Determines whether or not this assembly has a joint of the specified name.
        /// </summary>
        /// <param name="name">The name of the joint. This is case-sensitive.</param>
        /// <returns>A value indicating whether or not a joint with the specified name exists in this assembly.</returns>
        public bool JointExists( string name )
        {
            // Any exception from the indexer counts as "not found", so a failure for another
            // reason also reads as a missing name.
            try
            {
                if ( joints[name] != null )
                    return true;
            }
            // this exception is thrown if the joint doesn't exist
            catch { }
            // Also reached when the indexer returns null without throwing.
            return false;
        }

        /// <summary>
        /// Generates a unique name based on the provided text by appending a numeric suffix.
        /// </summary>
        /// <param name="baseName">The provided name. If this name is unique, no numeric suffix will be
        /// appended; otherwise, the lowest unused integer (starting at 2) will be appended.</param>
        /// <returns>A joint name, based on the provided name, that does not exist in the assembly.</returns>
        public string GetUniqueName( string baseName )
        {
            // The base name is tried bare first, so a free name comes back unchanged.
            string name = baseName;
            // Starts at 1 and is incremented before use, so the first suffixed try is "_2": with
            // "Pin" and "Pin_2" taken, the result is "Pin_3".
            int index = 1;
            // One lookup per candidate, so the cost grows with the number of taken suffixes; the
            // loop ends only when a free name is found.
            while ( JointExists( name ) )
            {
                index++;
                name = String.Format( "{0}_{1}", baseName, index );
            }
            return name;
        }

        /// <summary>
        /// Ensures that the requested <paramref name="name"/> is assigned to the specified joint. If the
        /// specified name cannot be used exactly as it is, the name will be subtly changed to ensure that it is a complete, unique
        /// name in the document.
        /// </summary>
        /// <remarks>The specified name may not be used exactly as it is for one of a few reasons:<br />
        /// 1. It is the name of an existing joint in the document.<br />
        /// 2. It is not a valid name for a joint (it contains invalid characters).<br />
        /// 3. It is a complete joint name in another document, which would cause an unresolved dependency
        /// condition.</remarks>
        /// <param name="joint">The joint whose name should be set.</param>
        /// <param name="name">The name to assign to the joint.</param>
        /// <returns>A value indicating whether or not the name was changed. If this method returns false, the name of the
        /// joint is exactly the name you provided it that is, it did not need to be changed.</returns>
        public bool EnsureJointName( AssemblyJoint joint, string name )
        {
            // Protect against INVALID names
            if ( string.IsNullOrWhiteSpace( name ) )
                return false;

            // Nothing to do if the joint already has this name
            if ( name == joint.Name )
                return false;

            // Make sure we don't set the name to a joint in another document
            // The assembly joint API permits this and throws an exception upon 
            // saving the assembly document containing this name
            if ( name.Split( new char[] { ':' }, StringSplitOptions.None ).Length > 1 )
                return false;

            // Modify the name if this joint already exists in this assembly
            string finalName = GetUniqueName( name );

            // Now we can assign the name
            joint.Name = finalName;
            // Also returns true when the unique name differs from the requested one, because a
            // suffix was added.
            return true;
        }

        /// <summary>
        /// Checks whether two components in an assembly are joined to each other.
        /// </summary>
        /// <param name="occurrenceA">The first component to check.</param>
        /// <param name="occurrenceB">The second component to check.</param>
        /// <returns>True if an assembly joint exists between component <paramref name="occurrenceA"/> and
        /// component <paramref name="occurrenceB"/>, otherwise false.</returns>
        public static bool ComponentsAreJoined( ComponentOccurrence occurrenceA, ComponentOccurrence occurrenceB )
        {
            // look for a joint that is among both components
            foreach ( AssemblyJoint joint in occurrenceA.Joints )
            {
                // Joints are checked in both orders, because either component may be
                // OccurrenceOne.
                if ( ( joint.OccurrenceOne == occurrenceA && joint.OccurrenceTwo == occurrenceB ) ||
                    ( joint.OccurrenceOne == occurrenceB && joint.OccurrenceTwo == occurrenceA ) )
                {
                    // Only occurrenceA's joints are searched; a joint is found only if it is
                    // listed there.
                    return true;
                }
            }
            // Also returned when occurrenceA has no joints at all.
            return false;
        }

        /// <summary>
        /// Retrieves the other component from an assembly joint, given one of the components.
        /// </summary>
        /// <param name="joint">The joint whose components to analyze.</param>
        /// <param name="occurrence">One of the joint's two components.</param>
        /// <returns>The component that is not <paramref name="occurrence"/> and is also not null.</returns>
        public static ComponentOccurrence OtherComponent( AssemblyJoint joint, ComponentOccurrence occurrence )
        {
            // OccurrenceOne is checked first, so a joint with the same occurrence on both sides
            // returns OccurrenceTwo, which is that same occurrence.
            if ( joint.OccurrenceOne == occurrence )
                return joint.OccurrenceTwo;
            if ( joint.OccurrenceTwo == occurrence )
                return joint.OccurrenceOne;
            // Null means the occurrence is on neither side of this joint.
            return null;
        }

        /// <summary>
        /// Determines whether a joint is in a health state that allows it to be captured.
        /// </summary>
        /// <param name="joint">The joint to check.</param>
        /// <returns>False if the joint is in error, has lost its driver or cannot be computed; otherwise true.</returns>
        public static bool CanBeUsedForCapture( AssemblyJoint joint )
        {
            // Every other health state, including ones not listed here, counts as usable.
            return joint.HealthStatus != HealthStatusEnum.kInErrorHealth &&
                joint.HealthStatus != HealthStatusEnum.kDriverLostHealth &&
                joint.HealthStatus != HealthStatusEnum.kCannotComputeHealth;
        }
    }
}
