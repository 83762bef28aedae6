using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace HBServiceEngine
{
    /// <summary>
    /// A service's app card: its web page, owned by the host's main window. The page reaches the
    /// service through window.external (AppCardGetQBData, AppCardProceed).
    /// </summary>
    public partial class AppCard : Window
    {
        [DllImport("FeaturesBridge.dll")]
        private static extern IntPtr GetQBMainWindow();

        public AppCard(string url, IAppCardHandler handler)
        {
            InitializeComponent();
            new WindowInteropHelper(this).Owner = GetQBMainWindow();
            wbAppCard.ObjectForScripting = new AppCardScripting(handler);
            if (!string.IsNullOrEmpty(url))
            {
                wbAppCard.Navigate(url);
            }
        }

        /// <summary>What the page's script sees as window.external.</summary>
        [ComVisible(true)]
        public class AppCardScripting
        {
            private readonly IAppCardHandler handler;

            public AppCardScripting(IAppCardHandler handler)
            {
                this.handler = handler;
            }

            public string AppCardGetQBData(string itemRefNum)
            {
                return handler == null ? null : handler.AppCardGetQBData(itemRefNum);
            }

            public bool AppCardProceed(string appIdSubType, string itemRefNum, string pipeSeparatedData)
            {
                return handler != null && handler.AppCardProceed(appIdSubType, itemRefNum, pipeSeparatedData);
            }
        }
    }
}
