/*
 * Declares the window kinds and the host-proxy contract that the browser uses to read DCE and INI
 * settings, get the runtime user agent and product version, open the no-realm window, query cache
 * mode and send track messages.
 */
using FenriVex.Browser.AuthUtils;
using System.Windows;

namespace FenriVex.Browser.Utils
{
    public enum WINDOW_TYPE { MDI, MODAL, CALLOUT, EMBEDDED };
    public interface IProxyToQB
    {
        string GetValueFromDCE(string sectionKey, string paramKey);
        int GetValueFromINI(string sectionKey, string paramKey, out string resultValue);
        string GetUserAgentStringRuntime();
        string GetProductVersion();
        bool LaunchNoRealmAccessWindow(string qbCommand);
        string GetIncognitoAndCacheMode(out string clearCacheOnClose);
        void SendAppShellTrackMessage(string message);
    }
}
