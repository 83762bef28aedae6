using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using DLP.UI.Model;
using DLP.UI.DataAccess;
using System.Windows;
using ManagedCommon.Dialogs;
using ManagedCommon.Utils.Tracing;
using DLP.UI.Dialogs;
using DLP.UI.Resources;
using DLP.UI.Commands;
using System.Windows.Input;
using System.Collections.ObjectModel;
using DLP.UI.ViewModel.Base;
using System.Windows.Threading;
using System.Linq;

namespace DLP.UI.ViewModel.CreateGroup
{
    /// <summary>
    /// Represents the view model for the page in which user can select records.
    /// </summary>
    public class SelectRecordsViewModel : BaseViewModel, IViewModel
    {
        #region Private members

        /// <summary>
        /// Field depicts whether search button should be enabled.
        /// </summary>
        private bool isEnabledSearchButtonfield;

        /// <summary>
        /// Field depicts whether we can enable search text box.
        /// </summary>
        private bool isSearchTextBoxEnabledfield;

        /// <summary>
        /// Field depicts whether dynamic checkbox is selected.
        /// </summary>
        private bool isDynamicSelected;

        /// <summary>
        /// Field depicts whether search combo box and search text box is enabled.
        /// </summary>
        private bool isEntitySearchAndComboBoxEnabledField;

        /// <summary>
        /// Number of entities that are selected.
        /// </summary>
        private int entityCountField;

        /// <summary>
        /// Field represents the number of field type title that have been selected.
        /// </summary>
        private int selectedFieldTypeCount;

        /// <summary>
        /// Field depicts whether all entity is selected.
        /// </summary>
        private bool isAllEntitySelectedField;

        /// <summary>
        /// Field depicts the currently selected index of entity action combo box.
        /// </summary>
        private int selectedEntityActionIndexField;

        /// <summary>
        /// Field depicts whether we show busy indicator or not.
        /// </summary>
        private bool isBusyField;

        /// <summary>
        /// Field depicts whether the dynamic checkbox should be enabled or not.
        /// </summary>
        private bool isDynamicEnabled;

        /// <summary>
        /// Field depicts whether the customer group message should be displayed.
        /// </summary>
        private bool isCustomerEntityGroup;

        /// <summary>
        /// Field depicts whether the vendor group message should be displayed.
        /// </summary>
        private bool isVendorEntityGroup;

        /// <summary>
        /// Field depicts whether the employee group message should be displayed.
        /// </summary>
        private bool isEmployeeEntityGroup;

        /// <summary>
        /// Field depicts the message to be shown on screen.
        /// </summary>
        private string onScreenMessageContentField;

        /// <summary>
        /// Visibility of screen if error is displayed.
        /// </summary>
        private Visibility errorMessageVisibilityField;

        /// <summary>
        /// Field depicts the visibility of Select all entity CheckBox.
        /// </summary>
        private Visibility isSelectAllEntityCheckBoxVisibledField;

        /// <summary>
        /// Field depicts entity type text.
        /// </summary>
        private string entityTypeTextField;

        /// <summary>
        /// The collection of entities fetched for given group.
        /// </summary>
        private EntityCollection entityCollection;

        /// <summary>
        /// Text in search box.
        /// </summary>
        private string searchTextfield;

        /// <summary>
        /// Field depicts entity search button visibility.
        /// </summary>
        private Visibility entitySearchButtonVisibility;

        /// <summary>
        /// Field depicts entity clear button visibility.
        /// </summary>
        private Visibility entityClearButtonVisibility;

        /// <summary>
        /// Field depicts the QBDomainGroup message.
        /// </summary>
        private string QBDomainGroupMessagefield;

        /// <summary>
        /// Field depicts the QBDomainGroup checkbox message.
        /// </summary>
        private string QBDomainGroupCheckBoxMessagefield;

        /// <summary>
        /// Collection of entity actions
        /// </summary>
        private ObservableCollection<string> entityActionsField;

        /// <summary>
        /// Collection of entity view models currently displayed.
        /// </summary>
        private ObservableCollection<EntityViewModel> entitiesVMField;

        /// <summary>
        /// Collection of selected columns.
        /// </summary>
        private ObservableCollection<GroupFieldLabel> selectedFieldLabel;
        #endregion

        /// <summary>
        /// Each loaded record's view model is kept in one of the two lists, so their sum is the
        /// number loaded. It is 0 until loading finishes, or when the fetch found nothing.
        /// </summary>
        public int GetTotalEntitiesCount()
        {
            return SelectedEntityVM.Count + UnselectedEntityVM.Count;
        }

        /// <summary>
        /// Gets or sets the Group model.
        /// </summary>
        public GroupModel Group { get; set; }

        /// <summary>
        /// This text is shown in the banner that ErrorMessageVisibility controls. It carries the
        /// loading notice as well as the no-records messages.
        /// </summary>
        public string OnScreenMessageContent
        {
            get
            {
                return this.onScreenMessageContentField;
            }

            set
            {
                this.SetProperty(ref this.onScreenMessageContentField, value, "OnScreenMessageContent");
            }
        }

        /// <summary>
        /// Gets or sets the collection of entity actions that are displayed in combo box.
        /// </summary>
        public ObservableCollection<string> EntityActions
        {
            get
            {
                return this.entityActionsField;
            }

            set
            {
                this.SetProperty<ObservableCollection<string>>(ref this.entityActionsField, value, "EntityActions");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether entity search combo box and text box is enabled
        /// </summary>
        public bool IsEntitySearchAndComboBoxEnabled
        {
            get
            {
                return this.isEntitySearchAndComboBoxEnabledField;
            }

            set
            {
                this.SetProperty(ref this.isEntitySearchAndComboBoxEnabledField, value, "IsEntitySearchAndComboBoxEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the entity search button.
        /// </summary>
        public Visibility EntitySearchButtonVisibility
        {
            get
            {
                return this.entitySearchButtonVisibility;
            }

            set
            {
                this.SetProperty<Visibility>(ref this.entitySearchButtonVisibility, value, "EntitySearchButtonVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the entity clear button.
        /// </summary>
        public Visibility EntityClearButtonVisibility
        {
            get
            {
                return this.entityClearButtonVisibility;
            }

            set
            {
                this.SetProperty<Visibility>(ref this.entityClearButtonVisibility, value, "EntityClearButtonVisibility");
            }
        }

        /// <summary>
        /// Gets or sets text in the search box.
        /// </summary>
        public string SearchText
        {
            get
            {
                return this.searchTextfield;
            }

            set
            {
                this.SetProperty(ref this.searchTextfield, value, "SearchText");
                // Length is read here, so the value must not be null; code that clears the box
                // assigns string.Empty. An empty box disables the search button and any other text
                // enables it. The property change is raised before the button state updates.
                if (searchTextfield.Length == 0)
                {
                    this.IsEnabledSearchButton = false;
                    return;
                }

                this.IsEnabledSearchButton = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether search text box is enabled
        /// </summary>
        public bool IsSearchTextBoxEnabled
        {
            get
            {
                return this.isSearchTextBoxEnabledfield;
            }

            set
            {
                this.SetProperty(ref this.isSearchTextBoxEnabledfield, value, "IsSearchTextBoxEnabled");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether search button is enabled
        /// </summary>
        public bool IsEnabledSearchButton
        {
            get
            {
                return this.isEnabledSearchButtonfield;
            }

            set
            {
                this.SetProperty(ref this.isEnabledSearchButtonfield, value, "IsEnabledSearchButton");
            }
        }

        /// <summary>
        /// Number of entities that are selected.
        /// </summary>
        public int EntityCount
        {
            get
            {
                return this.entityCountField;
            }

            set
            {
                this.SetProperty(ref this.entityCountField, value, "EntityCount");
            }
        }

        /// <summary>
        /// Gets or sets the entity type text filed.
        /// </summary>
        public string EntityTypeText
        {
            get
            {
                return this.entityTypeTextField;
            }

            set
            {
                this.SetProperty(ref this.entityTypeTextField, value, "EntityTypeText");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the dynamic checkbox should be enabled or not.
        /// </summary>
        public bool IsDynamicEnabled
        {
            get
            {
                return this.isDynamicEnabled;
            }

            set
            {
                this.SetProperty(ref this.isDynamicEnabled, value, "IsDynamicEnabled");
                // Enabling ticks the dynamic box and disabling unticks it. Through
                // IsDynamicSelected this also decides whether search and the filter combo are
                // usable. The line runs even when the value is unchanged.
                this.IsDynamicSelected = this.isDynamicEnabled;
            }
        }

        /// <summary>
        /// Gets the list of selected entities.
        /// </summary>
        private IList<EntityViewModel> SelectedEntityVM { get; set; } = new List<EntityViewModel>();

        /// <summary>
        /// Gets the list of unselected entities.
        /// </summary>
        private IList<EntityViewModel> UnselectedEntityVM { get; set; } = new List<EntityViewModel>();

        /// <summary>
        /// Gets a collection of view models having entires depending on the currently selected drop down action.
        /// </summary>
        public ObservableCollection<EntityViewModel> EntitiesVM
        {
            get
            {
                return this.entitiesVMField;
            }

            private set
            {
                this.SetProperty<ObservableCollection<EntityViewModel>>(ref this.entitiesVMField, value, "EntitiesVM");
            }
        }

        /// <summary>
        /// Gets the selected column names.
        /// </summary>
        public ObservableCollection<GroupFieldLabel> SelectedFieldLabel
        {
            get
            {
                return this.selectedFieldLabel;
            }

            private set
            {
                this.SetProperty(ref this.selectedFieldLabel, value, "SelectedFieldLabel");
            }
        }

        /// <summary>
        /// Gets or sets the number field type title selected.
        /// </summary>
        public int SelectedFieldTypeCount
        {
            get
            {
                return this.selectedFieldTypeCount;
            }

            set
            {
                this.SetProperty(ref this.selectedFieldTypeCount, value, "SelectedFieldTypeCount");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Select all entity CheckBox should be visibled or not.
        /// </summary>
        public Visibility IsSelectAllEntityCheckBoxVisibled
        {
            get
            {
                return this.isSelectAllEntityCheckBoxVisibledField;
            }

            set
            {
                this.SetProperty(ref this.isSelectAllEntityCheckBoxVisibledField, value, "IsSelectAllEntityCheckBoxVisibled");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether all entity is selected.
        /// </summary>
        public bool IsAllEntitySelected
        {
            get
            {
                return this.isAllEntitySelectedField;
            }

            set
            {
                this.SetProperty(ref this.isAllEntitySelectedField, value, "IsAllEntitySelected");
            }
        }

        /// <summary>
        /// Gets the command to select all entity.
        /// </summary>
        public ICommand AllEntitySelect
        {
            get
            {
                // A new command instance is built on every read of the property.
                return new DelegatedCommand(this.AllEntitySelectAction, null);
            }
        }

        /// <summary>
        /// Invoked when all entity click for select or deselect.
        /// </summary>
        /// <param name="param">cmd param.</param>
        private void AllEntitySelectAction(object param)
        {
            // When this runs, the checkbox binding has already written the new
            // IsAllEntitySelected, so its value shows which way the user clicked.
            if (IsAllEntitySelected)
            {
                OnAllEntitySelected();
                return;
            }

            OnAllEntityDeselected();
        }

        /// <summary>
        /// When all entities are selected convert into selectedEntity and notify DB.
        /// </summary>
        private void OnAllEntitySelected()
        {
            // Ticking all would override the rule-based selection, so the user must confirm first.
            // On No the checkbox is put back to unticked, because the binding has already ticked
            // it.
            if (this.IsDynamicSelected)
            {
                if (!this.DisplayPopUpOnUnselectedCheckBox(false))
                {
                    this.IsAllEntitySelected = false;
                    return;
                }
                else
                {
                    this.IsDynamicSelected = false;
                }
            }

            // Every unticked record moves to the selected side. UnselectedEntityVM is cleared only
            // after the loop, because changing a List while enumerating it throws
            // InvalidOperationException.
            foreach (var vm in UnselectedEntityVM)
            {
                // Update in UI.
                vm.IsEntitySelected = true;

                // Update entities managed.
                SelectedEntityVM.Add(vm);
                SelectedEntities.Add(vm.EntityModel);
            }

            // Remove all unselected entities.
            UnselectedEntityVM.Clear();
            // For example, 3 records already selected plus 7 moved gives EntityCount 10.
            EntityCount = SelectedEntities.Count;
        }

        /// <summary>
        /// When all entities are unselected convert into unselectedEntity and notify DB.
        /// </summary>
        private void OnAllEntityDeselected()
        {
            // This is the same confirmation as for select-all. On No the checkbox is put back to
            // ticked.
            if (this.IsDynamicSelected)
            {
                if (!this.DisplayPopUpOnUnselectedCheckBox(false))
                {
                    this.IsAllEntitySelected = true;
                    return;
                }
                else
                {
                    this.IsDynamicSelected = false;
                }
            }

            // SelectedEntityVM is cleared after the loop rather than inside it, for the same
            // enumeration reason. SelectedEntities is emptied as a whole, so the count drops to 0.
            foreach (var vm in SelectedEntityVM)
            {
                // Update in UI.
                vm.IsEntitySelected = false;
                UnselectedEntityVM.Add(vm);
            }

            // Clear all selected entities.
            SelectedEntities.Clear();
            SelectedEntityVM.Clear();
            EntityCount = 0;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dynamic CheckBox is selected or not.
        /// </summary>
        public bool IsDynamicSelected
        {
            get
            {
                return this.isDynamicSelected;
            }

            set
            {
                this.SetProperty(ref this.isDynamicSelected, value, "IsDynamicSelected");
                // Search and the filter combo are usable only while the rule-based selection is
                // off.
                this.IsEntitySearchAndComboBoxEnabled = !this.isDynamicSelected;
            }
        }

        /// <summary>
        /// Gets or sets the selected index of Entity action drop down list.
        /// </summary>
        public int SelectedEntityActionIndex
        {
            get
            {
                return this.selectedEntityActionIndexField;
            }

            set
            {
                // The body runs even when the index is unchanged, so choosing the same entry again
                // rebuilds the list and resets the search.
                this.SetProperty(ref this.selectedEntityActionIndexField, value, "SelectedEntityActionIndex");
                // -1 (None) is used by Init before any data exists. It returns before building a
                // list or touching the search controls.
                if (value == -1)
                {
                    return;
                }
                else if (value == (int)EntityActionTypeEnum.All)
                {
                    this.OnAllAction();
                }
                else if (value == (int)EntityActionTypeEnum.Selected)
                {
                    this.OnSelectedAction();
                }
                else if (value == (int)EntityActionTypeEnum.Unselected)
                {
                    this.OnUnselectedAction();
                }

                // Switching the filter always drops an active search. The clear button hides, the
                // box is emptied and unlocked, and SearchText then disables the search button. An
                // index outside -1..2 builds no list but still resets the search.
                this.EntityClearButtonVisibility = Visibility.Collapsed;
                this.EntitySearchButtonVisibility = Visibility.Visible;
                this.SearchText = string.Empty;
                this.IsSearchTextBoxEnabled = true;
            }
        }

        /// <summary>
        /// Invoked when all action is performed which loads all entities that is one that
        /// are selected and ones that were not.
        /// </summary>
        private void OnAllAction()
        {
            // The select-all checkbox is shown only in the All view, because it acts on every
            // loaded record.
            this.IsSelectAllEntityCheckBoxVisibled = Visibility.Visible;
            // Selected records come first, then unselected ones. A new collection gives EntitiesVM
            // a new reference so PropertyChanged is raised. The list is a snapshot: later ticks do
            // not move rows until it is rebuilt.
            var fullList = new ObservableCollection<EntityViewModel>(SelectedEntityVM);
            foreach (var vm in UnselectedEntityVM)
            {
                fullList.Add(vm);
            }

            EntitiesVM = fullList;
        }

        /// <summary>
        /// Invoked when selected action is performed which loads all entities that are selected.
        /// </summary>
        private void OnSelectedAction()
        {
            // This is a snapshot of the selected records. Unticking a row here leaves it visible
            // until the filter or search is applied again.
            this.IsSelectAllEntityCheckBoxVisibled = Visibility.Collapsed;
            var selectedList = new ObservableCollection<EntityViewModel>(SelectedEntityVM);
            EntitiesVM = selectedList;
        }

        /// <summary>
        /// Invoked when selected action is performed which loads all entities that are tunselected.
        /// </summary>
        private void OnUnselectedAction()
        {
            // This is a snapshot of the unselected records and mirrors OnSelectedAction.
            this.IsSelectAllEntityCheckBoxVisibled = Visibility.Collapsed;
            var unselectedList = new ObservableCollection<EntityViewModel>(UnselectedEntityVM);
            EntitiesVM = unselectedList;
        }

        /// <summary>
        /// Setter to set the fields values in summary page.
        /// </summary>
        /// <param name="groupFieldLabel">Collection of field type group and display text.</param>
        public void SetSelectedFieldInfo(List<GroupFieldLabel> groupFieldLabel)
        {
            // The existing collection is refilled instead of replaced, so views bound to
            // SelectedFieldLabel keep observing the same instance. Init must have run, since it
            // creates the collection. A null argument throws in ToList.
            this.SelectedFieldLabel.Clear();
            groupFieldLabel.ToList().ForEach(SelectedFieldLabel.Add);
        }

        /// <summary>
        /// Gets the collection of entity actions available.
        /// </summary>
        private IList<string> EntityActionsData = new List<string>()
        {
            EntityActionTypeEnum.All.ToString(),
            EntityActionTypeEnum.Selected.ToString(),
            EntityActionTypeEnum.Unselected.ToString()
        };

        /// <summary>
        /// Validity of the page's properties.
        /// </summary>
        private IDictionary<string, bool> propertyValidity = new Dictionary<string, bool>();

        /// <summary>
        /// Initialize view model state.
        /// </summary>
        private void Init()
        {
            // Group must already be set; the constructor assigns it before calling Init.
            this.Group.Entities = new List<Entity>();
            this.SelectedFieldTypeCount = 0;
            this.SelectedFieldLabel = new ObservableCollection<GroupFieldLabel>();
            this.EntitiesVM = new ObservableCollection<EntityViewModel>();
            this.IsCustomerEntityGroup = false;
            this.IsVendorEntityGroup = false;
            this.IsEmployeeEntityGroup = false;

            // Only these three types set the messages and flags. Any other type leaves all three
            // flags false and the messages unset.
            if (this.Group.GroupEntityType == GroupModel.QBDomainType.CUSTOMER)
            {
                this.QBDomainGroupMessage = StringResource.CustomerSelectedMessage;
                this.QBDomainGroupCheckBoxMessage = StringResource.CustomerSelectedCheckBoxMessage;
                this.EntityTypeText = StringResource.Customers;
                this.IsCustomerEntityGroup = true;
            }
            else if (this.Group.GroupEntityType == GroupModel.QBDomainType.VENDOR)
            {
                this.QBDomainGroupMessage = StringResource.VendorSelectedMessage;
                this.QBDomainGroupCheckBoxMessage = StringResource.VendorSelectedCheckBoxMessage;
                this.EntityTypeText = StringResource.Vendors;
                this.IsVendorEntityGroup = true;
            }
            else if (this.Group.GroupEntityType == GroupModel.QBDomainType.EMPLOYEE)
            {
                this.QBDomainGroupMessage = StringResource.EmployeeSelectedMessage;
                this.QBDomainGroupCheckBoxMessage = StringResource.EmployeeSelectedCheckBoxMessage;
                this.EntityTypeText = StringResource.Employees;
                this.IsEmployeeEntityGroup = true;
            }

            // This is set before EntityActions so the combo starts with nothing chosen, and the -1
            // path builds no list.
            this.SelectedEntityActionIndex = (int)SelectRecordsViewModel.EntityActionTypeEnum.None;
            // The entry order must match EntityActionTypeEnum (All 0, Selected 1, Unselected 2),
            // because SelectedEntityActionIndex compares the combo index with those enum values.
            this.EntityActions = new ObservableCollection<string>(EntityActionsData);
            this.ErrorMessageVisibility = Visibility.Collapsed;
            this.IsSelectAllEntityCheckBoxVisibled = Visibility.Visible;
        }

        /// <summary>
        /// Dispatcher to handle operations in UI thread.
        /// </summary>
        private Dispatcher dispacther = Dispatcher.CurrentDispatcher;

        /// <summary>
        /// Enum representing status of async data fetch.
        /// </summary>
        public enum AsyncOperationStatus
        {
            /// <summary>
            /// Async operation success.
            /// </summary>
            Success,

            /// <summary>
            /// Async operation failed.
            /// </summary>
            Failed,

            /// <summary>
            /// Async operation failed due to out of memory exception.
            /// </summary>
            OutOfMemory,
        }

        /// <summary>
        /// enum representing the entity action to be performed.
        /// </summary>
        public enum EntityActionTypeEnum
        {
            /// <summary>
            /// Where index is -1.
            /// </summary>
            None = -1,

            /// <summary>
            /// Load all entities that is one that are selected and ones that were not.
            /// </summary>
            All = 0,

            /// <summary>
            /// load all entities that are selected.
            /// </summary>
            Selected = 1,

            /// <summary>
            /// load all entities that are unselected.
            /// </summary>
            Unselected = 2
        }

        /// <summary>
        /// Gets a collection of all selected Entities that should be saved in DB.
        /// Always indicates valid selection even if it may be not exist in DB.
        /// </summary>
        public IList<Entity> SelectedEntities { get; set; } = new List<Entity>();

        /// <summary>
        /// Initializes a new instance of the SelectRecordsViewModel class
        /// created with previously selected group or with  new group.
        /// </summary>
        /// <param name="g">A previously selected group or a new group model.</param>
        /// <param name="filteredEntities">List of previously selected or new unselected entities.</param>
        public SelectRecordsViewModel(GroupModel g, List<Entity> filteredEntities)
        {
            // The list is held by reference, not copied. Enter clears it and loading refills it,
            // and the caller's list sees both changes.
            this.Group = g;
            this.SelectedEntities = filteredEntities;
            // Init reads Group, so Group is assigned first.
            Init();
        }

        #region IViewModel

        /// <summary>
        /// Gets or sets the visibility of the on-screen message.
        /// </summary>
        public Visibility ErrorMessageVisibility
        {
            get
            {
                return errorMessageVisibilityField;
            }

            private set
            {
                this.SetProperty(ref this.errorMessageVisibilityField, value, "ErrorMessageVisibility");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating page is busy.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return isBusyField;
            }

            private set
            {
                this.SetProperty(ref this.isBusyField, value, "IsBusy");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not all user input data for the page is valid and complete.
        /// </summary>
        public bool IsDataValid
        {
            get
            {
                // With no entries recorded the page counts as valid. A single false entry makes it
                // invalid.
                return !propertyValidity.Values.Any(d => d == false);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty.
        /// </summary>
        public bool IsDirty
        {
            /*
             * Always return false as Entity selection is not main concern.
             * However it should reflect in Rules and this should take care.
             */
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the group is based on customer entity and
        /// so that customer based message should be displayed
        /// </summary>
        public bool IsCustomerEntityGroup
        {
            get
            {
                return this.isCustomerEntityGroup;
            }

            set
            {
                this.SetProperty(ref this.isCustomerEntityGroup, value, "IsCustomerEntityGroup");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the group is based on vendor entity and
        /// so that vendor based message should be displayed
        /// </summary>
        public bool IsVendorEntityGroup
        {
            get
            {
                return this.isVendorEntityGroup;
            }

            set
            {
                this.SetProperty(ref this.isVendorEntityGroup, value, "IsVendorEntityGroup");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the group is based on employee entity and
        /// so that employee based message should be displayed
        /// </summary>
        public bool IsEmployeeEntityGroup
        {
            get
            {
                return this.isEmployeeEntityGroup;
            }

            set
            {
                this.SetProperty(ref this.isEmployeeEntityGroup, value, "IsEmployeeEntityGroup");
            }
        }

        /// <summary>
        /// Gets or sets the message shown for the group's QBDomain type.
        /// </summary>
        public string QBDomainGroupMessage
        {
            get
            {
                return this.QBDomainGroupMessagefield;
            }

            set
            {
                this.SetProperty(ref this.QBDomainGroupMessagefield, value, "QBDomainGroupMessage");
            }
        }

        /// <summary>
        /// Gets or sets the checkbox message shown for the group's QBDomain type.
        /// </summary>
        public string QBDomainGroupCheckBoxMessage
        {
            get
            {
                return this.QBDomainGroupCheckBoxMessagefield;
            }

            set
            {
                this.SetProperty(ref this.QBDomainGroupCheckBoxMessagefield, value, "QBDomainGroupCheckBoxMessage");
            }
        }

        /// <summary>
        /// Displays No record found PopUp.
        /// </summary>
        private void DisplayNoRecordFoundPopUp()
        {
            // Only the banner text is set here; its visibility is left as it is. The text depends
            // on the entity type and on whether the group is dynamic. Any type other than CUSTOMER
            // or VENDOR gets the employee text.
            if (this.Group.GroupEntityType == GroupModel.QBDomainType.CUSTOMER)
            {
                if (this.Group.GroupType == GroupModel.Types.DYNAMIC)
                {
                    OnScreenMessageContent = StringResource.NoCustomerFoundPopUpContent;
                }
                else
                {
                    OnScreenMessageContent = StringResource.NoCustomerInCompanyFile;
                }
            }
            else if (this.Group.GroupEntityType == GroupModel.QBDomainType.VENDOR)
            {
                if (this.Group.GroupType == GroupModel.Types.DYNAMIC)
                {
                    OnScreenMessageContent = StringResource.NoVendorFoundPopUpContent;
                }
                else
                {
                    OnScreenMessageContent = StringResource.NoVendorInCompanyFile;
                }
            }
            else
            {
                if (this.Group.GroupType == GroupModel.Types.DYNAMIC)
                {
                    OnScreenMessageContent = StringResource.NoEmployeeFoundPopUpContent;
                }
                else
                {
                    OnScreenMessageContent = StringResource.NoEmployeeInCompanyFile;
                }
            }
        }

        /// <summary>
        /// Handles the entering into this page.
        /// </summary>
        public void Enter()
        {
            // Everything is reset because the page can be entered again, and the records are
            // fetched afresh each time.
            EntitiesVM.Clear();
            this.SelectedEntities.Clear();
            this.SelectedEntityVM.Clear();
            this.UnselectedEntityVM.Clear();
            EntityCount = 0;
            IsAllEntitySelected = false;
            IsSelectAllEntityCheckBoxVisibled = Visibility.Visible;

            // set type to STATIC if group is new, ie if ! editable
            if (!this.Group.GetEditableStatus())
            {
                // A group with no rules becomes STATIC, and one with any rule becomes DYNAMIC; for
                // example, two rules give DYNAMIC. This happens before the fetch starts, so the
                // fetch and IsDynamicEnabled below see the final type.
                if (this.Group.Rules.Count == 0)
                {
                    this.Group.GroupType = GroupModel.Types.STATIC;
                }
                else
                {
                    this.Group.GroupType = GroupModel.Types.DYNAMIC;
                }
            }

            // The banner doubles as a loading notice. It stays up until loading fails or the
            // no-records text replaces it, or it is hidden once records arrive.
            this.OnScreenMessageContent = StringResource.LoadingPleaseWait;
            this.IsBusy = true;
            this.ErrorMessageVisibility = Visibility.Visible;
            // This returns at once. The lists are filled on a background thread while the rest of
            // Enter runs. The UI updates go through dispacther.Invoke, so they run only when the
            // UI thread is free.
            this.InitializeEntitiesData(this.OnInitializeEntitiesDataComplete);
            // Enabling also ticks the dynamic box, so a dynamic group starts with the rule-based
            // selection on.
            this.IsDynamicEnabled = (this.Group.GroupType == GroupModel.Types.DYNAMIC) ? true : false;
            EntityClearButtonVisibility = Visibility.Collapsed;
            EntitySearchButtonVisibility = Visibility.Visible;
            SearchText = string.Empty;
            IsSearchTextBoxEnabled = true;
            // This must come last, because the IsDynamicEnabled line above can re-enable these
            // controls. They stay off until UpdateEntitiesList decides after loading.
            IsEntitySearchAndComboBoxEnabled = false;
        }

        /// <summary>
        /// Asynchronously initialize the associated entities.
        /// </summary>
        /// <param name="OnCompleteAction">Action to perform on fetching all entities.</param>
        public void InitializeEntitiesData(Action<AsyncOperationStatus> OnCompleteAction)
        {
            TraceMessage.Info("DLP:Entered SelectRecordsViewModel::InitializeEntitiesData");
            // The check happens before the task starts, so a missing callback fails on the
            // caller's thread instead of inside the task.
            if (OnCompleteAction == null)
            {
                throw new ArgumentNullException("OnCompleteAction expected to be not null");
            }

            // The fetch and the callback both run off the calling thread, so the callback must
            // marshal any UI work itself.
            Task task = new Task(() =>
            {
                try
                {
                    // If the callback throws on the Success path, the general catch below reports
                    // Failed. The callback can therefore run a second time.
                    this.entityCollection = EntityDataProvider.GetFilteredListOfCustomers(this.Group);
                    OnCompleteAction.Invoke(AsyncOperationStatus.Success);
                }
                catch (OutOfMemoryException ex)
                {
                    // This catch must stay ahead of the general one; the compiler rejects the
                    // reverse order. Memory exhaustion gets its own heading and text.
                    TraceMessage.Error("DLP:Error in getting entity data asynchronously. " + ex.ToString());
                    OnCompleteAction.Invoke(AsyncOperationStatus.OutOfMemory);
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("DLP:Error in getting entity data asynchronously. " + ex.ToString());
                    OnCompleteAction.Invoke(AsyncOperationStatus.Failed);
                }
            });

            // Start queues the task on the current scheduler, normally the thread pool. The method
            // returns before any data arrives.
            task.Start();
            TraceMessage.Info("DLP: Exiting SelectRecordsViewModel::InitializeEntitiesData");
        }

        /// <summary>
        /// Asynchronous callback invoked on fetching all entities.
        /// </summary>
        /// <param name="status">Status of async operation.</param>
        private void OnInitializeEntitiesDataComplete(AsyncOperationStatus status)
        {
            // This runs on the background thread, and each branch marshals its own UI work. A
            // status outside these three does nothing.
            switch (status)
            {
                case AsyncOperationStatus.Success:
                    this.InitializeEntities();
                    break;

                case AsyncOperationStatus.OutOfMemory:
                    UpdateFailure(StringResource.OutOfMemoryHeading, StringResource.OutOfMemoryContent);
                    break;

                case AsyncOperationStatus.Failed:
                    UpdateFailure(StringResource.Error, StringResource.GenericErrorMessage);
                    break;
            }
        }

        /// <summary>
        /// update the Errors to be displayed.
        /// </summary>
        /// <param name="errorHeading">ErrorHeading.</param>
        /// <param name="errorMessage"> error Message.</param>
        private void UpdateFailure(string errorHeading, string errorMessage)
        {
            // dispacther is Dispatcher.CurrentDispatcher captured when the instance was
            // constructed. The view model must be built on the UI thread for this call to reach
            // it. Invoke blocks the background thread until the delegate has run.
            this.dispacther.Invoke(() =>
            {
                // With true, UpdateEntitiesList only re-queries commands. The lists stay empty,
                // and search and the combo stay disabled as Enter left them.
                this.UpdateEntitiesList(true);
                this.IsBusy = false;
                // The loading banner is hidden and the dialog carries the error instead.
                // MessageBoxImage.Hand has the same value as Error and Stop.
                this.ErrorMessageVisibility = Visibility.Collapsed;
                IDialog<MessageBoxResult> messageDialog = new MessageDialog(errorHeading, errorMessage, MessageBoxButton.OK, MessageBoxImage.Hand);
                messageDialog.Show();
            });
        }

        /// <summary>
        /// Initializes view models from a collection of entities.
        /// </summary>
        private void InitializeEntities()
        {
            // With no entity list the loop is skipped and the page ends in the no-records state.
            if (entityCollection.Entities != null)
            {
                foreach (Entity e in entityCollection.Entities)
                {
                    /*
                     * Lets create View models and also updates selected and unselected entity lists
                     * Those will be used for quick response in UI.
                     * Also correspondingly update user selected entities. (this.SelectedEntities)
                     */
                    EntityViewModel vmContext = new EntityViewModel(e);
                    // Each record's Selected and Deselected events go to OnSelect and OnDeselect,
                    // which keep both view-model lists, SelectedEntities and the count in step.
                    vmContext.Selected += this.OnSelect;
                    vmContext.Deselected += this.OnDeselect;

                    // The first split follows the IsSelected flag from the fetched data.
                    // SelectedEntities was emptied in Enter, so it ends up holding exactly the
                    // preselected records.
                    if (e.IsSelected)
                    {
                        this.SelectedEntities.Add(e);
                        SelectedEntityVM.Add(vmContext);
                    }
                    else
                    {
                        UnselectedEntityVM.Add(vmContext);
                    }
                }
            }

            // The lists above are filled on the background thread. The UI thread reads them only
            // after this synchronous hand-off.
            this.dispacther.Invoke(() =>
            {
                this.UpdateEntitiesList(false);
            });
        }

        /// <summary>
        /// Updates entity list to be displayed based on selections made.
        /// </summary>
        /// <param name="isFailed">A value indicating whether the status of async call.</param>
        private void UpdateEntitiesList(bool isFailed)
        {
            if (!isFailed)
            {
                // For example, 4 preselected out of 10 fetched gives EntityCount 4.
                EntityCount = this.SelectedEntities.Count;
                // Inside dispacther.Invoke this is the UI dispatcher. BeginInvoke puts off
                // choosing All until a later pass, so the rows are built after this method and the
                // select-all tick below have finished.
                Dispatcher.CurrentDispatcher.BeginInvoke(
                new Action(() =>
                {
                    SelectedEntityActionIndex = (int)SelectRecordsViewModel.EntityActionTypeEnum.All;
                }));
                IsBusy = false;
                // With no records, the banner made visible in Enter stays up and now carries the
                // no-records text.
                if (SelectedEntityVM.Count + UnselectedEntityVM.Count == 0)
                {
                    DisplayNoRecordFoundPopUp();
                }
                else
                {
                    // Remove the message as we have successfully got some results.
                    this.ErrorMessageVisibility = Visibility.Collapsed;

                    // Select-all is ticked only when every record was preselected; for example, 5
                    // records with 0 unselected ticks it. Enter reset it to false, so otherwise it
                    // stays unticked.
                    if (0 == UnselectedEntityVM.Count)
                    {
                        // Select all entity
                        IsAllEntitySelected = true;
                    }
                }

                // Search and the combo, which Enter disabled, are enabled again unless the
                // rule-based selection is on.
                IsEntitySearchAndComboBoxEnabled = !IsDynamicSelected;
            }

            // This runs on both success and failure so WPF re-evaluates CanExecute for the bound
            // commands.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Gets the command that is executed when the AutoCheckBox is Checked or Unchecked.
        /// </summary>
        public ICommand AutoCheckBoxSelect
        {
            get
            {
                // A new command instance is built on every read.
                return new DelegatedCommand(this.AutoCheckBoxSelectAction, null);
            }
        }

        /// <summary>
        /// Asks the user to confirm a change that undoes the dynamic selection.
        /// </summary>
        /// <param name="isAutoCheckBox">The check box type.</param>
        /// <returns>Boolean isContinue.</returns>
        private bool DisplayPopUpOnUnselectedCheckBox(bool isAutoCheckBox)
        {
            var caption = "";
            var message = "";

            // Caption and text follow the entity type, and anything other than CUSTOMER or VENDOR
            // gets the employee wording. isAutoCheckBox chooses between the wording for turning
            // off the dynamic box and the wording for unticking records.
            if (this.Group.GroupEntityType == GroupModel.QBDomainType.CUSTOMER)
            {
                caption = StringResource.CustomerGroupMessageHeader;
                if (isAutoCheckBox)
                {
                    message = StringResource.CustomerAutoCheckBoxPopUpMessage + "\n\n" + StringResource.DoYouWantToContinue;
                }
                else
                {
                    message = StringResource.UnselectCustomerCheckBoxPopUpMessage + "\n\n" + StringResource.DoYouWantToContinue;
                }
            }
            else if (this.Group.GroupEntityType == GroupModel.QBDomainType.VENDOR)
            {
                caption = StringResource.VendorGroupMessageHeader;
                if (isAutoCheckBox)
                {
                    message = StringResource.VendorAutoCheckBoxPopUpMessage + "\n\n" + StringResource.DoYouWantToContinue;
                }
                else
                {
                    message = StringResource.UnselectVendorCheckBoxPopUpMessage + "\n\n" + StringResource.DoYouWantToContinue;
                }
            }
            else
            {
                caption = StringResource.EmployeeGroupMessageHeader;
                if (isAutoCheckBox)
                {
                    message = StringResource.EmployeeAutoCheckBoxPopUpMessage + "\n\n" + StringResource.DoYouWantToContinue;
                }
                else
                {
                    message = StringResource.UnselecteMPLOYEECheckBoxPopUpMessage + "\n\n" + StringResource.DoYouWantToContinue;
                }
            }

            IDialog<MessageBoxResult> dialog = new MessageDialog(caption, message, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
            MessageBoxResult result = dialog.Show();

            // Only an explicit No cancels; any other result counts as consent.
            if (result.Equals(MessageBoxResult.No))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Action performed when the AutoCheckBox is triggered.
        /// </summary>
        /// <param name="param">param.</param>
        private void AutoCheckBoxSelectAction(object param)
        {
            // The binding has already flipped IsDynamicSelected when this runs. Turning it on is
            // undone while any record is unticked: with 10 records and 2 unticked, the box snaps
            // back off. With every record ticked it stays on.
            if (IsDynamicSelected && UnselectedEntityVM.Count > 0)
            {
                this.IsDynamicSelected = false;
            }
            else
            {
                // Turning the dynamic box off needs confirmation. On No the box is ticked again.
                if (!IsDynamicSelected)
                {
                    if (!this.DisplayPopUpOnUnselectedCheckBox(true))
                    {
                        this.IsDynamicSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Invoked when entity viewmodel is selected.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event argument.</param>
        private void OnSelect(object sender, EntityViewModelEventArgs e)
        {
            // The record moves to the selected side and the count is updated. The rule-based
            // selection is left as it is, because ticking cannot conflict with it.
            this.SelectedEntities.Add(e.EntityVM.EntityModel);
            SelectedEntityVM.Add(e.EntityVM);
            UnselectedEntityVM.Remove(e.EntityVM);
            EntityCount = this.SelectedEntities.Count;

            // Ticking the last unticked record also ticks select-all.
            if (0 == UnselectedEntityVM.Count)
            {
                IsAllEntitySelected = true;
            }
        }

        /// <summary>
        /// Invoked when entity viewmodel is de-selected.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event argument.</param>
        private void OnDeselect(object sender, EntityViewModelEventArgs e)
        {
            // Remove returns true only if the record was counted as selected. Only then can
            // unticking break the rule-based selection and need confirmation.
            if (this.SelectedEntities.Remove(e.EntityVM.EntityModel))
            {
                if (this.IsDynamicSelected)
                {
                    if (this.DisplayPopUpOnUnselectedCheckBox(false))
                    {
                        this.IsDynamicSelected = false;
                    }
                    else
                    {
                        // On No the row is ticked again and its model put back. The view model
                        // never left SelectedEntityVM, so the lists need no repair. Add appends,
                        // so the record moves to the end of SelectedEntities.
                        e.EntityVM.IsEntitySelected = true;
                        this.SelectedEntities.Add(e.EntityVM.EntityModel);
                        EntityCount = this.SelectedEntities.Count;
                        return;
                    }
                }
            }

            // This is reached after confirming, when the rule-based selection was off, or when the
            // record was not in SelectedEntities.
            SelectedEntityVM.Remove(e.EntityVM);
            UnselectedEntityVM.Add(e.EntityVM);
            EntityCount = this.SelectedEntities.Count;

            // Any unticked record leaves select-all unticked.
            if (0 < UnselectedEntityVM.Count)
            {
                IsAllEntitySelected = false;
            }
        }

        /// <summary>
        /// Gets Current busy indicator message.
        /// </summary>
        /// <returns>Busy message based on current busy status.</returns>
        public string GetBusyMessage()
        {
            return StringResource.LoadingEntities;
        }

        /// <summary>
        /// Whenever user input data gets saved in model.
        /// </summary>
        public void UpdateModel()
        {
            // Nothing to do; the model is updated as entities are selected or deselected.
        }

        /// <summary>
        /// Handles the validation of page user input.
        /// </summary>
        /// <returns>A string indicating the validation error message.</returns>
        public string Validate()
        {
            // This always returns an empty message, so this page never blocks moving on through
            // validation.
            return string.Empty;
        }
        #endregion IViewModel

        /// <summary>
        /// Filter list of entities for the given string.
        /// </summary>
        private void SearchInAllEntityListBasedOnSearchText()
        {
            // ToLower on both sides makes the match ignore case under the current culture, and
            // SearchText must not be null. Empty text returns the whole category, with selected
            // records first.
            string searchWord = SearchText.ToLower();
            ObservableCollection<EntityViewModel> resultSet;
            if (searchWord.Length == 0)
            {
                resultSet = new ObservableCollection<EntityViewModel>(this.SelectedEntityVM);
                foreach (var vm in UnselectedEntityVM)
                {
                    resultSet.Add(vm);
                }
            }
            else
            {
                resultSet = new ObservableCollection<EntityViewModel>();
                // Matches keep the selected-then-unselected order of the All view.
                foreach (var vm in SelectedEntityVM)
                {
                    if (vm.EntityName.ToLower().Contains(searchWord))
                    {
                        resultSet.Add(vm);
                    }
                }

                foreach (var vm in UnselectedEntityVM)
                {
                    if (vm.EntityName.ToLower().Contains(searchWord))
                    {
                        resultSet.Add(vm);
                    }
                }
            }

            this.EntitiesVM = resultSet;
        }

        /// <summary>
        /// Filter the selected entities for the given string.
        /// </summary>
        private void SearchInSelectedEntityListBasedOnSearchText()
        {
            // The matching rules are the same as the All search, limited to selected records.
            string searchWord = SearchText.ToLower();
            ObservableCollection<EntityViewModel> resultSet;
            if (searchWord.Length == 0)
            {
                resultSet = new ObservableCollection<EntityViewModel>(this.SelectedEntityVM);
            }
            else
            {
                resultSet = new ObservableCollection<EntityViewModel>();

                foreach (var vm in SelectedEntityVM)
                {
                    if (vm.EntityName.ToLower().Contains(searchWord))
                    {
                        resultSet.Add(vm);
                    }
                }
            }

            EntitiesVM = resultSet;
        }

        /// <summary>
        /// Filter the unselected eneities for the given string.
        /// </summary>
        private void SearchInUnSelectedEntityListBasedOnSearchText()
        {
            // The matching rules are the same as the All search, limited to unselected records.
            string searchWord = SearchText.ToLower();
            ObservableCollection<EntityViewModel> resultSet;
            if (searchWord.Length == 0)
            {
                resultSet = new ObservableCollection<EntityViewModel>(this.UnselectedEntityVM);
            }
            else
            {
                resultSet = new ObservableCollection<EntityViewModel>();
                foreach (var vm in UnselectedEntityVM)
                {
                    if (vm.EntityName.ToLower().Contains(searchWord))
                    {
                        resultSet.Add(vm);
                    }
                }
            }

            EntitiesVM = resultSet;
        }

        /// <summary>
        /// Gets the command when user clicks on the entity search clear button.
        /// </summary>
        public ICommand EntitySearchClear
        {
            get
            {
                return new DelegatedCommand(EntitySearchClearAction, null);
            }
        }

        /// <summary>
        /// Action when user clicks on the entity search clear button.
        /// </summary>
        /// <param name="param">Args.</param>
        private void EntitySearchClearAction(object param)
        {
            EntitySearchButtonVisibility = Visibility.Visible;
            EntityClearButtonVisibility = Visibility.Collapsed;
            IsSearchTextBoxEnabled = true;
            // The text is cleared before UpdateEntityList so the list goes back to the whole
            // category. Through SearchText this also disables the search button.
            SearchText = "";
            UpdateEntityList();
        }

        /// <summary>
        /// Gets the command when user clicks on the entity search button.
        /// </summary>
        public ICommand EntitySearch
        {
            get
            {
                return new DelegatedCommand(EntitySearchAction, null);
            }
        }

        /// <summary> 
        /// Updates the list entity based on action being selected.
        /// </summary>
        private void UpdateEntityList()
        {
            // Any other index, such as -1, leaves the displayed list as it is.
            if (this.SelectedEntityActionIndex == (int)SelectRecordsViewModel.EntityActionTypeEnum.All)
            {
                SearchInAllEntityListBasedOnSearchText();
            }
            else if (this.SelectedEntityActionIndex == (int)SelectRecordsViewModel.EntityActionTypeEnum.Selected)
            {
                SearchInSelectedEntityListBasedOnSearchText();
            }
            else if (this.SelectedEntityActionIndex == (int)SelectRecordsViewModel.EntityActionTypeEnum.Unselected)
            {
                SearchInUnSelectedEntityListBasedOnSearchText();
            }
        }

        /// <summary>
        /// Action when user click on entity search button.
        /// </summary>
        /// <param name="param">args.</param>
        private void EntitySearchAction(object param)
        {
            // The box stays locked while a filter is applied, and the clear button is the way
            // back. The filtered list is a snapshot: ticks made afterwards do not move rows.
            EntitySearchButtonVisibility = Visibility.Collapsed;
            EntityClearButtonVisibility = Visibility.Visible;
            IsSearchTextBoxEnabled = false;
            UpdateEntityList();
        }

        /// <summary>
        /// Gets the command when user presses enter key in search box.
        /// </summary>
        public ICommand EnterPressOnSearchBox
        {
            get
            {
                return new DelegatedCommand(OnEnterPressOnSearchBoxAction, null);
            }
        }

        /// <summary>
        /// Action when user presses enter key in search box.
        /// </summary>
        /// <param name="param">args.</param>
        private void OnEnterPressOnSearchBoxAction(object param)
        {
        }
    }
}
