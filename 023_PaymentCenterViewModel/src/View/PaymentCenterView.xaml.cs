using System.Windows;
using System.Windows.Controls;
using PaymentCenter.ViewModel;

namespace PaymentCenter.View
{
    /// <summary>
    /// The collections center screen the host shows in its window: once loaded it asks the host for
    /// the customers (PaymentLoadDataExecuted, then the rest), and it reports its size changes.
    /// </summary>
    public partial class PaymentCenterView : UserControl
    {
        public PaymentCenterView()
        {
            InitializeComponent();
            DataContext = PaymentCenterViewModel.Instance;
            Loaded += (sender, e) => PaymentCenterViewModel.Instance.RaiseLoadData();
            SizeChanged += (sender, e) => PaymentCenterViewModel.Instance.RaisePaymentCenterSizeChanged(e.NewSize);
        }

        private void Overdue_Click(object sender, RoutedEventArgs e)
        {
            PaymentCenterViewModel.Instance.IsFilteringOverdue = true;
        }

        private void AlmostDue_Click(object sender, RoutedEventArgs e)
        {
            PaymentCenterViewModel.Instance.IsFilteringAlmostOverdue = true;
        }
    }
}
