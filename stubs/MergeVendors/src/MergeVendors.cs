// Stands in for the merge vendors screen (MergeVendors) (namespace MergeVendors): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives.
using System;
using System.Windows;
using System.Windows.Controls;

namespace MergeVendors
{
    public class MergeVendorsUIWizard : UserControl
    {
    }

    public static class LaunchMergeVendorsWindow
    {
        /// <summary>Opens the merge vendors wizard in a window of its own.</summary>
        public static void LaunchWindow()
        {
            Window window = new Window();
            window.Content = new MergeVendorsUIWizard();
            window.Show();
        }
    }
}
