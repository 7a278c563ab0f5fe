using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using Autodesk.Intent.Apps.Utilities;
using Configurator360AddinClient.C360Web.DataContracts;
using Configurator360AddinClient.InventorModel;
using Configurator360AddinClient.PersistentData;
using Configurator360AddinClient.Properties;
using Configurator360AddinClient.WebServiceAdapter;
using Configurator360AddinClient.Wizard_Controls;
using Newtonsoft.Json;

namespace Configurator360AddinClient.C360Web
{
    /// <summary>
    /// Posts the ipt or the zip to api/upload with the design's properties, while a progress dialog
    /// shows how far it got. The file is deleted afterwards, whatever the outcome.
    /// </summary>
    internal class Uploader
    {
        private const int ChunkSize = 64 * 1024;

        private readonly DeletableFile _file;
        private readonly C360AppProperties _appProperties;
        private readonly long _tenantId;
        private readonly string _username;
        private readonly string _inventorVersion;
        private readonly ProgressDialogViewModel _viewModel;

        /// <summary>
        /// UserPreferences must be loaded: the dialog's website choice starts from the saved one.
        /// </summary>
        internal Uploader(DeletableFile file, C360AppProperties appProperties, long tenantId, string username, string inventorVersion)
        {
            _file = file;
            _appProperties = appProperties;
            _tenantId = tenantId;
            _username = username;
            _inventorVersion = inventorVersion;
            _viewModel = new ProgressDialogViewModel { GotoWebsite = UserPreferences.UserPreferenceData.OpenWebsiteAfterUpload };
        }

        /// <summary>
        /// Shows the progress dialog, which runs UploadWorker on a worker thread; this returns at
        /// once.
        /// </summary>
        internal void Upload()
        {
            var dialog = new ProgressDialog(_viewModel, UploadWorker);
            dialog.Show();
        }

        /// <summary>
        /// The worker: posts the file, then keeps the website choice as the user's preference and
        /// opens the website if it was chosen. Errors are shown, not thrown.
        /// </summary>
        internal void UploadWorker(IProgressContext progressContext)
        {
            try
            {
                progressContext.UpdateTitle(string.Format(Resources.UploadingTitle, _appProperties.DisplayName));
                AppIdentifier uploadedApp = PostFile(progressContext);
                progressContext.UpdateText(string.Format(Resources.UploadComplete, uploadedApp != null ? uploadedApp.DisplayName : _appProperties.DisplayName));

                // The choice may have changed while the file was sent, so it is read only now.
                UserPreferences.UserPreferenceData.OpenWebsiteAfterUpload = _viewModel.GotoWebsite;
                UserPreferences.Save();
                if (_viewModel.GotoWebsite)
                {
                    Process.Start(LoginManager.GetInstance().SignUrlForBrowser(C360AddinConfigInfo.C360WebsiteUrl, false));
                }
            }
            catch (Exception x)
            {
                Configurator360CommandHandler.HandleServiceException(x);
            }
            finally
            {
                _file.Delete();
                progressContext.Finish();
            }
        }

        /// <summary>
        /// Sends the file as the body of a signed POST; the properties go in headers, free text
        /// encoded as RFC 2047 words. Returns the service's record of the uploaded design.
        /// </summary>
        internal AppIdentifier PostFile(IProgressContext progressContext)
        {
            string basePath = C360AddinConfigInfo.C360ServiceUrl + "/api/upload";
            string tenantId = _tenantId.ToString(CultureInfo.InvariantCulture);
            var requestParams = new[] { new CRequestParam { mName = "tenantId", mValue = tenantId } };
            string signature = LoginManager.GetInstance().GetSignedUrl(basePath, requestParams, CHttpMethod.Post, CParsingMode.ParseForHeaderArguments);

            var request = (HttpWebRequest)WebRequest.Create(basePath + "?tenantId=" + tenantId);
            request.Method = "POST";
            request.Accept = "application/json";
            request.ContentType = "application/octet-stream";
            if (!string.IsNullOrEmpty(signature))
            {
                request.Headers[HttpRequestHeader.Authorization] = signature;
            }
            string fileName = Path.GetFileName(_file.Path);
            request.Headers["X-File-Name"] = Rfc2047Encoder.Encode(fileName);
            request.Headers["X-Display-Name"] = Rfc2047Encoder.Encode(_appProperties.DisplayName);
            request.Headers["X-Application-Type"] = _appProperties.ApplicationType.ToString();
            // An ipt is its own top-level file; a zip names it by its place inside.
            request.Headers["X-Top-Level-File"] = Rfc2047Encoder.Encode(string.IsNullOrEmpty(_appProperties.TopLevelAssemblyPathInZip) ? fileName : _appProperties.TopLevelAssemblyPathInZip);
            if (!string.IsNullOrEmpty(_appProperties.SkeletonFilePathInZip))
            {
                request.Headers["X-Skeleton-File"] = Rfc2047Encoder.Encode(_appProperties.SkeletonFilePathInZip);
            }
            if (!string.IsNullOrEmpty(_appProperties.ExistingVersionAppName))
            {
                request.Headers["X-Existing-App-Name"] = Rfc2047Encoder.Encode(_appProperties.ExistingVersionAppName);
            }
            request.Headers["X-User-Name"] = Rfc2047Encoder.Encode(_username);
            request.Headers["X-Host-Version"] = Rfc2047Encoder.Encode(_inventorVersion);

            progressContext.UpdateText(string.Format(Resources.UploadingFile, fileName));
            progressContext.SetToIndeterminate(false);
            try
            {
                using (FileStream fileStream = File.OpenRead(_file.Path))
                {
                    long total = fileStream.Length;
                    request.ContentLength = total;
                    request.AllowWriteStreamBuffering = false;
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        byte[] buffer = new byte[ChunkSize];
                        long sent = 0;
                        int read;
                        while ((read = fileStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            requestStream.Write(buffer, 0, read);
                            sent += read;
                            progressContext.UpdateProgress(total == 0 ? 100.0 : 100.0 * sent / total);
                        }
                    }
                }
                // The service stores the design before it answers.
                progressContext.SetToIndeterminate(true);
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    return JsonConvert.DeserializeObject<AppIdentifier>(reader.ReadToEnd());
                }
            }
            catch (WebException x)
            {
                throw new InvalidOperationException(Resources.CannotUpload + Environment.NewLine + new WebErrorResult(x), x);
            }
        }
    }
}
