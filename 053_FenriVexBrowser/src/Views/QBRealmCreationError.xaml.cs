/*
 * Error control with two actions, each wrapped so that a thrown exception is logged at Info level
 * and not propagated. OK_Click asks the hosting window given to the constructor to close through
 * DoClose(IntPtr.Zero), and does nothing when there is none. OnClickHere looks up the help URL for
 * a fixed hap id and opens it with a modal qbw:qbbrowser command.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace FenriVex.Browser.Views
{
    public partial class QBRealmCreationError : UserControl
    {
        BrowserCore.Interfaces.IBrowserHostingWindow _hostingWindow;
        BrowserCore.Interfaces.IBrowserLogger _qbBrowserLogger;

        /// <summary>
        /// Constructor for the control.
        /// </summary>
        public QBRealmCreationError(BrowserCore.Interfaces.IBrowserHostingWindow hostingWindow, BrowserCore.Interfaces.IBrowserLogger browseLogger)
        {
            _hostingWindow = hostingWindow;
            _qbBrowserLogger = browseLogger;
            InitializeComponent();
        }

        // Event handler for OK click
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_hostingWindow != null)
                {
                    _hostingWindow.DoClose(IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                if (_qbBrowserLogger != null)
                {
                    _qbBrowserLogger.Info("AppshellV2::Realm Creation failure - Exception thrown on clicking OK : " + ex.ToString());
                }
            }
        }

        // Event handler for "Click here" hyperlink
        private void OnClickHere(object sender, RoutedEventArgs e)
        {
            try
            {
                // The id contains "article", matching the branch of QBModalBrowser's F1 handler
                // that opens a URL in a modal browser rather than the help topic viewer.
                string hapId = "article000204";
                string helpUrl = string.Empty;
                // The URL comes back through the ref parameter and is appended as the url query
                // value without encoding.
                ManagedCommon.Utils.QBURLBundleProxy.GetHelpUrl(hapId, ref helpUrl, "");

                ManagedCommon.Utils.ProxyToQb quickBookProxy = new ManagedCommon.Utils.ProxyToQb();
                quickBookProxy.ExecQBCommand("qbw:qbbrowser?url=" + helpUrl + "&modal=yes");
            }
            catch (Exception ex)
            {
                if (_qbBrowserLogger != null)
                {
                    _qbBrowserLogger.Info("AppshellV2::Realm Creation failure - Exception thrown on clicking help article : " + ex.ToString());
                }
            }
        }
    }
}
