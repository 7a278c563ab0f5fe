/*
 * Wraps two library manager objects behind the program's own interfaces: one for UI actions such
 * as login, account settings and sharing, and one for configuration, token and user-information
 * calls. Each adapter creates its manager in its constructor and forwards every call to it,
 * converting arguments only where the program's types differ from the library's. The program's
 * enums are cast to the library's enums by numeric value, so both enum sets must keep matching
 * underlying values. Neither constructor calls Initialize, so callers drive the Initialize and
 * Uninitialize lifecycle.
 */
using System;
using System.Windows.Interop;
using System.Windows;

namespace Configurator360AddinClient.WebServiceAdapter
{
    internal class WebServicesUIAdapter2014 : IWebServicesUIAdapter
    {
        /// <summary>
        /// Created once per adapter and used by every method; it is never replaced.
        /// </summary>
        Autodesk.WebServicesUI.CWebServicesUIManager adaptee;

        public WebServicesUIAdapter2014()
        {
            this.adaptee = new Autodesk.WebServicesUI.CWebServicesUIManager();
        }

        public bool Initialize()
        {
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
        /// <summary>
        /// The window handle is forwarded as is, with no check for IntPtr.Zero.
        /// </summary>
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

        /// <summary>
        /// Both flags are forwarded unchanged; nothing here checks that idOrPath matches them.
        /// </summary>
        public bool Share(string idOrPath, bool isPath, bool isFolder)
        {
            return adaptee.Share(idOrPath, isPath, isFolder);
        }
    }

    internal class WebServicesAdapter2014 : IWebServicesAdapterBase
    {
        /// <summary>
        /// One manager per adapter instance, so two adapters hold separate library state.
        /// </summary>
        Autodesk.WebServices.CWebServicesManager adaptee;

        public WebServicesAdapter2014()
        {
            this.adaptee = new Autodesk.WebServices.CWebServicesManager();
        }

        public bool Initialize()
        {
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

        /// <summary>
        /// Builds a new library configuration object on each call rather than changing a stored
        /// one.
        /// </summary>
        public bool SetConfiguration(WebServicesConfiguration config)
        {
            Autodesk.WebServices.CWebServicesConfiguration cfg = new Autodesk.WebServices.CWebServicesConfiguration();
            // A cast by numeric value: an enum value with no library counterpart still passes
            // through as a number.
            cfg.SetServer((Autodesk.WebServices.CServer)config.Server);
            cfg.SetConsumerKey(config.ConsumerKey);
            cfg.SetConsumerSecret(config.ConsumerSecret);
            // A null or empty serial number leaves the serial unset instead of setting it to an
            // empty string.
            if (!string.IsNullOrEmpty (config.SerialNumber))
            {
                cfg.SetSerialNumber(config.SerialNumber);
            }
            return adaptee.SetConfiguration(cfg);
        }

        /// <summary>
        /// The int getters return the library's status code unchanged and write the value through
        /// the ref argument.
        /// </summary>
        public int GetLoginStateFile(ref string file)
        {
            return adaptee.GetLoginStateFile(ref file);
        }

        public int GetLoginUserName(ref string name)
        {
            return adaptee.GetLoginUserName(ref name);
        }

        public int GetUserId(ref string id)
        {
            return adaptee.GetUserId(ref id);
        }

        public int GetUserEmail(ref string email)
        {
            return adaptee.GetUserEmail(ref email);
        }

        public int GetUserFirstName(ref string fname)
        {
            return adaptee.GetUserFirstName(ref fname);
        }

        public int GetUserLastName(ref string lname)
        {
            return adaptee.GetUserLastName(ref lname);
        }

        public bool GetUserInfo(ref string userInfoXml)
        {
            return adaptee.GetUserInfo(ref userInfoXml);
        }

        public bool IsLoggedIn()
        {
            return adaptee.IsLoggedIn();
        }

        /// <summary>
        /// The raw unsigned value comes back without any conversion to DateTime.
        /// </summary>
        public UInt32 GetTokenExpiryDate()
        {
            return adaptee.GetTokenExpiryDate();
        }

        public bool IsTokenExpired()
        {
            return adaptee.IsTokenExpired();
        }

        public int GetAccessToken(ref string token)
        {
            return adaptee.GetAccessToken(ref token);
        }

        public UInt32 GetLoginExpiryDate()
        {
            return adaptee.GetLoginExpiryDate();
        }

        public bool IsLoginExpired()
        {
            return adaptee.IsLoginExpired();
        }

        public bool IsLoginValid()
        {
            return adaptee.IsLoginValid();
        }

        /// <summary>
        /// Whether this call blocks depends only on the flag, which is forwarded unchanged.
        /// </summary>
        public bool RefreshToken(bool waitToFinish)
        {
            return adaptee.RefreshToken(waitToFinish);
        }

        public string SignRequest(string url, CRequestParam[] paramset, CHttpMethod method, CParsingMode mode, string consumerKey, string consumerSecret)
        {
            Autodesk.WebServices.CParsingMode adkMode = (Autodesk.WebServices.CParsingMode)mode;
            Autodesk.WebServices.CHttpMethod adkMethod = (Autodesk.WebServices.CHttpMethod)method;
            // A null paramset stays null and reaches the library as null rather than as an empty
            // array.
            Autodesk.WebServices.CRequestParam[] adkParams = null;
            if (paramset != null)
            {
                // With two parameters, this builds a new two-element library array and copies each
                // name and value into fresh library objects.
                uint length = (uint)paramset.Length;
                adkParams = new Autodesk.WebServices.CRequestParam[length];
                for (uint i = 0; i < length; i++)
                {
                    adkParams[i] = new Autodesk.WebServices.CRequestParam() { mName = paramset[i].mName, mValue = paramset[i].mValue };
                }
            }
            return adaptee.SignRequest(url, adkParams, adkMethod, adkMode, consumerKey, consumerSecret);
        }

        public string SignUrlForBrowser(string url, Boolean isEncoded)
        {
            return adaptee.SignUrlForBrowser(url, isEncoded);
        }

        public Boolean SetServer(CServer server)
        {
            return adaptee.SetServer((Autodesk.WebServices.CServer)server);
        }

        /// <summary>
        /// The string is passed by ref, so the library can replace the caller's value.
        /// </summary>
        public Boolean InitiateLogin(ref string pszUrl)
        {
            return adaptee.InitiateLogin(ref pszUrl);
        }

        public Boolean CompleteLogin()
        {
            return adaptee.CompleteLogin();
        }

        public Boolean RestoreLogin()
        {
            return adaptee.RestoreLogin();
        }

        public Boolean Logout()
        {
            return adaptee.Logout();
        }
    }
}
