// Stands in for the batch delete/void transactions screen (BDTUI) (namespace BDTUI): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives.
using System;
using System.Windows;
using System.Windows.Controls;

namespace BDTUI
{
    /// <summary>The dialog that sums up what a batch delete/void did, from the host's result XML.</summary>
    public class QBBDTDeleteVoidSummary : Window
    {
        public string DeleteVoidResultXML { get; set; }

        /// <summary>The host window the dialog belongs to.</summary>
        public IntPtr QBParent { get; set; }
    }

    public class QBBDTView : UserControl
    {
    }
}
