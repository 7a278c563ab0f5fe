// Part of the stand-in of the native sign-in module (Module1): the account, token and request-signing functions the web-services wrapper calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Autodesk.WebServices;

/// <summary>
/// Requests are signed as OAuth 1.0 does it: HMAC-SHA1 over the method, the URL and the sorted,
/// percent-encoded parameters (the request's and the oauth_ ones), keyed by the consumer secret
/// and the signed-in user's token secret.
/// </summary>
internal static unsafe partial class Module1
{
    private static readonly string[] HttpMethods =
    {
        "GET", "POST", "HEAD", "PUT", "DELETE", "PROPFIND", "MOVE", "MKCOL", "COPY", "LOCK", "UNLOCK",
        "CHECKIN", "CHECKOUT", "UNCHECKOUT", "CANCELUPLOAD", "REPORT", "UPDATE", "PROPPATCH", "GETLIB",
        "OPTIONS", "VERSION-CONTROL"
    };

    private static readonly string[] ServerUrls =
    {
        "https://signin.example.com", "https://signin-staging.example.com", "https://signin-dev.example.com"
    };

    private static readonly string[] UrlPaths = { "/login", "/logout", "/account" };

    private const int ParseForRequestContent = 0;
    private const int ParseForInlineQuery = 1;
    private const int ParseForHeaderArguments = 2;
    private const int ParseForSignatureBaseString = 3;

    private static bool s_initialized;

    private static WebServicesManager* s_manager;

    private static Server s_server = Server.Production;

    /// <summary>Consumer key and secret by server.</summary>
    private static readonly Dictionary<Server, string[]> s_configurations = new Dictionary<Server, string[]>();

    internal static bool kc()
    {
        s_initialized = true;
        return true;
    }

    internal static bool kd()
    {
        return s_initialized;
    }

    internal static bool ke()
    {
        s_initialized = false;
        s_configurations.Clear();
        return true;
    }

    /// <summary>The one manager of the module.</summary>
    internal static WebServicesManager* kf()
    {
        if (s_manager == null)
        {
            s_manager = (WebServicesManager*)ls((UInt64)sizeof(WebServicesManager));
        }
        return s_manager;
    }

    /// <summary>Keeps the consumer key and secret to sign with while this server is selected.</summary>
    internal static bool kg(WebServicesManager* manager, Server server, char* key, char* secret)
    {
        if (!Enum.IsDefined(typeof(Server), server))
        {
            return false;
        }
        s_configurations[server] = new[] { Text(key) ?? "", Text(secret) ?? "" };
        return true;
    }

    internal static int ki(WebServicesManager* manager, char* buffer, int size)
    {
        return CopyOut(StateFile(), buffer, size);
    }

    internal static int kj(WebServicesManager* manager, char* buffer, int size)
    {
        return CopyOut(LoadState().UserName, buffer, size);
    }

    internal static int kk(WebServicesManager* manager, char* buffer, int size)
    {
        return CopyOut(LoadState().UserId, buffer, size);
    }

    internal static int kl(WebServicesManager* manager, char* buffer, int size)
    {
        return CopyOut(LoadState().Email, buffer, size);
    }

    internal static int km(WebServicesManager* manager, char* buffer, int size)
    {
        return CopyOut(LoadState().FirstName, buffer, size);
    }

    internal static int kn(WebServicesManager* manager, char* buffer, int size)
    {
        return CopyOut(LoadState().LastName, buffer, size);
    }

    /// <summary>The signed-in user as XML, in module memory; null when nobody is signed in.</summary>
    internal static char* ko(WebServicesManager* manager)
    {
        LoginState state = LoadState();
        if (!state.IsLoggedIn)
        {
            return null;
        }
        XElement info = new XElement("UserInfo",
            new XElement("UserId", state.UserId),
            new XElement("UserName", state.UserName),
            new XElement("Email", state.Email),
            new XElement("FirstName", state.FirstName),
            new XElement("LastName", state.LastName));
        return Allocate(info.ToString(SaveOptions.DisableFormatting));
    }

    /// <summary>The access token, percent-encoded; empty when nobody is signed in.</summary>
    internal static int kp(WebServicesManager* manager, char* buffer, int size)
    {
        LoginState state = LoadState();
        return CopyOut(state.IsLoggedIn ? Uri.EscapeDataString(state.AccessToken) : "", buffer, size);
    }

    internal static bool kq(WebServicesManager* manager)
    {
        return LoadState().IsLoggedIn;
    }

    /// <summary>Seconds since 1970 (UTC); 0 when nobody is signed in.</summary>
    internal static uint kr(WebServicesManager* manager)
    {
        return LoadState().TokenExpiry;
    }

    internal static bool ks(WebServicesManager* manager)
    {
        LoginState state = LoadState();
        return !state.IsLoggedIn || Now() >= state.TokenExpiry;
    }

    internal static uint kt(WebServicesManager* manager)
    {
        return LoadState().LoginExpiry;
    }

    internal static bool ku(WebServicesManager* manager)
    {
        LoginState state = LoadState();
        return !state.IsLoggedIn || Now() >= state.LoginExpiry;
    }

    internal static bool kv(WebServicesManager* manager)
    {
        return IsValid(LoadState());
    }

    /// <summary>
    /// A new token pair for a valid login. Nothing is fetched, so the refresh is done before this
    /// returns, waited for or not.
    /// </summary>
    internal static bool kw(WebServicesManager* manager, bool waitToFinish)
    {
        LoginState state = LoadState();
        if (!IsValid(state))
        {
            return false;
        }
        NewToken(state);
        SaveState(state);
        return true;
    }

    /// <summary>
    /// Signs a request with the given consumer key and secret. A query in the URL is signed with
    /// the given parameters. The result, in module memory, is by mode: the form content, the URL
    /// with its query, the Authorization header value ("OAuth ..." with the oauth_ parameters
    /// only), or the signature base string; null for an unknown method or mode.
    /// </summary>
    internal static char* kx(WebServicesManager* manager, char* url, char** names, char** values, int count, int method, int mode, char* key, char* secret)
    {
        List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
        for (int i = 0; i < count; i++)
        {
            parameters.Add(new KeyValuePair<string, string>(Text(names[i]) ?? "", Text(values[i]) ?? ""));
        }
        return Allocate(Sign(Text(url) ?? "", true, parameters, method, mode, Text(key), Text(secret)));
    }

    /// <summary>
    /// The URL signed for a GET in the browser, with the key and secret configured for the
    /// selected server. isEncoded says whether the query in the URL is percent-encoded already.
    /// </summary>
    internal static char* ky(WebServicesManager* manager, char* url, bool isEncoded)
    {
        string[] configuration;
        if (!s_configurations.TryGetValue(s_server, out configuration))
        {
            configuration = new[] { "", "" };
        }
        return Allocate(Sign(Text(url) ?? "", isEncoded, new List<KeyValuePair<string, string>>(), 0, ParseForInlineQuery, configuration[0], configuration[1]));
    }

    internal static bool kz(WebServicesManager* manager, Server server)
    {
        if (!Enum.IsDefined(typeof(Server), server))
        {
            return false;
        }
        s_server = server;
        return true;
    }

    internal static int la(WebServicesManager* manager, WebServicesUrlCode urlCode, char* buffer, int size)
    {
        return CopyOut(Url(urlCode), buffer, size);
    }

    /// <summary>
    /// Starts a browser login: a request token is kept in the login state and the sign-in URL
    /// carrying it is written to the buffer. False when the URL does not fit.
    /// </summary>
    internal static bool lb(WebServicesManager* manager, char* buffer, int size)
    {
        LoginState state = LoadState();
        state.RequestToken = RandomText(16);
        SaveState(state);
        string url = Url(WebServicesUrlCode.Login) + "?oauth_token=" + Uri.EscapeDataString(state.RequestToken);
        return CopyOut(url, buffer, size) < size;
    }

    /// <summary>Completes a browser login that lb started.</summary>
    internal static bool lc(WebServicesManager* manager)
    {
        if (string.IsNullOrEmpty(LoadState().RequestToken))
        {
            return false;
        }
        return SignIn().IsLoggedIn;
    }

    /// <summary>Takes up the login kept in the state file; an expired one is dropped.</summary>
    internal static bool ld(WebServicesManager* manager)
    {
        LoginState state = LoadState();
        if (state.IsLoggedIn && !IsValid(state))
        {
            DeleteState();
        }
        return IsValid(state);
    }

    internal static bool le(WebServicesManager* manager)
    {
        DeleteState();
        return true;
    }

    private static string Url(WebServicesUrlCode urlCode)
    {
        if ((int)urlCode < 0 || (int)urlCode >= UrlPaths.Length)
        {
            return "";
        }
        return ServerUrls[(int)s_server] + UrlPaths[(int)urlCode];
    }

    private static string Sign(string url, bool queryIsEncoded, List<KeyValuePair<string, string>> parameters, int method, int mode, string key, string secret)
    {
        if (method < 0 || method >= HttpMethods.Length || mode < ParseForRequestContent || mode > ParseForSignatureBaseString)
        {
            return null;
        }
        int query = url.IndexOf('?');
        if (query >= 0)
        {
            foreach (string pair in url.Substring(query + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] nameAndValue = pair.Split(new[] { '=' }, 2);
                string name = nameAndValue[0];
                string value = nameAndValue.Length > 1 ? nameAndValue[1] : "";
                parameters.Add(queryIsEncoded
                    ? new KeyValuePair<string, string>(Uri.UnescapeDataString(name), Uri.UnescapeDataString(value))
                    : new KeyValuePair<string, string>(name, value));
            }
            url = url.Substring(0, query);
        }

        LoginState state = LoadState();
        List<KeyValuePair<string, string>> oauth = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("oauth_consumer_key", key ?? ""),
            new KeyValuePair<string, string>("oauth_nonce", RandomText(12)),
            new KeyValuePair<string, string>("oauth_signature_method", "HMAC-SHA1"),
            new KeyValuePair<string, string>("oauth_timestamp", Now().ToString())
        };
        if (state.IsLoggedIn)
        {
            oauth.Add(new KeyValuePair<string, string>("oauth_token", state.AccessToken));
        }
        oauth.Add(new KeyValuePair<string, string>("oauth_version", "1.0"));

        string normalized = string.Join("&", parameters.Concat(oauth)
            .Select(p => Encode(p.Key) + "=" + Encode(p.Value))
            .OrderBy(p => p, StringComparer.Ordinal));
        string baseString = HttpMethods[method] + "&" + Encode(url) + "&" + Encode(normalized);
        if (mode == ParseForSignatureBaseString)
        {
            return baseString;
        }

        string signingKey = Encode(secret ?? "") + "&" + Encode(state.IsLoggedIn ? state.TokenSecret : "");
        string signature;
        using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(signingKey)))
        {
            signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
        }
        oauth.Add(new KeyValuePair<string, string>("oauth_signature", signature));

        if (mode == ParseForHeaderArguments)
        {
            return "OAuth " + string.Join(", ", oauth.Select(p => Encode(p.Key) + "=\"" + Encode(p.Value) + "\""));
        }
        string content = string.Join("&", parameters.Concat(oauth).Select(p => Encode(p.Key) + "=" + Encode(p.Value)));
        return mode == ParseForInlineQuery ? url + "?" + content : content;
    }

    private static string Encode(string text)
    {
        return Uri.EscapeDataString(text);
    }
}

namespace Autodesk.WebServices
{
    /// <summary>The module's servers; CServer keeps the same numbers.</summary>
    internal enum Server
    {
        Production = 0,
        Staging = 1,
        Development = 2
    }

    /// <summary>The sign-in pages whose URL GetUrl gives for the selected server.</summary>
    public enum WebServicesUrlCode
    {
        Login = 0,
        Logout = 1,
        AccountSettings = 2
    }
}
