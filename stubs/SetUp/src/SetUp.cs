// Stands in for the setup and subscription screens (SetUp) (namespace SetUp): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. The setup and marketing windows, built as the bridge expects (empty here).
using System;
using System.Windows;
using System.Windows.Controls;

namespace SetUp
{
    public class SetupMarketing : Window
    {
        public SetupMarketing(bool showProgress)
        {
            ShowProgress = showProgress;
        }

        public bool ShowProgress { get; }
    }

    public class SetupWindowMain : Window
    {
        public SetupWindowMain(bool launchQBPadLater)
            : this(launchQBPadLater, false)
        {
        }

        public SetupWindowMain(bool launchQBPadLater, bool launchImportLeads)
        {
            LaunchQBPadLater = launchQBPadLater;
            LaunchImportLeads = launchImportLeads;
        }

        public bool LaunchQBPadLater { get; }

        public bool LaunchImportLeads { get; }

        /// <summary>The host window the setup window belongs to (kept, not made its owner).</summary>
        public IntPtr QBParent { get; set; }
    }
}
