// Part of the stand-in of the native sign-in module (Module1): the sign-in UI functions the UI wrapper calls, and their native type.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.WebServicesUI;

/// <summary>
/// There are no windows here: the sign-in takes the account from the environment (see Module1),
/// and the account settings and share "dialogs" do their work without showing anything.
/// </summary>
internal static unsafe partial class Module1
{
    private static bool s_uiInitialized;

    private static long s_resourceInstance;

    private static WebServicesUIManager* s_uiManager;

    private static HWND__* s_hostWindow;

    private static string s_locale;

    internal static bool jh()
    {
        s_uiInitialized = true;
        return true;
    }

    internal static bool ji()
    {
        return s_uiInitialized;
    }

    internal static bool jj()
    {
        s_uiInitialized = false;
        s_hostWindow = null;
        return true;
    }

    /// <summary>The one UI manager of the module.</summary>
    internal static WebServicesUIManager* jk()
    {
        if (s_uiManager == null)
        {
            s_uiManager = (WebServicesUIManager*)ls((UInt64)sizeof(WebServicesUIManager));
        }
        return s_uiManager;
    }

    /// <summary>The window the sign-in dialogs are owned by.</summary>
    internal static void jl(WebServicesUIManager* manager, HWND__* wnd)
    {
        s_hostWindow = wnd;
    }

    /// <summary>The culture name the dialogs are shown in, for example "en-US".</summary>
    internal static void jm(WebServicesUIManager* manager, char* locale)
    {
        s_locale = Text(locale);
    }

    internal static bool jn(WebServicesUIManager* manager)
    {
        return SignIn().IsLoggedIn;
    }

    internal static bool jo(WebServicesUIManager* manager)
    {
        DeleteState();
        return true;
    }

    internal static bool jp(WebServicesUIManager* manager)
    {
        return LoadState().IsLoggedIn;
    }

    internal static bool jq(WebServicesUIManager* manager)
    {
        return IsValid(LoadState());
    }

    /// <summary>Account settings exist only for a signed-in account.</summary>
    internal static bool jr(WebServicesUIManager* manager)
    {
        return LoadState().IsLoggedIn;
    }

    /// <summary>
    /// Shares an item id, or a file or folder path that exists, for the signed-in user; the share
    /// is recorded in the login state.
    /// </summary>
    internal static bool js(WebServicesUIManager* manager, char* idOrPath, bool isPath, bool isFolder)
    {
        LoginState state = LoadState();
        string item = Text(idOrPath);
        if (!IsValid(state) || string.IsNullOrEmpty(item))
        {
            return false;
        }
        if (isPath && !(isFolder ? Directory.Exists(item) : File.Exists(item)))
        {
            return false;
        }
        if (state.Shared == null)
        {
            state.Shared = new System.Collections.Generic.List<string>();
        }
        state.Shared.Add(isPath ? Path.GetFullPath(item) : item);
        SaveState(state);
        return true;
    }

    /// <summary>The module instance the UI takes its resources from; 0 is this module.</summary>
    internal static void ju(long instance)
    {
        s_resourceInstance = instance;
    }
}

namespace Autodesk.WebServicesUI
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct WebServicesUIManager
    {
        private Int64 _data;
    }
}
