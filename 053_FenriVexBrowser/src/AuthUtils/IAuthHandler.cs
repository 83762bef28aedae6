/*
 * Declares the contract each sign-in handler fulfils: authenticate with AuthParams, host its
 * widget in a WPF grid, build hydrated URLs and expose its embedded browsers. AuthType names the
 * sign-in kinds, DelegateLoginSuccessful is the login callback signature, and IAuthUserIdentity
 * reports the signed-in user and realm.
 */
using System.Windows;
using System.Windows.Controls;
using FenriVex.Browser.Utils;

namespace FenriVex.Browser.AuthUtils
{
    public delegate int DelegateLoginSuccessful(object sender, object creds);

    public enum AuthType
    {
        OII,
        QBDT_OII,
        PAYMENTS_OII,
        NONE
    }

    public interface IAuthHandler
    {
        bool Authenticate(AuthParams authParams);
        void SetHostingGrid(Grid mainGrid);
        string GetHydratedURL(string plugInUrl);
        AuthProvider GetAuthProvider();
        System.Windows.Controls.WebBrowser GetEmbededBrowser();
        CefSharp.Wpf.ChromiumWebBrowser GetCefBrowserObject();
        void SetVisibility(Visibility visibilityStatus);
    }

    /// <summary>
    /// To be implemented by Auth Providers.
    /// Appshell uses this to identify the logged in User
    /// </summary>

    public interface IAuthUserIdentity
    {
        string getLoggedInUserName();
        string getLoggedInUserRealm();
    }

}
