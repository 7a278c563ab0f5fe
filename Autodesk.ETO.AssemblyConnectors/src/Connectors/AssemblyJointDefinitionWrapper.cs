/*
 * Wraps an Inventor assembly joint definition so that callers can read its settings without
 * handling exceptions: each guarded getter reads one property and returns null if the read throws.
 * Properties on the typed interface are read through the typed field. The rest go through a
 * dynamic reference to the same object, bound at runtime. Origin type, referenced-face and offset
 * members are read only when the running Inventor server reports major version 20 or higher; this
 * check runs once and is cached for the whole process. Only the two alignment properties have
 * setters.
 */
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
	public class AssemblyJointDefinitionWrapper
	{
		private readonly AssemblyJointDefinition jointDefinition;

		/// <summary>
		/// Holds the same object as jointDefinition, but its member lookups are bound at runtime,
		/// so members the typed interface lacks still compile; a missing member throws at runtime,
		/// and the guarded getters catch that.
		/// </summary>
		private readonly dynamic dynamicJointDefinition;

		/// <summary>
		/// Stays null until OriginTypeIsSupported is first read; it is static, so every wrapper
		/// shares one cached answer.
		/// </summary>
		private static bool? originTypeIsSupported;

		public AssemblyJointDefinition AssemblyJointDefinition => jointDefinition;

		public static bool OriginTypeIsSupported
		{
			get
			{
				if (!originTypeIsSupported.HasValue)
				{
					// For example, a server whose major version is 19 caches false, and one at 20
					// caches true.
					originTypeIsSupported = ((InventorServerObject)InventorServerGlobal.InventorServer).SoftwareVersion.Major >= 20;
				}
				return originTypeIsSupported.Value;
			}
		}

		public object AlignmentOne
		{
			get
			{
				try
				{
					return dynamicJointDefinition.AlignmentOne;
				}
				catch
				{
					return null;
				}
			}
			set
			{
				// The setter has no try block, so unlike the getter, a failure here reaches the
				// caller.
				dynamicJointDefinition.AlignmentOne = value;
			}
		}

		public object AlignmentTwo
		{
			get
			{
				try
				{
					return dynamicJointDefinition.AlignmentTwo;
				}
				catch
				{
					return null;
				}
			}
			set
			{
				dynamicJointDefinition.AlignmentTwo = value;
			}
		}

		public object AngularPosition
		{
			get
			{
				try
				{
					// Any exception becomes null, so a null result does not tell a missing value
					// apart from a failed read.
					return jointDefinition.AngularPosition;
				}
				catch
				{
					return null;
				}
			}
		}

		public object AngularPositionEndLimit
		{
			get
			{
				try
				{
					// The angular limits are read dynamically, while the linear limits below use
					// the typed interface.
					return dynamicJointDefinition.AngularPositionEndLimit;
				}
				catch
				{
					return null;
				}
			}
		}

		public object AngularPositionStartLimit
		{
			get
			{
				try
				{
					return dynamicJointDefinition.AngularPositionStartLimit;
				}
				catch
				{
					return null;
				}
			}
		}

		public object Gap
		{
			get
			{
				try
				{
					return jointDefinition.Gap;
				}
				catch
				{
					return null;
				}
			}
		}

		public object LinearPosition
		{
			get
			{
				try
				{
					return jointDefinition.LinearPosition;
				}
				catch
				{
					return null;
				}
			}
		}

		public object LinearPositionEndLimit
		{
			get
			{
				try
				{
					return jointDefinition.LinearPositionEndLimit;
				}
				catch
				{
					return null;
				}
			}
		}

		public object LinearPositionStartLimit
		{
			get
			{
				try
				{
					return jointDefinition.LinearPositionStartLimit;
				}
				catch
				{
					return null;
				}
			}
		}

		public AssemblyJointOriginDefinitionType OriginOneDefinitionType
		{
			get
			{
				// This getter has no try block: on a supported version, a failed read throws to
				// the caller.
				if (OriginTypeIsSupported)
				{
					return (AssemblyJointOriginDefinitionType)dynamicJointDefinition.OriginOneDefinitionType;
				}
				// On older servers the getter reports the infer type instead of reading the
				// object.
				return AssemblyJointOriginDefinitionType.InferOriginDefinitionType;
			}
		}

		public GeometryIntent OriginOne
		{
			get
			{
				try
				{
					return jointDefinition.OriginOne;
				}
				catch
				{
					return null;
				}
			}
		}

		public FaceCollection OriginOneReferencedFaces
		{
			get
			{
				try
				{
					// The version check sits inside the try block, so an unsupported version and a
					// failed read both fall through to null.
					if (OriginTypeIsSupported)
					{
						return dynamicJointDefinition.OriginOneReferencedFaces;
					}
				}
				catch
				{
				}
				return null;
			}
		}

		public object OriginOneXOffset
		{
			get
			{
				try
				{
					if (OriginTypeIsSupported)
					{
						return dynamicJointDefinition.OriginOneXOffset;
					}
				}
				catch
				{
				}
				return null;
			}
		}

		public object OriginOneXOffsetReferencedGeometry
		{
			get
			{
				try
				{
					if (OriginTypeIsSupported)
					{
						return dynamicJointDefinition.OriginOneXOffsetReferencedGeometry;
					}
				}
				catch
				{
				}
				return null;
			}
		}

		public object OriginOneYOffset
		{
			get
			{
				try
				{
					if (OriginTypeIsSupported)
					{
						return dynamicJointDefinition.OriginOneYOffset;
					}
				}
				catch
				{
				}
				return null;
			}
		}

		public object OriginOneYOffsetReferencedGeometry
		{
			get
			{
				try
				{
					if (OriginTypeIsSupported)
					{
						return dynamicJointDefinition.OriginOneYOffsetReferencedGeometry;
					}
				}
				catch
				{
				}
				return null;
			}
		}

		public AssemblyJointOriginDefinitionType OriginTwoDefinitionType
		{
			get
			{
				if (OriginTypeIsSupported)
				{
					// Mirrors OriginOneDefinitionType: unguarded on supported versions, infer type
					// otherwise.
					return (AssemblyJointOriginDefinitionType)dynamicJointDefinition.OriginTwoDefinitionType;
				}
				return AssemblyJointOriginDefinitionType.InferOriginDefinitionType;
			}
		}

		public GeometryIntent OriginTwo
		{
			get
			{
				try
				{
					return jointDefinition.OriginTwo;
				}
				catch
				{
					return null;
				}
			}
		}

		public FaceCollection OriginTwoReferencedFaces
		{
			get
			{
				try
				{
					if (OriginTypeIsSupported)
					{
						// Same version gate and null fallback as OriginOneReferencedFaces, applied
						// to the second origin.
						return dynamicJointDefinition.OriginTwoReferencedFaces;
					}
				}
				catch
				{
				}
				return null;
			}
		}

		public object OriginTwoXOffset
		{
			get
			{
				try
				{
					if (OriginTypeIsSupported)
					{
						return dynamicJointDefinition.OriginTwoXOffset;
					}
				}
				catch
				{
				}
				return null;
			}
		}

		public object OriginTwoXOffsetReferencedGeometry
		{
			get
			{
				try
				{
					if (OriginTypeIsSupported)
					{
						return dynamicJointDefinition.OriginTwoXOffsetReferencedGeometry;
					}
				}
				catch
				{
				}
				return null;
			}
		}

		public object OriginTwoYOffset
		{
			get
			{
				try
				{
					if (OriginTypeIsSupported)
					{
						return dynamicJointDefinition.OriginTwoYOffset;
					}
				}
				catch
				{
				}
				return null;
			}
		}

		public object OriginTwoYOffsetReferencedGeometry
		{
			get
			{
				try
				{
					if (OriginTypeIsSupported)
					{
						return dynamicJointDefinition.OriginTwoYOffsetReferencedGeometry;
					}
				}
				catch
				{
				}
				return null;
			}
		}

		public AssemblyJointDefinitionWrapper(AssemblyJointDefinition jointDefinition)
		{
			this.jointDefinition = jointDefinition;
			// Both fields point at one object, so typed and dynamic reads always see the same
			// joint. A null argument is stored as is, and the guarded getters then return null.
			dynamicJointDefinition = jointDefinition;
		}
	}
}
