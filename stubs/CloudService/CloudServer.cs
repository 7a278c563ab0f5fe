// Stand-in for the cloud service the upload command calls (publishability, terms of service, tenant ids, apps list,
// upload): a small working replacement on loopback whose state is kept in a folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;

namespace CloudService
{
    /// <summary>
    /// The service's settings, kept as service.json in the state folder and written with these values when missing.
    /// </summary>
    public class ServiceSettings
    {
        /// <summary>The tenants every signed-in user may publish to.</summary>
        public long[] TenantIds { get; set; } = { 1 };

        public bool TermsOfServiceAccepted { get; set; } = true;

        /// <summary>The host versions (years, as the add-in sends them) publishing is supported for.</summary>
        public int MinimumHostVersion { get; set; } = 2015;

        public int MaximumHostVersion { get; set; } = 2030;

        public string AddinVersionRequired { get; set; } = "1.0.0.0";

        public string AddinVersionRecommended { get; set; } = "1.0.0.0";
    }

    /// <summary>
    /// A published design as the service keeps it: tenants/ID/APPNAME.json, its uploads in tenants/ID/APPNAME/VERSION/.
    /// </summary>
    public class AppRecord
    {
        public string AppName { get; set; }
        public string DisplayName { get; set; }
        public string ApplicationType { get; set; }
        public string TopLevelFilename { get; set; }
        public string SkeletonFilename { get; set; }
        public string FileName { get; set; }
        public string UploadedBy { get; set; }
        public string HostVersion { get; set; }
        public int Version { get; set; }
    }

    /// <summary>
    /// Serves the service's operations on http://127.0.0.1:PORT and http://localhost:PORT, one request at a time.
    /// Calls other than publishability must be signed (an OAuth Authorization header carrying the signed-in user's
    /// token); the signature itself is not checked, as no sign-in service is here to share the secrets.
    /// </summary>
    public sealed class CloudServer : IDisposable
    {
        private static readonly Dictionary<string, string> MessagePages = new Dictionary<string, string>
        {
            { "unsupported-host", "Publishing from this version of the host is not supported." },
            { "addin-required", "This version of the add-in can no longer publish. Install the current version." },
            { "addin-recommended", "A newer version of the add-in is available." },
        };

        private readonly string _stateFolder;
        private readonly TextWriter _log;
        private HttpListener _listener;
        private Thread _thread;

        public CloudServer(int port, string stateFolder, TextWriter log = null)
        {
            Port = port;
            _stateFolder = Path.GetFullPath(stateFolder);
            _log = log;
        }

        public int Port { get; }

        public string BaseUrl => "http://localhost:" + Port.ToString(CultureInfo.InvariantCulture);

        private string SettingsFile => Path.Combine(_stateFolder, "service.json");

        public void Start()
        {
            Directory.CreateDirectory(_stateFolder);
            if (!File.Exists(SettingsFile))
            {
                WriteJson(SettingsFile, new ServiceSettings());
            }
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + Port.ToString(CultureInfo.InvariantCulture) + "/");
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "CloudService" };
            _thread.Start();
        }

        public void Stop()
        {
            if (_listener != null)
            {
                _listener.Close();
                _thread.Join();
                _listener = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void Serve()
        {
            HttpListener listener = _listener;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception x) when (x is HttpListenerException || x is ObjectDisposedException || x is InvalidOperationException)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            int status = 200;
            string contentType = "application/json";
            string body;
            try
            {
                body = Route(request, ref contentType);
            }
            catch (ServiceError x)
            {
                status = x.Status;
                contentType = "text/plain";
                body = x.Message;
            }
            catch (Exception x)
            {
                status = 500;
                contentType = "text/plain";
                body = x.Message;
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType + "; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception x) when (x is HttpListenerException || x is IOException)
            {
                // The caller went away.
            }
            _log?.WriteLine("{0} {1} -> {2}{3}", request.HttpMethod, request.Url.PathAndQuery, status, status == 200 ? "" : " " + body);
        }

        private string Route(HttpListenerRequest request, ref string contentType)
        {
            string path = request.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
            ServiceSettings settings = ReadJson<ServiceSettings>(SettingsFile);
            switch (path)
            {
                case "/api/publishability":
                    RequireMethod(request, "GET");
                    return JsonConvert.SerializeObject(Publishability(request, settings));
                case "/api/termsofserviceaccepted":
                    RequireMethod(request, "GET");
                    RequireSignature(request);
                    return JsonConvert.SerializeObject(settings.TermsOfServiceAccepted);
                case "/api/tenantids":
                    RequireMethod(request, "GET");
                    RequireSignature(request);
                    return JsonConvert.SerializeObject(settings.TenantIds);
                case "/api/appslist":
                    RequireMethod(request, "GET");
                    RequireSignature(request);
                    return JsonConvert.SerializeObject(new { AppIdentifiers = Apps(Tenant(request, settings)).Select(Identifier) });
                case "/api/upload":
                    RequireMethod(request, "POST");
                    RequireSignature(request);
                    return JsonConvert.SerializeObject(Identifier(Upload(request, Tenant(request, settings))));
            }
            string page;
            if (path.StartsWith("/messages/") && MessagePages.TryGetValue(path.Substring("/messages/".Length), out page))
            {
                contentType = "text/html";
                return "<html><body><p>" + WebUtility.HtmlEncode(page) + "</p></body></html>";
            }
            throw new ServiceError(404, "No such operation: " + request.Url.AbsolutePath);
        }

        /// <summary>
        /// Whether the host version (a year) is supported and what the add-in version asks for: each problem is a
        /// message whose page the service serves, an error when publishing must not go ahead.
        /// </summary>
        private static object Publishability(HttpListenerRequest request, ServiceSettings settings)
        {
            int hostVersion;
            Version addinVersion;
            if (!int.TryParse(request.QueryString["inventorVersion"], NumberStyles.None, CultureInfo.InvariantCulture, out hostVersion)
                || !Version.TryParse(request.QueryString["addinVersion"] ?? "", out addinVersion))
            {
                throw new ServiceError(400, "inventorVersion and addinVersion are required.");
            }
            string pages = request.Url.GetLeftPart(UriPartial.Authority) + "/messages/";
            var messages = new List<object>();
            bool supported = hostVersion >= settings.MinimumHostVersion && hostVersion <= settings.MaximumHostVersion;
            if (!supported)
            {
                messages.Add(new { Level = "Error", MessageUrl = pages + "unsupported-host", CancelButtonText = "Close" });
            }
            if (addinVersion < Version.Parse(settings.AddinVersionRequired))
            {
                messages.Add(new { Level = "Error", MessageUrl = pages + "addin-required", CancelButtonText = "Close" });
            }
            else if (addinVersion < Version.Parse(settings.AddinVersionRecommended))
            {
                messages.Add(new { Level = "Warning", MessageUrl = pages + "addin-recommended", OkButtonText = "Continue", CancelButtonText = "Cancel" });
            }
            return new
            {
                InventorVersionIsSupported = supported,
                AddinRequirements = new
                {
                    InventorVersion = hostVersion,
                    settings.AddinVersionRecommended,
                    settings.AddinVersionRequired
                },
                ResultMessages = messages
            };
        }

        /// <summary>
        /// Stores the posted file as a new app, or as the next version of the existing app the request names, with the
        /// properties its headers carry (free text as RFC 2047 encoded words).
        /// </summary>
        private AppRecord Upload(HttpListenerRequest request, long tenantId)
        {
            string fileName = Path.GetFileName(Decode(request.Headers["X-File-Name"]) ?? "");
            string displayName = Decode(request.Headers["X-Display-Name"]);
            string applicationType = request.Headers["X-Application-Type"];
            if (fileName.Length == 0 || string.IsNullOrEmpty(displayName) || string.IsNullOrEmpty(applicationType))
            {
                throw new ServiceError(400, "X-File-Name, X-Display-Name and X-Application-Type are required.");
            }
            List<AppRecord> apps = Apps(tenantId);
            string existingAppName = Decode(request.Headers["X-Existing-App-Name"]);
            AppRecord app;
            if (!string.IsNullOrEmpty(existingAppName))
            {
                app = apps.FirstOrDefault(a => a.AppName == existingAppName);
                if (app == null)
                {
                    throw new ServiceError(404, "No app " + existingAppName + " in tenant " + tenantId + ".");
                }
            }
            else
            {
                int number = apps.Count + 1;
                while (apps.Any(a => a.AppName == "app-" + number))
                {
                    number++;
                }
                app = new AppRecord { AppName = "app-" + number };
            }
            app.DisplayName = displayName;
            app.ApplicationType = applicationType;
            app.TopLevelFilename = Decode(request.Headers["X-Top-Level-File"]) ?? fileName;
            app.SkeletonFilename = Decode(request.Headers["X-Skeleton-File"]);
            app.FileName = fileName;
            app.UploadedBy = Decode(request.Headers["X-User-Name"]);
            app.HostVersion = Decode(request.Headers["X-Host-Version"]);
            app.Version++;

            string versionFolder = Path.Combine(TenantFolder(tenantId), app.AppName, app.Version.ToString(CultureInfo.InvariantCulture));
            Directory.CreateDirectory(versionFolder);
            using (FileStream file = File.Create(Path.Combine(versionFolder, fileName)))
            {
                request.InputStream.CopyTo(file);
            }
            WriteJson(Path.Combine(TenantFolder(tenantId), app.AppName + ".json"), app);
            return app;
        }

        private List<AppRecord> Apps(long tenantId)
        {
            string folder = TenantFolder(tenantId);
            if (!Directory.Exists(folder))
            {
                return new List<AppRecord>();
            }
            return Directory.GetFiles(folder, "*.json").Select(ReadJson<AppRecord>).ToList();
        }

        private static object Identifier(AppRecord app)
        {
            return new { app.AppName, app.DisplayName, app.ApplicationType, app.TopLevelFilename, app.SkeletonFilename };
        }

        private string TenantFolder(long tenantId)
        {
            return Path.Combine(_stateFolder, "tenants", tenantId.ToString(CultureInfo.InvariantCulture));
        }

        private static long Tenant(HttpListenerRequest request, ServiceSettings settings)
        {
            long tenantId;
            if (!long.TryParse(request.QueryString["tenantId"], NumberStyles.None, CultureInfo.InvariantCulture, out tenantId))
            {
                throw new ServiceError(400, "tenantId is required.");
            }
            if (!settings.TenantIds.Contains(tenantId))
            {
                throw new ServiceError(403, "Not a member of tenant " + tenantId + ".");
            }
            return tenantId;
        }

        private static void RequireMethod(HttpListenerRequest request, string method)
        {
            if (request.HttpMethod != method)
            {
                throw new ServiceError(405, request.Url.AbsolutePath + " takes " + method + ".");
            }
        }

        private static void RequireSignature(HttpListenerRequest request)
        {
            string authorization = request.Headers["Authorization"] ?? "";
            if (!authorization.StartsWith("OAuth ") || !authorization.Contains("oauth_signature=") || !authorization.Contains("oauth_token="))
            {
                throw new ServiceError(401, "Sign in first: the request is not signed for a signed-in user.");
            }
        }

        /// <summary>
        /// Decodes RFC 2047 encoded words ("=?UTF-8?B?...?="); the space between two adjacent words is dropped.
        /// Plain text stays as it is.
        /// </summary>
        private static string Decode(string value)
        {
            if (value == null)
            {
                return null;
            }
            return Regex.Replace(value, @"=\?([^?]+)\?[Bb]\?([^?]*)\?=(\s+(?==\?))?",
                word => Encoding.GetEncoding(word.Groups[1].Value).GetString(Convert.FromBase64String(word.Groups[2].Value)));
        }

        private static T ReadJson<T>(string path)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
        }

        private static void WriteJson(string path, object value)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(value, Formatting.Indented));
        }

        private sealed class ServiceError : Exception
        {
            public ServiceError(int status, string message)
                : base(message)
            {
                Status = status;
            }

            public int Status { get; }
        }
    }
}
