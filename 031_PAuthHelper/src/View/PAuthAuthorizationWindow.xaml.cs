using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using ManagedCommon.Utils.Tracing;
using PAuthHelper.Model;
using PAuthHelper.Utils;


namespace PAuthHelper.View
{
    /// <summary>
    /// Interaction logic for PAuthAuthorizationWindow.xaml
    /// </summary>
    public partial class PAuthAuthorizationWindow : Window
    {
        /// <summary>
        /// m_AnimationStarted holds whether the Animation has started or not.
        /// </summary>
        private bool m_AnimationStarted;
        /// <summary>
        /// m_ResponseToken holds the Response token which would be returned to the VELVEREL UI
        /// </summary>
        private StringBuilder m_ResponseToken;
        /// <summary>
        /// m_AuthHeader holds the Authorization HTTP header which contains the scope and service of pauth request.
        /// </summary>
        private string m_AuthHeader = string.Empty;
        /// <summary>
        /// m_PauthOptions holds more helpful options provided by the caller of PAUTH API
        /// </summary>
        private PAUTHOptions m_PauthOptions;
        /// <summary>
        /// m_AuthorizationState holds the authorization state of each individual request
        /// </summary>
        private AuthorizationState m_AuthorizationState;
        

        /// <summary>
        /// PAuthAuthorizationWindow constructor hooks up the browser navigation events
        /// </summary>
        public PAuthAuthorizationWindow()
        {
            this.InitializeComponent();
            // Removing first keeps exactly one subscription of each handler.
            webBrowser.Navigated -= EmbBrowser_Navigated;
            webBrowser.Navigated += EmbBrowser_Navigated;
            webBrowser.Navigating -= EmbBrowser_Navigating;
            webBrowser.Navigating += EmbBrowser_Navigating;
        }

        #region Public methods
        /// <summary>
        /// Navigates to the authorization URI and blocks in ShowDialog until a handler or the user
        /// closes the window. Any exception before that leaves the window unshown and maps to a
        /// state through HandleWebAuthorizationException; unexpected ones become
        /// ErrorLaunchingAuthorizationUI.
        /// </summary>
        public void LaunchPAuthAuthorizationUI(string authHeader, PAUTHOptions pauthOptions
            , StringBuilder responseToken)
        {
            try
            {
                Title = pauthOptions.BrowserWindowTitle;

                m_AnimationStarted = false;
                // Reset per launch. Window_Closing keeps only AuthorizationComplete,
                // UserDeniedAuthorization and AuthorizationFailed, so Initalized turns into a
                // cancel when the window closes.
                PAuthAuthorizationState = AuthorizationState.Initalized;

                m_AuthHeader = authHeader;
                m_ResponseToken = responseToken;
                m_PauthOptions = pauthOptions;

                Helper.IsInternetConnectionAvailable();

                string uri = PAUTHelper.GetAuthorizationURI(m_AuthHeader, m_PauthOptions);
                // Navigation is requested before ShowDialog; the progress overlay starts from
                // Navigating, not here.
                webBrowser.Navigate(uri);
                //Show the window
                ShowDialog();
            }
            catch (AuthorizationException authException)
            {
                StopAnimation();
                this.Visibility = Visibility.Hidden;
                PAuthAuthorizationState = Helper.HandleWebAuthorizationException(authException);
            }
            catch (Exception ex)
            {
                StopAnimation();
                this.Visibility = Visibility.Hidden;
                TraceMessage.Error("PAuthAuthorizationWindow.LaunchPAuthAuthorizationUI Exception: " + ex.ToString());
                AuthorizationException exception = new AuthorizationException { ErrorCode = AuthorizationErrorCode.ErrorLaunchingAuthorizationUI };
                PAuthAuthorizationState = Helper.HandleWebAuthorizationException(exception);
            }
        }

        /// <summary>
        /// PAuthAuthorizationState holds the pauth authorization state.
        /// </summary>
        public AuthorizationState PAuthAuthorizationState
        {
            get { return m_AuthorizationState; }
            set { m_AuthorizationState = value; }
        }
        #endregion

        #region Private methods
        private void StartAnimation()
        {
            // The flag makes repeated Navigating events a no-op while the overlay is already
            // showing.
            if (m_AnimationStarted == false)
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

        #region IE Browser related methods

        private void EmbBrowser_Navigating(object sender, NavigatingCancelEventArgs args)
        {
            StartAnimation();
            // If user has already denied authorization then skip further processing.
            if (PAuthAuthorizationState == AuthorizationState.UserDeniedAuthorization)
            {
                return;
            }

            try
            {
                Helper.IsInternetConnectionAvailable();

                // Scheme, host, port and path of the URI must equal RedirectURL. A redirect
                // carrying neither a token nor an error is ignored and the page stays open.
                if (args != null && args.Uri != null && Uri.Compare(args.Uri, new Uri(m_PauthOptions.RedirectURL), UriComponents.SchemeAndServer | UriComponents.Path, UriFormat.SafeUnescaped, StringComparison.Ordinal) == 0)
                {
                    // Parse the query of the redirect URI
                    NameValueCollection nameValue = HttpUtility.ParseQueryString(args.Uri.Query);

                    //If a response nonce was returned, then get the Response token back for CSTS token request
                    if (!string.IsNullOrEmpty(nameValue["response_token"]))
                    {
                        // A token wins over any error in the same query. The state is set before
                        // Close so Window_Closing keeps it.
                        PAuthAuthorizationState = AuthorizationState.AuthorizationComplete;
                        // ParseQueryString has already URL-decoded the value; repeated keys arrive
                        // comma-joined, e.g. response_token=a&response_token=b appends "a,b".
                        m_ResponseToken.Append(nameValue["response_token"]);

                        Close();
                        StopAnimation();
                    }
                    // Check for authorization denial state or for invalid scope or error.
                    else if (nameValue["error"] == "access_denied" || nameValue["error_code"] == "access_denied") // Denied access
                    {
                        // Exact, case-sensitive match on either key; set before Close so
                        // Window_Closing does not turn it into a cancel.
                        PAuthAuthorizationState = AuthorizationState.UserDeniedAuthorization;

                        Close();
                        StopAnimation();
                    }
                    // Check for error code or invalid scope or similar condition.
                    else if (!string.IsNullOrEmpty(nameValue["error"]) || !string.IsNullOrEmpty(nameValue["error_code"]))
                    {
                        TraceMessage.Error("PAuthAuthorizationWindow.EmbBrowser_Navigating Error in callback: " + nameValue.ToString());
                        // Caught below, so the state comes from HandleWebAuthorizationException
                        // with ErrorInCallback.
                        throw new AuthorizationException { ErrorCode = AuthorizationErrorCode.ErrorInCallback };
                    }
                }
            }
            catch (AuthorizationException authException)
            {
                StopAnimation();
                // Hidden, not closed. The mapped state survives a later Close only if it is
                // AuthorizationFailed, AuthorizationComplete or UserDeniedAuthorization.
                this.Visibility = Visibility.Hidden;
                PAuthAuthorizationState = Helper.HandleWebAuthorizationException(authException);
            }
            catch (Exception ex)
            {
                StopAnimation();
                this.Visibility = Visibility.Hidden;
                TraceMessage.Error("PAuthAuthorizationWindow.EmbBrowser_Navigating Exception: " + ex.ToString());
                // Anything unexpected, including a parse failure, is reported as ErrorInCallback.
                AuthorizationException exception = new AuthorizationException { ErrorCode = AuthorizationErrorCode.ErrorInCallback };
                PAuthAuthorizationState = Helper.HandleWebAuthorizationException(exception);
            }
        }

        private void EmbBrowser_Navigated(object sender, NavigationEventArgs args)
        {
            StopAnimation();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // If user has already denied authorization or  has already been authorized or if the State is failed then don't update state
            if (PAuthAuthorizationState == AuthorizationState.AuthorizationComplete
                || PAuthAuthorizationState == AuthorizationState.UserDeniedAuthorization
                || PAuthAuthorizationState == AuthorizationState.AuthorizationFailed)
            {
                return;
            }

            // User cancelled PAuth Authorization window by closing the window.
            PAuthAuthorizationState = AuthorizationState.UserCancelledAuthorizationWindow;
        }
        #endregion
    }
}
