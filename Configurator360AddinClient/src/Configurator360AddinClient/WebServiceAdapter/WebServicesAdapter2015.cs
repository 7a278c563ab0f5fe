/*
 * Wraps a web services manager that lives in an assembly loaded by name at runtime, so the client
 * compiles without referencing it. The constructor loads that assembly and creates one manager
 * instance, and every public method forwards to that instance through dynamic dispatch. Types in
 * the loaded assembly are found by prefixing a short name with a fixed namespace. Local enums are
 * converted to their counterparts by integer value, and configuration and request parameter
 * objects are created inside the loaded assembly and filled in before being handed on.
 */
using System;
using System.Reflection;

namespace Configurator360AddinClient.WebServiceAdapter
{
    class WebServicesAdapter2015 : IWebServicesAdapterBase
    {
        /// <summary>
        /// Declared dynamic so member calls are bound by name at runtime against whatever type the
        /// loaded assembly provides.
        /// </summary>
        private readonly dynamic adaptee;
        private readonly Assembly adwsAssembly;
        private const string adwsNamespace = "Autodesk.WebServices";

        public WebServicesAdapter2015()
        {
            // Assembly.Load throws when the assembly cannot be found, so construction fails rather
            // than leaving the adapter without a manager.
            adwsAssembly = Assembly.Load("Configurator360.AdWebServicesWrapper2015");
            adaptee = ConstructObject("CWebServicesManager");
        }

        private string GetFullTypeName(string shortTypeName)
        {
            return adwsNamespace + "." + shortTypeName;
        }
        private Type GetTypeFromName(string shortTypeName)
        {
            // Type.GetType returns null for an unknown name, and ConstructObject then passes that
            // null to Activator.CreateInstance, which throws.
            return adwsAssembly.GetType(GetFullTypeName(shortTypeName));
        }

        private object ConstructObject(string shortTypeName)
        {
            var type = GetTypeFromName(shortTypeName);
            // Requires the named type to have a public parameterless constructor.
            return Activator.CreateInstance(type);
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

        public bool SetConfiguration(WebServicesConfiguration config)
        {
            // Built from the loaded assembly because the manager's SetConfiguration expects its
            // own configuration type, not the local one.
            dynamic adapteeConfiguration = ConstructObject("CWebServicesConfiguration");
            // The server goes through a reflection helper, since its enum argument must first
            // become the loaded assembly's CServer type.
            SetAdapteeConfigurationServer(adapteeConfiguration, config.Server);
            adapteeConfiguration.SetConsumerKey(config.ConsumerKey);
            adapteeConfiguration.SetConsumerSecret(config.ConsumerSecret);
            return adaptee.SetConfiguration(adapteeConfiguration);

        }

        /// <summary>
        /// Dynamic binding keeps the ref modifier, so a string written by the manager comes back to
        /// the caller; the same holds for the other ref getters.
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

        public uint GetTokenExpiryDate()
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

        public uint GetLoginExpiryDate()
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

        public bool RefreshToken(bool waitToFinish)
        {
            return adaptee.RefreshToken(waitToFinish);
        }

        public string SignRequest(string url, CRequestParam[] paramset, CHttpMethod method, CParsingMode mode, string consumerKey, string consumerSecret)
        {
            // Conversion is by integer value, so a local mode with value 1 becomes the loaded
            // member with value 1; both enums must number their members alike.
            dynamic adapteeParsingMode = Enum.ToObject(GetTypeFromName("CParsingMode"), (int)mode);
            dynamic adapteeHttpMethod = Enum.ToObject(GetTypeFromName("CHttpMethod"), (int)method);
            // A null paramset is forwarded as null rather than as an empty array.
            dynamic adapteeRequestParamset = null;
            if (paramset != null)
            {
                var paramCount = paramset.Length;
                // The array uses the loaded CRequestParam type with one fresh element per input,
                // so two local parameters give a two-element array, each copying name and value.
                adapteeRequestParamset = Array.CreateInstance(GetTypeFromName("CRequestParam"), paramCount);
                for (int i=0; i<paramCount; i++)
                {
                    adapteeRequestParamset[i] = (dynamic)ConstructObject("CRequestParam");
                    adapteeRequestParamset[i].mName = paramset[i].mName;
                    adapteeRequestParamset[i].mValue = paramset[i].mValue;
                }

            }
            
            return adaptee.SignRequest(
                url,
                adapteeRequestParamset,
                adapteeHttpMethod,
                adapteeParsingMode,
                consumerKey,
                consumerSecret);
        }

        public string SignUrlForBrowser(string url, bool isEncoded)
        {
            return adaptee.SignUrlForBrowser(url, isEncoded);
        }

        public bool SetServer(CServer server)
        {
            // The method is looked up by name alone and invoked with the enum boxed as the loaded
            // CServer type, and the returned object is cast to bool.
            var methodInfo = GetTypeFromName("CWebServicesManager").GetMethod("SetServer");
            var parameters = new object[] { Enum.ToObject(GetTypeFromName("CServer"), (int)server) };
            return (bool)methodInfo.Invoke(adaptee, parameters);
        }

        public bool InitiateLogin(ref string pszUrl)
        {
            return adaptee.InitiateLogin(ref pszUrl);
        }

        public bool CompleteLogin()
        {
            return adaptee.CompleteLogin();
        }

        public bool RestoreLogin()
        {
            return adaptee.RestoreLogin();
        }

        public bool Logout()
        {
            return adaptee.Logout();
        }

        //helping functions
        private void SetAdapteeConfigurationServer(dynamic adapteeConfiguration, CServer server)
        {
            // Same conversion as SetServer, but applied to a configuration object, and any return
            // value is discarded.
            var methodInfo = GetTypeFromName("CWebServicesConfiguration").GetMethod("SetServer");
            var parameters = new object[] { Enum.ToObject(GetTypeFromName("CServer"), (int)server) };
            methodInfo.Invoke(adapteeConfiguration, parameters);
        }

    }
}
