// Stand-in for ROAHelper's IUS sign-in widget (a WPF control that hosts the identity service's sign-in page).
// No sign-in page here: LoadIUSWidget hands the login callback the sign-in that the identity service stand-in
// answers for the options' e-mail (IUSHelper.SignIn), as the page does after the user signs in.
using System;
using System.Windows.Controls;
using ROAHelper.Model;
using ROAHelper.Utils;

namespace ROAHelper.View
{
    public class IUSWPFUserControl : UserControl, IDisposable
    {
        public IUSOptions IUSOptions { get; set; }
        public ROAOptions ROAOptions { get; set; }
        public IUSWidgetState IUSState { get; set; }
        public System.Windows.Controls.WebBrowser EmbBrowser { get; set; }
        public CefSharp.Wpf.ChromiumWebBrowser EmbBrowserCef { get; set; }
        public event IUSHelper.DelegateLoginSuccessful _cb;

        public void LoadIUSWidget()
        {
            IUSState = IUSWidgetState.IUS_STATE_LOGIN_REQUEST;
            OAuthCredentials creds = IUSHelper.SignIn(IUSOptions);
            IUSState = IUSWidgetState.IUS_STATE_NONE;
            if (creds != null && _cb != null)
            {
                _cb(this, creds);
            }
        }

        public void Dispose()
        {
            _cb = null;
        }
    }
}
