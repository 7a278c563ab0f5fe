/*
 * State passed into EntitySelectionDialog; SelectedEntity stays unset until its OK button is
 * clicked.
 */
using System.Collections.Generic;

namespace Autodesk.C360InventorAddin.Dialogs
{
    public class EntitySelectionViewModel
    {
        public string WindowTitle { get; set; }
        public string Prompt { get; set; }
        public List<EntityForSelection> Entities { get; set; }
        public EntityForSelection SelectedEntity { get; set; }
    }
}
