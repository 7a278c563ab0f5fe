/*
 * Connects the add-in's IWebServicesUIAdapter interface to a manager object built at runtime from
 * a wrapper assembly that is loaded by name. The constructor creates one instance, and every
 * interface method passes its arguments unchanged to that instance and returns its result.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Configurator360AddinClient.WebServiceAdapter
{
  internal class WebServicesUIAdapter2015 : IWebServicesUIAdapter
  {
    #region Members and variables
    /// <summary>
    /// Because this field is dynamic, members are resolved only at call time, so a missing or
    /// mismatched member throws at the call rather than at build time.
    /// </summary>
    private readonly dynamic adaptee = null;

    // Reflection members
    private readonly Assembly adwsUIAssembly = null;
    private const string adwsUINamespace = "Autodesk.WebServicesUI";
    #endregion

    #region Constructor
    public WebServicesUIAdapter2015()
    {
      // If the wrapper assembly cannot be found, construction throws.
      adwsUIAssembly = Assembly.Load("Configurator360.AdWebServicesUIWrapper2015");
      adaptee = Activator.CreateInstance(adwsUIAssembly.GetType("Autodesk.WebServicesUI.CWebServicesUIManager"));
    }
    #endregion

    #region IWebServicesUIAdapter
    public bool Initialize()
    {
      // The call's runtime result is converted to bool on return.
      return adaptee.Initialize();
    }

    public bool IsInitialized()
    {
      return adaptee.IsInitialized();
    }

    public bool Uninitialize()
    {
      return adaptee.Uninitialize();
    }

    public void SetHostApplicationWindow(IntPtr wnd)
    {
      adaptee.SetHostApplicationWindow(wnd);
    }

    public void SetCurrentLocale(string locale)
    {
      adaptee.SetCurrentLocale(locale);
    }

    public bool Login()
    {
      return adaptee.Login();
    }

    public bool Logout()
    {
      return adaptee.Logout();
    }

    public bool IsLoggedIn()
    {
      return adaptee.IsLoggedIn();
    }

    public bool IsLoginValid()
    {
      return adaptee.IsLoginValid();
    }

    public bool ShowAccountSettings()
    {
      return adaptee.ShowAccountSettings();
    }

    public bool Share(string idOrPath, bool isPath, bool isFolder)
    {
      return adaptee.Share(idOrPath, isPath, isFolder) ;
    }
    #endregion
  }
}
