// Stands in for the setup and subscription screens (SetUp) (namespace SetUp.Windows): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. The subscription features control with its view model, and the ESI dialog.
using System;
using System.Windows;
using System.Windows.Controls;
using SetUp.ViewModel;

namespace SetUp.Windows
{
    public class SubscriptionFeaturesSetup : UserControl
    {
        public SubscriptionFeaturesSetup(IntPtr parentWindow)
        {
            ParentWindow = parentWindow;
        }

        /// <summary>The host window the dialogs of this control belong to.</summary>
        public IntPtr ParentWindow { get; }

        public SubscriptionFeaturesSetupViewModel ViewModel { get; } = new SubscriptionFeaturesSetupViewModel();
    }

    public class ESIMainUserControl : Window
    {
        public ESIMainUserControl(IntPtr parentWindow, string launchedFromSetup)
        {
            ParentWindow = parentWindow;
            LaunchedFromSetup = launchedFromSetup;
        }

        public IntPtr ParentWindow { get; }

        public string LaunchedFromSetup { get; }
    }
}
