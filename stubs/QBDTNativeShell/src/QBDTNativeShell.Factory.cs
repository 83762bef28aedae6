// Stands in for the native shell's managed side (QBDTNativeShell) (namespace QBDTNativeShell.Factory): a plain stand-in
// for the product's screen/service assembly that the features bridge (040) drives. The shell keeps the options the
// host configures; its control is an empty WPF control for the host window; launching the TSA plug-in is recorded in
// ScreenCalls.log and needs a configured plug-in URL (no browser opens here).
using System;
using System.Windows;
using System.Windows.Controls;
using QBDTNativeShell.Model;

namespace QBDTNativeShell.Factory
{
    public static class QBDTNativeShellLauncher
    {
        /// <summary>The options of the next shell window, as the host last configured them.</summary>
        public static QBDTNativeShellOptions Options { get; private set; } = new QBDTNativeShellOptions();

        /// <summary>The shell's control, hosted in the given parent window.</summary>
        public static UIElement GetNativeShellControl(IntPtr parent)
        {
            ScreenCalls.Record("QBDTNativeShellLauncher.GetNativeShellControl", Options.PluginURL);
            return new UserControl();
        }

        /// <summary>Opens the TSA plug-in over the parent window; false when no plug-in URL is configured.</summary>
        public static bool LaunchTSAPlugin(IntPtr parent)
        {
            if (string.IsNullOrEmpty(Options.PluginURL))
            {
                return false;
            }
            ScreenCalls.Record("QBDTNativeShellLauncher.LaunchTSAPlugin", Options.PluginURL, Options.AuthType);
            return true;
        }

        public static void SetNativeShellOptions(int isModal, int setLocalPluginJs, int showNavBar, int useIE,
            string pluginURL, int authType, string windowTitle, string configKey,
            int nativeWindowHeight, int nativeWindowWidth, int positionLeft, int positionTop, int allowMove, string experimentName)
        {
            Options = new QBDTNativeShellOptions
            {
                IsModal = isModal != 0,
                SetLocalPluginJs = setLocalPluginJs != 0,
                ShowNavBar = showNavBar != 0,
                UseIE = useIE != 0,
                PluginURL = pluginURL,
                AuthType = (NativeShellAuthType)authType,
                WindowTitle = windowTitle,
                ConfigKey = configKey,
                NativeWindowHeight = nativeWindowHeight,
                NativeWindowWidth = nativeWindowWidth,
                PositionLeft = positionLeft,
                PositionTop = positionTop,
                AllowMove = allowMove != 0,
                ExperimentName = experimentName,
            };
        }
    }
}
