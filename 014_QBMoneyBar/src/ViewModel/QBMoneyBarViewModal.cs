/*
 * Drives a panel that lists sales transactions. It keeps the status, type and date combo lists,
 * the column, panel and menu visibility, and the row and batch actions, and turns user choices
 * into calls on the shared QBMoneyBarDataRepository and on ProxyToQb. A block or show-all command
 * sets the repository's CurrentView and filterValue, and UpdateAndLoadGridData then loads that
 * view and rebuilds the lists. Combo positions come back through SelectedIndex,
 * IndexForSelectedType and IndexForSelectedDateType, which ChangeTxnStatus, ChangeSelectedType and
 * SetDateFilter decode. XML set on MoneyBarXML and AllCustomerNameXML fills the repository's
 * transaction and customer lists.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Xml.Linq;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using QBMoneyBar.Commands;
using QBMoneyBar.DataAccess;
using QBMoneyBar.Model;
using QBMoneyBar.Utils;

#endregion Namespaces

namespace QBMoneyBar.ViewModel
{
    public class QBMoneyBarViewModal : INotifyPropertyChanged
    {
        #region Private Members

        /// <summary>
        /// Templates for opening an existing form. String.Format puts the row's TransId in {0}, so
        /// an invoice with TransId 57 becomes qbw:invoice?MasterRecordNumber=57.
        /// LaunchEditSelectedTransCommandExecute picks one template by the row's Type text and
        /// sends the result through ProxyToQb.OnExecuteQBCommandQBMoneyBar.
        /// </summary>
        private const string kQBCommandOpenInvoice = "qbw:invoice?MasterRecordNumber={0}";

        private const string kQBCommandOpenEstimate = "qbw:estimate?MasterRecordNumber={0}";

        private const string kQBCommandOpenReceivePayment = "qbw:recvpmts?MasterRecordNumber={0}";

        private const string kQBCommandOpenSalesOrder = "qbw:salesordermenu?MasterRecordNumber={0}";

        private const string kQBCommandOpenStatmentChange = "qbw:statement_charges?MasterRecordNumber={0}";

        /// <summary>
        /// The statement-charge open command with print=1 appended. IndividualPrintCommand sends it
        /// for rows whose Type upper-cases to STMT CHARGE, so those rows print by opening their
        /// form rather than through a proxy print call.
        /// </summary>
        private const string kQBCommandOpenStatmentChargeAndPrint = "qbw:statement_charges?MasterRecordNumber={0}&print=1";

        private const string kQBCommandOpenCreditMemo = "qbw:creditmemo?MasterRecordNumber={0}";

        private const string kQBCommandOpenSalesReceipt = "qbw:cashsale?MasterRecordNumber={0}";

        private const string kQBCommandOpenGeneralJournal = "qbw:genjrnl?MasterRecordNumber={0}";

        /// <summary>
        /// Commands with no argument that open a blank form. Each Launch*FormCommand method further
        /// down sends one of them from the bottom-bar Create New menu, together with a tracking
        /// event.
        /// </summary>
        private const string kQBCommandNewInvoice = "qbw:invoice";

        private const string kQBCommandNewEstimate = "qbw:estimate";

        private const string kQBCommandNewReceivePayment = "qbw:recvpmts";

        private const string kQBCommandNewSalesOrder = "qbw:salesordermenu";

        private const string kQBCommandNewStatmentChange = "qbw:statement_charges";

        private const string kQBCommandNewCreditMemo = "qbw:creditmemo";

        private const string kQBCommandNewSalesReceipt = "qbw:cashsale";

        /// <summary>
        /// Menu command keys passed to OnExecuteAppCommandMoneybarBar, together with the selected
        /// row's Type and TransId, by the transaction history and transaction journal commands.
        /// </summary>
        private const string kQBMenuCmdTxnHistory = "TransHistory";

        private const string kQBMenuCmdTxnJrnl = "TransJournal";

        /// <summary>
        /// Numeric codes for AddUpdateDeleteCustomerName. The int it receives is cast to this enum,
        /// so 1 adds, 2 updates and 3 deletes a customer entry; any other number matches no case,
        /// and each parsed entry is dropped.
        /// </summary>
        public enum CustomerOperation : int
        {
            Add = 1,
            Update,
            Delete
        }

        /// <summary>
        /// Keys for the display labels that GetNameTxnTypeEnum returns. The order here is not the
        /// order of the type combo: SetType decides which labels appear and at which positions, and
        /// the filter code works from those positions, not from these enum values.
        /// </summary>
        public enum txnTypeAsEnum
        {
            All,
            Estimates,
            SalesOrders,
            Invoices,
            StatementCharges,
            CreditNotesRefunds,
            CreditMemosRefunds,
            UnappliedPayments,
            ReceivedPayments,
            SalesReceipts,
            GeneralJournal,
            TimeAndExpense
        }

        /// <summary>
        /// Entries of the batch actions menu, turned into display text by GetBatchActionOptions;
        /// SelectedComboItemBatchAction compares the chosen text against that text to pick a
        /// command.
        /// </summary>
        public enum BatchActionItems
        {
            BatchActions,
            PrintSelected,
            Invoices,
            SalesOrders,
            SalesReceipt,
            CreditMemos,
            MarkAsInactive,
            ConsolidatedEmail
        }

        /// <summary>
        /// Entries of the manage transaction menu, turned into display text by
        /// ManagedTransactionOptions and matched by SelectedComboItemManagedTransaction to pick a
        /// launch command.
        /// </summary>
        public enum ManagedTransactionItems
        {
            ManageTransaction,
            CreateNew,
            Estimates,
            SalesOrders,
            Invoices,
            SalesReceipt,
            StatementCharges,
            ReceivePayments,
            EditHighlightedRow
        }

        /// <summary>
        /// Backing field of selectedItem, the highlighted grid row. Every row command reads the row
        /// through the property, and the property's getter and setter also set the context-menu
        /// entries.
        /// </summary>
        private QBAllIncomeTransactionEntity _selctedItem;
        /// <summary>
        /// Item lists of the status, type and date combos. They are created once in the
        /// constructor; after that the shown code only clears and refills them in SetStatus,
        /// SetType and SetDateType, so the same collection objects stay in place.
        /// </summary>
        private ObservableCollection<string> TxnStatus;
        private ObservableCollection<string> TxnType;
        private ObservableCollection<string> DateType;
        private string SelectedProperty;
        /// <summary>
        /// Backing field of SelectedIndex, the position chosen in the status combo. It is a
        /// position, not a status code: what position 1 means depends on the list SetStatus built
        /// for the current view and type.
        /// </summary>
        private int _selectedindex;
        private string SelectedType;
        private string ConvertToInvoicesCtxtMenuStat;
        private string ReceivePayCtxtMenuStat;
        private string ConvertToSOCtxtMenuStat;
        private string _batchPrintSOVisibility;
        private string UpdateStatusCtxtMenuStat;
        private string UpdateCreateTEInvoice;
        private string ChooseBillablesSelected;
        private string BatchEstimateCtxtMenuStat;
        private string EmailStatementChargesCtxtMenuVisibility;
        /// <summary>
        /// Positions chosen in the type and date combos. The type position is decoded by
        /// ChangeSelectedType and ChangeTxnStatus; the date position goes to the repository's
        /// SetDateFilter.
        /// </summary>
        private int _indexforselectedtype;
        private int _indexforSelectedDateType;
        private bool _Isduedatevisible;
        private bool _Ismemovisible;
        private bool _Isagingvisible;
        private bool _Isphonenumbervisible;
        private bool _IsTimeVisible;
        private bool _IsExpensesVisible;
        private bool _IsMileageVisible;
        private bool _IsItemsVisible;
        private bool _IsNumberVisible;
        private bool _IsDateVisible;
        private bool _IsLastSentDateVisible;
        private bool _isBatchPrintInvoicesEnabled;
        private bool _isMarkAsInactiveEnabled;
        private bool _isBatchPrintCreditMemosEnabled;
        private bool _isBatchPrintSalesReceiptEnabled;
        private bool _isBatchPrintSalesOrderEnabled;
        /// <summary>
        /// Set by BatchPrintMenuSelection from the checked rows and read by EnableBatchPrintItems,
        /// which turns them into the enabled state of each batch print entry for the current view.
        /// </summary>
        public bool isBatchPrintInvoicesPresent;
        public bool isBatchPrintCreditMemosPresent;
        public bool isBatchPrintSalesReceiptPresent;
        public bool isBatchPrintSalesOrderPresent;
        private string _daterange;
        private string _salesOrderVisibility;
        private string _salesOrderCheckboxVisibility;
        public bool _isSODisabled;
        public bool _isEstDisabled;
        private string _salesOrderVisibility2;
        private bool _hideEstCheckBoxVisibility;
        private bool _isEstimateCheckboxChecked;
        private bool _isSalesOrderCheckBoxChecked;
        private bool _isTimeExpenseCheckboxChecked;
        private bool _showEstCheckBoxVisibility;
        private bool _hideSOCheckBoxVisibility;
        private bool _showSOCheckBoxVisibility;
        private string _timeAndExpenseDisabled;
        private string _timeAndExpenseEnabled;
        private string _timeAndExpenseCheckboxVisibility;
        /// <summary>
        /// Whether sales orders and estimating are on, read once from ProxyToQb in the constructor.
        /// Together with the static collapse flags they decide whether the Estimates and Sales
        /// Orders types take positions in the type combo.
        /// </summary>
        public bool IsSOEnabled;
        public bool IsEstEnabled;
        private string _estimatesVisibility;
        private string _estimatesCheckBoxVisibility;
        private string _estimatesVisibility2;
        private string _unbilledLabelVisibility;
        private bool _isBatchEmailEnabled;
        private bool _isInduvidualPrintEnabled;
        private bool _isInduvidualEmailEnabled;
        public string _selectedComboItem;                 // for bottom bar combo
        private bool _isShowAllButtonVisible;
        private bool _isDateTypeVisible;
        private bool _isShowAllButtonClicked;
        private bool _isUnAppliedPaymentVisible;
        private bool _isOpenBalanceVisible;
        private bool _isTypeUnAppliedPaymentVisible;
        private bool _isTypePaymentVisible;
        private string _selectedComboItemBatchAction;
        private string _selectedComboItemManagedTransaction;
        private bool _batchActionMenuItemDropDownOpen;
        private bool _managedTransactionMenuDropDownOpen;
        /// <summary>
        /// Saved panel statuses read in the constructor. If a read throws, the flag keeps its
        /// default false, and the constructor then starts that panel collapsed.
        /// </summary>
        public bool SOPanelVisibilityStatus;
        public bool EstPanelVisibilityStatus;
        public bool timeExpensePanelVisibilityStatus;
        public bool timeExpensePanelPrefStatus;
        /// <summary>
        /// Closed flags returned by IsEstimateUIPanelClosed, IsSoPanelClosed and
        /// IsTimeAndExpenseClosed. HideSalesOrderTxn, HideTimeAndExpTxn and ShowTimeAndExpTxn write
        /// the sales order and Time &amp; Expense ones.
        /// </summary>
        public bool isESPanelClosed;
        public bool isSOPanelClosed;
        public bool isTEPanelClosed;
        /// <summary>
        /// Static, so the collapse state is shared by every instance of the view-model. The
        /// constructor and the show and hide methods write them; SetType, SetStatus,
        /// ChangeSelectedType, ChangeTxnStatus and UnbilledVisibilitySetter read them to add or
        /// skip the optional Estimates, Sales Orders and Time &amp; Expenses entries.
        /// </summary>
        public static bool isSOPanelCollopsed;
        public static bool isEstPanelCollopsed;
        public static bool isTimeAndExpenseCollopsed;
        /// <summary>
        /// Set by getCheckbocModifiedStatus to true where a panel checkbox in the view differs from
        /// the status saved through ProxyToQb. ToggleUnbilledTxn only changes panels whose flag is
        /// true.
        /// </summary>
        public bool EstimateCheckBoxModified;
        public bool SalesOrderChecboxModified;
        public bool TECheckboxModified;
        /// <summary>
        /// Column and menu labels chosen in the constructor by company country. CreditMemoHeader
        /// also serves as the text the batch and manage menus compare against for their credit memo
        /// entries.
        /// </summary>
        private string _agingHeader;
        private string _creditMemoHeader;
        /// <summary>
        /// Proxy used for the calls this view-model makes into the host application; the
        /// constructor creates it before any feature query. BatchEmailCommand creates a separate
        /// one of its own.
        /// </summary>
        private ProxyToQb _proxyToQb;
        private const string kHapId = "HAP_INCOME_TRACKER";

        /// <summary>
        /// Holds the repository singleton, but most code in this class reads
        /// QBMoneyBarDataRepository.Instance directly, so replacing this through DataRepository
        /// does not redirect those calls.
        /// </summary>
        public QBMoneyBarDataRepository _dataRepository = QBMoneyBarDataRepository.Instance;

        /// <summary>
        /// Last XML strings received for the full customer list and for a single add, update or
        /// delete; see AllCustomerNameXML and AddUpdateDeleteCustomerXml.
        /// </summary>
        private string _allCustomerNameXML;
        private string _addUpdateDeleteCustomerNameXML;
        /// <summary>
        /// Backing field of Instance, created on first read. The constructor is public, so other
        /// instances can exist; they share only the static fields.
        /// </summary>
        public static QBMoneyBarViewModal _instance = null;

        private List<string> _QBMoneyBarList = new List<string>();
        private string _QBMoneyBarXML;

        /// <summary>
        /// Backing fields of the customer combo text, the grid row position and the customer combo
        /// position; SetDataGridIndex and SetCustomerComboBoxIndex reset the positions to 0.
        /// </summary>
        private string _customerText;
        private int _indexForSelectedTrans;
        private int _indexForSelectedCus;

        #endregion Private Members

        #region Constructor

        /// <summary>
        /// Reads feature and panel settings from ProxyToQb, sets panel visibility, then builds the
        /// combos. Order matters here: the three collapse flags must be set before
        /// UnbilledVisibilitySetter and SetType read them, and the three collections must exist
        /// before SetStatus, SetType and SetDateType clear them.
        /// </summary>
        public QBMoneyBarViewModal()
        {
            // Every feature query below goes through this proxy, so it has to be created first.
            _proxyToQb = new ProxyToQb();
            NumberOfUnbilledTimeCosts = ("0" + " " + "UNBILLED ITEMS");
            UnbilledTimeCostsContent = ("0");

            // Each saved-status read has its own try block, so one failure is traced and leaves
            // only that flag false, without stopping the other reads or the rest of construction.
            try
            {
                SOPanelVisibilityStatus = _proxyToQb.GetSOPanelVisibilityStatus();
            }
            catch (Exception getSOVisibilityStsExp)
            {
                TraceMessage.Error("Exception caught in GetSOPanelVisibilityStatus: " + getSOVisibilityStsExp.Message);
            }

            try
            {
                EstPanelVisibilityStatus = _proxyToQb.GetEstPanelVisibilityStatus();
            }
            catch (Exception getEstVisibilityStsExp)
            {
                TraceMessage.Error("Exception caught in GetEstPanelVisibilityStatus : " + getEstVisibilityStsExp.Message);
            }

            try
            {
                timeExpensePanelVisibilityStatus = _proxyToQb.GetTimeAndExpensePanelVisibilityStatus();
            }
            catch (Exception getEstVisibilityStsExp)
            {
                TraceMessage.Error("Exception caught in GetTimeAndExpensePanelVisibilityStatus  " + getEstVisibilityStsExp.Message);
            }
            // The Time & Expense checkbox is always shown; only its panel follows the saved
            // status, and isTimeAndExpenseCollopsed mirrors that status for SetType and
            // UnbilledVisibilitySetter.
            IsTimeAndExpenseCheckBoxVisibility = "Visible";
            if (timeExpensePanelVisibilityStatus)
            {
                IsTimeAndExpenseEnabled = "Visible";
                IsTimeAndExpenseDisabled = "Collapsed";
                IsTimeExpenseCheckboxChecked = true;
                QBMoneyBarViewModal.isTimeAndExpenseCollopsed = false;
            }
            else
            {
                IsTimeAndExpenseEnabled = "Collapsed";
                IsTimeAndExpenseDisabled = "Visible";
                IsTimeExpenseCheckboxChecked = false;
                QBMoneyBarViewModal.isTimeAndExpenseCollopsed = true;
            }

            // When sales orders are off, the panel and its checkbox are collapsed and
            // isSOPanelCollopsed is forced true, so the Sales Orders type stays out of the type
            // combo whatever the saved status says.
            IsSOEnabled = _proxyToQb.IsSalesOrderEnabled();
            if (IsSOEnabled)
            {
                IsSalesOrderCheckBoxVisibility = "Visible";
                IsSalesOrderEnabled = "Visible";
                IsSalesOrderDisabled = "Collapsed";
                IsSODisabled = true;
                // With sales orders on, the saved status picks between the open panel and the
                // collapsed one, and isSOPanelCollopsed records that choice.
                if (SOPanelVisibilityStatus)
                {
                    IsSalesOrderCheckboxChecked = true;
                    IsSalesOrderEnabled = "Visible";
                    IsSalesOrderDisabled = "Collapsed";
                    isSOPanelCollopsed = false;
                }
                else
                {
                    IsSalesOrderCheckboxChecked = false;
                    IsSalesOrderEnabled = "Collapsed";
                    IsSalesOrderDisabled = "Visible";
                    isSOPanelCollopsed = true;
                }
            }
            else
            {
                IsSalesOrderEnabled = "Collapsed";
                IsSalesOrderDisabled = "Visible";
                IsSODisabled = false;
                IsSalesOrderCheckBoxVisibility = "Collapsed";
                isSOPanelCollopsed = true;
            }

            // Estimates follow the same pattern as sales orders: with the feature off the panel is
            // collapsed and the checkbox hidden, with it on the saved status decides.
            // isEstimateCheckboxChecked is set only on the open path.
            IsEstEnabled = _proxyToQb.GetIsEstimatingEnabled();
            if (IsEstEnabled)
            {
                IsEstimatesCheckBoxVisibility = "Visible";
                IsEstDisabled = true;

                if (EstPanelVisibilityStatus)
                {
                    isEstimateCheckboxChecked = true;
                    IsEstimatesEnabled = "Visible";
                    IsEstimatesDisabled = "Collapsed";
                    isEstPanelCollopsed = false;
                }
                else
                {
                    IsEstDisabled = false;
                    IsEstimatesEnabled = "Collapsed";
                    IsEstimatesDisabled = "Visible";
                    isEstPanelCollopsed = true;
                }
            }
            else
            {
                IsEstDisabled = false;
                IsEstimatesEnabled = "Collapsed";
                IsEstimatesDisabled = "Visible";
                IsEstimatesCheckBoxVisibility = "Collapsed";
                isEstPanelCollopsed = true;
            }

            // Runs only after all three collapse flags are set, because it collapses the unbilled
            // label when every panel is collapsed and shows it when any is open.
            UnbilledVisibilitySetter();

            if (_proxyToQb.IsMultiUserMode())
            {
                IsMultiUserMode = "Visible";
            }
            else
            {
                IsMultiUserMode = "Collapsed";
            }

            // These must exist before the Set* calls below, each of which starts by clearing its
            // list.
            TxnStatus = new ObservableCollection<string>();
            TxnType = new ObservableCollection<string>();
            DateType = new ObservableCollection<string>();

            // The panel opens on all transactions with no date filter. SetStatus and SetType read
            // CurrentView, so it is set before them.
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_AllTransaction;
            QBMoneyBarDataRepository.Instance.dateFilter = DateFilter.Filter_By_All;

            // Builds the status list, then the type list, then the date list and its range text,
            // then the column flags, and resets the grid and customer positions. SetDateType
            // resets the date position to 0, which also applies that date filter to the repository
            // at once.
            SetStatus();
            SetType();
            SetDateType();
            SetDateRange();
            ShowHideColumns();
            SetDataGridIndex();
            SetCustomerComboBoxIndex();

            // UK companies get the AGEING and Credit Notes/Refunds labels, other companies AGING
            // and Credit Memos/Refunds; SetType and SetDateType make the same split for their
            // entries.
            if (_proxyToQb.IsCountryUK())
            {
                AgingHeader = "AGEING";
                CreditMemoHeader = "Credit Notes/Refunds";
            }
            else
            {
                AgingHeader = "AGING";
                CreditMemoHeader = "Credit Memos/Refunds";
            }

            // Hide show all button
            Isshowallbuttonvisible = false;
            // Fire only once when panel loaded
            Tracking.TrackEvent(Constant.TrackingCode.IncomeTracker_Loaded);
        }

        #endregion Constructor

        #region ViewModel Data

        public QBMoneyBarDataRepository DataRepository
        {
            get { return _dataRepository; }
            set { _dataRepository = value; }
        }

        /// <summary>
        /// The customer combo's selected entry, stored in the repository. With a named customer at
        /// a non-zero position the customer filter is applied on top of the other filters; at
        /// position 0 with no other filter showing, the full list is reloaded through
        /// ShowAllTransaction; at position 0 with other filters, they are reapplied without a
        /// customer.
        /// </summary>
        public QBAllCustomerNameEntity SearchString
        {
            get
            {
                return QBMoneyBarDataRepository.Instance.CustomerSearch;
            }
            set
            {
                // A null entry is ignored completely: nothing is stored and no change is raised.
                if (value == null)
                {
                    return;
                }
                QBMoneyBarDataRepository.Instance.CustomerSearch = value;
                OnPropertyChanged("SearchString");
                try
                {
                    // if any filter applied then no need to clear other filters
                    if (IsCustomerFilterApplied())
                    {
                        Isshowallbuttonvisible = true;
                        QBMoneyBarDataRepository.Instance.SearchCustomer(value.CustomerFullName);
                        QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(true);
                        QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
                    }
                    // first time--if all transaction and select all customer is selected
                    else if (IndexForSelectedCus == 0 && !Isshowallbuttonvisible)
                    {
                        ShowAllTransaction();
                    }
                    // filters but only customer selection
                    else if (IndexForSelectedCus == 0 && Isshowallbuttonvisible)
                    {
                        QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(true);
                        QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
                    }

                    // Each path returns the grid to its first row. The show-all button is
                    // recomputed only in the all-transactions view; the other views set it in
                    // UpdateAndLoadGridData.
                    SetDataGridIndex();
                    if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                    {
                        HideShowAllButton();
                    }
                }
                catch (Exception searchExp)
                {
                    TraceMessage.Error("Exception caught in Customer Search: " + searchExp.Message);
                }
            }
        }

        /// <summary>
        /// Highlighted grid row. The setter shows or collapses each context-menu entry by the row's
        /// Type text, compared exactly; a Type that matches no branch leaves the previous menu
        /// state. The getter also resets every entry whenever the row is null, so reading it has
        /// side effects.
        /// </summary>
        public QBAllIncomeTransactionEntity selectedItem
        {
            get
            {
                // Same reset as the setter's null branch, so a null row always shows the empty
                // menu state.
                if (_selctedItem == null)
                {
                    ConvertToInvoicesSelected = "Collapsed";
                    ConvertToSOSelected = "Collapsed";
                    UpdateStatusSelected = "Collapsed";
                    ReceivePaymentSelected = "Collapsed";
                    EmailStatementChargesVisibility = "Visible";
                    IsInduvidualPrintEnabled = false;
                    IsInduvidualEmailEnabled = false;

                    CreateTEInvoiceSelected = "Collapsed";
                    ChooseBillableSelected = "Collapsed";
                }
                return _selctedItem;
            }
            set
            {
                _selctedItem = value;
                if (_selctedItem != null)
                {
                    // Invoices offer Receive Payment but no conversion, and can be printed and
                    // emailed on their own.
                    if (_selctedItem.Type == "Invoice")
                    {
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;

                        ConvertToInvoicesSelected = "Collapsed";
                        EmailStatementChargesVisibility = "Visible";
                        ReceivePaymentSelected = "Visible";
                        ConvertToSOSelected = "Collapsed";
                        UpdateStatusSelected = "Collapsed";

                        CreateTEInvoiceSelected = "Collapsed";
                        ChooseBillableSelected = "Collapsed";
                    }
                    else if (_selctedItem.Type == "Estimate")
                    {
                        // Estimates can be converted to an invoice and have their status changed;
                        // Convert to Sales Order shows only while sales orders are on.
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;

                        ConvertToInvoicesSelected = "Visible";
                        EmailStatementChargesVisibility = "Visible";
                        UpdateStatusSelected = "Visible";
                        ReceivePaymentSelected = "Collapsed";

                        if (IsSOEnabled)
                        {
                            ConvertToSOSelected = "Visible";
                        }
                        else
                        {
                            ConvertToSOSelected = "Collapsed";
                        }

                        CreateTEInvoiceSelected = "Collapsed";
                        ChooseBillableSelected = "Collapsed";
                    }
                    else if ((_selctedItem.Type == ("Stmt Charge")) || (_selctedItem.Type == ("General Journal")))
                    {
                        // Statement charges and general journal entries hide the statement-charge
                        // email entry, unlike every other listed type.
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;

                        EmailStatementChargesVisibility = "Collapsed";
                        ReceivePaymentSelected = "Collapsed";
                        ConvertToInvoicesSelected = "Collapsed";
                        ConvertToSOSelected = "Collapsed";
                        UpdateStatusSelected = "Collapsed";

                        CreateTEInvoiceSelected = "Collapsed";
                        ChooseBillableSelected = "Collapsed";
                    }
                    else if ((_selctedItem.Type == ("Sales Receipt")) || (_selctedItem.Type == ("Payment")) || (_selctedItem.Type == ("Credit Memo")) || ((_selctedItem.Type == ("Credit Note"))))
                    {
                        // Sales receipts, payments, credit memos and credit notes offer only print
                        // and email.
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;

                        EmailStatementChargesVisibility = "Visible";
                        ReceivePaymentSelected = "Collapsed";
                        ConvertToInvoicesSelected = "Collapsed";
                        ConvertToSOSelected = "Collapsed";
                        UpdateStatusSelected = "Collapsed";

                        CreateTEInvoiceSelected = "Collapsed";
                        ChooseBillableSelected = "Collapsed";
                    }
                    else if (_selctedItem.Type == "Sales Order")
                    {
                        // Sales orders can be converted to an invoice but not to another sales
                        // order.
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;

                        EmailStatementChargesVisibility = "Visible";
                        ReceivePaymentSelected = "Collapsed";
                        ConvertToInvoicesSelected = "Visible";
                        ConvertToSOSelected = "Collapsed";
                        UpdateStatusSelected = "Collapsed";

                        CreateTEInvoiceSelected = "Collapsed";
                        ChooseBillableSelected = "Collapsed";
                    }
                    else if (_selctedItem.Type == "Time & Expense")
                    {
                        // Time & Expense rows cannot be printed or emailed one by one; they offer
                        // Create Invoice and Choose Billables instead.
                        IsInduvidualPrintEnabled = false;
                        IsInduvidualEmailEnabled = false;

                        EmailStatementChargesVisibility = "Visible";
                        ReceivePaymentSelected = "Collapsed";
                        ConvertToInvoicesSelected = "Collapsed";
                        ConvertToSOSelected = "Collapsed";
                        UpdateStatusSelected = "Collapsed";

                        CreateTEInvoiceSelected = "Visible";
                        ChooseBillableSelected = "Visible";
                    }
                }
                else
                {
                    // A cleared selection gets the same state the getter sets for null.
                    ConvertToInvoicesSelected = "Collapsed";
                    ConvertToSOSelected = "Collapsed";
                    UpdateStatusSelected = "Collapsed";
                    ReceivePaymentSelected = "Collapsed";
                    EmailStatementChargesVisibility = "Visible";
                    IsInduvidualPrintEnabled = false;
                    IsInduvidualEmailEnabled = false;

                    CreateTEInvoiceSelected = "Collapsed";
                    ChooseBillableSelected = "Collapsed";
                }
                // Raised after the menu state is set, so listeners reading the menu properties see
                // the new row's values.
                OnPropertyChanged("selectedItem");
            }
        }

        public List<string> QBMoneyBarList
        {
            get { return _QBMoneyBarList; }
        }

        /// <summary>
        /// Returns the shared instance, creating it on the first read.
        /// </summary>
        public static QBMoneyBarViewModal Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new QBMoneyBarViewModal();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Customer combo entries owned by the repository. AllCustomerNameXML and
        /// AddUpdateDeleteCustomerName change that list in place, and BatchEmailCommand looks up
        /// each customer's RecNum in it by full name.
        /// </summary>
        public ObservableCollection<QBAllCustomerNameEntity> QBAllCsutomerDatacollection
        {
            get { return QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList; }
            set
            {
                QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList = value;
            }
        }

        public string Cutomercombotext
        {
            get { return _customerText; }
            set
            {
                _customerText = value;
                OnPropertyChanged("Cutomercombotext");
            }
        }

        /// <summary>
        /// Grid row position; SetDataGridIndex writes 0 after each filter change, so the grid
        /// returns to its first row.
        /// </summary>
        public int IndexForSelectedTrans
        {
            get
            {
                return _indexForSelectedTrans;
            }
            set
            {
                _indexForSelectedTrans = value;
                OnPropertyChanged("IndexForSelectedTrans");
            }
        }

        /// <summary>
        /// Position in the customer combo, where 0 is the All entry that AllCustomerNameXML keeps
        /// first.
        /// </summary>
        public int IndexForSelectedCus
        {
            get
            {
                return _indexForSelectedCus;
            }
            set
            {
                // -1, which a combo reports when nothing is selected, is stored as 0 and
                // announced, so no selection counts as All.
                if (value == -1)
                {
                    value = 0;
                }
                _indexForSelectedCus = value;
                OnPropertyChanged("IndexForSelectedCus");
            }
        }

        public string GetHapID()
        {
            return kHapId;
        }

        /// <summary>
        /// Passes through to the repository's collection; the view-model keeps no copy of the
        /// transactions.
        /// </summary>
        public ObservableCollection<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityList
        {
            get { return QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCol; }
            set
            {
                QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCol = value;
            }
        }

        /// <summary>
        /// Replacing a list raises its own name so bindings switch to the new object; the Set*
        /// methods instead clear and refill the existing one.
        /// </summary>
        public ObservableCollection<string> QBTxnStatus
        {
            get { return TxnStatus; }
            set
            {
                TxnStatus = value;
                OnPropertyChanged("QBTxnStatus");
            }
        }

        public ObservableCollection<string> QBTxnType
        {
            get { return TxnType; }
            set
            {
                TxnType = value;
                OnPropertyChanged("QBTxnType");
            }
        }

        public ObservableCollection<string> QBDateType
        {
            get { return DateType; }
            set
            {
                DateType = value;
                OnPropertyChanged("QBDateType");
            }
        }

        /// <summary>
        /// Text of the chosen status entry. A null is ignored; otherwise ChangeTxnStatus runs, and
        /// it works from SelectedIndex, not from this text.
        /// </summary>
        public string QBSelectedProperty
        {
            get { return SelectedProperty; }
            set
            {
                if (value != null)
                {
                    SelectedProperty = value;
                    ChangeTxnStatus();
                    OnPropertyChanged("QBSelectedProperty");
                }
            }
        }

        /// <summary>
        /// Text of the chosen type entry. As with QBSelectedProperty, null is ignored and the work
        /// is done by ChangeSelectedType from IndexForSelectedType.
        /// </summary>
        public string SelectedItemType
        {
            get { return SelectedType; }
            set
            {
                if (value != null)
                {
                    SelectedType = value;
                    ChangeSelectedType();
                    OnPropertyChanged("SelectedItemType");
                }
            }
        }

        /// <summary>
        /// SetDateRange writes a single space when there is no date filter, so the range text is
        /// never set to null through this path.
        /// </summary>
        public string DateRange
        {
            get { return _daterange; }
            set
            {
                if (value != null)
                {
                    _daterange = value;
                    OnPropertyChanged("DateRange");
                }
            }
        }

        /// <summary>
        /// Reads the repository view's StartIndex. The setter ignores its value and only raises the
        /// change, so assigning anything makes bindings read StartIndex again.
        /// </summary>
        public int DisplayRange
        {
            get
            {
                return QBMoneyBarDataRepository.Instance.TransactionViewCollectionObject.StartIndex;
            }
            set
            {
                OnPropertyChanged("DisplayRange");
            }
        }

        /// <summary>
        /// Column visibility flags; ShowHideColumns rewrites all of them on each view change.
        /// </summary>
        public bool Isduedatevisible
        {
            get
            {
                return _Isduedatevisible;
            }
            set
            {
                _Isduedatevisible = value;
                OnPropertyChanged("Isduedatevisible");
            }
        }

        public bool Ismemovisible
        {
            get
            {
                return _Ismemovisible;
            }
            set
            {
                _Ismemovisible = value;
                OnPropertyChanged("Ismemovisible");
            }
        }

        /// <summary>
        /// Written by HideShowAllButton, UpdateAndLoadGridData, ResetAllFiltersInComboboxes and
        /// SearchString; read by SearchString to tell whether other filters are active.
        /// </summary>
        public bool Isshowallbuttonvisible
        {
            get { return _isShowAllButtonVisible; }
            set
            {
                _isShowAllButtonVisible = value;
                OnPropertyChanged("Isshowallbuttonvisible");
            }
        }

        /// <summary>
        /// False only in the Time &amp; Expense view; UpdateAndLoadGridData sets it true before
        /// switching on the view.
        /// </summary>
        public bool IsDateTypeVisible
        {
            get { return _isDateTypeVisible; }
            set
            {
                _isDateTypeVisible = value;
                OnPropertyChanged("IsDateTypeVisible");
            }
        }

        /// <summary>
        /// Raised true and then false around a reset in UpdateAndLoadGridData and
        /// ResetAllFiltersInComboboxes, so listeners see both changes.
        /// </summary>
        public bool IsShowAllButtonClicked
        {
            get { return _isShowAllButtonClicked; }
            set
            {
                _isShowAllButtonClicked = value;
                OnPropertyChanged("IsShowAllButtonClicked");
            }
        }

        /// <summary>
        /// Labels set once in the constructor by company country.
        /// </summary>
        public string AgingHeader
        {
            get
            {
                return _agingHeader;
            }
            set
            {
                _agingHeader = value;
                OnPropertyChanged("AgingHeader");
            }
        }

        public string CreditMemoHeader
        {
            get
            {
                return _creditMemoHeader;
            }
            set
            {
                _creditMemoHeader = value;
                OnPropertyChanged("CreditMemoHeader");
            }
        }

        /// <summary>
        /// Bottom-bar action combo. The getter always returns Select, so the combo falls back to
        /// that text after each choice; the setter runs the action whose exact text was chosen.
        /// Each row action it calls checks for a selected row itself.
        /// </summary>
        public string SelectedComboItem
        {
            get
            {
                // The stored field is overwritten on every read, so the value last set is never
                // returned.
                _selectedComboItem = "Select";
                return _selectedComboItem;
            }
            set
            {
                // Mark as Inactive here runs the single-row command, not the batch one.
                if (value == "Convert to Invoice")
                {
                    CreateInvoiceCommand();
                }
                else if (value == "Convert to Sales Order")
                {
                    ConvertToSalesOrderCommand();
                }
                else if (value == "Mark as Inactive")
                {
                    UdateEstimateStatusCommand();
                }
                else if (value == "Print Row")
                {
                    IndividualPrintCommand();
                }
                else if (value == "Email Row")
                {
                    IndividualEmailCommand();
                }
                else if (value == "Receive Payment")
                {
                    RecievePayementCommand();
                }
                else if (value == "Create Invoice")
                {
                    ConvertTimeAndExpenseToInvoiceCommand(false);
                }
                else if (value == "Choose Billables")
                {
                    ConvertTimeAndExpenseToInvoiceCommand(true);
                }
                // This runs after every choice, including unknown text, when a row is selected.
                if (selectedItem != null)
                {
                    selectedItem.NotifyActionItemsOnSelectionChanged();
                }
            }
        }

        public bool Isagingvisible
        {
            get
            {
                return _Isagingvisible;
            }
            set
            {
                _Isagingvisible = value;
                OnPropertyChanged("Isagingvisible");
            }
        }

        public bool Isphonenumbervisible
        {
            get
            {
                return _Isphonenumbervisible;
            }
            set
            {
                _Isphonenumbervisible = value;
                OnPropertyChanged("Isphonenumbervisible");
            }
        }
        public bool IsTimeVisible
        {
            get
            {
                return _IsTimeVisible;
            }
            set
            {
                _IsTimeVisible = value;
                OnPropertyChanged("IsTimeVisible");
            }
        }
        public bool IsExpensesVisible
        {
            get
            {
                return _IsExpensesVisible;
            }
            set
            {
                _IsExpensesVisible = value;
                OnPropertyChanged("IsExpensesVisible");
            }
        }
        public bool IsMileageVisible
        {
            get
            {
                return _IsMileageVisible;
            }
            set
            {
                _IsMileageVisible = value;
                OnPropertyChanged("IsMileageVisible");
            }
        }
        public bool IsItemsVisible
        {
            get
            {
                return _IsItemsVisible;
            }
            set
            {
                _IsItemsVisible = value;
                OnPropertyChanged("IsItemsVisible");
            }
        }
   
        public bool IsNumberVisible
        {
            get
            {
                return _IsNumberVisible;
            }
            set
            {
                _IsNumberVisible = value;
                OnPropertyChanged("IsNumberVisible");
            }
        }

        public bool IsDateVisible
        {
            get
            {
                return _IsDateVisible;
            }
            set
            {
                _IsDateVisible = value;
                OnPropertyChanged("IsDateVisible");
            }
        }

        public bool IsLastSentDateVisible
        {
            get
            {
                return _IsLastSentDateVisible;
            }
            set
            {
                _IsLastSentDateVisible = value;
                OnPropertyChanged("IsLastSentDateVisible");
            }
        }

        /// <summary>
        /// True for every listed row type except Time &amp; Expense; false when no row is selected.
        /// </summary>
        public bool IsInduvidualPrintEnabled
        {
            get
            {
                return _isInduvidualPrintEnabled;
            }
            set
            {
                _isInduvidualPrintEnabled = value;
                OnPropertyChanged("IsInduvidualPrintEnabled");
            }
        }

        /// <summary>
        /// Pairs with IsOpenBalanceVisible; ShowHideColumns shows the unapplied payment column only
        /// in the paid view and the open balance column everywhere else.
        /// </summary>
        public bool IsUnAppliedPaymentVisible
        {
            get { return _isUnAppliedPaymentVisible; }
            set
            {
                _isUnAppliedPaymentVisible = value;
                OnPropertyChanged("IsUnAppliedPaymentVisible");
            }
        }

        public bool IsOpenBalanceVisible
        {
            get { return _isOpenBalanceVisible; }
            set
            {
                _isOpenBalanceVisible = value;
                OnPropertyChanged("IsOpenBalanceVisible");
            }
        }

        public string BatchPrintSOVisibility
        {
            get
            {
                return _batchPrintSOVisibility;
            }
            set
            {
                _batchPrintSOVisibility = value;
                OnPropertyChanged("ConvertToSOSelected");
            }
        }

        public bool IsInduvidualEmailEnabled
        {
            get
            {
                return _isInduvidualEmailEnabled;
            }
            set
            {
                _isInduvidualEmailEnabled = value;
                OnPropertyChanged("IsInduvidualEmailEnabled");
            }
        }

        /// <summary>
        /// Batch menu enabled states, written by EnableBatchPrintItems after
        /// BatchPrintMenuSelection has scanned the checked rows.
        /// </summary>
        public bool IsBatchPrintInvoicesEnabled
        {
            get
            {
                return _isBatchPrintInvoicesEnabled;
            }
            set
            {
                _isBatchPrintInvoicesEnabled = value;
                OnPropertyChanged("IsBatchPrintInvoicesEnabled");
            }
        }

        /// <summary>
        /// True when at least one checked row is not Time &amp; Expense; set by
        /// BatchPrintMenuSelection.
        /// </summary>
        public bool IsBatchEmailEnabled
        {
            get
            {
                return _isBatchEmailEnabled;
            }
            set
            {
                _isBatchEmailEnabled = value;
                OnPropertyChanged("IsBatchEmailEnabled");
            }
        }

        public bool IsBatchPrintCreditMemosEnabled
        {
            get
            {
                return _isBatchPrintCreditMemosEnabled;
            }
            set
            {
                _isBatchPrintCreditMemosEnabled = value;
                OnPropertyChanged("IsBatchPrintCreditMemosEnabled");
            }
        }

        public bool IsBatchPrintSalesReceiptEnabled
        {
            get
            {
                return _isBatchPrintSalesReceiptEnabled;
            }
            set
            {
                _isBatchPrintSalesReceiptEnabled = value;
                OnPropertyChanged("IsBatchPrintSalesReceiptEnabled");
            }
        }

        public bool IsBatchPrintSalesOrderEnabled
        {
            get
            {
                return _isBatchPrintSalesOrderEnabled;
            }
            set
            {
                _isBatchPrintSalesOrderEnabled = value;
                OnPropertyChanged("IsBatchPrintSalesOrderEnabled");
            }
        }

        /// <summary>
        /// Fixed text built on every read; no change is ever raised for it.
        /// </summary>
        public string NumberOfUnbilleditems
        {
            get { return ("0" + " " + "UNBILLED ITEMS"); }
        }

        /// <summary>
        /// True when at least one checked row is an estimate; set by BatchPrintMenuSelection.
        /// </summary>
        public bool IsMarkAsInactiveEnabled
        {
            get
            {
                return _isMarkAsInactiveEnabled;
            }
            set
            {
                _isMarkAsInactiveEnabled = value;
                OnPropertyChanged("IsMarkAsInactiveEnabled");
            }
        }

        public string UnbilledContent
        {
            get { return ("0"); }
        }

        /// <summary>
        /// Type column pair; ShowHideColumns always sets this to the opposite of
        /// IsTypeUnAppliedPaymentVisible, so one of the two is shown.
        /// </summary>
        public bool IsTypePaymentsVisible
        {
            get { return _isTypePaymentVisible; }
            set
            {
                _isTypePaymentVisible = value;
                OnPropertyChanged("IsTypePaymentsVisible");
            }
        }

        public bool IsTypeUnAppliedPaymentVisible
        {
            get { return _isTypeUnAppliedPaymentVisible; }
            set
            {
                _isTypeUnAppliedPaymentVisible = value;
                OnPropertyChanged("IsTypeUnAppliedPaymentVisible");
            }
        }

        /// <summary>
        /// Status combo position. -1 is stored but no change is raised; SetStatus sets it back to 0
        /// after clearing the list.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedindex;
            }
            set
            {
                _selectedindex = value;
                if (value == -1)
                {
                    return;
                }
                OnPropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// Type combo position, whose meaning shifts with the optional types SetType added. -1 is
        /// stored silently; SetType sets 0 after clearing the list.
        /// </summary>
        public int IndexForSelectedType
        {
            get
            {
                return _indexforselectedtype;
            }
            set
            {
                _indexforselectedtype = value;
                if (value == -1)
                {
                    return;
                }
                OnPropertyChanged("IndexForSelectedType");
            }
        }

        /// <summary>
        /// Date combo position, passed as an int to the repository's SetDateFilter, so the order of
        /// entries in SetDateType is what the repository receives. Every non-negative assignment,
        /// including SetDateType's reset to 0, applies the filter at once and resets the grid to
        /// its first row.
        /// </summary>
        public int IndexForSelectedDateType
        {
            get
            {
                return _indexforSelectedDateType;
            }
            set
            {
                _indexforSelectedDateType = value;
                if (value == -1)
                {
                    return;
                }
                
                // change filter only if customer filter is applied or no customer filter is applied
                if (SearchString != null && IndexForSelectedCus != 0)
                {
                    // The customer name is passed only when a specific customer is chosen; with no
                    // entry or position 0 an empty name goes instead.
                    QBMoneyBarDataRepository.Instance.SetDateFilter(value, SearchString.CustomerFullName);
                }
                else
                {
                    QBMoneyBarDataRepository.Instance.SetDateFilter(value, "");
                }
                // Hide Show All Button: fire once
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    HideShowAllButton();
                }

                // The range text is rebuilt after the filter, so GetFromDate and GetToDate reflect
                // the new position.
                SetDateRange();
                SetDataGridIndex();
                OnPropertyChanged("IndexForSelectedDateType");
            }
        }

        # endregion Properties

        #region Methods
        /// <summary>
        /// Function for checking if the selected cutomer filter should apply or not 
        /// </summary>
        /// <returns>returns true if any filter value is other than default and false if all filters values are default</returns>
        private bool IsCustomerFilterApplied()
        {
            // True only for a non-null entry with a non-empty full name at a position other than
            // 0; the All entry at position 0 gives false although its full name is All.
            return (SearchString != null 
                && !string.IsNullOrEmpty(SearchString.CustomerFullName) 
                && IndexForSelectedCus != 0);
        }

        /// <summary>
        /// Show all button show at row page 
        /// </summary>
        public void HideShowAllButton()
        {
            // The button shows when any of the type, date, status or customer combos is off its
            // first position; for example status 0, type 0, date 2 and customer 0 shows it.
            // Callers run this only in the all-transactions view.
            if (IndexForSelectedType == 0 &&
                IndexForSelectedDateType == 0 &&
                SelectedIndex == 0 &&
                IndexForSelectedCus == 0)
            {
                Isshowallbuttonvisible = false;
            }
            else
            {
                Isshowallbuttonvisible = true;
            }
        }

        /// <summary>
        /// On Type Change ,largely called
        /// </summary>
        public void ChangeSelectedType()
        {
            // Unbilled Txn is sales order or estimates need to get call.
            bool isSO = IsSOEnabled && !isSOPanelCollopsed;
            bool isEst = IsEstEnabled && !isEstPanelCollopsed;

            // The status list is rebuilt first from the new type position and its position reset
            // to 0, so a type change always starts on the first status entry.
            SetStatus();

            // This check sees the filter left from before this call: when it was received payments
            // or sales receipts, whose date list holds only Last 30 days, the full date list is
            // rebuilt before a new filter is chosen.
            if (QBMoneyBarDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT || QBMoneyBarDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_SALESRECEIPT)
            {
                SetDateType();
            }
            // In the all-transactions view each position is read against the list SetType built.
            // With Estimates and Sales Orders both shown it runs All, Estimates, Sales Orders,
            // Invoices, Statement Charges, Credit Memos, Unapplied Payments, Received Payments,
            // Sales Receipts, General Journal, Time & Expenses; each hidden optional type moves
            // the later ones up by one. The other views have fixed lists.
            if (IndexForSelectedType == 0) // ALL txns
            {
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_PAID_INVOICE;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
            }
            else if (IndexForSelectedType == 1) // Invoices
            {
                // Position 1 is Estimates when shown, else Sales Orders when shown, else Invoices.
                // The paid view's list is All, Received Payments, Sales Receipts, so there
                // position 1 is received payments.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (isEst)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_ESTIMATE;
                    }
                    else if (isSO)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_SALES_ORDER;
                    }
                    else
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                    }
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
            }
            else if (IndexForSelectedType == 2) // Statement Charges
            {
                // Position 2 is Sales Orders with both optional types shown, Invoices with one,
                // Statement Charges with none; in the paid view it is sales receipts.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (isSO && isEst)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_SALES_ORDER;
                    }
                    else if (isEst || isSO)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                    }
                    else
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                    }
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
            }
            else if (IndexForSelectedType == 3) // Credit Memos
            {
                // Position 3 is Invoices with both optional types shown, Statement Charges with
                // one, Credit Memos with none. The paid view has no position 3, so its filter is
                // left as it was.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (isEst && isSO)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                    }
                    else if (isEst || isSO)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                    }
                    else
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                    }
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
            }
            else if (IndexForSelectedType == 4) // Unapplied Payments
            {
                // Position 4 gives Statement Charges, Credit Memos or Unapplied Payments with two,
                // one or no optional types shown.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (isEst && isSO)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                    }
                    else if (isEst || isSO)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                    }
                    else
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                    }
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
            }
            else if (IndexForSelectedType == 5) // Payments Received
            {
                // Position 5 gives Credit Memos, Unapplied Payments or Received Payments with two,
                // one or no optional types shown; in the invoice view, whose list ends with
                // General Journal at 5, it gives the journal filter.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (isEst && isSO)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                    }
                    else if (isEst || isSO)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                    }
                    else
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                    }
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                {
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_GENJRNL;
                }
                // The date list is rebuilt after the filter is chosen, so a received payments
                // filter gets its single Last 30 days entry.
                SetDateType();
            }
            else if (IndexForSelectedType == 6) // Sales Receipts
            {
                // Position 6 gives Unapplied Payments, Received Payments or Sales Receipts with
                // two, one or no optional types shown.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (isEst && isSO)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                    }
                    else if (isEst || isSO)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                    }
                    else
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                    }
                }
                SetDateType();
            }
            if (IndexForSelectedType == 7) // General Journal
            {
                // Position 7 gives Received Payments, Sales Receipts or General Journal with two,
                // one or no optional types shown.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (isEst && isSO)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                    }
                    else if (isSO || isEst)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                    }
                    else
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_GENJRNL;
                    }
                }
                SetDateType();
            }
            else if (IndexForSelectedType == 8) // Time & Expenses
            {
                // Position 8 gives Sales Receipts, General Journal or Time & Expenses with two,
                // one or no optional types shown.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (isEst && isSO)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                    }
                    else if (isSO || isEst)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_GENJRNL;
                    }
                    else
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_TIMEANDEXPENSE;
                    }
                    SetDateType();
                }
            }
            else if (IndexForSelectedType == 9)
            {
                // Position 9 is General Journal with both optional types shown, otherwise Time &
                // Expenses.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (isEst && isSO)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_GENJRNL;
                    }
                    else
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_TIMEANDEXPENSE;
                    }
                    SetDateType();
                }
            }
            else if (IndexForSelectedType == 10)
            {
                // Position 10 exists only with both optional types and Time & Expenses listed, and
                // is always Time & Expenses.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_TIMEANDEXPENSE;
                    SetDateType();
                }
            }
            // With the filter chosen, the columns are set for the view, the repository applies the
            // filter and refreshes its transaction collection, and the grid returns to its first
            // row.
            ShowHideColumns();
            QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(true);
            QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
            SetDataGridIndex();
            // If the repository is on the 30-day date filter after applying, the date list is
            // rebuilt, which resets the date position to 0 and applies that position's filter.
            if (QBMoneyBarDataRepository.Instance.dateFilter == DateFilter.Filter_By_30days)
            {
                SetDateType();
            }
            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
            {
                HideShowAllButton();
            }

        }

        /// <summary>
        /// These return the closed flags written by the hide and show methods.
        /// </summary>
        public bool IsTimeAndExpenseClosed()
        {
            return isTEPanelClosed;
        }

        public bool IsSoPanelClosed()
        {
            return isSOPanelClosed;
        }

        public bool IsEstimateUIPanelClosed()
        {
            return isESPanelClosed;
        }

        /// <summary>
        /// Display labels for the type combo. An enum value without a case gives an empty string.
        /// The credit memo labels match the two CreditMemoHeader texts the constructor chooses
        /// between.
        /// </summary>
        public string GetNameTxnTypeEnum(txnTypeAsEnum type)
        {
            switch (type)
            {
                case txnTypeAsEnum.All:
                    return "All";

                case txnTypeAsEnum.CreditMemosRefunds:
                    return "Credit Memos/Refunds";

                case txnTypeAsEnum.CreditNotesRefunds:
                    return "Credit Notes/Refunds";

                case txnTypeAsEnum.Estimates:
                    return "Estimates";

                case txnTypeAsEnum.Invoices:
                    return "Invoices";

                case txnTypeAsEnum.ReceivedPayments:
                    return "Received Payments";

                case txnTypeAsEnum.SalesOrders:
                    return "Sales Orders";

                case txnTypeAsEnum.SalesReceipts:
                    return "Sales Receipts";

                case txnTypeAsEnum.StatementCharges:
                    return "Statement Charges";

                case txnTypeAsEnum.UnappliedPayments:
                    return "Unapplied Payments";

                case txnTypeAsEnum.GeneralJournal:
                    return "General Journal";

                case txnTypeAsEnum.TimeAndExpense:
                    return "Time & Expenses";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Menu text for each batch action; SelectedComboItemBatchAction compares the chosen text
        /// with these. CreditMemos gives Credit Memos, but the credit memo print branch compares
        /// with CreditMemoHeader instead.
        /// </summary>
        public string GetBatchActionOptions(BatchActionItems items)
        {
            switch (items)
            {

                case BatchActionItems.BatchActions:
                    return "Batch Actions";

                case BatchActionItems.PrintSelected:
                    return "Print Selected";

                case BatchActionItems.Invoices:
                    return "Invoices";

                case BatchActionItems.SalesOrders:
                    return "Sales Orders";

                case BatchActionItems.SalesReceipt:
                    return "Sales Receipts";

                case BatchActionItems.CreditMemos:
                    return "Credit Memos";

                case BatchActionItems.MarkAsInactive:
                    return "Mark As Inactive";

                case BatchActionItems.ConsolidatedEmail:
                    return "Batch Email";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Menu text for each manage transaction entry, matched by
        /// SelectedComboItemManagedTransaction; credit memos there are matched on CreditMemoHeader,
        /// not on a value from this switch.
        /// </summary>
        public string ManagedTransactionOptions(ManagedTransactionItems items)
        {
            switch (items)
            {

                case ManagedTransactionItems.ManageTransaction:
                    return "Manage Transaction";

                case ManagedTransactionItems.CreateNew:
                    return "Create New";

                case ManagedTransactionItems.Estimates:
                    return "Estimates";

                case ManagedTransactionItems.Invoices:
                    return "Invoices";

                case ManagedTransactionItems.SalesOrders:
                    return "Sales Orders";

                case ManagedTransactionItems.SalesReceipt:
                    return "Sales Receipts";

                case ManagedTransactionItems.StatementCharges:
                    return "Statement Charges";

                case ManagedTransactionItems.ReceivePayments:
                    return "Receive Payments";

                case ManagedTransactionItems.EditHighlightedRow:
                    return "Edit Highlighted Row";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Opening the batch menu rescans the checked rows through BatchPrintMenuSelection before
        /// the menu shows, so its entries reflect the current checks. It then raises
        /// BatchEstimateEnable, whose field HideBatchEstimateOption sets without notice, and
        /// SelectedComboItemBatchAction, whose getter returns an empty string.
        /// </summary>
        public bool BatchActionMenuDropDownOpen
        {
            get { return _batchActionMenuItemDropDownOpen; }
            set
            {
                _batchActionMenuItemDropDownOpen = value;
                // Only opening triggers the scan; closing just raises the change events.
                if (_batchActionMenuItemDropDownOpen)
                    BatchPrintMenuSelectionList.Execute(this);

                OnPropertyChanged("BatchEstimateEnable");
                OnPropertyChanged("BatchPrintSOVisibility");
                OnPropertyChanged("SelectedComboItemBatchAction");
                OnPropertyChanged("BatchActionMenuDropDownOpen");
            }
        }

        /// <summary>
        /// Opening or closing the manage menu re-announces EditHighlightedRow, true only while a
        /// row is selected, so the edit entry follows the current selection.
        /// </summary>
        public bool ManagedTransactionMenuDropDownOpen
        {
            get { return _managedTransactionMenuDropDownOpen; }
            set
            {
                _managedTransactionMenuDropDownOpen = value;
                OnPropertyChanged("EditHighlightedRow");
                OnPropertyChanged("SelectedComboItemManagedTransaction");
                OnPropertyChanged("ManagedTransactionMenuDropDownOpen");
            }
        }

        /// <summary>
        /// The getter always returns an empty string, so after each choice the combo shows nothing
        /// selected. The setter runs at most one batch command, chosen by comparing the text with
        /// the menu labels; text matching none runs nothing.
        /// </summary>
        public string SelectedComboItemBatchAction
        {
            get
            {
                return (string.Empty);
            }
            set
            {
                _selectedComboItemBatchAction = value;

                string str = value;
                if (GetBatchActionOptions(BatchActionItems.Invoices) == str)
                {
                    BatchPrintInvoices.Execute(this);
                }
                else if (GetBatchActionOptions(BatchActionItems.SalesOrders) == str)
                {
                    BatchPrintSalesOrders.Execute(this);
                }
                else if (GetBatchActionOptions(BatchActionItems.SalesReceipt) == str)
                {
                    BatchPrintSalesReceipt.Execute(this);
                }
                else if (CreditMemoHeader == str)
                {
                    // Credit memos are matched on the region label, such as Credit Notes/Refunds
                    // for UK companies, so the menu entry must carry that same text.
                    BatchPrintCreditMemos.Execute(this);
                }
                else if (GetBatchActionOptions(BatchActionItems.MarkAsInactive) == str)
                {
                    BatchMarkAsInactive.Execute(this);
                }
                else if (GetBatchActionOptions(BatchActionItems.ConsolidatedEmail) == str)
                {
                    ConsolidatedEmail.Execute(this);
                }
                NotifyPropertyChanged("SelectedComboItemBatchAction");
            }
        }

        /// <summary>
        /// Same pattern as the batch combo: an empty getter and one launch command for each
        /// matching label.
        /// </summary>
        public string SelectedComboItemManagedTransaction
        {
            get
            {
                return (string.Empty);
            }
            set
            {
                _selectedComboItemManagedTransaction = value;

                string str = value;
                if (ManagedTransactionOptions(ManagedTransactionItems.Estimates) == str)
                {
                    LaunchEstimateForm.Execute(this);
                }
                else if (ManagedTransactionOptions(ManagedTransactionItems.SalesOrders) == str)
                {
                    LaunchSalesOrderForm.Execute(this);
                }
                else if (ManagedTransactionOptions(ManagedTransactionItems.Invoices) == str)
                {
                    LaunchInvoiceForm.Execute(this);
                }
                else if (ManagedTransactionOptions(ManagedTransactionItems.SalesReceipt) == str)
                {
                    LaunchCashsaleForm.Execute(this);
                }
                else if (ManagedTransactionOptions(ManagedTransactionItems.StatementCharges) == str)
                {
                    LaunchStateChargesForm.Execute(this);
                }
                else if (ManagedTransactionOptions(ManagedTransactionItems.ReceivePayments) == str)
                {
                    LaunchApppayForm.Execute(this);
                }
                else if (CreditMemoHeader == str)
                {
                    // The credit memo form is again matched on CreditMemoHeader rather than on a
                    // ManagedTransactionOptions value.
                    LaunchCreditmemoForm.Execute(this);
                }
                else if (ManagedTransactionOptions(ManagedTransactionItems.EditHighlightedRow) == str)
                {
                    LaunchEditSelectedTrans.Execute(this);
                }
                NotifyPropertyChanged("SelectedComboItemManagedTransaction");
            }
        }

        /// <summary>
        /// On Filter Change,
        /// </summary>
        public void ChangeTxnStatus()
        {
            // SelectedIndex is a position in the status list that SetStatus built. Here the type
            // positions are offset by each feature that is on and whose panel is not collapsed,
            // as in SetType.
            bool isSO = IsSOEnabled && !isSOPanelCollopsed;
            bool isEst = IsEstEnabled && !isEstPanelCollopsed;
            // Position 0 is All in the four-entry list for type 0 and the first entry of a
            // single-type list. Both set the plain filter for the chosen type, the same mapping as
            // ChangeSelectedType; for example, with both optional types shown, type position 4
            // gives statement charges.
            if (SelectedIndex == 0) // All
            {
                if ((QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction))
                {
                    // Both shown: positions 1 to 8 run from Estimates to Sales Receipts. General
                    // Journal and Time & Expenses have no case here, so the filter
                    // ChangeSelectedType set for them stays.
                    if (isEst && isSO)
                    {
                        if (IndexForSelectedType == 0)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
                        }
                        else if (IndexForSelectedType == 1)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_ESTIMATE;
                        }
                        else if (IndexForSelectedType == 2)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_SALES_ORDER;
                        }
                        else if (IndexForSelectedType == 3)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                        }
                        else if (IndexForSelectedType == 4)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                        }
                        else if (IndexForSelectedType == 5)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                        }
                        else if (IndexForSelectedType == 6)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                        }
                        else if (IndexForSelectedType == 7)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                        }
                        else if (IndexForSelectedType == 8)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                        }
                    }
                    else if (isEst || isSO)
                    {
                        // One shown: position 1 is whichever of estimates or sales orders is
                        // listed, and the rest move up one from the both-shown case.
                        if (IndexForSelectedType == 0)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
                        }
                        else if (IndexForSelectedType == 1)
                        {
                            if (isEst)
                            {
                                QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_ESTIMATE;
                            }
                            else if (isSO)
                            {
                                QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_SALES_ORDER;
                            }
                        }
                        else if (IndexForSelectedType == 2)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                        }
                        else if (IndexForSelectedType == 3)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                        }
                        else if (IndexForSelectedType == 4)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                        }
                        else if (IndexForSelectedType == 5)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                        }
                        else if (IndexForSelectedType == 6)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                        }
                        else if (IndexForSelectedType == 7)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                        }
                    }
                    else
                    {
                        // None shown: only position 0 is handled here; other positions keep the
                        // filter ChangeSelectedType set.
                        if (IndexForSelectedType == 0)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
                        }
                    }
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                {
                    // The invoice view's type list is fixed: All, Invoices, Statement Charges,
                    // credit memos, Unapplied Payments, General Journal.
                    if (IndexForSelectedType == 0)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK;
                    }
                    else if (IndexForSelectedType == 1)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                    }
                    else if (IndexForSelectedType == 2)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                    }
                    else if (IndexForSelectedType == 3)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                    }
                    else if (IndexForSelectedType == 4)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                    }
                }
            }
            else if (SelectedIndex == 1) // Open
            {
                // Position 1 is Open in the four-entry All list and Overdue in the Open, Overdue
                // lists SetStatus builds for invoice-like types. So type 0 in the invoice view
                // gets all overdue transactions, and an invoice type gets its overdue filter.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                {
                    if (IndexForSelectedType == 0)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
                    }
                    else if (IndexForSelectedType == 1)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                    }
                    else if (IndexForSelectedType == 2)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                    }
                    else if (IndexForSelectedType == 3)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                    }
                }
                // In the all-transactions view type 0 at position 1 means Open, so it gets every
                // open transaction.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (IndexForSelectedType == 0)
                    {
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_OPENTXN;
                    }
                    // With both panels shown, the overdue-capable types start at position 3; with
                    // one shown they start at 2, and with none at 1. A position that matches no
                    // branch leaves filterValue unchanged.
                    if (isEst && isSO)
                    {
                        if (IndexForSelectedType == 3)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        }
                        else if (IndexForSelectedType == 4)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        }
                        else if (IndexForSelectedType == 5)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                        }
                    }
                    else if (isEst || isSO)
                    {
                        if (IndexForSelectedType == 2)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        }
                        else if (IndexForSelectedType == 3)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        }
                        else if (IndexForSelectedType == 4)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                        }
                    }
                    else
                    {
                        if (IndexForSelectedType == 1)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        }
                        if (IndexForSelectedType == 2)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        }
                        if (IndexForSelectedType == 3)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                        }
                    }
                }
            }
            else if (SelectedIndex == 2) // OverDue
            {
                // Position 2 is Overdue in the four-entry All list; type 0 gets all overdue
                // transactions, and the type cases follow the same positions as in the Open
                // branch.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (isEst && isSO)
                    {
                        if (IndexForSelectedType == 0)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
                        }
                        if (IndexForSelectedType == 3)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        }
                        if (IndexForSelectedType == 4)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        }
                        if (IndexForSelectedType == 5)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                        }
                    }
                    else if (isEst || isSO)
                    {
                        if (IndexForSelectedType == 0)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
                        }
                        if (IndexForSelectedType == 2)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        }
                        if (IndexForSelectedType == 3)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        }
                        if (IndexForSelectedType == 4)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                        }
                    }
                    else
                    {
                        if (IndexForSelectedType == 0)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
                        }
                        if (IndexForSelectedType == 1)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        }
                        if (IndexForSelectedType == 2)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        }
                        if (IndexForSelectedType == 3)
                        {
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                        }
                    }
                }
            }
            else if (SelectedIndex == 3) // Paid
            {
                // Position 3, Paid, exists only in the four-entry All list.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_PAID_INVOICE;
                }
            }
            // Whatever a branch chose, or the earlier filter where none matched, is applied, and
            // the grid returns to its first row.
            QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(true);
            QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
            SetDataGridIndex();
            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
            {
                HideShowAllButton();
            }
        }

        /// <summary>
        /// Property changed event handler
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Raises PropertyChanged with the given name, doing nothing when no handler is
            // attached; NotifyPropertyChanged does the same.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion Methods

        #region Implementation of Command

        /// <summary>
        /// Each read builds a new DelegatedCommand around the handler; nothing caches them, so each
        /// binding or Execute call gets a new object.
        /// </summary>
        public ICommand BatchPrintMenuSelectionList
        {
            get { return new DelegatedCommand(BatchPrintMenuSelection); }
        }

        public ICommand BatchPrintInvoices
        {
            get { return new DelegatedCommand(BatchPrintCommandInvoices); }
        }

        public ICommand BatchPrintCreditMemos
        {
            get { return new DelegatedCommand(BatchPrintCommandCreditMemos); }
        }

        public ICommand BatchPrintSalesOrders
        {
            get { return new DelegatedCommand(BatchPrintCommandSalesOrder); }
        }

        public ICommand BatchPrintSalesReceipt
        {
            get { return new DelegatedCommand(BatchPrintCommandSalesReceipt); }
        }

        public ICommand CreateInvoice
        {
            get { return new DelegatedCommand(CreateInvoiceCommand); }
        }

        public ICommand RecievePayment
        {
            get { return new DelegatedCommand(RecievePayementCommand); }
        }

        public ICommand IndividualPrint
        {
            get { return new DelegatedCommand(IndividualPrintCommand); }
        }

        public ICommand IndividualEmail
        {
            get { return new DelegatedCommand(IndividualEmailCommand); }
        }

        public ICommand NewNotes
        {
            get { return new DelegatedCommand(NewNotesCommand); }
        }

        public ICommand Previous
        {
            get { return new DelegatedCommand(PreviousCommand); }
        }

        public ICommand Next
        {
            get { return new DelegatedCommand(NextCommand); }
        }

        public ICommand BatchEmail
        {
            get { return new DelegatedCommand(BatchEmailCommand); }
        }

        /// <summary>
        /// Block commands: each switches the repository view and filter, reloads through
        /// UpdateAndLoadGridData and records a tracking event.
        /// </summary>
        public ICommand AllEstimateTxn
        {
            get { return new DelegatedCommand(GetAllEstimateTxn); }
        }

        public ICommand AllSalesOrderTxn
        {
            get { return new DelegatedCommand(GetSalesOrderTxn); }
        }

        public ICommand AllTimeAndExpTxn
        {
            get { return new DelegatedCommand(GetTimeAndExpTxn); }
        }

        public ICommand AllInvoiceTxn
        {
            get { return new DelegatedCommand(GetAllInvoiceTxn); }
        }

        public ICommand PaidTxn
        {
            get { return new DelegatedCommand(GetAllPaidTxn); }
        }

        public ICommand OverdueInvoices
        {
            get { return new DelegatedCommand(GetOverdueInvoices); }
        }

        public ICommand ConvertToInvoices
        {
            get { return new DelegatedCommand(CreateInvoiceCommand); }
        }

        public ICommand ConvertToSalesOrder
        {
            get { return new DelegatedCommand(ConvertToSalesOrderCommand); }
        }

        public ICommand UpdateStatusCommand
        {
            get { return new DelegatedCommand(UdateEstimateStatusCommand); }
        }

        public ICommand CreateTEInvoiceCommand
        {
            get { return new DelegatedCommand(CreateTimeandExpenseInvoice); }
        }

        public ICommand ChooseBillablesCommand
        {
            get { return new DelegatedCommand(ChooseBillables); }
        }

        public ICommand ShowAllTxn
        {
            get { return new DelegatedCommand(ShowAllTransaction); }
        }

        public ICommand ToggleTxns
        {
            get { return new DelegatedCommand(ToggleUnbilledTxn); }
        }

        public ICommand BatchMarkAsInactive
        {
            get { return new DelegatedCommand(BatchMarkAsInactiveCmd); }
        }

        /// <summary>
        /// Requires a selected row; the EditCustomerJob command gates it with
        /// MenuItemCommandCanExecute. Time &amp; Expense rows are looked up by customer name, other
        /// rows by TransId.
        /// </summary>
        private void EditCustomerJobCmd()
        {
            if (selectedItem.Type == ("Time & Expense"))
            {
                _proxyToQb.EditCustomerforTimeAndExp(selectedItem.Name);
            }
            else
            {
                _proxyToQb.EditCustomerDlg(selectedItem.TransId);
            }
        }

        /// <summary>
        /// Writes the backing field directly, so no change is raised here;
        /// BatchActionMenuDropDownOpen raises BatchEstimateEnable when the batch menu opens.
        /// </summary>
        private void HideBatchEstimateOption(bool bHide)
        {
            if (bHide)
            {
                BatchEstimateCtxtMenuStat = "Hidden";
            }
            else
            {
                BatchEstimateCtxtMenuStat = "Visible";
            }
        }

        public ICommand EditCustomerJob
        {
            get { return new DelegatedCommand(EditCustomerJobCmd, MenuItemCommandCanExecute); }
        }

        /// <summary>
        /// Runs the same handler as BatchEmail; SelectedComboItemBatchAction uses this one for the
        /// Batch Email entry.
        /// </summary>
        public ICommand ConsolidatedEmail
        {
            get { return new DelegatedCommand(BatchEmailCommand); }
        }

        /// <summary>
        /// Gated by MenuItemCommandCanExecute, which the handlers rely on, since both read
        /// selectedItem without a null check.
        /// </summary>
        public ICommand TransHistory
        {
            get { return new DelegatedCommand(TransactionHistoryCommandExecute, MenuItemCommandCanExecute); }
        }
        public ICommand TransJournal
        {
            get { return new DelegatedCommand(TransactionJournalCommandExecute, MenuItemCommandCanExecute); }
        }

        /// <summary>
        /// Sends the menu key with the row's Type and TransId, then records a tracking event.
        /// </summary>
        private void TransactionHistoryCommandExecute()
        {
            _proxyToQb.OnExecuteAppCommandMoneybarBar(kQBMenuCmdTxnHistory, selectedItem.Type, selectedItem.TransId);
            Tracking.TrackEvent(Constant.TrackingCode.TransactionHistoryFromIncomeTracker_Clicked);
        }
        private void TransactionJournalCommandExecute()
        {
            _proxyToQb.OnExecuteAppCommandMoneybarBar(kQBMenuCmdTxnJrnl, selectedItem.Type, selectedItem.TransId);
            Tracking.TrackEvent(Constant.TrackingCode.TransactionJournalFromIncomeTracker_Clicked);
        }
        /// <summary>
        /// True while a row is selected; ManagedTransactionMenuDropDownOpen re-announces it.
        /// </summary>
        public bool EditHighlightedRow
        {
            get { if (selectedItem != null) return true; else return false; }
        }
        private bool MenuItemCommandCanExecute()
        {
            if (selectedItem != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Asks the proxy to mark the row inactive by TransId and shows a message box when it
        /// returns false. The row's Type is not checked here; UpdateStatusSelected makes the menu
        /// entry visible only for estimates.
        /// </summary>
        private void UdateEstimateStatusCommand()
        {
            if (selectedItem != null)
            {
                if (!_proxyToQb.SetEstimateToInActive(selectedItem.TransId))
                {
                    MessageBox.Show("Failed to change the selected transaction to \"Inactive \" ");
                }
            }
        }

        /// <summary>
        /// Create Invoice and Choose Billables differ only in the flag passed to
        /// ConvertTimeAndExpenseToInvoiceCommand: false here, true in ChooseBillables.
        /// </summary>
        private void CreateTimeandExpenseInvoice()
        {
            if (selectedItem != null)
            {
                ConvertTimeAndExpenseToInvoiceCommand(false);
            }
        }

        private void ChooseBillables()
        {
            if (selectedItem != null)
            {
                ConvertTimeAndExpenseToInvoiceCommand(true);
            }
        }

        /// <summary>
        /// Converts the selected row by TransId; nothing happens without a selection.
        /// </summary>
        private void ConvertToSalesOrderCommand()
        {
            if (selectedItem != null)
            {
                _proxyToQb.ConvertEstimateToSalesOrder(selectedItem.TransId);
            }
        }

        /// <summary>
        /// Each block command sets the view and its starting filter on the repository, then
        /// UpdateAndLoadGridData loads and rebuilds everything. The view must be set first because
        /// that method switches on it.
        /// </summary>
        public void GetOverdueInvoices()
        {
            // update data repository property
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_Overdueinvoice;
            // FIlter value
            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
            UpdateAndLoadGridData();
            Tracking.TrackEvent(Constant.TrackingCode.OverdueBlock_Clicked);
        }

        /// <summary>
        /// Estimates, sales orders and Time &amp; Expense follow the same pattern as the other
        /// block commands, each with its own starting filter.
        /// </summary>
        private void GetAllEstimateTxn()
        {
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_Estimate;
            // FIlter value
            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_ESTIMATE;
            UpdateAndLoadGridData();
            Tracking.TrackEvent(Constant.TrackingCode.EstimateBlock_Clicked);
        }

        private void GetSalesOrderTxn()
        {
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_SalesOrder;
            // FIlter value
            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_SALES_ORDER;
            UpdateAndLoadGridData();
            Tracking.TrackEvent(Constant.TrackingCode.SalesOrderBlock_Clicked);
        }

        private void GetTimeAndExpTxn()
        {
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_TimeAndExpense;
            // FIlter value
            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_TIMEANDEXPENSE;
            UpdateAndLoadGridData();
            Tracking.TrackEvent(Constant.TrackingCode.TimeAndExpenseBlock_Clicked);
        }

        public void GetAllInvoiceTxn()
        {
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_Invoice;
            // FIlter value
            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK;
            UpdateAndLoadGridData();
            Tracking.TrackEvent(Constant.TrackingCode.InvoiceBlock_Clicked);
        }

        public void GetAllPaidTxn()
        {
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_Paid;
            // FIlter value
            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_PAID_INVOICE;
            UpdateAndLoadGridData();
            Tracking.TrackEvent(Constant.TrackingCode.PaidBlock_Clicked);
        }

        // Reset all filters and data set and refresh transaction grid with all transactions
        private void ShowAllTransaction()
        {
            // The all-transactions case in UpdateAndLoadGridData loads nothing new; it only resets
            // the show-all state and rebuilds the lists.
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_AllTransaction;
            // FIlter value
            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
            UpdateAndLoadGridData();
            Tracking.TrackEvent(Constant.TrackingCode.ShowAllButton_Clicked);
        }

        /// <summary>
        /// For each panel, compares the status saved through ProxyToQb with the view's checkbox:
        /// the flag becomes true when they differ, for example saved open and checkbox unchecked. A
        /// checkbox whose IsChecked is null matches neither test and keeps the previous flag.
        /// </summary>
        public void getCheckbocModifiedStatus()
        {
            if (_proxyToQb.GetSOPanelVisibilityStatus())
            {
                if (QBMoneyBarView.GetInstance().HideSalesOrders.IsChecked == true)
                {
                    SalesOrderChecboxModified = false;
                }

                if (QBMoneyBarView.GetInstance().HideSalesOrders.IsChecked == false)
                {
                    SalesOrderChecboxModified = true;
                }
            }
            else
            {
                if (QBMoneyBarView.GetInstance().HideSalesOrders.IsChecked == true)
                {
                    SalesOrderChecboxModified = true;
                }
                if (QBMoneyBarView.GetInstance().HideSalesOrders.IsChecked == false)
                {
                    SalesOrderChecboxModified = false;
                }
            }

            if (_proxyToQb.GetEstPanelVisibilityStatus())
            {
                if (QBMoneyBarView.GetInstance().HideEstimates.IsChecked == true)
                {
                    EstimateCheckBoxModified = false;
                }
                if (QBMoneyBarView.GetInstance().HideEstimates.IsChecked == false)
                {
                    EstimateCheckBoxModified = true;
                }
            }
            else
            {
                if (QBMoneyBarView.GetInstance().HideEstimates.IsChecked == true)
                {
                    EstimateCheckBoxModified = true;
                }
                if (QBMoneyBarView.GetInstance().HideEstimates.IsChecked == false)
                {
                    EstimateCheckBoxModified = false;
                }
            }

            if (_proxyToQb.GetTimeAndExpensePanelVisibilityStatus())
            {
                if (QBMoneyBarView.GetInstance().HideTimeAndExpense.IsChecked == true)
                {
                    TECheckboxModified = false;
                }
                if (QBMoneyBarView.GetInstance().HideTimeAndExpense.IsChecked == false)
                {
                    TECheckboxModified = true;
                }
            }
            else
            {
                if (QBMoneyBarView.GetInstance().HideTimeAndExpense.IsChecked == true)
                {
                    TECheckboxModified = true;
                }
                if (QBMoneyBarView.GetInstance().HideTimeAndExpense.IsChecked == false)
                {
                    TECheckboxModified = false;
                }
            }
        }

        /// <summary>
        /// Applies the unbilled panel popup. Sales order and estimate changes apply only while that
        /// feature is on, Time &amp; Expense is not gated, and the direction comes from the
        /// view-model's own checkbox properties. With no change the popup just closes.
        /// </summary>
        public void ToggleUnbilledTxn()
        {
            getCheckbocModifiedStatus();
            // Modified flags are read fresh from the view first, so they reflect the popup as it
            // is now.
            if (SalesOrderChecboxModified || EstimateCheckBoxModified || TECheckboxModified)
            {
                if (SalesOrderChecboxModified && IsSOEnabled)
                {
                    if (IsSalesOrderCheckboxChecked == false)
                    {
                        HideSalesOrderTxn();
                    }
                    else
                    {
                        ShowSalesOrderTxn();
                    }
                }

                if (EstimateCheckBoxModified && IsEstEnabled)
                {
                    if (isEstimateCheckboxChecked == false)
                    {
                        HideEstimateTxn();
                    }
                    else
                    {
                        ShowEstimateTxn();
                    }
                }

                if (TECheckboxModified)
                {
                    if (IsTimeExpenseCheckboxChecked == false)
                    {
                        HideTimeAndExpTxn();
                    }
                    else
                    {
                        ShowTimeAndExpTxn();
                    }
                }

                // After changes, the label is recomputed and the panel returns to all
                // transactions, so UpdateAndLoadGridData rebuilds the type list with the new
                // optional entries.
                UnbilledVisibilitySetter();
                QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_AllTransaction;
                QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
                UpdateAndLoadGridData();
                QBMoneyBarView.GetInstance().CustomizeUnbilledBlockPrefPopup.IsOpen = false;
            }
            else
            {
                QBMoneyBarView.GetInstance().CustomizeUnbilledBlockPrefPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Each show and hide method updates the panel strings, the static collapse flag and the
        /// saved status, written as 1 for shown and 0 for hidden. They do not rebuild the combos;
        /// ToggleUnbilledTxn does that.
        /// </summary>
        public void ShowSalesOrderTxn()
        {
            IsSalesOrderEnabled = "Visible";
            IsSalesOrderDisabled = "Collapsed";
            isSOPanelCollopsed = false;
            _proxyToQb.SetSOPanelVisibilityStatus(1);
        }

        public void ShowEstimateTxn()
        {
            IsEstimatesEnabled = "Visible";
            IsEstimatesDisabled = "Collapsed";
            isEstPanelCollopsed = false;
            _proxyToQb.SetEstPanelVisibilityStatus(1);
        }

        public void HideEstimateTxn()
        {
            IsEstimatesEnabled = "Collapsed";
            isEstPanelCollopsed = true;
            _proxyToQb.SetEstPanelVisibilityStatus(0);
        }

        public void HideTimeAndExpTxn()
        {
            isTimeAndExpenseCollopsed = true;
            IsTimeAndExpenseEnabled = "Collapsed";
            IsTimeAndExpenseDisabled = "Visible";
            // Writes the closed flag on the shared Instance rather than on this object.
            Instance.isTEPanelClosed = true;
            _proxyToQb.SetTimeAndExpensePanelVisibilityStatus(0);
        }

        public void ShowTimeAndExpTxn()
        {
            IsTimeAndExpenseEnabled = "Visible";
            IsTimeAndExpenseDisabled = "Collapsed";
            isTimeAndExpenseCollopsed = false;
            Instance.isTEPanelClosed = false;
            _proxyToQb.SetTimeAndExpensePanelVisibilityStatus(1);
        }

        public void HideSalesOrderTxn()
        {
            IsSalesOrderEnabled = "Collapsed";
            isSOPanelClosed = true;
            isSOPanelCollopsed = true;
            _proxyToQb.SetSOPanelVisibilityStatus(0);
        }

        /// <summary>
        /// Collapses the unbilled label only when all three panels are collapsed; any open panel
        /// shows it.
        /// </summary>
        private void UnbilledVisibilitySetter()
        {
            if (isSOPanelCollopsed && isEstPanelCollopsed && isTimeAndExpenseCollopsed)
            {
                IsSOAndEstCollapsed = "Collapsed";
            }
            else
            {
                IsSOAndEstCollapsed = "Visible";
            }
        }

        /// <summary>
        /// Switches the panel to the repository's CurrentView: loads that view's data through the
        /// entity factory, sets the show-all state, rebuilds status, type and columns while
        /// LockRefresh is set, then rebuilds dates, range text and grid position. A view with no
        /// case throws ArgumentOutOfRangeException.
        /// </summary>
        private void UpdateAndLoadGridData()
        {
            // lock refresh
            QBMoneyBarDataRepository.Instance.LockRefresh = true;

            // The date combo is shown by default; only the Time & Expense case hides it.
            IsDateTypeVisible = true;

            // Reset Customer Search Index
            SetCustomerComboBoxIndex();
            switch (QBMoneyBarDataRepository.Instance.CurrentView)
            {
                case MoneyBarView.MoneyBar_AllTransaction:
                    // IsShowAllButtonClicked is raised true and then false so listeners see the
                    // reset.
                    IsShowAllButtonClicked = true;
                    // show all button
                    Isshowallbuttonvisible = false;
                    //UI Filters
                    IsShowAllButtonClicked = false;
                    break;
                case MoneyBarView.MoneyBar_Invoice:
                    QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData.LoadAllInvoices();
                    // UI Filters
                    IndexForSelectedType = 1;
                    // show all button
                    Isshowallbuttonvisible = true;
                    break;
                case MoneyBarView.MoneyBar_Estimate:
                    QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData.LoadAllEstimates();
                    // UI Filters
                    IndexForSelectedType = 3;
                    // show all button
                    Isshowallbuttonvisible = true;
                    break;
                case MoneyBarView.MoneyBar_SalesOrder:
                    QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData.LoadAllSalesOrder();
                    // UI Filters
                    IndexForSelectedType = 2;
                    // show all button
                    Isshowallbuttonvisible = true;
                    break;
                case MoneyBarView.MoneyBar_Paid:
                    QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData.LoadAllPaidTxn();
                    // show all button
                    Isshowallbuttonvisible = true;
                    break;
                case MoneyBarView.MoneyBar_Overdueinvoice:
                    QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData.LoadAllOverdueInvoices();
                    // show all button
                    Isshowallbuttonvisible = true;
                    break;
                // Time & Expense has no load call here; it only hides the date combo and shows the
                // show-all button.
                case MoneyBarView.MoneyBar_TimeAndExpense:
                    IsDateTypeVisible = false;
                    // show all button
                    Isshowallbuttonvisible = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // set config
            SetStatus();
            SetType();
            ShowHideColumns();

            // unlock refresh
            QBMoneyBarDataRepository.Instance.LockRefresh = false;

            // Dates are rebuilt after LockRefresh is cleared, so the SetDateFilter call made
            // through IndexForSelectedDateType runs with refresh unlocked.
            SetDateType();
            SetDateRange();
            SetDataGridIndex();
        }

        /// <summary>
        /// Returns every combo to its first entry for the current view without loading data, hides
        /// the show-all button and clears the batch select-all check. SetType runs before SetStatus
        /// because SetStatus reads the type position.
        /// </summary>
        public void ResetAllFiltersInComboboxes()
        {
            IsShowAllButtonClicked = true;

            SetType();
            SetDateType();
            SetDateRange();
            SetStatus();

            ShowHideColumns();
            SetDataGridIndex();
            Isshowallbuttonvisible = false;

            //UI Filters
            IsShowAllButtonClicked = false;

            SetCustomerComboBoxIndex();

            // uncheck batch email select all check box
            QBMoneyBarDataRepository.Instance.SelectAll = false;
        }

        /// <summary>
        /// Sets the grid column flags for each view. OpenBalance is always the opposite of
        /// UnAppliedPayment and TypePayments the opposite of TypeUnAppliedPayment, so one of each
        /// pair shows. A view without a case keeps the previous flags.
        /// </summary>
        public void ShowHideColumns()
        {
            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
            {
                Isduedatevisible = false;
                Ismemovisible = true;
                Isagingvisible = false;
                Isphonenumbervisible = false;
                IsTimeVisible = false;
                IsExpensesVisible = false;
                IsMileageVisible = false;
                IsItemsVisible = false;
                IsUnAppliedPaymentVisible = true;
                IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;

                IsTypeUnAppliedPaymentVisible = false;
                IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;

                IsNumberVisible = true;
                IsLastSentDateVisible = true;
                IsDateVisible = true;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
            {
                Isduedatevisible = true;
                Ismemovisible = false;
                Isagingvisible = true;
                Isphonenumbervisible = false;
                IsTimeVisible = false;
                IsExpensesVisible = false;
                IsMileageVisible = false;
                IsItemsVisible = false;
                IsUnAppliedPaymentVisible = false;
                IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;

                IsTypeUnAppliedPaymentVisible = true;
                IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;

                IsNumberVisible = true;
                IsLastSentDateVisible = true;
                IsDateVisible = true;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
            {
                Isduedatevisible = true;
                Ismemovisible = false;
                Isagingvisible = true;
                Isphonenumbervisible = true;
                IsTimeVisible = false;
                IsExpensesVisible = false;
                IsMileageVisible = false;
                IsItemsVisible = false;
                IsUnAppliedPaymentVisible = false;
                IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;

                IsTypeUnAppliedPaymentVisible = false;
                IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;

                IsNumberVisible = true;
                IsLastSentDateVisible = true;
                IsDateVisible = true;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Estimate)
            {
                Isduedatevisible = false;
                Ismemovisible = false;
                Isagingvisible = false;
                Isphonenumbervisible = false;
                IsTimeVisible = false;
                IsExpensesVisible = false;
                IsMileageVisible = false;
                IsItemsVisible = false;
                IsUnAppliedPaymentVisible = false;
                IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;

                IsTypeUnAppliedPaymentVisible = false;
                IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;

                IsNumberVisible = true;
                IsLastSentDateVisible = true;
                IsDateVisible = true;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
            {
                Isduedatevisible = true;
                Ismemovisible = false;
                Isagingvisible = false;
                Isphonenumbervisible = false;
                IsTimeVisible = false;
                IsExpensesVisible = false;
                IsMileageVisible = false;
                IsItemsVisible = false;
                IsUnAppliedPaymentVisible = false;
                IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;

                IsTypeUnAppliedPaymentVisible = true;
                IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;

                IsNumberVisible = true;
                IsLastSentDateVisible = true;
                IsDateVisible = true;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_SalesOrder)
            {
                Isduedatevisible = true;
                Ismemovisible = false;
                Isagingvisible = false;
                Isphonenumbervisible = false;
                IsTimeVisible = false;
                IsExpensesVisible = false;
                IsMileageVisible = false;
                IsItemsVisible = false;
                IsUnAppliedPaymentVisible = false;
                IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;

                IsTypeUnAppliedPaymentVisible = false;
                IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;

                IsNumberVisible = true;
                IsLastSentDateVisible = true;
                IsDateVisible = true;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_TimeAndExpense)
            {
                Isduedatevisible = false;
                Ismemovisible = false;
                Isagingvisible = false;
                Isphonenumbervisible = false;
                // The Time column appears only when the proxy reports time tracking on.
                if (_proxyToQb.IsTimeTrackingEnabled())
                {
                    IsTimeVisible = true;
                }
                else
                {
                    IsTimeVisible = false;
                }
                IsExpensesVisible = true;
                IsMileageVisible = true;
                IsItemsVisible = true;
                IsNumberVisible = false;
                IsLastSentDateVisible = false;
                IsDateVisible = false;

                IsUnAppliedPaymentVisible = false;
                IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;

                IsTypeUnAppliedPaymentVisible = false;
                IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;
            }
            // The batch estimate option shows only in the estimate view.
            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Estimate)
            {
                HideBatchEstimateOption(false);
            }
            else
            {
                HideBatchEstimateOption(true);
            }
        }

        /// <summary>
        /// Position 0 is the All customer and the grid's first row respectively.
        /// </summary>
        public void SetCustomerComboBoxIndex()
        {
            IndexForSelectedCus = 0;
        }

        public void SetDataGridIndex()
        {
            IndexForSelectedTrans = 0;
        }

        /// <summary>
        /// Rebuilds the status list for the current view and type position and resets the position
        /// to 0. For a single type, estimates, sales orders, general journal and Time &amp;
        /// Expenses get Open; invoices, statement charges and credit memos get Open and Overdue;
        /// unapplied payments, received payments and sales receipts get Paid.
        /// </summary>
        public void SetStatus()
        {
            QBTxnStatus.Clear();
            SelectedIndex = 0; // select default 
            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
            {
                if (IndexForSelectedType == 0)
                {
                    TxnStatus.Add("All");
                    TxnStatus.Add("Open");
                    TxnStatus.Add("Overdue");
                    TxnStatus.Add("Paid");
                }
                // Both features on: the three panel states give the same mapping at different
                // positions. For example, with estimates shown and sales orders collapsed,
                // Invoices sit at 2, so position 2 gets Open and Overdue.
                if (IsSOEnabled && IsEstEnabled)
                {
                    if (!isEstPanelCollopsed && !isSOPanelCollopsed)
                    {
                        if (IndexForSelectedType == 1 || IndexForSelectedType == 2 || IndexForSelectedType == 9 || IndexForSelectedType == 10)
                        {
                            TxnStatus.Add("Open");
                        }
                        else if (IndexForSelectedType == 3 || IndexForSelectedType == 4 || IndexForSelectedType == 5)
                        {
                            TxnStatus.Add("Open");
                            TxnStatus.Add("Overdue");
                        }
                        else if (IndexForSelectedType == 6 || IndexForSelectedType == 7 || IndexForSelectedType == 8)
                        {
                            TxnStatus.Add("Paid");
                        }
                    }
                    else if (isEstPanelCollopsed && isSOPanelCollopsed)
                    {
                        if (IndexForSelectedType == 7 || IndexForSelectedType == 8)
                        {
                            TxnStatus.Add("Open");
                        }
                        else if (IndexForSelectedType == 1 || IndexForSelectedType == 2 || IndexForSelectedType == 3)
                        {
                            TxnStatus.Add("Open");
                            TxnStatus.Add("Overdue");
                        }
                        else if (IndexForSelectedType == 4 || IndexForSelectedType == 5 || IndexForSelectedType == 6)
                        {
                            TxnStatus.Add("Paid");
                        }
                    }
                    else
                    {
                        if (IndexForSelectedType == 1 || IndexForSelectedType == 8 || IndexForSelectedType == 9)
                        {
                            TxnStatus.Add("Open");
                        }
                        else if (IndexForSelectedType == 2 || IndexForSelectedType == 3 || IndexForSelectedType == 4)
                        {
                            TxnStatus.Add("Open");
                            TxnStatus.Add("Overdue");
                        }
                        else if (IndexForSelectedType == 5 || IndexForSelectedType == 6 || IndexForSelectedType == 7)
                        {
                            TxnStatus.Add("Paid");
                        }
                    }
                }
                else if (IsSOEnabled || IsEstEnabled)
                {
                    if (!isEstPanelCollopsed || !isSOPanelCollopsed)
                    {
                        if (IndexForSelectedType == 1 || IndexForSelectedType == 8 || IndexForSelectedType == 9)
                        {
                            TxnStatus.Add("Open");
                        }
                        else if (IndexForSelectedType == 2 || IndexForSelectedType == 3 || IndexForSelectedType == 4)
                        {
                            TxnStatus.Add("Open");
                            TxnStatus.Add("Overdue");
                        }
                        else if (IndexForSelectedType == 5 || IndexForSelectedType == 6 || IndexForSelectedType == 7)
                        {
                            TxnStatus.Add("Paid");
                        }
                    }
                    else
                    {
                        if (IndexForSelectedType == 7 || IndexForSelectedType == 8)
                        {
                            TxnStatus.Add("Open");
                        }
                        else if (IndexForSelectedType == 1 || IndexForSelectedType == 2 || IndexForSelectedType == 3)
                        {
                            TxnStatus.Add("Open");
                            TxnStatus.Add("Overdue");
                        }
                        else if (IndexForSelectedType == 4 || IndexForSelectedType == 5 || IndexForSelectedType == 6)
                        {
                            TxnStatus.Add("Paid");
                        }
                    }
                }
                else
                {
                    if (IndexForSelectedType == 1 || IndexForSelectedType == 2 || IndexForSelectedType == 3)
                    {
                        TxnStatus.Add("Open");
                        TxnStatus.Add("Overdue");
                    }
                    else if (IndexForSelectedType == 4 || IndexForSelectedType == 5 || IndexForSelectedType == 6)
                    {
                        TxnStatus.Add("Paid");
                    }
                    else if (IndexForSelectedType == 7 || IndexForSelectedType == 8)
                    {
                        TxnStatus.Add("Open");
                    }
                }
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
            {
                // Invoice view: positions 0 to 3, All through credit memos, get Open and Overdue;
                // 5, General Journal, gets Open; anything else, such as 4 for Unapplied Payments,
                // gets Paid.
                if (IndexForSelectedType == 0 || IndexForSelectedType == 1 || IndexForSelectedType == 2 || IndexForSelectedType == 3)
                {
                    TxnStatus.Add("Open");
                    TxnStatus.Add("Overdue");
                }
                else if (IndexForSelectedType == 5)
                {
                    TxnStatus.Add("Open");
                }
                else
                {
                    TxnStatus.Add("Paid");
                }
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
            {
                // Each single-purpose view has a one-entry list.
                TxnStatus.Add("Paid");
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_SalesOrder)
            {
                TxnStatus.Add("Open");
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Estimate)
            {
                TxnStatus.Add("Open");
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
            {
                TxnStatus.Add("Overdue");
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_TimeAndExpense)
            {
                TxnStatus.Add("Open");
            }
        }

        /// <summary>
        /// Rebuilds the date list and resets the position to 0, which applies that position's date
        /// filter straight away through IndexForSelectedDateType.
        /// </summary>
        public void SetDateType()
        {
            QBDateType.Clear();
            IndexForSelectedDateType = 0;
            // Received payments, sales receipts and the paid view get a single entry, Last 30
            // days; everything else gets 25 entries in a fixed order that reaches the repository
            // by position.
            if (QBMoneyBarDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_SALESRECEIPT ||
                QBMoneyBarDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT ||
                QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
            {
                QBDateType.Add("Last 30 days");
                return;
            }

            QBDateType.Add("All");
            QBDateType.Add("Last 90 Days");
            QBDateType.Add("Today");
            QBDateType.Add("This Week");
            QBDateType.Add("This Week-to-date");
            QBDateType.Add("This Month");
            QBDateType.Add("This Month-to-date");
            // UK and other companies get the same number of entries in the same places; only
            // Fiscal becomes Financial, so each position means the same in both.
            if (_proxyToQb.IsCountryUK())
            {
                QBDateType.Add("This Financial Quarter");
                QBDateType.Add("This Financial Quarter-to-date");
                QBDateType.Add("This Financial Year");
                QBDateType.Add("This Financial Year-to-date");
            }
            else
            {
                QBDateType.Add("This Fiscal Quarter");
                QBDateType.Add("This Fiscal Quarter-to-date");
                QBDateType.Add("This Fiscal Year");
                QBDateType.Add("This Fiscal Year-to-date");
            }
            QBDateType.Add("Yesterday");
            QBDateType.Add("Last Week");
            QBDateType.Add("Last Week-to-date");
            QBDateType.Add("Last Month");
            QBDateType.Add("Last Month-to-date");

            if (_proxyToQb.IsCountryUK())
            {
                QBDateType.Add("Last Financial Quarter");
                QBDateType.Add("Last Financial Quarter-to-date");
                QBDateType.Add("Last Financial Year");
                QBDateType.Add("Last Financial Year-to-date");
            }
            else
            {
                QBDateType.Add("Last Fiscal Quarter");
                QBDateType.Add("Last Fiscal Quarter-to-date");
                QBDateType.Add("Last Fiscal Year");
                QBDateType.Add("Last Fiscal Year-to-date");
            }
            QBDateType.Add("Next Week");
            QBDateType.Add("Next 4 Weeks");
            QBDateType.Add("Next Month");
            if (_proxyToQb.IsCountryUK())
            {
                QBDateType.Add("Next Financial Quarter");
                QBDateType.Add("Next Financial Year");
            }
            else
            {
                QBDateType.Add("Next Fiscal Quarter");
                QBDateType.Add("Next Fiscal Year");
            }
        }

        /// <summary>
        /// Shows the repository's from and to dates in the current culture's short date pattern,
        /// joined as from - to; with no date filter it shows a single space.
        /// </summary>
        public void SetDateRange()
        {
            if (QBMoneyBarDataRepository.Instance.dateFilter != DateFilter.Filter_By_All)
            {
                string todate = QBMoneyBarDataRepository.Instance.GetToDate().ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                string fromdate = QBMoneyBarDataRepository.Instance.GetFromDate().ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                DateRange = (fromdate + " " + "-" + " " + todate);
            }
            else
            {
                DateRange = " ";
            }
        }

        /// <summary>
        /// Rebuilds the type list for the current view and resets the position to 0. In the
        /// all-transactions view Estimates and Sales Orders are added only when the feature is on
        /// and its panel open, and Time &amp; Expenses only while its panel is open; these entries
        /// shift the positions ChangeSelectedType and ChangeTxnStatus decode.
        /// </summary>
        public void SetType()
        {
            QBTxnType.Clear();
            IndexForSelectedType = 0;
            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.All));
                if (IsEstEnabled && !isEstPanelCollopsed)
                {
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Estimates));
                }
                if (IsSOEnabled && !isSOPanelCollopsed)
                {
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.SalesOrders));
                }
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Invoices));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.StatementCharges));
                // Credit memos are labelled Credit Notes/Refunds for UK companies, matching
                // CreditMemoHeader.
                if (_proxyToQb.IsCountryUK())
                {
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditNotesRefunds));
                }
                else
                {
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditMemosRefunds));
                }
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.UnappliedPayments));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.ReceivedPayments));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.SalesReceipts));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.GeneralJournal));
                // Time & Expenses depends only on its panel state, not on any feature check.
                if (!isTimeAndExpenseCollopsed)
                {
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.TimeAndExpense));
                }
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
            {
                // The invoice list is fixed at six entries, matching positions 0 to 5 in
                // ChangeSelectedType's invoice cases.
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.All));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Invoices));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.StatementCharges));
                if (_proxyToQb.IsCountryUK())
                {
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditNotesRefunds));
                }
                else
                {
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditMemosRefunds));
                }
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.UnappliedPayments));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.GeneralJournal));
            }

            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.All));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Invoices));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.StatementCharges));
                if (_proxyToQb.IsCountryUK())
                {
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditNotesRefunds));
                }
                else
                {
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditMemosRefunds));
                }
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
            {
                // Paid view: All, Received Payments, Sales Receipts, matching positions 0 to 2 in
                // ChangeSelectedType's paid cases.
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.All));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.ReceivedPayments));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.SalesReceipts));

            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_SalesOrder)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.SalesOrders));
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Estimate)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Estimates));
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_TimeAndExpense)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.TimeAndExpense));
            }
        }

        /// <summary>
        /// Enables/Disables batch print items based on current selection
        /// </summary>
        public void EnableBatchPrintItems()
        {
            // Everything starts disabled, so views with no case below, such as Time & Expense, end
            // with no batch print entry enabled.
            IsBatchPrintInvoicesEnabled = false;
            IsBatchPrintCreditMemosEnabled = false;
            IsBatchPrintSalesReceiptEnabled = false;
            IsBatchPrintSalesOrderEnabled = false;

            // All transactions enables each kind that has a checked row; the invoice and overdue
            // views allow only invoices and credit memos, paid only sales receipts, and the sales
            // order view only sales orders.
            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
            {
                if (isBatchPrintInvoicesPresent)
                {
                    IsBatchPrintInvoicesEnabled = true;
                }
                if (isBatchPrintCreditMemosPresent)
                {
                    IsBatchPrintCreditMemosEnabled = true;
                }
                if (isBatchPrintSalesReceiptPresent)
                {
                    IsBatchPrintSalesReceiptEnabled = true;
                }
                if (isBatchPrintSalesOrderPresent)
                {
                    IsBatchPrintSalesOrderEnabled = true;
                }
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
            {
                if (isBatchPrintInvoicesPresent)
                {
                    IsBatchPrintInvoicesEnabled = true;
                }
                if (isBatchPrintCreditMemosPresent)
                {
                    IsBatchPrintCreditMemosEnabled = true;
                }
                IsBatchPrintSalesReceiptEnabled = false;
                IsBatchPrintSalesOrderEnabled = false;
            }

            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
            {
                if (isBatchPrintInvoicesPresent)
                {
                    IsBatchPrintInvoicesEnabled = true;
                }
                if (isBatchPrintCreditMemosPresent)
                {
                    IsBatchPrintCreditMemosEnabled = true;
                }
                IsBatchPrintSalesReceiptEnabled = false;
                IsBatchPrintSalesOrderEnabled = false;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
            {
                IsBatchPrintInvoicesEnabled = false;
                IsBatchPrintCreditMemosEnabled = false;
                if (isBatchPrintSalesReceiptPresent)
                {
                    IsBatchPrintSalesReceiptEnabled = true;
                }
                IsBatchPrintSalesOrderEnabled = false;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_SalesOrder)
            {
                IsBatchPrintInvoicesEnabled = false;
                IsBatchPrintCreditMemosEnabled = false;
                IsBatchPrintSalesReceiptEnabled = false;
                if (isBatchPrintSalesOrderPresent)
                {
                    IsBatchPrintSalesOrderEnabled = true;
                }
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Estimate)
            {
                IsBatchPrintInvoicesEnabled = false;
                IsBatchPrintCreditMemosEnabled = false;
                IsBatchPrintSalesReceiptEnabled = false;
                IsBatchPrintSalesOrderEnabled = false;
            }
        }

        /// <summary>
        /// Adds a note for the selected row's customer name; nothing happens without a selection.
        /// </summary>
        private void NewNotesCommand()
        {
            if (selectedItem != null)
            {
                _proxyToQb.AddNewNotes(selectedItem.Name);
            }
        }

        /// <summary>
        /// Paging is handled by the repository.
        /// </summary>
        private void PreviousCommand()
        {
            QBMoneyBarDataRepository.Instance.ShowPreviousSet();
        }

        private void NextCommand()
        {
            QBMoneyBarDataRepository.Instance.ShowNextSet();
        }

        /// <summary>
        /// Opens the batch email window for the checked rows in the repository's cache list. If a
        /// checked row has an empty Email, or the company email is empty, it first lists the
        /// customers lacking an address in the missing-email dialog, repeating until every checked
        /// row has one and the company email is set, or until the dialog returns false.
        /// </summary>
        private void BatchEmailCommand()
        {
            ProxyToQb proxyToQb = new ProxyToQb();

            // selectedList is a deferred query, so each Any and Count re-reads the cache list and
            // sees addresses the dialog has filled in.
            IEnumerable<QBAllIncomeTransactionEntity> selectedList = QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList.Where(
                x => x.Isselected == true && x.Email == string.Empty);
            // The fast path needs both: no checked row without an address and a non-empty company
            // email.
            if (selectedList.Any() == false && proxyToQb.GetCompanyEmailID() != string.Empty)
            {
                selectedList =
                    QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList.Where(
                        x => x.Isselected == true);
            }
            else
            {
                while (selectedList.Count() != 0 || proxyToQb.GetCompanyEmailID() == string.Empty)
                {
                    // The missing-email list is rebuilt from scratch on every pass.
                    QBMoneyBarDataRepository.Instance.QBMissingEmailIdList.Clear();
                    // This builds one entry per customer name. The IndexOf check is evaluated
                    // lazily as the foreach runs, so it also sees entries added earlier in the
                    // same pass; two invoices for one customer give one entry. A row whose Name
                    // matches no CustomerFullName in the customer list gets CustID 0.
                    foreach (
                        QBMissingEmailIdStructure missingEmailIdStruct in selectedList.Select(qbTransactionEnt => new QBMissingEmailIdStructure
                                                                                                      {
                                                                                                          CustID = QBAllCsutomerDatacollection.Where(X => X.CustomerFullName == qbTransactionEnt.Name).FirstOrDefault()?.RecNum ?? 0,
                                                                                                          CustomerName = qbTransactionEnt.Name,
                                                                                                          EmailId = qbTransactionEnt.Email
                                                                                                      }).Select(missingEmailIdStruct => new { missingEmailIdStruct, indexRecNum = QBMoneyBarDataRepository.Instance.QBMissingEmailIdList.IndexOf(QBMoneyBarDataRepository.Instance.QBMissingEmailIdList.Where(x => x.CustomerName == missingEmailIdStruct.CustomerName).FirstOrDefault()) }).Where(
                                d => d.indexRecNum == -1).Select(d => d.missingEmailIdStruct))
                    {
                        QBMoneyBarDataRepository.Instance.QBMissingEmailIdList.Add(missingEmailIdStruct);
                    }

                    // WindowInteropHelper sets the dialog's owner to the repository's QBParent
                    // handle, so the dialog is modal over that window.
                    MissingEmailID missingEmailIdWin = new MissingEmailID();
                    WindowInteropHelper wndmissingEmailID = new WindowInteropHelper(missingEmailIdWin);
                    wndmissingEmailID.Owner = QBMoneyBarDataRepository.Instance.QBParent;
                    missingEmailIdWin.ShowDialog();
                    // A false DialogResult ends the whole command without opening the batch
                    // window.
                    if (missingEmailIdWin.DialogResult == false)
                    {
                        return;
                    }
                    selectedList =
                        QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList.Where(
                            x => x.Isselected == true && x.Email == string.Empty);
                }
                // After the loop every checked row is taken, not only those that lacked an
                // address.
                selectedList =
                    QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList.Where(
                        x => x.Isselected == true);
            }
            // With no checked rows nothing opens; an exception from the window is written to
            // Trace.
            if (selectedList.Count() != 0)
            {
                try
                {
                    QBMoneyBar1.BatchEmailView batchEmailwin = new QBMoneyBar1.BatchEmailView();
                    WindowInteropHelper wndBatchEmailWindow = new WindowInteropHelper(batchEmailwin);
                    wndBatchEmailWindow.Owner = QBMoneyBarDataRepository.Instance.QBParent;
                    batchEmailwin.ShowDialog();
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.ToString());
                }
            }
        }

        /// <summary>
        /// Takes the TransId of every checked row in the cache list and asks the proxy to mark each
        /// inactive. The ids are gathered first, so the proxy calls run after the cache list has
        /// been walked. This method does not check each row's type.
        /// </summary>
        private void BatchMarkAsInactiveCmd()
        {
            // Prepare list of estimates to be set as Inactive
            List<int> lstEstimates = new List<int>();
            foreach (QBAllIncomeTransactionEntity x in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                if (x != null && x.Isselected)
                {
                    lstEstimates.Add(x.TransId);
                }
            }

            // Change the status of transactions to Inactive
            foreach (int transId in lstEstimates)
            {
                // Each false return shows its own message box, and the loop goes on to the next
                // id.
                if (!_proxyToQb.SetEstimateToInActive(transId))
                {
                    MessageBox.Show("Failed to set estimate as inactive");
                }
            }
        }

        // For A2C
        private void RecievePayementCommand()
        {
            // Passes the selected row's TransId and customer name to the proxy; nothing happens
            // without a selection.
            if (selectedItem != null)
            {
                _proxyToQb.ConvertInvoicetoRecvPayment(selectedItem.TransId, selectedItem.Name);
            }
        }

        /// <summary>
        /// Prints the selected row by type: payments and general journal entries have their own
        /// proxy calls, statement charges open with the print flag, and other types go to
        /// PrintIndividualTransaction with their Type. The tracking event fires even with no
        /// selection.
        /// </summary>
        private void IndividualPrintCommand()
        {
            if (selectedItem != null)
            {
                if (selectedItem.Type == ("Payment"))
                {
                    _proxyToQb.PrintIndividualTransactionRecievePayments(selectedItem.TransId);
                }
                else if ((selectedItem.Type.ToUpper() == ("STMT CHARGE")))
                {
                    // For example, TransId 8 gives
                    // qbw:statement_charges?MasterRecordNumber=8&print=1.
                    var statmentChargecmd = String.Format(kQBCommandOpenStatmentChargeAndPrint, selectedItem.TransId);
                    _proxyToQb.OnExecuteQBCommandQBMoneyBar(statmentChargecmd);
                }
                else if (selectedItem.Type == ("General Journal"))
                {
                    _proxyToQb.PrintIndividualTransactionGeneralJournals(selectedItem.TransId);
                }
                else
                {
                    _proxyToQb.PrintIndividualTransaction(selectedItem.TransId, selectedItem.Type);
                }
            }
            Tracking.TrackEvent(Constant.TrackingCode.IndividualPrint_Clicked);
        }

        /// <summary>
        /// Emails the selected row by TransId; the tracking event fires even with no selection.
        /// </summary>
        private void IndividualEmailCommand()
        {
            if (selectedItem != null)
            {
                _proxyToQb.EmailIndividualTransaction(selectedItem.TransId);
            }
            Tracking.TrackEvent(Constant.TrackingCode.IndividualEmail_Clicked);
        }

        /// <summary>
        /// Rescans the checked rows each time the batch menu opens. Any checked row that is not
        /// Time &amp; Expense enables batch email. Invoice and credit memo presence are tested in
        /// one chain and estimate, sales order and sales receipt in another, so one row can set a
        /// flag in each. EnableBatchPrintItems then applies the view.
        /// </summary>
        private void BatchPrintMenuSelection()
        {
            isBatchPrintInvoicesPresent = false;
            isBatchPrintCreditMemosPresent = false;
            isBatchPrintSalesOrderPresent = false;
            isBatchPrintSalesReceiptPresent = false;

            IsBatchEmailEnabled = false;
            IsMarkAsInactiveEnabled = false;

            // The sales order print entry shows only while sales orders are on.
            if (IsSOEnabled)
            {
                BatchPrintSOVisibility = "Visible";
            }
            else
            {
                BatchPrintSOVisibility = "Collapsed";
            }

            foreach (QBAllIncomeTransactionEntity eachTxn in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                // Unchecked rows are skipped, so the flags describe only the current checks.
                if (eachTxn.Isselected)
                {
                    // Should disable email option if selected transaction is time & expense 
                    if (eachTxn.IsTimeAndExpense == false)
                    {
                        IsBatchEmailEnabled = true;
                    }
                    // For batch print of Invoices and Credit Memos
                    if (eachTxn.IsInvoice)
                    {
                        isBatchPrintInvoicesPresent = true;
                    }
                    else if (eachTxn.IsCreditMemo)
                    {
                        isBatchPrintCreditMemosPresent = true;
                    }
                    if (eachTxn.IsEstimate)
                    {
                        IsMarkAsInactiveEnabled = true;
                    }
                    else if (eachTxn.IsSalesOrder)
                    {
                        isBatchPrintSalesOrderPresent = true;
                    }
                    else if (eachTxn.IsSalesReceipt)
                    {
                        isBatchPrintSalesReceiptPresent = true;
                    }
                }
            }
            EnableBatchPrintItems();
            Tracking.TrackEvent(Constant.TrackingCode.BatchActionButton_Clicked);
        }

        // Batch Print of Invoices
        private void BatchPrintCommandInvoices()
        {
            // Joins the checked invoices' TransIds, each followed by %, so ids 12 and 40 give
            // 12%40%, and passes that with code 0. The credit memo, sales order and sales receipt
            // methods below do the same with codes 1, 2 and 3.
            short invoiceIdCSV = 0;
            string allInvCSV = string.Empty;
            foreach (QBAllIncomeTransactionEntity eachTxn in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                if (eachTxn.IsInvoice)
                {
                    if (eachTxn.Isselected)
                    {
                        allInvCSV = allInvCSV + eachTxn.TransId.ToString() + "%";
                    }
                }
            }
            _proxyToQb.BatchPrintTransaction(allInvCSV, invoiceIdCSV);
            Tracking.TrackEvent(Constant.TrackingCode.BatchActionInvoiceButton_Clicked);
        }

        // Batch Print of Credit memos
        private void BatchPrintCommandCreditMemos()
        {
            // Code 1 with the checked credit memos.
            short cmidCSV = 1;
            string allcmCSV = string.Empty;
            foreach (QBAllIncomeTransactionEntity eachTxn in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                if (eachTxn.IsCreditMemo)
                {
                    if (eachTxn.Isselected)
                    {
                        allcmCSV = allcmCSV + eachTxn.TransId.ToString() + "%";
                    }
                }
            }
            _proxyToQb.BatchPrintTransaction(allcmCSV, cmidCSV);
            Tracking.TrackEvent(Constant.TrackingCode.BatchActionCreditMemoButton_Clicked);
        }

        // Batch Print of Sales Orders
        private void BatchPrintCommandSalesOrder()
        {
            // Code 2 with the checked sales orders.
            short salesOrderIdCSV = 2;
            string allSOsCSV = string.Empty;
            foreach (QBAllIncomeTransactionEntity eachTxn in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                if (eachTxn.IsSalesOrder)
                {
                    if (eachTxn.Isselected)
                    {
                        allSOsCSV = allSOsCSV + eachTxn.TransId.ToString() + "%";
                    }
                }
            }
            _proxyToQb.BatchPrintTransaction(allSOsCSV, salesOrderIdCSV);
            Tracking.TrackEvent(Constant.TrackingCode.BatchActionSalesOrderButton_Clicked);
        }

        // Batch Print of Sales Receipt
        private void BatchPrintCommandSalesReceipt()
        {
            string allSrCSV = string.Empty;
            // Code 3 with the checked sales receipts.
            short srIdCSV = 3;
            foreach (QBAllIncomeTransactionEntity eachTxn in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                if (eachTxn.IsSalesReceipt)
                {
                    if (eachTxn.Isselected)
                    {
                        allSrCSV = allSrCSV + eachTxn.TransId.ToString() + "%";
                    }
                }
            }
            _proxyToQb.BatchPrintTransaction(allSrCSV, srIdCSV);
            Tracking.TrackEvent(Constant.TrackingCode.BatchActionSalesReceiptButton_Clicked);
        }

        /// <summary>
        /// Converts only sales orders and estimates, matched on the exact Type text; other rows do
        /// nothing. The tracking event fires in every case.
        /// </summary>
        private void CreateInvoiceCommand()
        {
            if (selectedItem != null)
            {
                if (selectedItem.Type == ("Sales Order"))
                {
                    _proxyToQb.ConvertSalesOrderToInvoice(selectedItem.TransId);
                }
                else if (selectedItem.Type == ("Estimate"))
                {
                    _proxyToQb.ConvertEstimateToInvoice(selectedItem.TransId);
                }
            }
            Tracking.TrackEvent(Constant.TrackingCode.CreateInvoice_Clicked);
        }

        /// <summary>
        /// true takes the Choose Billables path, false the Create Invoice path; the proxy receives
        /// the row's customer name, not its TransId.
        /// </summary>
        private void ConvertTimeAndExpenseToInvoiceCommand(bool isChooseBillables)
        {
            if (selectedItem != null)
            {
                _proxyToQb.ConvertTimeAndExpenseToInvoice(selectedItem.Name, isChooseBillables);
            }
        }

        #endregion Implementation of Command

        #region Income Tracker XML to C# Object
        /// <summary>
        /// Rebuilds the customer combo list from XML, keeping an All entry at position 0. Each
        /// AllCustomerName element under AllCustomerData then becomes an entry. There is no try
        /// block here, so a missing child element or a non-numeric RecNum, ParentID or SubLevel
        /// throws to the caller after the earlier entries were added.
        /// </summary>
        public string AllCustomerNameXML
        {
            get { return _allCustomerNameXML; }
            set
            {
                _allCustomerNameXML = value;

                // A null assignment stores null and leaves the list as it is.
                if (_allCustomerNameXML != null)
                {
                    // With entries present, all but the first are removed and the customer
                    // position reset; an empty list instead gets a new All entry with RecNum 0.
                    if (QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList.Count != 0)
                    {
                        while (QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList.Count != 1)
                        {
                            QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList.RemoveAt(1);
                        }
                        SetCustomerComboBoxIndex();
                    }
                    else
                    {
                        QBAllCustomerNameEntity entity = new QBAllCustomerNameEntity
                        {
                            CustomerName = "All",
                            CustomerFullName = "All",
                            EmailId = "",
                            RecNum = 0,
                            ParentId = 0,
                            Sublevel = 0,
                            PhoneNumber="",
                        };

                        QBMoneyBarDataRepository.Instance.AddAllCustomerData(entity);
                    }

                    // Element names are read with Element(...).Value, so each must be present on
                    // every entry.
                    XDocument loadedData = XDocument.Parse(_allCustomerNameXML);
                    foreach (var datacollection in loadedData.Descendants("AllCustomerData"))
                    {
                        foreach (var entity in datacollection.Descendants("AllCustomerName"))
                        {
                            QBAllCustomerNameEntity qbAllCustomerNameEntityobject = new QBAllCustomerNameEntity
                            {
                                CustomerName = entity.Element("QBCustomerName").Value,
                                CustomerFullName = entity.Element("QBCustomerFullName").Value,
                                CustomerSalutation = entity.Element("QBCustomerSalutation").Value,
                                CustomerFirstName = entity.Element("QBCustomerFirstName").Value,
                                CustomerMiName = entity.Element("QBCustomerMiName").Value,
                                CustomerLastName = entity.Element("QBCustomerLastName").Value,
                                EmailId = entity.Element("EmailId").Value,
                                RecNum = Convert.ToInt32(entity.Element("RecNum").Value),
                                ParentId = Convert.ToInt32(entity.Element("ParentID").Value),
                                Sublevel = Convert.ToInt32(entity.Element("SubLevel").Value),
                                PhoneNumber = entity.Element("PhoneNumber").Value,
                            };
                            QBMoneyBarDataRepository.Instance.AddAllCustomerData(qbAllCustomerNameEntityobject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the XML that AddUpdateDeleteCustomerName reads, so it must be set before that
        /// call.
        /// </summary>
        public string AddUpdateDeleteCustomerXml
        {
            get { return _addUpdateDeleteCustomerNameXML; }
            set { _addUpdateDeleteCustomerNameXML = value; }
        }

        /// <summary>
        /// Parses AddUpdateDeleteCustomerXml with the same element names as AllCustomerNameXML and
        /// applies Operation to each entry. Null or empty XML does nothing. Any parse or conversion
        /// error is traced and stops the loop, keeping the entries already applied.
        /// </summary>
        public void AddUpdateDeleteCustomerName(int Operation)
        {
            try
            {
                if (!string.IsNullOrEmpty(AddUpdateDeleteCustomerXml))
                {
                    XDocument loadedData = XDocument.Parse(AddUpdateDeleteCustomerXml);

                    foreach (var datacollection in loadedData.Descendants("AllCustomerData"))
                    {
                        foreach (var entity in datacollection.Descendants("AllCustomerName"))
                        {
                            QBAllCustomerNameEntity qbAllCustomerNameEntityobject = new QBAllCustomerNameEntity
                                                                                            {
                                                                                                CustomerName =
                                                                                                    entity.Element(
                                                                                                        "QBCustomerName").
                                                                                                        Value,
                                                                                                CustomerFullName =
                                                                                                    entity.Element(
                                                                                                        "QBCustomerFullName")
                                                                                                        .Value,
                                                                                                CustomerSalutation =
                                                                                                    entity.Element(
                                                                                                        "QBCustomerSalutation")
                                                                                                        .Value,
                                                                                                CustomerFirstName =
                                                                                                    entity.Element(
                                                                                                        "QBCustomerFirstName")
                                                                                                        .Value,
                                                                                                CustomerMiName =
                                                                                                    entity.Element(
                                                                                                        "QBCustomerMiName")
                                                                                                        .Value,
                                                                                                CustomerLastName =
                                                                                                    entity.Element(
                                                                                                        "QBCustomerLastName")
                                                                                                        .Value,
                                                                                                EmailId =
                                                                                                    entity.Element(
                                                                                                        "EmailId")
                                                                                                        .Value,
                                                                                                RecNum =
                                                                                                    Convert.ToInt32(
                                                                                                        entity.Element(
                                                                                                            "RecNum").
                                                                                                            Value),
                                                                                                ParentId =
                                                                                                    Convert.ToInt32(
                                                                                                        entity.Element(
                                                                                                            "ParentID")
                                                                                                            .Value),
                                                                                                Sublevel =
                                                                                                    Convert.ToInt32(
                                                                                                        entity.Element(
                                                                                                            "SubLevel").
                                                                                                            Value),
                                                                                                PhoneNumber = entity.Element("PhoneNumber").Value,
                                                                                            };

                            // The same operation applies to every entry in the XML.
                            switch ((CustomerOperation)Operation)
                            {
                                case CustomerOperation.Add:
                                    QBMoneyBarDataRepository.Instance.AddCustomerData(qbAllCustomerNameEntityobject);
                                    break;

                                case CustomerOperation.Update:
                                    QBMoneyBarDataRepository.Instance.UpdateCustomerData(qbAllCustomerNameEntityobject);
                                    break;

                                case CustomerOperation.Delete:
                                    QBMoneyBarDataRepository.Instance.DeleteCustomerData(qbAllCustomerNameEntityobject);
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                TraceMessage.Error("Exception in AddUpdateDeleteCustomerName function." + exp.Message);
            }
        }

        /// <summary>
        /// Removes every Time &amp; Expense row from the repository's full transaction list. Rows
        /// are collected first and removed afterwards, because removing from a List while foreach
        /// walks it throws InvalidOperationException.
        /// </summary>
        public void ClearTimeAndExpenseDatainIncomeTracker()
        {
            List<QBAllIncomeTransactionEntity> removeList = new List<QBAllIncomeTransactionEntity>();
            foreach (QBAllIncomeTransactionEntity entity in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList)
            {
                if (entity.IsTimeAndExpense)
                {
                    removeList.Add(entity);
                }
            }
            if (removeList.Any())
            {
                QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList.RemoveAll(e => removeList.Contains(e));
            }
        }

        /// <summary>
        /// Adds one transaction for each QBAllTxnData element under AllTxnList through
        /// AddAllTxnData; it appends, and does not clear existing rows. Every row is marked active,
        /// receivable and not fully invoiced. A null or malformed string throws in XDocument.Parse,
        /// is traced and is not rethrown.
        /// </summary>
        public string MoneyBarXML
        {
            get { return _QBMoneyBarXML; }
            set
            {
                try
                {
                    _QBMoneyBarXML = value;

                    // The raw XML is stored before parsing, so the getter returns it even when
                    // parsing fails.
                    XDocument loadedData = XDocument.Parse(_QBMoneyBarXML);
                    foreach (var datacollection in loadedData.Descendants("AllTxnList"))
                    {
                        foreach (var entity in datacollection.Descendants("QBAllTxnData"))
                        {
                            // Each amount is the parsed value when TryParse gives one, and
                            // Decimal.Zero when it gives null. Date follows the same rule with
                            // DateTime.MinValue, and DueDate keeps null. NoPost is false only for
                            // the exact text 'false'; 'False', '0' or an empty element all give
                            // true. A missing child element throws NullReferenceException, and a
                            // non-numeric TransactionId throws FormatException. Both end in the
                            // catch below, and the rows added before the failure are kept.
                            QBAllIncomeTransactionEntity QBAllIncomeTransactionEntityobject = new QBAllIncomeTransactionEntity
                            {
                                TransId = Convert.ToInt32(entity.Element("TransactionId").Value),
                                Type = entity.Element("QBTransactionView").Value,
                                Name = entity.Element("QBCustName").Value,
                                Num = entity.Element("DocNum").Value,
                                NoPost = (entity.Element("QBNoPost").Value == "false") ? false : true,
                                Paid = entity.Element("Paid").Value,

                                Total = DecimalConverterUtil.TryParse(entity.Element("QBAmount").Value) ?? Decimal.Zero,
                                AmountDue = DecimalConverterUtil.TryParse(entity.Element("BalanceDue").Value) ?? Decimal.Zero,

                                Date = DateTimeConverterUtil.TryParse(entity.Element("QBTransactionDate").Value) ?? DateTime.MinValue,
                                DueDate = DateTimeConverterUtil.TryParse(entity.Element("QBDueDate").Value),
                                Status = entity.Element("QBStatus").Value,
                                SentStatus = entity.Element("SentStatus").Value,
                                Aging = IntConverter.TryParse(entity.Element("Aging").Value),
                                Memo = entity.Element("Memo").Value,
                                PhoneNumber = entity.Element("PhoneNumber").Value,
                                Email = entity.Element("EmailId").Value,

                                Time = DecimalConverterUtil.TryParse(entity.Element("TimeAmount").Value) ?? Decimal.Zero,
                                Expense = DecimalConverterUtil.TryParse(entity.Element("ExpenseAmount").Value) ?? Decimal.Zero,
                                Mileage = DecimalConverterUtil.TryParse(entity.Element("MileageAmount").Value) ?? Decimal.Zero,
                                Items = DecimalConverterUtil.TryParse(entity.Element("ItemsAmount").Value) ?? Decimal.Zero,

                                IsActive = true,
                                IsAccntRecievable = true,
                                IsFullyInvoiced = false
                            };

                            // Each row goes to the repository as soon as it is built, which is why
                            // a later failure leaves the earlier rows in place.
                            AddAllTxnData(QBAllIncomeTransactionEntityobject);
                        }
                    }
                }
                catch (Exception exp)
                {
                    TraceMessage.Error("Error Occured at Conversion of XmltoIncometracerTransactionobject " + exp.Message);
                    TraceMessage.Error(exp.StackTrace);
                }
            }
        }

        /// <summary>
        /// If filter criteria is maintained then this function rebuilds the list to take care of new entries
        /// </summary>
        public void AddAllTxnData(QBAllIncomeTransactionEntity QBIncomeTransaction)
        {
            // Hands the row to the repository's AddTxnData; the view-model keeps no copy.
            QBMoneyBarDataRepository.Instance.AddTxnData(QBIncomeTransaction);
        }

        #endregion Income Tracker XML to C# Object

        #region Launch New Transactions From Bottom Buttons

        /// <summary>
        /// Bottom-bar launch commands: each sends its no-argument command to the proxy and records
        /// a tracking event; none needs a selected row.
        /// </summary>
        public ICommand LaunchInvoiceForm
        {
            get { return new DelegatedCommand(LaunchInvoiceFormCommand); }
        }

        private void LaunchInvoiceFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewInvoice);
            Tracking.TrackEvent(Constant.TrackingCode.CreateInvoice_Clicked);
        }

        public ICommand LaunchSalesOrderForm
        {
            get { return new DelegatedCommand(LaunchSalesOrderFormCommand); }
        }

        private void LaunchSalesOrderFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewSalesOrder);
            Tracking.TrackEvent(Constant.TrackingCode.CreateSalesOrder_Clicked);
        }

        public ICommand LaunchCashsaleForm
        {
            get { return new DelegatedCommand(LaunchCashsaleFormCommand); }
        }

        private void LaunchCashsaleFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewSalesReceipt);
            Tracking.TrackEvent(Constant.TrackingCode.CreateSalesReceipt_Clicked);
        }

        public ICommand LaunchStateChargesForm
        {
            get { return new DelegatedCommand(LaunchStateChargesFormCommand); }
        }

        private void LaunchStateChargesFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewStatmentChange);
            Tracking.TrackEvent(Constant.TrackingCode.CreateStatementCharges_Clicked);
        }

        public ICommand LaunchApppayForm
        {
            get { return new DelegatedCommand(LaunchApppayFormCommand); }
        }

        private void LaunchApppayFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewReceivePayment);
            Tracking.TrackEvent(Constant.TrackingCode.CreateReceivePayments_Clicked);
        }

        public ICommand LaunchCreditmemoForm
        {
            get { return new DelegatedCommand(LaunchCreditmemoFormCommand); }
        }

        private void LaunchCreditmemoFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewCreditMemo);
            Tracking.TrackEvent(Constant.TrackingCode.CreateCreditMemo_Clicked);
        }

        public ICommand LaunchEstimateForm
        {
            get { return new DelegatedCommand(LaunchEstimateFormCommand); }
        }

        private void LaunchEstimateFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewEstimate);
            Tracking.TrackEvent(Constant.TrackingCode.CreateEstimate_Clicked);
        }

        /// <summary>
        /// The only launch command with a can-execute check, since its handler reads selectedItem.
        /// </summary>
        public ICommand LaunchEditSelectedTrans
        {
            get { return new DelegatedCommand(LaunchEditSelectedTransCommandExecute, MenuItemCommandCanExecute); }
        }

        /// <summary>
        /// Checkbox states in the unbilled popup; the constructor sets them from the saved statuses
        /// and ToggleUnbilledTxn reads them to choose show or hide.
        /// </summary>
        public bool isEstimateCheckboxChecked
        {
            get { return _isEstimateCheckboxChecked; }
            set
            {
                _isEstimateCheckboxChecked = value;
                OnPropertyChanged("isEstimateCheckboxChecked");
            }
        }

        public bool IsSalesOrderCheckboxChecked
        {
            get { return _isSalesOrderCheckBoxChecked; }
            set
            {
                _isSalesOrderCheckBoxChecked = value;
                OnPropertyChanged("IsSalesOrderCheckboxChecked");
            }
        }

        public bool IsTimeExpenseCheckboxChecked
        {
            get { return _isTimeExpenseCheckboxChecked; }
            set
            {
                _isTimeExpenseCheckboxChecked = value;
                OnPropertyChanged("IsTimeExpenseCheckboxChecked");
            }
        }

        public bool HidEstCheckBoxStatus
        {
            get { return true; }
            set
            {
                _hideEstCheckBoxVisibility = value;
                OnPropertyChanged("HidEstCheckBoxStatus");
            }
        }

        public bool ShowEstCheckBoxStatus
        {
            get { return false; }
            set
            {
                _showEstCheckBoxVisibility = value;
                OnPropertyChanged("ShowEstCheckBoxStatus");
            }
        }

        public bool HideSOCheckBoxStatus
        {
            get { return true; }
            set
            {
                _hideSOCheckBoxVisibility = value;
                OnPropertyChanged("HideSOCheckBoxStatus");
            }
        }

        public bool ShowSOCheckBoxStatus
        {
            get { return false; }
            set
            {
                _showSOCheckBoxVisibility = value;
                OnPropertyChanged("ShowSOCheckBoxStatus");
            }
        }

        /// <summary>
        /// Events based on the transaction type of the saelcted transaction
        /// </summary>
        public void LaunchEditSelectedTransCommandExecute()
        {
            // Opens the selected row's form: Type picks a template and TransId fills it, so a
            // Sales Order with TransId 31 sends qbw:salesordermenu?MasterRecordNumber=31. Credit
            // Memo and Credit Note share the credit memo form. Requires a selected row.
            string commandKey = "";
            int editTransactionId = selectedItem.TransId;

            switch (selectedItem.Type)
            {
                case "Invoice":
                    commandKey = String.Format(kQBCommandOpenInvoice, editTransactionId);
                    break;

                case "Estimate":
                    commandKey = String.Format(kQBCommandOpenEstimate, editTransactionId);
                    break;

                case "Sales Order":
                    commandKey = String.Format(kQBCommandOpenSalesOrder, editTransactionId);
                    break;

                case "Payment":
                    commandKey = String.Format(kQBCommandOpenReceivePayment, editTransactionId);
                    break;

                case "Sales Receipt":
                    commandKey = String.Format(kQBCommandOpenSalesReceipt, editTransactionId);
                    break;

                case "Credit Memo":
                case "Credit Note":
                    commandKey = String.Format(kQBCommandOpenCreditMemo, editTransactionId);
                    break;

                case "Stmt Charge":
                    commandKey = String.Format(kQBCommandOpenStatmentChange, editTransactionId);
                    break;

                case "General Journal":
                    commandKey = String.Format(kQBCommandOpenGeneralJournal, editTransactionId);
                    break;

                // Time & Expense rows go to Choose Billables and return without sending a command.
                case "Time & Expense":
                    ConvertTimeAndExpenseToInvoiceCommand(true);
                    return;
            }
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(commandKey);
        }
        #endregion Launch New Transactions From Bottom Buttons

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Virtual counterpart of OnPropertyChanged; only the two menu combo setters call it, so an
        /// override changes only their notifications.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion
        
        /// <summary>
        /// Set once in the constructor to fixed text; plain auto-properties, so later assignments
        /// raise no event.
        /// </summary>
        public string NumberOfUnbilledTimeCosts { get; set; }
        public string UnbilledTimeCostsContent { get; set; }

        /// <summary>
        /// Visibility strings hold the names Visible, Collapsed or Hidden; the constructor and the
        /// show and hide methods write each Enabled and Disabled pair with opposite values.
        /// </summary>
        public string IsSalesOrderCheckBoxVisibility
        {
            get
            {
                return _salesOrderCheckboxVisibility;
            }
            set
            {
                _salesOrderCheckboxVisibility = value;
                OnPropertyChanged("IsSalesOrderCheckBoxVisibility");
            }
        }

        public string IsSalesOrderEnabled
        {
            get
            {
                return _salesOrderVisibility;
            }
            set
            {
                _salesOrderVisibility = value;
                OnPropertyChanged("IsSalesOrderEnabled");
            }
        }
        public bool IsSODisabled
        {
            get { return _isSODisabled; }
            set
            {
                _isSODisabled = value;
                OnPropertyChanged("IsSODisabled");
            }
        }
        public bool IsEstDisabled
        {
            get { return _isEstDisabled; }
            set
            {
                _isEstDisabled = value;
                OnPropertyChanged("IsEstDisabled");
            }

        }
        public bool IsTEDisabled
        {
            get { return _isEstDisabled; }
            set
            {
                _isEstDisabled = value;
                OnPropertyChanged("IsTEDisabled");
            }
        }

        public string IsSalesOrderDisabled
        {
            get
            {
                return _salesOrderVisibility2;
            }
            set
            {
                _salesOrderVisibility2 = value;
                OnPropertyChanged("IsSalesOrderDisabled");
            }
        }

        public string IsTimeAndExpenseCheckBoxVisibility
        {
            get
            {
                return _timeAndExpenseCheckboxVisibility;
            }
            set
            {
                _timeAndExpenseCheckboxVisibility = value;
                OnPropertyChanged("IsTimeAndExpenseCheckBoxVisibility");
            }
        }

        public string IsTimeAndExpenseEnabled
        {
            get
            {
                return _timeAndExpenseEnabled;
            }
            set
            {
                _timeAndExpenseEnabled = value;
                OnPropertyChanged("IsTimeAndExpenseEnabled");
            }
        }

        public string IsTimeAndExpenseDisabled
        {
            get
            {
                return _timeAndExpenseDisabled;
            }
            set
            {
                _timeAndExpenseDisabled = value;
                OnPropertyChanged("IsTimeAndExpenseDisabled");
            }
        }

        public string IsEstimatesCheckBoxVisibility
        {
            get
            {
                return _estimatesCheckBoxVisibility;
            }
            set
            {
                _estimatesCheckBoxVisibility = value;
                OnPropertyChanged("IsEstimatesCheckBoxVisibility");
            }
        }

        public string IsEstimatesEnabled
        {
            get
            {
                return _estimatesVisibility;
            }
            set
            {
                _estimatesVisibility = value;
                OnPropertyChanged("IsEstimatesEnabled");
            }
        }

        public string IsEstimatesDisabled
        {
            get
            {
                return _estimatesVisibility2;
            }
            set
            {
                _estimatesVisibility2 = value;
                OnPropertyChanged("IsEstimatesDisabled");
            }
        }

        /// <summary>
        /// Written only by UnbilledVisibilitySetter, which also takes the Time &amp; Expense panel
        /// into account.
        /// </summary>
        public string IsSOAndEstCollapsed
        {
            get
            {
                return _unbilledLabelVisibility;
            }
            set
            {
                _unbilledLabelVisibility = value;
                OnPropertyChanged("IsSOAndEstCollapsed");
            }
        }
        /// <summary>
        /// Set once in the constructor from the proxy's multi-user check; a plain auto-property, so
        /// it raises no change.
        /// </summary>
        public string IsMultiUserMode { get; set; }

        // For Choosing Transaction status
        public string ConvertToInvoicesSelected
        {
            // These context-menu visibility strings are written by the selectedItem getter and
            // setter as Visible or Collapsed by row type.
            get
            {
                return ConvertToInvoicesCtxtMenuStat;
            }

            set
            {
                ConvertToInvoicesCtxtMenuStat = value;
                OnPropertyChanged("ConvertToInvoicesSelected");
            }
        }

        public string ReceivePaymentSelected
        {
            get
            {
                return ReceivePayCtxtMenuStat;
            }

            set
            {
                ReceivePayCtxtMenuStat = value;
                OnPropertyChanged("ReceivePaymentSelected");
            }
        }

        public string ConvertToSOSelected
        {
            get
            {
                return ConvertToSOCtxtMenuStat;
            }

            set
            {
                ConvertToSOCtxtMenuStat = value;
                OnPropertyChanged("ConvertToSOSelected");
            }
        }

        public string EmailStatementChargesVisibility
        {
            get
            {
                return EmailStatementChargesCtxtMenuVisibility;
            }

            set
            {
                EmailStatementChargesCtxtMenuVisibility = value;
                OnPropertyChanged("EmailStatementChargesVisibility");
            }
        }

        public string UpdateStatusSelected
        {
            get
            {
                return UpdateStatusCtxtMenuStat;
            }

            set
            {
                UpdateStatusCtxtMenuStat = value;
                OnPropertyChanged("UpdateStatusSelected");
            }
        }

        public string CreateTEInvoiceSelected
        {
            get
            {
                return UpdateCreateTEInvoice;
            }

            set
            {
                UpdateCreateTEInvoice = value;
                OnPropertyChanged("CreateTEInvoiceSelected");
            }
        }

        public string ChooseBillableSelected
        {
            get
            {
                return ChooseBillablesSelected;
            }

            set
            {
                ChooseBillablesSelected = value;
                OnPropertyChanged("ChooseBillableSelected");
            }
        }

        /// <summary>
        /// Reads the field that HideBatchEstimateOption writes as Hidden or Visible; assigning
        /// through this property raises the change itself.
        /// </summary>
        public string BatchEstimateEnable
        {
            get
            {
                return BatchEstimateCtxtMenuStat;
            }

            set
            {
                BatchEstimateCtxtMenuStat = value;
                OnPropertyChanged("BatchEstimateEnable");
            }
        }

        public ICommand SkypeCall
        {
            get { return new DelegatedCommand(MakeASkypeCall); }
        }

        /// <summary>
        /// Hands a fixed URI to Process.Start, which asks the shell to open the handler registered
        /// for it; if that throws, the message is shown in a message box.
        /// </summary>
        private void MakeASkypeCall()
        {
            try
            {
                Process.Start(@"skype:exampleagent?call");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error while making skype call: " + ex.Message);
            }
        }
    }
}
