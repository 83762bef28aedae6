using WebmailOAuthHelper.Model;

namespace WebmailOAuthHelper.Utils
{
    /// <summary>
    /// The partner-auth calls in the forms the webmail windows use; the requests are 031's
    /// (GetAccessToken(token, header, forceRefresh) is inherited as it is).
    /// </summary>
    public class PAUTHelper : PAuthHelper.Utils.PAUTHelper
    {
        /// <summary>
        /// The first authorization URI for the provider, with the e-mail address the user typed as login hint.
        /// </summary>
        public static string GetAuthorizationURI(string authHeader, PAUTHOptions pauthOptions, string emailId)
        {
            if (!string.IsNullOrEmpty(emailId))
            {
                pauthOptions.LOGIN_HINT = System.Uri.EscapeDataString(emailId);
            }
            return GetAuthorizationURI(authHeader, pauthOptions);
        }

        public static string GetPAUTTokens(string authHeader, string responseToken, PAUTHOptions pauthOptions)
        {
            return GetPAUTTokens(authHeader, responseToken);
        }

        public static string GetAccessToken(string pauthToken, string authHeader)
        {
            return GetAccessToken(pauthToken, authHeader, false);
        }
    }
}
