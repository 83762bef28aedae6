/*
 * Runs a web sign-in in the system browser and waits on a loopback HTTP listener for the redirect
 * that carries the result. LaunchWebmailAuthorizationInSysBrowser stores the caller's header,
 * options and two StringBuilders, picks a browser, builds a redirect URL on a random unused port
 * and shows this window modally. Continue starts a BackgroundWorker whose DoWork opens the
 * listener, launches the authorization URL, turns the redirect's query into a token and an email
 * ID, and sets WebmailAuthorizationState. The completion handler then shows a result window and
 * closes this one. Closing the window any other way marks the state user-cancelled and closes the
 * listener to end the wait.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using WebmailOAuthHelper.Model;
using WebmailOAuthHelper.Utils;

namespace WebmailOAuthHelper.View
{
    /// <summary>
    /// Interaction logic for WebmailAuthorizationWindowSysBrowser.xaml
    /// </summary>
    public partial class WebmailAuthorizationWindowSysBrowser : Window
    {
        /// <summary>
        /// Variables
        /// </summary>
        private string m_AuthHeader = string.Empty;
        private string m_pauthAuthorizationURL = string.Empty;
        /// <summary>
        /// Caller-owned builder; DoWork clears it and writes the signed-in email ID into it, so the
        /// caller reads the result through its own reference.
        /// </summary>
        private StringBuilder m_EmailID;
        /// <summary>
        /// Caller-owned builder that receives the token from the redirect in the same way as
        /// m_EmailID.
        /// </summary>
        private StringBuilder m_PauthToken;
        private PAUTHOptions m_PauthOptions;
        /// <summary>
        /// Set when the default browser is IE, the IE check is not disabled, the OS major version
        /// is 10 and Edge is available; the URL is then opened through the microsoft-edge:
        /// protocol.
        /// </summary>
        private bool m_UseEdgeBrowser = false;
        private AuthorizationState m_AuthorizationState;
        private BackgroundWorker m_primaryBackgroundWorker;
        /// <summary>
        /// Kept so CancelBackgroundWorker, on the UI thread, can close the listener that DoWork is
        /// blocked on.
        /// </summary>
        private HttpListener m_listener;
        /// <summary>
        /// Set just before ShowAuthroizationCompleteMsg closes the window, so OnWindowClose does
        /// not treat that close as a user cancel.
        /// </summary>
        private bool m_closeDialog = false;

        public WebmailAuthorizationWindowSysBrowser()
        {
            InitializeComponent();
        }

        public AuthorizationState WebmailAuthorizationState
        {
            get
            {
                return m_AuthorizationState;
            }

            set
            {
                this.m_AuthorizationState = value;
            }
        }

        /// Setup events for background worker
        private void InitBackgroundWorker()
        {
            // Must run before OnClickContinue calls RunWorkerAsync on this field;
            // LaunchWebmailAuthorizationInSysBrowser does it right before ShowDialog.
            this.m_primaryBackgroundWorker = new BackgroundWorker();
            this.m_primaryBackgroundWorker.DoWork += this.PrimaryBackgroundWorker_DoWork;
            this.m_primaryBackgroundWorker.RunWorkerCompleted += this.PrimaryBackgroundWorker_RunWorkerCompleted;
            // Needed by CancelAsync in CancelBackgroundWorker, which throws
            // InvalidOperationException when cancellation is not supported.
            this.m_primaryBackgroundWorker.WorkerSupportsCancellation = true;
        }

        /// This event will be triggered when backgroundworker is completed
        private void PrimaryBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.Invoke(
            new Action(() =>
            {
                // Passes the state DoWork left; a user-cancelled state makes
                // ShowAuthroizationCompleteMsg do nothing, since the window is already closing.
                this.ShowAuthroizationCompleteMsg(this.WebmailAuthorizationState);
            }));
        }

        /// This event will be triggered while background worker is running
        private void PrimaryBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // HttpListener will be initialize to listen on loopback port
                using (HttpListener listner = new HttpListener())
                {
                    m_listener = listner;
                    listner.Prefixes.Add(m_PauthOptions.RedirectURL);
                    listner.Start();
                    // To launch PAUTH URL in default browser
                    if (m_UseEdgeBrowser)
                    {
                        Process.Start("microsoft-edge:" + m_pauthAuthorizationURL);
                    }
                    else
                    {
                        Process.Start(m_pauthAuthorizationURL);
                    }
                    // Wait for redirect URL
                    HttpListenerContext context = Task.Run(async () =>
                    {
                        return await listner.GetContextAsync();
                    }).Result;
                    // A cancel can arrive after a request has come in; the request is then dropped
                    // and the worker reports cancelled.
                    if (m_primaryBackgroundWorker.CancellationPending || this.WebmailAuthorizationState == AuthorizationState.UserCancelledAuthorizationWindow)
                    {
                        e.Cancel = true;
                        listner.Close();
                        return;
                    }

                    // Grab req and resp objects
                    NameValueCollection callBackResList = context.Request.QueryString; ;
                    HttpListenerResponse response = context.Response;
                    // Page shown in the browser tab, telling the user to go back to the app, then
                    // redirecting after five seconds.
                    string responseString = string.Format("<html><head><meta http-equiv='refresh' content='5;url=https://google.com'></head><body><h3>Please return to FenriVex to continue.</h3></body></html>");
                    byte[] buffer = System.Text.Encoding.UTF8.GetBytes(responseString);
                    // Get response stream and write response to it.
                    response.ContentLength64 = buffer.Length;
                    using (Stream output = response.OutputStream)

                        output.WriteAsync(buffer, 0, buffer.Length).ContinueWith(task2 =>
                        {
                            response.Close();
                            listner.Close();
                        }).Wait();

                    // Three outcomes: a response_token leads to the token exchange, access_denied
                    // in error or error_code means the user refused, and anything else is a
                    // failure.
                    if (!string.IsNullOrEmpty(callBackResList["response_token"]))
                    {
                        // Retrieve response_token: required for all pauth workflows
                        string pauthToken = PAUTHelper.GetPAUTTokens(m_AuthHeader, callBackResList["response_token"], m_PauthOptions);
                        // An empty token leaves the state at Initalized, which
                        // ShowAuthroizationCompleteMsg logs as an unknown error before closing.
                        if (!string.IsNullOrEmpty(pauthToken))
                        {
                            // Get access token: Exchange authtoken for access token
                            string accessToken = PAUTHelper.GetAccessToken(pauthToken, m_AuthHeader, false);
                            // Get the email id from account information
                            string emailId = Helper.GetUserEmailID(m_PauthOptions.EmailType, m_PauthOptions.UserInfoURL, accessToken);

                            //Reset original email id and access token object
                            this.m_EmailID.Clear();
                            this.m_EmailID.Append(emailId);
                            this.m_PauthToken.Clear();
                            this.m_PauthToken.Append(pauthToken);

                            // End of Successfull authorization with new appPermission
                            WebmailAuthorizationState = AuthorizationState.AuthorizationComplete;
                        }
                    }
                    else if ((callBackResList["error"] == "access_denied") || (callBackResList["error_code"] == "access_denied"))
                    {
                        WebmailAuthorizationState = AuthorizationState.UserDeniedAuthorization;
                    }
                    else
                    {
                        WebmailAuthorizationState = AuthorizationState.AuthorizationFailed;
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("WebmailAuthorizationWindowSysBrowser.PrimaryBackgroundWorker_DoWork Error in callback: " + callBackResList.ToString());
                        // Thrown only to reach the AuthorizationException catch below, which sets
                        // the same failed state.
                        throw new AuthorizationException() { ErrorCode = AuthorizationErrorCode.ErrorInCallback };
                    }
                }
            }
            catch (AuthorizationException)
            {
                WebmailAuthorizationState = AuthorizationState.AuthorizationFailed;
            }
            catch (Exception exception)
            {
                // A listener closed by the user's cancel keeps the cancelled state.
                if (this.WebmailAuthorizationState == AuthorizationState.UserCancelledAuthorizationWindow)
                {
                    e.Cancel = true;
                    return;
                }
                WebmailAuthorizationState = AuthorizationState.AuthorizationFailed;
                ManagedCommon.Utils.Tracing.TraceMessage.Error("WebmailAuthorizationWindowSysBrowser.PrimaryBackgroundWorker_DoWork Exception: " + exception.ToString());
            }
        }

        /// Workflow to launch Webmail authorization webpage in system browser
        public void LaunchWebmailAuthorizationInSysBrowser(string authHeader, PAUTHOptions pauthOptions, StringBuilder emailId, StringBuilder pauthToken)
        {
            try
            {
                // Initalize WebAuthorization State
                WebmailAuthorizationState = AuthorizationState.Initalized;
                // Update auth member variables using pass-by-reference params
                this.m_AuthHeader = authHeader;
                this.m_EmailID = emailId;
                this.m_PauthToken = pauthToken;
                this.m_PauthOptions = pauthOptions;
                // Check internet connection
                Helper.IsInternetConnectionAvailable();

                // IE Default browser check
                if (!Helper.IsIEBrowserCheckDisabled() && Helper.IsDefaultBrowserIE())
                {
                    // Edge is used only on major version 10; otherwise a cancelled-result message
                    // is shown and the state becomes failed, which skips the dialog below.
                    if (Environment.OSVersion.Version.Major == 10 && Helper.CheckIfEdgeBrowserAvailable())
                    {
                        this.m_UseEdgeBrowser = true;
                    }
                    else
                    {
                        ShowAuthroizationCompleteMsg(AuthorizationState.AuthorizationCancelled);
                        WebmailAuthorizationState = AuthorizationState.AuthorizationFailed;
                    }
                }
                // Only a state still at Initalized reaches the dialog; the IE branch above is the
                // one path that changes it first.
                if (WebmailAuthorizationState == AuthorizationState.Initalized)
                {
                    // Update random unused port to redirect URL
                    m_PauthOptions.RedirectURL = string.Format("http://{0}:{1}/", IPAddress.Loopback, Helper.GetRandomUnusedPort());
                    
                    // Get PAUTH Authorization URL
                    this.m_pauthAuthorizationURL = PAUTHelper.GetAuthorizationURI(m_AuthHeader, m_PauthOptions, m_EmailID.ToString());

                    //Authorize dialog
                    InitBackgroundWorker();
                    // ShowDialog blocks until the window closes, so on return
                    // WebmailAuthorizationState holds the final result for the caller.
                    ShowDialog();
                }
            }
            catch (AuthorizationException ex)
            {
                // HandleWebAuthorizationException maps the exception to the state left for the
                // caller.
                WebmailAuthorizationState = WebmailOAuthHelper.Utils.Helper.HandleWebAuthorizationException(ex);
            }
            catch (Exception exception)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("WebmailAuthorizationWindowSysBrowser.LaunchWebmailAuthorizationUI Exception: " + exception.ToString());
                // Any other failure is wrapped as ErrorLaunchingAuthorizationUI and mapped the
                // same way.
                AuthorizationException ex = new AuthorizationException() { ErrorCode = AuthorizationErrorCode.ErrorLaunchingAuthorizationUI };
                WebmailAuthorizationState = WebmailOAuthHelper.Utils.Helper.HandleWebAuthorizationException(ex);
            }
        }
       
        /// Show the authorization result and close this window
        public void ShowAuthroizationCompleteMsg(AuthorizationState authState)
        {
            // A user-cancelled state skips everything, because that path already runs inside a
            // close.
            if (authState != AuthorizationState.UserCancelledAuthorizationWindow)
            {
                this.Hide();
                if ((authState == AuthorizationState.AuthorizationComplete) ||
                    (authState == AuthorizationState.UserDeniedAuthorization) ||
                    (authState == AuthorizationState.AuthorizationFailed) ||
                    (authState == AuthorizationState.AuthorizationCancelled))
                {
                    WebmailAuthorizationCompleteWindow authorizationCompleteWindow = new WebmailAuthorizationCompleteWindow(new AuthorizationCompleteViewModel(authState));
                    // The result window's owner is set by handle to the window from
                    // ProxyToQb.GetQBMainWindow.
                    WindowInteropHelper qbMainWindowHandle = new WindowInteropHelper(authorizationCompleteWindow);
                    qbMainWindowHandle.Owner = WebmailOAuthHelper.Utils.ProxyToQb.GetQBMainWindow();
                    authorizationCompleteWindow.ShowAuthorizationCompleteDialog();
                }
                else
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("WebmailAuthorizationWindowSysBrowser.ShowAuthroizationCompleteMsg: Unknown error");
                }

                this.m_closeDialog = true;
                this.Close();
            }
        }

        /// <summary>
        /// Dispose the background worker
        /// </summary>
        public void CleanUp()
        {
            // Null when the dialog was never reached, for example when Edge was unavailable.
            if (m_primaryBackgroundWorker != null)
            {
                this.m_primaryBackgroundWorker.Dispose();
            }
        }
        /// <summary>
        /// On CLick Event of Cancel Button
        /// </summary>
        private void OnClickCancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnClickContinue(object sender, RoutedEventArgs e)
        {
            // Continue to navigate to webpage to get code
            this.m_primaryBackgroundWorker.RunWorkerAsync();
            // Disabling Continue keeps RunWorkerAsync from being called again while the worker is
            // busy, which would throw.
            BtnContinue.IsEnabled = false;
            BtnContinue.Style = (System.Windows.Style)this.FindResource("DisabledButton");
            BtnCancel.Style = (System.Windows.Style)this.FindResource("BlueButton");
        }

        private void CancelBackgroundWorker()
        {
            // Set before the listener is closed, so the exception that closing raises in DoWork is
            // read as a cancel, not a failure.
            WebmailAuthorizationState = AuthorizationState.UserCancelledAuthorizationWindow;
            // Force cancel on background worker
            if (m_primaryBackgroundWorker.IsBusy)
            {
                m_primaryBackgroundWorker.CancelAsync();
                // Closing the listener ends the wait for the redirect.
                if (m_listener != null)
                {
                    m_listener.Close();
                }
            }
        }

        private void OnWindowClose(object sender, CancelEventArgs e)
        {
            // Only a close not started by ShowAuthroizationCompleteMsg counts as a user cancel.
            if (m_closeDialog == false)
            {
                CancelBackgroundWorker();
            }
        }

        /// <summary>
        /// On CLick Event of Help Button
        /// </summary>
        private void OnClickHelp(object sender, RoutedEventArgs e)
        {
            try
            {
                // A failure to open the help article is logged and otherwise ignored.
                Process.Start(Helper.GetHelpArticleURL());
            }
            catch (Exception exception)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("WebmailAuthorizationWindowSysBrowser.OnClickHelp: " + exception.ToString());
            }
        }
    }

}
