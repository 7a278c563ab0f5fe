/*
 * Holds process-wide state and small helpers shared across the add-in. InventorApplication is the
 * host application object that other code reads for its version, locale and window handle.
 * PluginContext is the single shared store for login state and consumer keys. The remaining
 * members answer file, path and version questions and show error messages.
 */
using Inventor;
using Configurator360AddinClient.Properties;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Configurator360AddinClient
{
    public static class Utility
    {
        /// <summary>
        /// Must be assigned before LoginManager is first used, since its constructor reads the
        /// version and locale from here.
        /// </summary>
        public static Inventor.Application InventorApplication;
        static public PluginData PluginContext = new PluginData();

        /// <summary>
        /// Always returns true. Its effect is the DataGrid construction, which ties the toolkit
        /// assembly to this one.
        /// </summary>
        public static bool RequireWPFToolkitModule()
        {
            DataGrid dataGrid = new DataGrid(); // forces assembly referencing in manifest
            return true;
        }

        
        /**********************************************
         *Check if a file is currently locked         * 
         **********************************************/
        public static bool IsFileLocked(string fileName)
        {
            // A file that does not exist reports as not locked. Any exception while opening it
            // counts as locked, including denied access. File.Open with these arguments requests
            // no sharing, so any other open handle makes it fail.
            bool isLocked = false;
            if(System.IO.File.Exists(fileName))
            {
                try
                {
                    var stream = System.IO.File.Open(fileName,
                        System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    stream.Close();
                }
                catch
                {
                    isLocked = true;
                }
            }
            return isLocked;
        }

        /**********************************************
         * Get the path data for this code file        * 
         **********************************************/
        internal static string CurrentCodeAssemblyDirectory()
        {
            return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /**********************************************
         * Properties                                  * 
         **********************************************/
        internal static string InventorBinFolder
        {
            get
            {
                // This is the folder of the host process's executable, not of this assembly. For
                // that, use CurrentCodeAssemblyDirectory.
                return System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            }
        }

        internal static string InventorVersionIdentifier
        {
            get
            {
                // Product name and display name joined by one space.
                return InventorApplication.SoftwareVersion.ProductName + " " + InventorApplication.SoftwareVersion.DisplayName;
            }
        }


        /**********************************************
        * Method: ShowExceptionMessage                *
        **********************************************/
        internal static void ShowExceptionMessage(Exception ex, string message)
        {
            // The caller's message comes first and the exception's message goes on the following
            // line.
            MessageBox.Show(message + System.Environment.NewLine + ex.Message, Resources.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
