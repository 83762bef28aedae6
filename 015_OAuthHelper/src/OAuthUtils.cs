using System;
using System.Linq;
using System.Net;
using System.IO;
using OAuthHelper.Properties;
using DevDefined.OAuth;
using DevDefined.OAuth.Consumer;
using DevDefined.OAuth.Framework;
using Intuit.Platform.Client.Core;
using Intuit.Platform.Client.OAuth;

namespace OAuthHelper
{
    /// <summary>
    /// Static helpers for the OAuth 1.0 handshake and for signing requests. The consumer key and
    /// secret always come from Settings, even for RTB. Only the endpoint URLs switch with the
    /// environment.
    /// </summary>
    public class OAuthUtils
    {
        
        /// <summary>
        /// When using consumerless authorization, a consumerKey and consumerSecret must first be 
        /// created for application. Consumer keys and secrets for each 3rd party application are 
        /// unique and created with a parent key. When authorizing with Workplace, 
        /// Consumer Key and secret are required to generate a request token. If a parent key 
        /// is valid and application keys and secrets are created, this method calls Workplace 
        /// and updates the consumer key and secret in the user settings xml file.
        /// </summary>
        /// <param name="environ">Environment whose dynamic key URL is used.</param>
        /// <param name="parentConsumerKey">Parent key assigned to the your company.</param>
        public static void GetDynamicConsumerKeyAndSecret(OAuthEnvironment environ, string parentConsumerKey)
        { 
            
            // An empty or null parent key makes this a silent no-op, and the stored consumer key
            // stays as it was.
            if (!String.IsNullOrEmpty(parentConsumerKey))
            {
                try
                {
                    string url = string.Empty;
                    // Any environment other than RTB uses the production URL. The parent key is
                    // appended unescaped to a base URL that ends in "appToken=".
                    if (environ == OAuthEnvironment.RTB)
                    {
                        url= RtbSettings.Default.URL_DYNAMIC_KEY + parentConsumerKey;
                    }
                    else
                    {
                        url = Settings.Default.URL_DYNAMIC_KEY + parentConsumerKey;
                    }
                    
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                    request.Method = "GET";
                    request.ContentType = "application/xml";

                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                    using (Stream responseStream = response.GetResponseStream())
                    {
                        // Read the bytes in responseStream and copy them to content.                            
                        using (StreamReader reader = new StreamReader(responseStream))
                        {
                            // Read the content.
                            string responseFromServer = reader.ReadToEnd();

                            // Store new consumer key and secret in settings.
                            string parseMe = responseFromServer;

                            // The names are crossed twice. The callee's first out parameter is the
                            // secret, but it lands in consumerKey here, and the assignments below
                            // cross them back. The second pair's value goes to CONSUMER_KEY and
                            // the first pair's to CONSUMER_SECRET. Changing either side alone
                            // swaps them.
                            string consumerSecret;
                            string consumerKey = null;
                            OAuthUtils.GetConsumerKeyAndSecret(parseMe, out consumerKey, out consumerSecret);
                            // These values are not saved here. They reach disk only when
                            // SaveSettings is next called.
                            Settings.Default.CONSUMER_KEY = consumerSecret;
                            Settings.Default.CONSUMER_SECRET = consumerKey;

                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }

        }

        /// <summary>
        /// Makes a network call for a request token. The returned session holds the consumer
        /// context and endpoints that the exchange needs, so pass this same session to
        /// GetAccessToken.
        /// </summary>
        public static DevDefined.OAuth.Consumer.IOAuthSession GetRequestToken(OAuthEnvironment environ, out IToken requestToken)
        {
            IOAuthSession session = CreateSession(environ);
            requestToken = session.GetRequestToken();
            return session;
        }

        public static IToken GetAccessToken(IOAuthSession session, IToken requestToken, string verifierCode)
        {
            // An empty verifier throws before any network call is made.
            if (!String.IsNullOrEmpty(verifierCode))
            {
                IToken accessToken = session.ExchangeRequestTokenForAccessToken(requestToken, verifierCode);
                string token = accessToken.Token;
                string tokenSecret = accessToken.TokenSecret;
                return accessToken;
            }
            else
            {
                throw new Exception("Missing or invalid Verifier Code");
            }
        }

        /// <summary>
        /// Grant permission for desktop application to access Workplace data. This method
        /// launches user's default Windows Browser to load grant page. It is displayed in a 
        /// tab or new browser window.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="requestToken"></param>
        public static void OpenGrantPageWithDefaultBrowser(IOAuthSession session, IToken requestToken)
        {
            System.Diagnostics.Process.Start(session.GetUserAuthorizationUrlForToken(requestToken));
        }

       /// <summary>
       /// Applications communicate with Workplace during the handshake process by signing 
       /// the request with a Signature, a set of token, and other parameters specific to 
       /// making the request. Each request must be assembled in a certain way to ensure 
       /// it is valid. The OAuthManager calls OAuthUtils.GenerateOAuthAuthorizationHeader
       /// which handles creating the string of characters that identifies your application
       /// and indicates changes are allowed to be made on behalf of the 
       /// current user of the application.
       /// </summary>
       /// <param name="environ"></param>
       /// <param name="accessToken"></param>
       /// <param name="url"></param>
       /// <returns></returns>
        public static string GenerateOAuthAuthorizationHeader(OAuthEnvironment environ, IToken accessToken, string url)
        {
            IOAuthSession session = CreateSession(environ);

            // Only Token and TokenSecret of the passed token are used. The consumer key is taken
            // from Settings.
            session.AccessToken = new TokenBase()
             {
                 Token = accessToken.Token,
                 ConsumerKey = Settings.Default.CONSUMER_KEY,
                 TokenSecret = accessToken.TokenSecret
             };
            // Puts the OAuth parameters in the Authorization header rather than in the query or
            // body.
            session.ConsumerContext.UseHeaderForOAuthParameters = true;

            // OAuth 1.0 signs the HTTP method and URL, so this header is valid only for a POST to
            // exactly this URL.
            IConsumerRequest cr = session.Request().Post().ForUrl(url).SignWithToken();
            string authorizationHeaders = cr.Context.GenerateOAuthParametersForHeader();

            return authorizationHeaders;
        }

        public static string GenerateOAuthUriWithQueryParams(OAuthEnvironment environ, IToken accessToken, string url)
        {
            IOAuthSession session = CreateSession(environ);

            session.AccessToken = new TokenBase()
            {
                Token = accessToken.Token,
                ConsumerKey = Settings.Default.CONSUMER_KEY,
                TokenSecret = accessToken.TokenSecret
            };

            // Signed as GET, so the returned URI is valid only for a GET. The signature and OAuth
            // parameters travel in its query string.
            IConsumerRequest cr = session.Request().Get().ForUrl(url).SignWithToken();
            Uri authorizationHeaders = cr.Context.GenerateUri();

            return authorizationHeaders.AbsoluteUri;
        }
        
        public static void SaveSettings()
        {
            Settings.Default.Save();
        }

        /// <summary>
        /// Any value other than RTB yields the production URLs.
        /// </summary>
        public static IOAuthUrls GetOAuthUrls(OAuthEnvironment environ)
        {
            IOAuthUrls oAuthURL = null;
            if (environ == OAuthEnvironment.RTB)
            {
                oAuthURL = new RtbWorkplaceOAuthUrls();
            }
            else
            {
                oAuthURL = new ProductionWorkplaceOAuthUrls();
            }
            return oAuthURL;
        }

        public static IPlatformHost GetSecurePlatformHost(OAuthEnvironment environ)
        {
            IPlatformHost platfromHost = null;
            if (environ == OAuthEnvironment.RTB)
            {
                platfromHost = RtbWorkplaceHost.RtbWorkplaceSecure;
            }
            else
            {
                platfromHost = PlatformHost.WorkPlaceSecure;
            }
            return platfromHost;
        }

        public static IPlatformHost GetUnsecurePlatformHost(OAuthEnvironment environ)
        {
            IPlatformHost platfromHost = null;
            if (environ == OAuthEnvironment.RTB)
            {
                platfromHost = RtbWorkplaceHost.RtbWorkplaceUnsecure;
            }
            else
            {
                platfromHost = PlatformHost.WorkPlaceNonSecure;
            }
            return platfromHost;
        }

        #region Support Methods

        /// <summary>
        /// Internal method which creates a new OAUth Session for Workplace using Settings 
        /// values.
        /// </summary>
        /// <returns></returns>
        internal static IOAuthSession CreateSession(OAuthEnvironment environ)
        {
            // These values are read at call time, so the consumer key and secret must be stored
            // before a session is created.
            IOAuthConsumerContext context = new OAuthConsumerContext()
                                                {
                                                    ConsumerKey = Settings.Default.CONSUMER_KEY,
                                                    ConsumerSecret = Settings.Default.CONSUMER_SECRET,
                                                    SignatureMethod = "HMAC-SHA1"
                                                };

            IOAuthSession session = null;
            
            if (environ == OAuthEnvironment.RTB)
            {
                session = new OAuthSession(context,
                                                  RtbSettings.Default.URL_REQUEST_TOKEN,
                                                  RtbSettings.Default.URL_AUTHORIZE_REQUEST,
                                                  RtbSettings.Default.URL_ACCESS_TOKEN);
            }
            else
            {
                session = new OAuthSession(context,
                                              Settings.Default.URL_REQUEST_TOKEN,
                                              Settings.Default.URL_AUTHORIZE_REQUEST,
                                              Settings.Default.URL_ACCESS_TOKEN);
            }

            return session;
        }

        /// <summary>
        /// Parses string returned from IdSets API Dynamic Key retrieving method, 
        /// GetDynamicConsumerKeyAndSecret, into two values. In a url string containing 
        /// multiple name-value parameters, the & and = characters are used to mark 
        /// a separation.
        /// </summary>
        /// <param name="parseMe">String returned from IdSets API</param>
        /// <param name="consumerSecret">Output parameter</param>
        /// <param name="consumerKey">Output Parameter</param>
        internal static void GetConsumerKeyAndSecret(string parseMe, out string consumerSecret, out string consumerKey)
        {
            //oauth_token_secret=<secret>&oauth_token=<token>
            string[] AmpersandSplit = parseMe.Split('&');
            // Pairs are taken by position, not by name, so the first pair must hold the secret and
            // the second the token. Fewer than two pairs, or a pair without '=', throws
            // IndexOutOfRangeException. For example, "oauth_token_secret=S&oauth_token=T" gives
            // consumerSecret "S" and consumerKey "T". A value that itself contains '=' is cut off
            // at that sign.
            string[] EqualSignSplitA = AmpersandSplit[0].Split('=');
            string[] EqualSignSplitB = AmpersandSplit[1].Split('=');

            consumerSecret = EqualSignSplitA[1];
            consumerKey = EqualSignSplitB[1];
        }

        #endregion
    }
}
