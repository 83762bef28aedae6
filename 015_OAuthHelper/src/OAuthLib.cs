using System;
using System.Linq;
using DevDefined.OAuth;
using DevDefined.OAuth.Consumer;
using DevDefined.OAuth.Framework;
using OAuthHelper.Properties;
using System.Windows;
using Intuit.Platform.Client.Core;

namespace OAuthHelper
{
    /// <summary>
    /// Drives the interactive grant and keeps the tokens in user Settings, which persist across
    /// runs once saved.
    /// </summary>
    public class OAuthLib
    {
        // Interface for QB Desktop browser flow        
        public IOAuthQBBridge Bridge;

        private OAuthData m_authData = new OAuthData();
        public OAuthData AuthData
        {
            get { return m_authData; }
            set { m_authData = value; }
        }
        
        public void SetVerifierCode(string verifierCode)
        {
            Settings.Default.VERIFIER_CODE = verifierCode;
            OAuthUtils.SaveSettings();
        }

        /// <summary>
        /// Also clears the consumer key, so the next GetAccessToken fetches a fresh dynamic
        /// consumer key. APP_TOKEN is kept.
        /// </summary>
        public void DisposeOAuthSettings()
        {
            Settings.Default.VERIFIER_CODE = String.Empty;
            Settings.Default.CONSUMER_KEY = String.Empty; 
            Settings.Default.CONSUMER_SECRET = String.Empty;
            Settings.Default.ACCESS_TOKEN = String.Empty; 
            Settings.Default.ACCESS_TOKEN_SECRET = String.Empty; 
            OAuthUtils.SaveSettings();
        }

        public bool GetAccessToken(OAuthEnvironment environ, String parentConsumerKey)
        {            
            // if the access token already exists short-circuit
            string accessToken = Settings.Default.ACCESS_TOKEN;
            // A stored access token returns true without contacting the server.
            if (!String.IsNullOrEmpty(accessToken))
            {
                return true;
            }

            // Get settings from xml settings file. If ConsumerKey is empty when obtaining 
            // a request token (this is the first time one is being retrieved since application
            // installed, or Intuit URLs have been updated in the settings file), then a new 
            // ConsumerKey and ConsumerSecret are created by calling IdSets API. This method returns 
            // nothing if ConsumerKey and Consumer Secret settings have valid values.
            // 
            // If ConsumerKey and ConsumerSecret are created, they are stored in setting file.
            if (String.IsNullOrEmpty(Settings.Default.CONSUMER_KEY))
            {                
                OAuthUtils.GetDynamicConsumerKeyAndSecret(environ, parentConsumerKey);
            }

            // Use settings to get a new request token that can be used to get 
            // a access token that can be used to call Workplace APIs.
            IToken requestToken;
            // Must come after the consumer-key step, because CreateSession reads the key and
            // secret from Settings.
            IOAuthSession session = OAuthUtils.GetRequestToken(environ, out requestToken);

            // A verifier left from an earlier grant must not count for this one.
            Settings.Default.VERIFIER_CODE = String.Empty;
            // This opens a WPF browser window to display the authorization grant page.
            OpenGrantPageWithWPFBrowser(session, requestToken);

            
            // Once user grants permissions for the application, a verifier code is returned.
            // At this point, the OAuthSession class uses the Verifier Code and request token
            // to get a new access token. This access token is stored in the settings.
            if (!String.IsNullOrEmpty(Settings.Default.VERIFIER_CODE))
            {
                // True when VERIFIER_CODE is non-empty. The WPF grant writes it only after the
                // access token exchange succeeds.
                return true;
            }
            else
            {
                return false;
            }
        }
        
        public bool GetOAuthVerifier(OAuthEnvironment environ, string oauthToken, string oauthSecret, out string oauthVerifier)
        {           
            // Store OAuth token and Secret
            Settings.Default.CONSUMER_KEY = oauthToken;
            // Not saved here. These values reach disk only when the grant succeeds and settings
            // are saved.
            Settings.Default.CONSUMER_SECRET = oauthSecret;

            // Use settings to get a new request token that can be used to get 
            // a access token that can be used to call Workplace APIs.
            IToken requestToken;
            IOAuthSession session = OAuthUtils.GetRequestToken(environ, out requestToken);

            Settings.Default.VERIFIER_CODE = String.Empty;
            // This opens a WPF browser window to display the authorization grant page.
            OpenGrantPageWithWPFBrowser(session, requestToken);
            // Empty if the user closed the window without granting.
            oauthVerifier = Settings.Default.VERIFIER_CODE;

            if (!String.IsNullOrEmpty(Settings.Default.VERIFIER_CODE))
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }
        
        public string GetOAuthHeader(OAuthEnvironment environ, string destURL)
        {
            
            TokenBase accessToken = new TokenBase();
            accessToken.Token = Settings.Default.ACCESS_TOKEN;
            // GenerateOAuthAuthorizationHeader ignores this ConsumerKey and takes it from
            // Settings.
            accessToken.ConsumerKey = Settings.Default.CONSUMER_KEY;
            accessToken.TokenSecret = Settings.Default.ACCESS_TOKEN_SECRET;

            // Now the application can use the access token and secret to sign developer's calls
            // to Workplace APIs.

            return OAuthUtils.GenerateOAuthAuthorizationHeader(environ, accessToken, destURL);
        }
        
        public string GetOAuthUriWithQueryParams(OAuthEnvironment environ, string destURL)
        {
            TokenBase accessToken = new TokenBase();
            accessToken.Token = Settings.Default.ACCESS_TOKEN;
            accessToken.ConsumerKey = Settings.Default.CONSUMER_KEY;
            accessToken.TokenSecret = Settings.Default.ACCESS_TOKEN_SECRET;

            // Now the application can use the access token and secret to sign developer's calls
            // to Workplace APIs.
            return OAuthUtils.GenerateOAuthUriWithQueryParams(environ, accessToken, destURL);
        }
        
        #region WPF URL Grant

        /// <summary>
        /// When using an embedded browser to access Intuit URLs, we pass the call back to 
        /// QB Desktop.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="requestToken"></param>
        private void OpenGrantPageWithEmbeddedBrowser(IOAuthSession session, IToken requestToken)
        {
            // Does nothing when no bridge is set.
            if (Bridge != null)
            {
                AuthData.Url = session.GetUserAuthorizationUrlForToken(requestToken, UriUtility.UrlEncode("qbks2://qbw:docman_oauth_verifier"));               
                
                Bridge.browser(AuthData);                
            }
        }

        private void OpenGrantPageWithWPFBrowser(IOAuthSession session, IToken requestToken)
        {

            AuthData.Url = session.GetUserAuthorizationUrlForToken(requestToken, UriUtility.UrlEncode("callback_oauth_verifier"));
            
            WebBrowserWindow wb = new WebBrowserWindow();
            wb.Navigate(AuthData.Url);
            // ShowDialog blocks until the window closes, so this must run on a WPF UI (STA)
            // thread.
            wb.ShowDialog();

            // With no verifier, nothing is exchanged or stored, and the previous settings remain.
            if (!String.IsNullOrEmpty(wb.Verifier))
            {
                IToken accessToken = OAuthUtils.GetAccessToken(session, requestToken, wb.Verifier);
                Settings.Default.ACCESS_TOKEN = accessToken.Token;
                Settings.Default.ACCESS_TOKEN_SECRET = accessToken.TokenSecret;
                Settings.Default.VERIFIER_CODE = wb.Verifier;
                // Token, secret and verifier are saved together. A failed exchange throws before
                // any of them change.
                OAuthUtils.SaveSettings();
                
            }

        }
        #endregion
    }
}
