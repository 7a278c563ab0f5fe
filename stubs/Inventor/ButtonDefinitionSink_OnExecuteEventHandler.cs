// Part of the stand-in of the host's API: the handler of a button definition's OnExecute event.
namespace Inventor
{
    public delegate void ButtonDefinitionSink_OnExecuteEventHandler(NameValueMap Context);
}
