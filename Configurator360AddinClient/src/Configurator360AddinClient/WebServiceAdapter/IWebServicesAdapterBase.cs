
/*
 * Declares the contract of the non-UI web services adapter: initialize and uninitialize,
 * configuration and server choice, login state and expiry, user details, access tokens, and
 * request or URL signing. Instances come from IWebServicesAdapterFactory. The user-detail and
 * token getters return an int and hand back their string through a ref parameter, so a caller must
 * pass an assigned variable and check the returned code; other members report success with a bool.
 */
namespace Configurator360AddinClient.WebServiceAdapter
{
    internal interface IWebServicesAdapterBase
    {
        bool Initialize();

        bool IsInitialized();

        bool Uninitialize();

        bool SetConfiguration(WebServicesConfiguration config);

        int GetLoginStateFile(ref string file);

        int GetLoginUserName(ref string name);

        int GetUserId(ref string id);

        int GetUserEmail(ref string email);

        int GetUserFirstName(ref string fname);

        int GetUserLastName(ref string lname);

        bool GetUserInfo(ref string userInfoXml);

        bool IsLoggedIn();

        /// <summary>
        /// Expiry values come back as a uint, not a DateTime; the unit is up to the implementation.
        /// </summary>
        uint GetTokenExpiryDate();

        bool IsTokenExpired();

        int GetAccessToken(ref string token);

        uint GetLoginExpiryDate();

        bool IsLoginExpired();

        bool IsLoginValid();

        bool RefreshToken(bool waitToFinish);

        /// <summary>
        /// Returns the signed result as a string, built from the URL, the parameter array, the HTTP
        /// method, the parsing mode and the consumer key and secret.
        /// </summary>
        string SignRequest(
          string url,
          CRequestParam[] paramset,
          CHttpMethod method,
          CParsingMode mode,
          string consumerKey,
          string consumerSecret);

        string SignUrlForBrowser(string url, bool isEncoded);

        bool SetServer(CServer server);

        bool InitiateLogin(ref string pszUrl);

        bool CompleteLogin();

        bool RestoreLogin();

        bool Logout();
    }
}
