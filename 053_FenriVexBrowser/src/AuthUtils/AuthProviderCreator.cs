/*
 * Builds an AuthProvider for a requested AuthType from the current sign-in state: QBDT_OII reads
 * the OAuth2 header for the signed-in user, PAYMENTS_OII takes the payments login state, and any
 * other type returns null.
 */
using ROAHelper.Model;
using ROAHelper.Utils;
using BrareTro.PaymentsIdentity;
using LeftNavigationPane.MyApplications.Model;

namespace FenriVex.Browser.AuthUtils
{
    class AuthProviderCreator
    {
        public static AuthProvider GetAuthProvider(AuthType authType)
        {
            switch(authType)
            {                
                case AuthType.QBDT_OII:                    
                    // The header is fetched on each call, so the token reflects the sign-in state
                    // when the provider is created.
                    var webHeaderCollection = IUSHelper.GetOAuth2Header(new IUSOptions(QIMWrapper.GetSignedInUserName()));
                    AuthProviderDetails authProviderDetails;
                    // A null or empty header collection gives details with a null token.
                    if (webHeaderCollection == null || webHeaderCollection.Count == 0)
                    {                        
                        authProviderDetails = new AuthProviderDetails();
                    }
                    else
                    {                        
                        // Only the first value of the first header is kept; a single header with
                        // one value makes that value the token string.
                        authProviderDetails = new AuthProviderDetails(webHeaderCollection.GetValues(0)[0].ToString());
                    }
                    return new AuthProvider(AuthType.QBDT_OII, authProviderDetails, null);
                case AuthType.PAYMENTS_OII:
                   
                    // Payments providers carry no AuthProviderDetails, and the login state is
                    // attached through the settable property instead of the constructor.
                    PaymentsLoginState payLoginState = PaymentsIdentitySignIn.Instance.LoginStateWithWebHeaderRefresh(true);
                    return new AuthProvider(AuthType.PAYMENTS_OII, null, null) { PaymentsLoginState = payLoginState };                    
                default :
                    return null;               
            }
        }

    }
}
