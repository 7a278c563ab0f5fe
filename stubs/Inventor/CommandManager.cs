/*
 * Imitates a few members of Inventor's CommandManager interface, which has many more.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    [Guid("9C88D3A9-C3EB-11D3-B79E-0060B0F159EF")]
    [ComImport]
    [DefaultMember("Type")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface CommandManager
    {
        [DispId(0)]
        ObjectTypeEnum Type
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(0)]
            get;
        }

        [DispId(50344733)]
        ControlDefinitions ControlDefinitions
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(50344733)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(50344707)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
        void StopActiveCommand();

        /// <summary>
        /// Has no DispId, unlike Inventor's interop member.
        /// </summary>
        UserInputEvents UserInputEvents { get; }
    }
}
