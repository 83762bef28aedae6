using CefSharp.Wpf;
using System.Windows.Controls;

namespace FenriVex.Browser.AuthUtils
{
    /// <summary>
    /// Defines a common signature for spawning roa/rfa/iusWidgetwhich is responsible for authentication.
    /// </summary>
    public interface IRoaProvider
    {
        /// <summary>
        /// Options and callback are typed as object so one signature serves different widgets.
        /// Implementations check and cast them, and signal a mismatch with false.
        /// </summary>
        bool LoadWidgetWithCallback(ref UserControl roaControl, object roaOptions, object rfaOptions, object roaCallback);

        string GetHydratedURL(string pluginUrl);

        System.Windows.Controls.WebBrowser GetEmbededBrowser();

        ChromiumWebBrowser GetCefBrowserObject();
    }
}
