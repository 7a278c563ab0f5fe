using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Inventor;
using resources = Autodesk.C360InventorAddin.resources;

namespace Autodesk.C360InventorAddin.Dialogs
{
    /// <summary> Used to select a single joint from the assembly, by displaying a list of all compatible joints in the 
    /// assembly to select from. A joint is compatible if Connectors can capture it.
    /// </summary>
    internal class JointSelection
    {
        /// <summary>
        /// Prompts the user to select a joint from a list of all the compatible joints in the assembly. Generates the list
        /// by scanning the joints on the assembly.
        /// </summary>
        internal static ICollection<AssemblyJoint> SelectJoints(
            AssemblyDocument assemblyDocument, string windowTitle)
        {
            // The joint collection comes from the assembly's component definition, so only joints
            // at this assembly level are listed.
            var joints = assemblyDocument.ComponentDefinition.Joints;
            var entities = new List<EntityForSelection>(joints.Count);
            var viewModel = new EntitySelectionViewModel
            {
                Entities = entities,
                WindowTitle = windowTitle,
                Prompt = resources.SelectAJoint
            };

            foreach (AssemblyJoint joint in joints)
            {
                if (AssemblyJointUtilities.CanBeUsedForCapture(joint))
                {
                    viewModel.Entities.Add(new EntityForSelection { Entity = joint });
                }
            }

            // No compatible joint means there is nothing to select, so the dialog is never shown
            // and the caller gets null.
            if (viewModel.Entities.Count == 0)
            {
                MessageBox.Show(resources.NoJointsInThisAssembly, resources.ProductName);
                return null;
            }

            var entitySelectionDialog = new EntitySelectionDialog(viewModel);
            // ShowDialog returns a nullable bool, so cancel, close and a confirm without a
            // selection all end in null.
            if (entitySelectionDialog.ShowDialog() == true && viewModel.SelectedEntity != null)
            {
                // The result always holds exactly one joint, even though the return type is a
                // collection.
                return new List<AssemblyJoint> { viewModel.SelectedEntity.Entity as AssemblyJoint };
            }
            return null;
        }
    }
}
