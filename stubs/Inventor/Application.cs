/*
 * Imitates part of Inventor's Application COM interface, which is reached late-bound through
 * IDispatch; Inventor's own interface has many more members than the few declared here.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    [Guid("70109AA0-63C1-11D2-B78B-0060B0EC020B")]
    [ComImport]
    [DefaultMember("Type")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Application
    {
        [DispId(50331907)]
        Documents Documents
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50331907)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(0)]
        ObjectTypeEnum Type
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(0)]
            get;
        }

        [DispId(50331956)]
        SoftwareVersion SoftwareVersion
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50331956)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(50331952)]
        int Locale
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50331952)]
            get;
        }

        [DispId(50331982)]
        FileManager FileManager
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50331982)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(50332002)]
        DesignProjectManager DesignProjectManager
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50332002)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(50331905)]
        _Document ActiveDocument
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50331905)]
            get;
        }

        [DispId(50331946)]
        int MainFrameHWND
        {
            [DispId(50331946)]
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(50331949)]
        CommandManager CommandManager
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50331949)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(50331962)]
        string StatusBarText
        {
            [DispId(50331962)]
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50331962)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// From here on, members have no DispId or marshaling attributes, unlike Inventor's interop
        /// assembly, which gives every member a DispId.
        /// </summary>
        View ActiveView { get; }

        _Document ActiveEditDocument { get; }

        TransactionManager TransactionManager { get; }

        ColorScheme ActiveColorScheme { get; }

        ModelingEvents ModelingEvents { get; }

        ColorSchemes ColorSchemes { get; }

        UserInterfaceManager UserInterfaceManager { get; }

        TransientObjects TransientObjects { get; }

        ApplicationEvents ApplicationEvents { get; }
    }
}
