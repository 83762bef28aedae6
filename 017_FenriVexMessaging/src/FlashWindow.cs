using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FenriVexMessaging
{
    /// <summary>
    /// Flashes a window's caption and/or taskbar button (user32 FlashWindowEx).
    /// </summary>
    public static class FlashWindow
    {
        // The values are FlashWindowEx's FLASHW_* flags.
        public enum WindowPart : uint
        {
            Caption = 1,
            Tray = 2,
            All = 3
        }

        public enum FlashDuration : uint
        {
            StopNow = 0,
            UntilStopped = 4,
            UntilForeground = 12
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        [DllImport("user32.dll")]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        /// <summary>
        /// Stopping clears every part; otherwise the part flashes at the default rate for the duration.
        /// </summary>
        public static bool FlashWindowEx(Form form, WindowPart part, FlashDuration duration)
        {
            var info = new FLASHWINFO();
            info.cbSize = (uint)Marshal.SizeOf(info);
            info.hwnd = form.Handle;
            info.dwFlags = (duration == FlashDuration.StopNow) ? 0 : (uint)part | (uint)duration;
            info.uCount = uint.MaxValue;
            return FlashWindowEx(ref info);
        }
    }
}
