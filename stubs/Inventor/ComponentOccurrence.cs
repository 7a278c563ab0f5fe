// Part of the stand-in of the host's API: one placed component of an assembly.
namespace Inventor
{
    public interface ComponentOccurrence
    {
        string Name { get; }
        ComponentDefinition Definition { get; }
        bool Suppressed { get; }
        bool IsiPartMember { get; }
        bool IsiAssemblyMember { get; }
        bool IsAssociativelyImported { get; }
        DocumentDescriptor ReferencedDocumentDescriptor { get; }
        bool Grounded { get; }
        Matrix Transformation { get; }
        Box RangeBox { get; }
        ComponentOccurrencesEnumerator OccurrencePath { get; }
        ComponentOccurrencesEnumerator SubOccurrences { get; }
        AssemblyJointsEnumerator Joints { get; }
        void CreateGeometryProxy(object Geometry, out object Result);
        void GetDegreesOfFreedom(out int TranslationDegreesCount, out ObjectsEnumerator TranslationDegreesVectors, out int RotationDegreesCount, out ObjectsEnumerator RotationDegreesVectors, out Point DOFCenter);
    }
}
