// Part of the stand-in of the host program: the user-input events (a command starting and ending, the cursor
// hovering an entity and leaving it, the context menu being built); the host raises them through the Raise
// methods.
using Inventor;

namespace Host
{
    public class HostUserInputEvents : UserInputEvents
    {
        public event UserInputEventsSink_OnActivateCommandEventHandler OnActivateCommand;
        public event UserInputEventsSink_OnTerminateCommandEventHandler OnTerminateCommand;
        public event UserInputEventsSink_OnPreSelectEventHandler OnPreSelect;
        public event UserInputEventsSink_OnStopPreSelectEventHandler OnStopPreSelect;
        public event UserInputEventsSink_OnLinearMarkingMenuEventHandler OnLinearMarkingMenu;

        public int HandlerCount => HostEvents.Count(OnActivateCommand, OnTerminateCommand, OnPreSelect, OnStopPreSelect, OnLinearMarkingMenu);

        public void RaiseOnActivateCommand(string commandName, NameValueMap context) => OnActivateCommand?.Invoke(commandName, context);

        public void RaiseOnTerminateCommand(string commandName, NameValueMap context) => OnTerminateCommand?.Invoke(commandName, context);

        /// <summary>
        /// The entity is highlighted unless a handler says not to; handlers may change the entity and add more.
        /// </summary>
        public bool RaiseOnPreSelect(ref object preSelectEntity, ref ObjectCollection morePreSelectEntities, SelectionDeviceEnum selectionDevice,
            Point modelPosition, Point2d viewPosition, View view)
        {
            bool highlight = true;
            foreach (UserInputEventsSink_OnPreSelectEventHandler handler in HostEvents.Handlers(OnPreSelect))
            {
                handler(ref preSelectEntity, out bool doHighlight, ref morePreSelectEntities, selectionDevice, modelPosition, viewPosition, view);
                highlight &= doHighlight;
            }
            return highlight;
        }

        public void RaiseOnStopPreSelect(Point modelPosition, Point2d viewPosition, View view) => OnStopPreSelect?.Invoke(modelPosition, viewPosition, view);

        public void RaiseOnLinearMarkingMenu(ObjectsEnumerator selectedEntities, SelectionDeviceEnum selectionDevice, CommandControls linearMenu, NameValueMap additionalInfo)
            => OnLinearMarkingMenu?.Invoke(selectedEntities, selectionDevice, linearMenu, additionalInfo);
    }
}
