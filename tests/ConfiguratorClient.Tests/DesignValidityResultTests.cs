using Configurator360AddinClient.InventorModel;
using Xunit;

namespace ConfiguratorClient.Tests
{
    public class DesignValidityResultTests
    {
        [Theory]
        [InlineData(0, 0, "")]
        [InlineData(1, 1, "Frame.iam cannot be uploaded:|E1|There are also these warnings:|W1")]
        [InlineData(0, 1, "Frame.iam may not work as expected once uploaded:|W1|Do you want to upload it anyway?")]
        public void MessageListsErrorsThenWarnings(int errors, int warnings, string expected)
        {
            var result = new DesignValidityResult("Frame.iam");
            for (int i = 1; i <= errors; i++) result.AddError("E" + i);
            for (int i = 1; i <= warnings; i++) result.AddWarning("W" + i);

            string[] lines = result.ToString().Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

            Assert.Equal(expected, string.Join("|", lines));
        }
    }
}
