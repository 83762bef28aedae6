/*
 * Holds the state behind a payment screen in one shared, lazily created instance. A single
 * collection of PaymentItem objects is shown through two filtered, sortable ListCollectionView
 * objects: the main grouped list, and the mass-email list, which also drops customers with no
 * email address. ActiveFilter picks overdue or not-overdue items for both views, and it also
 * decides which selection, title and email template is read. Loading runs in two steps:
 * RaiseLoadData fires once and queues RaiseLoadRestData at background priority, which then applies
 * the default balance-descending sort. User actions leave as command strings raised through
 * PaymentItemCommandExecuted.
 */
using PaymentCenter.Commands;
using PaymentCenter.Compare;
using PaymentCenter.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace PaymentCenter.ViewModel
{
    public class PaymentCenterViewModel : QBBaseViewModel
    {
        // FenriVex Command/Link constants
        private const string kQBCommandLaunchBrowser = @"qbw:browser?url={0}&center=yes&HideURL=yes&unique=yes&external=false&Showtoolbar=n";
        /// <summary>
        /// Each {0} in these command formats is filled by string.Format in
        /// GenerateQBCommandLaunchHelp or GenerateQBCommandLaunchBrowser.
        /// </summary>
        private const string kQBCommandLaunchHelp = @"qbw:qbhelp?hapid={0}&action=show&scope=topicAndContext&mode=default";
        private const string kQBCommandSendEmailToAll = @"qbw:sendemail_toall?recnumlist={0}";
        /// <summary>
        /// Passed to LaunchQBBrowser by ExecuteShowRecoverPaymentsFasterLink, so it ends up wrapped
        /// in the browser command format above.
        /// </summary>
        private const string kQBRecoverPaymentsFasterLink = "http://www.paymentrecovery.example/profitrecovery2";

        // Help constants
        private const string kHapId = "HAP_COLLECTIONS_CENTER";

        #region Properties
        /// <summary>
        /// One-shot guards: each is set before its load event is raised, so a second call to
        /// RaiseLoadData or RaiseLoadRestData does nothing.
        /// </summary>
        private bool isLoaded;
        private bool isRestLoaded;
        
        // Payment Items
        private ObservableCollection<PaymentItem> _PaymentItems; // Actual List

        /// <summary>
        /// Replaced only through the SelectedPaymentItems setter; nothing else in this class reads
        /// it.
        /// </summary>
        private ObservableCollection<PaymentItem> _SelectedPaymentItems;
        /// <summary>
        /// Both views wrap the same _PaymentItems collection, so an Add shows up in each, filtered
        /// by its own predicate.
        /// </summary>
        private ListCollectionView _GroupedPaymentItemsView;
        private ListCollectionView _GroupedPaymentItemMassEmailView;

        /// <summary>
        /// Starts as Overdue; ContainsFilter, ContainsFilterMassEmail, the titles and the email
        /// templates all branch on it.
        /// </summary>
        private PaymentFilter _ActiveFilter;

        // Singleton
        private static PaymentCenterViewModel _ViewModel;
        private string _BetaID;
        public static PaymentCenterViewModel Instance
        {
            get
            {
                if (_ViewModel == null)
                {
                    _ViewModel = new PaymentCenterViewModel();
                }

                return _ViewModel;
            }
        }

        // Sorting
        private bool? _SortBalanceInAscendingOrder;
        /// <summary>
        /// Per view, at most one of the three sort flags is non-null after any setter gets a value,
        /// because each setter nulls the other two fields. null means that column is not the active
        /// sort.
        /// </summary>
        private bool? _SortCustomerNameInAscendingOrder;
        private bool? _SortAgingInAscendingOrder;
        
        /// <summary>
        /// Mass-email counterparts of the flags above; ShowSendMassEmail copies the grouped-view
        /// flags into these when the panel opens.
        /// </summary>
        private bool? _SortBalanceInAscendingOrderMassEmailView;
        private bool? _SortCustomerNameInAscendingOrderMassEmailView;
        private bool? _SortAgingInAscendingOrderMassEmailView;

        // Email
        private bool _ShowSendMassEmail;
        /// <summary>
        /// The selection is remembered separately for each filter, so switching filters and back
        /// restores the earlier selection.
        /// </summary>
        private PaymentItem _OverdueSelectedItem;
        private PaymentItem _AlmostOverdueSelectedItem;

        private string _OverdueEmailSubject;
        private string _OverdueEmailText;
        private string _AlmostOverdueEmailSubject;
        private string _AlmostOverdueEmailText;

        private string _EmailFrom;
        private string _EmailCc;
        private string _EmailBcc;
        private string _EmailTo;

        /// <summary>
        /// The constructor also assigns this through the property, whose setter walks the
        /// mass-email view.
        /// </summary>
        private bool _SelectAllMassEmailChecked = true;

        // Payment Details
        private bool _RetainSelectionInGroupedPaymentItemsView;

        // FenriVex
        private int _TotalPaymentItems;
        /// <summary>
        /// Raised to true by RaiseLoadData and reset by RaiseLoadRestData; every set notifies, even
        /// when the value is unchanged.
        /// </summary>
        private bool _ShowLoadingStatus;
        private string _OCDableLinkDisplayText;
        private string _OCDableLinkURL;

        // Email validation
        private bool _InvalidEmail;
        

        #endregion

        public PaymentCenterViewModel()
        {
            // Field initialisation runs before the views are built, because the ListCollectionView
            // constructors need _PaymentItems to exist.
            _SelectedPaymentItems = new ObservableCollection<PaymentItem>();
            _OverdueSelectedItem = null;
            _AlmostOverdueSelectedItem = null;
            _PaymentItems = new ObservableCollection<PaymentItem>();
            // An item's own change goes on as PaymentItemPropertyChanged while the item is in the list.
            _PaymentItems.CollectionChanged += (sender, e) =>
            {
                // Unhooking removed items keeps an item that has left the list from still
                // forwarding its changes.
                if (e.OldItems != null) foreach (PaymentItem item in e.OldItems) item.PropertyChanged -= OnPaymentItemPropertyChanged;
                if (e.NewItems != null) foreach (PaymentItem item in e.NewItems) item.PropertyChanged += OnPaymentItemPropertyChanged;
            };
            // The filter is a method of this instance, so it reads ActiveFilter live each time the
            // view is refreshed.
            _GroupedPaymentItemsView = new ListCollectionView(_PaymentItems);
            _GroupedPaymentItemsView.Filter = new Predicate<object>(ContainsFilter);

            // default to balance descending order sorting
            _SortBalanceInAscendingOrder = false;

            // Only the field is set here, without calling UpdateSorting. The collection is still
            // empty; the real default sort is applied later by FinishedDataLoading.
            _GroupedPaymentItemMassEmailView = new ListCollectionView(_PaymentItems);
            _GroupedPaymentItemMassEmailView.Filter = new Predicate<object>(ContainsFilterMassEmail);

            //list of almost due and overdue type emails
            AlmostOverdueEmailSubject = "Almost Due Subject";
            // Placeholder templates; EmailSubject and EmailText read and write these through the
            // active filter.
            AlmostOverdueEmailText = "Almost Due Email Text";
            OverdueEmailSubject = "Overdue Subject";
            OverdueEmailText = "Overdue Email Text";

            // default to overdue filter
            _ActiveFilter = PaymentFilter.Overdue;
            // The collection is empty at this point, so SelectAllInvoiceItemsInMassEmail touches
            // no invoices and only the flag is set.
            IsSelectAllMassEmailChecked = true;
        }

        public static void Cleanup()
        {
            // The next read of Instance builds a new view model with empty collections and default
            // filter and sort.
            _ViewModel = null;
        }

        public override string getHapID()
        {
            // Overrides the base default with this screen's help id; GenerateQBCommandLaunchHelp
            // can format such an id into a help command.
            return kHapId;
        }

        public void PopulatePaymentItems(IList<PaymentItem> items)
        {
            // Adds one at a time. Each Add raises CollectionChanged, which hooks the item's
            // PropertyChanged and updates both filtered views. Items already in the list are kept.
            foreach (PaymentItem item in items)
            {
                PaymentItems.Add(item);
            }
        }

        #region Single Item Properties

        public ObservableCollection<PaymentItem> PaymentItems
        {
            get
            {
                return _PaymentItems;
            }
        }

        public CollectionView GroupedPaymentItemsView
        {
            get { return _GroupedPaymentItemsView; }
        }

        public CollectionView GroupedPaymentItemMassEmailView
        {
            get { return _GroupedPaymentItemMassEmailView; }
        }

        public ObservableCollection<PaymentItem> SelectedPaymentItems
        {
            get
            {
                return _SelectedPaymentItems;
            }
            set
            {
                // Only a different reference is stored and announced; assigning the same
                // collection again raises nothing.
                if (_SelectedPaymentItems != value)
                {
                    _SelectedPaymentItems = value;
                    NotifyPropertyChanged("SelectedPaymentItems");
                }
            }
        }

        public PaymentItem SelectedItem
        {
            get
            {
                // The getter can change state: if the current filter has no remembered item and
                // the grouped view is not empty, the first visible item is stored and marked
                // IsSelected.
                if (IsFilteringOverdue)
                {
                    if (_OverdueSelectedItem == null && GroupedPaymentItemsView.Count > 0)
                    {
                        _OverdueSelectedItem = GroupedPaymentItemsView.GetItemAt(0) as PaymentItem;
                        _OverdueSelectedItem.IsSelected = true;
                    }
                    return _OverdueSelectedItem;
                }
                else
                {
                    if (_AlmostOverdueSelectedItem == null && GroupedPaymentItemsView.Count > 0)
                    {
                        _AlmostOverdueSelectedItem = GroupedPaymentItemsView.GetItemAt(0) as PaymentItem;
                        _AlmostOverdueSelectedItem.IsSelected = true;
                    }
                    return _AlmostOverdueSelectedItem;
                }
            }
            set
            {
                // A null assignment is ignored entirely, so the remembered selection and
                // IsSelected flags stay as they are.
                if (value != null)
                {
                    if (IsFilteringOverdue)
                    {
                        // The first assignment for a filter is always taken. Later ones are
                        // skipped while _RetainSelectionInGroupedPaymentItemsView is true, which
                        // the ActiveFilter setter holds during its view refresh.
                        if (_OverdueSelectedItem == null)
                        {
                            _OverdueSelectedItem = value;
                            _OverdueSelectedItem.IsSelected = true;
                        }
                        else if (!_RetainSelectionInGroupedPaymentItemsView)
                        {
                            // The old item is cleared before the new one is marked, so at most one
                            // item per filter carries IsSelected through this setter.
                            _OverdueSelectedItem.IsSelected = false;
                            _OverdueSelectedItem = value;
                            _OverdueSelectedItem.IsSelected = true;
                        }
                    }
                    else
                    {
                        if(value != null)
                        {
                            if (_AlmostOverdueSelectedItem == null)
                            {
                                _AlmostOverdueSelectedItem = value;
                                _AlmostOverdueSelectedItem.IsSelected = true;
                            }
                            else if (!_RetainSelectionInGroupedPaymentItemsView)
                            {
                                _AlmostOverdueSelectedItem.IsSelected = false;
                                _AlmostOverdueSelectedItem = value;
                                _AlmostOverdueSelectedItem.IsSelected = true;
                            }
                        }
                    }
                    // Raised for every non-null value, including when the retain flag kept the old
                    // item, so bindings re-read the getter.
                    NotifyPropertyChanged("SelectedItem");                 
                }
            }
        }

        public string BetaID
        {
            get { return _BetaID; }
            set 
            {
                // Plain storage; no change notification is raised.
                _BetaID = value;
            }
        }
     
        public void SortPaymentItemsList(CollectionView listView, string name, bool sortByAscendingOrder)
        {
            // Direction maps true to Ascending and false to Descending, the same rule
            // UpdateSorting uses.
            ListSortDirection sortDirection = ListSortDirection.Ascending;
            if (!sortByAscendingOrder)
            {
                sortDirection = ListSortDirection.Descending;
            }

            // Enumerating a collection view yields only items that pass its filter, so invoices of
            // hidden customers keep their old order.
            foreach (PaymentItem item in listView)
            {
                // Only "balance" and "aging" do anything; any other name leaves every item's
                // invoice list untouched.
                if (name == "balance")
                {
                    item.UpdateBalanceSortingInInvoiceItemCollection(sortDirection);
                }
                else if (name == "aging")
                {
                    item.UpdateAgingSortingInInvoiceItemCollection(sortDirection);
                }
            }
        }
        #endregion

        #region Grouped View Sorting

        public bool? SortBalanceInAscendingOrder
        {
            get
            {
                return _SortBalanceInAscendingOrder;
            }
            set
            {
                // Assigning null only clears this flag and notifies; the view's current CustomSort
                // stays in place.
                _SortBalanceInAscendingOrder = value;
                NotifyPropertyChanged("SortBalanceInAscendingOrder");

                if (value.HasValue)
                {
                    // Balance sort orders customers by total amount and then orders each visible
                    // customer's invoices by balance in the same direction.
                    UpdateSorting(_GroupedPaymentItemsView, "TotalAmountInDouble", value.Value);
                
                    // Disable Other Sorting
                    _SortCustomerNameInAscendingOrder = null;
                    NotifyPropertyChanged("SortCustomerNameInAscendingOrder");
                    _SortAgingInAscendingOrder = null;
                    NotifyPropertyChanged("SortAgingInAscendingOrder");

                    // Sort each paymentitem's invoiceitem collection
                    SortPaymentItemsList(_GroupedPaymentItemsView, "balance", value.Value);
                }
            }
        }

        public bool? SortCustomerNameInAscendingOrder
        {
            get
            {
                return _SortCustomerNameInAscendingOrder;
            }
            set
            {
                // Name sort has no invoice-level counterpart, so each customer's invoices are put
                // into balance-descending order instead.
                _SortCustomerNameInAscendingOrder = value;
                NotifyPropertyChanged("SortCustomerNameInAscendingOrder");

                if (value.HasValue)
                {
                    UpdateSorting(_GroupedPaymentItemsView, "Name", value.Value);

                    // Disable Other Sorting
                    _SortBalanceInAscendingOrder = null;
                    NotifyPropertyChanged("SortBalanceInAscendingOrder");
                    _SortAgingInAscendingOrder = null;
                    NotifyPropertyChanged("SortAgingInAscendingOrder");

                    // Sort each paymentItem's invoiceItemCollection to sort-by-balance,
                    // sort-by-customer-name doesn't permt nested sorting of any type
                    SortPaymentItemsList(_GroupedPaymentItemsView, "balance",false);
                }
            }
        }

        public bool? SortAgingInAscendingOrder
        {
            get
            {
                return _SortAgingInAscendingOrder;
            }
            set
            {
                // Aging sort orders customers by their largest aging value and their invoices by
                // aging in the same direction.
                _SortAgingInAscendingOrder = value;
                NotifyPropertyChanged("SortAgingInAscendingOrder");

                if (value.HasValue)
                {
                    UpdateSorting(_GroupedPaymentItemsView, "MaxAging", value.Value);

                    // Disable Other Sorting
                    _SortCustomerNameInAscendingOrder = null;
                    NotifyPropertyChanged("SortCustomerNameInAscendingOrder");
                    _SortBalanceInAscendingOrder = null;
                    NotifyPropertyChanged("SortBalanceInAscendingOrder");

                    // Sort each paymentitem's invoiceitem collection
                    SortPaymentItemsList(_GroupedPaymentItemsView, "aging", value.Value);
                }
            }
        }


        #endregion

        #region MassEmailShareCollectionView Sorting

        public bool? SortBalanceInAscendingOrderMassEmailView
        {
            get
            {
                return _SortBalanceInAscendingOrderMassEmailView;
            }
            set
            {
                // Same pattern as the grouped-view setters, but it acts only on the mass-email
                // view and its own three flags.
                _SortBalanceInAscendingOrderMassEmailView = value;
                NotifyPropertyChanged("SortBalanceInAscendingOrderMassEmailView");

                if (value.HasValue)
                {
                    UpdateSorting(_GroupedPaymentItemMassEmailView, "TotalAmountInDouble", value.Value);

                    // Disable Other Sorting
                    _SortCustomerNameInAscendingOrderMassEmailView = null;
                    NotifyPropertyChanged("SortCustomerNameInAscendingOrderMassEmailView");
                    _SortAgingInAscendingOrderMassEmailView = null;
                    NotifyPropertyChanged("SortAgingInAscendingOrderMassEmailView");

                    // Sort each paymentitem's invoiceitem collection
                    SortPaymentItemsList(_GroupedPaymentItemMassEmailView, "balance", value.Value);
                }
            }
        }

        public bool? SortCustomerNameInAscendingOrderMassEmailView
        {
            get
            {
                return _SortCustomerNameInAscendingOrderMassEmailView;
            }
            set
            {
                _SortCustomerNameInAscendingOrderMassEmailView = value;
                NotifyPropertyChanged("SortCustomerNameInAscendingOrderMassEmailView");

                if (value.HasValue)
                {
                    UpdateSorting(_GroupedPaymentItemMassEmailView, "Name", value.Value);

                    // Disable Other Sorting
                    _SortBalanceInAscendingOrderMassEmailView = null;
                    NotifyPropertyChanged("SortBalanceInAscendingOrderMassEmailView");
                    _SortAgingInAscendingOrderMassEmailView = null;
                    NotifyPropertyChanged("SortAgingInAscendingOrderMassEmailView");

                    // Same fallback as the grouped view: name sorting leaves invoices in
                    // balance-descending order.
                    SortPaymentItemsList(_GroupedPaymentItemMassEmailView, "balance", false);
                }
            }
        }

        public bool? SortAgingInAscendingOrderMassEmailView
        {
            get
            {
                return _SortAgingInAscendingOrderMassEmailView;
            }
            set
            {
                _SortAgingInAscendingOrderMassEmailView = value;
                NotifyPropertyChanged("SortAgingInAscendingOrderMassEmailView");

                if (value.HasValue)
                {
                    UpdateSorting(_GroupedPaymentItemMassEmailView, "MaxAging", value.Value);
                
                    // Disable Other Sorting
                    _SortCustomerNameInAscendingOrderMassEmailView = null;
                    NotifyPropertyChanged("SortCustomerNameInAscendingOrderMassEmailView");
                    _SortBalanceInAscendingOrderMassEmailView = null;
                    NotifyPropertyChanged("SortBalanceInAscendingOrderMassEmailView");

                    // Sort each paymentitem's invoiceitem collection
                    SortPaymentItemsList(_GroupedPaymentItemMassEmailView, "aging", value.Value);
                }
            }
        }

        #endregion

        #region Private Methods

        private void UpdateSorting(CollectionView collectionView, string sortBy, bool sortByAscendingOrder)
        {
            // The wait cursor is shown even when there is nothing to sort, and it is reset at the
            // end of the method in both cases.
            Mouse.OverrideCursor = Cursors.Wait;

            // A null view or one with zero or one visible item is left unsorted, since no order
            // change is possible.
            if (collectionView != null && collectionView.Count > 1)
            {
                ListSortDirection sortDirection = ListSortDirection.Ascending;
                if (!sortByAscendingOrder)
                {
                    sortDirection = ListSortDirection.Descending;
                }

                // Unrecognised sortBy strings fall through to the Balance default.
                SortColumn sortColumn = SortColumn.Balance;
                switch (sortBy)
                {
                    case "MaxAging":
                        sortColumn = SortColumn.Aging;
                        break;
                    case "TotalAmountInDouble":
                        sortColumn = SortColumn.Balance;
                        break;
                    case "Name":
                        sortColumn = SortColumn.Name;
                        break;
                }

                // Make sure to look at the stsndard WPF support for sorting, 
                // the following is only working with ListCollectionView.
                // Right now, we have static observable collections. So, it's not a problem.
                // If we change the model to dynamic observable collections (therefore to dynamic
                // list collection views), we may have issues here w.r.t. deleting and editing.

                ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(collectionView);
                // PaymentItemSort compares by the chosen column and direction. Setting CustomSort
                // replaces any earlier sort on that view, and Refresh reapplies both the filter
                // and the new order.
                PaymentItemSort sorter = new PaymentItemSort(sortDirection, sortColumn);
                lcv.CustomSort = sorter;
                collectionView.Refresh();
            }
            Mouse.OverrideCursor = null;
        }

        #endregion

        public void DoViewRefresh()
        {
            /*Refreshing the collectionview refreshes the grouped payment item view as well to make it work for both scenarios*/
            Instance.GroupedPaymentItemsView.Refresh();
            // Refreshes the views of the shared Instance, not of this object; when this is the
            // singleton they are the same views.
            Instance.GroupedPaymentItemMassEmailView.Refresh();
        }
        
        #region Filtering
        public bool IsFilteringOverdue
        {
            get
            {
                // Derived from ActiveFilter, so it changes whenever ActiveFilter changes.
                return (ActiveFilter == PaymentFilter.Overdue);
            }
            set
            {
                // The assigned value is never read: any assignment, true or false, switches to the
                // Overdue filter. Both flags are then announced so paired bindings update
                // together.
                ActiveFilter = PaymentFilter.Overdue;
                NotifyPropertyChanged("IsFilteringOverdue");
                NotifyPropertyChanged("IsFilteringAlmostOverdue");
            }
        }

        public bool IsFilteringAlmostOverdue
        {
            get
            {
                return (ActiveFilter == PaymentFilter.AlmostOverdue);
            }
            set
            {
                // Likewise, any assignment selects AlmostOverdue regardless of value.
                ActiveFilter = PaymentFilter.AlmostOverdue;
                NotifyPropertyChanged("IsFilteringOverdue");
                NotifyPropertyChanged("IsFilteringAlmostOverdue");
            }
        }

        public PaymentFilter ActiveFilter
        {
            get
            {
                return _ActiveFilter;
            }
            set
            {
                // Assigning the current filter is a no-op: no notifications and no refresh.
                if (_ActiveFilter != value)
                {
                    _ActiveFilter = value;
                    NotifyPropertyChanged("ActiveFilter");
                    NotifyIsFilteringChanged(_ActiveFilter);

                    //GroupTitle is dependant on ActiveFilter value
                    NotifyPropertyChanged("GroupTitle");
                    
                    // The retain flag is on only for the Refresh call, so SelectedItem assignments
                    // caused by the list changing under the new filter cannot replace the
                    // remembered item.
                    _RetainSelectionInGroupedPaymentItemsView = true;
                    GroupedPaymentItemsView.Refresh();
                    _RetainSelectionInGroupedPaymentItemsView = false;
                    NotifyPropertyChanged("GroupedPaymentItemsView");
                    
                    // The mass-email view is refreshed separately because its filter also reads
                    // ActiveFilter.
                    GroupedPaymentItemMassEmailView.Refresh();
                    NotifyPropertyChanged("GroupedPaymentItemMassEmailView");
                    
                }
            }
        }

        //Left list group title 
        public string GroupTitle
        {
            // Any filter value other than the two handled here gives an empty title.
            get
            {
                if (IsFilteringAlmostOverdue)
                {
                    return "Customers with almost due invoices";
                }
                else if (IsFilteringOverdue)
                {
                    return "Customers with overdue invoices";
                }
                else
                {
                    return "";
                }
            }
        }

        //main view header
        public string Title
        {
            // Same branching as GroupTitle, with shorter wording for the header.
            get
            {
                if (IsFilteringAlmostOverdue)
                {
                    return "Almost Due";
                }
                else if (IsFilteringOverdue)
                {
                    return "Overdue";
                }
                else
                {
                    return "";
                }
            }
        }

        /*Mass email filter for each CustomerListItem template*/
        private bool ContainsFilterMassEmail(object data)
        {
            // Like ContainsFilter, but a customer with a null or empty Email is always hidden,
            // whatever the filter. Such a customer never receives mass email and is never touched
            // by SelectAllInvoiceItemsInMassEmail.
            bool show = false;
            if (data is PaymentItem)
            {
                PaymentItem itemData = (PaymentItem)data;
                if (string.IsNullOrEmpty(itemData.Email))
                {
                    //hide if email is null or empty
                    return false;
                }
                switch (ActiveFilter)
                {
                    case PaymentFilter.Overdue:
                        show = itemData.IsOverdue();
                        break;
                    case PaymentFilter.AlmostOverdue:
                        show = !itemData.IsOverdue();
                        break;
                    default:
                        break;
                }
            }
            return show;
        }

        /*Payment center filter for each CustomerListItem template*/
        private bool ContainsFilter(object data)
        {
            // The two filters split items on IsOverdue. Overdue shows items where it is true,
            // AlmostOverdue shows the rest, and any other filter value or any non-PaymentItem
            // hides the entry.
            bool show = false;
            if (data is PaymentItem)
            {
                PaymentItem itemData = (PaymentItem)data;
                switch (ActiveFilter)
                {
                    case PaymentFilter.Overdue:
                        show = itemData.IsOverdue();
                        break;
                    case PaymentFilter.AlmostOverdue:
                        show = !itemData.IsOverdue();
                        break;
                    default:
                        break;
                }
            }
            return show;
        }

        private void NotifyIsFilteringChanged(PaymentFilter filter)
        {
            // Only the flag for the new filter is announced here, so bindings to the other flag
            // are refreshed only through the IsFiltering setters.
            switch (filter)
            {
                case PaymentFilter.Overdue:
                    NotifyPropertyChanged("IsFilteringOverdue");
                    break;
                case PaymentFilter.AlmostOverdue:
                    NotifyPropertyChanged("IsFilteringAlmostOverdue");
                    break;
                default:
                    break;
            }
        }
        #endregion
        public int GetIndexFromSelectedPaymentItem()
        {
            // Reading SelectedItem may first pick the view's first item. If the item is not
            // visible in the grouped view, IndexOf gives -1.
            return GroupedPaymentItemsView.IndexOf(SelectedItem);
        }
        
        #region Email
        public string OverdueEmailSubject
        {
            get 
            {
                return _OverdueEmailSubject;
            }
            set 
            { 
                // The four template properties are plain storage with no notification; bindings
                // usually reach them through EmailSubject and EmailText.
                _OverdueEmailSubject = value; 
            }
        }

        public string OverdueEmailText
        {
            get
            {
                return _OverdueEmailText;
            }
            set
            {
                _OverdueEmailText = value;
            }
        }

        public string AlmostOverdueEmailSubject
        {
            get
            {
                return _AlmostOverdueEmailSubject;
            }
            set
            {
                _AlmostOverdueEmailSubject = value;
            }
        }

        public string AlmostOverdueEmailText
        {
            get
            {
                return _AlmostOverdueEmailText;
            }
            set
            {
                _AlmostOverdueEmailText = value;
            }
        }

        public string EmailFrom
        {
            get { return _EmailFrom; }
            set { _EmailFrom = value; }
        }

        public string EmailTo
        {
            get { return _EmailTo; }
            set { _EmailTo = value; }
        }

        public string EmailCc
        {
            get { return _EmailCc; }
            set { _EmailCc = value; }
        }

        public string EmailBcc
        {
            get { return _EmailBcc; }
            set { _EmailBcc = value; }
        }
        
        public string EmailSubject
        {
            // Reads the template of the active filter. Any other filter gets a fixed placeholder.
            get
            {
                if (IsFilteringOverdue)
                {
                    return OverdueEmailSubject;
                }
                else if (IsFilteringAlmostOverdue)
                {
                    return AlmostOverdueEmailSubject;
                }
                else
                {
                    return "[No Subject]";
                }
            }
            set
            {
                // null is ignored, and so is any value while neither known filter is active, so
                // the placeholder text can never be stored.
                if (value != null)
                {
                    if (IsFilteringOverdue)
                    {
                        OverdueEmailSubject = value;
                    }
                    else if (IsFilteringAlmostOverdue)
                    {
                        AlmostOverdueEmailSubject = value;
                    }
                }
            }
        }

        public string EmailText
        {
            // Same routing as EmailSubject, applied to the body text.
            get
            {
                if (IsFilteringOverdue)
                {
                    return OverdueEmailText;
                }
                else if (IsFilteringAlmostOverdue)
                {
                    return AlmostOverdueEmailText;
                }
                else
                {
                    return "[No Email Content]";
                }
            }
            set
            {
                if (value != null)
                {
                    if (IsFilteringOverdue)
                    {
                        OverdueEmailText = value;
                    }
                    else if (IsFilteringAlmostOverdue)
                    {
                        AlmostOverdueEmailText = value;
                    }
                }
            }
        }
        
        #endregion

        #region FenriVex

        public int TotalPaymentItems
        {
            get
            {
                return _TotalPaymentItems;
            }
            set
            {
                // Every set notifies, with no equality check. The same holds for the loading and
                // link properties below.
                _TotalPaymentItems = value;
                NotifyPropertyChanged("TotalPaymentItems");
            }
        }

        public bool ShowLoadingStatus
        {
            get
            {
                return _ShowLoadingStatus;
            }
            set
            {
                _ShowLoadingStatus = value;
                NotifyPropertyChanged("ShowLoadingStatus");
            }
        }

        public string OCDableLinkDisplayText
        {
            get
            {
                return _OCDableLinkDisplayText;
            }
            set
            {
                _OCDableLinkDisplayText = value;
                NotifyPropertyChanged("OCDableLinkDisplayText");
            }
        }

        public string OCDableLinkURL
        {
            get
            {
                return _OCDableLinkURL;
            }
            set
            {
                _OCDableLinkURL = value;
                NotifyPropertyChanged("OCDableLinkURL");
            }
        }

        public bool IsSelectAllMassEmailChecked
        {
            get
            {
                return _SelectAllMassEmailChecked;
            }
            set
            {
                // Applies to invoices of customers currently visible in the mass-email view only.
                // No change notification is raised for the flag itself.
                _SelectAllMassEmailChecked = value;
                // select or deselect all payment items in the view going forward
                SelectAllInvoiceItemsInMassEmail(value);
            }
        }
        
        public bool ShowSendMassEmail
        {
            get
            {
                return _ShowSendMassEmail;
            }
            set
            {
                // Only a real change does anything. Opening the panel copies the grouped-view sort
                // flags in; each setter that receives a value sorts the mass-email view and nulls
                // its siblings, so the copy reproduces the active grouped sort.
                if (_ShowSendMassEmail != value)
                {
                    _ShowSendMassEmail = value;
                    NotifyPropertyChanged("ShowSendMassEmail");

                    if (value)
                    {
                        SortBalanceInAscendingOrderMassEmailView = SortBalanceInAscendingOrder;
                        SortCustomerNameInAscendingOrderMassEmailView = SortCustomerNameInAscendingOrder;
                        SortAgingInAscendingOrderMassEmailView = SortAgingInAscendingOrder;
                    }
                }
            }
        }
        
        private string GetMassEmailArgs()
        {
            // The argument string is built by appending to null strings, which C# treats as empty
            // on concatenation.
            string massEmailArg = null;
            string massEmailType = null;
            foreach (PaymentItem item in GroupedPaymentItemMassEmailView)
            {
                // The type comes from the last visible customer, whether or not it had selected
                // invoices; only "Overdue" maps to O and any other title maps to A.
                massEmailType = item.GroupTitle;
                string invoiceIdsList = null;
                foreach (InvoiceItem invoiceItem in item.InvoiceItemCollection)
                {
                    if (invoiceItem.SelectedInMassEmail)
                    {
                        invoiceIdsList += invoiceItem.Id + ";";
                    }
                }
                // Customers with no selected invoice are left out. Example: customer 12 with
                // selected invoices A1 and A2, and customer 15 with none, gives "12=A1;A2;&". With
                // an "Overdue" title it becomes "type=O&12=A1;A2;&".
                if (!string.IsNullOrEmpty(invoiceIdsList))
                {
                    massEmailArg += item.CustRecNum.ToString() + "=" + invoiceIdsList + "&";
                }
            }
            if (!string.IsNullOrEmpty(massEmailType))
            {
                if (massEmailType == "Overdue")
                {
                    massEmailArg = "type=O&" + massEmailArg;
                }
                else
                {
                    massEmailArg = "type=A&" + massEmailArg;
                }
            }
            // Returns null when the view is empty, and then no type prefix is added either.
            return massEmailArg;
        }

        public bool ExecuteSendMassEmail()
        {
            bool returnValue = false;

            // Only the Cc and Bcc lists are checked here. An invalid one shows a message box, and
            // the method returns false without raising any command.
            if (ValidateEmail(_EmailCc) && ValidateEmail(_EmailBcc))
            {
                // A null result from GetMassEmailArgs adds nothing, leaving just the prefix.
                string command = @"qbw:sendemail_toall_payme?" + GetMassEmailArgs();

                // The command string itself is passed as the event sender; subscribers read the
                // kind from ExecutedCommandEventArgs.
                RaiseCommandExecuted(command, CommandKind.ExecuteQBCommand);

                returnValue = true;
            }
            return returnValue;
        }


        public void ExecuteShowRecoverPaymentsFasterLink()
        {
            LaunchQBBrowser(kQBRecoverPaymentsFasterLink);
        }

        /*This method will only check or uncheck the invoices in the mass email view*/
        private void SelectAllInvoiceItemsInMassEmail(bool value)
        {
            // Walks only the filtered mass-email view. Hidden customers, and those with no email
            // address, keep their SelectedInMassEmail values.
            foreach (PaymentItem item in GroupedPaymentItemMassEmailView)
            {
                foreach (InvoiceItem invoiceItem in item.InvoiceItemCollection)
                {
                    invoiceItem.SelectedInMassEmail = value;
                }
            }
        }

        /*Called after payment there are no more incoming payment items from QBWin, 
         performs payment items sorting.
         */
        private void FinishedDataLoading()
        {
            // Applies the constructor's default, balance descending, to both the customer list and
            // each visible customer's invoices. Notifying SelectedItem then makes bindings call
            // the getter, which picks the first sorted item.
            UpdateSorting(GroupedPaymentItemsView, "TotalAmountInDouble", false);
            SortPaymentItemsList(GroupedPaymentItemsView, "balance", false);
            NotifyPropertyChanged("SelectedItem");
        }

        /// <summary>
        /// Validate email adresses
        /// </summary>
        /// <param name="emailAddressList">comma-separated list of emailaddress</param>
        public bool ValidateEmail(string emailAddressList)
        {
            // A null or empty list counts as valid, so blank Cc or Bcc fields never block sending.
            bool returnValue = true;

            if (!string.IsNullOrEmpty(emailAddressList))
            {
                emailAddressList = emailAddressList.Trim();

                string[] emailAddresses = emailAddressList.Split(";,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (string address in emailAddresses)
                {
                    // Stops at the first bad address, so at most one message box is shown per
                    // call.
                    if (!IsValidEmailAddress(address))
                    {
                        
                        string msg = PaymentCenter.Properties.Resources.IDS_STRING_ENTER_VALID_EMAIL;
                        
                        if (string.IsNullOrEmpty(msg))
                        {
                            msg = "The entered email address is not valid.";
                        }
                        else
                        {
                            // The resource text is used as a format string with the offending
                            // address as {0}; an empty resource falls back to a fixed message.
                            msg = string.Format(msg, address.Trim());
                        }
                        
                        string idsErrorText = PaymentCenter.Properties.Resources.IDS_STRING_ERROR;
                        if (string.IsNullOrEmpty(idsErrorText))
                        {
                            idsErrorText = "Error";
                        }
                        MessageBox.Show(msg, idsErrorText);

                        returnValue = false;
                        break;
                    }
                }
            }
            return returnValue;
        }

        private bool IsValidEmailAddress(string email)
        {
            email = email.Trim();
            // _InvalidEmail is shared with IDNMatchEvaluator. It must be reset before
            // Regex.Replace and read right after, because the evaluator reports its failure only
            // by setting this field.
            _InvalidEmail = false;
            
            // The pattern matches from the first '@' to the end of the string, so everything after
            // that '@' is treated as the domain and converted to its ASCII form before the final
            // check.
            email = Regex.Replace(email, @"(@)(.+)$", this.IDNMatchEvaluator, RegexOptions.None);
            if (_InvalidEmail)
            {
                return false;
            }
            
            // The final check accepts a quoted or dot-separated local part followed by either a
            // bracketed four-part numeric address or dot-separated labels ending in a 2 to 17
            // character label, ignoring case.
            return Regex.IsMatch(email, @"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z_-])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$", RegexOptions.IgnoreCase);
        }

        private string IDNMatchEvaluator(Match match)
        {
            // IdnMapping.GetAscii turns Unicode domain labels into their ASCII form and throws
            // ArgumentException for names it cannot map.
            IdnMapping idn = new IdnMapping();
            string domainName = match.Groups[2].Value;
            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException)
            {
                _InvalidEmail = true;
            }
            // On failure the unconverted domain is returned, so the replacement still produces a
            // string; the flag alone marks the address as invalid.
            return match.Groups[1].Value + domainName;
        }

        #endregion

        #region Event Handlers

        public event EventHandler<ExecutedCommandEventArgs> PaymentItemCommandExecuted;
        public event PropertyChangedEventHandler PaymentItemPropertyChanged;
        public event EventHandler<PaymentCenterSizeChangedEventArgs> PaymentCenterSizeChanged;
        public event RoutedEventHandler PaymentLoadDataExecuted;
        public event RoutedEventHandler PaymentLoadRestDataExecuted;

        /// <summary>
        /// Runs only if someone has subscribed and only once. Before returning, it queues
        /// RaiseLoadRestData on the current thread's dispatcher at Background priority, so that
        /// step runs after work of higher priority already waiting on the dispatcher.
        /// </summary>
        internal void RaiseLoadData()
        {
            if (PaymentLoadDataExecuted != null && !isLoaded)
            {
                isLoaded = true;
                PaymentLoadDataExecuted(this, new RoutedEventArgs());

                // Start the next step, loading the rest of the data
                ShowLoadingStatus = true;
                // ShowLoadingStatus is set before queueing, so the indicator stays on until
                // RaiseLoadRestData clears it.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(RaiseLoadRestData), DispatcherPriority.Background);
                
                //refresh all the groupedView
                NotifyPropertyChanged("GroupedPaymentItemsView");
            }
        }

        internal void RaiseLoadRestData()
        {
            // The second load step also runs at most once. Sorting and first selection come only
            // after its subscribers have filled the list.
            if (PaymentLoadRestDataExecuted != null && !isRestLoaded)
            {
                isRestLoaded = true;
                PaymentLoadRestDataExecuted(this, new RoutedEventArgs());

                FinishedDataLoading();
            }
            // Reset outside the guard, so the indicator is cleared even when there is no
            // subscriber or the step already ran.
            ShowLoadingStatus = false;
        }

        internal void RaiseCommandExecuted(object item, CommandKind command)
        {
            // The given item, such as a command string, becomes the event sender.
            if (PaymentItemCommandExecuted != null)
            {
                PaymentItemCommandExecuted(item, new ExecutedCommandEventArgs(command));
            }
        }

        internal void RaisePaymentCenterSizeChanged(Size newSize)
        {
            if (PaymentCenterSizeChanged != null)
            {
                PaymentCenterSizeChanged(this, new PaymentCenterSizeChangedEventArgs(newSize));
            }
        }

        private void OnPaymentItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reached through the handler hooked in the constructor; the sender is always a
            // PaymentItem that is still in _PaymentItems.
            RaisePaymentItemPropertyChanged((PaymentItem)sender, e.PropertyName);
        }

        internal void RaisePaymentItemPropertyChanged(PaymentItem item, string propName)
        {
            if (PaymentItemPropertyChanged != null)
            {
                PaymentItemPropertyChanged(item, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        #region Fenrivex Help Methods

        public string GenerateQBCommandLaunchHelp(string hapId)
        {
            // Returns null for a null or empty id instead of a command with an empty parameter.
            if (string.IsNullOrEmpty(hapId))
                return null;

            return string.Format(kQBCommandLaunchHelp, hapId);
        }

        public string GenerateQBCommandLaunchBrowser(string url)
        {
            // A null or empty url also gives null; LaunchQBBrowser raises that null as the
            // command's sender.
            if (string.IsNullOrEmpty(url))
                return null;

            return string.Format(kQBCommandLaunchBrowser, url);
        }

        private void LaunchQBBrowser(string url)
        {
            string command = GenerateQBCommandLaunchBrowser(url);
            RaiseCommandExecuted(command, CommandKind.ExecuteQBCommand);
        }
        #endregion
    }


}
