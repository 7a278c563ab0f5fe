using System.IO;
using System.Linq;
using Autodesk.Intent.Apps;
using Configurator360AddinClient;
using Configurator360AddinClient.C360Web;
using Configurator360AddinClient.C360Web.DataContracts;
using Configurator360AddinClient.InventorModel;
using Configurator360AddinClient.PersistentData;
using Xunit;

namespace UploadJob.Tests
{
    [Collection(UploadService.Collection)]
    public class UploaderTests
    {
        private readonly UploadService service;

        public UploaderTests(UploadService service)
        {
            this.service = service;
            UploadService.SignIn(true);
            Assert.True(LoginManager.LogIn());
            UserPreferences.Load();
            UserPreferences.UserPreferenceData.OpenWebsiteAfterUpload = false;
        }

        private class Progress : IProgressContext
        {
            public bool Finished;
            public void UpdateTitle(string title) { }
            public void UpdateText(string text) { }
            public void SetToIndeterminate(bool isIndeterminate) { }
            public void UpdateProgress(double progress) { }
            public void Finish() => Finished = true;
        }

        private static Progress Upload(string fileName, string content, C360AppProperties properties)
        {
            string source = Path.Combine(TempDirectory.CreateTemporaryDirectory(), fileName);
            File.WriteAllText(source, content);
            DeletableFile file = TempDirectory.CreateTemporaryCopy(source);
            var progress = new Progress();

            new Uploader(file, properties, 1, "designer", Utility.InventorVersionIdentifier).UploadWorker(progress);

            Assert.Null(file.Path);
            return progress;
        }

        [Fact]
        public void UploadedDesignsAppearInTheAppsListWithTheirProperties()
        {
            var hinge = new C360AppProperties("Hinge ä", ApplicationType.IAM_iLogic, "/w/Hinge.iam", null) { TopLevelAssemblyPathInZip = "Designs/Hinge.iam" };
            Assert.True(Upload("Hinge.zip", "zip", hinge).Finished);
            Upload("Arm.ipt", "part", new C360AppProperties("arm", ApplicationType.IPT, "/w/Arm.ipt", null));

            AppIdentifier[] apps = AppsList.GetAppsList(1).ToArray();

            Assert.Equal(new[] { "arm|IPT|Arm.ipt", "Hinge ä|IAM_iLogic|Designs/Hinge.iam" },
                apps.Select(a => a.DisplayName + "|" + a.ApplicationType + "|" + a.TopLevelFilename));
            Assert.Equal("zip", File.ReadAllText(Path.Combine(service.StateFolder, "tenants", "1", apps[1].AppName, "1", "Hinge.zip")));

            // Publishing again to the chosen existing app gives it a new version rather than a new app.
            hinge.ExistingVersionAppName = apps[1].AppName;
            hinge.DisplayName = "Hinge";
            Upload("Hinge.zip", "zip 2", hinge);

            Assert.Equal(new[] { "arm", "Hinge" }, AppsList.GetAppsList(1).Select(a => a.DisplayName));
            Assert.Equal("zip 2", File.ReadAllText(Path.Combine(service.StateFolder, "tenants", "1", apps[1].AppName, "2", "Hinge.zip")));
        }
    }
}
