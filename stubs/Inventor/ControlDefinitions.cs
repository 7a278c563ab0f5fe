/*
 * Declares only the indexer and AddButtonDefinition; Inventor's ControlDefinitions also has Count
 * and other Add methods.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    [Guid("B9D982C4-3FFF-4796-AD6D-C6D1F16D7BA9")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ControlDefinitions : IEnumerable
    {
        [DispId(0)]
        ControlDefinition this[[MarshalAs(UnmanagedType.Struct), In] object Index]
        {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        ButtonDefinition AddButtonDefinition(string DisplayName, string InternalName, CommandTypesEnum Classification,
            object ClientId, string DescriptionText, string ToolTipText, object StandardIcon, object LargeIcon,
            ButtonDisplayEnum ButtonDisplay);
    }
}
