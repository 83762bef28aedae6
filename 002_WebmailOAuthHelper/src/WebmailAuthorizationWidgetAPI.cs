using WebmailOAuthHelper.Utils;
using System;
using System.Windows.Interop;
using WebmailOAuthHelper.Model;
using WebmailOAuthHelper.View;
using System.Text;

namespace WebmailOAuthHelper
{
    /// <summary>
    /// This is the main API class which is called via Enterprise for Lockbox and Vault feature to setup PAUTH authentication
    /// </summary>
    public class WebmailAuthorizationWidgetAPI
    {
        /// <summary>
        /// This method will be called from Lockbox modules to setup PAUTH authentication for Gmail or YJMaail accounts
        /// </summary>
        /// <param name="authHeader">HTTP Header with OAuth specific parameters</param>
        /// <param name="emailType">Type of Email account. Gmai/Yahoo etc.</param>
        /// <param name="emailId">EmailId input filled by the user</param>
        /// <param name="pauthToken">Returns the PAUTH token after authorization process is successful</param>
        public static AuthorizationState ExecuteWebmailAuthorizationWindow(string authHeader, EmailType emailType,
                                                                     System.Text.StringBuilder emailId, StringBuilder pauthToken)
        {
            // Show the IE Browser
            if (Helper.ShowIEBrowser())
            {
                // The embedded WebBrowser window is chosen first whenever Helper.ShowIEBrowser()
                // is true, whatever the email type.
                WebmailAuthorizationWindow webmailAuthorizationWindow = new WebmailAuthorizationWindow();

                // Set the window to be modal to FenriVex desktop window
                WindowInteropHelper helper = new WindowInteropHelper(webmailAuthorizationWindow);
                // Setting the Win32 owner to the host main window keeps the dialog above it and
                // modal to it, so the host cannot be used while authorization is open.
                helper.Owner = ProxyToQb.GetQBMainWindow();

                PAUTHOptions pauthOptions = new PAUTHOptions(emailType);
                // This call blocks in ShowDialog until the window closes, so the state read below
                // is final for this run.
                webmailAuthorizationWindow.LaunchWebmailAuthorizationUI(authHeader, pauthOptions, emailId, pauthToken);

                // Close the Browser
                webmailAuthorizationWindow.Close();

                // Close has already run, so Window_Closing has turned any unfinished state into
                // UserCancelledAuthorizationWindow.
                return webmailAuthorizationWindow.WebmailAuthorizationState;
            }
            else
            {
                // Currently, we only support this for Gmail
                if ((emailType == EmailType.GMAIL) && Helper.UseSysBrowser())
                {
                    // The system browser path is only taken for GMAIL; every other email type
                    // falls through to the Chromium window.
                    WebmailAuthorizationWindowSysBrowser webmailAuthorizationWindow = new WebmailAuthorizationWindowSysBrowser();

                    // Set the window to be modal to FenriVex desktop window
                    WindowInteropHelper helper = new WindowInteropHelper(webmailAuthorizationWindow);
                    helper.Owner = ProxyToQb.GetQBMainWindow();

                    PAUTHOptions pauthOptions = new PAUTHOptions(emailType);
                    // The emailId and pauthToken builders are filled in place on success; the
                    // caller reads them after this returns.
                    webmailAuthorizationWindow.LaunchWebmailAuthorizationInSysBrowser(authHeader, pauthOptions, emailId, pauthToken);

                    // Close the Browser
                    webmailAuthorizationWindow.CleanUp();

                    // CleanUp is called instead of Close, unlike the first path, so each window
                    // type releases its own resources.
                    return webmailAuthorizationWindow.WebmailAuthorizationState;
                }
                else
                {
                    // Initialize CEF if the default browser is the embedded browser. Trying to init this during inst, crashes.
                    WebmailAuthorizationWindowCEF.Init();

                    // Init must run before the Chromium window is constructed, because the browser
                    // control needs CEF initialized.
                    WebmailAuthorizationWindowCEF webmailAuthorizationWindow = new WebmailAuthorizationWindowCEF();

                    // Set the window to be modal to FenriVex desktop window
                    WindowInteropHelper helper = new WindowInteropHelper(webmailAuthorizationWindow);
                    helper.Owner = ProxyToQb.GetQBMainWindow();

                    PAUTHOptions pauthOptions = new PAUTHOptions(emailType);
                    // The embedded browser is disposed by CleanUp only after the dialog has
                    // returned.
                    webmailAuthorizationWindow.LaunchWebmailAuthorizationUI(authHeader, pauthOptions, emailId, pauthToken);

                    // Close the Browser
                    webmailAuthorizationWindow.CleanUp();

                    return webmailAuthorizationWindow.WebmailAuthorizationState;
                }
            }
        }
    }
}
