// Stand-in for the advanced bank feeds account summary view (the product's WPF screen is not here): an empty control
// under the host window it is given.
using System;
using System.Windows.Controls;

namespace AdvancedBankfeedsWorkflow.WPF.View
{
    public class AccountSummary : UserControl
    {
        public AccountSummary(IntPtr qbParent)
        {
            QBParent = qbParent;
        }

        public IntPtr QBParent { get; private set; }
    }
}
