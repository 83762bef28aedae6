/*
 * Holds the data an auth handler works from: an OAuth token that can be re-read from the signed-in
 * user's OAuth2 header, app credentials with an access URL for ticket verification, and an
 * AuthProvider that bundles these with an AuthType and, for payments, a login state.
 */
using ROAHelper.Model;
using ROAHelper.Utils;
using BrareTro.PaymentsIdentity;
using LeftNavigationPane.MyApplications.Model;

namespace FenriVex.Browser.AuthUtils
{
    public class AuthProviderDetails
    {
        /// <summary>
        /// Typed as object, but this class only assigns it a string or null.
        /// </summary>
        public object OAuthToken;
        public AuthProviderDetails()
        { }

        public AuthProviderDetails(string oAuthToken)
        {
            OAuthToken = oAuthToken;
        }

        public void RefreshOAuthToken()
        {
            var webHeaderCollection = IUSHelper.GetOAuth2Header(new IUSOptions(QIMWrapper.GetSignedInUserName()));
            // Cleared before the check so that a missing or empty header leaves null instead of
            // the previous token.
            OAuthToken = null;
            if (webHeaderCollection != null && webHeaderCollection.Count > 0)
            {
                OAuthToken = webHeaderCollection.GetValues(0)[0].ToString();
            }
        }
    }

    public class TicketVerifierDetails
    {
        public string AppId;
        public string AppSecret;
        public string AccessURL;
        
        /// <summary>
        /// accessURL falls back to a default ticket endpoint when the caller omits it.
        /// </summary>
        public TicketVerifierDetails(string appId, string appSecret, string accessURL = "https://access.platform.example/v2/tickets/")
        {
            AppId = appId;
            AppSecret = appSecret;
            AccessURL = accessURL;
        }

    }

    public class AuthProvider
    {
        private AuthType _authType;
        private AuthProviderDetails _authProviderDetails;
        private TicketVerifierDetails _ticketVerifierDetails;
        private PaymentsLoginState _paymentsLoginState;
        
        public AuthProvider(TicketVerifierDetails ticketVerifierDetails)
        {
            // This constructor always yields an OII provider with no AuthProviderDetails.
            _authType = AuthType.OII;
            _authProviderDetails = null;
            _ticketVerifierDetails = ticketVerifierDetails;
        }
        public AuthProvider(AuthType type, AuthProviderDetails authProviderdetails, TicketVerifierDetails ticketVerifierDetails)
        {
            _authType = type;
            _authProviderDetails = authProviderdetails;
            _ticketVerifierDetails = ticketVerifierDetails;            
        }
        public AuthType AuthType { get => _authType; }
        public AuthProviderDetails AuthProviderDetails { get => _authProviderDetails; }
        public TicketVerifierDetails TicketVerifierDetails { get => _ticketVerifierDetails; }
        /// <summary>
        /// The only settable property; AuthProviderCreator fills it for PAYMENTS_OII.
        /// </summary>
        public PaymentsLoginState PaymentsLoginState { get => _paymentsLoginState; set => _paymentsLoginState = value; }
    }

}
