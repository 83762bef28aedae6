// Stand-in for the OLB Center's top-level window (the product's WPF screen is not here): an empty window that keeps
// the host window it belongs to.
using System;
using System.Windows;

namespace OLB_Center
{
    public class OLBWindowMain : Window
    {
        public IntPtr QBParent { get; set; }
    }
}
