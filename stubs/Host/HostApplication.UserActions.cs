// Part of the stand-in of the host program: what the user does to documents, as the host does it: pick an entity,
// delete it, suppress or unsuppress a feature, double-click it, hover over it, right-click it, rename its browser
// node, save. Each raises the host's events around the change, so add-ins hear them as in the host.
using System;
using System.IO;
using System.Linq;
using Inventor;

namespace Host
{
    public partial class HostApplication
    {
        /// <summary>
        /// The host's own entries of the context menu, by internal name and label.
        /// </summary>
        private static readonly string[][] ContextMenuEntries =
        {
            new[] { "AppCopyCtxCmd", "Copy" },
            new[] { "AppDeleteCmd", "Delete" },
            new[] { "NotebookCreateNoteCtxCmd", "Create Note" },
            new[] { "AppPropertiesCtxCmd", "Properties" },
        };

        /// <summary>
        /// An open document by display name or file name.
        /// </summary>
        public HostDocument FindDocument(string name) =>
            Documents.All.FirstOrDefault(d => d.DisplayName == name || Path.GetFileName(d.FullFileName) == name)
            ?? throw new ArgumentException(string.Format("No open document '{0}'.", name));

        /// <summary>
        /// The entity a spec names: "[document::]entity" or "[document::]occurrence/entity" for the entity of a
        /// component seen through an occurrence of the assembly. Without a document, the active one. An entity is a
        /// client feature (by name), a face or edge (by id), a work feature, an occurrence or a joint (by name).
        /// </summary>
        public object FindEntity(string spec)
        {
            var document = (HostDocument)ActiveDocument ?? throw new ArgumentException("No document is open.");
            string path = spec;
            int separator = spec.IndexOf("::", StringComparison.Ordinal);
            if (separator >= 0)
            {
                document = FindDocument(spec.Substring(0, separator));
                path = spec.Substring(separator + 2);
            }
            int slash = path.IndexOf('/');
            if (slash >= 0 && document is HostAssemblyDocument assembly)
            {
                string occurrenceName = path.Substring(0, slash);
                var occurrence = assembly.ComponentDefinition.Occurrence.Items.FirstOrDefault(o => o.Name == occurrenceName)
                    ?? throw new ArgumentException(string.Format("No occurrence '{0}' in {1}.", occurrenceName, assembly.DisplayName));
                object native = occurrence.Document?.FindEntity(path.Substring(slash + 1))
                    ?? throw new ArgumentException(string.Format("No entity '{0}' in {1}.", path.Substring(slash + 1), occurrenceName));
                return occurrence.Proxy(native);
            }
            return document.FindEntity(path) ?? throw new ArgumentException(string.Format("No entity '{0}' in {1}.", path, document.DisplayName));
        }

        /// <summary>
        /// The user picks the entity in the active document: it alone is selected.
        /// </summary>
        public void Select(object entity)
        {
            var document = (HostDocument)ActiveDocument;
            document.Selection.Clear();
            document.Selection.Select(entity);
        }

        /// <summary>
        /// The user deletes a client feature (through a proxy, the feature itself) or a joint. The add-ins hear
        /// OnDelete before, and may cancel, and after. Returns whether it was deleted.
        /// </summary>
        public bool Delete(object entity)
        {
            var context = new HostNameValueMap();
            if (entity is HostAssemblyJoint joint)
            {
                HostAssemblyDocument assembly = Documents.All.OfType<HostAssemblyDocument>().First(a => a.ComponentDefinition.AssemblyJoints.Items.Contains(joint));
                if (ModelingEvents.RaiseOnDelete(assembly, joint, EventTimingEnum.kBefore, context) == HandlingCodeEnum.kEventCanceled)
                {
                    return false;
                }
                assembly.ComponentDefinition.AssemblyJoints.Remove(joint);
                Deselect(joint);
                ModelingEvents.RaiseOnDelete(assembly, joint, EventTimingEnum.kAfter, context);
                return true;
            }
            HostClientFeature feature = NativeFeature(entity);
            HostDocument document = feature.Document;
            if (ModelingEvents.RaiseOnDelete(document, feature, EventTimingEnum.kBefore, context) == HandlingCodeEnum.kEventCanceled)
            {
                return false;
            }
            document.ClientFeatures.Remove(feature);
            document.UnregisterAttributeSets(feature.AttributeSets);
            foreach (HostComponentOccurrence occurrence in Documents.All.OfType<HostAssemblyDocument>().SelectMany(a => a.ComponentDefinition.Occurrence.Items))
            {
                HostProxy proxy = occurrence.Proxies.FirstOrDefault(p => p.Native == feature);
                if (proxy != null)
                {
                    occurrence.Assembly.UnregisterAttributeSets(proxy.AttributeSets);
                    Deselect(proxy);
                }
            }
            Deselect(feature);
            ModelingEvents.RaiseOnDelete(document, feature, EventTimingEnum.kAfter, context);
            return true;
        }

        /// <summary>
        /// The user suppresses or unsuppresses a client feature. The add-ins hear OnFeatureChange before and after,
        /// with "Suppressed" as the first name of the context.
        /// </summary>
        public void SetSuppressed(object entity, bool suppressed)
        {
            HostClientFeature feature = NativeFeature(entity);
            var context = new HostNameValueMap();
            context.Add("Suppressed", suppressed);
            if (ModelingEvents.RaiseOnFeatureChange(feature.Document, feature, EventTimingEnum.kBefore, context) == HandlingCodeEnum.kEventCanceled)
            {
                return;
            }
            feature.Suppressed = suppressed;
            feature.Document.Dirty = true;
            ModelingEvents.RaiseOnFeatureChange(feature.Document, feature, EventTimingEnum.kAfter, context);
        }

        /// <summary>
        /// The user double-clicks a client feature (or its proxy) in the active document.
        /// </summary>
        public HandlingCodeEnum DoubleClick(object entity)
        {
            var feature = entity as ClientFeature ?? throw new ArgumentException(string.Format("{0} is not a client feature.", entity));
            return ModelingEvents.RaiseOnClientFeatureDoubleClick(ActiveDocument, feature, new HostNameValueMap());
        }

        /// <summary>
        /// The cursor comes to rest over the entity: the add-ins hear OnPreSelect; returns whether the entity is
        /// highlighted.
        /// </summary>
        public bool Hover(object entity)
        {
            ObjectCollection more = new HostObjectCollection();
            return CommandManager.UserInputEvents.RaiseOnPreSelect(ref entity, ref more, SelectionDeviceEnum.kGraphicsWindowSelection,
                new HostPoint(new V3(0, 0, 0)), null, View);
        }

        /// <summary>
        /// The cursor leaves the entity.
        /// </summary>
        public void StopHover() => CommandManager.UserInputEvents.RaiseOnStopPreSelect(new HostPoint(new V3(0, 0, 0)), null, View);

        /// <summary>
        /// The user right-clicks the entity: it is selected, the host builds its context menu and the add-ins hear
        /// OnLinearMarkingMenu with the selection, so they can add their entries. Returns the menu.
        /// </summary>
        public HostCommandControls RightClick(object entity)
        {
            Select(entity);
            var menu = new HostCommandControls();
            foreach (string[] entry in ContextMenuEntries)
            {
                ButtonDefinition definition = CommandManager.ControlDefinitions.Contains(entry[0])
                    ? CommandManager.ControlDefinitions.Find(entry[0])
                    : CommandManager.ControlDefinitions.AddButtonDefinition(entry[1], entry[0], CommandTypesEnum.kNonShapeEditCmdType, "Host",
                        entry[1], entry[1], null, null, ButtonDisplayEnum.kShowLabel);
                menu.AddButton(definition, false, true, "", false);
            }
            CommandManager.UserInputEvents.RaiseOnLinearMarkingMenu(((HostDocument)ActiveDocument).Selection, SelectionDeviceEnum.kGraphicsWindowSelection,
                menu, new HostNameValueMap());
            return menu;
        }

        /// <summary>
        /// The user renames the browser node of a client feature in its document's browser. The add-ins hear
        /// OnBrowserNodeLabelEdit before, and may cancel, and after; a name another feature has is refused.
        /// </summary>
        public void RenameNode(object entity, string label)
        {
            HostClientFeature feature = NativeFeature(entity);
            HostBrowserPanesEvents events = feature.Document.Browser.Events;
            var context = new HostNameValueMap();
            if (events.RaiseOnBrowserNodeLabelEdit(feature.Node.Definition, label, EventTimingEnum.kBefore, context) == HandlingCodeEnum.kEventCanceled)
            {
                return;
            }
            feature.Name = label;
            events.RaiseOnBrowserNodeLabelEdit(feature.Node.Definition, label, EventTimingEnum.kAfter, context);
        }

        /// <summary>
        /// Saves the modified documents; or, into the folder when one is given, every open document (the documents
        /// referred to first, so the references point into it).
        /// </summary>
        public void SaveAll(string folder = null)
        {
            var order = Documents.All.OrderBy(d => d.AllReferencedDocuments.Count).ToList();
            foreach (HostDocument document in order)
            {
                if (folder == null)
                {
                    if (document.Dirty)
                    {
                        document.Save();
                    }
                }
                else
                {
                    Directory.CreateDirectory(folder);
                    document.SaveAs(Path.Combine(Path.GetFullPath(folder), Path.GetFileName(document.FullFileName)));
                }
            }
        }

        private static HostClientFeature NativeFeature(object entity) =>
            (entity as HostClientFeatureProxy)?.NativeFeature ?? entity as HostClientFeature
            ?? throw new ArgumentException(string.Format("{0} is not a client feature.", entity));

        private void Deselect(object entity)
        {
            foreach (HostDocument document in Documents.All)
            {
                var kept = document.Selection.Cast<object>().Where(e => e != entity).ToList();
                document.Selection.Clear();
                kept.ForEach(document.Selection.Select);
            }
        }
    }
}
