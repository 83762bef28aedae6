/*
 * Chooses the next batch of customer groups from the model. It passes their transaction ids and
 * types to QuickBooks through unmanaged memory, then reads back per-transaction lock status and
 * attachment names. CustomersInCurrentFetchCyle is shared state: the
 * TransactionsForNativeTransition getter resets it and counts it up. UpdateModel and
 * GeneratePayLoad then use it as the batch size. GeneratePayLoad packages the first N groups with
 * host info, lock status and attachment names. It removes the groups and their lock status from
 * the model.
 */
using QBMoneyBar.Items;
using QBMoneyBar.Model;
using QBMoneyBar.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ManagedCommon.Utils.Tracing;
using ManagedCommon.Utils;

namespace QBMoneyBar.Utils
{
    internal abstract class EmailGroupCollectionFactoryTemplate : EmailGroupCollectionFactoryBase
    {
        /// <summary>
        /// This is set as a side effect of reading TransactionsForNativeTransition, not just from
        /// the return value of RetrieveNextSetOfCustomers.
        /// </summary>
        protected override int CustomersInCurrentFetchCyle { get; set; }
        protected List<List<int>> LockStatusGroupedByCustomer { get; set; }
        protected List<List<string>> AttachmentNamesGroupedByCustomer { get; set; }
        protected ProxyToQb QBProxy { get; set; }
        protected virtual QBMoneyBar.Model.EmailCModelXml Model { get; set; }
        protected override void Init(QBMoneyBar.Model.EmailCModelXml model)
        {
            CustomersInCurrentFetchCyle = 0;
            QBProxy = new ProxyToQb();
            this.Model = model;

            LockStatusGroupedByCustomer = new List<List<int>>();
            AttachmentNamesGroupedByCustomer = new List<List<string>>();
        }
        protected override void Conclude()
        { }
        /// <summary>
        /// Lays the structs out back to back in one unmanaged block, wraps the block's pointer and
        /// count in a collection struct, and passes a pointer to that struct to GetEmailInfoFrom.
        /// Example: 3 customers with struct size S use a block of 3S bytes, and customer i sits at
        /// base + S*i. Each struct is read back after the call and destroyed before both blocks are
        /// freed.
        /// </summary>
        protected override int RetrieveNextSetOfCustomers()
        {
            List<EmailCNativeTransaction> NativeTransitionResult = TransactionsForNativeTransition;
            if (NativeTransitionResult.Count != 0)
            {
                EmailCNativeTransaction[] TransColl = NativeTransitionResult.OfType<EmailCNativeTransaction>().ToArray();
                int txnCount = NativeTransitionResult.Count;
                // Every element has the same struct type, so the first one's size applies to the
                // whole array.
                int size = Marshal.SizeOf(TransColl[0]);
                var retPtr = Marshal.AllocHGlobal(Marshal.SizeOf(TransColl[0]) * TransColl.Length);

                IntPtr collectionStructPtr = (IntPtr)retPtr;
                for (int i = 0; i < txnCount; ++i)
                {
                    // fDeleteOld is false because the memory is fresh from AllocHGlobal and holds
                    // no earlier structure to release.
                    Marshal.StructureToPtr(TransColl[i], (IntPtr)collectionStructPtr + (size * i), false);
                }

                EmailCNativeTransactionCollection retStruct = new EmailCNativeTransactionCollection();
                retStruct._collection = retPtr;
                retStruct._count = txnCount;

                var retPtr2 = Marshal.AllocHGlobal(Marshal.SizeOf(retStruct));

                Marshal.StructureToPtr(retStruct, retPtr2, false);

                QBProxy.GetEmailInfoFrom(retPtr2);

                Type myType = typeof(EmailCNativeTransaction);
                for (int i = 0; i < txnCount; ++i)
                {
                    IntPtr ptr = (IntPtr)(collectionStructPtr + (size * i));
                    // The struct is copied back out of the block so that values written by the
                    // native call reach managed code.
                    EmailCNativeTransaction innerretStruct = (EmailCNativeTransaction)Marshal.PtrToStructure(ptr, myType);
                    LockStatusGroupedByCustomer.Add(LockStatus(ref innerretStruct));
                    AttachmentNamesGroupedByCustomer.Add(AttachmentNames(ref innerretStruct));
                    // This frees what StructureToPtr allocated for the struct's marshaled fields,
                    // so it must come after the read and before FreeHGlobal.
                    Marshal.DestroyStructure(ptr, myType);
                }
                Marshal.FreeHGlobal(retPtr);
                Marshal.FreeHGlobal(retPtr2);
                retPtr = IntPtr.Zero;
                retPtr2 = IntPtr.Zero;
            }

            // This equals CustomersInCurrentFetchCyle as set by the getter, or 0 when the model
            // has no groups.
            return NativeTransitionResult.Count();
        }
        protected override void UpdateModel()
        {
            Model.LockStatusGroupedByCustomer = LockStatusGroupedByCustomer;
            Model.AttachmentNameGroupedByCustomer = AttachmentNamesGroupedByCustomer;
        }


        List<int> LockStatus(ref EmailCNativeTransaction retStruct)
        {
            return retStruct.mLockStatus.OfType<int>().ToList();
        }

        List<string> AttachmentNames(ref EmailCNativeTransaction retStruct)
        {
            return retStruct.mAttachmentNames.OfType<string>().ToList();
        }

        /// <summary>
        /// Reading this property resets CustomersInCurrentFetchCyle to 0 and leaves it equal to the
        /// number of groups taken.
        /// </summary>
        private List<EmailCNativeTransaction> TransactionsForNativeTransition
        {
            get
            {
                int customersCount = this.Model.TxnsGroupedByCustomer.Count;
                var txngroups = this.Model.TxnsGroupedByCustomer;
                List<EmailCNativeTransaction> retValue = new List<EmailCNativeTransaction>();

                CustomersInCurrentFetchCyle = 0;
                int AccumulatedCount = 0;
                
                try
                {
                    // Whole customer groups are added while the running transaction total is at
                    // most 10. The check runs before each group, so a batch can go past 10.
                    // Example: groups of 4, 5, 3 and 2 add 4, then 9, then 12, and stop with 3
                    // customers. A single group of 20 forms a batch on its own.
                    while (CustomersInCurrentFetchCyle < customersCount && AccumulatedCount <= 10)
                    {
                        EmailCNativeTransaction retStruct = new EmailCNativeTransaction();

                        List<int> alltxIds = new List<int>();
                        List<string> alltxTypes = new List<string>();
                        List<int> alltxLockStatus = new List<int>();

                        int currentGroupTransCount = 0;

                        foreach (var tx in txngroups.ElementAt(CustomersInCurrentFetchCyle).Transactions)
                        {
                            alltxIds.Add(tx.TransId);
                            alltxTypes.Add(tx.Type);
                            // Every lock status starts at 0; the values read back after
                            // GetEmailInfoFrom replace these.
                            alltxLockStatus.Add(0);
                            currentGroupTransCount++;
                            AccumulatedCount++;
                        }

                        var customerName = txngroups.ElementAt(CustomersInCurrentFetchCyle).CustomerName;
                        // If no repository customer has this full name, FirstOrDefault returns
                        // null. Reading RecNum then throws, and the catch below logs and rethrows
                        // it.
                        retStruct.mRecNum = QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList.Where(x => x.CustomerFullName == customerName).FirstOrDefault().RecNum;
                        // Both counts must equal the length of the id and type arrays.
                        retStruct.mTransactionTypeCount = retStruct.mDBRecordIdCount = currentGroupTransCount;
                        retStruct.mDBRecordIds = alltxIds.OfType<int>().ToArray();
                        retStruct.mTransactionTypes = alltxTypes.OfType<string>().ToArray();
                        retStruct.mLockStatus = alltxLockStatus.OfType<int>().ToArray();
                        // One null slot per transaction; the strings are read back after the
                        // native call.
                        retStruct.mAttachmentNames = new string[retStruct.mDBRecordIds.Count()];

                        retValue.Add(retStruct);
                        CustomersInCurrentFetchCyle++;
                    }
                }
                catch(Exception)
                {
                    // The index still points at the group being built, so the log names the
                    // customer whose entry failed.
                    TraceMessage.Error("Error while retrieving information for" + txngroups.ElementAt(CustomersInCurrentFetchCyle).CustomerName);
                    throw;    
                }
                
                return retValue;
            }
        }
        /// <summary>
        /// The fetches must run before the removals, or the payload would hold the next batch.
        /// Attachment names are fetched, but only the transaction groups and lock status are
        /// removed from the model here.
        /// </summary>
        protected virtual Tuple<string, IEnumerable<CustomerGroup>, IEnumerable<IEnumerable<int>>, IEnumerable<IEnumerable<string>>> GeneratePayLoad()
        {
            var txnGroups = Model.FetchFirstNGroupedTransactions(CustomersInCurrentFetchCyle);
            var hostinfo = Model.RawEmailCInformation;
            var lockStatusByCustomer = Model.FetchFirstNGroupedLockStatus(CustomersInCurrentFetchCyle);
            var attnames = Model.FetchFirstNGroupedAttachmentNames(CustomersInCurrentFetchCyle);
            Tuple<String, IEnumerable<CustomerGroup>,
                IEnumerable<IEnumerable<int>>, IEnumerable<IEnumerable<string>>>
                FirstNCustomerGroups = new Tuple<String,
                IEnumerable<CustomerGroup>,
                IEnumerable<IEnumerable<int>>, IEnumerable<IEnumerable<string>>>
                (hostinfo, txnGroups, lockStatusByCustomer, attnames);

            Model.RemoveFirstNGroupedTransactions(CustomersInCurrentFetchCyle);
            Model.RemoveFirstNGroupedLockStatus(CustomersInCurrentFetchCyle);

            return FirstNCustomerGroups;
        }

    }
}
