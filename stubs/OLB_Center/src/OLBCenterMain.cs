// Stand-in for the OLB Center's main view (the product's WPF screen is not here): an empty control under the host
// window it is given.
using System;
using System.Windows.Controls;

namespace OLB_Center
{
    public class OLBCenterMain : UserControl
    {
        public OLBCenterMain(IntPtr qbParent)
        {
            QBParent = qbParent;
        }

        public IntPtr QBParent { get; private set; }
    }
}
