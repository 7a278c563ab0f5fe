/*
 * Manages the sign-in to the web services through two adapters, a base adapter for configuration,
 * tokens and signing and a UI adapter for login state, chosen by the running Inventor major
 * version. The single instance configures both adapters once when it is created. It registers
 * server configurations and consumer key pairs for each deployment, restores any stored login, and
 * then selects the server named by C360AddinConfig.Server. Sign-on results, user identity and the
 * selected key pair are written into the shared Utility.PluginContext. Later calls that sign
 * requests read from there, so SignOn must succeed before GetSignedUrl returns anything.
 */
using System;
using Configurator360AddinClient.WebServiceAdapter;
using System.Globalization;
using System.Windows;
using Configurator360AddinClient.Properties;
using Newtonsoft.Json;

namespace Configurator360AddinClient
{
    /// <summary>
    /// Lazily created singleton; every public entry point reaches the adapters through the one
    /// instance built by GetInstance.
    /// </summary>
    internal class LoginManager
    {
        private IWebServicesAdapterBase m_webServicesAdapter;
        private IWebServicesUIAdapter m_webServicesUIAdapter;

        private static LoginManager s_instance;


        /// <summary>
        /// The factory is picked from Utility.InventorApplication's major version, so
        /// InventorApplication must be assigned before the first GetInstance call. Both adapters
        /// are created before Initialize because it configures each of them.
        /// </summary>
        private LoginManager()
        {
            IWebServicesAdapterFactory factory = WebServicesAdapterStaticFac.CreateWebServicesAdapterFac(Utility.InventorApplication.SoftwareVersion.Major);
            m_webServicesUIAdapter = factory.CreateWebServiceUIAdapter();
            m_webServicesAdapter = factory.CreateWebServiceAdapter();
            Initialize();
        }

        /// <summary>
        /// Creates the instance on the first call and returns the same object afterwards.
        /// </summary>
        public static LoginManager GetInstance()
        {
            if (s_instance == null)
            {
                s_instance = new LoginManager();
            }
            return s_instance;
        }

        /// <summary>
        /// Returns the sign-on result and shows the sign-in-required message when it fails.
        /// </summary>
        static internal bool LogIn()
        {
            string url = C360AddinConfigInfo.A360ServerUrl;

            // when session is closed try to login again
            if (Utility.PluginContext.IsSessionClosedOrTimedOut)
            {
                // Clearing both flags when the session has closed or timed out keeps an old
                // logged-in state from surviving. SignOn then sets IsLoggedIn again from the live
                // check.
                Utility.PluginContext.IsLoggedIn = false;
                Utility.PluginContext.IsSessionClosedOrTimedOut = false;
            }

            var success = GetInstance().SignOn();
            if (!success)
                ShowSignInRequired();

            return success;
        }

        /// <summary>
        /// Shown from its own method, so that where WPF is missing only showing it fails.
        /// </summary>
        private static void ShowSignInRequired()
        {
            MessageBox.Show(Resources.SignInRequired, Resources.ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        internal bool SignOn()
        {
            return SignOnInOneProcess();
        }

        /// <summary>
        /// Asks the UI adapter whether the login is valid. On success it copies the user id and
        /// user name, both returned through ref parameters, into PluginContext. On failure it
        /// blanks them. IsLoggedIn always ends up equal to the returned value.
        /// </summary>
        private bool SignOnInOneProcess()
        {
            bool success = m_webServicesUIAdapter.IsLoginValid();

            if (success)
            {
                string userId = string.Empty;
                m_webServicesAdapter.GetUserId(ref userId);
                Utility.PluginContext.A360UserId = userId;

                string username = string.Empty;
                m_webServicesAdapter.GetLoginUserName(ref username);
                Utility.PluginContext.Username = username;
            }
            else
            {
                Utility.PluginContext.A360UserId = string.Empty;
                Utility.PluginContext.Username = string.Empty;
            }
            Utility.PluginContext.IsLoggedIn = success;
            return success;
            
        }
        public bool IsLoginValid()
        {
            return this.m_webServicesUIAdapter.IsLoginValid();

        }

        public bool IsLoggedIn()
        {
            return this.m_webServicesUIAdapter.IsLoggedIn();
        }

        /// <summary>
        /// Maps a deployment name, compared case-insensitively, to a key pair. "test" shares the
        /// production pair, and an unknown name leaves key and secret as they were passed in.
        /// Callers ignore the return value.
        /// </summary>
        private bool GetConsumerKey(string type, ref string key, ref string secret)
        {
            type = type.ToLower();
            if (type == "dev")
            {
                key = "<DEV_CONSUMER_KEY>";
                secret = "<DEV_CONSUMER_SECRET>";

            }
            else if (type == "staging")
            {
                key = "<STAGING_CONSUMER_KEY>";
                secret = "<STAGING_CONSUMER_SECRET>";
            }
            else if (type == "production" || type == "test")
            {
                key = "<PRODUCTION_CONSUMER_KEY>";
                secret = "<PRODUCTION_CONSUMER_SECRET>";
            }
            return false;
        }


        /// <summary>
        /// Each adapter is set up only if it reports itself uninitialized. SetLoginServer runs on
        /// every construction, so the server choice follows the current configuration even when the
        /// adapters were already initialized.
        /// </summary>
        private void Initialize()
        {
            if (!m_webServicesAdapter.IsInitialized())
            {
                // we need to call SetConfiguration() after this
                m_webServicesAdapter.Initialize();
                SetKeys();
            }

            if (!m_webServicesUIAdapter.IsInitialized())
            {
                m_webServicesUIAdapter.Initialize();

                // culture.Name gives the culture name handed to the UI adapter, for example "en-US".
                CultureInfo culture = new CultureInfo(Utility.InventorApplication.Locale);
                // The UI adapter receives Inventor's locale as a normalized culture name and
                // Inventor's main window handle, presumably so its login UI matches the host.
                m_webServicesUIAdapter.SetCurrentLocale(culture.Name);
                m_webServicesUIAdapter.SetHostApplicationWindow((System.IntPtr)(Utility.InventorApplication.MainFrameHWND));
            }

            SetLoginServer();
        }

        /// <summary>
        /// Registers one configuration per deployment: dev, staging, production and test. The test
        /// configuration points at the production server and, through GetConsumerKey, uses the
        /// production key pair. The key and secret are reset to empty before each lookup so that
        /// one entry's values cannot carry into the next.
        /// </summary>
        private void SetKeys()
        {
            ////////////////////////////////////////////////////////////////////////////
            // Dev
            ////////////////////////////////////////////////////////////////////////////
            WebServicesConfiguration developmentConfig = new WebServicesConfiguration();
            string consumerKey = string.Empty;
            string consumerSecret = string.Empty;
            GetConsumerKey("dev", ref consumerKey, ref consumerSecret);
            developmentConfig.Server = CServer.DevelopmentServer;
            developmentConfig.ConsumerKey = consumerKey;
            developmentConfig.ConsumerSecret = consumerSecret;
            m_webServicesAdapter.SetConfiguration(developmentConfig);
            ////////////////////////////////////////////////////////////////////////////
            // Staging
            ////////////////////////////////////////////////////////////////////////////
            WebServicesConfiguration stagingConfig = new WebServicesConfiguration();
            consumerKey = string.Empty;
            consumerSecret = string.Empty;
            GetConsumerKey("staging", ref consumerKey, ref consumerSecret);
            stagingConfig.Server = CServer.StagingServer;
            stagingConfig.ConsumerKey = consumerKey;
            stagingConfig.ConsumerSecret = consumerSecret;
            m_webServicesAdapter.SetConfiguration(stagingConfig);
            ////////////////////////////////////////////////////////////////////////////
            // Production
            ////////////////////////////////////////////////////////////////////////////
            WebServicesConfiguration productionConfig = new WebServicesConfiguration();
            consumerKey = string.Empty;
            consumerSecret = string.Empty;
            GetConsumerKey("production", ref consumerKey, ref consumerSecret);
            productionConfig.Server = CServer.ProductionServer;
            productionConfig.ConsumerKey = consumerKey;
            productionConfig.ConsumerSecret = consumerSecret;
            m_webServicesAdapter.SetConfiguration(productionConfig);
            ////////////////////////////////////////////////////////////////////////////
            // Test
            ////////////////////////////////////////////////////////////////////////////
            WebServicesConfiguration testConfig = new WebServicesConfiguration();
            consumerKey = string.Empty;
            consumerSecret = string.Empty;
            GetConsumerKey("test", ref consumerKey, ref consumerSecret);
            testConfig.Server = CServer.ProductionServer;
            testConfig.ConsumerKey = consumerKey;
            testConfig.ConsumerSecret = consumerSecret;
            m_webServicesAdapter.SetConfiguration(testConfig);

            // The server is selected before RestoreLogin reloads the stored token information, so
            // the restore runs with all configurations registered and one active.
            SetLoginServer();

            /* Restores token Info from localstorage */
            this.m_webServicesAdapter.RestoreLogin();
        }

        /// <summary>
        /// Production selects the production server and keys. Test selects the production server
        /// and the production keys through the "test" mapping. Every other deployment value, dev
        /// included, falls to the staging server and staging keys. The chosen pair is stored in
        /// PluginContext for GetSignedUrl.
        /// </summary>
        private void SetLoginServer()
        {
            var serverDeployment = C360AddinConfig.Server;
            string consumerType = null;

            if (C360AddinConfig.ServerDeployment.production == serverDeployment)
            {
                m_webServicesAdapter.SetServer(CServer.ProductionServer);
                consumerType = "production";
            }
            else if (C360AddinConfig.ServerDeployment.test == serverDeployment)
            {
                m_webServicesAdapter.SetServer(CServer.ProductionServer);
                consumerType = "test";
            }
            else
            {
                m_webServicesAdapter.SetServer(CServer.StagingServer);
                consumerType = "staging";
            }

            string key = string.Empty;
            string secret = string.Empty;
            GetConsumerKey(consumerType, ref key, ref secret);
            
            Utility.PluginContext.ConsumerKey = key;
            Utility.PluginContext.ConsumerSecret = secret;
        }

        /// <summary>
        /// Returns true when the token is expired and still expired after one refresh attempt, and
        /// false when it is usable. The result means "expired", not "valid".
        /// </summary>
        internal bool TestToken()
        {
            TimeSpan timeSinceEpoch = (DateTime.UtcNow - new DateTime(1970, 1, 1));
            uint secondsSinceEpoch = (uint)timeSinceEpoch.TotalSeconds;

            // GetTokeninfo 
            m_webServicesAdapter.GetTokenExpiryDate();

            // check if token it not expired
            bool isExpired = m_webServicesAdapter.IsTokenExpired();

            if (isExpired)
            {
                // try to refresh it
                m_webServicesAdapter.RefreshToken(true);
                isExpired = m_webServicesAdapter.IsTokenExpired();
            }

            return isExpired;
        }


        /// <summary>
        /// Returns null until SignOn has set PluginContext.IsLoggedIn, and otherwise signs with the
        /// key pair stored by SetLoginServer.
        /// </summary>
        public string GetSignedUrl(string strUrl, CRequestParam[] requestParams, CHttpMethod method, CParsingMode parsingMode)
        {
            if (!Utility.PluginContext.IsLoggedIn)
                return null;

            return m_webServicesAdapter.SignRequest(strUrl, requestParams, method, parsingMode, Utility.PluginContext.ConsumerKey, Utility.PluginContext.ConsumerSecret);
        }


        /// <summary>
        /// Returns an empty string when the login is invalid or an expired token cannot be
        /// refreshed. Otherwise it returns the access token URL-decoded, so for example "a%3Db"
        /// becomes "a=b".
        /// </summary>
        internal string GetAccessToken()
        {
            string token = string.Empty;

            if (m_webServicesAdapter.IsLoginValid())
            {
                if (m_webServicesAdapter.IsTokenExpired())
                {
                    bool isSuccess = m_webServicesAdapter.RefreshToken(true);
                    if (!isSuccess)
                    {
                        return token;
                    }
                }

                m_webServicesAdapter.GetAccessToken(ref token);
                token = System.Web.HttpUtility.UrlDecode(token);

            }

            return token;
        }


        /// <summary>
        /// Falls back to returning the URL unchanged when there is no valid login.
        /// </summary>
        internal string SignUrlForBrowser(string url, bool isEncoded)
        {
            if (m_webServicesAdapter.IsLoginValid())
            {
                return this.m_webServicesAdapter.SignUrlForBrowser(url, isEncoded);
            }
            else
                return url;
        }
    }
}
