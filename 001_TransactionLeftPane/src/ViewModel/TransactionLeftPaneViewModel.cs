using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using DispatcherTimer = System.Timers.Timer;

using CDIMethod;
using QBListData;
using DataCommunicationBridge.SAVEFUNC;
using Team.CDI.QBOModel;
using QBPreferences;
using common;

using CDITrackQBTxns;

using TransactionLeftPane.Commands;
using TransactionLeftPane.Model;

namespace TransactionLeftPane.ViewModel
{
    /// <summary>
    ///  
    /// trial / integrate UI method
    /// 
    /// this file contains functionality which is triggered from main qbUI (userControl i.e Transaction list)
    /// 
    /// </summary>
    public class TransactionLeftPaneViewModel
    {


        public static TransactionLeftPaneViewModel _instance = null;

        /// <summary>
        /// The repository holds AllInvoices, the full set, and QBInvoiceCache, the visible subset
        /// in display order.
        /// </summary>
        public TransactionLeftPane.DataAccess.InvoiceRepository _invoiceRepository = null;

        public SortCriteria sortVale {get;set;}
        public FilterCriteria filterValue { get; set; }
               

        public event RoutedEventHandler LoadInvoiceDataExecuted;
        private string _searchString = string.Empty;
        

        /// <summary>
        /// 
        /// constructor
        /// 
        /// </summary>
        public TransactionLeftPaneViewModel()
        {
            _invoiceRepository = new TransactionLeftPane.DataAccess.InvoiceRepository();
        }

        public TransactionLeftPane.DataAccess.InvoiceRepository InvoiceRepositoryObj => _invoiceRepository;

        #region SINGLETON INSTANCE

        public static TransactionLeftPaneViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TransactionLeftPaneViewModel();
                }
                return _instance;
            }
        }

        #endregion SINGLETON INSTANCE

        #region ADD DATA TO dictionaryList FROM existingCustomerList

        /// <summary>
        /// 
        /// 
        /// this method adds data into the invoice repository on transaction fetch completion
        /// 
        /// 
        /// </summary>
        public void AddDataToCustomerList(QBInvoiceData txn)
        {
            _invoiceRepository.AddInvoiceData(txn);
        }

        #endregion  ADD DATA TO dictionaryList FROM existingCustomerList

        
        #region ADD NEW DATA TO LISTVIEW

        /// <summary>
        /// 
        /// 
        /// this method add new data in lternate pane in respective cached on creating after sync finish
        /// 
        /// </summary>
        public void AddNewDataToCustomerList(QBInvoiceData txn)
        {
            try
            {
                this.InvoiceRepositoryObj.AllInvoices.Add(txn);

                // Filtering rebuilds QBInvoiceCache in AllInvoices order and loses any sort, so
                // sorting must come after it.
                this.ApplyFilterCriteria();
                this.ApplySortCriteria();
            }
            catch (Exception)
            {
                // ignoring any  
            }
        }

        #endregion ADD NEW DATA TO LISTVIEW

        #region UPDATE DATA IN LISTVIEW

        /// <summary>
        /// 
        /// 
        /// this method update data in lternate pane in respective cached on updating after sync finish
        /// 
        /// </summary>
        public void UpdateDataInExistingCustomerList(QBInvoiceData txn)
        {
            try
            {
                var index = 0;
                var indexFiltered = 0;
                // Matches by InvoiceID; if several entries share an ID, only the first one found
                // is replaced.
                var updateTxn = this.InvoiceRepositoryObj.AllInvoices.Find(eTxn => eTxn.InvoiceID == txn.InvoiceID);
                if (updateTxn != null)
                {
                    index = this.InvoiceRepositoryObj.AllInvoices.IndexOf(updateTxn);
                    indexFiltered = this.InvoiceRepositoryObj.QBInvoiceCache.IndexOf(updateTxn);

                    ////remove the item from lists
                    if (indexFiltered >= 0)
                    {
                        // Removing and then inserting at the same indexes keeps the item in place
                        // in both lists. For example, an item at 3 in AllInvoices and 1 in the
                        // cache goes back to 3 and 1.
                        this.InvoiceRepositoryObj.QBInvoiceCache.RemoveAt(indexFiltered);
                    }
                    this.InvoiceRepositoryObj.AllInvoices.Remove(updateTxn);

                    //// reinsert the item into lists
                    this.InvoiceRepositoryObj.AllInvoices.Insert(index, txn);
                    // The new data goes into the visible list only if the old entry was visible;
                    // it is not re-checked against the filter or re-sorted.
                    if (indexFiltered >= 0)
                    {
                        this.InvoiceRepositoryObj.QBInvoiceCache.Insert(indexFiltered, txn);
                    }
                }
            }
            catch (Exception)
            {
                // ignoring any 
            }   

        }

        #endregion UPDATE DATA IN LISTVIEW

        #region DELETE DATA IN LISTVIEW ON TXN DELETE

        /// <summary>
        /// 
        /// 
        /// this method deletes a data set in lternate pane in respective cached on updating after sync finish, after txn delete.
        /// 
        /// </summary>
        public void DeteleDataInExistingCustomerList(QBInvoiceData txn)
        {
            try
            {
                var updateTxn = this.InvoiceRepositoryObj.AllInvoices.Find(eTxn => eTxn.InvoiceID == txn.InvoiceID);
                if (updateTxn != null)
                {
                    // Remove uses the instance found in AllInvoices, which is the same object held
                    // in the cache, so both lists drop the same entry.
                    this.InvoiceRepositoryObj.QBInvoiceCache.Remove(updateTxn);
                    this.InvoiceRepositoryObj.AllInvoices.Remove(updateTxn);
                }
            }
            catch (Exception)
            {
                // ignoring
            }

        }

        #endregion DELETE DATA IN LISTVIEW ON TXN DELETE

        #region UPDATE LISTVIEW TO SYNC

        /// <summary>
        /// 
        /// 
        /// this method finally update the whole cache to listview to make it similar to all invoiceList on syncing, This also applies sorting after displaying list 
        /// </summary>
        public void FillAllInvoiceListView()
        {
            // Resets the view to every invoice without changing filterValue, then reapplies the
            // stored sort.
            this.InvoiceRepositoryObj.QBInvoiceCache.Clear();
            

            foreach (var invoice in this.InvoiceRepositoryObj.AllInvoices)
            {
                this.InvoiceRepositoryObj.QBInvoiceCache.Add(invoice);
            }

            this.ApplySortCriteria();
        }

        #endregion UPDATE LISTVIEW TO SYNC

        #region SEARCH OPTIONS

        /// <summary>
        /// It filters all invoices by the searched string (customer name, due date, amount or invoice id)
        /// and shows the matches in the filtered list
        /// </summary>
        /// <param name="searchedString"></param>
        public void FilterInvoiceList(string searchedString)
        {
            // clean the searchedString
            searchedString = searchedString.Trim();

            // An empty or all-blank search matches every invoice, because IndexOf of an empty
            // string returns 0. For example, "  " trims to "" and every invoice matches.
            IEnumerable<QBInvoiceData> searchedList = this.InvoiceRepositoryObj.AllInvoices.Where(x =>
                                                (x.CustomerName?.IndexOf(searchedString, StringComparison.CurrentCultureIgnoreCase) >= 0
                                                || x.DueDateStr.IndexOf(searchedString, StringComparison.CurrentCultureIgnoreCase) >= 0
                                                || x.AmountStr?.IndexOf(searchedString, StringComparison.CurrentCultureIgnoreCase) >= 0
                                                || x.InvoiceID?.IndexOf(searchedString, StringComparison.CurrentCultureIgnoreCase) >= 0));

            PopulateCacheWithEnumerator(searchedList);

        }

        #endregion SEARCH OPTIONS




        #region SORT BY OPTIONS



        /// <summary>
        /// 
        /// 
        /// this method sorting of list based on preference on displaying transaction
        /// 
        /// </summary> 
        public void SortByDueDate()
        {

            // OrderBy is a stable sort, so invoices with equal keys keep their previous relative
            // order.
            IEnumerable<QBInvoiceData> sortedResults = this.InvoiceRepositoryObj.QBInvoiceCache.OrderBy(x => ( x.DueDate));
            PopulateCacheWithEnumerator(sortedResults);
        }
    
        /// <summary>
        /// 
        /// 
        /// this method sorting of list based on preference on displaying transaction
        /// 
        /// </summary> 
        public void SortByDate()
        {

            IEnumerable<QBInvoiceData> sortedResults = this.InvoiceRepositoryObj.QBInvoiceCache.OrderBy(x => ( x.Date));
            PopulateCacheWithEnumerator(sortedResults);
        }

        /// <summary>
        /// 
        /// 
        /// this method sorting of list based on preference on displaying transaction
        /// 
        /// </summary> 
        public void SortByName()
        {

            IEnumerable<QBInvoiceData> sortedResults = this.InvoiceRepositoryObj.QBInvoiceCache.OrderBy(x => (x.CustomerName));
            PopulateCacheWithEnumerator(sortedResults);
        }
        /// <summary>
        /// 
        /// 
        /// this method sorting of list based on preference on displaying transaction
        /// 
        /// </summary> 
        public void SortByAmount()
        {

            IEnumerable<QBInvoiceData> sortedResults = this.InvoiceRepositoryObj.QBInvoiceCache.OrderBy(x => ( x.Amount));
            PopulateCacheWithEnumerator(sortedResults);
        }
        /// <summary>
        /// 
        /// 
        /// this method sorting of list based on preference on displaying transaction
        /// 
        /// </summary> 
        public void SortByNumber()
        {

            // InvoiceID is a string, so it sorts as text. For example, "10" comes before "9".
            IEnumerable<QBInvoiceData> sortedResults = this.InvoiceRepositoryObj.QBInvoiceCache.OrderBy(x => (x.InvoiceID));
          PopulateCacheWithEnumerator(sortedResults);
        }

        #endregion SORT BY OPTIONS

        #region FILTER BY OPTION

        /// <summary>
        /// 
        /// 
        /// this method Fltering of list based on preference on displaying transaction
        /// 
        /// </summary> 
        public void ShowVoidInvoices()
        {
            IEnumerable<QBInvoiceData> filteredResults = this.InvoiceRepositoryObj.AllInvoices.Where(x => (x.IsVoid ));
            PopulateCacheWithEnumerator(filteredResults);
            this.ApplySortCriteria();
        }

        /// <summary>
        /// 
        /// 
        /// this method Fltering of list based on preference on displaying transaction
        /// 
        /// </summary> 
        public void ShowPendingInvoices()
        {
            IEnumerable<QBInvoiceData> filteredResults = this.InvoiceRepositoryObj.AllInvoices.Where(x => (x.IsPending));
            PopulateCacheWithEnumerator(filteredResults);

            this.ApplySortCriteria();
        }

        /// <summary>
        /// 
        /// 
        /// this method Fltering of list based on preference on displaying transaction
        /// 
        /// </summary> 
        public void ShowPaidInvoices()
        {
            IEnumerable<QBInvoiceData> filteredResults = this.InvoiceRepositoryObj.AllInvoices.Where(x => (x.IsPaid));
            PopulateCacheWithEnumerator(filteredResults);
            this.ApplySortCriteria();
        }
        /// <summary>
        /// 
        /// 
        /// this method Fltering of list based on preference on displaying transaction
        /// 
        /// </summary> 
        public void ShowUnpaidInvoices()
        {
            IEnumerable<QBInvoiceData> filteredResults = this.InvoiceRepositoryObj.AllInvoices.Where(x => (!x.IsPaid));
            PopulateCacheWithEnumerator(filteredResults);
            this.ApplySortCriteria();
        }

        /// <summary>
        /// 
        /// 
        /// this method Fltering of list based on preference on displaying transaction
        /// 
        /// </summary> 
        public void ShowPastDueInvoices()
        {
            // DateTime.Today is midnight, so an invoice due today, at any time of day, does not
            // count as overdue.
            IEnumerable<QBInvoiceData> filteredResults = this.InvoiceRepositoryObj.AllInvoices.Where(x => (x.DueDate < DateTime.Today));
            PopulateCacheWithEnumerator(filteredResults);
            this.ApplySortCriteria();
        }
        #endregion FILTER BY OPTION




        #region ON DESTROY OPTION

        /// <summary>
        /// 
        /// 
        /// this method clears all cached invoice data on destroy of this control
        /// 
        /// </summary> 
        public void OnDestroy()
        {
            this.InvoiceRepositoryObj.AllInvoices.Clear();
            this.InvoiceRepositoryObj.QBInvoiceCache.Clear();
        }
        #endregion ON DESTROY OPTION

        #region HELPER METHOD

        /// <summary>
        /// The results are copied out before the cache is cleared, because the sort queries are
        /// lazy and enumerate QBInvoiceCache itself. Clearing first would make them yield nothing,
        /// or change the collection while it is being enumerated.
        /// </summary>
        private void PopulateCacheWithEnumerator(IEnumerable<QBInvoiceData> iterator)
        {
            List<QBInvoiceData> enumeratedList = new List<QBInvoiceData>(this.InvoiceRepositoryObj.QBInvoiceCache.Count);
            foreach (QBInvoiceData qGTxn in iterator)
            {
                enumeratedList.Add(qGTxn);
            }

            this.InvoiceRepositoryObj.QBInvoiceCache.Clear();
            foreach (QBInvoiceData qGTxn in enumeratedList)
            {
                this.InvoiceRepositoryObj.QBInvoiceCache.Add(qGTxn);
            }
            enumeratedList.Clear();
        }

        #endregion HELPER METHOD


        #region HOOK KEY BOARD MESSAGES To window

        public void SetKeyDown(IntPtr wParam, IntPtr lParam)
        {
            // The native signature takes a 16-bit wParam and a 64-bit lParam, so the handles are
            // converted to those widths.
            Int16 eventwParam = (Int16)wParam;
            Int64 eventlParam = (Int64)lParam;

            try
            {
                FEATURESBRIDGE.setKeyDown(eventwParam, eventlParam);
            }
            catch (Exception exception)
            {
                // Failures from the native call, including a missing DLL, are shown to the user
                // and do not propagate to the caller.
                MessageBox.Show(exception.ToString());
            }
        }

        #endregion HOOK KEY BOARD MESSAGES To window

        /// <summary>
        /// 
        /// invokes method to load control
        /// 
        /// </summary>
        internal void RaiseLoadInvoiceData()
        {
            if (LoadInvoiceDataExecuted != null)
                LoadInvoiceDataExecuted(this, new RoutedEventArgs());
        }

        private void ApplySortCriteria()
        {
            switch (this.sortVale)
            {
                // With no recognized criteria, the cache keeps the order it was built in.
                default:
                    break;
                case SortCriteria.SORT_BY_DUE_DATE:
                    this.SortByDueDate();
                    break;
                case SortCriteria.SORT_BY_NUMBER:
                    this.SortByNumber();
                    break;
                case SortCriteria.SORT_BY_AMOUNT:
                    this.SortByAmount();
                    break;
                case SortCriteria.SORT_BY_NAME:
                    this.SortByName();
                    break;
                case SortCriteria.SORT_BY_DATE:
                    this.SortByDate();
                    break;
            }

        }

        private void ApplyFilterCriteria()
        {
            switch (this.filterValue)
            {
                default:
                    break;
                case FilterCriteria.FILTER_BY_ALL_INVOICE:
                    this.FillAllInvoiceListView();
                    break;
                case FilterCriteria.FILTER_BY_OVERDUE_INVOICE:
                    this.ShowPastDueInvoices();
                    break;
                case FilterCriteria.FILTER_BY_PENDING_INVOICE:
                    this.ShowPendingInvoices();
                    break;
                case FilterCriteria.FILTER_BY_VOID_INVOICE:
                    this.ShowVoidInvoices();
                    break;
                case FilterCriteria.FILTER_BY_PAID_INVOICE:
                    this.ShowPaidInvoices();
                    break;
            }
        }

        /// <summary>
        /// The next Instance is a fresh view model with a new, empty repository. The host subscribes
        /// to LoadInvoiceDataExecuted once, so its handlers move to that instance, or a reloaded pane
        /// would never be filled.
        /// </summary>
        public static void Cleanup()
        {
            RoutedEventHandler loadHandlers = _instance?.LoadInvoiceDataExecuted;
            _instance = null;
            Instance.LoadInvoiceDataExecuted += loadHandlers;
        }
    }
}
