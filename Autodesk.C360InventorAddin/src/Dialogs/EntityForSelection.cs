/*
 * Wraps an object for a selection list, reading its Name late-bound at runtime.
 */
namespace Autodesk.C360InventorAddin.Dialogs
{
    public class EntityForSelection
    {
        public object Entity { get; set; }
        public string Name => ((dynamic)Entity).Name;
    }
}
