/*
 * Runs the upload command from start to finish. It checks publishability, logs in, picks a tenant
 * and saves the active document. It then validates the model and shows the app-properties dialog,
 * pre-filled from cached properties and the tenant's existing apps. After that it stores the
 * choices and, when skeleton candidates were found, validates again. Finally it packages the
 * document, as a plain copy for a part or a pack-and-go zip for an assembly, and passes it to
 * Uploader. Each check that fails or is cancelled ends the command quietly before anything is
 * uploaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows;
using Autodesk.Configurator360AddinBase;
using Configurator360AddinClient.Properties;
using Configurator360AddinClient.C360Web;
using Configurator360AddinClient.InventorModel;
using Configurator360AddinClient.PersistentData;
using Configurator360AddinClient.UI;
using Autodesk.Intent.Apps;
using Configurator360AddinClient.C360Web.DataContracts;


namespace Configurator360AddinClient
{
    public class Configurator360CommandHandler
    {
        public string C360Upload
        {
            get
            {
                return _C360Upload;
            }
        }


        /// <summary>
        /// Only the upload ID is acted on; any other ID does nothing. Any running Inventor command
        /// is stopped before dialogs appear.
        /// </summary>
        public void ExecuteCommand(string commandId, params string[] parameters)
        {
            if (commandId == _C360Upload)
            {
                Utility.InventorApplication.CommandManager.StopActiveCommand();

                ExecuteC360Upload();
            }
        }


        private void ExecuteC360Upload()
        {       
            // The |= adds TLS 1.2 while keeping any protocols already enabled.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

            if (!Publishability.CheckPublishability())
            {
                return;
            }

            if (!LoginManager.LogIn())
            {
                return;
            }

            Configurator360AddinClient.PersistentData.UserPreferences.Load();

            long[] tenantIds = TenantIds.GetTenantIds();

            // An account with no tenants ends the command without a message.
            if (tenantIds.Length == 0)
            {
                return;
            }


            // Only the first tenant is used, both for the app list and for the upload.
            long tenantId = tenantIds[0];


            Inventor.Document doc = Utility.InventorApplication.ActiveDocument;



            // Returning false here ends the command; the path is read only afterwards.
            if(!DocumentSaver.SaveFileIfNeeded())
            {
                return;
            }

            // Read after the save, which gives a new document its file name.
            string docPath = doc.FullFileName;

            bool isAssembly = doc.DocumentType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject;

            var skeletonCandidates = new SkeletonFinder(doc).FindSkeletonCandidates();
            // Whether any skeleton candidate exists decides how the first validation treats the
            // document and whether the later extra check runs.
            bool docIsSkeletonCompatible = skeletonCandidates.Count > 0;
            if (!ModelIsOk(doc, docIsSkeletonCompatible, false))
            {
                return;
            }


            var existingApps = AppsList.GetAppsList(tenantId);

            // Cached properties are keyed by both file path and Inventor's internal name.
            C360AppProperties cachedAppProperties = AppPropertiesPersistence.LoadAppProperties(docPath, doc.InternalName);

            C360AppProperties appProperties = RunAppPropertiesForm(doc, isAssembly, skeletonCandidates, cachedAppProperties, existingApps);

            if (appProperties == null)  // user cancelled
            {
                return;
            }


            // Saved before the extra validation and packaging, so the dialog choices persist even
            // if a later step stops the upload.
            AppPropertiesPersistence.SaveAppProperties(docPath, doc.InternalName, appProperties);

            if (docIsSkeletonCompatible)
            {
                if (!ModelIsOkAdditional(doc, appProperties))
                {
                    return;
                }
            }

            // Stays null if copying or packing throws. The error is shown, and the null then skips
            // the upload below.
            DeletableFile tempFile = null;

            using (new WaitCursor(Resources.PreparingForUpload))
            {
                if (!isAssembly)        // IPT's have nothing unusual to worry about - maybe skeleton appraisal, but we don't want to figure that out
                {
                    try
                    {
                        tempFile = TempDirectory.CreateTemporaryCopy(docPath);
                    }
                    catch (Exception x)
                    {
                        Utility.ShowExceptionMessage(x, Resources.FileCopyError);
                    }
                }
                else
                {
                    try
                    {
                        // Assemblies are zipped with their references. The paths the files get
                        // inside the zip are written back to appProperties so the uploader
                        // receives them.
                        PackAndGoCreator creator = new PackAndGoCreator(Utility.InventorApplication, doc, appProperties.SkeletonFilePath);

                        tempFile = creator.CreateZipFile(appProperties.AdditionalFiles, appProperties.IncludeAllFilesUnderAssembly);

                        appProperties.TopLevelAssemblyPathInZip = creator.PackedTopLevelFilePath;
                        appProperties.SkeletonFilePathInZip = creator.PackedSkeletonFilePath;
                    }
                    catch (Exception x)
                    {
                        Utility.ShowExceptionMessage(x, Resources.PackAndGoError);
                    }


                }
            }

            if (tempFile != null)
            {
                // A result whose path is null or empty is skipped just like a null result.
                if (!string.IsNullOrEmpty(tempFile.Path))
                {
                    Uploader uploader = new Uploader(tempFile, appProperties, tenantId, Utility.PluginContext.Username, Utility.InventorVersionIdentifier);

                    uploader.Upload();
                }
            }
        }


        /// <summary>
        /// Checks aspects that apply no matter what kind of document is being published.  (There are additional
        /// checks that are relevant only to skeleton-based IAMs, though.)
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private bool ModelIsOk(Inventor.Document doc, bool mayUseSkeleton, bool isSkeleton)
        {
            // A skeleton part gets the skeleton-specific checker. Otherwise the factory is told to
            // treat the design as non-skeleton when no skeleton may be used.
            var validityChecker = isSkeleton
                ? (IDesignValidityChecker)new SkeletonPartValidityChecker(doc as Inventor.PartDocument)     // it's a skeleton part
                : DesignValidityChecker.CreateChecker(doc, !mayUseSkeleton);                                // it's an ipt or iam

            var result = validityChecker.CheckValidity();
            var msg = result.ToString();
            // An empty message means nothing to report, so the check passes without a dialog.
            // Otherwise the dialog's result decides, with the error flag set when any errors were
            // counted.
            if (!string.IsNullOrEmpty(msg))
            {
                return ShowValidationMessage(msg, result.ErrorCount > 0);
            }

            return true;
        }


        /// <summary>
        /// Shown from its own method, so that where WPF is missing only showing it fails, not the
        /// check.
        /// </summary>
        private static bool ShowValidationMessage(string msg, bool isError)
        {
            var vm = new ValidationMessageViewModel() { Message = msg, IsError = isError };

            var warningDlg = new ValidationMessageDialog(vm);

            InventorWindow.MakeInventorTheOwner(warningDlg);

            // ShowDialog returns a nullable bool; null is treated the same as cancel.
            return warningDlg.ShowDialog() ?? false;
        }


        private bool ModelIsOkAdditional(Inventor.Document topLevelDoc, C360AppProperties appProperties)
        {
            // Part-based apps need no check beyond the first one.
            if (appProperties.ApplicationType == ApplicationType.IPT)
            {
                return true;
            }

            Inventor.Document skeletonDocIfAny = null;


            var isUsingSkeleton = appProperties.ApplicationType == ApplicationType.IAM_skeleton;

            if (isUsingSkeleton)
            {
                // The skeleton is looked up among Inventor's open documents by the path chosen in
                // the dialog.
                skeletonDocIfAny = Utility.InventorApplication.Documents[appProperties.SkeletonFilePath];
            }

            // A non-skeleton assembly is checked again, this time with skeleton use ruled out,
            // because the dialog may have chosen a different app type than the first check
            // assumed.
            return isUsingSkeleton ? ModelIsOk(skeletonDocIfAny, false, true) : ModelIsOk(topLevelDoc, false, false);
        }


        private C360AppProperties RunAppPropertiesForm(Inventor.Document topLevelDoc, bool isAssembly, ICollection<string> skeletonNames, C360AppProperties cachedAppProperties, ICollection<AppIdentifier> existingApps)
        {
            C360AppPropertiesViewModel appPropertiesVM = new C360AppPropertiesViewModel(Utility.InventorApplication, topLevelDoc, isAssembly, skeletonNames, cachedAppProperties);

            AppIdentifier defaultAppIdentifier = AppsList.FindMatchingApp(existingApps, appPropertiesVM.Model);

            SelectC360ApplicationViewModel selectAppVM = new SelectC360ApplicationViewModel(appPropertiesVM.Model)
            {
                AvailableApplications = existingApps,
                DefaultAppIdentifier = defaultAppIdentifier
            };

            appPropertiesVM.SelectApplicationViewModel = selectAppVM;

            selectAppVM.RaiseChosenAppChanged();  // this forces some processing that is needed to determine the app type

            C360AppPropertiesForm appPropertiesDlg = new C360AppPropertiesForm(appPropertiesVM);

            InventorWindow.MakeInventorTheOwner(appPropertiesDlg);

            // On OK the edited model is returned after CheckSkeleton runs. If an existing app was
            // picked, its name is stored so the upload refers to that app. Cancel returns null.
            if (appPropertiesDlg.ShowDialog() ?? false)
            {
                C360AppProperties appProperties = appPropertiesVM.Model;

                appProperties.CheckSkeleton();

                AppIdentifier chosenApp = selectAppVM.ChosenApp;

                if (chosenApp != null)
                {
                    appProperties.ExistingVersionAppName = chosenApp.AppName;
                }

                return appProperties;
            }
            else
            {
                return null;
            }
        }

        public static void HandleServiceException(Exception serviceException)
        {
            // Locking on the type object makes concurrent callers queue. The lock is held while
            // the blocking message box is open, so only one error box shows at a time.
            lock (typeof(Configurator360CommandHandler))
            {
                MessageBox.Show(serviceException.Message, Resources.ProductName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }


        /// <summary>
        /// ExecuteCommand compares incoming command IDs against this value, and C360Upload exposes
        /// it.
        /// </summary>
        private string _C360Upload = "ID_C360Upload";
    }
}
