/*
 * Runs the money bar's database totals on a BackgroundWorker thread so the caller is not blocked.
 * StartWork launches DoWork, which connects through MoneyBarDBInterface. DoWork then reads an
 * amount and a count for five transaction categories in a fixed order and passes each pair to the
 * matching calculate method on the QBMoneyBarDataRepository singleton. When the worker finishes,
 * the completion handler sets the repository's NoDataFound text for the current filter, marks the
 * block update complete, logs any error and releases the connection. The interface object is
 * dropped after every run, so InitializeInterface has to run again before the next StartWork.
 */
using System.ComponentModel;
using System.Data;

using QBMoneyBar.Model;
using QBMoneyBar.Utils;

namespace QBMoneyBar.DataAccess
{
    public class BackgroundWorkerWrapper
    {
        /// <summary>
        /// Created once in the constructor; StopWork disposes it and sets it to null when no run is
        /// in progress, so StartWork must not be called after that.
        /// </summary>
        private BackgroundWorker _entityDataWorker;
        /// <summary>
        /// Used by DoWork on the worker thread and then by the completion handler; created by
        /// InitializeInterface and set to null at the end of every run.
        /// </summary>
        private MoneyBarDBInterface _moneyBarDBInterface;

        public BackgroundWorkerWrapper()
        {
            _entityDataWorker = new BackgroundWorker();
            // Needed because StopWork calls CancelAsync, which throws InvalidOperationException on
            // a worker that does not support cancellation.
            _entityDataWorker.WorkerSupportsCancellation = true;
            _entityDataWorker.DoWork += new DoWorkEventHandler(_entityDataWorker_DoWork);
            _entityDataWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_entityDataWorker_RunWorkerCompleted);
            InitializeInterface();
        }

        #region Public member function

        /// <summary>
        /// Creates the interface only when none exists, so repeated calls keep the same object; it
        /// must be called before StartWork whenever a previous run has finished and released it.
        /// </summary>
        public void InitializeInterface()
        {
            if (_moneyBarDBInterface == null)
            {
                _moneyBarDBInterface = new MoneyBarDBInterface();
            }
        }

        /// <summary>
        /// Ignores the call while a run is in progress, since RunWorkerAsync throws
        /// InvalidOperationException on a busy worker.
        /// </summary>
        public void StartWork()
        {
            if (!_entityDataWorker.IsBusy)
            {
                _entityDataWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// While a run is going this only requests cancellation, which DoWork sees at its next
        /// check between categories; when idle it disposes the worker instead.
        /// </summary>
        public void StopWork()
        {
            if (_entityDataWorker.IsBusy)
            {
                _entityDataWorker.CancelAsync();
            }
            else
            {
                _entityDataWorker.Dispose();
                _entityDataWorker = null;
            }
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// The connection is opened on the worker thread; if it fails, the DataException ends the
        /// run and BackgroundWorker hands it to the completion handler through e.Error.
        /// </summary>
        private void _entityDataWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            if (_moneyBarDBInterface.InitializeDBInterface())
            {
                decimal amountForCompleteBlock = 0;
                int numOfItemsForCompleteBlock = 0;

                // Categories run in the order estimate, sales order, invoice, overdue invoice,
                // paid; each resets the pair to zero, fills it by ref and hands it to the
                // repository.
                amountForCompleteBlock = 0;
                numOfItemsForCompleteBlock = 0;
                _moneyBarDBInterface.GetAmountAndCount(MoneyBarView.MoneyBar_Estimate, ref amountForCompleteBlock, ref numOfItemsForCompleteBlock);
                QBMoneyBarDataRepository.Instance.calculateAmountandNumberEstimates(amountForCompleteBlock, numOfItemsForCompleteBlock);

                // Cancellation is checked only between categories, so after CancelAsync the
                // current query and repository update still finish and the remaining categories
                // are skipped.
                if (worker.CancellationPending)
                    return;

                amountForCompleteBlock = 0;
                numOfItemsForCompleteBlock = 0;
                _moneyBarDBInterface.GetAmountAndCount(MoneyBarView.MoneyBar_SalesOrder, ref amountForCompleteBlock, ref numOfItemsForCompleteBlock);
                QBMoneyBarDataRepository.Instance.calculateAmountandNumberSalesOrders(amountForCompleteBlock, numOfItemsForCompleteBlock);

                if (worker.CancellationPending)
                    return;

                amountForCompleteBlock = 0;
                numOfItemsForCompleteBlock = 0;
                _moneyBarDBInterface.GetAmountAndCount(MoneyBarView.MoneyBar_Invoice, ref amountForCompleteBlock, ref numOfItemsForCompleteBlock);
                QBMoneyBarDataRepository.Instance.calculateAmountandNumberInvoices(amountForCompleteBlock, numOfItemsForCompleteBlock);

                if (worker.CancellationPending)
                    return;

                amountForCompleteBlock = 0;
                numOfItemsForCompleteBlock = 0;
                _moneyBarDBInterface.GetAmountAndCount(MoneyBarView.MoneyBar_Overdueinvoice, ref amountForCompleteBlock, ref numOfItemsForCompleteBlock);
                QBMoneyBarDataRepository.Instance.calculateAmountandNumberOverdueinvoices(amountForCompleteBlock, numOfItemsForCompleteBlock);

                if (worker.CancellationPending)
                    return;

                // PaidBlock
                amountForCompleteBlock = 0;
                numOfItemsForCompleteBlock = 0;
                _moneyBarDBInterface.GetAmountAndCount(MoneyBarView.MoneyBar_Paid, ref amountForCompleteBlock, ref numOfItemsForCompleteBlock);
                QBMoneyBarDataRepository.Instance.calculateAmountandNumberPaidBlock(amountForCompleteBlock, numOfItemsForCompleteBlock);
            }
            else
            {
                throw new DataException("Failed to InitializeDBInterface. Connection couldn't be created");
            }
        }

        /// <summary>
        /// Runs after DoWork returns, whether it finished, returned early on cancellation or threw.
        /// The header text is set before IsBlockUpdateComplete becomes true, so code reading the
        /// flag sees the NoDataFound value already updated.
        /// </summary>
        private void _entityDataWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UpdateDataFoundHeader();
            QBMoneyBarDataRepository.Instance.IsBlockUpdateComplete = true;
            // An exception from DoWork, including the DataException for a failed connection, is
            // only logged here; the repository is still marked complete with whatever totals it
            // held before the failure.
            if (e.Error != null)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception thrown in background thread with message : " + e.Error.Message);
                ManagedCommon.Utils.Tracing.TraceMessage.Error(e.Error.StackTrace);
            }

            // Release also works after a failed connect, because CreateDBConnection creates the
            // connection object before trying to connect; the interface is then dropped, so the
            // next run needs InitializeInterface.
            _moneyBarDBInterface.ReleaseDBInterface();
            _moneyBarDBInterface = null;
        }

        #endregion

        #region Helper Function

        /// <summary>
        /// Chooses the NoDataFound text from the counts matching the repository's current filter:
        /// any non-zero relevant count gives "Hidden", otherwise "Visible". For example, with
        /// FILTER_BY_ALL_TXN and every count zero the text is "Visible"; with only PaidItemCount at
        /// 2 it is "Hidden". A filter value not listed in the switch leaves shouldHide false and so
        /// also gives "Visible".
        /// </summary>
        private void UpdateDataFoundHeader()
        {
            bool shouldHide = false;

            switch (QBMoneyBarDataRepository.Instance.filterValue)
            {
                case FilterCriteria.FILTER_BY_ALL_ESTIMATE:
                    {
                        if (QBMoneyBarDataRepository.Instance.TransAmtCnt.EstimateCount != 0)
                        {
                            shouldHide = true;
                        }
                    }
                    break;
                case FilterCriteria.FILTER_BY_SALES_ORDER:
                    {
                        if (QBMoneyBarDataRepository.Instance.TransAmtCnt.SalesOrderCount != 0)
                        {
                            shouldHide = true;
                        }
                    }
                    break;
                case FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK:
                    {
                        if (QBMoneyBarDataRepository.Instance.TransAmtCnt.InvoiceCount != 0)
                        {
                            shouldHide = true;
                        }
                    }
                    break;
                case FilterCriteria.FILTER_BY_OVERDUE_Txn:
                    {
                        if (QBMoneyBarDataRepository.Instance.TransAmtCnt.OverDueInvoicesCount != 0)
                        {
                            shouldHide = true;
                        }
                    }
                    break;
                case FilterCriteria.FILTER_BY_PAID_INVOICE:
                    {
                        if (QBMoneyBarDataRepository.Instance.TransAmtCnt.PaidItemCount != 0)
                        {
                            shouldHide = true;
                        }
                    }
                    break;
                case FilterCriteria.FILTER_BY_ALL_TXN:
                    {
                        if (QBMoneyBarDataRepository.Instance.TransAmtCnt.InvoiceCount != 0 ||
                            QBMoneyBarDataRepository.Instance.TransAmtCnt.PaidItemCount != 0 ||
                            QBMoneyBarDataRepository.Instance.TransAmtCnt.OverDueInvoicesCount != 0 ||
                            QBMoneyBarDataRepository.Instance.TransAmtCnt.SalesOrderCount != 0 ||
                            QBMoneyBarDataRepository.Instance.TransAmtCnt.EstimateCount != 0)
                        {
                            shouldHide = true;
                        }
                    }
                    break;

            }

            if (shouldHide)
            {
                QBMoneyBarDataRepository.Instance.NoDataFound = "Hidden";
            }
            else
            {
                QBMoneyBarDataRepository.Instance.NoDataFound = "Visible";
            }
        }
        #endregion
    }
}
