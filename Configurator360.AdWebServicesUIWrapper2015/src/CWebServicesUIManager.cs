using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;

namespace Autodesk.WebServicesUI
{
    public class CWebServicesUIManager : IDisposable
    {
        public CWebServicesUIManager()
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Initialize()
        {
            if (Module1.ji()) return true;
            Module1.ju(0L);
            return Module1.jh();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsInitialized()
        {
            return Module1.ji();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Uninitialize()
        {
            if (!Module1.ji()) return true;
            return Module1.jj();
        }

        public void SetHostApplicationWindow(IntPtr wnd)
        {
            unsafe
            {
                HWND__* realWnd = (HWND__*)wnd.ToPointer();
                Module1.jl(Module1.jk(), realWnd);
            }
        }

        public unsafe void SetCurrentLocale(string locale)
        {
            fixed (char* pszLocale = locale)
            {
                Module1.jm(Module1.jk(), pszLocale);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Login()
        {
            if (Module1.jp(Module1.jk())) return true;
            return Module1.jn(Module1.jk());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Logout()
        {
            if (!Module1.jp(Module1.jk())) return true;
            return Module1.jo(Module1.jk());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsLoggedIn()
        {
            return Module1.jp(Module1.jk());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsLoginValid()
        {
            return Module1.jq(Module1.jk());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ShowAccountSettings()
        {
            return Module1.jr(Module1.jk());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Share(string idOrPath, [In][MarshalAs(UnmanagedType.U1)] bool isPath, [In][MarshalAs(UnmanagedType.U1)] bool isFolder)
        {
            fixed (char* pszIdOrPath = idOrPath)
            {
                return Module1.js(Module1.jk(), pszIdOrPath, isPath, isFolder);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HWND__
{
    private Int32 _data;
}
