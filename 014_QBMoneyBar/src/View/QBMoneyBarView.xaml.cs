/*
 * Code-behind for the income tracker control. It binds to the shared view model and keeps a static
 * reference to itself. Once loaded, it passes type and status selection changes on to the view
 * model, and on load it runs the command of the block the host chose as the default.
 */
using System.Windows.Controls;
using QBMoneyBar.Model;
using QBMoneyBar.ViewModel;

namespace QBMoneyBar
{
    /// <summary>
    /// The income tracker screen the host opens (CreateMoneyBarWindow): blocks, filters and the
    /// transaction grid of QBMoneyBarViewModal.Instance. The last one made is the one GetInstance gives.
    /// </summary>
    public partial class QBMoneyBarView : UserControl
    {
        private static QBMoneyBarView _instance;

        public QBMoneyBarView()
        {
            InitializeComponent();
            _instance = this;
            DataContext = QBMoneyBarViewModal.Instance;
            // The default block opens on Loaded rather than in the constructor; Loaded can fire
            // again if the control is added to a tree again, which runs it again.
            Loaded += (sender, e) => setDefaultFilter();
        }

        public static QBMoneyBarView GetInstance()
        {
            return _instance;
        }

        private void TypeChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection events can fire while the initial selections are set during
            // InitializeComponent; this check keeps those from reaching the view model before the
            // default filter has run.
            if (IsLoaded)
            {
                QBMoneyBarViewModal.Instance.ChangeSelectedType();
            }
        }

        private void StatusChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded)
            {
                QBMoneyBarViewModal.Instance.ChangeTxnStatus();
            }
        }

        /// <summary>Opens the block the host chose (QBMoneyBarDataRepository.DefaultFilterValue).</summary>
        public void setDefaultFilter()
        {
            QBMoneyBarViewModal viewModel = QBMoneyBarViewModal.Instance;
            System.Windows.Input.ICommand command;
            // The stored value is cast to the enum, so any value outside 1 to 6, 0 included, falls
            // to the default case and shows all transactions; for example, 5 runs OverdueInvoices.
            switch ((DefaultFilter)QBMoneyBarDataRepository.Instance.DefaultFilterValue)
            {
                case DefaultFilter.DEFAULT_ESTIMATES: command = viewModel.AllEstimateTxn; break;
                case DefaultFilter.DEFAULT_SALES_ORDERS: command = viewModel.AllSalesOrderTxn; break;
                case DefaultFilter.DEFAULT_TIME_AND_EXPENSE: command = viewModel.AllTimeAndExpTxn; break;
                case DefaultFilter.DEFAULT_OPEN_INVOICES: command = viewModel.AllInvoiceTxn; break;
                case DefaultFilter.DEFAULT_OVERDUE: command = viewModel.OverdueInvoices; break;
                case DefaultFilter.DEFAULT_PAID: command = viewModel.PaidTxn; break;
                default: command = viewModel.ShowAllTxn; break;
            }
            command.Execute(null);
        }
    }
}
