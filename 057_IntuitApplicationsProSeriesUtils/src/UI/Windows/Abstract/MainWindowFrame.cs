using System;

namespace Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract
{
    /// <summary>
    /// Frame of the product's own dialogs: a centered window without taskbar entry.
    /// </summary>
    public abstract class MainWindowFrame : CenteredWindow
    {
        protected MainWindowFrame()
        {
            ShowInTaskbar = false;
        }
    }
}
