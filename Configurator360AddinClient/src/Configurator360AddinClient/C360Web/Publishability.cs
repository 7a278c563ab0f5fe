/*
 * Asks the service whether this Inventor version and add-in version may publish, and shows any
 * server-supplied messages in a dialog. CheckPublishability gathers the versions and calls
 * GetPublishability. It then shows every error message and only those warnings that
 * WarningFrequency says are due. A warning is recorded as shown once its page displayed.
 * TestGetPublishability builds a fixed result locally without contacting the service.
 */
using System;
using Configurator360AddinClient.C360Web.DataContracts;
using Configurator360AddinClient.PersistentData;
using Configurator360AddinClient.Properties;
using Configurator360AddinClient.UI;
using System.Windows;
using System.Threading;
using System.Reflection;

namespace Configurator360AddinClient.C360Web
{
    internal static class Publishability
    {
        internal static bool CheckPublishability()
        {
            // Check if the server requirements allows publishing and show any messages.
            // Return false if publishing should be blocked.

            int inventorVersion = Utility.InventorApplication.SoftwareVersion.Major + 1996;
            string addinVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Sent as a query parameter, for example "en-US".
            string uiCulture = Thread.CurrentThread.CurrentUICulture.ToString();

            // Null means the request failed, and GetPublishability has already shown the error.
            PublishabilityResult result = GetPublishability(inventorVersion, addinVersion, uiCulture);
            if (result == null)
            {
                // Not getting the required information should be treated as blocking the publish
                return false;
            }

            // A missing or empty message list means there is nothing to object to, so publishing
            // is allowed.
            bool resultMessagesSpecified = result.ResultMessages != null && result.ResultMessages.Length != 0;

            if (resultMessagesSpecified)
            {
                // Starts as allowed. Any dialog not confirmed turns it off, but the loop keeps
                // going so every remaining message is still shown.
                bool publishingAllowed = true;
                
                foreach (PublishabilityResultMessage message in result.ResultMessages)
                {
                    // Errors are shown every time. Warnings are shown only when WarningFrequency
                    // says they are due.
                    if (message.Level == PublishabilityMessageLevel.Error || WarningFrequency.WarningMustBeShown(message))
                    {
                        PublishabilityMessageViewModel model = new PublishabilityMessageViewModel
                        {
                            UrlToShow = message.MessageUrl,
                            CancelText = message.CancelButtonText,
                            ContinueText = message.OkButtonText,
                            ContinueAvailable = message.Level != PublishabilityMessageLevel.Error // to display the Continue link.
                        };
                        // Any result other than a true dialog result, including cancelling, blocks
                        // publishing.
                        if (!ShowMessageDialog(model))
                        {
                            publishingAllowed = false;
                        }

                        if (message.Level != PublishabilityMessageLevel.Error)
                        {
                            // errors always repeat
                            if (!model.MessageDisplayFailed)
                            {
                                // if we didn't fail to display the URL,
                                // mark the warning as shown to avoid repeat
                                WarningFrequency.RegisterWarningShown(message);
                            }
                        }
                    }
                }
                return publishingAllowed;
            }
            return true;
        }

        /// <summary>
        /// The dialog is shown from its own method, so that where WPF is missing only showing it
        /// fails, not the whole check.
        /// </summary>
        private static bool ShowMessageDialog(PublishabilityMessageViewModel model)
        {
            PublishabilityMessageDialog dialog = new PublishabilityMessageDialog(model);
            Autodesk.Configurator360AddinBase.InventorWindow.MakeInventorTheOwner(dialog);
            // ShowDialog returns a nullable bool, and comparing it to true treats null as false.
            return dialog.ShowDialog() == true;
        }

        internal static PublishabilityResult GetPublishability(
            int inventorVersion,
            string addinVersion,
            string uiCulture)
        {
            PublishabilityResult result = null;

            Uri operation = new Uri(String.Format(
                C360AddinConfigInfo.C360ServiceUrl + "/api/publishability?inventorVersion={0}&addinVersion={1}&uiCulture={2}",
                inventorVersion, addinVersion, uiCulture));
            // Unlike the other service calls here, this request uses a plain RestWebHelper rather
            // than RestWebHelperFactory, so it carries no signature.
            var webHelper = new RestWebHelper<PublishabilityResult>(operation);
            bool success;
            using (new UI.WaitCursor(Resources.Connecting))
            {
                success = webHelper.GetResult();
            }

            if (success)
            {
                result = webHelper.Result;
            }

            // On failure the error is shown and null is returned, which the caller treats as
            // blocking.
            if (!success)
            {
                WebErrorMessage.ShowMessage(Resources.CannotGetAddinVersionInformation, webHelper.WebErrorResult);
            }
            return result;
        }

        /// <summary>
        /// Returns a fixed result: the Inventor version is marked unsupported, the required and
        /// recommended add-in versions are the same value, and there is one warning message with a
        /// URL.
        /// </summary>
        internal static PublishabilityResult TestGetPublishability(
            int inventorVersion,
            string addinVersion,
            string uiCulture)
        {
            AddinRequirements addinRequirements = new AddinRequirements
            {
                InventorVersion = inventorVersion,
                AddinVersionRecommended = "19.0.11200",
                AddinVersionRequired = "19.0.11200"
            };

            PublishabilityResultMessage resultMessage = new PublishabilityResultMessage
            {
                Level = PublishabilityMessageLevel.Warning,
                MessageUrl = "http://www.google.com"
            };

            PublishabilityResult result = new PublishabilityResult();
            result.InventorVersionIsSupported = false;
            result.AddinRequirements = addinRequirements;
            result.ResultMessages = new PublishabilityResultMessage[] { resultMessage };
            return result;
        }
    }
}
