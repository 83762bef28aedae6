/*
 * Error control whose OK_Click handler asks the hosting window passed at construction to close
 * itself through DoClose(IntPtr.Zero). Any exception from that call is caught and logged as an
 * Info message if a logger was supplied.
 */
using BrowserCore.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;

namespace FenriVex.Browser.Views
{
    public partial class QBMMACARoleErrCtrl : UserControl
    {
        private IBrowserHostingWindow _hostingWindow;
        private IBrowserLogger _qbBrowserLogger;
        public QBMMACARoleErrCtrl(IBrowserHostingWindow hostingWindow, IBrowserLogger browserLogger)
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
                    // IntPtr.Zero leaves the choice of window handle to the hosting window.
                    _hostingWindow.DoClose(IntPtr.Zero);
                    return;
                }
            }
            catch (Exception ex)
            {
                if (_qbBrowserLogger != null)
                {
                    _qbBrowserLogger.Info("AppshellV2::Exception thrown on OK click from QBMMACARoleErrCtrl : " + ex.ToString());
                }
            }
        }

    }

}
