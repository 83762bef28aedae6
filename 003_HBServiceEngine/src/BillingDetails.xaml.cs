using System.Windows;

namespace HBServiceEngine
{
    /// <summary>
    /// The purchase window: the service's own view above the payment choice of the billing view
    /// model. Without a view model only the service's view is shown.
    /// </summary>
    public partial class BillingDetails : Window
    {
        public BillingDetails(object serviceView, BillingDetailsViewModel billingDetails)
        {
            InitializeComponent();
            ServiceContent.Content = serviceView;
            DataContext = billingDetails;
            if (billingDetails == null)
            {
                pnlPayment.Visibility = Visibility.Collapsed;
            }
        }
    }
}
