// Stands in for the IPN reconcile window (IPNReconcileForm) (namespace IPNReconcileForm): a plain stand-in for the
// product's screen/service assembly that the features bridge (040) drives. An empty WPF window keeping the page it
// shows and the host window it belongs to.
using System;
using System.Windows;

namespace IPNReconcileForm
{
    public class IPNReconcileWPFWindow : Window
    {
        public IPNReconcileWPFWindow(string url)
        {
            Url = url;
            Title = "Reconcile";
        }

        /// <summary>The page the window shows.</summary>
        public string Url { get; private set; }

        /// <summary>The host window the reconcile window belongs to.</summary>
        public IntPtr QBParent { get; set; }
    }
}
