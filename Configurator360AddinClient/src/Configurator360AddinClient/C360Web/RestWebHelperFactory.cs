/*
 * Builds a RestWebHelper whose request carries a signature obtained from LoginManager. The
 * operation's query string is split into name/value parameters, each of which must have exactly
 * one value. The parameters are signed together with the query-free path and the HTTP method.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using Configurator360AddinClient.Properties;
using Configurator360AddinClient.WebServiceAdapter;

namespace Configurator360AddinClient.C360Web
{
    internal static class RestWebHelperFactory
    {
        internal static RestWebHelper<T> CreateSignedRestWebHelper<T>(Uri operation, string method = "GET", object data = null)
        {
            // The method name is parsed without regard to case, so "get" works; an unknown name
            // makes Enum.Parse throw ArgumentException.
            CHttpMethod cHttpMethod = (CHttpMethod)Enum.Parse(typeof(CHttpMethod), method, true);
            string queryPart = operation.Query;
            // Stays null when the Uri has no query.
            CRequestParam[] cRequestParams = null;

            if (!String.IsNullOrEmpty(queryPart))
            {
                // Parsing decodes the values; "?tenantId=42" yields one parameter, tenantId with
                // value "42".
                NameValueCollection queryParams = HttpUtility.ParseQueryString(queryPart);
                List<CRequestParam> cRequestParamList = new List<CRequestParam>();
                foreach (string paramName in queryParams.AllKeys)
                {
                    string[] paramValues = queryParams.GetValues(paramName);
                    // Each name must carry exactly one value; a repeated key such as "?a=1&a=2"
                    // throws ArgumentException below.
                    if (paramValues == null || paramValues.Length == 0)
                    {
                        throw new ArgumentException(String.Format(Resources.NullValueInQueryString, paramName));
                    }
                    else if (paramValues.Length > 1)
                    {
                        throw new ArgumentException(String.Format(Resources.MultipleValuesInQueryString, paramName));
                    }
                    cRequestParamList.Add(new CRequestParam { mName = paramName, mValue = paramValues[0] });
                }
                cRequestParams = cRequestParamList.ToArray();
            }

            // The path goes to the signer without its query, and the parameters go separately. The
            // unsigned operation Uri is still passed to the helper along with the signature.
            string basePath = operation.GetLeftPart(UriPartial.Path);
            string signature = LoginManager.GetInstance().GetSignedUrl(basePath, cRequestParams, cHttpMethod, CParsingMode.ParseForHeaderArguments);
            return new RestWebHelper<T>(operation, method, data, signature);

        }
    }
}
