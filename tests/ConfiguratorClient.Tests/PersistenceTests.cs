using System;
using System.IO;
using Autodesk.Intent.Apps;
using Configurator360AddinClient.C360Web;
using Configurator360AddinClient.C360Web.DataContracts;
using Configurator360AddinClient.PersistentData;
using Xunit;

namespace ConfiguratorClient.Tests
{
    public class PersistenceTests
    {
        public PersistenceTests()
        {
            TestFolders.Use();
        }

        [Fact]
        public void AppPropertiesAreKeptPerPathAndInternalName()
        {
            string path = "/work/designs/" + Guid.NewGuid() + "/Frame.iam";
            var saved = new C360AppProperties("Frame", ApplicationType.IAM_skeleton, path, "/work/designs/Skeleton.ipt")
            {
                IncludeAllFilesUnderAssembly = true
            };
            AppPropertiesPersistence.SaveAppProperties(path, "{AB-12}", saved);

            var loaded = AppPropertiesPersistence.LoadAppProperties(path, "{AB-12}");

            Assert.Equal("Frame", loaded.DisplayName);
            Assert.Equal(ApplicationType.IAM_skeleton, loaded.ApplicationType);
            Assert.Equal("Skeleton.ipt", loaded.SkeletonFilePath);
            Assert.True(loaded.IncludeAllFilesUnderAssembly);
            Assert.Equal(string.Empty, loaded.TopLevelFilePath);
            Assert.Null(AppPropertiesPersistence.LoadAppProperties(path, "{CD-34}"));
            Assert.Null(AppPropertiesPersistence.LoadAppProperties(path + "x", "{AB-12}"));
        }

        [Fact]
        public void UnreadableAppPropertiesLoadAsNone()
        {
            string path = "/work/designs/" + Guid.NewGuid() + "/Frame.iam";
            string file = Path.Combine(PersistentDataFolder.LocalFolder, "DesignProperties", HashFunction.ComputeMD5Hash(path) + "_EF.json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "{ not json");

            Assert.Null(AppPropertiesPersistence.LoadAppProperties(path, "{EF}"));
        }

        [Fact]
        public void WarningIsShownOncePerDay()
        {
            var message = new PublishabilityResultMessage { Level = PublishabilityMessageLevel.Warning, MessageUrl = "http://service/" + Guid.NewGuid() };
            var other = new PublishabilityResultMessage { Level = PublishabilityMessageLevel.Warning, MessageUrl = message.MessageUrl, OkButtonText = "Go" };
            Assert.True(WarningFrequency.WarningMustBeShown(message));

            WarningFrequency.RegisterWarningShown(message);
            Assert.False(WarningFrequency.WarningMustBeShown(message));
            Assert.True(WarningFrequency.WarningMustBeShown(other));

            foreach (string file in Directory.GetFiles(Path.Combine(PersistentDataFolder.RoamingFolder, "Warnings")))
            {
                File.SetLastWriteTime(file, DateTime.Today.AddMinutes(-1));
            }
            Assert.True(WarningFrequency.WarningMustBeShown(message));
        }
    }
}
