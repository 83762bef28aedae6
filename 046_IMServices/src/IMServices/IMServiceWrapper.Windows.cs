using HBServiceEngine;

namespace IMServices
{
    /// <summary>
    /// The Order Checks windows (WPF). A method that names a WPF type does not compile where WPF is absent (Mono),
    /// so each use of the windows stands in a method of its own and the order logic around them runs there; the
    /// view is kept in an object field, as BasicServiceImpl keeps the app card and billing dialog.
    /// </summary>
    public partial class IMServiceWrapper
    {
        private object _serviceviewObj;
        private bool _appCardOpen;

        IMServicesView _serviceview
        {
            get { return (IMServicesView)_serviceviewObj; }
            set { _serviceviewObj = value; }
        }

        private void NewAppCard(string url)
        {
            srvAppCard = new AppCard(url, this.serviceAppCardHandler);
            _appCardOpen = true;
        }

        private void ShowAppCard(string title)
        {
            srvAppCard.Title = title;
            srvAppCard.ShowDialog();
        }

        private void HideAppCard()
        {
            if (_appCardOpen)
            {
                HideAppCardWindow();
            }
        }

        private void HideAppCardWindow()
        {
            srvAppCard.Hide();
        }

        /// <summary>The billing dialog is made with the view (ShowBillingDialog): without a view there is none.</summary>
        private void CloseBillingDialog()
        {
            if (_serviceviewObj != null)
            {
                CloseBillingDialogWindow();
            }
        }

        private void CloseBillingDialogWindow()
        {
            if (srvBillingDialog != null)
            {
                srvBillingDialog.Close();
            }
        }

        private void ShowConfirmDialog(string html, string orderID, string trackURL)
        {
            ConfirmDialog confirm_dialog = new ConfirmDialog(_servicevm.BillingViewModel, html, orderID, trackURL);
            confirm_dialog.Title = _servicevm.Title;
            confirm_dialog.ShowDialog();
        }
    }
}
