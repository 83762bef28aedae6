/*
 * Hosts a WebBrowser in an 800 by 600 window. The caller shows it, calls Navigate and reads
 * Verifier after it closes; Verifier stays null if the window closes without the callback.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using DevDefined.OAuth.Framework;

namespace OAuthHelper
{
    /// <summary>
    /// Shows the authorization grant page; when the page redirects to the "callback_oauth_verifier"
    /// callback, keeps its oauth_verifier and closes.
    /// </summary>
    public class WebBrowserWindow : Window
    {
        private readonly WebBrowser m_browser = new WebBrowser();

        public WebBrowserWindow()
        {
            Title = "Authorize";
            Width = 800;
            Height = 600;
            Content = m_browser;
            m_browser.Navigating += OnNavigating;
        }

        public string Verifier { get; private set; }

        public void Navigate(string url)
        {
            m_browser.Navigate(new Uri(url));
        }

        private void OnNavigating(object sender, NavigatingCancelEventArgs e)
        {
            // Any address whose text contains the marker matches, its query string included;
            // cancelling keeps the callback page from loading.
            if (e.Uri != null && e.Uri.ToString().Contains("callback_oauth_verifier"))
            {
                // If the query has no oauth_verifier pair, Verifier is null, but the window still
                // closes.
                Verifier = UriUtility.ParseQuery(e.Uri.Query).Where(p => p.Key == "oauth_verifier").Select(p => p.Value).FirstOrDefault();
                e.Cancel = true;
                Close();
            }
        }
    }
}
