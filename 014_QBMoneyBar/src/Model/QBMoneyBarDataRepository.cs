/*
 * Keeps one shared store of income transactions and customers for a money bar view, reached
 * through the static Instance property. Transactions arrive through AddTxnData into a master list.
 * ApplyFilterCriteria copies into a cache list the ones that match the current FilterCriteria, the
 * _Fromdate/_Todate range and an optional customer. RefreshAllTransactionCollection then sorts
 * that cache and copies one page of up to 250 rows into an observable collection for display. Page
 * bounds live in the nested TransactionViewCollection, so the filter step must run before the
 * refresh step. Other methods keep a parent-ordered customer list, push customer edits into
 * transactions and fill summary counts in TransAmtCnt.
 */
namespace QBMoneyBar.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Collections.ObjectModel;
    using ManagedCommon.BusienssObjects;
    using QBMoneyBar.DataAccess;
    using QBMoneyBar.ViewModel;
    using ManagedCommon.Utils;
    using System.Globalization;

    /// <summary>
    /// Change notification for the properties below goes through NotifyPropertyChanged, which comes
    /// from BusinessBase. The constructor is private, so instances are made only through Instance.
    /// </summary>
    public class QBMoneyBarDataRepository : BusinessBase
    {
        #region public variables

        /// <summary>
        /// Backing field of Instance. It is public, so outside code can read or replace it.
        /// ReleaseRepository sets it to null, so the next Instance access builds and subscribes a
        /// fresh object.
        /// </summary>
        public static QBMoneyBarDataRepository _qbDataRepository;

        #endregion public variables

        #region Private variables
        /// <summary>
        /// Used for the multi-user check in IsDataLoaded and for event subscription. SetFromDate
        /// and SetToDate create their own ProxyToQb for the fiscal-month call instead of using this
        /// one.
        /// </summary>
        private ProxyToQb _proxyToQb;
        /// <summary>
        /// Master list of every transaction passed to AddTxnData. The filter methods only read it.
        /// The customer edit methods change Name, Email and PhoneNumber on its entries in place.
        /// </summary>
        private List<QBAllIncomeTransactionEntity> _qbAllIncomeTransactionEntityList;
        /// <summary>
        /// Result of the current filter, and the list that RefreshAllTransactionCollection sorts
        /// and pages. It is cleared and refilled on every filter pass and replaced by a sorted copy
        /// on every refresh, so a reference taken earlier can go stale.
        /// </summary>
        private List<QBAllIncomeTransactionEntity> _qbAllIncomeTransactionEntityListCache;
        /// <summary>
        /// Copy of the last filter result, taken before any customer narrowing. SearchCustomer
        /// reads from it, so searching for a second customer starts again from the full filter
        /// result rather than from the first customer's rows.
        /// </summary>
        private List<QBAllIncomeTransactionEntity> _qbAllIncomeTransactionEntityListCustomerCache;
        /// <summary>
        /// Exposed through QBAllIncomeTransactionEntityCol; within this class it is only created
        /// and cleared.
        /// </summary>
        private ObservableCollection<QBAllIncomeTransactionEntity> _QBAllIncomeTransactionEntityCol;
        /// <summary>
        /// The visible page. RefreshAllTransactionCollection clears it and adds the cache entries
        /// from StartIndex up to, but not including, the computed end index, so it holds at most
        /// GridDisplaySize rows. SelectAll and HeaderCheckBoxSync act on this page only.
        /// </summary>
        private ObservableCollection<QBAllIncomeTransactionEntity> _QBAllIncomeTransactionEntityCollectionCache;
        private ObservableCollection<string> _QBTxnStatusCollection;
        public string SelectedValue;
        private ObservableCollection<QBMissingEmailIdStructure> _QBMissingEmailIdCollection;
        private ObservableCollection<QBAllCustomerNameEntity> _qBAllCustomerNameEntityList;
        /// <summary>
        /// The initial range runs from midnight ninety days ago to the moment of construction.
        /// ReinitalizeDataRepository and SetDateFilter replace both bounds. Every date filter keeps
        /// a transaction when its TransactionDate lies within both bounds, inclusive.
        /// </summary>
        private DateTime _Todate = DateTime.Now;
        private DateTime _Fromdate = DateTime.Now.Date.AddDays(-90);
        /// <summary>
        /// Header check state. RefreshAllTransactionCollection and HeaderCheckBoxSync write this
        /// field directly, so the SelectAll setter, which would overwrite every row's Isselected,
        /// does not run.
        /// </summary>
        private bool _selectAll = false;
        private bool _isDataLoaded;
        private string _noDataFound;
        private string _waitDataLoading;
        private bool _isBlockUpdateComplete;
        private bool _enableMuRefreshButton;
        /// <summary>
        /// Nullable because RefreshAllTransactionCollection uses null, rather than false, for the
        /// filters that show no totals. The field stays false until the first refresh.
        /// </summary>
        private bool? _enableOpenBalanceTotals = false;
        private bool? _enableAmountBalanceTotals = false;
        /// <summary>
        /// Only stored and announced here; nothing in this class reads it.
        /// </summary>
        private int _scrollBarPaddingForTotals;
        /// <summary>
        /// Raw total behind OpenBalanceSummationString. It is set through OpenBalanceSummation so
        /// the display string stays in step.
        /// </summary>
        decimal _openBalanceSummation = 0;

        /// <summary>
        /// Rows per page. Paging moves StartIndex and EndIndex by this amount, and
        /// TransactionViewCollection uses it for the first-page bounds.
        /// </summary>
        private const int GridDisplaySize = 250;
        private TransactionViewCollection _transactionViewCollection;
        #endregion Private variables

        #region Properties
        /// <summary>
        /// When set to a customer whose full name is neither empty nor "All", ApplyFilterCriteria
        /// narrows each filter result to that customer and its sub-customers.
        /// </summary>
        public QBAllCustomerNameEntity CustomerSearch;
        /// <summary>
        /// While true, ApplyFilterCriteria and RefreshAllTransactionCollection return at once and
        /// leave the cache, the page and the indexes as they were. It does not block AddTxnData.
        /// </summary>
        public bool LockRefresh = false;
        /// <summary>
        /// The same object is kept for the whole life of this repository, so a view can bind to it
        /// once. Its indexes are changed in place.
        /// </summary>
        public TransactionViewCollection TransactionViewCollectionObject
        {
            get
            {
                return _transactionViewCollection;
            }
        }
        private DefaultFilter _defaultFilterValue;
        private FilterCriteria _filterValue;
        private MoneyBarView _currentView;
        /// <summary>
        /// The value is stored as the DefaultFilter enum through a cast to short, so an int outside
        /// the short range wraps before the enum cast. Reads return the short value widened back to
        /// int.
        /// </summary>
        public int DefaultFilterValue
        {
            get
            {
                return (short)_defaultFilterValue;
            }
            set
            {
                _defaultFilterValue = (DefaultFilter)((short)value);
            }
        }

        public IntPtr QBParent { get; set; }

        /// <summary>
        /// Setting a filter sends paging back to the first page through InitializeIndexes, even
        /// when the same value is set again. It does not refilter, so callers follow with
        /// ApplyFilterCriteria.
        /// </summary>
        public FilterCriteria filterValue
        {
            get
            {
                return _filterValue;
            }
            set
            {
                _filterValue = value;
                _transactionViewCollection.InitializeIndexes();
            }
        }



        /// <summary>
        /// Read by ShowRecievePaymentTxn, which widens its match in the MoneyBar_Paid view.
        /// </summary>
        public MoneyBarView CurrentView
        {
            get
            {
                return _currentView;
            }
            set
            {
                _currentView = value;
            }
        }

        /// <summary>
        /// ListCount is written first because the EndIndex setter compares against it to enable the
        /// Next button. An empty cache always yields bounds 0 and 0; otherwise the bounds are reset
        /// only when updateIndexes is true. Example: 600 rows give 0 to 250 and Next stays enabled,
        /// while 40 rows give 0 to 40, where EndIndex equals ListCount and Next turns off. With
        /// updateIndexes false and rows present, the current page is kept.
        /// </summary>
        public void UpdateListCount(bool updateIndexes)
        {
            _transactionViewCollection.ListCount = QBAllIncomeTransactionEntityListCache.Count;
            if (QBAllIncomeTransactionEntityListCache.Count == 0)
            {
                _transactionViewCollection.EndIndex = 0;
                _transactionViewCollection.StartIndex = 0;
            }
            else if ((QBAllIncomeTransactionEntityListCache.Count >= GridDisplaySize) && updateIndexes)
            {
                _transactionViewCollection.StartIndex = 0;
                _transactionViewCollection.EndIndex = GridDisplaySize;
            }
            else if (updateIndexes)
            {
                _transactionViewCollection.StartIndex = 0;
                _transactionViewCollection.EndIndex = QBAllIncomeTransactionEntityListCache.Count;
            }
        }
        /// <summary>
        /// Last range chosen by SetDateFilter; SetFromDate and SetToDate turn it into _Fromdate and
        /// _Todate.
        /// </summary>
        public DateFilter dateFilter { get; set; }

        /// <summary>
        /// This public field and the TransAmtCnt property expose the same object. The calculate
        /// methods write their counts and formatted amounts into it.
        /// </summary>
        public TransactionAmountCounts _transamtcnt = new TransactionAmountCounts();
        private string _openBalanceSummString = string.Empty;
        #endregion Properties
        #region constructor region
        /// <summary>
        /// Starts in the loading state: wait text visible, no-data text hidden, totals off and open
        /// balance zero. The view therefore shows the wait indicator until data arrives.
        /// </summary>
        private QBMoneyBarDataRepository()
        {
            _proxyToQb = new ProxyToQb();

            _qbAllIncomeTransactionEntityList = new List<QBAllIncomeTransactionEntity>();
            _qbAllIncomeTransactionEntityListCache = new List<QBAllIncomeTransactionEntity>();
            _qbAllIncomeTransactionEntityListCustomerCache = new List<QBAllIncomeTransactionEntity>();
            _QBAllIncomeTransactionEntityCol = new ObservableCollection<QBAllIncomeTransactionEntity>();
            _QBAllIncomeTransactionEntityCollectionCache = new ObservableCollection<QBAllIncomeTransactionEntity>();
            _QBTxnStatusCollection = new ObservableCollection<string>();
            QBAllCustomerNameEntityList = new ObservableCollection<QBAllCustomerNameEntity>();
            _transactionViewCollection = new TransactionViewCollection();
            _isDataLoaded = false;
            _isBlockUpdateComplete = false;
            _noDataFound = "Hidden";
            _waitDataLoading = "Visible";
            _enableMuRefreshButton = false;
            _enableOpenBalanceTotals = false;
            _enableAmountBalanceTotals = false;
            _scrollBarPaddingForTotals = 0;
            _openBalanceSummation = 0;
            _openBalanceSummString = "0";
            _QBMissingEmailIdCollection = new ObservableCollection<QBMissingEmailIdStructure>();
        }

        /// <summary>
        /// Puts the shared instance back into its first-load state. Setting filterValue also resets
        /// the page indexes. The collections are cleared in place rather than replaced, so views
        /// bound to them keep the same objects, and the customer list is left untouched. The
        /// visibility strings go through their properties so the view is notified, but the
        /// refresh-button flag is reset through its field without a notification.
        /// </summary>
        public void ReinitalizeDataRepository()
        {
            this.CurrentView = MoneyBarView.MoneyBar_AllTransaction;
            this.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
            this._transamtcnt.InitializeBlockData();
            _qbAllIncomeTransactionEntityList.Clear();
            _qbAllIncomeTransactionEntityListCache.Clear();
            _qbAllIncomeTransactionEntityListCustomerCache.Clear();
            _QBAllIncomeTransactionEntityCol.Clear();
            QBAllIncomeTransactionEntityCollectionCacheList.Clear();
            _QBTxnStatusCollection.Clear();
            // Widest range, the same bounds that SetFromDate and SetToDate use for Filter_By_All,
            // in place of the ninety-day range used at construction.
            _Todate = new DateTime(2200, 1, 1);
            _Fromdate = new DateTime(1970, 1, 1);
            _isDataLoaded = false;
            _isBlockUpdateComplete = false;
            NoDataFound = "Hidden";
            LoadingDataWait = "Visible";
            _enableMuRefreshButton = false;
            _QBMissingEmailIdCollection.Clear();
        }

        public TransactionAmountCounts TransAmtCnt
        {
            get
            {
                return _transamtcnt;
            }
            set
            {
                _transamtcnt = value;
            }
        }

        /// <summary>
        /// Writing the header check applies the value to each row on the current page only. Rows on
        /// other pages of the cache keep their own Isselected.
        /// </summary>
        public bool SelectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                _selectAll = value;
                foreach (QBAllIncomeTransactionEntity entity in QBAllIncomeTransactionEntityCollectionCacheList)
                    entity.Isselected = value;
                NotifyPropertyChanged("SelectAll");
            }
        }

        /// <summary>
        /// In multi-user mode, as reported by the proxy, loading data turns the refresh button on
        /// once; setting false never turns it off. AddTxnData also reads this flag to decide
        /// whether new arrivals go into the cache straight away.
        /// </summary>
        public bool IsDataLoaded
        {
            get
            {
                return _isDataLoaded;
            }
            set
            {
                _isDataLoaded = value;
                if (_proxyToQb.IsMultiUserMode() == true && _isDataLoaded == true && this.EnableMuRefreshButton == false)
                {
                    EnableMuRefreshButton = true;
                }
            }
        }


        public bool EnableMuRefreshButton
        {
            get
            {
                return _enableMuRefreshButton;
            }
            set
            {
                _enableMuRefreshButton = value;
                NotifyPropertyChanged("EnableMuRefreshButton");
            }
        }

        public bool? EnableOpenBalanceTotals
        {
            get
            {
                return _enableOpenBalanceTotals;
            }
            set
            {
                _enableOpenBalanceTotals = value;
                NotifyPropertyChanged("EnableOpenBalanceTotals");
            }
        }

        public bool? EnableAmountBalanceTotals
        {
            get
            {
                return _enableAmountBalanceTotals;
            }
            set
            {
                _enableAmountBalanceTotals = value;
                NotifyPropertyChanged("EnableAmountBalanceTotals");
            }
        }

        public int ScrollBarPaddingForTotals
        {
            get
            {
                return _scrollBarPaddingForTotals;
            }
            set
            {
                _scrollBarPaddingForTotals = value;
                NotifyPropertyChanged("ScrollBarPaddingForTotals");
            }
        }

        public string OpenBalanceSummationString
        {
            get
            {
                return _openBalanceSummString;
            }
            set
            {
                _openBalanceSummString = value;
                NotifyPropertyChanged("OpenBalanceSummationString");
            }
        }

        /// <summary>
        /// Setting the total also refreshes its display string with the "N" format under a fixed
        /// en-US culture. For example, 1234.5 shows as 1,234.50 whatever the user's locale.
        /// </summary>
        public decimal OpenBalanceSummation
        {
            get
            {
                return _openBalanceSummation;
            }
            set
            {
                _openBalanceSummation = value;
                OpenBalanceSummationString = _openBalanceSummation.ToString("N", new CultureInfo("en-US"));
            }
        }

        /// <summary>
        /// Marks that all data has arrived. Until it is true, RefreshAllTransactionCollection does
        /// not decide the no-data message.
        /// </summary>
        public bool IsBlockUpdateComplete
        {
            get
            {
                return _isBlockUpdateComplete;
            }
            set
            {
                _isBlockUpdateComplete = value;
            }
        }

        /// <summary>
        /// Showing the no-data text while the wait text is still visible hides the wait text, so
        /// the two never show together. Setting "Hidden" leaves the wait text as it is.
        /// </summary>
        public string NoDataFound
        {
            get
            {
                return _noDataFound;
            }
            set
            {
                _noDataFound = value;
                if (LoadingDataWait == "Visible")
                {
                    if (value == "Visible")
                    {
                        LoadingDataWait = "Hidden";
                    }
                }
                NotifyPropertyChanged("NoDataFound");
            }
        }

        public string LoadingDataWait
        {
            get
            {
                return _waitDataLoading;
            }
            set
            {
                _waitDataLoading = value;
                NotifyPropertyChanged("LoadingDataWait");
            }
        }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Drops the shared reference and the factory's estimate data, so the next Instance access
        /// starts fresh. Objects already holding this repository keep using it. An exception here
        /// is only logged.
        /// </summary>
        public void ReleaseRepository()
        {
            try
            {
                if (_qbDataRepository != null)
                {
                    _qbDataRepository = null;
                    QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData = null;
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("QBMoneyBar Exception occured while resetting the repository object" + ex.Message);
            }
        }

        /// <summary>
        /// Called once per new object, from Instance, right after construction.
        /// </summary>
        internal void InitializeRepository()
        {
            _proxyToQb.SubscribeToQBMoneyBarRepositoryEvents();
        }

        /// <summary>
        /// Creates the object on first access and subscribes it to repository events before handing
        /// it out. Later accesses return the same object until ReleaseRepository clears the field.
        /// </summary>
        public static QBMoneyBarDataRepository Instance
        {
            get
            {
                if (_qbDataRepository == null)
                {
                    _qbDataRepository = new QBMoneyBarDataRepository();
                    _qbDataRepository.InitializeRepository();
                }
                return _qbDataRepository;
            }
        }

        /// <summary>
        /// Rebuilds the visible page from the cache. It updates the wait and no-data text, sets the
        /// totals for the current filter and sorts the cache newest first. It then computes the
        /// page end, copies the page into the bound collection and works out the header check.
        /// Callers run ApplyFilterCriteria first, since this method only reorders and pages what is
        /// already in the cache. Any exception is logged and not rethrown.
        /// </summary>
        public void RefreshAllTransactionCollection()
        {
            if (LockRefresh)
                return;
            try
            {
                // Rows in the cache mean the wait text can go, even if more data may still come.
                if (QBAllIncomeTransactionEntityListCache.Count != 0)
                {
                    LoadingDataWait = "Hidden";
                }

                // The no-data text is decided only once all blocks have arrived, so an empty cache
                // during loading does not show it.
                if (IsBlockUpdateComplete)
                {
                    NoDataFound = (QBAllIncomeTransactionEntityListCache.Count > 0) ? "Hidden" : "Visible";
                }

                // The paid filter totals UnAppliedPayment. The other single-type filters total
                // AmountDue, and the all and all-open filters hide totals with null. Example:
                // under the invoice filter, rows with AmountDue 100 and 50 give 150, shown as
                // 150.00.
                if (filterValue == (FilterCriteria.FILTER_BY_PAID_INVOICE))
                {
                    EnableAmountBalanceTotals = true;
                    OpenBalanceSummation = QBAllIncomeTransactionEntityListCache.Sum(entity => entity.UnAppliedPayment);
                }
                else if ((filterValue != FilterCriteria.FILTER_BY_ALL_TXN) && (filterValue != FilterCriteria.FILTER_BY_ALL_OPENTXN))
                {
                    EnableAmountBalanceTotals = true;
                    OpenBalanceSummation = QBAllIncomeTransactionEntityListCache.Sum(entity => entity.AmountDue);
                }
                else
                {
                    EnableAmountBalanceTotals = null;
                }

                // Newest date first, then by name within a date. ToList makes a new list and the
                // property setter swaps it in, so from here on the field and property point to the
                // sorted copy.
                QBAllIncomeTransactionEntityListCache = QBAllIncomeTransactionEntityListCache
                                                        .OrderByDescending(x => x.Date)
                                                        .ThenBy(x => x.Name)
                                                        .ToList();
                // With 120 rows, the first branch gives end 120 and writes it to EndIndex. With
                // 600 rows on page 250 to 500, the second branch keeps 500; on page 500 to 750 it
                // clamps to 600. With an empty cache, the second branch gives 0 and no row is
                // copied.
                int endIndex = 0;
                if ((QBAllIncomeTransactionEntityListCache.Count != 0) && QBAllIncomeTransactionEntityListCache.Count <= GridDisplaySize)
                {
                    endIndex = QBAllIncomeTransactionEntityListCache.Count;
                    _transactionViewCollection.EndIndex = endIndex;
                }
                else
                {
                    endIndex = (_transactionViewCollection.EndIndex > QBAllIncomeTransactionEntityListCache.Count) ? QBAllIncomeTransactionEntityListCache.Count : _transactionViewCollection.EndIndex;
                }
                QBAllIncomeTransactionEntityCollectionCacheList.Clear();
                // The header starts checked only when the cache has rows, and any unselected row
                // on the page clears it. Rows outside the page are not looked at.
                _selectAll = QBAllIncomeTransactionEntityListCache.Count != 0 ? true : false;
                for (int i = _transactionViewCollection.StartIndex; i < endIndex; ++i)
                {
                    QBAllIncomeTransactionEntityCollectionCacheList.Add(QBAllIncomeTransactionEntityListCache[i]);
                    if (!QBAllIncomeTransactionEntityListCache[i].Isselected)
                    {
                        _selectAll = false;
                    }
                }
                // Raised by hand because the field was written directly above.
                NotifyPropertyChanged("SelectAll");
                // Shrinks EndIndex to the real end after clamping, so page 500 to 750 with 600
                // rows becomes 500 to 600. With ListCount at 600, the setter then turns Next off.
                if ((endIndex) > 0 && (endIndex < _transactionViewCollection.EndIndex))
                {
                    _transactionViewCollection.EndIndex = endIndex;
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error Occured at RefreshAllTransactionCollection" + ex.Message);
                ManagedCommon.Utils.Tracing.TraceMessage.Error(ex.StackTrace);
            }
        }

        public ObservableCollection<QBAllCustomerNameEntity> QBAllCustomerNameEntityList
        {
            get { return _qBAllCustomerNameEntityList; }
            set { _qBAllCustomerNameEntityList = value; }
        }

        /// <summary>
        /// Appends at the end with no ordering. AddCustomerData is the variant that places
        /// sub-customers under their parent.
        /// </summary>
        public bool AddAllCustomerData(QBAllCustomerNameEntity data)
        {
            if (data == null)
                return false;
            _qBAllCustomerNameEntityList.Add(data);
            return true;
        }

        /// <summary>
        /// A sub-customer goes directly after its parent, found by matching ParentId to RecNum,
        /// ahead of that parent's existing children; a top-level customer is appended. Example: in
        /// [P(RecNum 5), Q], a child with ParentId 5 goes to index 1, between P and Q. If no parent
        /// matches, IndexOf gets null and returns -1, so the child lands at index 0. Returns false
        /// only for null input.
        /// </summary>
        public bool AddCustomerData(QBAllCustomerNameEntity data)
        {
            if (data == null)
                return false;

            int index = 0;
            if (data.Sublevel != 0)
            {
                index = this._qBAllCustomerNameEntityList.IndexOf(this._qBAllCustomerNameEntityList.Where(X => X.RecNum == data.ParentId).FirstOrDefault());
                index++;
            }
            else
            {
                index = this._qBAllCustomerNameEntityList.Count();
            }
            _qBAllCustomerNameEntityList.Insert(index, data);
            return true;
        }

        /// <summary>
        /// Moves the first entry whose ParentId is data.RecNum to just after indexRecNum, sets its
        /// Sublevel one deeper than data's, then repeats for that entry's own first child. Removing
        /// an entry that sat before the target shifts the target down by one, hence the decrement.
        /// Example: in [X, C, P], with C a child of P and indexRecNum 2, C is removed, the target
        /// becomes 1 and C is reinserted at 2, giving [X, P, C]. The recursion stops when no child
        /// is found.
        /// </summary>
        public void RefreshCusotmerjob(QBAllCustomerNameEntity data, int indexRecNum)
        {
            int index = this._qBAllCustomerNameEntityList.IndexOf(this._qBAllCustomerNameEntityList.Where(X => X.ParentId == data.RecNum).FirstOrDefault());
            if (index != -1)
            {
                QBAllCustomerNameEntity datas = this._qBAllCustomerNameEntityList[index];
                datas.Sublevel = data.Sublevel + 1;
                _qBAllCustomerNameEntityList.RemoveAt(index);
                if (index < indexRecNum)
                    indexRecNum--;
                _qBAllCustomerNameEntityList.Insert(indexRecNum + 1, datas);
                RefreshCusotmerjob(datas, indexRecNum + 1);
            }
        }

        /// <summary>
        /// Rebuilds each child's full name as the parent's full name, a colon and the child's own
        /// name, pushes the rename into transactions, then descends. Example: parent
        /// "Parent:Branch" and child name "Job1" give "Parent:Branch:Job1". Each renamed child
        /// triggers a full filter and refresh through UpdateCustomerNameOnMoneyBar.
        /// </summary>
        public void RefreshCustomerName(QBAllCustomerNameEntity data)
        {
            var Customers = _qBAllCustomerNameEntityList.Where(X => X.ParentId == data.RecNum);
            foreach (QBAllCustomerNameEntity customer in Customers)
            {
                string oldName = customer.CustomerFullName;
                customer.CustomerFullName = data.CustomerFullName + ":" + customer.CustomerName;
                UpdateCustomerNameOnMoneyBar(customer, oldName);
                RefreshCustomerName(customer);
            }
        }

        /// <summary>
        /// The old entry is kept in cName before replacement, so the later checks can compare old
        /// and new name, phone and email. A sub-customer is moved to just after its parent; a
        /// top-level customer is replaced where it stood. Children are then re-placed under it, and
        /// only the fields that changed are pushed into transactions. An unknown RecNum changes
        /// nothing but still returns true; only null returns false.
        /// </summary>
        public bool UpdateCustomerData(QBAllCustomerNameEntity data)
        {
            if (data == null)
                return false;
            var cName = this._qBAllCustomerNameEntityList.Where(X => X.RecNum == data.RecNum).FirstOrDefault();
            //Remove the record and re-insert
            int index = this._qBAllCustomerNameEntityList.IndexOf(this._qBAllCustomerNameEntityList.Where(X => X.RecNum == data.RecNum).FirstOrDefault());
            if (index != -1)
            {
                if (data.Sublevel != 0)
                {
                    this._qBAllCustomerNameEntityList.RemoveAt(index);
                    index = this._qBAllCustomerNameEntityList.IndexOf(this._qBAllCustomerNameEntityList.Where(X => X.RecNum == data.ParentId).FirstOrDefault());
                    if (index != -1)
                    {
                        index++;
                        this._qBAllCustomerNameEntityList.Insert(index, data);
                    }
                }
                else
                {
                    this._qBAllCustomerNameEntityList.RemoveAt(index);
                    this._qBAllCustomerNameEntityList.Insert(index, data);

                }
                RefreshCusotmerjob(data, index);
                // Transactions still carry the old full name, so it is passed in to find them
                // before the descendants are renamed.
                if (cName.CustomerFullName != data.CustomerFullName)
                {
                    UpdateCustomerNameOnMoneyBar(data, cName.CustomerFullName);
                    RefreshCustomerName(data);


                }
                if (cName.PhoneNumber != data.PhoneNumber)
                {
                    UpdateCustomerPhoneNumOnMoneyBar(data);
                }
                if (cName.EmailId != data.EmailId)
                {
                    UpdateEmailIdforCustOnMoneyBar(data);
                }
            }
            return true;
        }

        /// <summary>
        /// Removes only the entry with the same RecNum; its sub-customers stay in the list. Returns
        /// true whether or not an entry was found.
        /// </summary>
        public bool DeleteCustomerData(QBAllCustomerNameEntity data)
        {
            if (data == null)
                return false;

            //Remove the record
            int index = this._qBAllCustomerNameEntityList.IndexOf(this._qBAllCustomerNameEntityList.Where(X => X.RecNum == data.RecNum).FirstOrDefault());
            if (index != -1)
            {
                this._qBAllCustomerNameEntityList.RemoveAt(index);
            }

            return true;
        }

        public List<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityList
        {
            get { return _qbAllIncomeTransactionEntityList; }
            set { _qbAllIncomeTransactionEntityList = value; }
        }

        /// <summary>
        /// RefreshAllTransactionCollection uses this setter to swap in its sorted copy.
        /// </summary>
        public List<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityListCache
        {
            get { return _qbAllIncomeTransactionEntityListCache; }
            set { _qbAllIncomeTransactionEntityListCache = value; }
        }

        public ObservableCollection<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityCol
        {
            get
            {
                return _QBAllIncomeTransactionEntityCol;
            }
            set
            {
                _QBAllIncomeTransactionEntityCol = value;
            }
        }

        public ObservableCollection<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityCollectionCacheList
        {
            get
            {
                return _QBAllIncomeTransactionEntityCollectionCache;
            }
            set
            {
                _QBAllIncomeTransactionEntityCollectionCache = value;
            }
        }

        public ObservableCollection<QBMissingEmailIdStructure> QBMissingEmailIdList
        {
            get
            {
                return _QBMissingEmailIdCollection;
            }
            set
            {
                _QBMissingEmailIdCollection = value;
            }
        }
        #region CustomerCache

        public List<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityListCustomerCache
        {
            get { return _qbAllIncomeTransactionEntityListCustomerCache; }
            set { _qbAllIncomeTransactionEntityListCustomerCache = value; }
        }
        #endregion

        #region QBMoneyBarDataAccess region

        /// <summary>
        /// Always appends to the master list and returns false only when the transaction or the
        /// list is null. After IsDataLoaded becomes true, new arrivals reach the cache only through
        /// the next ApplyFilterCriteria.
        /// </summary>
        public bool AddTxnData(QBAllIncomeTransactionEntity txn)
        {
            if (txn == null || _qbAllIncomeTransactionEntityList == null)
                return false;
            _qbAllIncomeTransactionEntityList.Add(txn);

            // Note: When datafilter changed then we try to update the list cache with newly arrived items
            // if not, sorting does not work correctly, due to out of sorting items in list cache.
            if (!this.IsDataLoaded)
            {
                AddDataToEntityList(txn);
            }

            return true;
        }

        /// <summary>
        /// Single-item form of the filter methods, used while data is still loading. It tests one
        /// transaction against the current filterValue and appends it to the cache when it passes.
        /// CustomerSearch is not applied here, and a filter with no case below, such as
        /// FILTER_BY_TIMEANDEXPENSE, adds nothing. Exceptions are logged.
        /// </summary>
        public void AddDataToEntityList(QBAllIncomeTransactionEntity txn)
        {
            bool bIsAdd = false;
            try
            {


                switch (filterValue)
                {
                    // The all, invoice and estimate filters apply no date range here.
                    case FilterCriteria.FILTER_BY_ALL_TXN:
                        {
                            bIsAdd = true;
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_INVOICE:
                        {
                            if (txn.IsInvoice)
                            {
                                bIsAdd = true;
                            }
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_ESTIMATE:
                        {
                            if (txn.IsEstimate)
                            {
                                bIsAdd = true;
                            }
                            break;
                        }
                    // Overdue means a due date strictly before today's midnight, so an item due
                    // today is not yet overdue.
                    case FilterCriteria.FILTER_BY_OVERDUE_Txn:
                        {
                            if (txn.DueDateTime < DateTime.Today
                              && (txn.TransactionDate <= _Todate && txn.TransactionDate >= _Fromdate))
                            {
                                bIsAdd = true;
                            }
                            break;
                        }
                    case FilterCriteria.FILTER_BY_PAID_INVOICE:
                        {
                            if (txn.IsRecievePayment || txn.IsSalesReceipt)
                            {
                                if (txn.TransactionDate <= _Todate)
                                {
                                    // The lower bound is a fixed window ending today rather than
                                    // _Fromdate. Today minus 29 days, inclusive, through today
                                    // gives 30 calendar days.
                                    if (txn.TransactionDate >= DateTime.Today.AddDays(-29))
                                    {
                                        bIsAdd = true;
                                    }
                                }
                            }
                            break;
                        }
                    case FilterCriteria.FILTER_BY_SALES_ORDER:
                        {
                            if (txn.IsSalesOrder && !txn.Ispaid && txn.TransactionDate <= _Todate && txn.TransactionDate >= _Fromdate)
                            {
                                bIsAdd = true;
                            }
                            break;
                        }
                    // Keeps a transaction that is unpaid and dated inside the current range.
                    case FilterCriteria.FILTER_BY_ALL_OPENTXN:
                        {
                            if (!txn.Ispaid && (txn.TransactionDate <= _Todate && txn.TransactionDate >= _Fromdate))
                            {
                                bIsAdd = true;
                            }
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_SALESRECEIPT:
                        {
                            if (txn.IsSalesReceipt && txn.TransactionDate <= _Todate)
                            {
                                if (txn.TransactionDate >= DateTime.Today.AddDays(-29))
                                {
                                    bIsAdd = true;
                                }
                            }
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_CREDITMEMO:
                        {
                            if (txn.IsCreditMemo && txn.TransactionDate <= _Todate && txn.TransactionDate >= _Fromdate)
                            {
                                bIsAdd = true;
                            }
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES:
                        {
                            if (txn.IsStatementCharges && txn.TransactionDate <= _Todate && txn.TransactionDate >= _Fromdate)
                            {
                                bIsAdd = true;
                            }
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT:
                        {
                            if (txn.IsRecievePayment && txn.Ispaid && txn.TransactionDate <= _Todate)
                            {
                                if (txn.TransactionDate >= DateTime.Today.AddDays(-29))
                                {
                                    bIsAdd = true;
                                }
                            }
                            break;
                        }
                    // Keeps an unpaid invoice, statement charge, credit memo or payment, or any
                    // accounts-receivable general journal whether paid or not, dated within the
                    // range. ShowAllOpenTxnInvoicesBlock uses the same condition.
                    case FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK:
                        {
                            if (((txn.IsInvoice && !txn.Ispaid)
                                || (txn.IsStatementCharges && !txn.Ispaid)
                                || (txn.IsGeneralJournal && txn.IsAccntRecievable)
                                || (txn.IsCreditMemo && !txn.Ispaid)
                                || (txn.IsPayment && !txn.Ispaid))
                                && (txn.TransactionDate <= _Todate && txn.TransactionDate >= _Fromdate))
                            {
                                bIsAdd = true;
                            }
                            break;
                        }


                    case FilterCriteria.FILTER_BY_OVERDUE_INVOICES:
                        {
                            if (txn.DueDateTimeForInvoice < DateTime.Today
                              && (txn.TransactionDate <= _Todate && txn.TransactionDate >= _Fromdate))
                            {
                                bIsAdd = true;
                            }
                            break;
                        }

                    case FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO:
                        {
                            if (txn.DueDateTimeForCreditMemo < DateTime.Today
                              && (txn.TransactionDate <= _Todate && txn.TransactionDate >= _Fromdate))
                            {
                                bIsAdd = true;
                            }
                            break;
                        }

                    case FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT:
                        {
                            if (txn.IsPayment
                               && !txn.Ispaid
                              && (txn.TransactionDate <= _Todate && txn.TransactionDate >= _Fromdate))
                            {
                                bIsAdd = true;
                            }
                            break;
                        }

                    case FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES:
                        {
                            if (txn.DueDateTimeForStatementCharges < DateTime.Today
                              && (txn.TransactionDate <= _Todate && txn.TransactionDate >= _Fromdate))
                            {
                                bIsAdd = true;
                            }
                            break;
                        }

                    case FilterCriteria.FILTER_BY_ALL_GENJRNL:
                        {
                            if (txn.IsGeneralJournal && txn.IsAccntRecievable
                              && (txn.TransactionDate <= _Todate && txn.TransactionDate >= _Fromdate))
                            {
                                bIsAdd = true;
                            }
                            break;
                        }
                }

                if (bIsAdd)
                {
                    QBAllIncomeTransactionEntityListCache.Add(txn);
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error Occured at AddDataToEntityList" + ex.Message);
                ManagedCommon.Utils.Tracing.TraceMessage.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns true whenever both arguments are non-null, even if OkayToAdd rejects the
        /// transaction, so the result does not say whether it was added.
        /// </summary>
        public bool AddTxnData(List<QBAllIncomeTransactionEntity> collection, QBAllIncomeTransactionEntity txn)
        {
            if (txn == null || collection == null)
                return false;

            if (OkayToAdd(txn))
            {
                collection.Add(txn);
            }
            return true;
        }

        /// <summary>
        /// Decides by type, and a transaction that matches none of the type flags is accepted.
        /// Invoices, credit memos and statement charges must be unpaid and not NoPost. Estimates
        /// must be unpaid and active, general journals must be accounts receivable, and sales
        /// orders must be unpaid. Received payments pass when unpaid, and when paid only if dated
        /// within the last 30 days. Sales receipts pass only within those 30 days. Example: a paid
        /// receive payment dated 40 days ago is rejected; one dated 10 days ago is accepted.
        /// </summary>
        private bool OkayToAdd(QBAllIncomeTransactionEntity txn)
        {
            bool Okay = true;

            // The branches form an else-if chain, so a transaction flagged as more than one type
            // is judged only by the first branch that matches.
            if (txn.IsInvoice || txn.IsCreditMemo || txn.IsStatementCharges)
            {
                Okay = !txn.Ispaid;
                if (Okay)
                    Okay = Okay && !txn.NoPost;
            }
            else if (txn.IsEstimate)
            {
                if (txn.Ispaid)
                {
                    Okay = false;
                }
                else
                {
                    Okay = txn.IsActive;
                }
            }
            else if (txn.IsGeneralJournal)
            {
                if (!txn.IsAccntRecievable)
                {
                    Okay = false;
                }
            }
            else if (txn.IsSalesOrder)
            {
                if (txn.Ispaid)
                {
                    Okay = false;
                }
            }
            else if (txn.IsRecievePayment)
            {
                if (txn.Ispaid)
                {
                    Okay = false;

                    // Today minus 29 through today, inclusive: the same window that
                    // calculateAmountandNumberPaidBlock uses.
                    if (txn.TransactionDate <= DateTime.Today)
                    {
                        if (txn.TransactionDate >= DateTime.Today.AddDays(-29))
                        {
                            Okay = true;
                        }
                    }
                }
            }
            else if (txn.IsSalesReceipt)
            {
                Okay = false;
                if (txn.TransactionDate <= DateTime.Today)
                {
                    if (txn.TransactionDate >= DateTime.Today.AddDays(-29))
                    {
                        Okay = true;
                    }
                }
            }

            return Okay;
        }

        /// <summary>
        /// Refills the cache for the current filter, optionally narrows it to CustomerSearch, and
        /// updates the list count. It does not rebuild the visible page, so callers follow with
        /// RefreshAllTransactionCollection. With updateDisplayGrid false and rows present, the
        /// current page bounds are kept.
        /// </summary>
        public void ApplyFilterCriteria(bool updateDisplayGrid = true)
        {
            if (LockRefresh)
                return;
            try
            {
                // check Filter Criteria and use the list accordingy
                switch (filterValue)
                {
                    case FilterCriteria.FILTER_BY_ALL_TXN:
                        {

                            FillAllTxnListView();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_INVOICE:
                        {
                            FillAllInvoices();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_ESTIMATE:
                        {

                            FillAllEstimates();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_OVERDUE_Txn:
                        {
                            ShowPastDueTxns();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_PAID_INVOICE:
                        {
                            ShowPaidInvoices();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_SALES_ORDER:
                        {
                            FillAllSalesOrder();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_OPENTXN:
                        {
                            ShowAllOpenTxn();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_SALESRECEIPT:
                        {
                            ShowSalesReceiptTxn();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_CREDITMEMO:
                        {
                            ShowCreditMemoTxn();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES:
                        {
                            ShowStatementChargesTxn();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT:
                        {
                            ShowRecievePaymentTxn();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK:
                        {
                            ShowAllOpenTxnInvoicesBlock();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_OVERDUE_INVOICES:
                        {
                            ShowAllOverdueInvoices();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO:
                        {
                            ShowAllOverdueCreditMemo();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT:
                        {
                            ShowAllUnappliedPayments();
                            break;
                        }
                    case FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES:
                        {
                            ShowAllOverdueStatementCharges();
                            break;
                        }

                    case FilterCriteria.FILTER_BY_ALL_GENJRNL:
                        {
                            ShowAllGeneralJournals();
                            break;
                        }

                    case FilterCriteria.FILTER_BY_TIMEANDEXPENSE:
                        {
                            ShowAllTimeAndExpenses();
                            break;
                        }
                }

                // Customer narrowing reads the customer copy that the filter method just filled,
                // so it starts from the fresh filter result.
                if (CustomerSearch != null
                    && !string.IsNullOrEmpty(CustomerSearch.CustomerFullName)
                    && !CustomerSearch.CustomerFullName.Equals("All"))
                {
                    SearchCustomer(CustomerSearch.CustomerFullName);
                }

                // Runs after narrowing, so ListCount and the page bounds reflect what will
                // actually be shown.
                UpdateListCount(updateDisplayGrid);
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error Occured at ApplyFilterCriteria" + ex.Message);
                ManagedCommon.Utils.Tracing.TraceMessage.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Does nothing on the first page. When the span between the bounds is exactly one less
        /// than the page size, both bounds move back by 250. Otherwise the old start becomes the
        /// new end and the start is set 250 below it. Example: on the last page, 500 to 600,
        /// EndIndex becomes 500 and StartIndex 250. EndIndex is set first because the new start is
        /// computed from it.
        /// </summary>
        public void ShowPreviousSet()
        {
            if (_transactionViewCollection.StartIndex != 0)
            {
                if ((_transactionViewCollection.EndIndex - _transactionViewCollection.StartIndex) == (GridDisplaySize - 1))
                {
                    _transactionViewCollection.StartIndex = _transactionViewCollection.StartIndex - GridDisplaySize;
                    _transactionViewCollection.EndIndex = _transactionViewCollection.EndIndex - GridDisplaySize;
                }
                else
                {
                    _transactionViewCollection.EndIndex = _transactionViewCollection.StartIndex;
                    _transactionViewCollection.StartIndex = _transactionViewCollection.EndIndex - GridDisplaySize;
                }
                RefreshAllTransactionCollection();
            }
        }

        /// <summary>
        /// Moves forward only while rows remain past EndIndex. Example: 600 rows on page 250 to 500
        /// move to 500 to 750, and the refresh then clamps EndIndex to 600.
        /// </summary>
        public void ShowNextSet()
        {
            if (_transactionViewCollection.EndIndex < _qbAllIncomeTransactionEntityListCache.Count)
            {
                _transactionViewCollection.StartIndex = _transactionViewCollection.StartIndex + GridDisplaySize;
                _transactionViewCollection.EndIndex = _transactionViewCollection.EndIndex + GridDisplaySize;
                RefreshAllTransactionCollection();
            }
        }

        /// <summary>
        /// Builds the all-transactions view from three panel flags on QBMoneyBarViewModal. A true
        /// sales-order or estimate flag drops that type. With the time-and-expense flag false,
        /// time-and-expense items bypass the date range. With it true, they must fall within the
        /// range, or are dropped altogether when the sales-order flag is also true and the estimate
        /// flag false.
        /// </summary>
        public void FillAllTxnListView()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator;
            if (QBMoneyBarViewModal.isSOPanelCollopsed && QBMoneyBarViewModal.isEstPanelCollopsed && QBMoneyBarViewModal.isTimeAndExpenseCollopsed)
            {
                //none selected
                enumerator = (from x in _qbAllIncomeTransactionEntityList
                              where (x.IsEstimate == false)
                              && (x.IsSalesOrder == false)
                              && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate)
                              select x);

                PopulateCacheWithEnumerator(enumerator);
            }
            //SO
            else if (QBMoneyBarViewModal.isSOPanelCollopsed && !(QBMoneyBarViewModal.isEstPanelCollopsed) && !(QBMoneyBarViewModal.isTimeAndExpenseCollopsed))
            {
                enumerator = (from x in _qbAllIncomeTransactionEntityList
                              where (x.IsSalesOrder == false)
                              && (x.IsTimeAndExpense || (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                              select x);

                PopulateCacheWithEnumerator(enumerator);
            }
            //EST
            else if (!(QBMoneyBarViewModal.isSOPanelCollopsed) && QBMoneyBarViewModal.isEstPanelCollopsed && !(QBMoneyBarViewModal.isTimeAndExpenseCollopsed))
            {
                enumerator = (from x in _qbAllIncomeTransactionEntityList
                              where (x.IsEstimate == false)
                              && (x.IsTimeAndExpense || (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                              select x);

                PopulateCacheWithEnumerator(enumerator);
            }
            //T&E
            else if (!(QBMoneyBarViewModal.isSOPanelCollopsed) && !(QBMoneyBarViewModal.isEstPanelCollopsed) && (QBMoneyBarViewModal.isTimeAndExpenseCollopsed))
            {
                enumerator = (from x in _qbAllIncomeTransactionEntityList
                              where (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate)
                              select x);

                PopulateCacheWithEnumerator(enumerator);
            }
            //SO and EST
            else if (QBMoneyBarViewModal.isSOPanelCollopsed && QBMoneyBarViewModal.isEstPanelCollopsed && !(QBMoneyBarViewModal.isTimeAndExpenseCollopsed))
            {
                enumerator = (from x in _qbAllIncomeTransactionEntityList
                              where (x.IsSalesOrder == false)
                              && (x.IsEstimate == false)
                              && (x.IsTimeAndExpense || (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                              select x);

                PopulateCacheWithEnumerator(enumerator);
            }
            //SO and T&E
            else if (QBMoneyBarViewModal.isSOPanelCollopsed && !(QBMoneyBarViewModal.isEstPanelCollopsed) && QBMoneyBarViewModal.isTimeAndExpenseCollopsed)
            {
                enumerator = (from x in _qbAllIncomeTransactionEntityList
                              where (x.IsSalesOrder == false)
                              && !(x.IsTimeAndExpense)
                              && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate)
                              select x);

                PopulateCacheWithEnumerator(enumerator);
            }
            //EST and T&E
            else if (!(QBMoneyBarViewModal.isSOPanelCollopsed) && QBMoneyBarViewModal.isEstPanelCollopsed && QBMoneyBarViewModal.isTimeAndExpenseCollopsed)
            {
                enumerator = (from x in _qbAllIncomeTransactionEntityList
                              where (x.IsEstimate == false)
                              && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate)
                              select x);

                PopulateCacheWithEnumerator(enumerator);
            }
            //ALL three selected
            else
            {
                enumerator = (from x in _qbAllIncomeTransactionEntityList
                              where (x.IsTimeAndExpense || (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                              select x);

                PopulateCacheWithEnumerator(enumerator);
            }
        }

        /// <summary>
        /// Keeps every unpaid transaction dated inside the current range. This matches the rule in
        /// AddDataToEntityList.
        /// </summary>
        public void ShowAllOpenTxn()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((!x.Ispaid)
                                                                          && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }

        /// <summary>
        /// Keeps payment entries not marked paid, dated within the current range.
        /// </summary>
        public void ShowAllUnappliedPayments()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.IsPayment)
                                                                        && (x.Ispaid == false)
                                                                        && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }

        /// <summary>
        /// Each overdue view uses the due date kept for its own type. The test is strictly before
        /// today, so a due date of today is not overdue.
        /// </summary>
        public void ShowAllOverdueInvoices()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.DueDateTimeForInvoice < DateTime.Today)
                       && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }

        /// <summary>
        /// Same rule as ShowAllOverdueInvoices, using the credit memo due date.
        /// </summary>
        public void ShowAllOverdueCreditMemo()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.DueDateTimeForCreditMemo < DateTime.Today)
                       && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }

        /// <summary>
        /// Same rule as ShowAllOverdueInvoices, using the statement charge due date.
        /// </summary>
        public void ShowAllOverdueStatementCharges()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.DueDateTimeForStatementCharges < DateTime.Today)
                       && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }

        /// <summary>
        /// Accounts-receivable general journals are kept even when marked paid; the other types
        /// must be unpaid.
        /// </summary>
        public void ShowAllOpenTxnInvoicesBlock()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where (((x.IsInvoice && !x.Ispaid)
                                                                           || (x.IsStatementCharges && !x.Ispaid)
                                                                           || (x.IsGeneralJournal && x.IsAccntRecievable)
                                                                           || (x.IsCreditMemo && !x.Ispaid)
                                                                           || (x.IsPayment && !x.Ispaid))
                                                                          && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }

        /// <summary>
        /// Paid and unpaid invoices alike, as long as they are dated within the range.
        /// </summary>
        public void FillAllInvoices()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.IsInvoice)
                                                                           && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }

        /// <summary>
        /// Estimates dated within the range, whatever their paid or active state.
        /// </summary>
        public void FillAllEstimates()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.IsEstimate)
                                                                           && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }

        /// <summary>
        /// Only accounts-receivable general journals dated within the range.
        /// </summary>
        public void ShowAllGeneralJournals()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.IsGeneralJournal)
                                                                        && (x.IsAccntRecievable)
                                                                        && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);
            PopulateCacheWithEnumerator(enumerator);
        }
        /// <summary>
        /// There is no date check, so every time-and-expense item shows regardless of the chosen
        /// range.
        /// </summary>
        public void ShowAllTimeAndExpenses()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.IsTimeAndExpense))
                                                                    select x);
            PopulateCacheWithEnumerator(enumerator);
        }
        /// <summary>
        /// Counts time-and-expense items in the whole master list, ignoring filter and dates, and
        /// returns the count as a plain number string.
        /// </summary>
        public string GetTimeAndExpenseCount()
        {
            int out_put = 0;

            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.IsTimeAndExpense))
                                                                    select x);

            foreach (var item in enumerator)
            {
                out_put += 1;
            }

            return out_put.ToString();
        }

        /// <summary>
        /// Sums Total rather than AmountDue. It uses decimal's default ToString under the current
        /// culture, so there is no digit grouping as in the block totals: 1234.50 stays "1234.50"
        /// under en-US.
        /// </summary>
        public string GetTimeAndExpenseAmount()
        {
            decimal sum = decimal.Zero;

            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.IsTimeAndExpense))
                                                                    select x);

            foreach (var item in enumerator)
            {
                sum += item.Total;
            }


            return sum.ToString();
        }
        /// <summary>
        /// Uses the general DueDateTime, strictly before today, with the current range.
        /// </summary>
        public void ShowPastDueTxns()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.DueDateTime < DateTime.Today)
                       && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }

        /// <summary>
        /// Counts and totals AmountDue over the whole master list where DueDateTime is before
        /// today, with no date range or filter. The overload below takes precomputed values
        /// instead.
        /// </summary>
        public void calculateAmountandNumberOverdueinvoices()
        {
            int Count = 0;
            decimal Amount = 0;
            using (IEnumerator<QBAllIncomeTransactionEntity> Enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                           where ((x.DueDateTime < DateTime.Today))
                                                                           select x).GetEnumerator())
            {
                while (Enumerator.MoveNext())
                {
                    Amount += Enumerator.Current.AmountDue;
                    Count = Count + 1;
                }
            }

            TransAmtCnt.OverDueInvoicesCount = Count;
            TransAmtCnt.OverDueInvoicesAmount = Amount.ToString("N", new CultureInfo("en-US"));
        }

        /// <summary>
        /// Same output as the parameterless version, for callers that already have the amount and
        /// count.
        /// </summary>
        public void calculateAmountandNumberOverdueinvoices(decimal amount, int count)
        {
            TransAmtCnt.OverDueInvoicesCount = count;
            TransAmtCnt.OverDueInvoicesAmount = amount.ToString("N", new CultureInfo("en-US"));
        }

        /// <summary>
        /// The header is checked only when every row on the page is selected, and an empty page
        /// counts as all selected. It writes the field and raises the change itself, so the setter
        /// does not touch the rows.
        /// </summary>
        public void HeaderCheckBoxSync()
        {
            bool change = false;

            foreach (QBAllIncomeTransactionEntity entity in QBAllIncomeTransactionEntityCollectionCacheList)
            {
                if (entity.Isselected == false)
                {
                    change = true;
                    break;
                }
            }

            if (change)
            {
                _selectAll = false;
            }
            else
            {
                _selectAll = true;
            }
            NotifyPropertyChanged("SelectAll");
        }

        /// <summary>
        /// All estimates in the master list, whatever their paid state, active state or date.
        /// </summary>
        public void calculateAmountandNumberEstimates()
        {
            int Count = 0;
            decimal Amount = 0;
            using (IEnumerator<QBAllIncomeTransactionEntity> Enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                           where (x.IsEstimate)
                                                                           select x).GetEnumerator())
            {
                while (Enumerator.MoveNext())
                {
                    Amount += Enumerator.Current.AmountDue;
                    Count = Count + 1;
                }
            }

            TransAmtCnt.EstimateCount = Count;
            TransAmtCnt.EstimateAmount = Amount.ToString("N", new CultureInfo("en-US"));
        }

        public void calculateAmountandNumberEstimates(decimal amount, int count)
        {
            TransAmtCnt.EstimateCount = count;
            TransAmtCnt.EstimateAmount = amount.ToString("N", new CultureInfo("en-US"));
        }

        /// <summary>
        /// Block total for open receivables, with no date range. Received payments are subtracted
        /// by absolute value whatever their sign. Example: unpaid invoices of 100 and 50 plus an
        /// unpaid payment of 30 or -30 give 120 from three items.
        /// </summary>
        public void calculateAmountandNumberInvoices()
        {
            int Count = 0;
            decimal Amount = 0;
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.IsInvoice && !x.Ispaid)
                                                                        || (x.IsStatementCharges && !x.Ispaid)
                                                                        || (x.IsGeneralJournal && x.IsAccntRecievable)
                                                                        || (x.IsCreditMemo && !x.Ispaid)
                                                                        || (x.IsRecievePayment && !x.Ispaid))
                                                                    select x);
            foreach (QBAllIncomeTransactionEntity item in enumerator)
            {
                if (item.IsRecievePayment)
                {
                    decimal unapplied = -Math.Abs(item.AmountDue);
                    Amount += unapplied;
                }
                else
                {
                    Amount += item.AmountDue;
                }

                Count = Count + 1;
            }

            TransAmtCnt.InvoiceCount = Count;
            TransAmtCnt.InvoiceAmount = Amount.ToString("N", new CultureInfo("en-US"));
        }

        public void calculateAmountandNumberInvoices(decimal amount, int count)
        {
            TransAmtCnt.InvoiceCount = count;
            TransAmtCnt.InvoiceAmount = amount.ToString("N", new CultureInfo("en-US"));
        }

        /// <summary>
        /// Sales receipts and received payments dated from today minus 29 through today, totalling
        /// Total rather than AmountDue.
        /// </summary>
        public void calculateAmountandNumberPaidBlock()
        {
            int Count = 0;
            decimal Amount = 0;
            using (IEnumerator<QBAllIncomeTransactionEntity> Enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                           where (
                                                                       (x.IsSalesReceipt
                                                                       || x.IsRecievePayment)
                                                                       && (x.TransactionDate <= DateTime.Today && x.TransactionDate >= DateTime.Today.AddDays(-29)))
                                                                           select x).GetEnumerator())
            {
                while (Enumerator.MoveNext())
                {
                    Amount += Enumerator.Current.Total;
                    Count = Count + 1;
                }
            }

            TransAmtCnt.PaidItemCount = Count;
            TransAmtCnt.PaiditemAmount = Amount.ToString("N", new CultureInfo("en-US"));
        }

        public void calculateAmountandNumberPaidBlock(decimal amount, int count)
        {
            TransAmtCnt.PaidItemCount = count;
            TransAmtCnt.PaiditemAmount = amount.ToString("N", new CultureInfo("en-US"));
        }

        /// <summary>
        /// Every sales order, whatever its paid state or date.
        /// </summary>
        public void calculateAmountandNumberSalesOrders()
        {
            int Count = 0;
            decimal Amount = 0;
            using (IEnumerator<QBAllIncomeTransactionEntity> Enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                           where (x.IsSalesOrder)
                                                                           select x).GetEnumerator())
            {
                while (Enumerator.MoveNext())
                {
                    Amount += Enumerator.Current.AmountDue;
                    Count = Count + 1;
                }
            }

            TransAmtCnt.SalesOrderCount = Count;
            TransAmtCnt.SalesOrderAmount = Amount.ToString("N", new CultureInfo("en-US"));
        }

        public void calculateAmountandNumberSalesOrders(decimal amount, int count)
        {
            TransAmtCnt.SalesOrderCount = count;
            TransAmtCnt.SalesOrderAmount = amount.ToString("N", new CultureInfo("en-US"));
        }

        /// <summary>
        /// Sums AmountDue, while GetTimeAndExpenseAmount sums Total for the same items.
        /// </summary>
        public void calculateAmountandNumberTimeAndExpenseBlock()
        {
            int Count = 0;
            decimal Amount = 0;
            using (IEnumerator<QBAllIncomeTransactionEntity> Enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                           where (x.IsTimeAndExpense)
                                                                           select x).GetEnumerator())
            {
                while (Enumerator.MoveNext())
                {
                    Amount += Enumerator.Current.AmountDue;
                    Count = Count + 1;
                }
            }

            TransAmtCnt.TimeAndExpenseCount = Count;
            TransAmtCnt.TimeAndExpenseAmount = Amount.ToString("N", new CultureInfo("en-US"));
        }

        public void calculateAmountandNumberTimeAndExpenseBlock(decimal amount, int count)
        {
            TransAmtCnt.TimeAndExpenseCount = count;
            TransAmtCnt.TimeAndExpenseAmount = amount.ToString("N", new CultureInfo("en-US"));
        }

        /// <summary>
        /// Both received payments and sales receipts within _Fromdate to _Todate. For this filter,
        /// SetDateFilter's first option picks a 30-day range instead of all dates.
        /// </summary>
        public void ShowPaidInvoices()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.IsRecievePayment || x.IsSalesReceipt)
                                                                           && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }

        public void ShowSalesReceiptTxn()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.IsSalesReceipt)
                                                                           && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }

        /// <summary>
        /// In the paid view, every received payment in the range is shown; in other views, only
        /// those marked paid.
        /// </summary>
        public void ShowRecievePaymentTxn()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = null;
            if (CurrentView == MoneyBarView.MoneyBar_Paid)
            {
                enumerator = (from x in _qbAllIncomeTransactionEntityList
                              where ((x.IsRecievePayment == true)
                                     && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                              select x);
            }
            else
            {
                enumerator = (from x in _qbAllIncomeTransactionEntityList
                              where ((x.IsRecievePayment == true)
                                  && (x.Ispaid == true)
                                     && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                              select x);
            }

            PopulateCacheWithEnumerator(enumerator);
        }

        public void ShowCreditMemoTxn()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.IsCreditMemo)
                                                                           && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }

        public void ShowStatementChargesTxn()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.IsStatementCharges)
                                                                           && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }

        /// <summary>
        /// Only sales orders not marked paid, dated within the range.
        /// </summary>
        public void FillAllSalesOrder()
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityList
                                                                    where ((x.IsSalesOrder)
                                                                      && (x.Ispaid == false)
                                                                           && (x.TransactionDate <= _Todate && x.TransactionDate >= _Fromdate))
                                                                    select x);

            PopulateCacheWithEnumerator(enumerator);
        }


        /// <summary>
        /// Works in two passes: a case-insensitive substring match in the customer copy, then an
        /// exact or sub-customer check. Example: "Parent" keeps "Parent" and "Parent:Job1" but not
        /// "Parent2" or "Other:Parent", which pass the substring test and fail the second. The
        /// customer copy is not changed, so searches do not compound.
        /// </summary>
        public void SearchCustomer(string customerName)
        {
            IEnumerable<QBAllIncomeTransactionEntity> enumerator = (from x in _qbAllIncomeTransactionEntityListCustomerCache
                                                                    where (x.Name.IndexOf(customerName, StringComparison.CurrentCultureIgnoreCase) >= 0)
                                                                    select x);

            PopulateTrsnactionsWithCustomerEnumerator(enumerator, customerName);
        }

        /// <summary>
        /// CompareTo is a culture-aware comparison and StartsWith here is case-sensitive. So after
        /// the case-insensitive first pass, "parent:job1" is still dropped for "Parent". The cache
        /// is cleared through the property and filled through the field, which point to the same
        /// list.
        /// </summary>
        private void PopulateTrsnactionsWithCustomerEnumerator(IEnumerable<QBAllIncomeTransactionEntity> iterator, string customerName)
        {
            string subCustomer = customerName + ":";
            QBAllIncomeTransactionEntityListCache.Clear();
            foreach (QBAllIncomeTransactionEntity entity in iterator)
            {
                if ((customerName.CompareTo(entity.Name) == 0)
                    || (entity.Name.StartsWith(subCustomer, StringComparison.CurrentCulture)))
                {
                    _qbAllIncomeTransactionEntityListCache.Add(entity);
                }
            }
        }

        /// <summary>
        /// The filter queries are deferred, so the master list is actually read here. Both lists
        /// receive the same entity objects, so a change made to a row through one list is seen in
        /// the other.
        /// </summary>
        private void PopulateCacheWithEnumerator(IEnumerable<QBAllIncomeTransactionEntity> iterator)
        {
            QBAllIncomeTransactionEntityListCache.Clear();
            QBAllIncomeTransactionEntityListCustomerCache.Clear();
            foreach (QBAllIncomeTransactionEntity entity in iterator)
            {
                _qbAllIncomeTransactionEntityListCache.Add(entity);
                _qbAllIncomeTransactionEntityListCustomerCache.Add(entity);
            }
        }
        #endregion QBMoneyBarDataAccess region

        #region For updaing transaction view with new data

        /// <summary>
        /// Matches transactions by exact full name, then refilters with paging reset to page one
        /// and rebuilds the page.
        /// </summary>
        public void UpdateEmailIdforCustOnMoneyBar(QBAllCustomerNameEntity data)
        {
            var transactions = this._qbAllIncomeTransactionEntityList.Where(x => (x.Name == data.CustomerFullName)).ToList();
            foreach (var txn in transactions)
                txn.Email = data.EmailId;

            this.ApplyFilterCriteria();
            this.RefreshAllTransactionCollection();

        }
        /// <summary>
        /// Must be given the name the transactions still carry, since it matches by OldName before
        /// writing the new one.
        /// </summary>
        public void UpdateCustomerNameOnMoneyBar(QBAllCustomerNameEntity data, string OldName)
        {
            var transactions = this._qbAllIncomeTransactionEntityList.Where(x => (x.Name == OldName)).ToList();
            foreach (var txn in transactions)
                txn.Name = data.CustomerFullName;
            this.ApplyFilterCriteria();
            this.RefreshAllTransactionCollection();
        }

        /// <summary>
        /// Same pattern as the email update: exact full-name match, then refilter and rebuild.
        /// </summary>
        public void UpdateCustomerPhoneNumOnMoneyBar(QBAllCustomerNameEntity data)
        {
            var transactions = this._qbAllIncomeTransactionEntityList.Where(x => (x.Name == (data.CustomerFullName))).ToList();
            foreach (var txn in transactions)
                txn.PhoneNumber = data.PhoneNumber;

            this.ApplyFilterCriteria();
            this.RefreshAllTransactionCollection();

        }
        #endregion

        /// <summary>
        /// To Set Dates For Built in Filter values from Cutomize FrmDateandToDate Window
        /// </summary>
        public void SetDateFilter(int value, string customerName)
        {
            // Maps the list position to a range. Values outside 0 to 24 leave dateFilter as it
            // was, but the bounds are still recomputed from it. The from-date is set before the
            // to-date because many to-date rules add to _Fromdate. Position 0 means all dates,
            // except under the paid, receive-payment and sales-receipt filters, where it means the
            // last 30 days.
            switch (value)
            {
                case 0:
                    if (Instance.filterValue != FilterCriteria.FILTER_BY_PAID_INVOICE && Instance.filterValue != FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT && Instance.filterValue != FilterCriteria.FILTER_BY_ALL_SALESRECEIPT)
                    {
                        Instance.dateFilter = DateFilter.Filter_By_All;
                    }
                    else
                    {
                        Instance.dateFilter = DateFilter.Filter_By_30days;
                    }
                    break;
                case 1:
                    Instance.dateFilter = DateFilter.Filter_By_90days;
                    break;
                case 2:
                    Instance.dateFilter = DateFilter.Filter_By_Today;
                    break;
                case 3:
                    Instance.dateFilter = DateFilter.Filter_By_ThisWeek;
                    break;
                case 4:
                    Instance.dateFilter = DateFilter.Filter_By_ThisWeektodate;
                    break;
                case 5:
                    Instance.dateFilter = DateFilter.Filter_By_ThisMonth;
                    break;
                case 6:
                    Instance.dateFilter = DateFilter.Filter_By_ThisMonthtodate;
                    break;
                case 7:
                    Instance.dateFilter = DateFilter.Filter_By_ThisQuater;
                    break;
                case 8:
                    Instance.dateFilter = DateFilter.Filter_By_ThisQuatertodate;
                    break;
                case 9:
                    Instance.dateFilter = DateFilter.Filter_By_thisFiscalYear;
                    break;
                case 10:
                    Instance.dateFilter = DateFilter.Filter_By_ThisFiscalyeartodate;
                    break;
                case 11:
                    Instance.dateFilter = DateFilter.Filter_By_Yesterday;
                    break;
                case 12:
                    Instance.dateFilter = DateFilter.Filter_By_LastWeek;
                    break;
                case 13:
                    Instance.dateFilter = DateFilter.Filter_By_LastWeektodate;
                    break;
                case 14:
                    Instance.dateFilter = DateFilter.Filter_By_LastMonth;
                    break;
                case 15:
                    Instance.dateFilter = DateFilter.Filter_By_LastMonthtodate;
                    break;
                case 16:
                    Instance.dateFilter = DateFilter.Filter_By_LastFiscalQuater;
                    break;
                case 17:
                    Instance.dateFilter = DateFilter.Filter_By_LastFiscalQuatertodate;
                    break;
                case 18:
                    Instance.dateFilter = DateFilter.Filter_By_LastFiscalYear;
                    break;
                case 19:
                    Instance.dateFilter = DateFilter.Filter_By_LastFiscalYeartodate;
                    break;
                case 20:
                    Instance.dateFilter = DateFilter.Filter_By_NextWeek;
                    break;
                case 21:
                    Instance.dateFilter = DateFilter.Filter_By_Next4Week;
                    break;
                case 22:
                    Instance.dateFilter = DateFilter.Filter_By_NextMonth;
                    break;
                case 23:
                    Instance.dateFilter = DateFilter.Filter_By_NextFiscalQuater;
                    break;
                case 24:
                    Instance.dateFilter = DateFilter.Filter_By_NextFiscalYear;
                    break;
            }
            // Set the from date:
            SetFromDate(Instance.dateFilter);
            //calculate and set the to-Date:
            SetToDate(Instance.dateFilter);

            // Refilters with paging reset, then rebuilds the page. When a customer name other than
            // "All" is given, it narrows again by that name and rebuilds once more.
            ApplyFilterCriteria(true);
            RefreshAllTransactionCollection();
            if (!string.IsNullOrEmpty(customerName) && !customerName.Equals("All"))
            {
                Instance.SearchCustomer(customerName);
                Instance.RefreshAllTransactionCollection();
            }
        }

        /// <summary>
        /// Calculate the TO Date based on the From Date:
        /// </summary>
        public void SetToDate(DateFilter datefilter)
        {
            // The fiscal-begin result is not used in this method. A failure is logged and the
            // to-date is still computed.
            try
            {
                new ProxyToQb().GetFiscalBegin();
            }
            catch (Exception e)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in GetFiscal Month call from QB: " + e);
            }

            // Open-ended ranges end today, or now for the 30- and 90-day ranges; fixed-length
            // ranges add to _Fromdate. Example: a month starting on the 1st ends at
            // AddMonths(1).AddDays(-1), the last day of that month, and a fiscal year ends one day
            // before the same month a year later. A filter with no case leaves _Todate unchanged.
            switch (datefilter)
            {
                case DateFilter.Filter_By_90days:

                    _Todate = DateTime.Now;
                    break;
                case DateFilter.Filter_By_Today:

                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_thisFiscalYear:

                    _Todate = _Fromdate.AddYears(1).AddDays(-1);
                    break;
                case DateFilter.Filter_By_All:

                    _Todate = new DateTime(2200, 1, 1);
                    break;
                case DateFilter.Filter_By_ThisWeek:

                    _Todate = _Fromdate.AddDays(6);

                    break;
                case DateFilter.Filter_By_ThisMonth:
                    _Todate = _Fromdate.AddMonths(1).AddDays(-1);
                    break;
                case DateFilter.Filter_By_ThisWeektodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_ThisMonthtodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_ThisFiscalyeartodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_ThisQuater:
                    _Todate = _Fromdate.AddMonths(3).AddDays(-1);
                    break;
                case DateFilter.Filter_By_ThisQuatertodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_Yesterday:
                    _Todate = _Fromdate;
                    break;
                case DateFilter.Filter_By_LastWeek:
                    _Todate = _Fromdate.AddDays(6);
                    break;
                case DateFilter.Filter_By_LastWeektodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_LastMonth:
                    // Last day of the previous month: the first of this month minus one day.
                    _Todate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddDays(-1);
                    break;
                case DateFilter.Filter_By_LastMonthtodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_LastFiscalQuater:
                    _Todate = _Fromdate.AddMonths(3).AddDays(-1);
                    break;
                case DateFilter.Filter_By_LastFiscalQuatertodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_NextWeek:
                    _Todate = _Fromdate.AddDays(6);
                    break;
                case DateFilter.Filter_By_Next4Week:
                    // 27 days after this week's Sunday, covering four full weeks that start with
                    // the current one.
                    _Todate = _Fromdate.AddDays(27);
                    break;
                case DateFilter.Filter_By_NextMonth:
                    _Todate = _Fromdate.AddMonths(1).AddDays(-1);
                    break;
                case DateFilter.Filter_By_NextFiscalQuater:
                    _Todate = _Fromdate.AddMonths(3).AddDays(-1);
                    break;
                case DateFilter.Filter_By_NextFiscalYear:
                    _Todate = _Fromdate.AddYears(1).AddDays(-1);
                    break;
                case DateFilter.Filter_By_LastFiscalYear:
                    _Todate = _Fromdate.AddYears(1).AddDays(-1);
                    break;
                case DateFilter.Filter_By_LastFiscalYeartodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_30days:

                    _Todate = DateTime.Now;
                    break;
            }

        }

        /// <summary>
        /// Calculate the from Date based on the selected Value from List Box
        /// </summary>
        public void SetFromDate(DateFilter datefilter)
        {
            // FiscalMonth is the first month of the fiscal year, taken from GetFiscalBegin. If
            // that call throws, it stays 1 and the fiscal ranges follow the calendar year.
            int FiscalMonth = 1;
            int FiscalQuater = 0;
            int Quater = 0;

            try
            {
                FiscalMonth = new ProxyToQb().GetFiscalBegin();
            }
            catch (Exception e)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in GetFiscal Month call from QB: " + e.Message);
            }

            switch (datefilter)
            {
                case DateFilter.Filter_By_90days:

                    // Today minus 89 days, plus today itself, gives 90 calendar days.
                    _Fromdate = DateTime.Today.AddDays(-89);
                    break;
                case DateFilter.Filter_By_Today:

                    _Fromdate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_thisFiscalYear:

                    // The fiscal year started this year if today's month is at or after the fiscal
                    // month, otherwise last year. Example: fiscal month 4 with today in February
                    // gives April of last year, and SetToDate ends that range on the last day of
                    // March this year.
                    if (DateTime.Today.Month >= FiscalMonth)
                    {
                        _Fromdate = new DateTime(DateTime.Today.Year, FiscalMonth, 1);
                    }
                    else
                    {
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, FiscalMonth, 1);
                    }

                    break;
                case DateFilter.Filter_By_All:

                    _Fromdate = new DateTime(1970, 1, 1);
                    break;
                case DateFilter.Filter_By_ThisWeek:

                    //calculate the From Date: Today
                    int DayOfWeek = (int)DateTime.Today.DayOfWeek;
                    // DayOfWeek counts from Sunday as 0, so the week starts on Sunday; on a
                    // Wednesday (3) this goes back three days.
                    _Fromdate = DateTime.Today.AddDays(-DayOfWeek);

                    break;
                case DateFilter.Filter_By_ThisMonth:

                    // First day of the current month; SetToDate ends the range on the month's last
                    // day.
                    _Fromdate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

                    break;
                case DateFilter.Filter_By_ThisWeektodate:

                    int DayOfWeek1 = (int)DateTime.Today.DayOfWeek;
                    _Fromdate = DateTime.Today.AddDays(-DayOfWeek1);
                    break;
                case DateFilter.Filter_By_ThisMonthtodate:

                    _Fromdate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    break;
                case DateFilter.Filter_By_ThisFiscalyeartodate:

                    if (DateTime.Today.Month >= FiscalMonth)
                    {
                        _Fromdate = new DateTime(DateTime.Today.Year, FiscalMonth, 1);
                    }
                    else
                    {
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, FiscalMonth, 1);
                    }

                    break;
                case DateFilter.Filter_By_ThisQuater:

                    // The quarter number within the fiscal year comes from the months since the
                    // fiscal start, adding 12 when that start lies in an earlier calendar year.
                    // Example: fiscal month 4 with today in February gives (12+2-4)/3+1 = 4.
                    // Quater is that quarter's first month counted from the fiscal start, 4+9 =
                    // 13, which is above 12 and so becomes January of this year.
                    if (DateTime.Today.Month >= FiscalMonth)
                    {
                        FiscalQuater = ((DateTime.Today.Month - FiscalMonth) / 3) + 1;
                    }
                    else
                    {
                        FiscalQuater = ((12 + DateTime.Today.Month - FiscalMonth) / 3) + 1;
                    }

                    Quater = FiscalMonth + (3 * (FiscalQuater - 1));
                    if (Quater > 12)
                    {
                        _Fromdate = new DateTime(DateTime.Today.Year, Quater - 12, 1);
                    }
                    else
                    {
                        // A quarter starting in November or December can still be current early in
                        // the next year. Example: fiscal month 11 with today in January gives
                        // quarter 1 starting at month 11, so the start is November of last year.
                        if (Quater >= 11)
                        {
                            if (DateTime.Today.Month < 11)
                            {
                                _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, Quater, 1);
                            }
                            else
                            {
                                _Fromdate = new DateTime(DateTime.Today.Year, Quater, 1);
                            }
                        }
                        else
                        {
                            _Fromdate = new DateTime(DateTime.Today.Year, Quater, 1);
                        }
                    }

                    break;
                case DateFilter.Filter_By_ThisQuatertodate:

                    // Same quarter start as Filter_By_ThisQuater; SetToDate ends this range today
                    // instead.
                    if (DateTime.Today.Month >= FiscalMonth)
                    {
                        FiscalQuater = ((DateTime.Today.Month - FiscalMonth) / 3) + 1;
                    }
                    else
                    {
                        FiscalQuater = ((12 + DateTime.Today.Month - FiscalMonth) / 3) + 1;
                    }

                    Quater = FiscalMonth + (3 * (FiscalQuater - 1));
                    if (Quater > 12)
                    {
                        _Fromdate = new DateTime(DateTime.Today.Year, Quater - 12, 1);
                    }
                    else
                    {
                        if (Quater >= 11)
                        {
                            if (DateTime.Today.Month < 11)
                            {
                                _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, Quater, 1);
                            }
                            else
                            {
                                _Fromdate = new DateTime(DateTime.Today.Year, Quater, 1);
                            }
                        }
                        else
                        {
                            _Fromdate = new DateTime(DateTime.Today.Year, Quater, 1);
                        }
                    }

                    break;
                case DateFilter.Filter_By_Yesterday:

                    _Fromdate = DateTime.Today.AddDays(-1);
                    break;
                case DateFilter.Filter_By_LastWeek:

                    DayOfWeek1 = (int)DateTime.Today.DayOfWeek;
                    // Going back seven days plus today's weekday reaches the previous Sunday; on a
                    // Wednesday that is ten days back.
                    _Fromdate = DateTime.Today.AddDays(-(7 + DayOfWeek1));
                    break;
                case DateFilter.Filter_By_LastWeektodate:

                    DayOfWeek1 = (int)DateTime.Today.DayOfWeek;
                    _Fromdate = DateTime.Today.AddDays(-(7 + DayOfWeek1));
                    break;
                case DateFilter.Filter_By_LastMonth:

                    // First day of the previous month; the plain and to-date variants differ only
                    // in their end date.
                    _Fromdate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
                    break;
                case DateFilter.Filter_By_LastMonthtodate:

                    _Fromdate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
                    break;
                case DateFilter.Filter_By_LastFiscalQuater:

                    if (DateTime.Today.Month >= FiscalMonth)
                    {
                        FiscalQuater = ((DateTime.Today.Month - FiscalMonth) / 3) + 1;
                    }
                    else
                    {
                        FiscalQuater = ((12 + DateTime.Today.Month - FiscalMonth) / 3) + 1;
                    }

                    // One quarter before the current one. Example: fiscal month 1 with today in
                    // February gives quarter 1, so Quater = 1 + 3*(-1) = -2, below 1, which
                    // becomes month 10 of last year. With fiscal month 4 and today in May, Quater
                    // is 1, not after May, so the start is January of this year.
                    Quater = FiscalMonth + (3 * (FiscalQuater - 2));
                    if (Quater < 1)
                    {
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, Quater + 12, 1);
                    }
                    else if (Quater > 12)
                    {
                        _Fromdate = new DateTime(DateTime.Today.Year, Quater - 12, 1);
                    }
                    else
                    {
                        // A start month after today's month must belong to last year.
                        if (Quater > DateTime.Today.Month)
                        {
                            _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, Quater, 1);
                        }
                        else
                        {
                            _Fromdate = new DateTime(DateTime.Today.Year, Quater, 1);
                        }
                    }

                    break;
                case DateFilter.Filter_By_LastFiscalQuatertodate:

                    if (DateTime.Today.Month >= FiscalMonth)
                    {
                        FiscalQuater = ((DateTime.Today.Month - FiscalMonth) / 3) + 1;
                    }
                    else
                    {
                        FiscalQuater = ((12 + DateTime.Today.Month - FiscalMonth) / 3) + 1;
                    }

                    Quater = FiscalMonth + (3 * (FiscalQuater - 2));
                    if (Quater < 1)
                    {
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, Quater + 12, 1);
                    }
                    else if (Quater > 12)
                    {
                        _Fromdate = new DateTime(DateTime.Today.Year, Quater - 12, 1);
                    }
                    else
                    {
                        if (Quater > DateTime.Today.Month)
                        {
                            _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, Quater, 1);
                        }
                        else
                        {
                            _Fromdate = new DateTime(DateTime.Today.Year, Quater, 1);
                        }
                    }

                    break;
                case DateFilter.Filter_By_NextWeek:

                    DayOfWeek1 = (int)DateTime.Today.DayOfWeek;
                    // Next Sunday: on a Wednesday, 7 - 3 = 4 days ahead.
                    _Fromdate = DateTime.Today.AddDays(7 - DayOfWeek1);
                    break;
                case DateFilter.Filter_By_Next4Week:

                    DayOfWeek1 = (int)DateTime.Today.DayOfWeek;
                    // Starts at this week's Sunday, not next week's.
                    _Fromdate = DateTime.Today.AddDays(-DayOfWeek1);
                    break;
                case DateFilter.Filter_By_NextMonth:

                    // First day of next month; SetToDate ends the range on that month's last day.
                    _Fromdate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
                    break;
                case DateFilter.Filter_By_NextFiscalQuater:

                    if (DateTime.Today.Month >= FiscalMonth)
                    {
                        FiscalQuater = ((DateTime.Today.Month - FiscalMonth) / 3) + 1;
                    }
                    else
                    {
                        FiscalQuater = ((12 + DateTime.Today.Month - FiscalMonth) / 3) + 1;
                    }
                    int localQuater;
                    // After the fourth fiscal quarter comes quarter 1 again. A starting month not
                    // after the current month falls in next calendar year. Example: with fiscal
                    // month 1 in November, quarter 4 wraps to quarter 1, Quater = 1, and the
                    // result is January of next year.
                    if (FiscalQuater == 4)
                    {
                        localQuater = 1;
                    }
                    else
                    {
                        localQuater = (FiscalQuater + 1);
                    }

                    // Example: fiscal month 4 with today in May gives quarter 1 and next quarter
                    // 2, so Quater is 7, which is after May, giving July of this year.
                    Quater = FiscalMonth + (3 * (localQuater - 1));
                    // A Quater above 12 names month Quater - 12. If that month is not after
                    // today's month, it belongs to next year. Example: fiscal month 10 with today
                    // in December gives quarter 1, next quarter 2 and Quater 13, so the start is
                    // January of next year.
                    if (Quater > 12 && Quater - 12 <= DateTime.Today.Month)
                    {
                        _Fromdate = new DateTime(DateTime.Today.AddYears(1).Year, Quater - 12, 1);
                    }
                    else if (Quater > 12)
                    {
                        _Fromdate = new DateTime(DateTime.Today.Year, Quater - 12, 1);
                    }
                    else
                    {
                        _Fromdate = new DateTime(Quater > DateTime.Today.Month ? DateTime.Today.Year : DateTime.Today.AddYears(1).Year, Quater, 1);
                    }

                    break;
                case DateFilter.Filter_By_NextFiscalYear:

                    // The next fiscal year starts one year after the current one's start. Fiscal
                    // month 4 with today in May gives April of next year; with today in February,
                    // April of this year.
                    if (DateTime.Today.Month >= FiscalMonth)
                    {
                        _Fromdate = new DateTime(DateTime.Today.AddYears(1).Year, FiscalMonth, 1);
                    }
                    else
                    {
                        _Fromdate = new DateTime(DateTime.Today.Year, FiscalMonth, 1);
                    }

                    break;
                case DateFilter.Filter_By_LastFiscalYear:

                    // One year before the current fiscal year's start, so two calendar years back
                    // when today's month comes before the fiscal month.
                    if (DateTime.Today.Month >= FiscalMonth)
                    {
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, FiscalMonth, 1);
                    }
                    else
                    {
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-2).Year, FiscalMonth, 1);
                    }

                    break;
                // Same start as Filter_By_LastFiscalYear; SetToDate ends this range today.
                case DateFilter.Filter_By_LastFiscalYeartodate:
                    if (DateTime.Today.Month >= FiscalMonth)
                    {
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, FiscalMonth, 1);
                    }
                    else
                    {
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-2).Year, FiscalMonth, 1);
                    }
                    break;
                case DateFilter.Filter_By_30days:

                    // Today minus 29 days, plus today, gives 30 calendar days.
                    _Fromdate = DateTime.Today.AddDays(-29);
                    break;
            }
        }

        /// <summary>
        /// Returns the end bound last set by construction, ReinitalizeDataRepository or SetToDate.
        /// </summary>
        public DateTime GetToDate()
        {
            return _Todate;
        }

        /// <summary>
        /// Returns the start bound last set by construction, ReinitalizeDataRepository or
        /// SetFromDate.
        /// </summary>
        public DateTime GetFromDate()
        {
            return _Fromdate;
        }
        #region TransactionViewCollection

        /// <summary>
        /// Page state with change notification for the paging controls. StartIndex is inclusive and
        /// EndIndex exclusive, which is how RefreshAllTransactionCollection's copy loop uses them.
        /// </summary>
        public class TransactionViewCollection : INotifyPropertyChanged
        {
            #region property variables

            private int _startIndex;
            private int _endIndex;
            private int _listCount;
            private bool _isprevbuttonenabled;
            private bool _isnextbuttonenabled;

            #endregion member variables

            #region public members

            public TransactionViewCollection()
            {
                InitializeIndexes();
            }
            public int ListCount
            {
                get
                {
                    return _listCount;
                }
                set
                {
                    _listCount = value;
                    NotifyPropertyChanged("ListCount");
                }
            }

            /// <summary>
            /// The Previous button is off at 0 or 1. The change is announced only under the name
            /// DisplayStartIndex.
            /// </summary>
            public int StartIndex
            {
                get
                {
                    return _startIndex;
                }
                set
                {
                    _startIndex = value;
                    if ((_startIndex == 0) || (_startIndex == 1))
                    {
                        IsPrevButtonEnabled = false;
                    }
                    else
                    {
                        IsPrevButtonEnabled = true;
                    }
                    NotifyPropertyChanged("DisplayStartIndex");
                }
            }

            /// <summary>
            /// One-based start for display: 0 on an empty page, otherwise StartIndex + 1, so page
            /// 250 to 500 shows as starting at 251.
            /// </summary>
            public int DisplayStartIndex
            {
                get
                {
                    if (_endIndex == 0)
                    {
                        return 0;
                    }
                    return _startIndex + 1;
                }
            }
            /// <summary>
            /// Next is off only when EndIndex equals ListCount at the moment it is set, so
            /// ListCount must be current first, as UpdateListCount ensures.
            /// </summary>
            public int EndIndex
            {
                get
                {
                    return _endIndex;
                }
                set
                {
                    _endIndex = value;
                    if (_endIndex == _listCount)
                    {
                        IsNextButtonEnabled = false;
                    }
                    else
                    {
                        IsNextButtonEnabled = true;
                    }
                    NotifyPropertyChanged("EndIndex");
                    NotifyPropertyChanged("DisplayStartIndex");
                }
            }

            /// <summary>
            /// Previous-button state, driven only by the StartIndex setter.
            /// </summary>
            public bool IsPrevButtonEnabled
            {
                get
                {
                    return _isprevbuttonenabled;
                }
                set
                {
                    _isprevbuttonenabled = value;
                    NotifyPropertyChanged("IsPrevButtonEnabled");
                }
            }

            /// <summary>
            /// Next-button state, driven only by the EndIndex setter.
            /// </summary>
            public bool IsNextButtonEnabled
            {
                get
                {
                    return _isnextbuttonenabled;
                }
                set
                {
                    _isnextbuttonenabled = value;
                    NotifyPropertyChanged("IsNextButtonEnabled");
                }
            }

            /// <summary>
            /// First page: StartIndex 0 and EndIndex 250. When called from the constructor,
            /// ListCount is still 0, so Next starts enabled.
            /// </summary>
            public void InitializeIndexes()
            {
                StartIndex = 0;
                EndIndex = GridDisplaySize;
            }

            #endregion public members

            #region INotifyPropertyChanged Members

            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raises PropertyChanged with the given name when a handler is attached; otherwise it
            /// does nothing.
            /// </summary>
            protected virtual void NotifyPropertyChanged(string propName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propName));
                }

            }

            #endregion
        }
        #endregion TransactionViewCollection
    }
    #endregion Public methods
}
