/*
 * Shows a modal authorization window and returns the state it ended in, while any response token
 * is appended to the caller's StringBuilder. The USE_IE_BROWSER option selects the legacy WPF
 * browser window; otherwise the CEF window is used. Either window is owned by the main window
 * returned by ProxyToQb.
 */
using System.Text;
using System.Windows.Interop;
using PAuthHelper.Model;
using PAuthHelper.Utils;
using PAuthHelper.View;

namespace PAuthHelper
{
    public class PAuthAuthorizationWidgetAPI
    {       
        public static AuthorizationState ExecutePAuthAuthorizationWindow(PAUTHOptions pauthOptions, string authHeader, StringBuilder responseToken)
        {
                if(pauthOptions.USE_IE_BROWSER)
                {
                    var win = new PAuthAuthorizationWindow();
                    var helper = new WindowInteropHelper(win);
                    helper.Owner = ProxyToQb.GetQBMainWindow();
                    // This call blocks until the dialog closes, because ShowDialog runs inside it.
                    win.LaunchPAuthAuthorizationUI(authHeader, pauthOptions, responseToken);
                    win.Close();
                    return win.PAuthAuthorizationState;
                }
                PAuthAuthorizationWindowCEF.Init();
                var winCEF = new PAuthAuthorizationWindowCEF();
                var helperCEF = new WindowInteropHelper(winCEF);
                helperCEF.Owner = ProxyToQb.GetQBMainWindow();                
                winCEF.LaunchPAuthAuthorizationUI(authHeader, pauthOptions, responseToken);
                // CleanUp closes the window and disposes its browser, and the state is read after
                // that.
                winCEF.CleanUp();
                return winCEF.PAuthAuthorizationState;            
        }
    }
}
