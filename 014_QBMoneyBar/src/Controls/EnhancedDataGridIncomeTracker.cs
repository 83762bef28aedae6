/*
 * Turns Enter on a row of the income transaction grid into a command sent through ProxyToQb. Enter
 * is swallowed on key-down so the grid keeps its selection. On key-up, the selected row's Type
 * picks a command template, and its TransId fills in the record number. Sorting on the Num column
 * is replaced by a natural comparison on the default collection view, while other columns sort
 * normally. Errors in both paths are traced rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using System.Windows.Controls;
using QBMoneyBar.Compare;
using QBMoneyBar.Model;

namespace QBMoneyBar.Controls
{
    public class EnhancedDataGridIncomeTracker : EnhancedDataGrid
    {

        private readonly ProxyToQb _proxyToQb = new ProxyToQb();

        /// <summary>
        /// Each template's {0} is filled with the row's TransId; for example, TransId 42 on an
        /// "Invoice" row gives "qbw:invoice?MasterRecordNumber=42".
        /// </summary>
        private const string kQBCommandOpenInvoice = "qbw:invoice?MasterRecordNumber={0}";
        private const string kQBCommandOpenEstimate = "qbw:estimate?MasterRecordNumber={0}";
        private const string kQBCommandOpenReceivePayment = "qbw:recvpmts?MasterRecordNumber={0}";
        private const string kQBCommandOpenSalesOrder = "qbw:salesordermenu?MasterRecordNumber={0}";
        private const string kQBCommandOpenStatmentChange = "qbw:statement_charges?MasterRecordNumber={0}";        
        private const string kQBCommandOpenCreditMemo = "qbw:creditmemo?MasterRecordNumber={0}";
        private const string kQBCommandOpenSalesReceipt = "qbw:cashsale?MasterRecordNumber={0}";
        private const string kQBCommandOpenGeneralJournal = "qbw:genjrnl?MasterRecordNumber={0}";

        void LaunchEditSelectedTransCommandExecute(QBAllIncomeTransactionEntity qbAllIncomeTransactionEntity)
        {
            try
            {
                string message = "";
                int txnId = qbAllIncomeTransactionEntity.TransId;

                // Matching uses exact, case-sensitive type strings, and "Credit Memo" and "Credit
                // Note" share one command.
                switch (qbAllIncomeTransactionEntity.Type)
                {
                    case "Invoice":
                        message = string.Format(kQBCommandOpenInvoice, txnId);
                        break;
                    case "Estimate":
                        message = string.Format(kQBCommandOpenEstimate, txnId);
                        break;
                    case "Sales Order":
                        message = string.Format(kQBCommandOpenSalesOrder, txnId);
                        break;
                    case "Payment":
                        message = string.Format(kQBCommandOpenReceivePayment, txnId);
                        break;
                    case "Sales Receipt":
                        message = string.Format(kQBCommandOpenSalesReceipt, txnId);
                        break;
                    case "Credit Memo":
                    case "Credit Note":
                        message = string.Format(kQBCommandOpenCreditMemo, txnId);
                        break;
                    case "Stmt Charge":
                        message = string.Format(kQBCommandOpenStatmentChange, txnId);
                        break;
                    case "General Journal":
                        message = string.Format(kQBCommandOpenGeneralJournal, txnId);
                        break;
                    // Time & Expense rows send no command string; the row's Name goes to the
                    // conversion call instead, and the method returns early.
                    case "Time & Expense":
                        _proxyToQb.ConvertTimeAndExpenseToInvoice(qbAllIncomeTransactionEntity.Name, true);
                        return;
                    // Any other type sends nothing.
                    default:
                        return;
                }

                _proxyToQb.OnExecuteQBCommandQBMoneyBar(message);
            }
            catch (Exception ex)
            {
                // Exceptions from the entity or the proxy are only traced, so the key press has no
                // visible effect.
                TraceMessage.Error("Exception caught in LaunchEditSelectedTransCommandExecute function " +
                                   ex.Message);
            }
        }

        private DataGridLength _columnWidth;
        public DataGridLength ColumnWidth
        {
            get { return _columnWidth; }
            // Raises PropertyChanged through the inherited helper so that bindings to ColumnWidth
            // refresh.
            set
            {
                _columnWidth = value;
                NotifyPropertyChanged("ColumnWidth");
            }
        }

        /// <summary>
        /// Begin-edit is always reported as allowed and handled, so the base grid's own checks are
        /// skipped.
        /// </summary>
        protected override void OnCanExecuteBeginEdit(CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Swallowing Enter here stops the grid's default move to the next row, so key-up still
            // sees the row the user pressed Enter on.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //If the cell has not been created, then the column of the CurrentCell will be null
                if (CurrentCell.Column != null)
                {
                    // A row is opened only from a cell outside the first displayed column and
                    // outside a column headed "ACTION". Enter in those cells is still marked
                    // handled whenever a current column exists.
                    if (CurrentCell.Column.DisplayIndex != 0)
                    {
                        if (CurrentCell.Column.Header != null)
                        {
                            if (CurrentCell.Column.Header.ToString().Equals("ACTION") == false)
                            {
                                var transSelected = (QBAllIncomeTransactionEntity)SelectedItem;
                                if (transSelected != null)
                                    LaunchEditSelectedTransCommandExecute(transSelected);
                            }
                        }
                    }
                    e.Handled = true;
                }

                // Enter never reaches the base key-up handler, even when no cell is current.
                return;
            }
            base.OnKeyUp(e);
        }

        protected override void OnSorting(DataGridSortingEventArgs eventArgs)
        {
            try
            {
                // Only the column whose sort path is "Num" takes the custom path.
                if (eventArgs.Column.SortMemberPath.Equals("Num"))
                {
                    //Handled=true skips default sorting
                    eventArgs.Handled = true;
                    //Dynamically give a sort direction                    
                    eventArgs.Column.SortDirection = eventArgs.Column.SortDirection != ListSortDirection.Ascending
                                                         ? ListSortDirection.Ascending
                                                         : ListSortDirection.Descending;
                    //Call NaturalComparison to sort the collectionview
                    var lcv = (System.Windows.Data.ListCollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(ItemsSource);
                    // A null or descending direction becomes ascending, and ascending becomes
                    // descending, so the first click sorts ascending. The new direction is handed
                    // to NaturalComparison, which is installed as the view's CustomSort.
                    lcv.CustomSort = new NaturalComparison((ListSortDirection)eventArgs.Column.SortDirection);

                }
                else
                {
                    // All other columns use the grid's built-in sorting.
                    base.OnSorting(eventArgs);
                }
            }
            catch (Exception ex)
            {
                // A failure, such as a default view that is not a ListCollectionView, is traced,
                // and the click otherwise changes nothing.
                TraceMessage.Error("Exception caught in income tracker OnSorting function" + ex.Message);
            }
        }
    }
}
