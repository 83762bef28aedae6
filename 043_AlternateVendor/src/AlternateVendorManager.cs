namespace AlternateVendor
{
    using AlternateVendor.Utils;
    using AlternateVendor.View;
    using System;
    using System.Windows.Interop;

    /// <summary>
    /// Entry of the part: the host (through the bridge) opens the alternate-vendor window for an
    /// item. The one instance holds the host proxy and the window's shared state.
    /// </summary>
    public class AlternateVendorManager
    {
        private static readonly AlternateVendorManager instance = new AlternateVendorManager();

        private AlternateVendorManager()
        {
            ProxyToQBInstance = new ProxyToQB();
            CollectionsInstance = new Collections();
        }

        public static AlternateVendorManager AlternateVendorManagerInstance
        {
            get { return instance; }
        }

        public IProxyToQB ProxyToQBInstance { get; private set; }

        public Collections CollectionsInstance { get; private set; }

        /// <summary>
        /// Shows the item's vendors, owned by the host window parent, until saved or cancelled.
        /// </summary>
        public static void LaunchAlternateVendorSelectionWindow(IntPtr parent, int itemRecNum, string itemName, string itemDesc, int prefVendRecNum)
        {
            AlternateVendorSelectionWindow window = new AlternateVendorSelectionWindow(itemRecNum, itemName, itemDesc, prefVendRecNum);
            new WindowInteropHelper(window).Owner = parent;
            window.ShowDialog();
        }
    }
}
