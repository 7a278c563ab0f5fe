/*
 * Holds one static, settable InventorServer instance; GetTwoFaces creates face collections from
 * it.
 */
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors
{
    public class InventorServerGlobal
    {
        static public Inventor.InventorServer InventorServer { get; set; }
    }
}
