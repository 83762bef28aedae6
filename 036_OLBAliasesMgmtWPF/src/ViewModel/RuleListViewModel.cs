/*
 * Drives the rule list, the rule details dialog and the auto-create rule dialog from one view
 * model built over the shared NewRuleRepository singleton. Two ListCollectionView wrappers sit
 * over the repository's RulesList and AutoCreateRulesList. The commands made in the constructor
 * edit a working copy held in CurrentRuleModel. Save and delete turn that copy into XML, send it
 * through a fresh ProxyQBOLB, and only then update the views. Dialogs are shown modally and
 * guarded by open flags, and the save and cancel paths raise the CanBeClosed flags. Repository
 * PropertyChanged events are relayed as notifications for the header checkboxes and the payee
 * bindings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using OLB_AliasesMgmt.WPF.Model;
using System.Windows.Controls.Primitives;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Xml;
using ManagedCommon.Commands;
using ManagedCommon.ViewModel;
using OLB_AliasesMgmt.WPF.View;
using OLB_AliasesMgmt.WPF.Resources;
using System.Windows.Input;
using System.Collections.ObjectModel;
using OLB_Alias;
using ManagedCommon.Utils.Tracing;
using ManagedCommon.Model;
using System.Windows.Threading;


namespace OLB_AliasesMgmt.WPF.ViewModel
{
    /// <summary>
    /// Shared by three windows: the rule list, the modal details dialog it opens, and the modal
    /// auto-create dialog. They all read and write the same repository lists, so a change made
    /// through one window is seen by the others after a Refresh.
    /// </summary>
    public class RuleListViewModel : QBBaseViewModel
    {
        
        /// <summary>
        /// Backing field of CurrentRuleModel. It holds the working copy being edited in the details
        /// dialog, and is null when no add, edit or delete is under way. Some branches read this
        /// field directly instead of going through the property, but both name the same object.
        /// </summary>
        private RuleModel _ruleModel = null;
        /// <summary>
        /// Backing state of the header checkbox for the rules list. The repository handler rewrites
        /// it directly, without the setter, so the rows are not touched.
        /// </summary>
        private bool _selectAll = false;
        /// <summary>
        /// Starts true, unlike _selectAll, so the header checkbox of the auto-create list begins
        /// checked.
        /// </summary>
        private bool _selectAllAutoRule = true;

        /// <summary>
        /// Guard that stops a second auto-create dialog from opening. The window's Closed handler
        /// and the catch block reset it.
        /// </summary>
        private bool _isAutoRulesWindowOpened = false;
        /// <summary>
        /// Last auto-create dialog created. The create and do-not-create commands close it through
        /// this reference.
        /// </summary>
        private AutoRuleCreationWindow _ruleCreationWnd;
        /// <summary>
        /// Backing field of CanBeClosed. It is false while the details dialog is open with unsaved
        /// work, and save and cancel set it true.
        /// </summary>
        private bool _canBeClosed = false;
        private bool _autoCreateCanBeClosed = false;
        /// <summary>
        /// True while the details dialog is editing an entry of the auto-create list. In that mode
        /// save and cancel write back into AutoCreateRulesList instead of calling the proxy.
        /// </summary>
        private bool _rulesDetailsWindowLaunchedFromAuto = false;
        /// <summary>
        /// Guard so that only one details dialog is open at a time. Add and edit check it before
        /// preparing a working copy.
        /// </summary>
        private bool _isRulesDetailsWindowOpened = false;
        private string _payeeName = null;
        /// <summary>
        /// Name of the rule when editing began. SaveRule compares against it so that the
        /// duplicate-name check is skipped when the name was left unchanged.
        /// </summary>
        string ruleNameBeforeEdit = null;
        /// <summary>
        /// Native owner handle given to the constructor. When it is IntPtr.Zero, the repository's
        /// QBParent handle owns the dialogs instead.
        /// </summary>
        private IntPtr _qbParent = IntPtr.Zero;
        private RuleModel _currentAutoRule=null;
        private bool _doNotAskCheckBox = false;
        /// <summary>
        /// Both selection flags start true. The constructor and each save or delete recompute
        /// IsAnyRuleSelected from the view count, so the value means "the list has rows".
        /// </summary>
        private bool _isAnyRuleSelected = true;
        private bool _isAnyAutoRuleSelected = true;
        /// <summary>
        /// The listed rule (not its clone) that the current operation started from. Cancel from the
        /// auto path puts this object back into its list slot.
        /// </summary>
        private RuleModel _previousRuleModel = null;

        /// <summary>
        /// Backing field of the account filter. Its AccountNameDisplay is compared against the two
        /// resource strings in RuleListFilter.
        /// </summary>
        private FIAccount _selectedFIAccountFilter;

        /// <summary>
        /// Replaced with a new ProxyQBOLB before almost every call, so it holds only the proxy used
        /// most recently.
        /// </summary>
        internal ProxyQBOLB ProxyToQb { get; set; }

        /// <summary>
        /// Every access returns the singleton, so all instances of this view model share the same
        /// lists and the same events.
        /// </summary>
        public NewRuleRepository RuleRepositoryInstance
        {
            get { return NewRuleRepository.Instance; }
        }

        #region Command Definitions
        /// <summary>
        /// Public command fields assigned once in the constructor. The read-only properties near
        /// the end of the class expose them to bindings.
        /// </summary>
        public ICommand ILaunchAddRuleCommand;
        public ICommand ILaunchEditRuleCommand;
        public ICommand ILaunchDeleteRuleCommand;
        public ICommand ILaunchBulkDeleteRuleCommand;
        public ICommand ILaunchAutoRuleDeleteRuleCommand;
        public ICommand ILaunchAutoRuleSelectedDeleteRuleCommand;
        public ICommand ILaunchSaveRuleCommand;
        public ICommand ILaunchCancelRuleCommand;
        public ICommand ILaunchAddConditionCommand;
        public ICommand ILaunchRemoveConditionCommand;
        public ICommand ILaunchAutoCreateRuleCommand;
        public ICommand ILaunchDoNotCreateRuleCommand;
        public ICommand ILaunchEditAutoRuleCommand;
        /// <summary>
        /// Created lazily by the HelpCommand getter, not in the constructor.
        /// </summary>
        ICommand _helpCommand;
        #endregion

        /// <summary>
        /// Filter choices for the account dropdown. Index 0 is always the all-accounts entry and
        /// index 1 the none entry, added by PopulateFilterOptions.
        /// </summary>
        ObservableCollection<FIAccount> _fiAccountsOptions;
        /// <summary>
        /// Re-entrancy guard for the SelectedComboItem setter. Raising the ActionItems notification
        /// inside the setter can make the combo box write the property again.
        /// </summary>
        bool IsInSelectingComboItem = false;
        string _selectedComboItem = null;
        /// <summary>
        /// These strings fill the row action combo boxes. The setters also match the chosen value
        /// against them, so changing one changes both the label and the dispatch. The padding in
        /// the first one is part of the compared value.
        /// </summary>
        public static string _selectActionString = "Select      ";
        public static string _editRuleActionString = "Edit Rule";
        public static string _deleteActionString = "Delete Rule";

        /// <summary>
        /// Re-entrancy guard for SelectedAutoRuleComboItem, the same pattern as
        /// IsInSelectingComboItem.
        /// </summary>
        bool IsInSelectingAutoRuleComboItem = false;
        string _selectedAutoRuleComboItem = null;
        public static string _ignoreActionString = "Ignore Rule";

        /// <summary>
        /// The setup order matters. The filter options must exist before SelectedFIAccountFilter is
        /// set, and the view must exist before the setter calls Refresh on it. The Filter predicate
        /// is attached last.
        /// </summary>
        public RuleListViewModel(IntPtr qbParent) : base()
        {
            _qbParent = qbParent;
            RulesListView = new ListCollectionView(RuleRepositoryInstance.RulesList);
            // AutoCreateRulesListView stays null when the repository has no auto-create list.
            // SaveRule checks for null before using it.
            if (RuleRepositoryInstance.AutoCreateRulesList != null)
            {
                AutoCreateRulesListView = new ListCollectionView(RuleRepositoryInstance.AutoCreateRulesList);
            }
            // to populate filter options for "Rules For: Account Name" dropdown.
            PopulateFilterOptions(RuleRepositoryInstance.FIAccountList);
            // FIAccountOptions[0] is the all-accounts entry, so the list starts unfiltered.
            // Setting it here runs the setter's Refresh before any Filter is assigned.
            SelectedFIAccountFilter = FIAccountOptions[0];            //all Accounts selected here
            // From here on, every Refresh runs RuleListFilter on each row, so changing the filter
            // only needs a Refresh.
            RulesListView.Filter = new Predicate<object>(RuleListFilter);
            ILaunchAddRuleCommand = new DelegateCommand<object>(OnLaunchAddRuleCommandExecuted, OnLaunchAddRuleCommandCanExecute);
            ILaunchEditRuleCommand = new DelegateCommand<object>(OnLaunchEditRuleCommandExecuted, OnLaunchEditRuleCommandCanExecute);
            ILaunchDeleteRuleCommand = new DelegateCommand<object>(OnLaunchDeleteRuleCommandExecuted, OnLaunchDeleteRuleCommandCanExecute);
            ILaunchBulkDeleteRuleCommand = new DelegateCommand<object>(OnLaunchBulkDeleteRuleCommandExecuted, OnLaunchBulkDeleteRuleCommandCanExecute);
            ILaunchAutoRuleDeleteRuleCommand = new DelegateCommand<object>(OnLaunchAutoRuleDeleteRuleCommandExecuted, OnLaunchAutoRuleDeleteRuleCommandCanExecute);
            ILaunchAutoRuleSelectedDeleteRuleCommand = new DelegateCommand<object>(OnLaunchAutoRuleSelectedDeleteRuleCommandExecuted, OnLaunchAutoRuleSelectedDeleteRuleCommandCanExecute);
            ILaunchSaveRuleCommand = new DelegateCommand<object>(OnLaunchSaveRuleCommandExecuted, OnLaunchSaveRuleCommandCanExecute);
            // The commands below get no CanExecute delegate, so, assuming the usual behaviour of
            // DelegateCommand, they are always enabled.
            ILaunchCancelRuleCommand = new DelegateCommand<object>(OnLaunchCancelRuleCommandExecuted);
            ILaunchAddConditionCommand = new DelegateCommand<object>(OnLaunchPlusButtonCommandExecuted);
            ILaunchRemoveConditionCommand = new DelegateCommand<object>(OnLaunchMinusButtonCommandExecuted);
            ILaunchAutoCreateRuleCommand = new DelegateCommand<object>(OnLaunchAutoCreateRuleCommandExecuted);
            ILaunchDoNotCreateRuleCommand = new DelegateCommand<object>(OnLaunchDoNotAutoCreateRuleCommandExecuted);
            ILaunchEditAutoRuleCommand = new DelegateCommand<object>(OnLaunchEditAutoRuleCommand);

            // Makes the first row current so the edit and delete commands have a target right
            // away. The count check then sets the selection flag to match.
            RulesListView.MoveCurrentToFirst();
            if (RulesListView.Count > 0)
            {
                IsAnyRuleSelected = true;
            }
            else
            {
                IsAnyRuleSelected = false;
            }
            
            // Each handler is removed before it is added, so this object registers each handler on
            // the singleton exactly once.
            RuleRepositoryInstance.PropertyChanged -= RuleRepositoryInstance_PropertyChanged;
            RuleRepositoryInstance.PropertyChanged += RuleRepositoryInstance_PropertyChanged;
            RuleRepositoryInstance.PropertyChanged -= AutoRuleRepositoryInstance_PropertyChanged;
            RuleRepositoryInstance.PropertyChanged += AutoRuleRepositoryInstance_PropertyChanged;


        }

        /// <summary>
        /// Setting it pushes the value to every rule in the full RulesList, including rows hidden
        /// by the filter. Each row change can raise SelectAllInModel, which the repository handler
        /// turns back into a recount.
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
                foreach (RuleModel rule in NewRuleRepository.Instance.RulesList)
                {
                    rule.RuleSelectCheckBox = value;
                }
                NotifyPropertyChanged("SelectAll");
            }
        }

        /// <summary>
        /// The same pattern as SelectAll, applied to the AutoRuleSelectCheckBox of every entry in
        /// AutoCreateRulesList.
        /// </summary>
        public bool SelectAllAutoRule
        {
            get
            {
                return _selectAllAutoRule;
            }
            set
            {
                _selectAllAutoRule = value;
                foreach (RuleModel rule in NewRuleRepository.Instance.AutoCreateRulesList)
                {
                    rule.AutoRuleSelectCheckBox = value;
                }
                NotifyPropertyChanged("SelectAllAutoRule");
            }
        }

        /// <summary>
        /// Opens the auto-create dialog modally, and only when it is not already open. The flag is
        /// set before ShowDialog because ShowDialog blocks until the window closes.
        /// </summary>
        public void LaunchAutoCreateRuleWindow()
        {
            try
            {
                if (!_isAutoRulesWindowOpened)
                {
                    _isAutoRulesWindowOpened = true;
                    AutoCreateCanBeClosed = false;
                    _ruleCreationWnd = new AutoRuleCreationWindow(this);
                    // The owner is set through WindowInteropHelper because the parent is a native
                    // window handle, not a WPF Window. This keeps the dialog above that window.
                    if (_qbParent != IntPtr.Zero)
                    {
                        var wih = new WindowInteropHelper(_ruleCreationWnd);
                        wih.Owner = _qbParent;
                    }
                    else
                    {
                        var wih = new WindowInteropHelper(_ruleCreationWnd);
                        wih.Owner = NewRuleRepository.Instance.QBParent;
                    }
                    // The Closed handler clears the guard whether the dialog closes through a
                    // command or through the window frame.
                    _ruleCreationWnd.Closed += (s, e) => { _isAutoRulesWindowOpened = false; };
                    _ruleCreationWnd.ShowDialog();
                }
            }
            catch (Exception e)
            {
                // If construction or ShowDialog throws, the error is logged and the guard is
                // cleared so the dialog can be opened again later.
                TraceMessage.Error("Exception ocurred while launching auto rule create window:" + e);
                _isAutoRulesWindowOpened = false;
            }
        }

        public void RefreshAutoCreateRulesListView()
        {
            AutoCreateRulesListView.Refresh();
        }

        /// <summary>
        /// Recomputes the header checkbox after a row checkbox changes. It writes _selectAll
        /// directly because the SelectAll setter would push the value back onto every row. For
        /// example, with three rules of which one is unchecked, foundUnChecked becomes true and the
        /// header shows unchecked. An empty list leaves it checked.
        /// </summary>
        private void RuleRepositoryInstance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.CompareTo("SelectAllInModel")==0)
            {
                bool foundUnChecked = false;
                foreach (RuleModel rule in RuleRepositoryInstance.RulesList)
                {
                    if (!rule.RuleSelectCheckBox)
                    {
                        foundUnChecked = true;
                        break;
                    }
                }
                if (foundUnChecked)
                {
                    _selectAll = false;
                }
                else
                {
                    _selectAll = true;
                }
                NotifyPropertyChanged("SelectAll");
                return;
            }

            // Relays repository notifications under the same property names, because this view
            // model re-exposes PayeeSourceList and PayeeNameItem as pass-through properties.
            if (e.PropertyName.CompareTo("PayeeSourceList") == 0)
            {
                NotifyPropertyChanged("PayeeSourceList");
                return;
            }

            if (e.PropertyName.CompareTo("PayeeNameItem")==0)
            {
                NotifyPropertyChanged("PayeeNameItem");
            }
        }
        /// <summary>
        /// Same recount as the rules handler, but over AutoCreateRulesList and
        /// AutoRuleSelectCheckBox. Only the SelectAllInAutoRuleModel name is handled here.
        /// </summary>
        private void AutoRuleRepositoryInstance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.CompareTo("SelectAllInAutoRuleModel") == 0)
            {
                bool foundUnChecked = false;
                foreach (RuleModel rule in RuleRepositoryInstance.AutoCreateRulesList)
                {
                    if (!rule.AutoRuleSelectCheckBox)
                    {
                        foundUnChecked = true;
                        break;
                    }
                }
                if (foundUnChecked)
                {
                    _selectAllAutoRule = false;
                }
                else
                {
                    _selectAllAutoRule = true;
                }
                NotifyPropertyChanged("SelectAllAutoRule");

            }
        }
        
        /// <summary>
        /// Set false when the details dialog opens, and true by a successful save, by the auto-path
        /// save and by cancel. Every change is announced so the window can react to it.
        /// </summary>
        public bool CanBeClosed
        {
            get
            {
                    return _canBeClosed;
            }
            set
            {
                _canBeClosed = value;
                NotifyPropertyChanged("CanBeClosed");
            }
        }

        /// <summary>
        /// Set false when the auto-create dialog opens, and set true before that dialog is closed
        /// by the create and do-not-create commands.
        /// </summary>
        public bool AutoCreateCanBeClosed
        {
            get
            {
                return _autoCreateCanBeClosed;
            }
            set
            {
                _autoCreateCanBeClosed = value;
                NotifyPropertyChanged("AutoCreateCanBeClosed");
            }
        }
        

        /// <summary>
        /// Set by OnLaunchEditAutoRuleCommand. Cleared again by save and cancel after they have
        /// used it to choose the auto-list path.
        /// </summary>
        public bool RulesDetailsWindowLaunchedFromAuto
        {
            get
            {
                return _rulesDetailsWindowLaunchedFromAuto;
            }
            set
            {
                _rulesDetailsWindowLaunchedFromAuto = value;
                NotifyPropertyChanged("RulesDetailsWindowLaunchedFromAuto");

            }
        }

        /// <summary>
        /// Runs two phases. First it checks that the account and name data coming from the proxy
        /// contain only valid XML characters, and shows a message and stops if not. Then it opens
        /// the details dialog modally under the same kind of guard that the auto-create dialog
        /// uses.
        /// </summary>
        public void LaunchRulesDetailsWindow()
        {
            try
            {
                string[] nonPrintableCharIn = { "" };

                // Checks account names before the names table, and stops at the first failure
                // after showing the message.
                if (!CheckAccountNamesForSpecialChars())
                {
                    NewRuleRepository.Instance.ShowMessageBoxNonPrintableCharactersInQBNames(ref nonPrintableCharIn);
                    return;
                }
                DataView names = null;
                // A null result from GetQBNames is handled the same way as invalid characters, and
                // the dialog does not open.
                if (NewRuleRepository.Instance.GetQBNames(ref names) == null)
                {
                    NewRuleRepository.Instance.ShowMessageBoxNonPrintableCharactersInQBNames(ref nonPrintableCharIn);
                    return;
                }
            }
            catch (Exception e)
            {
            }
            
            try
            {
                if (!_isRulesDetailsWindowOpened)
                {
                    _isRulesDetailsWindowOpened = true;
                    // Reset here so that a window reading this flag will not close until save or
                    // cancel sets it again.
                    CanBeClosed = false;
                    RulesDetailsWindow rulesDetailsWindow = new RulesDetailsWindow(this);
                    if (_qbParent != IntPtr.Zero)
                    {
                        var wih = new WindowInteropHelper(rulesDetailsWindow);
                        wih.Owner = _qbParent;
                    }
                    else
                    {
                        var wih = new WindowInteropHelper(rulesDetailsWindow);
                        wih.Owner = NewRuleRepository.Instance.QBParent;
                    }
                    rulesDetailsWindow.Closed += (s, e) => { _isRulesDetailsWindowOpened = false; };
                    // Static repository flag set just before the blocking ShowDialog, so it is
                    // already set while the dialog loads.
                    NewRuleRepository.isEditRuleLaunching = true;
                    rulesDetailsWindow.ShowDialog();
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception ocurred while launching Rules details window:" + e);
                _isRulesDetailsWindowOpened = false;
            }
        }

        /// <summary>
        /// Asks the proxy for the account list as one string and keeps only the characters that
        /// XmlConvert.IsXmlChar accepts. If any were dropped, the lengths differ and it returns
        /// false. For example, a 20-character reply with one control character filters to 19
        /// characters and gives false.
        /// </summary>
        private bool CheckAccountNamesForSpecialChars()
        {
            bool result = true;
            string requestType = "GetQBAccounts";
            string requestData = string.Empty;

            // create Api Generic Request with the values and send to QB
            ProxyQBOLB proxyToQB = new ProxyQBOLB();
            // requestData is passed by reference: it goes in empty and comes back holding the
            // reply that is then scanned.
            proxyToQB.ExecuteQBCommand(requestType, ref requestData);

            var qbAccountsPrintable =new String(requestData.Where(ch=>XmlConvert.IsXmlChar(ch)).ToArray());

            if (requestData.Length != qbAccountsPrintable.Length)
            {
                return false;
            }

            return result;
        }
        
        #region MVVM Properties

        /// <summary>
        /// Set by the add and edit commands before the dialog opens. SaveRule branches on it, and
        /// Title shows it.
        /// </summary>
        public RuleOperation CurrentRuleOperation { get; set; }

        public string Title
        {
            get
            {
                // Formats the operation value before the resource title, for example "Add" or
                // "Edit" followed by the rule window title text.
                return string.Format("{0} {1}", CurrentRuleOperation, DisplayStringResources.RuleWindowTitle);
            }
        }
        
        /// <summary>
        /// Pass-through to the repository. A null value is ignored so clearing the combo box does
        /// not wipe the stored item. A new item also copies its first column into PayeeName as a
        /// string.
        /// </summary>
        public DataRowView PayeeNameItem
        {
            get
            {
                return NewRuleRepository.Instance.PayeeNameItem;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                if (value != NewRuleRepository.Instance.PayeeNameItem)
                {
                    NewRuleRepository.Instance.PayeeNameItem = value;
                    if (NewRuleRepository.Instance.PayeeNameItem != null)
                    {
                        PayeeName = NewRuleRepository.Instance.PayeeNameItem.Row.ItemArray[0] as String;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the value in the repository and announces it from here, because bindings listen
        /// to this view model.
        /// </summary>
        public string PayeeName
        {
            get
            {
                return NewRuleRepository.Instance.PayeeName;
            }
            set
            {
                NewRuleRepository.Instance.PayeeName = value;
                NotifyPropertyChanged("PayeeName");
            }
        }
       
        public IList PayeeSourceList
        {
            get
            {
                return NewRuleRepository.Instance.PayeeSourceList;
            }
        }        

        /// <summary>
        /// The three label properties return their resource strings in upper case for the details
        /// dialog headings.
        /// </summary>
        public string LabelTextRULENAME
        {
            get
            {
                return DisplayStringResources.AddRule_LabelRuleName.ToUpper();
            }
        }

        public string LabelTextWHEN
        {
            get
            {
                return DisplayStringResources.AddRule_LabelWhen.ToUpper();
            }
        }

        public string LabelTextDOTHIS
        {
            get
            {
                return DisplayStringResources.AddRule_LabelDoThis.ToUpper();
            }
        }
        #endregion

        #region Command Execution Functions
        private bool OnLaunchAddRuleCommandCanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// The special rule, recognised by both its name and the ID "NotApplicable", cannot be
        /// edited. A null current row gives false. Any exception, such as a null RuleName or RuleID
        /// in CompareTo, also gives false.
        /// </summary>
        private bool OnLaunchEditRuleCommandCanExecute(object parameter)
        {
            RuleModel rule = RulesListView.CurrentItem as RuleModel;
            bool result = true;
            try
            {
                if (rule == null)
                {
                    return false;
                }
                
                if (rule.RuleName.CompareTo("Never Automatically Create Rules") == 0
                    && rule.RuleID.CompareTo("NotApplicable") == 0)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return result;
        }

        /// <summary>
        /// Setting a different rule also moves the auto-create view's current item to it and
        /// refreshes the view, so the row selection follows this property.
        /// </summary>
        public RuleModel CurrentAutoRule
        {
            get
            {
                return _currentAutoRule;
            }
            set
            {
                if (value != _currentAutoRule)
                {
                    _currentAutoRule = value;
                    NotifyPropertyChanged("CurrentAutoRule");
                    AutoCreateRulesListView.MoveCurrentTo(value);
                    AutoCreateRulesListView.Refresh();
                    NotifyPropertyChanged("AutoCreateRulesListView");
                }
            }

        }       

        /// <summary>
        /// Edits an auto-create entry through the details dialog. An empty name is replaced on the
        /// listed entry by the placeholder "AutoRule_", which save turns back into empty. The
        /// dialog gets the Clone result, so the listed entry stays unchanged until save writes
        /// fields back.
        /// </summary>
        public void OnLaunchEditAutoRuleCommand(object parameter)
        {
            RulesDetailsWindowLaunchedFromAuto = true;
            // The current row must be a RuleModel here. With no current row, the RuleName access
            // below throws.
            _previousRuleModel = AutoCreateRulesListView.CurrentItem as RuleModel;
            
            if (_previousRuleModel.RuleName == "")
            {
                _previousRuleModel.RuleName = "AutoRule_";
            }
            
            CurrentRuleModel = _previousRuleModel.Clone() as RuleModel;
            
            LaunchRulesDetailsWindow();
        }
        /// <summary>
        /// Does nothing while a details dialog is open. Otherwise it builds a new rule with one
        /// description condition, amount conditions and one default action, then opens the dialog.
        /// </summary>
        private void OnLaunchAddRuleCommandExecuted(object parameter)
        {
            if (!_isRulesDetailsWindowOpened)
            {
                CurrentRuleOperation = RuleOperation.Add;

                // create new ruleModel
                CurrentRuleModel = new RuleModel();

                //initialize with one condition.
                CurrentRuleModel.InitializeDescriptionConditions(null);
                // Each Initialize call receives null here, so the defaults are built instead of
                // being copied from an existing rule.
                CurrentRuleModel.InitializeAmountConditions(null);

                // initialize with one rename Payee action.
                CurrentRuleModel.InitializeActions(null);
                LaunchRulesDetailsWindow();
            }
        }

        /// <summary>
        /// Handles the (+) buttons. The OperationType passed as the command parameter says whether
        /// a condition or an action row was clicked and where that row sits. Parameters of any
        /// other type are ignored.
        /// </summary>
        private void OnLaunchPlusButtonCommandExecuted(object parameter)
        {
            if (CurrentRuleModel == null)
            {
                return;
            }
            // check which (+) button was clicked.
            if (parameter is OperationType)
            {
                OperationType operationType = parameter as OperationType;
                RulePartEnum part = operationType.EnumRulePartType;
                switch (part)
                {
                    case RulePartEnum.Condition:
                        {
                            // if it is (+)condition then add a new contition on that Operation type(ex: amount, description). also show new drop down in the same view.
                            NotifyPropertyChanged("DisablePlusButton");
                            // Description conditions are capped at 10. DisablePlusButton uses the
                            // same limit, so a button left enabled here adds nothing.
                            if (CurrentRuleModel.DescriptionConditionList.Count >= 10)
                            {
                                return;
                            }

                            switch (operationType.EnumRulePartSubType)
                            {
                                case OperationsEnum.Cond_Description:
                                    // The new condition is inserted relative to the row that was
                                    // clicked, taken from IndexInCurrentList.
                                    if (!CurrentRuleModel.AddNewDescriptionCondition(operationType.IndexInCurrentList))
                                    {
                                        MessageBox.Show("Failed to add a new condition", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                    }
                                    break;

                                // Payment and deposit subtypes are accepted but do not change the
                                // rule.
                                case OperationsEnum.Cond_Payment:
                                    break;

                                case OperationsEnum.Cond_Deposits:
                                    break;
                            }
                            NotifyPropertyChanged("DisablePlusButton");
                        }
                        break;

                    case RulePartEnum.Action:
                        {
                            // Actions are capped at two, which DisableActionPlusButton also
                            // enforces. The field _ruleModel is the same object as
                            // CurrentRuleModel.
                            if (_ruleModel.ActionList.Count >= 2)
                            {
                                // Maximum of one action can be added apart from the default rename payee.
                                return;
                            }

                            switch (operationType.EnumRulePartSubType)
                            {
                                case OperationsEnum.Act_Rename:
                                    if (!CurrentRuleModel.AddNewAction(operationType))
                                    {
                                        MessageBox.Show("Failed to add a new condition", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                    }
                                    break;

                                case OperationsEnum.Act_Categorize:
                                    if (!CurrentRuleModel.AddNewAction(operationType))
                                    {
                                        MessageBox.Show("Failed to add a new condition", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                    }
                                    break;
                            }
                            NotifyPropertyChanged("DisableActionPlusButton");
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Handles the (-) buttons. The OperationType parameter gives the part and the index of the
        /// row to remove. Description conditions and actions are the only parts actually changed.
        /// </summary>
        private void OnLaunchMinusButtonCommandExecuted(object parameter)
        {
            if (CurrentRuleModel == null)
            {
                return;
            }
            // check which (-) button was clicked.
            if (parameter is OperationType)
            {
                OperationType operationType = parameter as OperationType;

                switch (operationType.EnumRulePartType)
                {
                    case RulePartEnum.Condition:
                        {
                            // if it is (-)condition then remove a engtity contition on that Operation type(ex: amount, description) 
                            NotifyPropertyChanged("DisablePlusButton");

                            switch (operationType.EnumRulePartSubType)
                            {
                                // For now we will have this functionality only for description conditions.
                                case OperationsEnum.Cond_Description:
                                    {
                                        // At least one description condition always remains. With
                                        // a single row, the click is ignored.
                                        if (CurrentRuleModel.DescriptionConditionList.Count > 1)
                                        {
                                            if (!CurrentRuleModel.RemoveDescriptionCondition(operationType.IndexInCurrentList))
                                            {
                                                MessageBox.Show("Failed to remove current condition", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                            }
                                            else
                                            {
                                                // After a removal, whichever row is now first heads
                                                // the list, so its OR label is hidden. For example,
                                                // removing row 0 of [A, B] leaves B first, and it
                                                // loses its label.
                                                CurrentRuleModel.DescriptionConditionList[0].ShowORLabel = false;
                                            }
                                        }
                                    }
                                    break;

                                case OperationsEnum.Cond_Payment:
                                    break;

                                case OperationsEnum.Cond_Deposits:
                                    break;
                            }

                            NotifyPropertyChanged("DisablePlusButton");
                            break;
                        }

                    case RulePartEnum.Action:
                        {
                            // Removes the action at the clicked index and then re-announces the
                            // action plus button so it can be enabled again below the cap.
                            if (!CurrentRuleModel.RemoveCurrentAction(operationType.IndexInCurrentList))
                            {
                                MessageBox.Show("Failed to remove current condition", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        
                            NotifyPropertyChanged("DisableActionPlusButton");
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Public entry point for starting an edit from outside the command binding. Any exception
        /// is swallowed.
        /// </summary>
        public void LaunchEditRuleWindow()
        {
            try
            {
                OnLaunchEditRuleCommandExecuted(null);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Starts an edit of the current row in the rule list. The special never-create rule is
        /// skipped, and the Clone result is what gets edited.
        /// </summary>
        private void OnLaunchEditRuleCommandExecuted(object parameter)
        {
            if (!_isRulesDetailsWindowOpened)
            {

                CurrentRuleOperation = RuleOperation.Edit;

                _previousRuleModel = RulesListView.CurrentItem as RuleModel;

                if (_previousRuleModel != null && _previousRuleModel.RuleID == "NotApplicable" && _previousRuleModel.RuleName == "Never Automatically Create Rules")
                {
                    return;
                }
                if (_previousRuleModel != null)
                {
                    CurrentRuleModel = _previousRuleModel.Clone() as RuleModel;

                    int index = 0;
                    // Restores the UI flags that editing needs and that a stored rule may lack.
                    // Categorize actions show their minus button and AND label. Each condition row
                    // shows its minus button, rows after the first show OR, and each row's
                    // IndexInCurrentList is set to its position so plus and minus act on the
                    // correct row.
                    for (index = 0; index < CurrentRuleModel.ActionList.Count; index++)
                    {
                        if (CurrentRuleModel.ActionList[index].CategorizeActionSelected)
                        {
                            CurrentRuleModel.ActionList[index].ShowMinusButton = true;
                            CurrentRuleModel.ActionList[index].ShowANDLabel = true;
                        }
                    }
                    for (index = 0; index < CurrentRuleModel.DescriptionConditionList.Count; index++)
                    {
                        CurrentRuleModel.DescriptionConditionList[index].ShowMinusButton = true;
                        if (index > 0)
                        {
                            CurrentRuleModel.DescriptionConditionList[index].ShowORLabel = true;
                        }
                        CurrentRuleModel.DescriptionConditionList[index].CurrentOperationType.IndexInCurrentList = index;
                    }

                    // Recorded before the dialog opens so that SaveRule can tell whether the name
                    // changed.
                    ruleNameBeforeEdit = CurrentRuleModel.RuleName;
                    LaunchRulesDetailsWindow();
                }
            }
        }

        /// <summary>
        /// Enabled when at least one checked rule other than the special one exists. Otherwise it
        /// is enabled for any current row except the special rule. A null current row, or an
        /// exception, gives false.
        /// </summary>
        private bool OnLaunchDeleteRuleCommandCanExecute(object parameter)
        {
            RuleModel rule = RulesListView.CurrentItem as RuleModel;
            bool result = true;
            try
            {
                if (rule == null)
                {
                    return false;
                }
                ObservableCollection<RuleModel> rulesToDelete = new ObservableCollection<RuleModel>(NewRuleRepository.Instance.RulesList.Where(p => p.RuleSelectCheckBox && p.RuleID != "NotApplicable" && p.RuleName != "Never Automatically Create Rules"));
                if (rulesToDelete.Count > 0)
                {
                    return true;
                }
                else
                {
                    if (rule.RuleName.CompareTo("Never Automatically Create Rules") == 0
                        && rule.RuleID.CompareTo("NotApplicable") == 0)
                    {
                        return false;
                    }
                }
                
            }
            catch (Exception e)
            {
                return false;
            }

            return result;
        }

        /// <summary>
        /// The collection starts empty, so the Count check always adds the current row, and this
        /// command deletes that single row. Checked rows are handled by the bulk delete command.
        /// </summary>
        private void OnLaunchDeleteRuleCommandExecuted(object parameter)
        {
            try
            {
                ObservableCollection<RuleModel> rulesToDelete = new ObservableCollection<RuleModel>();
                if (rulesToDelete.Count() == 0)
                {
                    RuleModel rulex = RulesListView.CurrentItem as RuleModel;
                    if (rulex.RuleID == "NotApplicable" && rulex.RuleName == "Never Automatically Create Rules")
                    {
                        return;
                    }
                    rulesToDelete.Add(rulex);
                }
                // The user confirms before anything is sent. Answering No leaves every list
                // untouched.
                if (CustomMessageBox.Show("Do you want to delete selected rule(s)?", "Confirm Delete", MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }

                foreach (RuleModel rule in rulesToDelete)
                {
                    _previousRuleModel = rule;
                    if (_previousRuleModel != null)
                    {
                        CurrentRuleModel = _previousRuleModel.Clone() as RuleModel;
                    }
                    else
                    {
                        return;
                    }

                    // Deletion sends the rule's XML built with the argument true, the same form
                    // the edit path uses.
                    string strXml = CurrentRuleModel.GetUpdatedXmlObject(true);

                    ProxyToQb = new ProxyQBOLB();

                    bool success = false;
                    success = ProxyToQb.DeleteAlias(strXml);

                    // On the first failed delete, the error is shown and the loop stops. Rules
                    // already deleted stay deleted.
                    if (!success)
                    {
                        CustomMessageBox.Show("Tell FenriVex how to handle this rule: select something that renames the transaction.", "Error", MessageBoxButton.OK);
                        return;
                    }

                    if (success)
                    {
                        // Removal by ID follows. The loop counts rows up to and including the
                        // first one whose RuleID matches, and RemoveAt(index - 1) turns that
                        // 1-based count into a position. For example, a match in the third row
                        // gives index 3 and removes position 2.
                        RulesListView.Remove(CurrentRuleModel);
                        int index = 0;
                        foreach (RuleModel info in RulesListView)
                        {
                            index++;
                            if (info.RuleID == CurrentRuleModel.RuleID)
                            {
                                break;
                            }
                        }
                        if (index > 0 && index <= RulesListView.Count)
                        {
                            RulesListView.RemoveAt(index - 1);
                        }
                        RulesListView.Refresh();
                        RulesListView.MoveCurrentToFirst();
                        NotifyPropertyChanged("RulesListView");
                        // Clearing SelectAll also unchecks every remaining row through its setter.
                        SelectAll = false;
                        if (RulesListView.Count > 0)
                        {
                            IsAnyRuleSelected = true;
                        }
                        else
                        {
                            IsAnyRuleSelected = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception deleting rule: " + e);
                CustomMessageBox.Show("Tell FenriVex how to handle this rule: select something that renames the transaction." + e.Message, "Error", MessageBoxButton.OK);
            }
        }
        /// <summary>
        /// Enabled only when some rule is checked and is not the special never-create rule.
        /// </summary>
        private bool OnLaunchBulkDeleteRuleCommandCanExecute(object parameter)
        {
            bool IsFoundCheckedRule = false;
            foreach (RuleModel rule in NewRuleRepository.Instance.RulesList)
            {
                if (rule.RuleSelectCheckBox&& rule.RuleID != "NotApplicable" && rule.RuleName != "Never Automatically Create Rules")
                {
                    IsFoundCheckedRule = true;
                    break;
                }
            }
            return IsFoundCheckedRule;
        }

        private void OnLaunchBulkDeleteRuleCommandExecuted(object parameter)
        {
            try
            {
                // The list of checked rules is captured before the loop because removing rows from
                // the view changes RulesList while it is being walked.
                ObservableCollection<RuleModel> rulesToDelete = new ObservableCollection<RuleModel>(NewRuleRepository.Instance.RulesList.Where(p => p.RuleSelectCheckBox && p.RuleID != "NotApplicable" && p.RuleName != "Never Automatically Create Rules"));
                if (CustomMessageBox.Show("Do you want to delete selected rule(s)?", "Confirm Delete", MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }

                foreach (RuleModel rule in rulesToDelete)
                {
                    // The special rule is already filtered out by the Where clause above, and this
                    // check skips it a second time.
                    if (rule.RuleID == "NotApplicable" && rule.RuleName == "Never Automatically Create Rules")
                    {
                        continue;
                    }
                    _previousRuleModel = rule;
                    if (_previousRuleModel != null)
                    {
                        CurrentRuleModel = _previousRuleModel.Clone() as RuleModel;
                    }
                    else
                    {
                        return;
                    }

                    string strXml = CurrentRuleModel.GetUpdatedXmlObject(true);

                    ProxyToQb = new ProxyQBOLB();

                    bool success = false;
                    success = ProxyToQb.DeleteAlias(strXml);

                    // The loop stops at the first failure. Earlier deletions are not rolled back.
                    if (!success)
                    {
                        CustomMessageBox.Show("Tell FenriVex how to handle this rule: select something that renames the transaction.", "Error", MessageBoxButton.OK);
                        return;
                    }

                    if (success)
                    {
                        RulesListView.Remove(CurrentRuleModel);
                        int index = 0;
                        foreach (RuleModel info in RulesListView)
                        {
                            index++;
                            if (info.RuleID == CurrentRuleModel.RuleID)
                            {
                                break;
                            }
                        }
                        if (index > 0 && index <= RulesListView.Count)
                        {
                            RulesListView.RemoveAt(index - 1);
                        }
                        RulesListView.Refresh();
                        RulesListView.MoveCurrentToFirst();
                        NotifyPropertyChanged("RulesListView");
                        SelectAll = false;
                        if (RulesListView.Count > 0)
                        {
                            IsAnyRuleSelected = true;
                        }
                        else
                        {
                            IsAnyRuleSelected = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception deleting rule: " + e);
                CustomMessageBox.Show("Tell FenriVex how to handle this rule: select something that renames the transaction." + e.Message, "Error", MessageBoxButton.OK);

            }
        }

        private bool OnLaunchAutoRuleDeleteRuleCommandCanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Removes every checked entry from the auto-create view only. Nothing is sent to the
        /// proxy. Each entry is located by matching RuleDescription, and with duplicate
        /// descriptions the first match is removed.
        /// </summary>
        private void OnLaunchAutoRuleDeleteRuleCommandExecuted(object parameter)
        {
            ObservableCollection<RuleModel> rulesToDelete = new ObservableCollection<RuleModel>(RuleRepositoryInstance.AutoCreateRulesList.Where(p => p.AutoRuleSelectCheckBox));
            foreach (RuleModel rule in rulesToDelete)
            {
                int index = 0;
                foreach (RuleModel info in AutoCreateRulesListView)
                {
                    index++;
                    if (rule.RuleDescription == info.RuleDescription)
                    {
                        break;
                    }
                }
                if (index > 0 && index <= AutoCreateRulesListView.Count)
                {
                    AutoCreateRulesListView.RemoveAt(index - 1);
                }
            }
            // The header checkbox is cleared after the removals, and the selection flag is then
            // recomputed from the remaining count.
            SelectAllAutoRule = false;
            AutoCreateRulesListView.Refresh();
            if (AutoCreateRulesListView.Count > 0)
            {
                IsAnyAutoRuleSelected = true;
            }
            else
            {
                IsAnyAutoRuleSelected = false;
            }

        }

        private bool OnLaunchAutoRuleSelectedDeleteRuleCommandCanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Removes the current auto-create row, found by its RuleDescription, and clears the header
        /// checkbox when the list becomes empty. A null current row throws when its description is
        /// read.
        /// </summary>
        private void OnLaunchAutoRuleSelectedDeleteRuleCommandExecuted(object parameter)
        {
            int index = 0;
            RuleModel rule = AutoCreateRulesListView.CurrentItem as RuleModel;
            foreach (RuleModel info in AutoCreateRulesListView)
            {
                index++;
                if (info.RuleDescription == rule.RuleDescription)
                {
                    break;
                }
            }
            if (index > 0 && index <= AutoCreateRulesListView.Count)
            {
                AutoCreateRulesListView.RemoveAt(index - 1);
            }
            if (AutoCreateRulesListView.Count == 0)
            {
                SelectAllAutoRule = false;
            }
            
            AutoCreateRulesListView.Refresh();
            if (AutoCreateRulesListView.Count > 0)
            {
                IsAnyAutoRuleSelected = true;
            }
            else
            {
                IsAnyAutoRuleSelected = false;
            }
             
        }

        /// <summary>
        /// Runs UpdateIsValid first and, only when that fails, UpdateIsValid1. The save button is
        /// enabled when IsValid holds after those calls. With no working copy it is disabled.
        /// </summary>
        private bool OnLaunchSaveRuleCommandCanExecute(object parameter)
        {
            if (CurrentRuleModel != null)
            {
                CurrentRuleModel.UpdateIsValid();
                if (!CurrentRuleModel.IsValid)
                {
                    CurrentRuleModel.UpdateIsValid1();
                }
                return CurrentRuleModel.IsValid;
            }
            return false;
        }
        /// <summary>
        /// Backing for the dialog's do-not-ask checkbox. OnLaunchAutoCreateRuleCommandExecuted
        /// reads it to decide whether to send the preference change.
        /// </summary>
        public bool DoNotAskCheck {
            get
            {
                return _doNotAskCheckBox;
            }
            set
            {
                if (_doNotAskCheckBox != value)
                {
                    _doNotAskCheckBox = value;
                    NotifyPropertyChanged("DoNotAskCheck");
                }
            }
        }

        /// <summary>
        /// Saves each checked auto-create entry through SaveAliasesAndApplyDelta, each with its own
        /// proxy. The placeholder name "AutoRule_" is first turned back into an empty name.
        /// Unchecked entries are not saved.
        /// </summary>
        private void OnLaunchAutoCreateRuleCommandExecuted(object parameter)
        {
            foreach (RuleModel ruleModel in AutoCreateRulesListView)
            {
                if (ruleModel.AutoRuleSelectCheckBox)
                {
                    if (ruleModel.RuleName == "AutoRule_")
                    {
                        ruleModel.RuleName = "";
                    }
                    
                    string xml_str = ruleModel.GetUpdatedXmlObject(false);
                    ProxyToQb = new ProxyQBOLB();
                    ProxyToQb.SaveAliasesAndApplyDelta(xml_str);
                }
            }
            // When the checkbox is ticked, SetAskBeforeCreatingPref(0) is sent once after all the
            // saves.
            if (DoNotAskCheck == true)
            {
                ProxyToQb = new ProxyQBOLB();
                ProxyToQb.SetAskBeforeCreatingPref(0);                
            }
            // The close flag is raised before Close so the window can allow closing. The
            // repository's auto-create data is disposed only after the window is gone.
            AutoCreateCanBeClosed = true;
            if (_ruleCreationWnd != null)
            {
                _ruleCreationWnd.Close();
            }
            RuleRepositoryInstance.DisposeAutoCreateRepository();
        }

        /// <summary>
        /// Closes the auto-create dialog without saving anything. _ruleCreationWnd must already be
        /// set, which LaunchAutoCreateRuleWindow does.
        /// </summary>
        private void OnLaunchDoNotAutoCreateRuleCommandExecuted(object parameter)
        {
            AutoCreateCanBeClosed = true;
            _ruleCreationWnd.Close();
            RuleRepositoryInstance.DisposeAutoCreateRepository();
        }

        #region Description Generator
        /// <summary>
        /// Builds the list-row text for conditions: the start resource, then one formatted
        /// condition per entry, with the "any" operator between entries. For example, two
        /// conditions give start + cond1 + operator + cond2. An empty list gives only the start
        /// text.
        /// </summary>
        string GetDisplayStringCondition(ObservableCollection<DescriptionCondition> DescriptionConditionList)
        {
            string desc = DisplayStringResources.RuleList_DescriptionConditionStart;
            int index = 0;
            foreach (DescriptionCondition descCond in DescriptionConditionList)
            {
                if (index > 0)
                {
                    desc += DisplayStringResources.RuleList_DescriptionConditionOperatorAny;
                }
                desc += String.Format(DisplayStringResources.RuleList_DescriptionCondition,
                    descCond.SelectedDescriptionRule.DescriptionRuleOptionName,
                    descCond.DescriptionToMatch);
                index += 1;
            }

            return desc;
        }

        /// <summary>
        /// Builds the action text from the last rename action and the last categorize action found
        /// in the list. A rename phrase is always produced, using a default RenamePayeeAction when
        /// the list has none.
        /// </summary>
        string GetDisplayStringActions(ObservableCollection<ActionBase> ActionList)
        {
            string action = string.Empty;
            RenamePayeeAction renameAction = new RenamePayeeAction();
            CategorizeAction categorizeAction = new CategorizeAction();

            foreach (ActionBase actionObj in ActionList)
            {
                if (actionObj.RenameActionSelected)
                {
                    renameAction = (new RenamePayeeAction(actionObj.ComboText, 0));
                }
                else if (actionObj.CategorizeActionSelected)
                {
                    categorizeAction = (new CategorizeAction(actionObj.ComboText, 0));
                }
            }

            var description_str = String.Format(DisplayStringResources.RuleList_DescriptionActionPayeeRename,
                renameAction.ComboText);

            // The categorize phrase and its AND connector are appended only when the categorize
            // text is not empty.
            if (categorizeAction.ComboText != "" && categorizeAction.ComboText != string.Empty)
            {
                description_str += DisplayStringResources.RuleList_DescriptionConditionOperatorAnd;
                description_str += String.Format(DisplayStringResources.RuleList_DescriptionActionCategorize,
                    categorizeAction.ComboText);
            }

            action += description_str;
            return action;
        }
        #endregion
        
        /// <summary>
        /// Returns a new collection holding only the conditions that have match text, and renumbers
        /// IndexInCurrentList on those same objects. For example, ["a", "", "b"] becomes ["a", "b"]
        /// with indices 0 and 1.
        /// </summary>
        private ObservableCollection<DescriptionCondition> trimEmptyDescConditions(ObservableCollection<DescriptionCondition> descList)
        {
            ObservableCollection<DescriptionCondition> trimmedDescList = new ObservableCollection<DescriptionCondition>();
            int index = 0;
            foreach (DescriptionCondition desc in descList)
            {
                if (desc.DescriptionToMatch != "" && desc.DescriptionToMatch != string.Empty)
                {
                    desc.CurrentOperationType.IndexInCurrentList = index;
                    trimmedDescList.Add(desc);
                    index = index + 1;
                }
            }

            return trimmedDescList;
        }

        /// <summary>
        /// Writes CurrentRuleModel through the proxy. Add and edit differ in how duplicate names
        /// are checked, in the XML argument, in the proxy call and in how the list is updated.
        /// Every early return leaves CurrentRuleModel set and CanBeClosed false, so the dialog
        /// stays open for correction.
        /// </summary>
        private void SaveRule()
        {
            try
            {
                ProxyToQb = new ProxyQBOLB();

                string XmlString;
                bool isSucess = false;
                if (CurrentRuleOperation == RuleOperation.Add)
                {
                    // Names are compared with OrdinalIgnoreCase, so "Rent" and "rent" count as
                    // duplicates.
                    foreach (RuleModel rule in RuleRepositoryInstance.RulesList)
                    {
                        if (string.Compare(CurrentRuleModel.RuleName, rule.RuleName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            CustomMessageBox.Show("Couldn't save Rule. RuleName cannot be duplicated", "Error", MessageBoxButton.OK);
                            return;
                        }
                    }
                    // With two actions, the save is rejected when the first two have the same
                    // RenameActionSelected value or the same CategorizeActionSelected value.
                    if (_ruleModel.ActionList.Count > 1)
                    {
                        if (_ruleModel.ActionList[0].RenameActionSelected == _ruleModel.ActionList[1].RenameActionSelected || _ruleModel.ActionList[0].CategorizeActionSelected == _ruleModel.ActionList[1].CategorizeActionSelected)
                        {
                            CustomMessageBox.Show("Couldn't save Rule. Rule cannot have both actions of same type", "Error", MessageBoxButton.OK);
                            return;
                        }
                    }
                    // Add builds the XML with false and sends it through SaveAliases. Edit and
                    // delete pass true instead.
                    XmlString = CurrentRuleModel.GetUpdatedXmlObject(false);
                    isSucess = ProxyToQb.SaveAliases(XmlString);

                    if (!isSucess)
                    {
                        CustomMessageBox.Show("Tell FenriVex how to handle this rule: select something that renames the transaction.", "Error", MessageBoxButton.OK);
                        return;
                    }

                    if (isSucess)
                    {
                        // After a successful add, the new rule is not put into RulesList here.
                        // This call runs first, and the view is refreshed after it.
                        QBONLI32.QBOLB_RunAliasMgmtUI();
                        RulesListView.Refresh();
                        RulesListView.MoveCurrentToFirst();
                        if (RulesListView.Count > 0)
                        {
                            IsAnyRuleSelected = true;
                        }
                        else
                        {
                            IsAnyRuleSelected = false;
                        }

                        if (AutoCreateRulesListView != null)
                        {
                            if (AutoCreateRulesListView.Count > 0)
                            {
                                IsAnyAutoRuleSelected = true;
                            }
                            else
                            {
                                IsAnyAutoRuleSelected = false;
                            }
                        }
                    }
                }
                else if (CurrentRuleOperation == RuleOperation.Edit)
                {
                    // The duplicate check runs only when the name changed, so the rule being
                    // edited is not flagged for matching its own name.
                    if (ruleNameBeforeEdit != CurrentRuleModel.RuleName)
                    {
                        foreach (RuleModel rule in RuleRepositoryInstance.RulesList)
                        {
                            if (string.Compare(CurrentRuleModel.RuleName, rule.RuleName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                CustomMessageBox.Show("Couldn't save Rule. RuleName cannot be duplicated", "Error", MessageBoxButton.OK);
                                return;
                            }
                        }
                    }
                    if (_ruleModel.ActionList.Count > 1)
                    {
                        if (_ruleModel.ActionList[0].RenameActionSelected == _ruleModel.ActionList[1].RenameActionSelected || _ruleModel.ActionList[0].CategorizeActionSelected == _ruleModel.ActionList[1].CategorizeActionSelected)
                        {
                            CustomMessageBox.Show("Couldn't save Rule. Rule cannot have both actions of same type", "Error", MessageBoxButton.OK);
                            return;
                        }
                    }
                    XmlString = CurrentRuleModel.GetUpdatedXmlObject(true);
                    isSucess = ProxyToQb.EditSaveAlias(XmlString);

                    if (!isSucess)
                    {
                        CustomMessageBox.Show("Tell FenriVex how to handle this rule: select something that renames the transaction.", "Error", MessageBoxButton.OK);
                        return;
                    }

                    if (isSucess)
                    {
                        // First throws when no rule has this ID, and the outer catch then logs it
                        // and shows the error message.
                        RuleModel ruleToRemove = RuleRepositoryInstance.RulesList.First(p => p.RuleID == CurrentRuleModel.RuleID);
                        if (ruleToRemove != null)
                        {
                            RuleRepositoryInstance.RulesList.Remove(ruleToRemove);
                        }
                        // The edited copy replaces the old entry at the end of the collection and
                        // becomes the current row, so the selection stays on it.
                        RuleRepositoryInstance.RulesList.Add(CurrentRuleModel);
                        RulesListView.Refresh();
                        RulesListView.MoveCurrentTo(CurrentRuleModel);
                        NotifyPropertyChanged("RulesListView");
                        if (RulesListView.Count > 0)
                        {
                            IsAnyRuleSelected = true;
                        }
                        else
                        {
                            IsAnyRuleSelected = false;
                        }

                        if (AutoCreateRulesListView != null)
                        {
                            if (AutoCreateRulesListView.Count > 0)
                            {
                                IsAnyAutoRuleSelected = true;
                            }
                            else
                            {
                                IsAnyAutoRuleSelected = false;
                            }
                        }
                    }
                }

                // Reached only after a successful add or edit. The working copy is dropped, the
                // dialog is allowed to close, and every row checkbox is cleared.
                CurrentRuleModel = null;
                CanBeClosed = true;
                SelectAll = false;
                if (RulesListView.Count > 0)
                {
                    IsAnyRuleSelected = true;
                }
                else
                {
                    IsAnyRuleSelected = false;
                }
                if (AutoCreateRulesListView != null)
                {
                    if (AutoCreateRulesListView.Count > 0)
                    {
                        IsAnyAutoRuleSelected = true;
                    }
                    else
                    {
                        IsAnyAutoRuleSelected = false;
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception saving rule: " + e);
                CustomMessageBox.Show("Tell FenriVex how to handle this rule: select something that renames the transaction." + e.Message, "Error", MessageBoxButton.OK);

            }

        }

        /// <summary>
        /// Requires at least one action with RenameActionSelected. A null or empty action list
        /// shows the error and returns false. Any exception while scanning is ignored and leaves
        /// the flag false.
        /// </summary>
        public bool finalValidations()
        {
            ObservableCollection<ActionBase> ActionList = CurrentRuleModel.ActionList;
            bool renameCategoryExist = false;
            try
            {
                if (ActionList != null && ActionList.Any())
                {
                    for (int actionIndex = 0; actionIndex < ActionList.Count(); actionIndex++)
                    {
                        if (ActionList[actionIndex].RenameActionSelected == true)
                        {
                            renameCategoryExist = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
            if (renameCategoryExist == false)
            {
                CustomMessageBox.Show("Tell FenriVex how to handle this rule: select something that renames the transaction.", "Error", MessageBoxButton.OK);
                return false;
            }
            return true;

        }

        /// <summary>
        /// In auto mode it copies the edited name, trimmed conditions, actions and generated
        /// description texts into AutoCreateRulesList without validating or calling the proxy.
        /// Otherwise it validates, then runs finalValidations, then SaveRule.
        /// </summary>
        private void OnLaunchSaveRuleCommandExecuted(object parameter)
        {
            if (RulesDetailsWindowLaunchedFromAuto)
            {
                CanBeClosed = true;
                RulesDetailsWindowLaunchedFromAuto = false;
                if (CurrentRuleModel.RuleName == "AutoRule_")  // revert back to empty if nothing changed.
                {
                    CurrentRuleModel.RuleName = string.Empty;
                }
                // The view's CurrentPosition is used as an index into the source list. The two
                // line up only while AutoCreateRulesListView is neither sorted nor filtered.
                NewRuleRepository.Instance.AutoCreateRulesList[AutoCreateRulesListView.CurrentPosition].RuleName = CurrentRuleModel.RuleName;
                NewRuleRepository.Instance.AutoCreateRulesList[AutoCreateRulesListView.CurrentPosition].DescriptionConditionList = trimEmptyDescConditions(CurrentRuleModel.DescriptionConditionList);
                NewRuleRepository.Instance.AutoCreateRulesList[AutoCreateRulesListView.CurrentPosition].ActionList = CurrentRuleModel.ActionList;
                NewRuleRepository.Instance.AutoCreateRulesList[AutoCreateRulesListView.CurrentPosition].ConditionDescription = GetDisplayStringCondition(trimEmptyDescConditions(CurrentRuleModel.DescriptionConditionList));
                NewRuleRepository.Instance.AutoCreateRulesList[AutoCreateRulesListView.CurrentPosition].ActionDescription = GetDisplayStringActions(CurrentRuleModel.ActionList);
                AutoCreateRulesListView.Refresh();
                return;
            }

            // Both validators run here, unlike in CanExecute, and IsValid is read after both.
            CurrentRuleModel.UpdateIsValid();
            CurrentRuleModel.UpdateIsValid1();
            if (!CurrentRuleModel.IsValid)
            {
                MessageBox.Show("Current Rule is not valid. Can't save it.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (!finalValidations())
            {
                return;
            }
            SaveRule();
        }

        /// <summary>
        /// Drops the working copy and allows the dialog to close. In auto mode the slot is set back
        /// to _previousRuleModel, the entry that the edit started from.
        /// </summary>
        private void OnLaunchCancelRuleCommandExecuted(object parameter)
        {
            CanBeClosed = true;
            CurrentRuleModel = null;
            if (RulesDetailsWindowLaunchedFromAuto)
            {
                NewRuleRepository.Instance.AutoCreateRulesList[AutoCreateRulesListView.CurrentPosition] = _previousRuleModel;
                RulesDetailsWindowLaunchedFromAuto = false;
            }
        }

        /// <summary>
        /// Row predicate for RulesListView. It returns true for every RuleModel when the
        /// all-accounts option is selected, and false for the none option and for any other
        /// selection. An exception, such as a null filter, gives false.
        /// </summary>
        private bool RuleListFilter(object data)
        {
            bool isDesired = false;
            try
            {
                if (data is RuleModel)
                {
                    if (SelectedFIAccountFilter.AccountNameDisplay.CompareTo(DisplayStringResources.RuleList_FIAccountFilterAllAccounts) == 0)
                    {
                        isDesired = true;
                    }
                    else if (SelectedFIAccountFilter.AccountNameDisplay.CompareTo(DisplayStringResources.RuleList_FIAccountFilterNone) == 0)
                    {
                        isDesired = false;
                    }
                }
            }
            catch (Exception e)
            {
            }
            return isDesired;
        }
        #endregion

        #region Data Members
        
        /// <summary>
        /// Has no change notification. Setting it does not by itself update bindings to it.
        /// </summary>
        public RuleModel CurrentRuleModel
        {
            get
            {
                return _ruleModel;
            }
            set
            {
                _ruleModel = value;
            }
        }
        public ListCollectionView RulesListView
        {
            get;
            set;
        }

        public ListCollectionView AutoCreateRulesListView
        {
            get;
            set;
        }

        /// <summary>
        /// A new value is announced and the rules view is refreshed so that RuleListFilter runs
        /// again with it. Setting the same object does nothing.
        /// </summary>
        public FIAccount SelectedFIAccountFilter
        {
            get
            {
                return _selectedFIAccountFilter;
            }
            set
            {
                if (value != _selectedFIAccountFilter)
                {
                    _selectedFIAccountFilter = value;
                    NotifyPropertyChanged("SelectedFIAccountFilter");
                    NotifyPropertyChanged("RulesListView");
                    RulesListView.Refresh();
                }
            }
        }

        public ICommand LaunchEditAutoRuleCommand
        {
            get
            {
                return ILaunchEditAutoRuleCommand;
            }
        }

        /// <summary>
        /// Despite the name, true means the plus button may be used, which is while there are fewer
        /// than 10 description conditions. Reading it requires CurrentRuleModel to be non-null.
        /// </summary>
        public bool DisablePlusButton
        {
            get
            {
                if (CurrentRuleModel.DescriptionConditionList.Count >= 10)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// True while there are fewer than two actions, matching the cap in the plus handler. It
        /// also needs a non-null CurrentRuleModel.
        /// </summary>
        public bool DisableActionPlusButton
        {
            get
            {
                if (CurrentRuleModel.ActionList.Count >= 2)
                {
                    return false;
                }
                return true;
            }
        }

        public ICommand LaunchAddConditionCommand
        {
            get
            {
                return ILaunchAddConditionCommand;
            }
        }

        public ICommand LaunchAutoCreateRuleCommand
        {
            get
            {
                return ILaunchAutoCreateRuleCommand;
            }
        }

        public ICommand LaunchDoNotCreateRuleCommand
        {
            get
            {
                return ILaunchDoNotCreateRuleCommand;
            }
        }

        public ICommand LaunchRemoveConditionCommand
        {
            get
            {
                return ILaunchRemoveConditionCommand;
            }
        }
        public ICommand LaunchAddRuleCommand
        {
            get
            {
                return ILaunchAddRuleCommand;
            }
        }

        public ICommand LaunchEditRuleCommand
        {
            get
            {
                return ILaunchEditRuleCommand;
            }
        }

        public ICommand LaunchDeleteRuleCommand
        {
            get
            {
                return ILaunchDeleteRuleCommand;
            }
        }

        public ICommand LaunchBulkDeleteRuleCommand
        {
            get
            {
                return ILaunchBulkDeleteRuleCommand;
            }
        }

        public ICommand LaunchAutoRuleDeleteRuleCommand
        {
            get
            {
                return ILaunchAutoRuleDeleteRuleCommand;
            }
        }

        public ICommand LaunchAutoRuleSelectedDeleteRuleCommand
        {
            get
            {
                return ILaunchAutoRuleSelectedDeleteRuleCommand;
            }
        }

        public ICommand LaunchSaveRuleCommand
        {
            get
            {
                return ILaunchSaveRuleCommand;
            }
        }

        public ICommand LaunchCancelRuleCommand
        {
            get
            {
                return ILaunchCancelRuleCommand;
            }
        }

        #region Help related Code
        /// <summary>
        /// The command is created on first read and reused after that.
        /// </summary>
        public ICommand HelpCommand
        {

            get
            {
                if (_helpCommand == null)
                {
                    _helpCommand = new DelegateCommand<object>(OnHelpCommandExecuted);
                }
                return _helpCommand;
            }
        }

        /// <summary>
        /// Sends the request type "OpenHelp" with the topic key as data through a new proxy.
        /// </summary>
        private void OnHelpCommandExecuted(object param)
        {
            string requestData = "HelpTopicRenamingRuleForm";

            string requestType = "OpenHelp";
            ProxyToQb = new ProxyQBOLB();
            ProxyToQb.ExecuteQBCommand(requestType, requestData);
        }
        #endregion

        /// <summary>
        /// Bound to the account dropdown. PopulateFilterOptions replaces the backing field
        /// directly, without this notification.
        /// </summary>
        public ObservableCollection<FIAccount> FIAccountOptions
        {
            get
            {
                return _fiAccountsOptions;
            }
            set
            {
                if (_fiAccountsOptions != value)
                {
                    _fiAccountsOptions = value;
                    NotifyPropertyChanged("FIAccountOptions");
                }
            }
        }

        /// <summary>
        /// Rebuilds the options in a fixed order: all accounts, none, then each account from
        /// fiAccountList. The constructor relies on index 0 being all accounts.
        /// </summary>
        public void PopulateFilterOptions(IEnumerable<FIAccount> fiAccountList)
        {
            _fiAccountsOptions = new ObservableCollection<FIAccount>();

            FIAccount allAccounts = new FIAccount(DisplayStringResources.RuleList_FIAccountFilterAllAccounts, string.Empty);
            FIAccount onlyNone = new FIAccount(DisplayStringResources.RuleList_FIAccountFilterNone, string.Empty);
            _fiAccountsOptions.Add(allAccounts);
            _fiAccountsOptions.Add(onlyNone);

            foreach (FIAccount acc in fiAccountList)
            {
                _fiAccountsOptions.Add(acc);
            }
        }

        public string RuleListRulesForLabel
        {
            get { return DisplayStringResources.RuleList_RuleForAccountLabel; }
        }

        public string RuleListSplitButtonCaption
        {
            get
            {
                return DisplayStringResources.RuleList_SplitButtonCaption;
            }
        }

        /// <summary>
        /// Asks the proxy to close the form, reusing the last proxy when there is one. Failures are
        /// logged and not rethrown.
        /// </summary>
        public void CloseRulesWindow()
        {
            try
            {
                if (ProxyToQb == null)
                {
                    ProxyToQb = new ProxyQBOLB();
                }
                ProxyToQb.DoCloseQBForm();
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception ocurred while closing rules window:" + e);
            }
        }

        /// <summary>
        /// Both flags raise change notifications only when the value actually changes.
        /// </summary>
        public bool IsAnyRuleSelected
        {
            get
            {
                return _isAnyRuleSelected;
            }
            set
            {
                if (_isAnyRuleSelected != value)
                {
                    _isAnyRuleSelected = value;
                    NotifyPropertyChanged("IsAnyRuleSelected");
                }
            }
        }

        public bool IsAnyAutoRuleSelected
        {
            get
            {
                return _isAnyAutoRuleSelected;
            }
            set
            {
                if (_isAnyAutoRuleSelected != value)
                {
                    _isAnyAutoRuleSelected = value;
                    NotifyPropertyChanged("IsAnyAutoRuleSelected");
                }
            }
        }

        /// <summary>
        /// A new list and CollectionView are built on every read. The CollectionView starts with
        /// its first item, "Select", as current, so the combo box shows that entry again after each
        /// refresh.
        /// </summary>
        public CollectionView ActionItems
        {
            get
            {
                List<string> list = new List<string>();
                list.Add(_selectActionString);
                list.Add(_editRuleActionString);
                list.Add(_deleteActionString);
                return new CollectionView(list);
            }
        }

        /// <summary>
        /// The getter reads the freshly built view, so it returns the "Select" string. The setter
        /// runs the matching action, then announces ActionItems so the combo box rebinds and resets
        /// to "Select". The guard blocks the nested write that this rebinding can cause.
        /// </summary>
        public String SelectedComboItem
        {
            get
            {
                _selectedComboItem = ActionItems.CurrentItem as string;
                return _selectedComboItem;
            }
            set
            {
                if (IsInSelectingComboItem)
                {
                    return;
                }

                IsInSelectingComboItem = true;

                if (value == _selectActionString)
                {
                    //do nothing. update the action combo list.
                }
                else if (value == _editRuleActionString)
                {
                    // Edit and delete are called directly, bypassing their CanExecute checks, and
                    // act on the current row of RulesListView.
                    OnLaunchEditRuleCommandExecuted(null);
                }
                else if (value == _deleteActionString)
                {
                    OnLaunchDeleteRuleCommandExecuted(null);
                }
                NotifyPropertyChanged("ActionItems");
                IsInSelectingComboItem = false;
            }

        }

        /// <summary>
        /// Same pattern as ActionItems, except the third choice is "Ignore Rule" instead of delete.
        /// </summary>
        public CollectionView AutoRuleActionItems
        {
            get
            {
                List<string> list = new List<string>();
                list.Add(_selectActionString);
                list.Add(_editRuleActionString);
                list.Add(_ignoreActionString);
                return new CollectionView(list);
            }
        }

        /// <summary>
        /// The edit choice opens the auto-entry details dialog. Ignore removes the current row from
        /// the auto-create view without calling the proxy. Each choice ends by refreshing and
        /// re-announcing the item list so the combo box resets.
        /// </summary>
        public String SelectedAutoRuleComboItem
        {
            get
            {
                _selectedAutoRuleComboItem = AutoRuleActionItems.CurrentItem as string;
                return _selectedAutoRuleComboItem;
            }
            set
            {
                if (IsInSelectingAutoRuleComboItem)
                {
                    return;
                }

                IsInSelectingAutoRuleComboItem = true;

                if (value == _selectActionString)
                {
                    //do nothing. update the action combo list.
                }
                else if (value == _editRuleActionString)
                {
                    OnLaunchEditAutoRuleCommand(null);
                }
                else if (value == _ignoreActionString)
                {
                    // The same first-match search by RuleDescription as the selected-delete
                    // command. For example, a match in row 2 removes position 1.
                    int index = 0;
                    RuleModel rule = AutoCreateRulesListView.CurrentItem as RuleModel;
                    foreach (RuleModel info in AutoCreateRulesListView)
                    {
                        index++;
                        if (info.RuleDescription == rule.RuleDescription)
                        {
                            break;
                        }
                    }
                    if (index > 0 && index <= AutoCreateRulesListView.Count)
                    {
                        AutoCreateRulesListView.RemoveAt(index - 1);
                    }
                    if (AutoCreateRulesListView.Count == 0)
                    {
                        SelectAllAutoRule = false;
                    }
                }

                AutoCreateRulesListView.Refresh();
                NotifyPropertyChanged("AutoRuleActionItems");
                IsInSelectingAutoRuleComboItem = false;
            }

        }

        #endregion

    }

}
