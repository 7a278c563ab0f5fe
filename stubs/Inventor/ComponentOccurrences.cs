/*
 * Marked DefaultMember("Item") but declares no Item, which Inventor's interface has.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    [Guid("5DF86024-6B16-11D3-B794-0060B0F159EF")]
    [ComImport]
    [DefaultMember("Item")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ComponentOccurrences : IEnumerable
    {
        [DispId(2130706438)]
        int Count
        {
            [DispId(2130706438)]
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        ComponentOccurrence get_ItemByName(string Name);
    }
}
