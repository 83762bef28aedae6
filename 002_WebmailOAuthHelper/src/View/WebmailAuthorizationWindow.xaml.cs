/*
 * Runs a webmail authorization in a modal WPF window that hosts the WebBrowser control, and
 * returns the outcome through caller-supplied builders and a state property.
 * LaunchWebmailAuthorizationUI stores the header, options and builders, navigates to the URI built
 * by PAUTHelper and blocks in ShowDialog. Each Navigating event shows a progress image and checks
 * whether the target matches RedirectURL. A response_token there triggers an HTTP token fetch and
 * an email lookup, after which the window closes. Failures become AuthorizationExceptions, which
 * Helper maps to WebmailAuthorizationState, and Window_Closing turns any non-final state into a
 * user cancellation.
 */
using WebmailOAuthHelper.Model;
using WebmailOAuthHelper.Utils;
using ManagedCommon.Utils.Tracing;
using ManagedCommon.Utils.RegAccess;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Web;
using System.Text;
using Newtonsoft.Json.Linq;

namespace WebmailOAuthHelper.View
{
    /// <summary>
    /// Interaction logic for WebmailAuthorizationWindow.xaml
    /// </summary>
    public partial class WebmailAuthorizationWindow : Window
    {
        #region private data

        /// <summary>
        /// True while the browser is hidden behind the progress image; it stops StartAnimation and
        /// StopAnimation from repeating their work when either is called twice in a row.
        /// </summary>
        private bool m_AnimationStarted = false;

        /// <summary>
        /// Raw header line that is passed to PAUTHelper and sent with the token request; it is
        /// replaced on each launch.
        /// </summary>
        private string m_AuthHeader = string.Empty;
        /// <summary>
        /// Caller-owned builders act as out parameters. The email builder's content also feeds the
        /// login URL, and both builders are overwritten only after a full token exchange succeeds.
        /// </summary>
        private StringBuilder m_EmailID;
        private StringBuilder m_PauthToken;
        private PAUTHOptions m_PauthOptions;
        private AuthorizationState m_AuthorizationState;

        #endregion

        #region Constructor

        public WebmailAuthorizationWindow()
        {
            InitializeComponent();

            // On a new instance the removal finds nothing to remove, so the pair leaves exactly
            // one Navigated handler attached.
            webBrowser.Navigated -= EmbBrowser_Navigated;
            webBrowser.Navigated += EmbBrowser_Navigated;

            webBrowser.Navigating -= EmbBrowser_Navigating;
            webBrowser.Navigating += EmbBrowser_Navigating;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// This method will be called to launch the UI which will embed Internet Explorer browser to complete the authorization
        /// process. The access token (PAUTH token) will be part of the httpauthheaders.
        /// </summary>
        public void LaunchWebmailAuthorizationUI(string authHeader, PAUTHOptions pauthOptions, StringBuilder emailId, StringBuilder pauthToken)
        {
            // Both catches hide the window and let Helper map the exception to a final state, so
            // the caller gets a state back rather than an exception.
            try
            {
                // reset this state at the beginning of each launch
                m_AnimationStarted = false;

                // default state
                WebmailAuthorizationState = AuthorizationState.Initalized;

                m_AuthHeader = authHeader;

                // setup out parameters
                m_EmailID = emailId;
                m_PauthToken = pauthToken;

                m_PauthOptions = pauthOptions;

                // The return value is not used; only an exception raised here changes the flow,
                // and it lands in one of the catches below.
                Helper.IsInternetConnectionAvailable();

                // The email builder's current text is passed in, so an address the caller filled
                // in beforehand shapes the login URL.
                string loginUrl = PAUTHelper.GetAuthorizationURI(m_AuthHeader, m_PauthOptions, m_EmailID.ToString());

                // Navigation starts before the window is shown. ShowDialog then blocks until the
                // window closes, and the navigation handlers that run meanwhile set the state the
                // caller reads afterwards.
                webBrowser.Navigate(loginUrl);

                this.ShowDialog();
            }
            catch (AuthorizationException ex)
            {
                StopAnimation();
                this.Visibility = Visibility.Hidden;
                WebmailAuthorizationState = Helper.HandleWebAuthorizationException(ex);
            }
            catch (Exception ex)
            {
                StopAnimation();
                this.Visibility = Visibility.Hidden;
                TraceMessage.Error("WebmailAuthorizationWindow.LaunchWebmailAuthorizationUI Exception: " + ex.ToString());
                // Any other exception is logged and wrapped as ErrorLaunchingAuthorizationUI, so
                // Helper only ever receives an AuthorizationException.
                AuthorizationException authEx = new AuthorizationException()
                {
                    ErrorCode = AuthorizationErrorCode.ErrorLaunchingAuthorizationUI
                };

                WebmailAuthorizationState = Helper.HandleWebAuthorizationException(authEx);
            }
        }

        #endregion

        #region private methods

        #region animation methods

        /// <summary>
        /// Called from every Navigating event and undone by EmbBrowser_Navigated, so the progress
        /// image covers the browser only while a page is loading.
        /// </summary>
        private void StartAnimation()
        {
            if (!m_AnimationStarted)
            {
                webBrowser.Visibility = Visibility.Hidden;

                progressGifImage.StartAnimation();
                progressGifImage.Visibility = Visibility.Visible;

                m_AnimationStarted = true;
            }
        }

        public void StopAnimation()
        {
            if (m_AnimationStarted)
            {
                webBrowser.Visibility = Visibility.Visible;

                progressGifImage.StopAnimation();
                progressGifImage.Visibility = Visibility.Hidden;

                m_AnimationStarted = false;
            }
        }

        #endregion

        #region web browser wrapper event handlers

        /// <summary>
        /// Every navigation passes through here, and only a URL at RedirectURL is treated
        /// as the OAuth callback.
        /// </summary>
        private void EmbBrowser_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs args)
        {
            // Start animation
            StartAnimation();

            // if user clicked cancel, do not proceed with navigation.
            if (WebmailAuthorizationState == AuthorizationState.UserDeniedAuthorization)
            {
                // After a denial the window is already closing, so later navigations skip the
                // redirect check.
                return;
            }

            // The query is excluded from the comparison, so a callback carrying extra parameters
            // still matches. A RedirectURL that fails to parse makes new Uri throw into the
            // generic catch below.
            try
            {
                // check if internet is available
                Helper.IsInternetConnectionAvailable();

                // Scheme, host, port and path of the URL must equal RedirectURL.
                if ((args != null) && (args.Uri != null) && (Uri.Compare(args.Uri, new Uri(m_PauthOptions.RedirectURL), UriComponents.SchemeAndServer | UriComponents.Path, UriFormat.SafeUnescaped, StringComparison.Ordinal) == 0))
                {
                    // ParseQueryString decodes the query, leading question mark included, into
                    // name/value pairs; a name that is missing reads as null.
                    NameValueCollection nvc = HttpUtility.ParseQueryString(args.Uri.Query);
                    // The checks run in order, so a token wins over any error parameter. If none
                    // of the three names is present, nothing happens and the navigation proceeds.
                    if (!String.IsNullOrEmpty(nvc["response_token"]))
                    {
                        WebmailAuthorizationState = AuthorizationState.ProcessingTokens;
                        // Runs synchronously on the UI thread. If it throws, Close is skipped and
                        // the catches below set the state.
                        GetPAUTTokens(nvc["response_token"]);

                        // The state is already AuthorizationComplete, so Window_Closing leaves it
                        // in place.
                        Close();
                        StopAnimation();
                    }
                    else if ((nvc["error"] == "access_denied") || (nvc["error_code"] == "access_denied"))
                    {
                        //This is when user denies authorization
                        WebmailAuthorizationState = AuthorizationState.UserDeniedAuthorization;
                        // The state is set before Close, which keeps Window_Closing from turning
                        // the denial into a cancellation.
                        Close();
                        StopAnimation();
                    }
                    else if (!String.IsNullOrEmpty(nvc["error"]) || (!String.IsNullOrEmpty(nvc["error_code"])))
                    {
                        // Any other error value is logged and raised here, so it reaches the
                        // AuthorizationException catch below.
                        TraceMessage.Error("WebmailAuthorizationWindow.EmbBrowser_Navigating Error in callback: " + nvc.ToString());
                        throw new AuthorizationException()
                        {
                            ErrorCode = AuthorizationErrorCode.ErrorInCallback
                        };
                    }
                }
            }
            catch (AuthorizationException ex)
            {
                // The window is hidden rather than closed, so Window_Closing does not run and the
                // state stays as Helper sets it.
                StopAnimation();
                this.Visibility = Visibility.Hidden;
                WebmailAuthorizationState = Helper.HandleWebAuthorizationException(ex);
            }
            catch (Exception ex)
            {
                StopAnimation();
                this.Visibility = Visibility.Hidden;
                TraceMessage.Error("WebmailAuthorizationWindow.EmbBrowser_Navigating Exception: " + ex.ToString());
                // Non-authorization failures, such as a bad RedirectURL, are reported as
                // ErrorInCallback.
                AuthorizationException authEx = new AuthorizationException()
                {
                    ErrorCode = AuthorizationErrorCode.ErrorInCallback
                };

                WebmailAuthorizationState = Helper.HandleWebAuthorizationException(authEx);
            }
        }

        /// <summary>
        /// Exchanges the response token for the final results in three steps. A GET to
        /// PAUTH_TOKEN_URL returns JSON whose first partnerAuthTokens entry holds the token id,
        /// PAUTHelper turns that id into an access token, and Helper uses the access token to look
        /// up the user's email. The builders change only after all three steps succeed, so a
        /// failure leaves the caller's input email untouched.
        /// </summary>
        private void GetPAUTTokens(string responseToken)
        {
            try
            {
                // EscapeDataString keeps characters such as '&' or '=' inside the token from
                // splitting the query string.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(String.Format("{0}?response_token={1}", PAUTHOptions.PAUTH_TOKEN_URL, Uri.EscapeDataString(responseToken)));
                request.Method = WebRequestMethods.Http.Get;
                request.Accept = "application/json";
                request.Headers.Add("Cache-Control", "no-cache");
                // This Add overload takes a whole "Name: value" header line, which is the form
                // m_AuthHeader must have.
                request.Headers.Add(m_AuthHeader);
                // 15000 ms caps the wait for the response; 30000 ms caps each read of the response
                // body.
                request.Timeout = 15000;
                request.ReadWriteTimeout = 30000;

                using (WebResponse response = request.GetResponse())
                {
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        var jsonString = reader.ReadToEnd();
                        // If partnerAuthTokens or its first entry is missing, the lookup throws
                        // and the general catch reports it.
                        var token = JObject.Parse(jsonString.ToString())["partnerAuthTokens"][0]["partnerAuthTokenId"];
                        string accessToken = PAUTHelper.GetAccessToken((string)token, m_AuthHeader);
                        string emailId = Helper.GetUserEmailID(m_PauthOptions.EmailType, m_PauthOptions.UserInfoURL, accessToken);
                        //save the returned value to the out param.
                        m_EmailID.Clear();
                        m_EmailID.Append(emailId);
                        m_PauthToken.Clear();
                        m_PauthToken.Append(token);
                        WebmailAuthorizationState = AuthorizationState.AuthorizationComplete;
                    }
                }
            }
            catch (AuthorizationException ex)
            {
                // AuthorizationExceptions from the helpers pass up unchanged, WebExceptions are
                // mapped by Helper, and everything else is logged and wrapped.
                throw ex;
            }
            catch (WebException ex)
            {
                throw Helper.ConvertWebExceptionToAuthorizationException(ex);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("WebmailAuthorizationWindow.GetPAUTTokens Exception: " + ex.ToString());
                throw new AuthorizationException()
                {
                    ErrorCode = AuthorizationErrorCode.ErrorGettingAuthorizationURI
                };
            }
        }

        /// <summary>
        /// Each completed navigation reveals the browser again.
        /// </summary>
        private void EmbBrowser_Navigated(object sender, NavigationEventArgs args)
        {
            StopAnimation();
        }

        #endregion

        #region Window events

        /// <summary>
        /// Runs on every close, including the Close calls in the navigation handler. Final states
        /// set before closing are kept. Any other state, such as Initalized or ProcessingTokens,
        /// means the user closed the window, so it becomes UserCancelledAuthorizationWindow.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if ((WebmailAuthorizationState == AuthorizationState.AuthorizationComplete) ||
                (WebmailAuthorizationState == AuthorizationState.UserDeniedAuthorization) ||
                (WebmailAuthorizationState == AuthorizationState.AuthorizationFailed))
            {
                return;
            }

            WebmailAuthorizationState = AuthorizationState.UserCancelledAuthorizationWindow;
        }

        #endregion

        #endregion

        #region Public properties

        /// <summary>
        /// Read by the caller after LaunchWebmailAuthorizationUI returns; it is a plain field
        /// access with no change notification.
        /// </summary>
        public AuthorizationState WebmailAuthorizationState
        {
            get { return m_AuthorizationState; }
            set { m_AuthorizationState = value; }
        }
        
        #endregion

    }
}
