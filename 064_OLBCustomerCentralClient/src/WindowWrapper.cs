using System;

namespace OLBCustomerCentralClient
{
    /// <summary>
    /// Interface class to get parent window for the core web browser
    /// </summary>
    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        private IntPtr _hwnd;

        /// <summary>
        /// The wrapper only stores the handle. It neither validates it nor takes ownership, so the
        /// window's lifetime stays with its creator.
        /// </summary>
        public WindowWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}
