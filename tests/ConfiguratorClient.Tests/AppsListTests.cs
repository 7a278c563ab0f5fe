using System.Collections.Generic;
using Autodesk.Intent.Apps;
using Configurator360AddinClient.C360Web;
using Configurator360AddinClient.C360Web.DataContracts;
using Xunit;

namespace ConfiguratorClient.Tests
{
    public class AppsListTests
    {
        private static readonly List<AppIdentifier> Apps = new List<AppIdentifier>
        {
            new AppIdentifier { AppName = "a", DisplayName = "Crane", ApplicationType = ApplicationType.IAM_iLogic, TopLevelFilename = @"Designs\Hoist.iam" },
            new AppIdentifier { AppName = "b", DisplayName = "Frame", ApplicationType = ApplicationType.IAM_iLogic },
            new AppIdentifier { AppName = "c", DisplayName = "Frame", ApplicationType = ApplicationType.IAM_skeleton },
            new AppIdentifier { AppName = "d", DisplayName = "Crane", ApplicationType = ApplicationType.IAM_skeleton, TopLevelFilename = "crane.IAM" },
        };

        [Theory]
        [InlineData("/work/crane.iam", "Frame", ApplicationType.IAM_iLogic, "d")]  // file name first, ignoring case and folders
        [InlineData("/work/Other.iam", "Frame", ApplicationType.IAM_skeleton, "c")] // then display name with the same type
        [InlineData("/work/Other.iam", "Crane", ApplicationType.IPT, "a")]          // then the first display name match
        [InlineData("/work/Other.iam", "frame", ApplicationType.IAM_iLogic, null)]  // display names are case-sensitive
        public void FindsTheMatchingApp(string topLevelFile, string displayName, ApplicationType type, string expectedAppName)
        {
            var properties = new C360AppProperties(displayName, type, topLevelFile, null);

            var match = AppsList.FindMatchingApp(Apps, properties);

            Assert.Equal(expectedAppName, match == null ? null : match.AppName);
        }
    }
}
