/*
 * Only Execute is declared; Inventor's interface has many more members.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    [Guid("1ABBBF4A-8946-4A44-BFAE-F3200B41AA40")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ControlDefinition
    {
        [DispId(50371089)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
        void Execute();
    }
}
