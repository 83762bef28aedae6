using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
namespace HBServiceEngine
{
    /// <summary>
    /// Interaction logic for ConfirmDialog.xaml
    /// </summary>
    public partial class ConfirmDialog : Window
    {

      
        /// <summary>
        /// Returns the host application's main window handle, which becomes this dialog's native
        /// owner.
        /// </summary>
        [DllImport("FeaturesBridge.dll")]
        public static extern IntPtr GetQBMainWindow();

        public ConfirmDialog()
        {
            InitializeComponent();
        }
        public ConfirmDialog(BillingDetailsViewModel vm, string html, string orderid,string trackUrl)
            : this()
        {
            
            this.DataContext = vm;

            WindowInteropHelper helper = new WindowInteropHelper(this);
            // The owner is a native handle, not a WPF Window, so it goes through the interop
            // helper. CenterOwner then centers the dialog over it.
            helper.Owner = GetQBMainWindow();
            // An empty order id means no order was placed, so the button offers a retry: it closes
            // the window and hands the retry to the service (MyTryAgain); Finish only closes it.
            if (string.IsNullOrEmpty(orderid))
            {
                btnFinish.Content = "Try Again";
            }
            else
            {
                btnFinish.Content = "Finish";
            }
            if (!string.IsNullOrEmpty(html))
            {
                wbConfirm.NavigateToString(html);
            }
            if (!string.IsNullOrEmpty(trackUrl))
            {
                this.Track.Navigate(trackUrl);
            } 
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {
            Close();
            BillingDetailsViewModel vm = DataContext as BillingDetailsViewModel;
            if ("Try Again".Equals(btnFinish.Content) && vm != null && vm.MyTryAgain != null)
            {
                vm.MyTryAgain();
            }
        }     

       
    }
    
    
}
