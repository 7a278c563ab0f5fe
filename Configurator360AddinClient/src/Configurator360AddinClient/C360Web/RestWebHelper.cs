using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Configurator360AddinClient.C360Web
{
    /// <summary>
    /// Calls one service operation and reads its JSON answer as T. A signed helper carries the
    /// signature that LoginManager made over the operation in the Authorization header.
    /// </summary>
    internal class RestWebHelper<T>
    {
        private readonly Uri _operation;
        private readonly string _method;
        private readonly object _data;
        private readonly string _signature;

        internal RestWebHelper(Uri operation)
            : this(operation, "GET", null, null)
        {
        }

        /// <summary>
        /// data, when not null, is sent as the JSON body. A null signature sends the request
        /// unsigned.
        /// </summary>
        internal RestWebHelper(Uri operation, string method, object data, string signature)
        {
            _operation = operation;
            _method = method;
            _data = data;
            _signature = signature;
        }

        /// <summary>
        /// The answer of the last successful GetResult.
        /// </summary>
        internal T Result { get; private set; }

        /// <summary>
        /// Set when GetResult fails.
        /// </summary>
        internal WebErrorResult WebErrorResult { get; private set; }

        /// <summary>
        /// True when the service answered with success and the answer could be read.
        /// </summary>
        internal bool GetResult()
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(_operation);
                request.Method = _method.ToUpperInvariant();
                request.Accept = "application/json";
                if (!string.IsNullOrEmpty(_signature))
                {
                    request.Headers[HttpRequestHeader.Authorization] = _signature;
                }
                if (_data != null)
                {
                    byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(_data));
                    request.ContentType = "application/json";
                    request.ContentLength = body.Length;
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(body, 0, body.Length);
                    }
                }
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    Result = JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
                }
                return true;
            }
            catch (WebException x)
            {
                WebErrorResult = new WebErrorResult(x);
            }
            catch (JsonException x)
            {
                WebErrorResult = new WebErrorResult(x);
            }
            return false;
        }
    }
}
