/*
 * Imitates a few members of Inventor's DesignProject interface, which also has Activate, Name and
 * more.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    [Guid("9A14B139-7101-40B1-BD92-B3F9870DC7F0")]
    [ComImport]
    [DefaultMember("Type")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DesignProject
    {
        [DispId(0)]
        ObjectTypeEnum Type
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(0)]
            get;
        }

        [DispId(50379009)]
        string FullFileName
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50379009)]
            get;
        }

        [DispId(50379024)]
        ProjectPaths LibraryPaths
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50379024)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(50379038)]
        ProjectPaths WorkgroupPaths
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50379038)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(50379039)]
        string WorkspacePath
        {
            [DispId(50379039)]
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50379039)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(50379042)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
        void Remove();
    }
}
