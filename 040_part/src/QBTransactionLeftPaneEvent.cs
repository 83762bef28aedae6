/*
 * Hooks OnCommandExecuted to the left pane user control's type-level command event and
 * OnLoadInvoiceData to the left pane view model singleton's invoice-load event.
 */
using TransactionLeftPane.Commands;
using TransactionLeftPane.ViewModel;

partial class QBTransactionLeftPaneEvent
{
    public QBTransactionLeftPaneEvent()
    {
        TransactionLeftPane.TransactionLeftPaneUserControl.ExecuteCommand += OnCommandExecuted;

        var viewModel = TransactionLeftPane.ViewModel.TransactionLeftPaneViewModel.Instance;
        viewModel.LoadInvoiceDataExecuted += new System.Windows.RoutedEventHandler(OnLoadInvoiceData);
    }
};
