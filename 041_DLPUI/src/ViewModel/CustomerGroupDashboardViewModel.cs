namespace DLP.UI.ViewModel
{
    #region Namespaces

    using DLP.UI.Commands;
    using DLP.UI.DataAccess;
    using DLP.UI.Model;
    using DLP.UI.Resources;
    using DLP.UI.View.CreateGroup;
    using DLP.UI.ViewModel.Base;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Input;

    using ManagedModel = UI.Model;
    using ManagedCommon.Dialogs;
    using DLP.UI.Dialogs;
    using DialogFactory = ManagedCommon.Dialogs.DialogFactory;
    using ManagedCommon.Utils.Tracing;
    #endregion Namespaces

    /// <summary>
    /// Class for Customer Group Dashboard View Model
    /// </summary>
    internal class CustomerGroupDashboardViewModel : BaseViewModel, IViewModel<bool>
    {
        #region Members
        /// <summary>
        /// Bound list of row view models, one per group in ModelCollection; rows are only ever
        /// appended, and sorting replaces the whole list.
        /// </summary>
        private IList<CustomerGroupViewModel> customerGroupsField;
        private string RoleGroupLabelfield;
        private string roleNamefield;
        private IList<ExtendedCommand> panelCommandsField;
        private bool isZeroStateField;
        private bool isAllowToCreateCustomerField;

        #endregion members

        #region Implement IViewModel Interface
        /// <summary>
        /// Part of IViewModel&lt;bool&gt;; this class never raises it.
        /// </summary>
        public event EventHandler<CancelledEventArgs<bool>> Cancelled;

        public event EventHandler<FinishedEventArgs<bool>> Finished;


        /// <summary>
        /// The setter raises change notification so the view rebinds when a sort command assigns a
        /// new sorted list.
        /// </summary>
        public IList<CustomerGroupViewModel> CustomerGroups
        {
            get { return this.customerGroupsField; }
            set { this.SetProperty(ref this.customerGroupsField, value, "CustomerGroups"); }
        }

        /// <summary>
        /// Gets Model Collection
        /// </summary>
        public IGroupCollectionModel ModelCollection
        {
            // Set once in the constructor; the GroupAdded handler attached there keeps the rows in
            // step with this model.
            get;
            private set;
        }

        /// <summary>
        /// Property to for the role label Message
        /// </summary>
        public string RoleGroupLabel
        {
            get { return RoleGroupLabelfield; }
            set
            {
                SetProperty(ref RoleGroupLabelfield, value, "RoleGroupLabel");
            }
        }

        /// <summary>
        /// Plain field with no change notification, so the view does not see later assignments.
        /// </summary>
        public string RoleName
        {
            get
            {
                return roleNamefield;
            }
            set
            {
                roleNamefield = value;
            }

        }

        public IList<ExtendedCommand> PanelCommands
        {
            get { return this.panelCommandsField; }
            set
            {
                SetProperty(ref this.panelCommandsField, value, "PanelCommands");
            }
        }

        /// <summary>
        /// True until at least one group exists; it decides whether an OK command is offered and
        /// which role label is shown.
        /// </summary>
        public bool IsZeroState
        {
            get
            {
                return isZeroStateField;
            }
            set
            {
                SetProperty(ref isZeroStateField, value, "IsZeroState");
            }
        }

        /// <summary>
        /// Holds only the checkbox state; it reaches the model only when the AllowToCreateCustomer
        /// command runs.
        /// </summary>
        public bool IsAllowToCreateCustomer
        {
            get
            {
                return isAllowToCreateCustomerField;
            }

            set
            {
                isAllowToCreateCustomerField = value;
            }
        }
        #endregion Implement IViewModel Interface

        #region Sorting Commands

        /// <summary>
        /// Command to sort by the customer group name
        /// </summary>
        public ICommand SortByName
        {
            get
            {
                // A new command is built on every read; it reads the current list and writes the
                // sorted result back through the setter, which notifies the view.
                return new GenericSortCommand<string, CustomerGroupViewModel>(() => CustomerGroups,
                        (a) => CustomerGroups = a, (d) => d.Name);
            }
        }

        /// <summary>
        /// Command to sort by the customer group created on
        /// </summary>
        public ICommand SortByCreatedOn
        {
            get
            {
                // Sorts on the numeric SortByCreatedOn value rather than the display string
                // CreatedOn.
                return new GenericSortCommand<long, CustomerGroupViewModel>(() => CustomerGroups,
                        (a) => CustomerGroups = a, (d) => d.SortByCreatedOn);
            }
        }
        #endregion Sorting Commands

        #region Create New Customer Group Commands

        /// <summary>
        /// Command to Allow to create customer on left top
        /// </summary>
        public ICommand AllowToCreateCustomer
        {
            get
            {
                return new DelegatedCommand(AllowToCreateCustomerAction, null);
            }
        }

        /// <summary>
        /// Copies the checkbox value into the collection model; nothing is written to the database
        /// until OK runs.
        /// </summary>
        private void AllowToCreateCustomerAction(object param)
        {
            // To Save allow to create customer for the role
            ((CustomerGroupCollectionModel)ModelCollection).CustomerCreateBit = IsAllowToCreateCustomer;
        }
        #endregion Create New Customer Group Commands

        #region SettingPanelCommands

        protected void OnFinished()
        {
            if (Finished != null)
            {
                Finished(this, new FinishedEventArgs<bool>(true));
            }
        }

        protected void OnCancelled(bool isForced)
        {
            if (Cancelled != null)
            {
                Cancelled(this, new CancelledEventArgs<bool>(isForced, false));
            }
        }

        /// <summary>
        /// Cancel raises Finished with true, the same as OK, and does not raise Cancelled;
        /// entitlement changes are simply not saved.
        /// </summary>
        private void CancelAction(object parms)
        {
            if (Finished != null)
            {
                Finished(this, new FinishedEventArgs<bool>(true));
            }
        }

        /// <summary>
        /// OK does nothing while there are no groups, so the dialog stays open.
        /// </summary>
        private void OKAction(object parms)
        {
            if (IsZeroState)
            {
                return;
            }

            // A failed save is traced and shown to the user; the dialog stays open.
            if (!GroupsDataProvider.SaveGroupEntitlementToDB(this.ModelCollection))
            {
                TraceMessage.Error("DLP Engine : error occurred on saving group entitlement to DB");
                ShowSaveFailure();
                return;
            }

            OnFinished();

        }

        /// <summary>
        /// Tells the user that the entitlements were not saved. Kept out of OKAction, which also
        /// runs where the WPF dialogs cannot load.
        /// </summary>
        private void ShowSaveFailure()
        {
            new MessageDialog(StringResource.Error, StringResource.GenericErrorMessage,
                MessageBoxButton.OK, MessageBoxImage.Error).Show();
        }

        /// <summary>
        /// Command to execute OK Action
        /// </summary>
        public ICommand CmdOk
        {
            get
            {
                return new DelegatedCommand(OKAction, null);
            }
        }

        /// <summary>
        /// Command to execute Cancel Action
        /// </summary>
        public ICommand CmdCancel
        {
            get
            {
                return new DelegatedCommand(CancelAction, null);
            }
        }

        /// <summary>
        /// Method to initialize setting panel commands
        /// </summary>
        private void InitializeControlCommands()
        {
            // OK is added only when groups exist, and Cancel is added after it, so the order is
            // always OK then Cancel.
            if (!IsZeroState)
            {
                this.PanelCommands.Add(new ExtendedCommand("OK", true, OKAction, null));
            }

            this.PanelCommands.Add(new ExtendedCommand("Cancel", false, CancelAction, null));
        }
        #endregion SettingPanelCommands

        #region Create New Customer Group Commands

        /// <summary>
        /// Command to create New Customer Group
        /// </summary>
        public ICommand CreateNewCustomerGroup
        {
            get
            {
                return new DelegatedCommand(CreateNewCustomerGroupAction, null);
            }
        }

        public bool CanCancel
        {
            get { return true; }
        }

        #endregion Create New Customer Group Commands

        #region ModelCollection Change
        /// <summary>
        /// Event handler for new group added event from model.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">GroupCollectionEventArgs</param>
        private void OnNewGroup(object sender, GroupCollectionEventArgs e)
        {
            // The first group leaves the zero state: the label changes, and the commands are
            // cleared and rebuilt so that OK appears. Clearing first stops Cancel from being
            // listed twice.
            if (IsZeroState)
            {
                IsZeroState = false;
                this.RoleGroupLabel = StringResource.NonZeroStateContent;
                this.PanelCommands.Clear();

                InitializeControlCommands();
            }
            AddCustomerGroup(e.Group);
        }
        #endregion

        /// <summary>
        /// Method to perform the create new customer group action
        /// </summary>
        /// <param name="param">parameter from the binder</param>
        private void CreateNewCustomerGroupAction(object param)
        {
            try
            {
              
                new DialogFactory().CreateNativeModelDialog<bool>(new Container<bool>(new CreateGroupView(),
                   new CreateGroupViewModel(this.ModelCollection,
                       new CustomerGroupModel()
                       { GroupEntityType = GroupModel.QBDomainType.CUSTOMER }),
                            "Create Customer Group", string.Empty, false)).Show();
            }
            catch (Exception e)
            {
                // Any failure to open the dialog is traced and shown to the user instead of being
                // rethrown.
                TraceMessage.Error("DLP : Error in customer create group window launch " + e.ToString());
                new MessageDialog(StringResource.Error, StringResource.GenericErrorMessageToLaunchWindow,
                    MessageBoxButton.OK, MessageBoxImage.Error).Show();
            }
        }

        /// <summary>
        /// Add the Customer group to the Observable collection
        /// </summary>
        /// <param name="cgModel">customer group model</param>
        private void AddCustomerGroup(GroupModel cgModel)
        {
            var cgViewModel = new CustomerGroupViewModel(cgModel);
            this.CustomerGroups.Add(cgViewModel);
        }

        /// <summary>
        /// Method to initialize the Customer Group in the collection
        /// </summary>
        private void InitializeCustomerGroup()
        {
            // Any group leaves the zero state; with no groups IsZeroState stays true from the
            // constructor.
            foreach (GroupModel egModel in ModelCollection.Groups)
            {
                if (IsZeroState)
                {
                    IsZeroState = false;
                }
                AddCustomerGroup(egModel);
            }

            if (this.IsZeroState)
            {
                this.RoleGroupLabel = StringResource.ZeroStateContent;

            }
            else
            {
                this.RoleGroupLabel = StringResource.NonZeroStateContent;
            }

        }

        /// <summary>
        /// Initializes a new instance of
        /// CustomerGroupDashboardViewModel class
        /// </summary>
        /// <param name="roleName">rolename of currentSelected role</param>
        /// <param name="roleId">roleid of currently selected role</param>
        public CustomerGroupDashboardViewModel(string roleName, int roleId)
        {
            // Must be set before InitializeCustomerGroup and InitializeControlCommands, which both
            // read it.
            IsZeroState = true;

            RoleName = roleName;

            this.CustomerGroups = new ObservableCollection<CustomerGroupViewModel>();

            this.PanelCommands = new ObservableCollection<ExtendedCommand>();

            // The handler is attached before the rows are filled, so groups added later are
            // appended after the loaded ones.
            ModelCollection = GroupsDataProvider.GetCustomerModelCollectionWithAction(roleId);

            ModelCollection.GroupAdded += OnNewGroup;

            ((CustomerGroupCollectionModel)ModelCollection).RoleId = roleId;

            // Reads the stored create-customer flag after RoleId has been set on the model.
            this.IsAllowToCreateCustomer = ((CustomerGroupCollectionModel)ModelCollection).CustomerCreateBit;

            InitializeCustomerGroup();

            // Runs after the groups load so that IsZeroState already reflects whether OK should
            // appear.
            InitializeControlCommands();
        }
    }
}
