/*
 * Declares only LinkedToFile and ReferencedDocumentDescriptor; Inventor's DerivedPartComponent
 * interface has more members.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    [Guid("6D7C8AC8-722D-46C8-B6D9-F6001F1EDD2D")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DerivedPartComponent
    {
        [DispId(83929858)]
        bool LinkedToFile
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(83929858)]
            get;
        }

        [DispId(83929863)]
        DocumentDescriptor ReferencedDocumentDescriptor
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(83929863)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
