/*
 * Declares only Type and ReferencedDocumentDescriptor; Inventor's DerivedParameterTable interface
 * has more members.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    [Guid("B9831DEF-A198-48C1-8023-F5F05E55B092")]
    [ComImport]
    [DefaultMember("Type")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DerivedParameterTable
    {
        [DispId(0)]
        ObjectTypeEnum Type
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(0)]
            get;
        }

        [DispId(50412036)]
        DocumentDescriptor ReferencedDocumentDescriptor
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50412036)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
