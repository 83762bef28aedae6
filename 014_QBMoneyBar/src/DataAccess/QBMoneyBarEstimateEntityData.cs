/*
 * Coordinates the money bar's transaction data by raising load events for handlers elsewhere, then
 * telling the shared QBMoneyBarDataRepository singleton to refilter, refresh and recompute its
 * block totals. Loads go through AllTransactionLoadCommand, whose args carry the repository's date
 * range and report through moreToLoad whether another batch remains. The per-type Load methods
 * skip that event once the repository's IsDataLoaded is set and only switch the filter. Add,
 * update and delete edit the repository's entity list by TransId and then recompute the block
 * matching the entity's Type, plus overdue totals. ReleaseMoneyBarEntityFactory tears down in
 * order: close event, worker stop, repository release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using ManagedCommon.Utils.Tracing;
using ManagedCommon.Utils;
using WpfQBMailEdit;
using QBMoneyBar.Model;
using QBMoneyBar.Commands;

namespace QBMoneyBar.DataAccess
{
    /// <summary>
    /// Holds no transaction data itself; every list and total it touches lives in
    /// QBMoneyBarDataRepository.Instance.
    /// </summary>
    public class QBMoneyBarEstimateEntityData : IDisposable
    {
        private ProxyToQb _proxyToQb;
        private BackgroundWorkerWrapper _backgroundWrapperBlocks;
        /// <summary>
        /// Backing field for Instance; it is public, so outside code can read or replace the shared
        /// object directly.
        /// </summary>
        public static QBMoneyBarEstimateEntityData _qbEntityData;

        /// <summary>
        /// Handlers receive the repository's date range and report through moreToLoad whether
        /// another batch is pending; LoadTransactionsInternal also sets _entityType and
        /// partialLoad.
        /// </summary>
        public event EventHandler<QBMoneyBarAllTransactionLoadCmdArgs> AllTransactionLoadCommand;
        public event EventHandler MoneyBarCloseCommand;
        public event EventHandler AllCustomerLoadCommand;
        
        
        /// <summary>
        /// Creates the shared object on first read and returns that same object until _qbEntityData
        /// is replaced.
        /// </summary>
        public static QBMoneyBarEstimateEntityData Instance
        {
            get
            {
                if (_qbEntityData == null)
                {
                    _qbEntityData = new QBMoneyBarEstimateEntityData();
                }
                return _qbEntityData;
            }
        }
        
        
        /// <summary>
        /// Public, so objects other than the shared Instance can also be built.
        /// </summary>
        public QBMoneyBarEstimateEntityData()
        {
            _proxyToQb = new ProxyToQb();
            _backgroundWrapperBlocks = new BackgroundWorkerWrapper();
        }

        /// <summary>
        /// Re-creates the wrapper when Dispose has nulled it, so loading can restart after
        /// teardown; InitializeInterface runs before StartWork, and any failure is logged, not
        /// rethrown.
        /// </summary>
        public void LoadMoneyBarBlockData()
        {
            try
            {
                if (_backgroundWrapperBlocks == null)
                {
                    _backgroundWrapperBlocks = new BackgroundWorkerWrapper();
                }
                _backgroundWrapperBlocks.InitializeInterface();
                _backgroundWrapperBlocks.StartWork();
            }
            catch (Exception exception)
            {
                TraceMessage.Error("QBMoneyBar Exception occured in LoadMoneyBarEntityData() function " + exception.Message);
            }
        }

        public void LoadMoneyBarCustomerData()
        {
            try
            {
                // The returned dates are discarded; both getters still run before handlers of
                // AllCustomerLoadCommand are raised.
                QBMoneyBarDataRepository.Instance.GetFromDate();
                QBMoneyBarDataRepository.Instance.GetToDate();
                AllCustomerLoadCommand(this, null);
            }
            catch (Exception exception)
            {
                TraceMessage.Error("Exception occured in LoadMoneyBarGridData with message : " + exception.Message);
                TraceMessage.Error(exception.StackTrace);
            }
        }

        /// <summary>
        /// When the first fetch reports nothing more to load, IsDataLoaded is set, after which
        /// LoadTransactionsInternal stops raising its own load event.
        /// </summary>
        public void LoadInitialMoneyBarData()
        {
            if (!FetchMoneyBarTransactions())
            {
                QBMoneyBarDataRepository.Instance.IsDataLoaded = true;
            }
        }

        /// <summary>
        /// Returns true while another batch is pending, so callers can repeat the call until it
        /// returns false.
        /// </summary>
        public bool LoadRemainingMoneybarGridData()
        {
            return FetchMoneyBarTransactions();
        }
        /// <summary>
        /// Raises the load event for the repository's current date range, updates list counts,
        /// refreshes the collection only if the cache list is still empty, and always recomputes
        /// Time and Expense totals before returning moreToLoad.
        /// </summary>
        public bool FetchMoneyBarTransactions()
        {
            DateTime FromDate = QBMoneyBarDataRepository.Instance.GetFromDate();
            DateTime ToDate = QBMoneyBarDataRepository.Instance.GetToDate();

            QBMoneyBarAllTransactionLoadCmdArgs txnLoadCmdArgs = new QBMoneyBarAllTransactionLoadCmdArgs(FromDate, ToDate);

            try
            {
                // Exceptions from handlers are caught below; the method then returns whatever
                // moreToLoad the args hold at that point.
                AllTransactionLoadCommand.Invoke(this, txnLoadCmdArgs);

                QBMoneyBarDataRepository.Instance.UpdateListCount(true);
                if(QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList.Count == 0)
                {
                    QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
                }

            }
            catch (Exception exception)
            {
                TraceMessage.Error("Exception occured in LoadRemainingMoneybarGridData with message : " + exception.Message);
                TraceMessage.Error(exception.StackTrace);
            }
            // Runs even after a failed load, so the Time and Expense block reflects whatever the
            // full list holds now.
            UpdateTimeAndExpenseBlocks();
            return txnLoadCmdArgs.moreToLoad;
        }

        /// <summary>
        /// Counts and sums entities flagged IsTimeAndExpense across the whole list, e.g. totals
        /// 100, 50.5 and 20 give count 3 and amount 170.5; an empty list passes 0 and 0.
        /// </summary>
        public void UpdateTimeAndExpenseBlocks()
        {
            int iTimeExspenseCount = QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList.Count(entity => entity.IsTimeAndExpense);

            decimal dAmount = QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList.Where(entity => entity.IsTimeAndExpense).Sum(entity => entity.Total);

            QBMoneyBarDataRepository.Instance.calculateAmountandNumberTimeAndExpenseBlock(dAmount, iTimeExspenseCount);
        }

        /// <summary>
        /// Each public loader passes an entity type string and a filter; overdue and all invoices
        /// both load "Invoice" and differ only in the filter, while paid transactions load
        /// "Payment".
        /// </summary>
        public void LoadAllEstimates()
        {
            LoadTransactionsInternal("Estimate", FilterCriteria.FILTER_BY_ALL_ESTIMATE);
        }

        public void LoadAllInvoices()
        {
            LoadTransactionsInternal("Invoice", FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK);
        }

        public void LoadAllPaidTxn()
        {
            LoadTransactionsInternal("Payment", FilterCriteria.FILTER_BY_PAID_INVOICE);
        }

        public void LoadAllOverdueInvoices()
        {
            LoadTransactionsInternal("Invoice", FilterCriteria.FILTER_BY_OVERDUE_Txn);
        }

        public void LoadAllSalesOrder()
        {
            LoadTransactionsInternal("Sales Order", FilterCriteria.FILTER_BY_SALES_ORDER);
        }

        public void LoadAllTimeAndExpTxn()
        {
            LoadTransactionsInternal("Time & Expense", FilterCriteria.FILTER_BY_TIMEANDEXPENSE);
        }

        /// <summary>
        /// Requests a full, non-partial load of one entity type only while data is not yet marked
        /// loaded; after that the call only reapplies a filter.
        /// </summary>
        private void LoadTransactionsInternal(string transactionType, FilterCriteria filterType)
        {
            if (!QBMoneyBarDataRepository.Instance.IsDataLoaded)
            {
                DateTime FromDate = QBMoneyBarDataRepository.Instance.GetFromDate();
                DateTime ToDate = QBMoneyBarDataRepository.Instance.GetToDate();

                QBMoneyBarAllTransactionLoadCmdArgs txnLoadCmdArgs = new QBMoneyBarAllTransactionLoadCmdArgs(FromDate, ToDate);
                txnLoadCmdArgs._entityType = transactionType;
                // Unlike FetchMoneyBarTransactions, which leaves partialLoad at the args default,
                // this explicitly sets it to false.
                txnLoadCmdArgs.partialLoad = false;

                try
                {
                    AllTransactionLoadCommand(this, txnLoadCmdArgs);
                }
                catch (Exception exception)
                {
                    TraceMessage.Error("Exception occured in LoadTransactionInternal with message : " + exception.Message);
                    TraceMessage.Error(exception.StackTrace);
                }
            }

            // Runs whether the load was skipped, succeeded or failed, so switching blocks after
            // loading only changes the filter and refreshes.
            QBMoneyBarDataRepository.Instance.filterValue = filterType;
            QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(true);
            QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
        }

        /// <summary>
        /// Skips entities whose TransId is already present: FirstOrDefault yields null when no
        /// match exists, and IndexOf on that gives -1, e.g. adding TransId 7 to a list already
        /// holding 7 finds index 0 and does nothing.
        /// </summary>
        public void AddNewTxnEntity(QBAllIncomeTransactionEntity newQBTxnEntity)
        {
            if (QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList.IndexOf(QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList.Where(X => X.TransId == newQBTxnEntity.TransId).FirstOrDefault()) == -1)
            {
                QBMoneyBarDataRepository.Instance.AddTxnData(QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList, newQBTxnEntity);

                QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(false);
                QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();

                choosecalculateamount(newQBTxnEntity);

            }
        }

        /// <summary>
        /// A null entity or one whose Type is the string "NULL" serves as an end marker that
        /// refilters, refreshes and recomputes Time and Expense totals; with bComplete false,
        /// entities are added without refiltering each time.
        /// </summary>
        public void AddTimeAndExpenseTxnEntity(QBAllIncomeTransactionEntity timeExpEntity, bool bComplete)
        {
            if (timeExpEntity != null && timeExpEntity.Type != "NULL")
            {
                QBMoneyBarDataRepository.Instance.AddTxnData(QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList, timeExpEntity);

                if (bComplete)
                {
                    QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(false);
                    QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();

                    choosecalculateamount(timeExpEntity);
                }
            }
            else
            {
                QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(false);
                QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
                QBMoneyBarDataRepository.Instance.calculateAmountandNumberTimeAndExpenseBlock();
            }
        }

        /// <summary>
        /// Picks which block totals to recompute from the entity's Type: invoice-like types update
        /// invoices, "Payment" updates both invoices and paid, and unlisted types update nothing
        /// here.
        /// </summary>
        public void choosecalculateamount(QBAllIncomeTransactionEntity newQBTxnEntity)
        {
            switch (newQBTxnEntity.Type)
            {
                case "Estimate": QBMoneyBarDataRepository.Instance.calculateAmountandNumberEstimates();
                    break;
                case "Invoice": 
                case "Stmt Charge": 
                case "Credit Memo": 
                case "Credit Note": 
                case "General Journal": 
                    QBMoneyBarDataRepository.Instance.calculateAmountandNumberInvoices();
                    break;
                case "Sales Order": QBMoneyBarDataRepository.Instance.calculateAmountandNumberSalesOrders();
                    break;
                case "Sales Receipt": 
                    QBMoneyBarDataRepository.Instance.calculateAmountandNumberPaidBlock();
                    break;
                case "Payment":
                    QBMoneyBarDataRepository.Instance.calculateAmountandNumberInvoices();
                    QBMoneyBarDataRepository.Instance.calculateAmountandNumberPaidBlock();
                    break;
                case "Time & Expense": QBMoneyBarDataRepository.Instance.calculateAmountandNumberTimeAndExpenseBlock();
                    break;
                default: break;
            }

            // Overdue totals are recomputed for every type, including ones the switch ignores.
            QBMoneyBarDataRepository.Instance.calculateAmountandNumberOverdueinvoices();
        }

        public void RefreshCacheListOnLinkedTransChange()
        {
            QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(true);
            QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
        }

        /// <summary>
        /// Replaces the entity with the same TransId, drops its cached copy when the new state
        /// counts as complete, recomputes totals and refilters; an unknown TransId falls through to
        /// AddNewTxnEntity.
        /// </summary>
        public void UpdateTxnEntity(QBAllIncomeTransactionEntity updateQBTxnEntity)
        {
            bool bfound = false;

            foreach (QBAllIncomeTransactionEntity qbTransEntity in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList)
            {
                if (qbTransEntity.TransId == updateQBTxnEntity.TransId)
                {
                    // Removal happens before AddTxnData so the list never holds two entries with
                    // this TransId, and the break below ends the loop right after the list is
                    // changed.
                    bfound = true; QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList.Remove(qbTransEntity);
                    QBMoneyBarDataRepository.Instance.AddTxnData(QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList, updateQBTxnEntity);

                    // Looks up the cached object itself, since RemoveTransaction removes that
                    // object from the cache list.
                    QBAllIncomeTransactionEntity qbTransactioEntity = QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityListCache.Find(txnEntity => txnEntity.TransId == updateQBTxnEntity.TransId);

                    if (qbTransactioEntity != null && OkayToRemoveTransaction(updateQBTxnEntity.Type, updateQBTxnEntity))
                    {
                        RemoveTransaction(qbTransactioEntity);
                    }

                    choosecalculateamount(updateQBTxnEntity);

                    QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(false);
                    QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
                    break;
                }
            }
            if (!bfound)
            {
                AddNewTxnEntity(updateQBTxnEntity);
            }
        }

        /// <summary>
        /// Completeness rules: invoice-like types when paid, general journals when not receivable,
        /// estimates when inactive or paid, sales orders when fully invoiced or paid; any other
        /// type, such as "Payment" or "Time &amp; Expense", returns false.
        /// </summary>
        public bool OkayToRemoveTransaction(String txnType, QBAllIncomeTransactionEntity updateQBTxnEntity)
        {
            bool isTransactionComplete = false;

            switch (txnType)
            {
                case "Invoice":
                case "Credit Memo":
                case "Credit Note":
                case "Stmt Charge":
                    if (updateQBTxnEntity.Ispaid)
                    {
                        isTransactionComplete = true;
                    }
                    break;

                case "General Journal":

                    if (!updateQBTxnEntity.IsAccntRecievable)
                    {
                        isTransactionComplete = true;
                    }
                    break;

                case "Estimate":
                    if (!updateQBTxnEntity.IsActive || updateQBTxnEntity.Ispaid)
                    {
                        isTransactionComplete = true;
                    }
                    break;

                case "Sales Order":
                    if (updateQBTxnEntity.IsFullyInvoiced || updateQBTxnEntity.Ispaid)
                    {
                        isTransactionComplete = true;
                    }
                    break;
            }
            return isTransactionComplete;
        }

        /// <summary>
        /// Removes only from the cache list; the main entity list is left unchanged.
        /// </summary>
        public void RemoveTransaction(QBAllIncomeTransactionEntity updateQBTxnEntity)
        {
            QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityListCache.Remove(updateQBTxnEntity);
        }

        /// <summary>
        /// An unknown transId changes nothing; a match is removed, the view is refiltered and
        /// refreshed, and totals are recomputed from the removed entity's Type.
        /// </summary>
        public void DeleteTxnEntity(long transId)
        {
            foreach (QBAllIncomeTransactionEntity deletedQBTxnEntity in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList)
            {
                if(deletedQBTxnEntity.TransId == transId)
                {
                    QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList.Remove(deletedQBTxnEntity);
                    QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(false);
                    QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();

                    choosecalculateamount(deletedQBTxnEntity);
                    break;
                }
            }
        }

        /// <summary>
        /// Raises the close event first, then stops the background worker, then releases the
        /// repository; Instance still returns this same object afterwards.
        /// </summary>
        public void ReleaseMoneyBarEntityFactory()
        {
            CloseMoneybar();
            Dispose();
            QBMoneyBarDataRepository.Instance.ReleaseRepository();
        }

        public void CloseMoneybar()
        {
            // The null check makes closing with no subscribers a no-op.
            if (MoneyBarCloseCommand != null)
            {
                MoneyBarCloseCommand(this, null);
            }
        }

        /// <summary>
        /// Nulling the wrapper makes a second Dispose skip StopWork and lets LoadMoneyBarBlockData
        /// build a fresh one; if StopWork throws, the error is logged, the wrapper stays set, and
        /// _proxyToQb is still cleared.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_backgroundWrapperBlocks != null)
                {
                    _backgroundWrapperBlocks.StopWork();
                    _backgroundWrapperBlocks = null;
                }
            }

            catch (Exception exception)
            {
                TraceMessage.Error("QBMoneyBar Exception occured in Dispose() function" + exception.Message);
            }
            _proxyToQb = null;
        }
    }
}
