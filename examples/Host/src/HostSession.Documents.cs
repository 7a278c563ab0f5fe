// The host's part around the add-in, on documents: the user's actions on the model (select, delete, suppress,
// double-click, hover, right-click, rename a browser node, save), the library's rigid-block analysis, and what the
// documents hold (occurrences, joints, each connector with its data and graphics, highlights, transactions).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Autodesk.ETO.AssemblyConnectors.DegreesOfFreedom;
using Host;
using Inventor;

namespace HostExample
{
    public partial class HostSession
    {
        /// <summary>
        /// Where the document actions print what they show.
        /// </summary>
        public TextWriter Output { get; set; } = Console.Out;

        public void Select(string spec) => Application.Select(Application.FindEntity(spec));

        /// <summary>
        /// Prints what is left on a deleted connector: the attribute sets its data was kept in.
        /// </summary>
        public void Delete(string spec)
        {
            object entity = Application.FindEntity(spec);
            bool deleted = Application.Delete(entity);
            var feature = (entity as HostClientFeatureProxy)?.NativeFeature ?? entity as HostClientFeature;
            Output.WriteLine(!deleted ? "  the delete was cancelled"
                : feature == null ? "  deleted" : string.Format("  deleted; attribute sets left on it: {0}", feature.AttributeSets.Count));
        }

        public void Suppress(string spec, bool suppressed) => Application.SetSuppressed(Application.FindEntity(spec), suppressed);

        public void DoubleClick(string spec) => Application.DoubleClick(Application.FindEntity(spec));

        /// <summary>
        /// The cursor rests on the entity, then leaves it: prints the highlight sets shown meanwhile.
        /// </summary>
        public void Hover(string spec)
        {
            bool highlighted = Application.Hover(Application.FindEntity(spec));
            var document = (HostDocument)Application.ActiveDocument;
            Output.WriteLine("  {0}; {1} highlight set(s)", highlighted ? "highlighted" : "not highlighted", document.HighlightSets.Count);
            foreach (HostHighlightSet set in document.HighlightSets)
            {
                Output.WriteLine("    colour {0}: {1}", HostColors.Describe(set.Color), string.Join(", ", set.Items));
            }
            Application.StopHover();
            Output.WriteLine("  left: {0} highlight set(s)", document.HighlightSets.Count);
        }

        /// <summary>
        /// Prints the context menu the right-click shows.
        /// </summary>
        public void RightClick(string spec)
        {
            HostCommandControls menu = Application.RightClick(Application.FindEntity(spec));
            Output.WriteLine("  menu: {0}", string.Join(" | ", menu.Select(c => c.ControlDefinition.DisplayName + " (" + c.InternalName + ")")));
        }

        public void Rename(string spec, string label) => Application.RenameNode(Application.FindEntity(spec), label);

        public void Save(string folder) => Application.SaveAll(folder);

        /// <summary>
        /// The library's analysis: the rigid block of the occurrence, the occurrences not grounded counting as free
        /// to move.
        /// </summary>
        public void RigidBlock(string occurrenceName)
        {
            var assembly = (HostAssemblyDocument)Application.ActiveDocument;
            var free = new HashSet<ComponentOccurrence>(assembly.ComponentDefinition.Occurrence.Items.Where(o => !o.Grounded));
            ComponentOccurrenceBlock block = new DegreesOfFreedomAnalyzer(assembly, free)
                .GetRigidBlock(assembly.ComponentDefinition.Occurrence.get_ItemByName(occurrenceName));
            Output.WriteLine("  block of {0}: {1}", block.SeedOccurrence?.Name ?? "-",
                block.ComponentOccurrences == null ? "-" : string.Join(", ", block.ComponentOccurrences.Select(o => o.Name)));
            Output.WriteLine("  freedom: {0}", Describe(block.Dof));
        }

        /// <summary>
        /// A job stopped where the add-in shows a WPF window, which cannot open here.
        /// </summary>
        public static bool IsWpfWindow(Exception e) =>
            (e is FileNotFoundException || e is TypeLoadException) && e.Message.Contains("'PresentationFramework,");

        /// <summary>
        /// Each open document: its occurrences and joints, its connectors with their stored data and graphics, its
        /// selection and highlights; then the transactions run.
        /// </summary>
        public void PrintDocuments(TextWriter output)
        {
            foreach (HostDocument document in Application.Documents.All)
            {
                output.WriteLine("Document {0} ({1}), {2}{3}{4}", document.DisplayName, document is HostAssemblyDocument ? "assembly" : "part",
                    Path.GetFileName(document.FullFileName), document == Application.ActiveDocument ? ", active" : "", document.Dirty ? ", modified" : "");
                if (document is HostAssemblyDocument assembly)
                {
                    foreach (HostComponentOccurrence occurrence in assembly.ComponentDefinition.Occurrence.Items)
                    {
                        output.WriteLine("  occurrence {0}: {1} at {2}{3}{4}", occurrence.Name, occurrence.Document?.DisplayName ?? "(missing)",
                            occurrence.Placement.TransformPoint(new V3(0, 0, 0)), occurrence.Grounded ? ", grounded" : "", occurrence.Suppressed ? ", suppressed" : "");
                    }
                    foreach (HostAssemblyJoint joint in assembly.ComponentDefinition.AssemblyJoints.Items)
                    {
                        output.WriteLine("  joint {0}: {1} between {2} and {3}{4}", joint.Name, joint.JointDefinition.JointType,
                            joint.OccurrenceOne?.Name ?? "-", joint.OccurrenceTwo?.Name ?? "-", Attributes(joint.AttributeSets));
                    }
                }
                foreach (HostClientFeature feature in document.ClientFeatures.Features.Where(ClientFeatureUtilities.IsOurFeature))
                {
                    output.WriteLine("  connector {0}{1}", feature.Name, feature.Suppressed ? " (suppressed)" : "");
                    foreach (HostAttributeSet set in feature.AttributeSets.Sets)
                    {
                        output.WriteLine("    {0}:", set.Name);
                        foreach (HostAttribute attribute in set.Attributes)
                        {
                            output.WriteLine("      {0} = {1}", attribute.Name, attribute.Value);
                        }
                    }
                    var nodes = feature.FeatureDefinition.Graphics.Graphics.SelectMany(g => g.Nodes).ToList();
                    output.WriteLine("    graphics: {0} node(s)", nodes.Count);
                    foreach (HostGraphicsNode node in nodes)
                    {
                        output.WriteLine("      node {0}: {1}", node.Id, node.Describe());
                    }
                }
                if (document.Selection.Count > 0)
                {
                    output.WriteLine("  selected: {0}", string.Join(", ", document.Selection.Cast<object>()));
                }
                foreach (HostHighlightSet set in document.HighlightSets)
                {
                    output.WriteLine("  highlighted in {0}: {1}", HostColors.Describe(set.Color), string.Join(", ", set.Items));
                }
            }
            foreach (HostTransaction transaction in Application.TransactionManager.Transactions)
            {
                output.WriteLine("Transaction \"{0}\" on {1}: {2}", transaction.DisplayName, transaction.Document, transaction.State);
            }
        }

        private static string Attributes(HostAttributeSets sets) => sets.Count == 0 ? "" :
            "; " + string.Join("; ", sets.Sets.Select(s => s.Name + ": " + string.Join(", ", s.Attributes.Select(a => a.Name + " = " + a.Value))));

        private static string Describe(DOF dof)
        {
            if (dof == DofExtremes.FullyFree)
            {
                return "fully free";
            }
            if (dof.IsFixed)
            {
                return "none";
            }
            Func<double[], string> vectors = values => values == null || values.Length == 0 ? "none"
                : string.Join(" ", Enumerable.Range(0, values.Length / 3).Select(i => new V3(values[3 * i], values[3 * i + 1], values[3 * i + 2]).ToString()));
            return string.Format("translations {0}, rotations {1}, about {2}", vectors(dof.Translations), vectors(dof.Rotations),
                dof.Center == null ? "-" : new V3(dof.Center[0], dof.Center[1], dof.Center[2]).ToString());
        }
    }
}
