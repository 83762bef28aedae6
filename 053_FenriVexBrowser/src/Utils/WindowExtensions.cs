/*
 * Extension methods that remove title-bar buttons from a WPF window by clearing style bits on its
 * Win32 window through user32 GetWindowLong and SetWindowLong.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace FenriVex.CEFBrowserHost.BrowserExtensions
{
    /// <summary>Window frame changes the modal browser makes: dropping the minimize (and maximize) box from the title bar.</summary>
    internal static class WindowExtensions
    {
        private const int GwlStyle = -16;
        private const int WsMinimizeBox = 0x20000;
        private const int WsMaximizeBox = 0x10000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        internal static void HideMinimizeButton(this Window window)
        {
            RemoveStyle(window, WsMinimizeBox);
        }

        internal static void HideMinimizeAndMaximizeButtons(this Window window)
        {
            RemoveStyle(window, WsMinimizeBox | WsMaximizeBox);
        }

        private static void RemoveStyle(Window window, int style)
        {
            // The window handle exists only once the source is initialized, so the change waits
            // for SourceInitialized. A call made after that event has fired has no effect.
            window.SourceInitialized += (_, __) =>
            {
                IntPtr hwnd = new WindowInteropHelper(window).Handle;
                // This read-modify-write keeps every other style bit: & ~style clears only the
                // requested boxes.
                SetWindowLong(hwnd, GwlStyle, GetWindowLong(hwnd, GwlStyle) & ~style);
            };
        }
    }
}
