/*
 * Code-behind for a WPF pane that lists cached invoices through the shared
 * TransactionLeftPaneViewModel singleton. On load it raises the view model's load event and then
 * queues a refill of the displayed list on the dispatcher. Sort and filter clicks store the chosen
 * criterion on the view model before running it, so later additions can reapply both, while search
 * matches over every invoice. Unloading drops both singletons, so the next Instance access builds
 * a fresh control bound to a fresh view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

using TransactionLeftPane.ViewModel;
using System.Windows.Threading;
using TransactionLeftPane.Model;
using TransactionLeftPane.Commands;

namespace TransactionLeftPane
{
    /// <summary>
    /// 
    /// This class shows the invoice list from local cache.
    /// 
    /// </summary>
    public partial class TransactionLeftPaneUserControl : UserControl
    {
        /// <summary>
        /// Passed as the sender when Add_New_invoice raises ExecuteCommand.
        /// </summary>
        const string qbCommandInvoice = "qbw:new";
        private delegate Int64 ExecuteQBCommandDelegate(string commandString);
        public static event EventHandler<ExecutedHomePageCommandEventArgs> ExecuteCommand;
        static private ExecuteQBCommandDelegate m_pFuncExecuteQBCommand;

        private static TransactionLeftPaneUserControl _TransactionLeftPaneUserControl;

        public static TransactionLeftPaneUserControl Instance
        {
            // Created on first access; UserControlUnloaded resets the field, so the next access
            // builds a new control.
            get { if (_TransactionLeftPaneUserControl == null) { _TransactionLeftPaneUserControl = new TransactionLeftPaneUserControl(); } return _TransactionLeftPaneUserControl; }
        }

        public TransactionLeftPaneUserControl()
        {
            this.InitializeComponent();
            this.DataContext = TransactionLeftPaneViewModel.Instance;

            this.Loaded += new RoutedEventHandler(this.UserControlLoaded);
            this.Unloaded += new RoutedEventHandler(this.UserControlUnloaded);
        }
        /// <summary>
        /// this method invokes when control is loaded and all set to render
        /// 
        /// </summary>
        public void UserControlLoaded(object obj, RoutedEventArgs args)
        {
            // Rebinding is needed on reload: Unloaded sets DataContext to null and Cleanup
            // replaces the view model, so the instance set in the constructor is stale.
            this.DataContext = TransactionLeftPaneViewModel.Instance;
            // Handlers, carried over to the new view model by Cleanup, run synchronously here,
            // ahead of the queued refill below.
            TransactionLeftPaneViewModel.Instance.RaiseLoadInvoiceData();

            // Queued rather than called, so it runs after pending dispatcher work; it copies
            // AllInvoices into QBInvoiceCache and reapplies the stored sort.
            Dispatcher.BeginInvoke(new Action(TransactionLeftPaneViewModel.Instance.FillAllInvoiceListView));
        }
        private void DueDate_Click(object sender, RoutedEventArgs e)
        {
            sort_txn.Text = "Sorted by Due Date";
            // Storing the criterion first lets AddNewDataToCustomerList and the filter methods
            // reapply it; the sort itself only reorders the currently shown QBInvoiceCache.
            TransactionLeftPaneViewModel.Instance.sortVale = SortCriteria.SORT_BY_DUE_DATE;
            TransactionLeftPaneViewModel.Instance.SortByDueDate();
        }

        private void Number_Click(object sender, RoutedEventArgs e)
        {
            sort_txn.Text = "Sorted by Number";
            TransactionLeftPaneViewModel.Instance.sortVale = SortCriteria.SORT_BY_NUMBER;
            TransactionLeftPaneViewModel.Instance.SortByNumber();
        }

        private void Amount_Click(object sender, RoutedEventArgs e)
        {
            sort_txn.Text = "Sorted by Amount";
            TransactionLeftPaneViewModel.Instance.sortVale = SortCriteria.SORT_BY_AMOUNT;
            TransactionLeftPaneViewModel.Instance.SortByAmount();
        }

        private void Name_Click(object sender, RoutedEventArgs e)
        {
            sort_txn.Text = "Sorted by Name";
            TransactionLeftPaneViewModel.Instance.sortVale = SortCriteria.SORT_BY_NAME;
            TransactionLeftPaneViewModel.Instance.SortByName();
        }

        private void Date_Click(object sender, RoutedEventArgs e)
        {
            sort_txn.Text = "Sorted by Date";
            TransactionLeftPaneViewModel.Instance.sortVale = SortCriteria.SORT_BY_DATE;
            TransactionLeftPaneViewModel.Instance.SortByDate();
        }

        private void Alltxn_Click(object sender, RoutedEventArgs e)
        {
            txntype_text.Text = "All Invoice";
            // FillAllInvoiceListView rebuilds the shown list from AllInvoices and reapplies the
            // stored sort, as the other filter handlers do.
            TransactionLeftPaneViewModel.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
            TransactionLeftPaneViewModel.Instance.FillAllInvoiceListView();
        }

        private void Overduetxn_Click(object sender, RoutedEventArgs e)
        {
            txntype_text.Text = "Overdue Invoice";
            TransactionLeftPaneViewModel.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICE;
            // Keeps invoices whose DueDate is before DateTime.Today, so one due today is not
            // counted as overdue.
            TransactionLeftPaneViewModel.Instance.ShowPastDueInvoices();
        }

        private void Pendingtxn_Click(object sender, RoutedEventArgs e)
        {
            txntype_text.Text = "Pending Invoice";
            TransactionLeftPaneViewModel.Instance.filterValue = FilterCriteria.FILTER_BY_PENDING_INVOICE;
            TransactionLeftPaneViewModel.Instance.ShowPendingInvoices();
        }

        private void Voidtxn_Click(object sender, RoutedEventArgs e)
        {
            txntype_text.Text = "Void Invoice";
            TransactionLeftPaneViewModel.Instance.filterValue = FilterCriteria.FILTER_BY_VOID_INVOICE;
            TransactionLeftPaneViewModel.Instance.ShowVoidInvoices();
        }

        private void Paidtxn_Click(object sender, RoutedEventArgs e)
        {
            txntype_text.Text = "Paid Invoice";
            TransactionLeftPaneViewModel.Instance.filterValue = FilterCriteria.FILTER_BY_PAID_INVOICE;
            TransactionLeftPaneViewModel.Instance.ShowPaidInvoices();
        }

        private void FindButton_Click(object sender, RoutedEventArgs e)
        {
            // Searches all invoices, not just the current filter: the text is trimmed and matched
            // case-insensitively as a substring of name, due date, amount or ID, and neither
            // filterValue nor the stored sort is reapplied.
            TransactionLeftPaneViewModel.Instance.FilterInvoiceList(Find_text.Text);
        }

        private void Display_PopupToolTip(object sender, MouseEventArgs e)
        {
            // The hovered ListViewItem's DataContext is the QBInvoiceData it shows; the popup then
            // opens at the mouse pointer.
            var listViewItem = e.Source as ListViewItem;
            var invoice = (QBInvoiceData)listViewItem.DataContext;

            popup_customerName.Text = invoice.CustomerName;
            popup_DueDate.Text = invoice.DueDateStr;
            popup_Amout.Text = invoice.AmountStr;
            popup_InvoiceId.Text = invoice.InvoiceID;
            listViewPopup.PlacementTarget = listViewItem;
            listViewPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;

            listViewPopup.IsOpen = true;
        }

        private void Remove_PopupToolTip(object sender, MouseEventArgs e)
        {
            listViewPopup.IsOpen = false;
        }

        private void Add_New_invoice(object sender, MouseButtonEventArgs e)
        {
            // The command string travels as the sender of the event.
            ExecuteCommand(qbCommandInvoice, new ExecutedHomePageCommandEventArgs(CommandKind.ExecuteQBCommand));
        }

        private void UserControlUnloaded(object sender, RoutedEventArgs e)
        {
            if (_TransactionLeftPaneUserControl != null)
            {
                _TransactionLeftPaneUserControl = null;
            }
            // Cleanup swaps in a new view model with an empty repository and moves the load
            // handlers to it, so the next load can refill it.
            TransactionLeftPaneViewModel.Cleanup();
            // Releases the binding to the discarded view model.
            this.DataContext = null;
        }
    }
}
