/*
 * Takes the transactions marked selected in the shared model, removes statement charges, general
 * journal entries and time-and-expense entries after one alert, then groups what is left by
 * customer name and stores the groups back in the model. The abstract base fixes the steps and
 * their order: read the input, check it for unsupported entries, filter only if some were found,
 * then process the list. The check has side effects that the filter depends on. It fills the
 * supported-only list and sets three flags, so both must run on the same instance and in that
 * order. Customer groups are built by appending an empty group and then adding entries to the last
 * one, so the call order matters there as well.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ManagedCommon.Model;
using QBMoneyBar.Model;
using QBMoneyBar.Resources;
using QBMoneyBar.ViewModel;

/// <summary>
/// Implements the necessary functionality to store all transactions including unsupported transactions as 
/// well as customer groups
/// </summary>
namespace QBMoneyBar.Utils
{
    #region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using global::QBMoneyBar.Items;
using global::QBMoneyBar.Model;
using global::QBMoneyBar.ViewModel;
using ManagedCommon.Model;
using QBMoneyBar.Resources;
using WpfQBMailEdit;
    using System.Windows;

    #endregion

    /// <summary>
    /// Implements the necessary functionality to store all transactions including unsupported transactions as 
    /// well as customer groups
    /// </summary>
    internal abstract class IStoreTransactionBase
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the IStoreTransactionBase class
        /// </summary>
        protected IStoreTransactionBase() 
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Carries out the actions defined by classes derived from this class
        /// </summary>
        public virtual void Process()
        {
            // Read once and reused below; for StoreAllTransactions each read of this property
            // builds a new list.
            IEnumerable<QBAllIncomeTransactionEntity> txCollection = this.InputTransactionCollection;
            
            // This check must come before HandleUnsupportedTransactions, because it records the
            // flags and the filtered list that the handler returns.
            if (this.HasUnsupportedTransactions(txCollection) == true)
            {
                txCollection = this.HandleUnsupportedTransactions(txCollection);
            }

            // If nothing was unsupported, the original selection is processed as it stands.
            this.ProcessTransactionList(txCollection);
        }

        /// <summary>
        /// Defines the source of the transactions
        /// </summary>
        /// <returns></returns>
        protected abstract IEnumerable<QBAllIncomeTransactionEntity> InputTransactionCollection
        {
            get;
        }

        /// <summary>
        /// Checks if the list has unsupported transactions
        /// </summary>
        /// <param name="txCollection">transactions list</param>
        /// <returns>true if unsupported transactions exist, false otherwise</returns>
        protected abstract bool HasUnsupportedTransactions(IEnumerable<QBAllIncomeTransactionEntity> txCollection);

        /// <summary>
        /// Handles unsupported transactions
        /// </summary>
        /// <param name="txCollection">input transaction collection</param>
        /// <returns>transaction collection with unsupported transactions removed</returns>
        protected abstract IEnumerable<QBAllIncomeTransactionEntity> HandleUnsupportedTransactions(IEnumerable<QBAllIncomeTransactionEntity> txCollection);

        /// <summary>
        /// Processes the list of supported transactions
        /// </summary>
        protected abstract void ProcessTransactionList(IEnumerable<QBAllIncomeTransactionEntity> txCollection);
        #endregion
    }

    /// <summary>
    /// Stores all transactions in the consolidate window in the memory model
    /// </summary>
    internal class StoreAllTransactions : IStoreTransactionBase 
    {
        // Constructor
        public StoreAllTransactions() 
        {
            this.CustomerGroupCollection = new List<CustomerGroup>();
            this.HasStatementCharges = false;
            this.HasGJEs = false;
            this.HasTimeAndExpenses = false;
            this.AllSupportedTransactionsOnly = new List<QBAllIncomeTransactionEntity>();
            this.Model = EmailCModelXml.Instance;
        }

        // Properties
        /// <summary>
        /// Specifies the transaction from the model
        /// </summary>
        protected override IEnumerable<QBAllIncomeTransactionEntity> InputTransactionCollection
        {
            get
            {
                // Only entries with Isselected true are kept. ToList takes a snapshot, so later
                // changes to the model list do not affect this run.
                return this.Model.MoneyBarTransactionList
                    .Where<QBAllIncomeTransactionEntity>(transactionEntry => (transactionEntry.Isselected == true))
                    .ToList();
            }
        }

        /// <summary>
        /// Stores all customer groups
        /// </summary>
        public List<CustomerGroup> CustomerGroupCollection
        {
            get;
            set;
        }

        protected void AddCustomer(string customerName)
        {
            // Each new group starts empty. AddTransaction then fills it.
            this.CustomerGroupCollection.Add(new CustomerGroup(customerName, new Collection<QBAllIncomeTransactionEntity>()));
        }

        protected void AddTransaction(QBAllIncomeTransactionEntity txnEntity)
        {
            // Last() throws if no customer has been added yet, so AddCustomer must be called
            // before any transaction for that customer.
            this.CustomerGroupCollection.Last().Transactions.Add(txnEntity);
        }

        protected override bool HasUnsupportedTransactions(IEnumerable<QBAllIncomeTransactionEntity> txCollection)
        {
            foreach (QBAllIncomeTransactionEntity txnEntity in txCollection)
            {
                // The && operator stops at the first check that returns true, so for each entry
                // only the flags up to its first match are updated. The combined result returned
                // below is the same either way.
                if(IsStatementCharge(txnEntity) == false && IsGJE(txnEntity) == false && IsTimeAndExpense(txnEntity) == false)
                {
                    // This is the list that HandleUnsupportedTransactions returns in place of the
                    // input.
                    AllSupportedTransactionsOnly.Add(txnEntity);
                }
            }
            return HasStatementCharges || HasGJEs || HasTimeAndExpenses;
        }

        private bool IsStatementCharge(QBAllIncomeTransactionEntity txnEntity)
        {
            bool result = txnEntity.IsStatementCharges;
            // The flag accumulates with OR across the whole collection. Once true, it stays true
            // for this instance.
            HasStatementCharges  = HasStatementCharges || result; // Retain value
            return result;
        }

        private bool IsGJE(QBAllIncomeTransactionEntity txnEntity)
        {
            bool result = txnEntity.IsGeneralJournal;
            HasGJEs = HasGJEs || result; // Retain value
            return result;
        }

        private bool IsTimeAndExpense(QBAllIncomeTransactionEntity txnEntity)
        {
            bool result = txnEntity.IsTimeAndExpense;
            HasTimeAndExpenses  = HasTimeAndExpenses || result; // Retain value
            return result;
        }

        protected override IEnumerable<QBAllIncomeTransactionEntity> HandleUnsupportedTransactions(IEnumerable<QBAllIncomeTransactionEntity> txCollection)
        {
            ResourceManager resourceManager = StringResources.ResourceManager;
            string errString = null;
            // errString stays null when no flag is set. Process calls this method only after the
            // check above returned true.
            if (true == HasGJEs || true == HasStatementCharges || true == HasTimeAndExpenses)
            {
                    errString = resourceManager.GetString("ConsolidatedUnsupportedTransactionSelectionError");
            }

            // Put up message
            CustomMessageBox.Show(QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel.ConsolidatedEmailWindow, errString, "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation);

            // The txCollection argument is not used. The result is the list filled during
            // HasUnsupportedTransactions.
            return AllSupportedTransactionsOnly;
        }

        /// <summary>
        /// Ranks transaction kinds so that sorting in descending order puts estimates first and
        /// credit memos last. For example, an invoice (5) sorts ahead of a sales receipt (3). The
        /// checks run in order, so an entry with several flags gets the highest matching rank. An
        /// entry that matches none of them throws ArgumentException.
        /// </summary>
        protected int Priority(QBAllIncomeTransactionEntity transaction)
        {
            // sorts (estimate&salesordenr&Invoice&statementcharges&creditmemo&payment)
            if (transaction.IsEstimate == true)
            {
                return 7;
            }
            if (transaction.IsSalesOrder == true)
            {
                return 6;
            }
            if (transaction.IsInvoice == true)
            {
                return 5;
            }
            if (transaction.IsStatementCharges == true)
            {
                return 4;
            }
            if (transaction.IsSalesReceipt == true)
            {
                return 3;
            }
            if (transaction.IsRecievePayment == true)
            {
                return 2;
            }
            if (transaction.IsCreditMemo == true)
            {
                return 1;
            }
            throw new ArgumentException("Invalid transaction", transaction.ToString());
        }

        protected override void ProcessTransactionList(IEnumerable<QBAllIncomeTransactionEntity> txCollection)
        {
            // The input is sorted by name and then grouped by name, so the groups come out in name
            // order. Within a group, entries are sorted by Priority descending and then by Date
            // descending. For example, an estimate comes before an invoice even if the invoice is
            // newer. Two invoices are ordered newest first.
            foreach (var perCustomer in
                from name in txCollection.OrderBy<QBAllIncomeTransactionEntity, string>(name => name.Name) group name by name.Name into item
            select (from type in item orderby Priority(type) descending select type).ThenByDescending(date => date.Date)
             .ToList())
            {
                // Every group has at least one entry, so FirstOrDefault never returns null here.
                this.AddCustomer(perCustomer.FirstOrDefault().Name);
                foreach (var perTransaction in perCustomer)
                {

                    this.AddTransaction(perTransaction);
                }
            }

            // Efficiency-Note : only a reference
            this.Model.TxnsGroupedByCustomer = this.CustomerGroupCollection;
        }

        // Private Fields
        private EmailCModelXml Model { get; set; }
        /// <summary>
        /// Filled by HasUnsupportedTransactions and returned by HandleUnsupportedTransactions.
        /// </summary>
        private List<QBAllIncomeTransactionEntity> AllSupportedTransactionsOnly { get; set; }
        /// <summary>
        /// This and the next two flags start false in the constructor and only ever change from
        /// false to true.
        /// </summary>
        private bool HasStatementCharges { get; set; }
        private bool HasGJEs { get; set; }
        private bool HasTimeAndExpenses { get; set; }
    }
}
