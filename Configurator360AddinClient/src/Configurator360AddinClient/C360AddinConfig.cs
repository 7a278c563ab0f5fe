/*
 * Works out which server deployment the add-in talks to and which service URLs go with it. The
 * first read of Server looks for a Server.txt JSON file in the directory that
 * Utility.CurrentCodeAssemblyDirectory returns and turns it into a deployment and a port, keeping
 * both in static fields. If the file is absent, unreadable or matches nothing, the deployment is
 * production. Instance then builds the singleton and fills its URL properties from Settings for
 * that deployment. C360AddinConfigInfo gives callers static read-only access to those URLs, and
 * adds the port to the C360 URL when one was configured.
 */
using System;
using System.Globalization;
using System.IO;
using Autodesk.Configurator360AddinBase;
using Newtonsoft.Json;
using Configurator360AddinClient.Properties;

namespace Configurator360AddinClient
{
    internal class C360AddinConfig
    {
        #region server config

        /// <summary>
        /// Json.NET fills these public fields from the Server.txt content by name; a file without
        /// DeploymentType leaves it null.
        /// </summary>
        public class DeploymentInfo
        {
            public string DeploymentType;


            public int Port;
        }


        /// <summary>
        /// None marks "not yet resolved" for the Server getter. GetServerOverride returns only
        /// production, staging or DEV, so None is never cached as a result.
        /// </summary>
        public enum ServerDeployment
        {
            None,
            DEV,
            staging,
            production,
            test,
        };


        private static C360AddinConfig _instance;

        private static ServerDeployment s_serverDeployment = ServerDeployment.None;

        /// <summary>
        /// Stays 0 until Server first resolves. After that it is -1 unless a DEV entry in
        /// Server.txt gave a port above 80.
        /// </summary>
        private static int s_portNumber; // -1 means to use the default

        #endregion

        #region server config

        public string C360_service { get; set; }

        public string A360_service { get; set; }

        public string A360_AccountsService { get; set; }

        public string Trial_Web_Page { get; set; }

        /// <summary>
        /// Reading Server first forces the lazy resolution that also sets s_portNumber; otherwise
        /// an early read could return the unresolved 0.
        /// </summary>
        public int PortNumber { get { _ = Server; return s_portNumber; } }

        public static ServerDeployment Server
        {
            get
            {
                // Resolves on the first read only; later reads return the cached deployment and do
                // not touch Server.txt again.
                if (s_serverDeployment == ServerDeployment.None)
                {
                    var configInfo = GetServerOverride();
                    s_serverDeployment = configInfo.Item1;
                    s_portNumber = configInfo.Item2;
                }

                return s_serverDeployment;
            }
        }

        #endregion

        public static C360AddinConfig Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new C360AddinConfig();
                    // The bool returned by InitializeServerConfig is discarded here, so a settings
                    // failure surfaces later as unset URL properties.
                    _instance.InitializeServerConfig(Server);
                }

                return _instance;
            }
        }

        private C360AddinConfig() // singleton
        { }

        /// <summary>
        /// Catches any exception from reading settings and reports it as false instead. It is
        /// public, so calling it again with another deployment overwrites the URL properties.
        /// </summary>
        public bool InitializeServerConfig(ServerDeployment config)
        {
            try
            {
                InitConfigOnSpecificBuild(config);
            }
            catch(Exception)
            {
                return false;
            }

            return true;
        }

        private void InitConfigOnSpecificBuild(ServerDeployment config)
        {
            // Set before the switch, so the trial page is filled for every deployment, including
            // None, for which no case sets the service URLs.
            Trial_Web_Page = Settings.Default.C360ProductCenterUrl + "free-trial";
            switch (config)
            {
                case ServerDeployment.DEV:
                    {
                        C360_service = Settings.Default.DEV_C360_service;

                        A360_service = Settings.Default.DEV_A360_service;

                        // DEV pairs its own C360 and A360 services with the staging accounts
                        // service and staging help.
                        A360_AccountsService = Settings.Default.Staging_A360AccountsService;

                        HelpOptions.UseStaging = true;
                        break;
                    }

                case ServerDeployment.staging:
                    {
                        C360_service = Settings.Default.Staging_C360_service;

                        A360_service = Settings.Default.Staging_A360_service;

                        A360_AccountsService = Settings.Default.Staging_A360AccountsService;

                        HelpOptions.UseStaging = true;
                        break;
                    }

                case ServerDeployment.production:
                    {
                        // if these settings ever need to be out of sync, configure the fields in Settings.settings and then
                        // set the A360 URLs
                        C360_service = Settings.Default.Production_C360_service;

                        A360_service = Settings.Default.Production_A360_service;

                        A360_AccountsService = Settings.Default.Production_A360AccountsService;

                        break;
                    }

                case ServerDeployment.test:
                    {
                        // if these settings ever need to be out of sync, configure the fields in Settings.settings and then
                        // set the A360 URLs
                        C360_service = Settings.Default.Test_C360_service;

                        A360_service = Settings.Default.Test_A360_service;

                        // Test pairs test C360 and A360 services with the production accounts
                        // service.
                        A360_AccountsService = Settings.Default.Production_A360AccountsService;

                        break;
                    }                               
            }
        }


        /// <summary>
        /// Example: {"DeploymentType":"Dev-Local","Port":3000} lowercases to "dev-local", which
        /// matches "dev", giving (DEV, 3000); with Port 80 the result is (DEV, -1). Staging is
        /// tested first, so "dev-stg" gives staging. A missing DeploymentType throws a
        /// NullReferenceException on ToLower, which the catch swallows, giving (production, -1).
        /// </summary>
        private static Tuple<ServerDeployment, int> GetServerOverride()
        {
            ServerDeployment deployment = ServerDeployment.production;
            int portnum = -1;   // using -1 to imply the default server port

            string serverInformationPath = Path.Combine(Utility.CurrentCodeAssemblyDirectory(), "Server.txt");

            if (File.Exists(serverInformationPath))
            {
                try
                {
                    using (StreamReader reader = new StreamReader(serverInformationPath))
                    {
                        var deploymentInfo = JsonConvert.DeserializeObject<DeploymentInfo>(reader.ReadToEnd());

                        var deploymentType = deploymentInfo.DeploymentType.ToLower();
                        if (deploymentType.Contains("staging") || deploymentType.Contains("stg"))
                        {
                            deployment = ServerDeployment.staging;
                        }
                        else if (deploymentType.Contains("dev"))
                        {
                            deployment = ServerDeployment.DEV;
                            // A port is taken only for DEV and only above 80; any other value
                            // keeps -1.
                            if (deploymentInfo.Port > 80)
                            {
                                portnum = deploymentInfo.Port;
                            }
                        }
                    }
                }
                catch
                {
                    // don't worry about blowing up at this point
                }
            }

            return new Tuple<ServerDeployment, int>(deployment, portnum);
        }

    }

    /// <summary>
    /// Every getter goes through C360AddinConfig.Instance, so the first use of any of them triggers
    /// deployment resolution and URL setup.
    /// </summary>
    public class C360AddinConfigInfo
    {
        public static string A360ServerUrl { get { return C360AddinConfig.Instance.A360_service; } }

        public static string A360AccountsServiceUrl { get { return C360AddinConfig.Instance.A360_AccountsService; } }

        public static string C360ServiceUrl { get
            {
                var serviceUrl = C360AddinConfig.Instance.C360_service;

                var port = C360AddinConfig.Instance.PortNumber;
                if (port > 80)      // using http instead of https, so V8 can bypass cert issues for localhost
                {
                    return serviceUrl.Replace("https:", "http:") + ":" + port.ToString(CultureInfo.InvariantCulture);
                }
                return serviceUrl;
            } }

        /// <summary>
        /// Returns the same value as C360ServiceUrl, port rewrite included.
        /// </summary>
        public static string C360WebsiteUrl
        {
            get
            {
                return C360ServiceUrl;
            }
        }

        public static string ProductCenterWebsiteUrl { get { return Settings.Default.C360ProductCenterUrl; } }

        public static string TrialWebsiteUrl { get { return C360AddinConfig.Instance.Trial_Web_Page; } }
    }
}
