/*
 * Mutable name/value pair passed in arrays to SignRequest; default fields are null.
 */
namespace Configurator360AddinClient.WebServiceAdapter
{
    public struct CRequestParam
    {
        public string mName;
        public string mValue;
    }
}
