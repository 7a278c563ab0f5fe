using Configurator360AddinClient;
using Configurator360AddinClient.C360Web;
using Xunit;

namespace UploadJob.Tests
{
    /// <summary>
    /// The upload command's steps that ask the service, in the command's order: publishability, sign-in check, tenant
    /// ids, apps list. The stand-in host is version 2021.
    /// </summary>
    [Collection(UploadService.Collection)]
    public class ServiceStepTests
    {
        private readonly UploadService service;

        public ServiceStepTests(UploadService service)
        {
            this.service = service;
            UploadService.SignIn(true);
            Assert.True(LoginManager.LogIn());
        }

        [Theory]
        [InlineData(2030, true, null)]                   // supported: the command goes on without a message
        [InlineData(2020, true, "CheckPublishability")]  // the service's error message: its dialog, which has no Continue
        [InlineData(2030, false, "GetPublishability")]   // the service is down: the error box, and no result
        public void PublishabilityDecidesWhetherTheCommandGoesOn(int maximumHostVersion, bool serviceUp, string windowOpenedBy)
        {
            using (service.Change(s => s.MaximumHostVersion = maximumHostVersion))
            using (serviceUp ? null : service.Down())
            {
                if (windowOpenedBy == null)
                {
                    Assert.True(Publishability.CheckPublishability());
                }
                else
                {
                    Assert.Equal(windowOpenedBy, UploadService.WindowOpenedBy(() => Publishability.CheckPublishability()));
                }
            }
        }

        [Fact]
        public void SignedInUserGetsTheServiceTenants()
        {
            using (service.Change(s => s.TenantIds = new long[] { 7, 3 }))
            {
                Assert.Equal(new long[] { 7, 3 }, TenantIds.GetTenantIds());
            }
        }

        [Fact]
        public void SignedOutUserIsStoppedAtTheSignInMessageAndRefusedByTheService()
        {
            UploadService.SignIn(false);

            Assert.Equal("LogIn", UploadService.WindowOpenedBy(() => LoginManager.LogIn()));
            Assert.False(Utility.PluginContext.IsLoggedIn);
            Assert.Equal("GetTenantIds", UploadService.WindowOpenedBy(() => TenantIds.GetTenantIds()));
        }

        [Theory]
        [InlineData(false, true)]  // unsigned: the service refuses
        [InlineData(true, false)]  // the service is down
        public void AppsListFailureShowsTheErrorBox(bool signedIn, bool serviceUp)
        {
            Utility.PluginContext.IsLoggedIn = signedIn;
            using (serviceUp ? null : service.Down())
            {
                Assert.Equal("GetAppsList", UploadService.WindowOpenedBy(() => AppsList.GetAppsList(1)));
            }
        }
    }
}
