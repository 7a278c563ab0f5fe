using System;
using System.Collections;
using System.Linq.Expressions;
using Configurator360AddinClient.InventorModel;
using Inventor;
using Moq;
using Xunit;

namespace ConfiguratorClient.Tests
{
    public class SkeletonFinderTests
    {
        private static T Items<T>(Expression<Func<T, IEnumerator>> getEnumerator, params object[] items) where T : class
        {
            var mock = new Mock<T>();
            mock.Setup(getEnumerator).Returns(() => items.GetEnumerator());
            return mock.Object;
        }

        private static PartDocument Part(string path, DerivedParameterTables tables = null, DerivedPartComponents derivedParts = null)
        {
            var part = new Mock<PartDocument> { DefaultValue = DefaultValue.Mock };
            part.Setup(p => p.FullFileName).Returns(path);
            part.Setup(p => p.ComponentDefinition.Parameters.DerivedParameterTables).Returns(tables ?? Items<DerivedParameterTables>(t => t.GetEnumerator()));
            part.Setup(p => p.ComponentDefinition.ReferenceComponents.DerivedPartComponents).Returns(derivedParts ?? Items<DerivedPartComponents>(d => d.GetEnumerator()));
            return part.Object;
        }

        private static DocumentDescriptor Descriptor(object document)
        {
            return Mock.Of<DocumentDescriptor>(d => d.ReferencedDocument == document);
        }

        [Fact]
        public void SkeletonIsAPlacedPartThatOthersDeriveFrom()
        {
            PartDocument skeleton = Part("/w/Skeleton.ipt");
            PartDocument inner = Part("/w/Sub/Inner.ipt");
            PartDocument unlinked = Part("/w/Unlinked.ipt");
            PartDocument bolt = Part("/w/Bolt.ipt", derivedParts: Items<DerivedPartComponents>(d => d.GetEnumerator(),
                Mock.Of<DerivedPartComponent>(c => c.LinkedToFile && c.ReferencedDocumentDescriptor == Descriptor(skeleton)),
                Mock.Of<DerivedPartComponent>(c => c.LinkedToFile && c.ReferencedDocumentDescriptor == Descriptor(inner)),
                Mock.Of<DerivedPartComponent>(c => !c.LinkedToFile && c.ReferencedDocumentDescriptor == Descriptor(unlinked))));
            var assembly = new Mock<AssemblyDocument> { DefaultValue = DefaultValue.Mock };
            assembly.Setup(a => a.ComponentDefinition.Parameters.DerivedParameterTables).Returns(Items<DerivedParameterTables>(t => t.GetEnumerator(),
                Mock.Of<DerivedParameterTable>(t => t.ReferencedDocumentDescriptor == Descriptor(skeleton))));
            assembly.As<Document>().Setup(a => a.AllReferencedDocuments).Returns(() => Items<DocumentsEnumerator>(e => e.GetEnumerator(), skeleton, bolt, inner, unlinked));
            assembly.As<Document>().Setup(a => a.ReferencedDocuments).Returns(() => Items<DocumentsEnumerator>(e => e.GetEnumerator(), skeleton, bolt, unlinked));

            Assert.Equal(new[] { "/w/Skeleton.ipt" }, new SkeletonFinder(assembly.Object).FindSkeletonCandidates());
            Assert.Empty(new SkeletonFinder(bolt).FindSkeletonCandidates());
        }
    }
}
