/*
 * Passed as the mode argument of SignRequest; ParseForRequestContent is 0, the default.
 */
namespace Configurator360AddinClient.WebServiceAdapter
{
    public enum CParsingMode
    {
        ParseForRequestContent,
        ParseForInlineQuery,
        ParseForHeaderArguments,
        ParseForSignatureBaseString
    }
}
