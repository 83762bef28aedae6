using System;
using System.Windows;
using System.Windows.Interop;

namespace Intuit.QBWindows
{
    /// <summary>
    /// Hosts a WPF element in a child window of a native parent window, at the given position and size.
    /// The child window is made by Show; GetHostWnd gives its handle to the native caller.
    /// </summary>
    public class QB2WPFBridge
    {
        // WS_CHILD | WS_VISIBLE, as WPFShell.GetChild makes its child window.
        private const int ChildWindowStyle = 0x50000000;

        private readonly IntPtr m_parent;
        private readonly int m_x;
        private readonly int m_y;
        private readonly int m_width;
        private readonly int m_height;
        private HwndSource m_hostWindow;

        public QB2WPFBridge(IntPtr parent, int x, int y, int width, int height)
        {
            m_parent = parent;
            m_x = x;
            m_y = y;
            m_width = width;
            m_height = height;
        }

        /// <summary>Shows element in the child window, making the window on the first call.</summary>
        public void Show(UIElement element)
        {
            if (m_hostWindow == null)
            {
                HwndSourceParameters parameters = new HwndSourceParameters("QB WPF Bridge", m_width, m_height);
                parameters.ParentWindow = m_parent;
                parameters.WindowStyle = ChildWindowStyle;
                parameters.SetPosition(m_x, m_y);
                m_hostWindow = new HwndSource(parameters);
            }
            m_hostWindow.RootVisual = element;
        }

        /// <summary>The child window's handle; zero before Show.</summary>
        public IntPtr GetHostWnd()
        {
            return m_hostWindow == null ? IntPtr.Zero : m_hostWindow.Handle;
        }

        public HwndSource GetHwndSource()
        {
            return m_hostWindow;
        }
    }
}
