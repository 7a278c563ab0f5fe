using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Configurator360AddinClient;
using Configurator360AddinClient.C360Web;
using Configurator360AddinClient.C360Web.DataContracts;
using Xunit;

namespace ConfiguratorClient.Tests
{
    public class ServiceCallTests
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Answers one request with the status and body given, and hands back the request's
        /// Authorization header.
        /// </summary>
        private static Task<string> AnswerOnce(string prefix, int status, string body)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            return Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.OutputStream.Close();
                return context.Request.Headers["Authorization"];
            });
        }

        [Fact]
        public async Task ReadsTheServiceAnswerAndSendsTheSignature()
        {
            string prefix = "http://127.0.0.1:" + FreePort() + "/";
            Task<string> answer = AnswerOnce(prefix, 200, "{\"AppIdentifiers\":[{\"AppName\":\"a\",\"DisplayName\":\"Frame\",\"ApplicationType\":2}]}");

            var helper = new RestWebHelper<AppsListResult>(new Uri(prefix + "api/appslist?tenantId=7"), "GET", null, "OAuth oauth_signature=\"x\"");

            Assert.True(helper.GetResult(), helper.WebErrorResult?.ToString());
            Assert.Equal("Frame", helper.Result.AppIdentifiers[0].DisplayName);
            Assert.Equal(Autodesk.Intent.Apps.ApplicationType.IAM_iLogic, helper.Result.AppIdentifiers[0].ApplicationType);
            Assert.Equal("OAuth oauth_signature=\"x\"", await answer);
        }

        [Fact]
        public async Task FailureKeepsTheStatusAndTheServiceText()
        {
            string prefix = "http://127.0.0.1:" + FreePort() + "/";
            Task<string> answer = AnswerOnce(prefix, 403, "Not a member of this tenant");

            var helper = new RestWebHelper<long[]>(new Uri(prefix + "api/tenantids"));

            Assert.False(helper.GetResult());
            await answer;
            Assert.Equal(403, helper.WebErrorResult.StatusCode);
            Assert.Equal("(403) Not a member of this tenant", helper.WebErrorResult.ToString());
        }

        [Fact]
        public void ServiceDownGivesNoStatus()
        {
            var helper = new RestWebHelper<bool>(new Uri("http://127.0.0.1:" + FreePort() + "/api/termsofserviceaccepted"));

            Assert.False(helper.GetResult());
            Assert.Equal(0, helper.WebErrorResult.StatusCode);
        }

        [Fact]
        public void SignedQueryParametersMustHaveOneValue()
        {
            Assert.Throws<ArgumentException>(() => RestWebHelperFactory.CreateSignedRestWebHelper<bool>(new Uri("http://127.0.0.1/api/appslist?tenantId=1&tenantId=2")));
        }

        [Fact]
        public void DevServerFileSendsCallsToTheLocalService()
        {
            string serverFile = Path.Combine(Path.GetDirectoryName(typeof(Utility).Assembly.Location), "Server.txt");
            File.WriteAllText(serverFile, "{\"DeploymentType\":\"dev\",\"Port\":8123}");
            try
            {
                Assert.Equal("http://localhost:8123", C360AddinConfigInfo.C360ServiceUrl);
            }
            finally
            {
                File.Delete(serverFile);
            }
        }
    }
}
