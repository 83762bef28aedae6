/*
 * Builds EmailGroup objects from a four-part payload, one group per customer, and keeps them in a
 * list. The background worker wrapper hands that list to the model once its work completes.
 * IEmailGroupAddBase.Process fixes the order of work: it unpacks the payload, then loops once per
 * EmailCInfo, creating a group and then filling it with transactions. EmailGroupAddImpl walks four
 * parallel sequences with enumerators that are advanced together, so the nth email info, customer
 * group, lock-status list and attachment-name list are taken to describe the same customer. Each
 * raw transaction entity is wrapped in a private type chosen by its transaction flags, which
 * decides the type text and amount reported.
 */
namespace QBMoneyBar.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;

    using ManagedCommon.Utils.Tracing;
    using QBMoneyBar.Items;
    using QBMoneyBar.Model;
    using QBMoneyBar.Resources;

    /// <summary>
    /// The base class that does an add EmailGroup and EmailCInfo to the EmailCViewModel's consolidated email collection.
    /// </summary>
    abstract class IEmailGroupAddBase
    {
        /// <summary>
        /// Responsible for orchestration of Add 
        /// </summary>
        /// <param name="args"></param>
        public void Process(object args)
        {
            // A null payload is rejected before any state is touched; a non-null object of another
            // type fails later in the tuple casts with an InvalidCastException.
            if (args == null)
            {
                throw new ArgumentNullException("args", "is null in IEmailGroupAddBase::Process");
            }

            // Must run first: it sets the enumerators and the result list that
            // CustomersIncurrentCycle, CreateEmailGroup and AddEmailGroup all read.
            RetrievePayLoadInformation(args);
            // Total customers accross the app.
            for (int customerCounter = this.CustomersIncurrentCycle, lockStatusCounter = 0; 
                customerCounter != lockStatusCounter; 
                lockStatusCounter++)
            {
                // CustomersIncurrentCycle is read once in the loop initializer, so the body runs
                // exactly that many times; for example three EmailCInfo items give passes with
                // lockStatusCounter 0, 1 and 2, and zero items give no pass at all. Reading
                // CreateEmailGroup advances every enumerator by one, so it must come before
                // AddEmailGroup uses their Current values.
                EmailGroup EmailGroup = CreateEmailGroup;
                if (EmailGroup != null)
                {
                    // AddEmailGroup uses the lock-status and attachment-name lists that
                    // CreateEmailGroup just moved to, so the two calls stay paired within each
                    // pass.
                    AddEmailGroup(EmailGroup);
                }
            }
        }

        /// <summary>
        /// Retrieves assorted payload from the inputs 
        /// </summary>
        /// <param name="args"></param>
        protected abstract void RetrievePayLoadInformation(Object args);

        /// <summary>
        /// Retrieves customer grouped transactions from object models or from payload.
        /// </summary>
        /// <param name="args"></param>
        protected abstract void RetrieveCustomerGroupedTransactions(Object args);

        /// <summary>
        /// Retrieves EmailC collection from payload.
        /// </summary>
        /// <param name="args"></param>
        protected abstract void RetrieveEmailCCollection(Object args);

        /// <summary>
        /// Retrieves Locked Status grouped by users.
        /// </summary>
        /// <param name="args"></param>
        protected abstract void RetrieveLockStatusGroupedByCustomer(Object args);

        /// <summary>
        /// Retrieves attachment names grouped by customer.
        /// </summary>
        /// <param name="args"></param>
        protected abstract void RetrieveAttachmentNamesGroupedByCustomer(Object args);

        /// <summary>
        /// Creates a new EmailCInfo object and returns it to the caller.
        /// </summary>
        protected abstract EmailGroup CreateEmailGroup { get; }

        /// <summary>
        /// Number of customers for which loop runs.
        /// </summary>
        protected abstract int CustomersIncurrentCycle { get; }

        /// <summary>
        /// Adds the Email Info to the collection
        /// </summary>
        /// <param name="EmailGroup"></param>
        protected abstract void AddEmailGroup(EmailGroup EmailGroup);

        /// <summary>
        /// Strategic Restful interface to retrieve the transactions added.
        /// </summary>
        public abstract IEnumerable<EmailGroup> AddedEmailGroupCollection { get; }
    }

    /// <summary>
    /// Implementation for adding Email Group to viewmodel for handling the consolidated email.
    /// </summary>
    sealed class EmailGroupAddImpl : IEmailGroupAddBase
    {

        #region Ctor
        /// <summary>
        /// Ctor for the EmailGroupAddImpl class
        /// </summary>
        public EmailGroupAddImpl(EmailCModelXml model)
        {
            // Only this sequence is cleared here; the enumerators, the other payload sequences and
            // the result list stay null until Process runs, so AddedEmailGroupCollection is null
            // before then.
            TransactionsGroupedByCustomerName = null;

            // This model is passed to each EmailGroup created, while the transaction wrappers read
            // EmailCModelXml.Instance instead.
            Model = model;
        }
        #endregion

        #region Payload Retrieval Methods
        /// <summary>
        /// Retrieves all information but from cross thread calls from the background worker
        /// </summary>
        protected override void RetrievePayLoadInformation(object args)
        {
            // Transactions grouped by Customer
            RetrieveCustomerGroupedTransactions(args);

            // EmailCCollection Used to get email information
            RetrieveEmailCCollection(args);

            // LockStatusCollection - Whether someone else has this record locked.
            RetrieveLockStatusGroupedByCustomer(args);

            // AttachmentNames for the transactions to be sent.
            RetrieveAttachmentNamesGroupedByCustomer(args);

            // Instantiate the EmailGroupCollection
            EmailGroupCollection = new List<EmailGroup>();
        }

        /// <summary>
        /// Retrieves all transactions grouped by customer.
        /// </summary>
        protected override void RetrieveCustomerGroupedTransactions(object args)
        {
            // Item2 holds one CustomerGroup per customer, each carrying that customer's name and
            // its transactions.
            TransactionsGroupedByCustomerName = ((Tuple<string,
                                                       IEnumerable<CustomerGroup>,
                                                       IEnumerable<IEnumerable<int>>,
                                                       IEnumerable<IEnumerable<string>>>)args).Item2;

            // The enumerator starts before the first element; CreateEmailGroup calls MoveNext
            // before any Current is read.
            TransactionsGroupedByCustomerNameIter = TransactionsGroupedByCustomerName.GetEnumerator();
        }

        /// <summary>
        /// Calls EmailCCollection to get the email information.
        /// </summary>
        protected override void RetrieveEmailCCollection(object args)
        {
            // Item1 is a string that EmailCInfoCollection turns into the EmailCInfo list; the size
            // of that list sets how many customers are processed.
            EmailInfoCollection = EmailCInfoCollection(((Tuple<string,
                                                       IEnumerable<CustomerGroup>,
                                                       IEnumerable<IEnumerable<int>>,
                                                       IEnumerable<IEnumerable<string>>>)args).Item1);


            EmailInfoCollectionIter = EmailInfoCollection.GetEnumerator();

        }

        /// <summary>
        /// Payload: collection of Lock status of transactions. Splits and organizes 
        /// the collection by Customers
        /// </summary>
        protected override void RetrieveLockStatusGroupedByCustomer(object args)
        {
            // Item3 holds one list of lock-status integers per customer, in the same customer
            // order as Item2, and each list is consumed one entry per transaction of that
            // customer.
            LockStatusGroupedByCustomer = ((Tuple<string,
                                                  IEnumerable<CustomerGroup>,
                                                  IEnumerable<IEnumerable<int>>,
                                                  IEnumerable<IEnumerable<string>>>)args).Item3;

            LockStatusGroupedByCustomerIter = LockStatusGroupedByCustomer.GetEnumerator();
        }

        /// <summary>
        /// Retrieves attachment names and organizes it by customer groups.
        /// </summary>
        protected override void RetrieveAttachmentNamesGroupedByCustomer(object args)
        {
            // Item4 holds one list of attachment names per customer, aligned with Item2 and Item3
            // in the same way.
            AttachmentNamesGroupedByCustomerName = ((Tuple<string,
                                                           IEnumerable<CustomerGroup>,
                                                           IEnumerable<IEnumerable<int>>,
                                                           IEnumerable<IEnumerable<string>>>)args).Item4;

            AttachmentNamesGroupedByCustomerNameIter = AttachmentNamesGroupedByCustomerName.GetEnumerator();
        }

        /// <summary>
        /// Describes the number of customers participating in this cycle.
        /// </summary>
        protected override int CustomersIncurrentCycle
        {
            get
            {
                // Counts the EmailCInfo items parsed from Item1, not the customer groups, so
                // Item2, Item3 and Item4 need at least that many elements for every pass to find a
                // matching entry.
                return EmailInfoCollection.Count<EmailCInfo>();
            }
        }

        #endregion

        #region Private Methods and Properties for Adding of the EmailGroup
        /// <summary>
        /// Retrieves Name of the currenty processing customer.
        /// </summary>
        private string CurrentCustomerName
        {
            // Getter with a side effect: besides returning the name, it looks up the first
            // customer entity with that full name in QBMoneyBarDataRepository and stores its
            // RecNum in CurrentCustomerRecNum.
            get
            {
                string currentCustomerName = null;
                try
                {
                    // Reads the customer group that the enumerator was last moved to by
                    // CreateEmailGroup.
                    currentCustomerName = TransactionsGroupedByCustomerNameIter.Current.CustomerName;

                    // Get Customer RecNum too...
                    CurrentCustomerRecNum = QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList.
                        Where(x => x.CustomerFullName == currentCustomerName).FirstOrDefault().RecNum;

                    return currentCustomerName;
                }
                catch (Exception)
                {
                    // Logs the customer name, which is still null if reading Current failed, then
                    // rethrows the same exception to the caller.
                    TraceMessage.Error("Error in Retrieving RecNum for customer" + currentCustomerName);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the current Customer's record number - Internal for XML generation.
        /// </summary>
        private int CurrentCustomerRecNum { get; set; }

        /// <summary>
        /// Gets the current customers EmailCInfo.
        /// </summary>
        private EmailCInfo CurrentCustomerEmailCInfo
        {
            get
            {
                // Valid only after CreateEmailGroup has moved this enumerator in the current pass.
                return this.EmailInfoCollectionIter.Current;
            }
        }

        /// <summary>
        /// Creates a new EmailCInfo object and returns it to the caller.
        /// </summary>
        protected override EmailGroup CreateEmailGroup
        {
            get
            {
                // All four enumerators move forward together so that their Current values refer to
                // the same customer position.
                LockStatusGroupedByCustomerIter.MoveNext();
                EmailInfoCollectionIter.MoveNext();
                TransactionsGroupedByCustomerNameIter.MoveNext();
                AttachmentNamesGroupedByCustomerNameIter.MoveNext();
                // Arguments are evaluated left to right, so the CurrentCustomerName getter runs
                // and stores this customer's record number before CurrentCustomerRecNum is read;
                // swapping them would pass the previous customer's number, or 0 for the first
                // customer.
                return new EmailGroup(Model, CurrentCustomerEmailCInfo, CurrentCustomerName, CurrentCustomerRecNum);
            }
        }

        /// <summary>
        /// Gets Current customer's transaction.
        /// </summary>
        private IEnumerable<QBAllIncomeTransactionEntity> CurrentCustomerTransactions
        {
            get
            {
                // Enumerates the transactions of the customer group selected by the last
                // CreateEmailGroup call.
                return TransactionsGroupedByCustomerNameIter.Current.Transactions;
            }
        }

        /// <summary>
        /// Adds current transaction to EmailCInfo.
        /// </summary>
        private void AddATransactionToEmailCInfo(EmailGroup emailGroup, QBAllIncomeTransactionEntity transactionItem, int lockStatus, string attachmentName)
        {
            // The wrapper chosen by TransactionParser decides Type and Amount, while the
            // attachment name and lock status come from the parallel per-customer lists rather
            // than from the entity.
            MoneyBarTransactionBase moneyBarTransaction = TransactionParser(transactionItem);
            // Add Current Transaction
            emailGroup.AddTransactionItem(
                emailGroup,
                moneyBarTransaction.TransactionId,
                moneyBarTransaction.Name,
                moneyBarTransaction.Type,
                moneyBarTransaction.Num,
                moneyBarTransaction.DateTime,
                moneyBarTransaction.Amount,
                attachmentName,
                moneyBarTransaction.AttachmentSize,
                lockStatus
            );
        }

        /// <summary>
        /// Adds transactions to Email C Info.
        /// </summary>
        private void AddTransactionsToEmailCInfo(EmailGroup EmailGroup, IEnumerable<int> lockStatusCollection, IEnumerable<string> attachmentNameCollection)
        {
            var lockStatusIter = lockStatusCollection.GetEnumerator();
            var attachmentNameIter = attachmentNameCollection.GetEnumerator();

            // Both enumerators are moved onto their first element before the loop and advanced
            // after each transaction, so the nth transaction gets the nth lock status and name;
            // for transactions t1, t2 with lock statuses 0, 1 and names a, b, t1 gets 0 and a, and
            // t2 gets 1 and b.
            lockStatusIter.MoveNext();
            attachmentNameIter.MoveNext();

            foreach (var x in CurrentCustomerTransactions)
            {
                int currentLockStatus = lockStatusIter.Current;
                string currentAttachmentName = attachmentNameIter.Current;
                AddATransactionToEmailCInfo(EmailGroup, x, currentLockStatus, currentAttachmentName);
                lockStatusIter.MoveNext();
                attachmentNameIter.MoveNext();
            }
        }

        /// <summary>
        /// Adds EmailCInfo to the collection
        /// </summary>
        /// <param name="EmailGroup"></param>
        protected override void AddEmailGroup(EmailGroup EmailGroup)
        {
            // Current here is the per-customer lock-status list and attachment-name list that
            // CreateEmailGroup moved to in this pass.
            AddTransactionsToEmailCInfo(
                    EmailGroup,
                    LockStatusGroupedByCustomerIter.Current,
                    AttachmentNamesGroupedByCustomerNameIter.Current);

            // The group is added only after all its transactions have been filled in.
            EmailGroupCollection.Add(EmailGroup);
        }
        #endregion

        #region Helper methods for adding of the EmailGroup
        private Collection<EmailCInfo> EmailCInfoCollection(string xmlStream)
        {
            // Delegates to EmailItemsImpl.GetEmailItems for the EmailCInfo list built from the
            // Item1 string.
            return EmailItemsImpl.GetEmailItems(xmlStream);
        }

        private MoneyBarTransactionBase TransactionParser(QBAllIncomeTransactionEntity transactionEntity)
        {
            MoneyBarTransactionBase moneyBarTransaction = null;

            // The first flag found true, checked in this order, decides the wrapper; an entity
            // matching none of the checked flags raises an ArgumentException that ends the whole
            // Process call.
            if (transactionEntity.IsInvoice)
            {
                moneyBarTransaction = new MoneyBarInvoice(transactionEntity);
            }
            else if (transactionEntity.IsCreditMemo)
            {
                moneyBarTransaction = new MoneyBarCreditMemo(transactionEntity);
            }
            else if (transactionEntity.IsPayment)
            {
                moneyBarTransaction = new MoneyBarPayment(transactionEntity);
            }
            else if (transactionEntity.IsEstimate)
            {
                moneyBarTransaction = new MoneyBarEstimate(transactionEntity);
            }
            else if (transactionEntity.IsSalesReceipt)
            {
                moneyBarTransaction = new MoneyBarSalesReceipt(transactionEntity);
            }
            else if (transactionEntity.IsRecievePayment)
            {
                moneyBarTransaction = new MoneyBarReceivePayment(transactionEntity);
            }
            else if (transactionEntity.IsSalesOrder)
            {
                moneyBarTransaction = new MoneyBarReceivePayment(transactionEntity);
            }
            else
            {
                throw new ArgumentException("transactionEntity" + transactionEntity.Type, " is not supported");
            }

            return moneyBarTransaction;
        }

        /// <summary>
        /// The base class that lets us create different objects based on the transaction type.
        /// </summary>
        private abstract class MoneyBarTransactionBase
        {
            /// <summary>
            /// Base for the per-type wrappers; it exposes the entity's fields through virtual
            /// properties so a subtype can change how Type or Amount is reported.
            /// </summary>
            protected MoneyBarTransactionBase(QBAllIncomeTransactionEntity transactionEntity)
            {
                // A null entity throws here, so every property below can read TransactionEntity
                // directly.
                if (transactionEntity == null)
                {
                    throw new ArgumentNullException("transactionEntity", "is null in MoneyBarTransactionBase::MoneyBarTransactionBase");
                }
                // Reads the singleton model rather than the model given to EmailGroupAddImpl, and
                // copies the company name for email from it at construction time.
                Model = EmailCModelXml.Instance;
                TransactionEntity = transactionEntity;
                CompanyNameForEmail = Model.CompanyNameForEmail;
                ProcessId = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
            }

            public virtual int TransactionId
            {
                get
                {
                    return TransactionEntity.TransId;
                }
            }

            public virtual string Name
            {
                get
                {
                    return TransactionEntity.Name;
                }
            }

            public virtual string Type
            {
                get
                {
                    return TransactionEntity.Type;
                }
            }

            public virtual string Num
            {
                get
                {
                    return TransactionEntity.Num;
                }
            }

            public virtual DateTime DateTime
            {
                get
                {
                    return TransactionEntity.Date;
                }
            }

            public virtual decimal Amount
            {
                get
                {
                    return TransactionEntity.AmountDue;
                }
            }

            /// <summary>
            /// Returns the same fixed size for every transaction, whatever its entity or type;
            /// AddATransactionToEmailCInfo passes it straight into AddTransactionItem.
            /// </summary>
            public double AttachmentSize
            {
                get
                {
                    return 60000.0;
                }
            }

            protected QBAllIncomeTransactionEntity TransactionEntity
            {
                get;
                // Assigned only by the constructor, after the null check.
                private set;
            }

            protected virtual string CompanyNameForEmail
            {
                get;
                set;
            }

            private string ProcessId
            {
                get;
                set;
            }

            private EmailCModelXml Model
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Class that represents the Invoice transaction from FenriVex.
        /// </summary>
        private sealed class MoneyBarInvoice : MoneyBarTransactionBase
        {
            /// <summary>
            /// Its Date and Amount overrides return the same entity fields as the base properties.
            /// </summary>
            public MoneyBarInvoice(QBAllIncomeTransactionEntity currentTransactionItem) :
                base(currentTransactionItem) { }

            // Overridables.
            public override DateTime DateTime
            {
                get
                {
                    return TransactionEntity.Date;
                }
            }

            public override decimal Amount
            {
                get
                {
                    return TransactionEntity.AmountDue;
                }
            }
        }

        /// <summary>
        /// Class that represents the Credit Memo transaction from FenriVex.
        /// </summary>
        private sealed class MoneyBarCreditMemo : MoneyBarTransactionBase
        {
            /// <summary>
            /// Both overrides return the same fields as the base, so credit memos report their
            /// amount due.
            /// </summary>
            public MoneyBarCreditMemo(QBAllIncomeTransactionEntity currentTransactionItem) :
                base(currentTransactionItem) { }

            // Overridables.
            public override DateTime DateTime
            {
                get
                {
                    return TransactionEntity.Date;
                }
            }

            public override decimal Amount
            {
                get
                {
                    return TransactionEntity.AmountDue;
                }
            }

        }

        /// <summary>
        /// Class that represents the Payment transaction from FenriVex.
        /// </summary>
        private sealed class MoneyBarPayment : MoneyBarTransactionBase
        {
            /// <summary>
            /// Loaded once by the static constructor before the first MoneyBarPayment is created,
            /// and shared by all instances.
            /// </summary>
            private static string unAppliedPayment;
            static MoneyBarPayment()
            {
                // Looks up the UnAppliedPayment entry in the string resources for the current UI
                // culture.
                unAppliedPayment = StringResources.ResourceManager.GetString("UnAppliedPayment");
            }

            public MoneyBarPayment(QBAllIncomeTransactionEntity currentTransactionItem) :
                base(currentTransactionItem) { }

            // Overridables.
            public override DateTime DateTime
            {
                get
                {
                    return TransactionEntity.Date;
                }
            }

            public override decimal Amount
            {
                get
                {
                    // An unpaid payment reports its amount due and a paid one its total; with
                    // Ispaid false, AmountDue 50 and Total 200 the value is 50, and with Ispaid
                    // true it is 200.
                    if (!TransactionEntity.Ispaid)
                    {
                        return TransactionEntity.AmountDue;
                    }
                    else
                    {
                        return TransactionEntity.Total;
                    }

                }
            }

            public override string Type
            {
                get
                {
                    // Unpaid payments show the resource text in place of the entity's type; paid
                    // ones fall back to the base Type, which is the entity's own Type.
                    if (!TransactionEntity.Ispaid)
                    {
                        return unAppliedPayment;
                    }
                    else
                    {
                        return base.Type;
                    }
                }
            }
        }

        /// <summary>
        /// Class that represents the Estimate transaction from FenriVex.
        /// </summary>
        private sealed class MoneyBarEstimate : MoneyBarTransactionBase
        {
            /// <summary>
            /// Both overrides return the same fields as the base properties.
            /// </summary>
            public MoneyBarEstimate(QBAllIncomeTransactionEntity currentTransactionItem) :
                base(currentTransactionItem) { }

            // Overridables.
            public override DateTime DateTime
            {
                get
                {
                    return TransactionEntity.Date;
                }
            }

            public override decimal Amount
            {
                get
                {
                    return TransactionEntity.AmountDue;
                }
            }
        }

        /// <summary>
        /// Class that represents the Sales Receipt transaction from FenriVex.
        /// </summary>
        private sealed class MoneyBarSalesReceipt : MoneyBarTransactionBase
        {
            /// <summary>
            /// Both overrides return the same fields as the base properties.
            /// </summary>
            public MoneyBarSalesReceipt(QBAllIncomeTransactionEntity currentTransactionItem) :
                base(currentTransactionItem) { }

            // Overridables.
            public override DateTime DateTime
            {
                get
                {
                    return TransactionEntity.Date;
                }
            }

            public override decimal Amount
            {
                get
                {
                    return TransactionEntity.AmountDue;
                }
            }
        }

        /// <summary>
        /// Class that represents the Receive Payments transaction from FenriVex.
        /// </summary>
        private sealed class MoneyBarReceivePayment : MoneyBarTransactionBase
        {
            /// <summary>
            /// Both overrides return the same fields as the base properties.
            /// </summary>
            public MoneyBarReceivePayment(QBAllIncomeTransactionEntity currentTransactionItem) :
                base(currentTransactionItem) { }

            // Overridables.
            public override DateTime DateTime
            {
                get
                {
                    return TransactionEntity.Date;
                }
            }

            public override decimal Amount
            {
                get
                {
                    return TransactionEntity.AmountDue;
                }
            }
        }

        /// <summary>
        /// Class that represents the Sales Order transaction from FenriVex.
        /// </summary>
        private sealed class MoneyBarSalesOrder : MoneyBarTransactionBase
        {
            public MoneyBarSalesOrder(QBAllIncomeTransactionEntity currentTransactionItem) :
                base(currentTransactionItem) { }

            // Overridables.
            public override DateTime DateTime
            {
                get
                {
                    return TransactionEntity.Date;
                }
            }

            public override decimal Amount
            {
                get
                {
                    return TransactionEntity.AmountDue;
                }
            }

        }
        #endregion

        #region Public Interface
        /// <summary>
        /// Replaced with a new empty list by RetrievePayLoadInformation each time Process runs, so
        /// groups from an earlier run on the same instance are dropped.
        /// </summary>
        private List<EmailGroup> EmailGroupCollection
        {
            get;
            set;
        }

        public override IEnumerable<EmailGroup> AddedEmailGroupCollection
        {
            get
            {
                // Returns the list itself; the background worker wrapper reads it once the work
                // has completed and passes it to the model's AddEmailGroupToCollectionRange.
                return EmailGroupCollection;
            }
        }

        /// <summary>
        /// Set by RetrieveEmailCCollection; the loop count comes from this sequence.
        /// </summary>
        public IEnumerable<EmailCInfo> EmailInfoCollection
        {
            get;
            set;
        }

        /// <summary>
        /// Moved by CreateEmailGroup and read through CurrentCustomerEmailCInfo.
        /// </summary>
        public IEnumerator<EmailCInfo> EmailInfoCollectionIter
        {
            get;
            set;
        }

        private IEnumerable<CustomerGroup> TransactionsGroupedByCustomerName
        {
            get;
            set;
        }

        /// <summary>
        /// Shared by CurrentCustomerName and CurrentCustomerTransactions, so both see the same
        /// customer within a pass.
        /// </summary>
        private IEnumerator<CustomerGroup> TransactionsGroupedByCustomerNameIter
        {
            get;
            set;
        }

        private IEnumerable<IEnumerable<int>> LockStatusGroupedByCustomer
        {
            get;
            set;
        }

        /// <summary>
        /// Current is a whole per-customer list, which AddTransactionsToEmailCInfo walks with its
        /// own enumerator.
        /// </summary>
        private IEnumerator<IEnumerable<int>> LockStatusGroupedByCustomerIter
        {
            get;
            set;
        }

        private IEnumerable<IEnumerable<string>> AttachmentNamesGroupedByCustomerName
        {
            get;
            set;
        }

        /// <summary>
        /// Current is a whole per-customer list of names, walked in step with the lock statuses.
        /// </summary>
        private IEnumerator<IEnumerable<string>> AttachmentNamesGroupedByCustomerNameIter
        {
            get;
            set;
        }

        /// <summary>
        /// Passed to each new EmailGroup created in CreateEmailGroup.
        /// </summary>
        private EmailCModelXml Model
        {
            get;
            set;
        }

        #endregion
    }
}
