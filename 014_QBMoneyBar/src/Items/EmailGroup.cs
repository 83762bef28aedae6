/*
 * Models one customer's group of transactions to be emailed together. Addressing is copied from an
 * EmailCInfo, the subject and body are built from resources, and the TransactionItem objects are
 * kept in an observable collection shown through a ListCollectionView. The group watches each
 * added item's PropertyChanged, so selection changes raise SelectAllTransactions and
 * GroupTransactionsChanged notifications on the group. Selecting or clearing all items goes
 * through native code via ProxyToQb, which returns per-item lock statuses that decide the final
 * selection. Callers feed the total, the document number range and the creation date range through
 * the Update methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using QBMoneyBar.Model;

namespace QBMoneyBar.Items
{
    public sealed class EmailGroup : EmailBaseItem
    {
        public EmailGroup(EmailCModelXml model, EmailCInfo from, string customerName, int customerRecNum)
        {
            if (from == null) { throw new System.ArgumentNullException("from", "is null in EmailGroup::EmailGroup"); }
            ToAddress = from.ToAddress;
            FromAddress = from.FromAddress;
            FromAddressList = from.FromAddressList;
            CCAddresses = from.CCAddresses;
            BccAddresses = from.BccAddresses;
            Salutation = from.Salutation;
            AltAddresses = from.AltAddresses;
            CombinedEmailsList = new ObservableCollection<WpfQBMailEdit.TokenizerEmail>();
            // EmailGroupNumber is assigned before the body is built because the CustomerName
            // property used for the body looks the customer up by this number; the body uses that
            // repository name, not the customerName argument, which only goes into Name.
            EmailGroupNumber = customerRecNum;
            Name = customerName;
            EmailBodyBase emailBodyBase = new EmailBody(model, CustomerName);
            EmailSubjectBase emailSubjectBase = new EmailSubject(model);
            Body = emailBodyBase.Body;
            Subject = emailSubjectBase.Subject;
            MaxDocNumber = null;
            MinDocNumber = null;
            TotalAmountAsDecimal = 0m;
            TransactionItemCollection = new ObservableCollection<TransactionItem>();
            // The view wraps the same collection, so items added later through AddTransactionItem
            // appear in it and the sort methods act on it.
            TransactionItemCollectionView = new ListCollectionView(TransactionItemCollection);
            mIsSelected = true;
            // Assigning null does nothing, because the setter ignores values without HasValue, so
            // no native call is made during construction.
            SelectAllTransactions = null;
            MaxDocNumber = string.Empty;
            MinDocNumber = string.Empty;
            // DateTime.MinValue marks the create date range as empty; UpdateMinMaxCreateDate
            // relies on this marker for the first date.
            MinCreateDateAsDate = System.DateTime.MinValue;
            MaxCreateDateAsDate = System.DateTime.MinValue;
            mPreventSpuriousUpdates = false;
            _NameBrush = System.Windows.Media.Brushes.Black;
        }
        // Members that are normal .NET CLR properties
        private System.Windows.Media.Brush _NameBrush;

        /// <summary>
        /// Raises NameBrush on every set, even when the same brush is assigned again.
        /// </summary>
        public System.Windows.Media.Brush NameBrush
        {
            get { return _NameBrush; }
            set
            {
                _NameBrush = value;
                NotifyPropertyChanged("NameBrush");
            }
        }

        public string Name { get; set; }

        public string ToAddress { get; set; }

        public string FromAddress { get; set; }

        public List<string> FromAddressList { get; set; }

        public string CCAddresses { get; set; }

        public string BccAddresses { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public string Salutation { get; set; }

        public int EmailGroupNumber { get; private set; }

        public string AltAddresses { get; set; }

        private ObservableCollection<WpfQBMailEdit.TokenizerEmail> _CombinedEmailsList;
        public ObservableCollection<WpfQBMailEdit.TokenizerEmail> CombinedEmailsList
        {
            get { return _CombinedEmailsList; }
            // Notifies only when a different collection instance is assigned; changes inside the
            // collection come from ObservableCollection's own events.
            set
            {
                if (_CombinedEmailsList != value)
                {
                    _CombinedEmailsList = value;
                    NotifyPropertyChanged("CombinedEmailsList");
                }
            }
        }

        #region Email Group properties
        // Members that are read only properties
        public ReadOnlyCollection<string> AttachmentList
        {
            // Lists the attachment names of selected items in collection order; reading
            // TransactionItemSelected.Value requires every item's selection to be non-null.
            get
            {
                List<string> attachementList = new List<string>();
                foreach (TransactionItem transactionItem in TransactionItemCollection)
                {
                    if (transactionItem.TransactionItemSelected.Value)
                        attachementList.Add(transactionItem.AttachmentName);
                }
                return new ReadOnlyCollection<string>(attachementList);
            }
        }

        public string DelimitedStringForEmail
        {
            get
            {
                return Utils.DelimitedStringGenerator.GenerateDelimitedStringForEmailGroup(this);
            }
        }

        /// <summary>
        /// Counts only items whose selection is true, leaving out null and false ones, so a group
        /// of 5 items with 3 checked gives 3.
        /// </summary>
        public int TransactionsToSend
        {
            get
            {
                int toSend = 0;
                if (0 < TotalTransactions)
                    toSend = TransactionItemCollection.Where(item => item.TransactionItemSelected == true).Count();
                return toSend;
            }
        }

        public int TotalTransactions
        {
            get
            {
                return TransactionItemCollection.Count();
            }
        }

        /// <summary>
        /// Sums AttachmentSize over selected items only, with the same non-null requirement as
        /// AttachmentList.
        /// </summary>
        public double TotalAttachmentSize
        {
            get
            {
                double attcSize = 0;
                foreach (TransactionItem transactionItem in TransactionItemCollection)
                {
                    if (transactionItem.TransactionItemSelected.Value)
                        attcSize += transactionItem.AttachmentSize;
                }
                return attcSize;
            }
        }

        // Non UI bound members
        private bool mIsSelected;
        /// <summary>
        /// A null assignment is ignored and raises no notification; the getter never returns null.
        /// </summary>
        public Nullable<bool> EmailGroupSelected
        {
            get
            {
                return mIsSelected;
            }
            set
            {
                if (value.HasValue)
                {
                    mIsSelected = value.Value;
                    NotifyPropertyChanged("EmailGroupSelected");
                }
            }
        }


        private bool mPreventSpuriousUpdates;
        /// <summary>
        /// Reads as true for an empty group, because TransactionsToSend and TotalTransactions are
        /// then both 0.
        /// </summary>
        public Nullable<bool> SelectAllTransactions
        {
            get
            {
                // We select all only when all transactions are sendable
                return TransactionsToSend == TotalTransactions;
            }
            set
            {
                // Perform the magic of checking/ unchecking only when user does it. Otherwise bindings can
                // cause this to be called repeatedly and be a performance hit
                if (value.HasValue)
                {
                    // Set before the helper so TransactionItem_PropertyChanged skips its
                    // notifications for each changed item; the single GroupTransactionsChanged
                    // notification below then covers the whole change.
                    mPreventSpuriousUpdates = true;
                    SelectAllTransactionsHelper(value.Value);
                    mPreventSpuriousUpdates = false;
                    NotifyPropertyChanged("GroupTransactionsChanged");
                }
            }
        }

        /// <summary>
        /// Sends only the items whose selection differs from bSelect, where a null selection also
        /// differs, to native code in one marshalled EmailCNativeTransaction. It then applies the
        /// lock status returned for each item. For example, selecting all in a group of 4 where 1
        /// is already checked sends 3 ids, each with lock status 0; if 1, 0, 1 comes back, the
        /// first and third become selected and the second is cleared.
        /// </summary>
        private void SelectAllTransactionsHelper(bool bSelect = true)
        {
            ViewModel.EmailCNativeTransaction transactionStruct = new ViewModel.EmailCNativeTransaction();
            List<int> selectedTransactions = new List<int>();
            List<string> selectedTransactionTypes = new List<string>();
            List<int> unLocked = new List<int>();
            List<TransactionItem> selectedGrids = new List<TransactionItem>();
            int iCount = 0;
            foreach (TransactionItem transactionItem in TransactionItemCollection)
            {
                if (transactionItem.TransactionItemSelected != bSelect)
                {
                    selectedTransactions.Add(transactionItem.TransactionId);
                    selectedTransactionTypes.Add(transactionItem.TXType);
                    unLocked.Add((int)0);
                    iCount++;
                    selectedGrids.Add(transactionItem);
                }
            }
            transactionStruct.mRecNum = EmailGroupNumber;
            // Both counts equal the number of items sent, matching the lengths of the id and type
            // arrays built below.
            transactionStruct.mDBRecordIdCount = transactionStruct.mTransactionTypeCount = iCount;
            transactionStruct.mDBRecordIds = selectedTransactions.OfType<int>().ToArray();
            transactionStruct.mTransactionTypes = selectedTransactionTypes.OfType<string>().ToArray();
            transactionStruct.mLockStatus = unLocked.OfType<int>().ToArray();
            // Attachment names are sent as an array of nulls of the same length.
            transactionStruct.mAttachmentNames = new string[transactionStruct.mDBRecordIds.Count()];
            // The struct is copied into unmanaged memory so the native AffectTransactions call can
            // work on it; bSelect is passed as 1 or 0.
            IntPtr transactionStructIntPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(transactionStruct));
            System.Runtime.InteropServices.Marshal.StructureToPtr(transactionStruct, transactionStructIntPtr, false);
            new ManagedCommon.Utils.ProxyToQb().AffectTransactions(transactionStructIntPtr, bSelect ? 1 : 0);
            Type structType = typeof(ViewModel.EmailCNativeTransaction);
            // The struct is read back before DestroyStructure, which frees memory held by its
            // marshalled fields.
            var transaction = (ViewModel.EmailCNativeTransaction)System.Runtime.InteropServices.Marshal.PtrToStructure(transactionStructIntPtr, structType);
            // selectedGrids holds the sent items in the same order as the arrays, so advancing the
            // enumerator once per returned lock status pairs each status with its item; the first
            // MoveNext places it on the first item.
            IEnumerator<TransactionItem> enumerator = selectedGrids.GetEnumerator();
            enumerator.MoveNext();
            foreach (var item in transaction.mLockStatus)
            {
                enumerator.Current.TransactionItemSelectedSimple = item != 0;
                enumerator.MoveNext();
            }
            // DestroyStructure releases the memory owned by the marshalled fields before
            // FreeHGlobal releases the block itself.
            System.Runtime.InteropServices.Marshal.DestroyStructure(transactionStructIntPtr, structType);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(transactionStructIntPtr);
            transactionStructIntPtr = IntPtr.Zero;
        }

        /// <summary>
        /// Added to by UpdateTotalAmount; nothing in this class resets it after construction.
        /// </summary>
        public decimal TotalAmountAsDecimal { get; set; }

        public string MaxDocNumber { get; set; }

        public string MinDocNumber { get; set; }

        public DateTime MinCreateDateAsDate { get; set; }

        public DateTime MaxCreateDateAsDate { get; set; }

        public CollectionView TransactionItemCollectionView
        {
            get; set;
        }

        public ObservableCollection<TransactionItem> TransactionItemCollection { get; private set; }

        // This function is the route for adding items to MMEG Transaction collection.
        public void AddTransactionItem(EmailGroup ownerGroup,
                                       int id,
                                       string name,
                                       string txType,
                                       string docNumber,
                                       DateTime createDate,
                                       decimal amount,
                                       string attachmentCollection,
                                       double attachmentSize,
                                       int lockStatus)
        {
            TransactionItem transactionItem = null;
            TransactionItemCollection.Add(transactionItem = new TransactionItem(ownerGroup, id, name, txType, docNumber, createDate, amount, attachmentCollection, attachmentSize, EmailGroupNumber, lockStatus));
            // This subscription links item selection changes to the group's SelectAllTransactions
            // and GroupTransactionsChanged notifications.
            transactionItem.PropertyChanged += TransactionItem_PropertyChanged;
        }

        public void UpdateTotalAmount(decimal transactionAmount)
        {
            // Adds to the running total; a negative amount lowers it.
            TotalAmountAsDecimal += transactionAmount;
        }

        /// <summary>
        /// Document numbers are compared as culture-aware strings, not as numbers, and null or
        /// empty values are ignored. For example, "5" sets both bounds, "3" then lowers the min,
        /// and "8" raises the max; a later "10" sorts below "3" as a string and becomes the min.
        /// </summary>
        public void UpdateMinMaxDocumentNumber(string transactionNumber)
        {
            if (!string.IsNullOrEmpty(transactionNumber))
            {
                if (string.IsNullOrEmpty(MinDocNumber) ||
                    string.Compare(transactionNumber, MinDocNumber, false, CultureInfo.CurrentCulture) < 0)
                {
                    MinDocNumber = transactionNumber;
                    if (string.IsNullOrEmpty(MaxDocNumber))
                        MaxDocNumber = transactionNumber;
                    // Apart from the first value, which sets both bounds, the early returns mean one
                    // call updates at most one bound. A value below the current min never updates the max.
                    return;
                }
                if (string.Compare(MaxDocNumber, transactionNumber, false, CultureInfo.CurrentCulture) < 0)
                {
                    MaxDocNumber = transactionNumber;
                    return;
                }
            }
        }

        /// <summary>
        /// For example, with days 3, 1 and 5 in that order: day 3 sets both max and min, day 1
        /// lowers the min, and day 5 raises only the max.
        /// </summary>
        public void UpdateMinMaxCreateDate(DateTime createDate)
        {
            // The first date sets the min; after that the min is updated only when the new date is
            // not the new max.
            MaxCreateDateAsDate = (new DateTime[] { createDate, MaxCreateDateAsDate }).Max();
            if (MinCreateDateAsDate == System.DateTime.MinValue)
                MinCreateDateAsDate = createDate;
            else if (MaxCreateDateAsDate != createDate)
                MinCreateDateAsDate = (new DateTime[] { createDate, MinCreateDateAsDate }).Min();
        }

        public void SortTransactionItemCollectionOnBalance(bool ascending)
        {
            System.ComponentModel.ListSortDirection direction = System.ComponentModel.ListSortDirection.Ascending;
            if (!ascending)
                direction = System.ComponentModel.ListSortDirection.Descending;

            // GetDefaultView returns the collection view itself here, so the cast relies on
            // TransactionItemCollectionView being the ListCollectionView set in the constructor.
            // The new CustomSort replaces any earlier one, including a create date sort.
            ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(TransactionItemCollectionView);
            TransactionItemSort tic = new TransactionItemSort(direction, TransactionSortCriteria.Balance);
            view.CustomSort = tic;
            TransactionItemCollectionView.Refresh();
        }

        public void SortTransactionItemCollectionOnCreateDate(bool ascending)
        {
            System.ComponentModel.ListSortDirection direction = System.ComponentModel.ListSortDirection.Ascending;
            if (!ascending)
                direction = System.ComponentModel.ListSortDirection.Descending;
            ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(TransactionItemCollectionView);
            // Orders by CreateDateAsDate; this CustomSort replaces any balance sort set earlier.
            TransactionItemSort tic = new TransactionItemSort(direction, TransactionSortCriteria.CreateDate);
            view.CustomSort = tic;
            TransactionItemCollectionView.Refresh();
        }
        #endregion

        private void TransactionItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reacts only to selection changes, and stays quiet while SelectAllTransactions is
            // applying a bulk change.
            if (e.PropertyName == "TransactionItemSelected")
            {
                if (!mPreventSpuriousUpdates)
                {
                    NotifyPropertyChanged("SelectAllTransactions");
                    NotifyPropertyChanged("GroupTransactionsChanged");
                }
            }
        }


        /// <summary>
        /// Needs a record in the repository's customer list whose RecNum equals EmailGroupNumber.
        /// If that record has no salutation, first, middle or last name, the ParentId chain is
        /// followed up to the first ancestor that has one. If the top of the chain has none either,
        /// its plain CustomerName is returned. Otherwise the non-empty parts are joined with single
        /// spaces, so an empty salutation and middle name with first name F and last name L give "F
        /// L".
        /// </summary>
        private string CustomerName
        {
            get
            {
                ObservableCollection<QBAllCustomerNameEntity> allCustomers = QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList;
                QBAllCustomerNameEntity customer = allCustomers.Where((c) => c.RecNum == EmailGroupNumber).FirstOrDefault();
                if (string.IsNullOrEmpty(customer.CustomerSalutation) &&
                    string.IsNullOrEmpty(customer.CustomerFirstName) &&
                    string.IsNullOrEmpty(customer.CustomerMiName) &&
                    string.IsNullOrEmpty(customer.CustomerLastName))
                {
                    int parentId = customer.ParentId;
                    while (
                        (parentId != 0) &&
                        string.IsNullOrEmpty(customer.CustomerSalutation) &&
                        string.IsNullOrEmpty(customer.CustomerFirstName) &&
                        string.IsNullOrEmpty(customer.CustomerMiName) &&
                        string.IsNullOrEmpty(customer.CustomerLastName)
                        )
                    {
                        customer = allCustomers.Where((c) => c.RecNum == parentId).FirstOrDefault();
                        parentId = customer.ParentId;
                    }
                    if (parentId == 0 &&
                        string.IsNullOrEmpty(customer.CustomerSalutation) &&
                        string.IsNullOrEmpty(customer.CustomerFirstName) &&
                        string.IsNullOrEmpty(customer.CustomerMiName) &&
                        string.IsNullOrEmpty(customer.CustomerLastName))
                    { // reached the top-level customer
                        return customer.CustomerName;
                    }
                }

                return customer.CustomerSalutation + (string.IsNullOrEmpty(customer.CustomerSalutation) ? "" : " ") +
                        customer.CustomerFirstName + (string.IsNullOrEmpty(customer.CustomerFirstName) ? "" : " ") +
                        customer.CustomerMiName + (string.IsNullOrEmpty(customer.CustomerMiName) ? "" : " ") +
                        customer.CustomerLastName;
            }
        }
    }
}
