using System;
using System.IO;
using System.Linq;
using Configurator360AddinClient.InventorModel;
using Host;
using Inventor;
using Xunit;

namespace UploadJob.Tests
{
    /// <summary>
    /// The checks the upload command runs on the document before the properties form (and on the skeleton after it),
    /// on model files opened in the host stand-in.
    /// </summary>
    public class ValidityCheckerTests
    {
        private const string UserParameter = "\"userParameters\": [ { \"name\": \"Length\", \"expression\": \"20 mm\" } ]";
        private const string Occurrence = "\"occurrences\": [ { \"name\": \"Pin:1\", \"file\": \"Pin.ipt\" } ]";

        [Theory]
        [InlineData("{ \"type\": \"part\", " + UserParameter + " }", false, "")]
        [InlineData("{ \"type\": \"part\", \"iPartMember\": true }", false, "E iPartMember|W NoVisibleParameters")]
        [InlineData("{ \"type\": \"part\" }", true, "E SkeletonNoVisibleParameters")]
        [InlineData("{ \"type\": \"assembly\", " + UserParameter + ", " + Occurrence + " }", false, "")]
        [InlineData("{ \"type\": \"assembly\", \"parameters\": [ { \"name\": \"d0\", \"expression\": \"0 mm\", \"key\": true } ], " + Occurrence + " }", false, "")]
        [InlineData("{ \"type\": \"assembly\", \"iAssemblyMember\": true, " + UserParameter + ", " + Occurrence + " }", false, "E iAssemblyMember")]
        [InlineData("{ \"type\": \"assembly\", " + UserParameter + " }", false, "E NoComponents")]
        [InlineData("{ \"type\": \"assembly\", " + Occurrence + " }", false, "W NoVisibleParameters")]
        public void CheckerFindsWhatStopsOrWarns(string model, bool asSkeleton, string expected)
        {
            string folder = TempDirectory.CreateTemporaryDirectory();
            File.WriteAllText(Path.Combine(folder, "Pin.ipt"), "{ \"type\": \"part\" }");
            string path = Path.Combine(folder, model.Contains("assembly") ? "Design.iam" : "Design.ipt");
            File.WriteAllText(path, model);
            var document = (Document)new HostApplication().Documents.Open(path, true);

            DesignValidityResult result = asSkeleton ? new SkeletonPartValidityChecker((PartDocument)document).CheckValidity()
                : DesignValidityChecker.CreateChecker(document, true).CheckValidity();

            string[] findings = expected.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(findings.Count(f => f.StartsWith("E")), result.ErrorCount);
            Assert.Equal(findings.Count(f => f.StartsWith("W")), result.WarningCount);
            foreach (string finding in findings)
            {
                Assert.Contains(ValidationMessages.ResourceManager.GetString(finding.Substring(2)), result.ToString());
            }
            Directory.Delete(folder, true);
        }
    }
}
