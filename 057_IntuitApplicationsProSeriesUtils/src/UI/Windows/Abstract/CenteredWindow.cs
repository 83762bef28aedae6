using System;
using System.Windows;
using System.Windows.Interop;

namespace Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract
{
    /// <summary>
    /// A window shown centered over its owner, which may be a native window handle.
    /// </summary>
    public abstract class CenteredWindow : Window
    {
        private IntPtr _parentHwnd;

        protected CenteredWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        protected CenteredWindow(IntPtr parent) : this()
        {
            ParentHwnd = parent;
        }

        /// <summary>
        /// The owner window handle; IntPtr.Zero leaves the window without owner, centered on screen.
        /// </summary>
        public IntPtr ParentHwnd
        {
            get { return _parentHwnd; }
            set
            {
                _parentHwnd = value;
                new WindowInteropHelper(this).Owner = value;
                WindowStartupLocation = value == IntPtr.Zero ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            }
        }
    }
}
