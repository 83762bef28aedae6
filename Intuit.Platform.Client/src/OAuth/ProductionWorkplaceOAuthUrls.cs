/*
 * Gives fixed endpoint strings for the production workplace's OAuth handshake; each property
 * returns a constant, so every instance gives the same values.
 */
namespace Intuit.Platform.Client.OAuth
{
    /// <summary>
    /// The OAuth endpoints of the production workplace.
    /// </summary>
    public class ProductionWorkplaceOAuthUrls : IOAuthUrls
    {
        public string AccessTokenUrl
        {
            get { return "https://oauth.example/oauth/v1/get_access_token"; }
        }

        public string AuthorizeRequestUrl
        {
            get { return "https://workplace.example/AuthMgr/Authorize"; }
        }

        public string DynamicKeyRetrievalUrl
        {
            // Unlike the other endpoints, this one ends in "appToken=" with no value, so it forms
            // a full request only after a token is appended.
            get { return "https://oauth.example/oauth/v1/create_consumer?appToken="; }
        }

        public string RequestTokenUrl
        {
            get { return "https://oauth.example/oauth/v1/get_request_token"; }
        }
    }
}
