// Part of the stand-in of the host program: the application's events (document opened, document activated,
// options changed); the host raises them through the Raise methods.
using Inventor;

namespace Host
{
    public class HostApplicationEvents : ApplicationEvents
    {
        public event ApplicationEventsSink_OnOpenDocumentEventHandler OnOpenDocument;
        public event ApplicationEventsSink_OnApplicationOptionChangeEventHandler OnApplicationOptionChange;
        public event ApplicationEventsSink_OnActivateDocumentEventHandler OnActivateDocument;

        /// <summary>
        /// How many handlers are subscribed to the events, all together.
        /// </summary>
        public int HandlerCount => HostEvents.Count(OnOpenDocument, OnApplicationOptionChange, OnActivateDocument);

        public HandlingCodeEnum RaiseOnOpenDocument(_Document document, string fullDocumentName, EventTimingEnum beforeOrAfter, NameValueMap context)
        {
            var handlingCode = HandlingCodeEnum.kEventNotHandled;
            foreach (ApplicationEventsSink_OnOpenDocumentEventHandler handler in HostEvents.Handlers(OnOpenDocument))
            {
                handler(document, fullDocumentName, beforeOrAfter, context, out HandlingCodeEnum code);
                handlingCode = HostEvents.Combine(handlingCode, code);
            }
            return handlingCode;
        }

        public HandlingCodeEnum RaiseOnApplicationOptionChange(EventTimingEnum beforeOrAfter, NameValueMap context)
        {
            var handlingCode = HandlingCodeEnum.kEventNotHandled;
            foreach (ApplicationEventsSink_OnApplicationOptionChangeEventHandler handler in HostEvents.Handlers(OnApplicationOptionChange))
            {
                handler(beforeOrAfter, context, out HandlingCodeEnum code);
                handlingCode = HostEvents.Combine(handlingCode, code);
            }
            return handlingCode;
        }

        public HandlingCodeEnum RaiseOnActivateDocument(_Document document, EventTimingEnum beforeOrAfter, NameValueMap context)
        {
            var handlingCode = HandlingCodeEnum.kEventNotHandled;
            foreach (ApplicationEventsSink_OnActivateDocumentEventHandler handler in HostEvents.Handlers(OnActivateDocument))
            {
                handler(document, beforeOrAfter, context, out HandlingCodeEnum code);
                handlingCode = HostEvents.Combine(handlingCode, code);
            }
            return handlingCode;
        }
    }
}
