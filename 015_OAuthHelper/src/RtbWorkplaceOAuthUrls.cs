using OAuthHelper.Properties;
namespace OAuthHelper
{
    /// <summary>
    /// Specifies the URLs to use in the OAuth protocol to acquire the token.
    /// </summary>
    public class RtbWorkplaceOAuthUrls : Intuit.Platform.Client.OAuth.IOAuthUrls
    {
        /// <summary>
        /// Gets the endpoint that will be called on the server to exchange the request token for an access token.
        /// </summary>
        public string AccessTokenUrl
        {
            // Each getter reads RtbSettings on every call, so edited settings take effect without
            // recreating this object.
            get { return RtbSettings.Default.URL_ACCESS_TOKEN; }
        }

        /// <summary>
        /// Gets the endpoint that will be displayed/redirected to for request token authorization.
        /// </summary>
        public string AuthorizeRequestUrl
        {
            get { return RtbSettings.Default.URL_AUTHORIZE_REQUEST; }
        }

        /// <summary>
        /// Gets the endpoint that will be called retrieve the dynamic consumer key from the server.
        /// </summary>
        public string DynamicKeyRetrievalUrl
        {
            // The value ends in "appToken=", and the parent key is appended to it.
            get { return RtbSettings.Default.URL_DYNAMIC_KEY; }
        }

        /// <summary>
        /// Gets the endpoint that will be called from the server to retrieve a temporary token.
        /// </summary>
        public string RequestTokenUrl
        {
            get { return RtbSettings.Default.URL_REQUEST_TOKEN; }
        }
    }
}
