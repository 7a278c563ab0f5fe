/*
 * Returns the Parameters collection of a part, assembly or drawing document, taken from the
 * component definition for parts and assemblies and from the document itself for drawings. A null
 * document or any other type gives null.
 */
namespace Autodesk.ETO.AssemblyConnectors
{
    using Inventor;

    public class ParameterUtils
    {
        public static Parameters GetParameters(Document doc)
        {
            if (doc == null)
            {
                return null;
            }

            switch (doc.DocumentType)
            {
                case DocumentTypeEnum.kPartDocumentObject:
                    return (doc as PartDocument).ComponentDefinition.Parameters;

                case DocumentTypeEnum.kAssemblyDocumentObject:
                    return (doc as AssemblyDocument).ComponentDefinition.Parameters;

                case DocumentTypeEnum.kDrawingDocumentObject:
                    return (doc as DrawingDocument).Parameters;
            }

            return null;
        }
    }
}
