// Stand-in for the advanced bank feeds workflow view (the product's WPF screen is not here): an empty control under
// the host window it is given, focused on the host's request.
using System;
using System.Windows.Controls;

namespace AdvancedBankfeedsWorkflow.WPF.View
{
    public class AdvancedBankfeedsWorkflowView : UserControl
    {
        public AdvancedBankfeedsWorkflowView(IntPtr qbParent)
        {
            QBParent = qbParent;
        }

        public IntPtr QBParent { get; private set; }

        public void FocusAdvancedBankfeeds()
        {
            ScreenCalls.Record("AdvancedBankfeedsWorkflowView.FocusAdvancedBankfeeds");
            Focus();
        }
    }
}
