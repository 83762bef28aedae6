// Common-library classes the features bridge (040) calls (Module1.5, which names this library by its older
// namespace Intuit.FenriVex.ManagedCommon) and that ManagedCommon lacks: the LED log splunker's settings, the simple
// hash, the multi-monitor selection window, the WPF window hook and the blind-spot window.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace ManagedCommon.Utils
{
    /// <summary>The settings of the log upload to the LED/Splunk service, as the host gives them.</summary>
    public class DotNetLEDSplunker
    {
        private static DotNetLEDSplunker instance;

        public static DotNetLEDSplunker GetInstance()
        {
            if (instance == null)
            {
                instance = new DotNetLEDSplunker();
            }
            return instance;
        }

        public int LogLevel { get; private set; }

        public bool SendOSInfo { get; private set; }

        public void SetLogLevel(int level)
        {
            LogLevel = level;
        }

        public void SetSendOSInfoStatus(bool isSendOSInfoEnabled)
        {
            SendOSInfo = isSendOSInfoEnabled;
        }
    }

    public class SimpleHash
    {
        /// <summary>
        /// The Base64 hash of the text's UTF-8 bytes with the named algorithm (MD5, SHA1, SHA256, SHA384, SHA512; any
        /// other name, or none, SHA256), no salt added.
        /// </summary>
        public static string ComputeHashNoSalt(string plainText, string hashAlgorithm)
        {
            HashAlgorithm hash;
            switch ((hashAlgorithm ?? string.Empty).ToUpperInvariant())
            {
                case "MD5":
                    hash = MD5.Create();
                    break;
                case "SHA1":
                    hash = SHA1.Create();
                    break;
                case "SHA384":
                    hash = SHA384.Create();
                    break;
                case "SHA512":
                    hash = SHA512.Create();
                    break;
                default:
                    hash = SHA256.Create();
                    break;
            }
            using (hash)
            {
                return Convert.ToBase64String(hash.ComputeHash(Encoding.UTF8.GetBytes(plainText ?? string.Empty)));
            }
        }
    }

    /// <summary>The window where the user picks the monitor QuickBooks opens on.</summary>
    public static class LaunchMonitorSelection
    {
        private static int canvasSize;

        /// <summary>Shows the selection window for the host's monitor description; true when the user confirmed.</summary>
        public static bool LaunchMultiMonitorSelectionWindow(string monitorInfo)
        {
            var canvas = new Canvas { Tag = monitorInfo };
            var window = new Window { Title = "Monitor Selection", Content = canvas, SizeToContent = SizeToContent.WidthAndHeight };
            bool confirmed = window.ShowDialog() == true;
            canvasSize = (int)canvas.ActualWidth;
            return confirmed;
        }

        /// <summary>The width of the selection window's canvas when it was last shown (0 before).</summary>
        public static int GetCanvasSize()
        {
            return canvasSize;
        }
    }

    /// <summary>Follows the WPF windows the process opens (a class handler on every window's Loaded).</summary>
    public static class WindowManager
    {
        private static bool hookInstalled;

        public static List<Window> LoadedWindows { get; } = new List<Window>();

        /// <summary>Installs the hook once; true when it is in place.</summary>
        public static bool InstallWpfHook()
        {
            if (!hookInstalled)
            {
                EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler((sender, e) => LoadedWindows.Add((Window)sender)));
                hookInstalled = true;
            }
            return hookInstalled;
        }
    }

    /// <summary>The blind-spot window (what the current screen does not show).</summary>
    public static class BlindSpotUI
    {
        public static bool ShowBlindSpotWindow()
        {
            var window = new Window { Title = "Blind Spot", SizeToContent = SizeToContent.WidthAndHeight };
            window.Show();
            return window.IsVisible;
        }
    }
}
