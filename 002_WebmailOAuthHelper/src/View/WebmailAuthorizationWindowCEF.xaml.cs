/*
 * Runs the same webmail authorization flow as the WebBrowser-based window, but inside a CefSharp
 * Chromium browser. The static Init sets CEF up before a window is built.
 * LaunchWebmailAuthorizationUI then stores the header, options and caller builders, points the
 * browser at the URI from PAUTHelper, shows the progress image and blocks in ShowDialog.
 * FrameLoadStart events, which can arrive off the WPF dispatcher thread, drive the rest, with
 * window changes marshalled through Dispatcher.Invoke. WebmailAuthorizationState carries the
 * outcome, and CleanUp closes the window and disposes the browser once the caller is done.
 */
using WebmailOAuthHelper.Model;
using WebmailOAuthHelper.Utils;
using ManagedCommon.Utils.Tracing;
using ManagedCommon.Utils.RegAccess;
using ManagedCommon.Utils.CEF;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Web;
using CefSharp.Wpf;
using CefSharp;
using System.Text;
using Newtonsoft.Json.Linq;

namespace WebmailOAuthHelper.View
{
    /// <summary>
    /// Interaction logic for WebmailAuthorizationWindowCEF.xaml
    /// </summary>
    public partial class WebmailAuthorizationWindowCEF : Window
    {
        #region private data

        /// <summary>
        /// True while the progress image covers the browser. It is read outside Dispatcher.Invoke
        /// but changed only inside it, on the dispatcher thread.
        /// </summary>
        private bool m_AnimationStarted = false;

        private string m_AuthHeader = string.Empty;
        /// <summary>
        /// Caller-owned out-parameter builders. The email builder also supplies the address used in
        /// the login URL, and both are replaced only after a full token exchange succeeds.
        /// </summary>
        private StringBuilder m_EmailID;
        private StringBuilder m_PauthToken;
        private PAUTHOptions m_PauthOptions;
        private AuthorizationState m_AuthorizationState;

        #endregion

        #region Constructor

        public WebmailAuthorizationWindowCEF()
        {
            InitializeComponent();

            // Only FrameLoadStart is handled. It both hides the progress image and detects the
            // redirect, so no completion handler is needed to reveal the browser.
            webBrowser.FrameLoadStart -= FrameLoad_Started;
            webBrowser.FrameLoadStart += FrameLoad_Started;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The caller runs this before constructing a window, so CEF is set up before the browser
        /// control in the XAML is created.
        /// </summary>
        public static void Init()
        {
            CefInitialization.InitializeCef();
        }

        /// <summary>
        /// This method will be called to launch the UI which will embed a Chromium browser to complete the authorization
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

                // The return value is not used; only an exception raised here changes the flow.
                Helper.IsInternetConnectionAvailable();
                // The email builder's current text is passed in, so an address the caller filled
                // in beforehand shapes the login URL.
                string url = PAUTHelper.GetAuthorizationURI(m_AuthHeader, m_PauthOptions, m_EmailID.ToString());
                // Setting Address starts the load asynchronously. No event shows the progress
                // image for this first load, so it is started here, and the first FrameLoadStart
                // hides it again.
                webBrowser.Address = url;

                // Start animation here
                StartAnimation(); 

                // Blocks until Close is called from the frame handler or the user closes the
                // window; by then the state is final.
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
                // Any other exception is logged and wrapped as ErrorLaunchingAuthorizationUI, so
                // Helper only ever sees an AuthorizationException.
                TraceMessage.Error("WebmailAuthorizationWindow.LaunchWebmailAuthorizationUI Exception: " + ex.ToString());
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

        private void StartAnimation()
        {
            if (!m_AnimationStarted)
            {
                // Invoke lets this run from the browser's event thread; when called on the
                // dispatcher thread itself, Invoke runs the lambda directly.
                this.Dispatcher.Invoke(() =>
                {
                    webBrowser.Visibility = Visibility.Hidden;

                    progressGifImage.StartAnimation();
                    progressGifImage.Visibility = Visibility.Visible;

                    // Set inside the lambda, so the flag flips only after the visibility change
                    // has been made.
                    m_AnimationStarted = true;
                });
            }
        }

        public void StopAnimation()
        {
            if (m_AnimationStarted)
            {
                // Same marshalling as StartAnimation; the flag clears only after the browser is
                // visible again.
                this.Dispatcher.Invoke(() =>
                {
                    webBrowser.Visibility = Visibility.Visible;

                    progressGifImage.StopAnimation();
                    progressGifImage.Visibility = Visibility.Hidden;

                    m_AnimationStarted = false;
                });
            }
        }

        #endregion

        #region web browser wrapper event handlers

        /// <summary>
        /// Handles the start of every frame load, sub-frames included. The progress image is hidden
        /// first and shown again only while a frame is at the redirect URL, whose query is then
        /// parsed for a token or an error.
        /// </summary>
        private void FrameLoad_Started(object sender, FrameLoadStartEventArgs args)
        {
            //Stop the animation here. We are going to set the webbrowser to visisble if
            //it navigates away from the call back
            StopAnimation();

            // The return value of the connection check is not used; only a thrown exception
            // changes the flow.
            try
            {
                // check if internet is available
                Helper.IsInternetConnectionAvailable();

                // Each frame's URL is checked; scheme, host, port and path must equal RedirectURL.
                if ((args.Frame != null) &&(args.Frame.Url != null) && IsRedirectUrl(args.Frame.Url))
                {
                    //Start the animation while we are in the redirect url (it will stop when we navigate away)
                    StartAnimation();
                    // Built only after IsRedirectUrl has parsed the same string as absolute, so
                    // this constructor gets a valid URL.
                    Uri uri = new Uri(args.Frame.Url);

                    // A parameter name that is missing reads as null.
                    NameValueCollection nvc = HttpUtility.ParseQueryString(uri.Query);
                    // The token is checked first. Here a redirect with neither a token nor
                    // access_denied always falls into the error branch below, where the WebBrowser
                    // window lets it pass.
                    if (!String.IsNullOrEmpty(nvc["response_token"]))
                    {
                        WebmailAuthorizationState = AuthorizationState.ProcessingTokens;
                        // Runs on the thread that raised the event, so the HTTP calls are not made
                        // through the dispatcher. If it throws, the Close below is skipped.
                        GetPAUTTokens(nvc["response_token"]);

                        // Close must run on the dispatcher thread. The state is already
                        // AuthorizationComplete, so Window_Closing keeps it.
                        this.Dispatcher.Invoke(() =>
                        {
                            Close();
                        });
                        
                        StopAnimation();
                    }
                    else if ((nvc["error"] == "access_denied") || (nvc["error_code"] == "access_denied"))
                    {
                        //This is when user denies authorization
                        WebmailAuthorizationState = AuthorizationState.UserDeniedAuthorization;
                        // The denial is recorded before closing, so Window_Closing does not
                        // rewrite it as a cancellation.
                        this.Dispatcher.Invoke(() =>
                        {
                            Close();
                        });

                        StopAnimation();
                    }
                    else
                    {
                        // Covers any other error value and also a redirect with no recognised
                        // parameter; the throw lands in the AuthorizationException catch.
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
                // The window is hidden rather than closed, leaving the state as Helper sets it.
                StopAnimation();
                this.Dispatcher.Invoke(() =>
                {
                    this.Visibility = Visibility.Hidden;
                });

                WebmailAuthorizationState = Helper.HandleWebAuthorizationException(ex);
            }
            catch (Exception ex)
            {
                StopAnimation();
                this.Dispatcher.Invoke(() =>
                {
                    this.Visibility = Visibility.Hidden;
                });

                // Any unexpected failure is logged and reported as ErrorInCallback.
                TraceMessage.Error("WebmailAuthorizationWindow.EmbBrowser_Navigating Exception: " + ex.ToString());
                AuthorizationException authEx = new AuthorizationException()
                {
                    ErrorCode = AuthorizationErrorCode.ErrorInCallback
                };

                WebmailAuthorizationState = Helper.HandleWebAuthorizationException(authEx);
            }
        }

        /// <summary>
        /// Exchanges the response token in three steps: a GET to PAUTH_TOKEN_URL, which yields the
        /// first partnerAuthTokenId; an access token from PAUTHelper; then the email from Helper.
        /// The builders change only after all three succeed.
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
                // This Add overload takes a whole "Name: value" header line.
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
                        // and the general catch wraps it.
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
                // AuthorizationExceptions pass up unchanged, WebExceptions are mapped by Helper,
                // and everything else is logged and wrapped.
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
        /// Returns whether the URL has the same scheme, host, port and path as RedirectURL.
        /// </summary>
        private bool IsRedirectUrl(string url)
        {
            // TryCreate returns false instead of throwing, so a malformed frame URL or RedirectURL
            // just fails the match. The query is not compared, so RedirectURL followed by
            // "?response_token=x" still matches.
            Uri frameUri, redirectUri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out frameUri)
                || !Uri.TryCreate(m_PauthOptions.RedirectURL, UriKind.Absolute, out redirectUri))
            {
                return false;
            }
            return Uri.Compare(frameUri, redirectUri, UriComponents.SchemeAndServer | UriComponents.Path,
                UriFormat.SafeUnescaped, StringComparison.Ordinal) == 0;
        }

        #endregion

        #region Window events

        /// <summary>
        /// Runs on every close. Final states set before Close are kept, and any other state becomes
        /// UserCancelledAuthorizationWindow.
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

        /// <summary>
        /// Called by the owner after the launch returns. The browser is disposed, so the instance
        /// cannot be used afterwards.
        /// </summary>
        public void CleanUp()
        {
            Close();
            webBrowser.Dispose();
        }

        #endregion

        #endregion

        #region Public properties

        /// <summary>
        /// Written from the browser's event thread and read by the caller after ShowDialog returns.
        /// </summary>
        public AuthorizationState WebmailAuthorizationState
        {
            get { return m_AuthorizationState; }
            set { m_AuthorizationState = value; }
        }
        
        #endregion

    }
}
