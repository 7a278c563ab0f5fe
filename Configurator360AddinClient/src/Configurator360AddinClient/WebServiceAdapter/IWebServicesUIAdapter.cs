/*
 * Declares the UI adapter, with its own Initialize and Uninitialize lifecycle, a native host
 * window handle passed as IntPtr, a locale, login, logout, account settings and sharing by id or
 * path.
 */
using System;

namespace Configurator360AddinClient.WebServiceAdapter
{
    internal interface IWebServicesUIAdapter
    {
        bool Initialize();

        bool IsInitialized();

        bool Uninitialize();

        void SetHostApplicationWindow(IntPtr wnd);

        void SetCurrentLocale(string locale);

        bool Login();

        bool Logout();

        bool IsLoggedIn();

        bool IsLoginValid();

        bool ShowAccountSettings();

        bool Share(string idOrPath, bool isPath, bool isFolder);
    }
}
