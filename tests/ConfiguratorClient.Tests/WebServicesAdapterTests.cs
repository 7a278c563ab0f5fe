using Configurator360AddinClient.WebServiceAdapter;
using Xunit;

namespace ConfiguratorClient.Tests
{
    public class WebServicesAdapterTests
    {
        [Theory]
        [InlineData(18)] // adapters bound to the wrappers when built
        [InlineData(23)] // adapters loading the wrappers by name
        public void BothAdapterFamiliesPassMethodAndParametersToTheSigner(int hostMajorVersion)
        {
            IWebServicesAdapterBase adapter = WebServicesAdapterStaticFac.CreateWebServicesAdapterFac(hostMajorVersion).CreateWebServiceAdapter();
            Assert.True(adapter.Initialize());
            var parameters = new[] { new CRequestParam { mName = "tenantId", mValue = "17" } };

            string header = adapter.SignRequest("http://127.0.0.1/api/appslist", parameters, CHttpMethod.Post, CParsingMode.ParseForHeaderArguments, "key", "secret");
            string baseString = adapter.SignRequest("http://127.0.0.1/api/appslist", parameters, CHttpMethod.Post, CParsingMode.ParseForSignatureBaseString, "key", "secret");

            Assert.StartsWith("OAuth oauth_consumer_key=\"key\"", header);
            Assert.Contains("oauth_signature=", header);
            Assert.StartsWith("POST&http%3A%2F%2F127.0.0.1%2Fapi%2Fappslist&", baseString);
            Assert.Contains("tenantId%3D17", baseString);
        }
    }
}
