using System.Collections.Generic;
using Autodesk.Intent.Apps;
using Configurator360AddinClient.C360Web.DataContracts;
using Configurator360AddinClient.UI;
using Inventor;
using Moq;
using Xunit;

namespace ConfiguratorClient.Tests
{
    public class AppPropertiesViewModelTests
    {
        private static C360AppPropertiesViewModel ViewModel(string topLevelPath, string projectPath = null)
        {
            var app = new Mock<Application> { DefaultValue = DefaultValue.Mock };
            app.Setup(a => a.DesignProjectManager.ActiveDesignProject.FullFileName).Returns(projectPath);
            return new C360AppPropertiesViewModel(app.Object, Mock.Of<Document>(d => d.FullFileName == topLevelPath), true, null, null);
        }

        [Fact]
        public void ChoosingAnExistingAppShowsItsName()
        {
            C360AppPropertiesViewModel viewModel = ViewModel("/w/Frame.iam");
            var select = new SelectC360ApplicationViewModel(viewModel.Model);
            viewModel.SelectApplicationViewModel = select;
            var changed = new List<string>();
            viewModel.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            select.SelectedAppIdentifier = new AppIdentifier { DisplayName = "Bracket", ApplicationType = ApplicationType.IAM_iLogic };
            select.CreateNewApplication = false;
            select.UseSelectedApplication = true;

            Assert.Equal("Bracket", viewModel.DesignName);
            Assert.Contains("DesignName", changed);
        }

        [Theory]
        [InlineData("/w/Proj/Sub/Frame.iam", "/w/Proj")]
        [InlineData("/w/Project2/Frame.iam", "/w/Project2")]
        public void AdditionalFilesAreRootedAtTheProjectOnlyWhenItHoldsTheDesign(string topLevelPath, string root)
        {
            Assert.Equal(root, ViewModel(topLevelPath, "/w/Proj/Proj.ipj").AdditionalFilesRootPath);
        }
    }
}
