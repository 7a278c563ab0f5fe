using System;
using System.IO;
using System.Net;
using System.Windows;
using Configurator360AddinClient.Properties;

namespace Configurator360AddinClient.C360Web
{
    /// <summary>
    /// Why a service call failed: the HTTP status when the service answered, and the text it sent
    /// or the transport error.
    /// </summary>
    internal class WebErrorResult
    {
        /// <summary>
        /// 0 when no answer came back, for example when the service cannot be reached.
        /// </summary>
        internal int StatusCode { get; private set; }

        internal string Message { get; private set; }

        internal WebErrorResult(WebException exception)
        {
            Message = exception.Message;
            var response = exception.Response as HttpWebResponse;
            if (response != null)
            {
                StatusCode = (int)response.StatusCode;
                using (response)
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    string body = reader.ReadToEnd().Trim();
                    if (body.Length > 0)
                    {
                        Message = body;
                    }
                }
            }
        }

        internal WebErrorResult(Exception exception)
        {
            Message = exception.Message;
        }

        public override string ToString()
        {
            return StatusCode == 0 ? Message : string.Format("({0}) {1}", StatusCode, Message);
        }
    }

    internal static class WebErrorMessage
    {
        /// <summary>
        /// Shows the caller's message with the error's details on the next line.
        /// </summary>
        internal static void ShowMessage(string message, WebErrorResult webErrorResult)
        {
            string text = webErrorResult == null ? message : message + Environment.NewLine + webErrorResult;
            MessageBox.Show(text, Resources.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
