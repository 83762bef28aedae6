/*
 * Request-for-access control whose OK_Click handler asks the hosting window from the constructor
 * to close through DoClose(IntPtr.Zero). A missing hosting window makes the click do nothing, and
 * exceptions are logged at Info level when a logger exists.
 */
using BrowserCore.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;

namespace FenriVex.Browser.Views
{
    public partial class QBRequestForAccessCtrl : UserControl
    {
        private IBrowserHostingWindow _hostingWindow;
        private IBrowserLogger _qbBrowserLogger;
        public QBRequestForAccessCtrl(IBrowserHostingWindow hostingWindow, IBrowserLogger browserLogger)
        {
            this._hostingWindow = hostingWindow;
            this._qbBrowserLogger = browserLogger;
            this.InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._hostingWindow != null)
                {
                    _hostingWindow.DoClose(IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                if (_qbBrowserLogger != null)
                {
                    _qbBrowserLogger.Info("AppshellV2::Exception thrown on OK click from RFA : " + ex.ToString());
                }
            }
        }
    }

}
