/*
 * Declares only Type, DesignProjects and ActiveDesignProject; Inventor's DesignProjectManager
 * interface has more members.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    [Guid("4A60CB5E-1EE8-4180-A801-194704F3021E")]
    [ComImport]
    [DefaultMember("Type")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DesignProjectManager
    {
        [DispId(0)]
        ObjectTypeEnum Type
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(0)]
            get;
        }

        [DispId(50401025)]
        DesignProjects DesignProjects
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50401025)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(50401026)]
        DesignProject ActiveDesignProject
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50401026)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
