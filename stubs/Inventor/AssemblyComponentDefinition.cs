/*
 * Imitates a few members of Inventor's AssemblyComponentDefinition interface, which has many more.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    [Guid("AA044AA1-D685-11D3-B7A0-0060B0F159EF")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface AssemblyComponentDefinition : ComponentDefinition
    {
        [DispId(67113268)]
        ComponentOccurrences Occurrences
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(67113268)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(100663810)]
        Parameters Parameters
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(100663810)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(100663831)]
        bool IsiAssemblyFactory
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(100663831)]
            get;
        }

        [DispId(100663832)]
        bool IsiAssemblyMember
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(100663832)]
            get;
        }

        /// <summary>
        /// Joints and the members after it have no DispId, unlike Inventor's interop declarations.
        /// </summary>
        AssemblyJoints Joints { get; }

        Features Features { get; }

        WorkPoints WorkPoints { get; }

        WorkAxes WorkAxes { get; }

        GeometryIntent CreateGeometryIntent(object Geometry, object Intent = null);

        object AdjustProxyContext(object Object);
    }
}
