using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Autodesk.WebServices;
using Autodesk.WebServicesUI;
using Xunit;

namespace WebServices.Tests
{
    public class SignInTests : IDisposable
    {
        private readonly string stateFile = Path.Combine(Path.GetTempPath(), "signin-" + Guid.NewGuid().ToString("N") + ".json");
        private readonly CWebServicesUIManager ui = new CWebServicesUIManager();
        private readonly CWebServicesManager services = new CWebServicesManager();

        public SignInTests()
        {
            Environment.SetEnvironmentVariable("SIGNIN_STATE_FILE", stateFile);
            Environment.SetEnvironmentVariable("SIGNIN_USER", "jane.doe");
            ui.Initialize();
            services.Initialize();
        }

        public void Dispose()
        {
            File.Delete(stateFile);
            Environment.SetEnvironmentVariable("SIGNIN_STATE_FILE", null);
            Environment.SetEnvironmentVariable("SIGNIN_USER", null);
        }

        [Fact]
        public void LoginThroughTheUiIsSeenByTheServicesUntilLogout()
        {
            Assert.False(services.IsLoggedIn());
            Assert.True(ui.Login());

            Assert.True(services.IsLoggedIn());
            Assert.True(services.IsLoginValid());
            Assert.False(services.IsTokenExpired());
            string name = null;
            services.GetLoginUserName(ref name);
            Assert.Equal("jane.doe", name);
            string token = null;
            Assert.True(services.GetAccessToken(ref token) > 0);
            string xml = null;
            Assert.True(services.GetUserInfo(ref xml));
            Assert.Contains("<UserName>jane.doe</UserName>", xml);

            Assert.True(ui.Logout());
            Assert.False(services.IsLoggedIn());
            Assert.False(ui.IsLoginValid());
            Assert.Equal(0, services.GetAccessToken(ref token));
            Assert.Equal("", token);
            Assert.False(services.GetUserInfo(ref xml));
        }

        [Theory]
        [InlineData(8)]
        [InlineData(3000)]
        public void StringReadersReturnTheWholeText(int length)
        {
            string user = new string('u', length);
            Environment.SetEnvironmentVariable("SIGNIN_USER", user);
            ui.Login();

            string name = null;
            Assert.Equal(length, services.GetLoginUserName(ref name));
            Assert.Equal(user, name);
            string file = null;
            services.GetLoginStateFile(ref file);
            Assert.Equal(stateFile, file);
        }

        [Fact]
        public void SignRequestSignsMethodUrlParametersAndSecret()
        {
            const string url = "http://localhost:8080/api/appslist";
            var parameters = new[] { new CRequestParam { mName = "tenant", mValue = "a b" } };
            string header = services.SignRequest(url, parameters, CHttpMethod.Post, CParsingMode.ParseForHeaderArguments, "key", "secret");

            Dictionary<string, string> oauth = Regex.Matches(header, "(\\w+)=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => Uri.UnescapeDataString(m.Groups[2].Value));
            string signature = oauth["oauth_signature"];
            oauth.Remove("oauth_signature");
            oauth["tenant"] = "a b";
            string normalized = string.Join("&", oauth.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)).OrderBy(p => p, StringComparer.Ordinal));
            string baseString = "POST&" + Uri.EscapeDataString(url) + "&" + Uri.EscapeDataString(normalized);
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes("secret&")))
            {
                Assert.Equal(Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString))), signature);
            }
            Assert.Equal("key", oauth["oauth_consumer_key"]);
        }

        [Theory]
        [InlineData(true, "name=a%20b")]
        [InlineData(false, "name=a%2520b")]
        public void SignUrlForBrowserUsesTheSelectedServersKeyAndKeepsTheQuery(bool isEncoded, string query)
        {
            services.SetConfiguration(Configuration(CServer.StagingServer, "staging-key"));
            services.SetConfiguration(Configuration(CServer.ProductionServer, "production-key"));
            services.SetServer(CServer.StagingServer);

            string signed = services.SignUrlForBrowser("http://localhost/app?name=a%20b", isEncoded);

            Assert.StartsWith("http://localhost/app?" + query + "&", signed);
            Assert.Contains("oauth_consumer_key=staging-key", signed);
            Assert.Contains("oauth_signature=", signed);
        }

        private static CWebServicesConfiguration Configuration(CServer server, string key)
        {
            var configuration = new CWebServicesConfiguration();
            configuration.SetServer(server);
            configuration.SetConsumerKey(key);
            configuration.SetConsumerSecret(key + "-secret");
            return configuration;
        }
    }
}
