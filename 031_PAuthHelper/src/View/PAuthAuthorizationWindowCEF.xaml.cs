using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using CefSharp;
using ManagedCommon.Utils.CEF;
using ManagedCommon.Utils.Tracing;
using PAuthHelper.Model;
using PAuthHelper.Utils;

namespace PAuthHelper.View
{
    /// <summary>
    /// Interaction logic for PAuthAuthorizationWindowCEF.xaml
    /// </summary>
    public partial class PAuthAuthorizationWindowCEF : Window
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
        /// PAuthAuthorizationWindowCEF constructor hooks up the frame load event
        /// </summary>
        public PAuthAuthorizationWindowCEF()
        {
            this.InitializeComponent();
            // Removing first keeps a single subscription.
            webBrowser.FrameLoadStart -= FrameLoad_Started;
            webBrowser.FrameLoadStart += FrameLoad_Started;        
        }

        #region Public methods

        /// <summary>
        /// This method initializes CEF
        /// </summary>
        public static void Init()
        {
            // Must run before a window is constructed, because its InitializeComponent creates the
            // ChromiumWebBrowser.
            CefInitialization.InitializeCef();
        }

        /// <summary>
        /// This method launches the pauth authorization UI
        /// </summary>
        /// <param name="authHeader"></param>
        /// <param name="pauthOptions"></param>
        /// <param name="responseToken"></param>
        public void LaunchPAuthAuthorizationUI(string authHeader, PAUTHOptions pauthOptions
            , StringBuilder responseToken)
        {
            // Same flow as the legacy window, except the overlay starts here and the first
            // FrameLoadStart, not a completed load, stops it.
            try
            {
                Title = pauthOptions.BrowserWindowTitle;

                m_AnimationStarted = false;
                PAuthAuthorizationState = AuthorizationState.Initalized;

                m_AuthHeader = authHeader;
                m_ResponseToken = responseToken;
                m_PauthOptions = pauthOptions;

                Helper.IsInternetConnectionAvailable();

                string uri = PAUTHelper.GetAuthorizationURI(m_AuthHeader, m_PauthOptions);
                // Setting Address starts loading; the window is shown only afterwards in
                // ShowDialog.
                webBrowser.Address = uri;
                StartAnimation();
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
        /// PAuthAuthorizationState holds the pauth AuthorizationState.
        /// </summary>
        public AuthorizationState PAuthAuthorizationState
        {
            get { return m_AuthorizationState; }
            set { m_AuthorizationState = value; }
        }
        #endregion

        #region Private and Internal methods

        /// <summary>
        /// This method starts the loading animation
        /// </summary>
        private void StartAnimation()
        {
            if (m_AnimationStarted == false)
            {
                // Dispatcher.Invoke runs synchronously on the UI thread, because FrameLoadStart is
                // raised on a CefSharp thread, not the WPF dispatcher.
                this.Dispatcher.Invoke(() =>
                {
                    webBrowser.Visibility = Visibility.Hidden;
                    progressGifImage.StartAnimation();
                    progressGifImage.Visibility = Visibility.Visible;
                    m_AnimationStarted = true;
                });
            }
        }

        /// <summary>
        /// This method stops the loading animation
        /// </summary>
        public void StopAnimation()
        {
            if (m_AnimationStarted)
            {
                this.Dispatcher.Invoke(() =>
                {
                    webBrowser.Visibility = Visibility.Visible;
                    progressGifImage.StopAnimation();
                    progressGifImage.Visibility = Visibility.Hidden;
                    m_AnimationStarted = false;
                });
            }
        }

        /// <summary>
        /// This method gets called when a frame starts loading.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void FrameLoad_Started(object sender, FrameLoadStartEventArgs args)
        {
            // Raised for every frame, subframes included, so each URL is checked. Stopping first
            // removes the overlay as soon as any frame starts loading.
            StopAnimation();
            try
            {
                Helper.IsInternetConnectionAvailable();

                // Scheme, host, port and path of the frame URL must equal RedirectURL. Unlike the legacy
                // window, a matching URL with neither a token nor a denial goes to the else branch
                // and fails.
                if (args.Frame != null && args.Frame.Url != null && IsRedirectUrl(args.Frame.Url))
                {
                    // Parse the query of the redirect URI
                    Uri uri = new Uri(args.Frame.Url);
                    // Values are URL-decoded; a missing key reads as null and repeated keys come
                    // back comma-joined, e.g. response_token=a&response_token=b gives "a,b". A URL
                    // that Uri cannot parse throws and ends as ErrorInCallback.
                    NameValueCollection nameValue = HttpUtility.ParseQueryString(uri.Query);

                    //If a response nonce was returned, then get the Response token back for CSTS token request
                    if (!string.IsNullOrEmpty(nameValue["response_token"]))
                    {
                        // Set before Close so Window_Closing keeps it; a token wins over any error
                        // in the same query.
                        PAuthAuthorizationState = AuthorizationState.AuthorizationComplete;
                        m_ResponseToken.Append(nameValue["response_token"]);
                        // Invoke waits for Close, so Window_Closing runs with the state just set.
                        this.Dispatcher.Invoke(() =>
                        {
                            Close();
                        });
                    }
                    // Check for authorization denial state or for invalid scope or error.
                    else if (nameValue["error"] == "access_denied" || nameValue["error_code"] == "access_denied") // Denied access
                    {
                        // Exact, case-sensitive match on either key.
                        PAuthAuthorizationState = AuthorizationState.UserDeniedAuthorization;
                        TraceMessage.Error("PAuthAuthorizationWindow.EmbBrowser_Navigating Error in callback: " + "UserDeniedAuthorization");
                        this.Dispatcher.Invoke(() =>
                        {
                            Close();
                        });
                    }
                    // Check for error code or invalid scope or similar condition.
                    else
                    {
                        TraceMessage.Error("PAuthAuthorizationWindow.EmbBrowser_Navigating Error in callback: " + nameValue.ToString());
                        // Caught below and mapped through HandleWebAuthorizationException.
                        throw new AuthorizationException { ErrorCode = AuthorizationErrorCode.ErrorInCallback };
                    }
                }
            }
            catch (AuthorizationException authException)
            {
                // Only hides the window; the animation was already stopped on entry. The mapped
                // state survives a later Close only if it is AuthorizationFailed,
                // AuthorizationComplete or UserDeniedAuthorization.
                this.Dispatcher.Invoke(() =>
                {
                    this.Visibility = Visibility.Hidden;
                });
                PAuthAuthorizationState = Helper.HandleWebAuthorizationException(authException);
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(() =>
                {
                    this.Visibility = Visibility.Hidden;
                });
                TraceMessage.Error("PAuthAuthorizationWindow.EmbBrowser_Navigating Exception: " + ex.ToString());
                AuthorizationException exception = new AuthorizationException { ErrorCode = AuthorizationErrorCode.ErrorInCallback };
                PAuthAuthorizationState = Helper.HandleWebAuthorizationException(exception);
            }
        }

        /// <summary>
        /// Returns whether the URL has the same scheme, host, port and path as RedirectURL.
        /// </summary>
        private bool IsRedirectUrl(string url)
        {
            Uri frameUri, redirectUri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out frameUri)
                || !Uri.TryCreate(m_PauthOptions.RedirectURL, UriKind.Absolute, out redirectUri))
            {
                return false;
            }
            return Uri.Compare(frameUri, redirectUri, UriComponents.SchemeAndServer | UriComponents.Path,
                UriFormat.SafeUnescaped, StringComparison.Ordinal) == 0;
        }

        /// <summary>
        /// This method gets called when the window closes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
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


        /// <summary>
        /// This method cleans up resources
        /// </summary>
        public void CleanUp()
        {
            // The browser is disposed only after the window is closed. The caller reads the state
            // after this returns, so a change made by Window_Closing is included.
            Close();
            webBrowser.Dispose();
        }
        #endregion
    }
}
