/*
 * Shows one role's employee groups as a dashboard and saves their entitlements when confirmed. The
 * constructor loads the role's group collection from GroupsDataProvider, subscribes to its
 * GroupAdded event, reads the create-employee flag, wraps each group in an EmployeeGroupViewModel
 * and then builds the panel commands. IsZeroState starts true and turns false once any group
 * appears; it decides the label text and whether an OK command is offered. OK saves through
 * GroupsDataProvider and raises Finished only on success, while Cancel raises Finished without
 * saving.
 */
namespace DLP.UI.ViewModel
{
    #region NameSpaces

    using DLP.UI.Commands;
    using DLP.UI.DataAccess;
    using DLP.UI.Model;
    using DLP.UI.Resources;
    using DLP.UI.View.CreateGroup;
    using DLP.UI.ViewModel.Base;
    using ManagedCommon.Dialogs;
    using ManagedCommon.Utils.Tracing;
    using ManagedModel = UI.Model;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Input;
    using DLP.UI.Dialogs;
    using DialogFactory = ManagedCommon.Dialogs.DialogFactory;
    #endregion NameSpaces

    /// <summary>
    /// Class for Employee Group Dashboard View Model
    /// </summary>
    internal class EmployeeGroupDashboardViewModel : BaseViewModel, IViewModel<bool>
    {
        #region Members
        /// <summary>
        /// One view model per GroupModel, filled by the constructor and by OnNewGroup; the sort
        /// commands replace the whole list through the EmployeeGroups setter.
        /// </summary>
        private IList<EmployeeGroupViewModel> employeeGroupsField;

        private IList<ExtendedCommand> panelCommandsField;
        /// <summary>
        /// True while the role has no groups. InitializeControlCommands reads this field directly
        /// rather than through the property.
        /// </summary>
        private bool isZeroStateField;
        private string roleNamefield;
        private string RoleGroupLabelfield;
        private bool isAllowToCreateEmployeeField;
        #endregion members

        #region Implement IViewModel Interface

        /// <summary>
        /// Raised with a true result both after a successful save and by CancelAction.
        /// </summary>
        public event EventHandler<FinishedEventArgs<bool>> Finished;

        public event EventHandler<CancelledEventArgs<bool>> Cancelled;

        public IList<EmployeeGroupViewModel> EmployeeGroups
        {
            get { return employeeGroupsField; }
            set { SetProperty(ref employeeGroupsField, value, "EmployeeGroups"); }
        }

        public IList<ExtendedCommand> PanelCommands
        {
            get { return panelCommandsField; }
            set
            {
                SetProperty(ref panelCommandsField, value, "PanelCommands");
            }
        }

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

        public string RoleGroupLabel
        {
            get
            {
                return RoleGroupLabelfield;
            }
            set
            {
                this.SetProperty(ref RoleGroupLabelfield, value, "RoleGroupLabel");
            }
        }

        public bool CanCancel
        {
            get
            {
                return true;
            }
        }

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
        /// Raises Finished, not Cancelled, with the same true result that OnFinished uses. No save
        /// is made here, so checkbox changes held in the group models are not passed to
        /// SaveGroupEntitlementToDB.
        /// </summary>
        private void CancelAction(object parms)
        {
            if (Finished != null)
            {
                Finished(this, new FinishedEventArgs<bool>(true));
            }
        }

        private void OKAction(object parms)
        {
            // With no groups there is nothing to save, so it returns without raising Finished and
            // the dialog stays open.
            if (IsZeroState)
            {
                return;
            }

            // A save failure is traced and shown to the user; the dialog stays open.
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

        private void InitializeControlCommands()
        {
            // OK is offered only once groups exist, and Cancel is always offered. This runs at
            // construction and again after OnNewGroup clears the list, so the panel holds either
            // Cancel alone or OK followed by Cancel.
            if (!isZeroStateField)
            {
                this.PanelCommands.Add(new ExtendedCommand("OK", true, OKAction, null));
            }

            this.PanelCommands.Add(new ExtendedCommand("Cancel", false, CancelAction, null));
        }

        #region Modelcollectionchange
        /// <summary>
        /// Event handler for new group added event from model.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">GroupCollectionEventArgs</param>
        private void OnNewGroup(object sender, GroupCollectionEventArgs e)
        {
            // The first group added in zero state switches the label and rebuilds the panel so
            // that OK appears; later additions only append to EmployeeGroups.
            if (IsZeroState)
            {
                IsZeroState = false;
                this.RoleGroupLabel = StringResource.NonZeroStateContent;
                this.PanelCommands.Clear();

                InitializeControlCommands();
            }
            AddEmployeeGroup(e.Group);
        }
        #endregion
        /// <summary>
        /// Set once in the constructor. The casts in this class assume its runtime type is
        /// EmployeeGroupCollectionModel and throw InvalidCastException otherwise.
        /// </summary>
        public IGroupCollectionModel ModelCollection
        {
            get;
            private set;
        }

        /// <summary>
        /// The setter raises no change notification; the value reaches the model only when the
        /// AllowToCreateEmployee command runs.
        /// </summary>
        public bool IsAllowToCreateEmployee
        {
            get
            {
                return isAllowToCreateEmployeeField;
            }

            set
            {
                isAllowToCreateEmployeeField = value;
            }
        }

        #endregion Implement IViewModel Interface

        #region Sorting Commands

        /// <summary>
        /// Command to sort by the employee group name
        /// </summary>
        public ICommand SortByName
        {
            get
            {
                // The command reads the current list through the getter and writes the sorted
                // result back through the setter, keyed on Name.
                return new GenericSortCommand<string, EmployeeGroupViewModel>(() => EmployeeGroups,
                        (a) => EmployeeGroups = a, (d) => d.Name);
            }
        }

        /// <summary>
        /// Command to sort by the employee group created on
        /// </summary>
        public ICommand SortByCreatedOn
        {
            get
            {
                // Sorts on the numeric SortByCreatedOn value rather than the CreatedOn display
                // string, so dates order by value and not alphabetically.
                return new GenericSortCommand<long, EmployeeGroupViewModel>(() => EmployeeGroups,
                        (a) => EmployeeGroups = a, (d) => d.SortByCreatedOn);
            }
        }
        #endregion Sorting Commands

        #region Create New Employee Group Commands
        /// <summary>
        /// Command to Allow to create employee on left top
        /// </summary>
        public ICommand AllowToCreateEmployee
        {
            get
            {
                return new DelegatedCommand(AllowToCreateEmployeeAction, null);
            }
        }

        /// <summary>
        /// Copies the bound flag onto the collection model; until this runs, a toggle changes only
        /// this view model's field.
        /// </summary>
        private void AllowToCreateEmployeeAction(object param)
        {
            // To Save Employee Create Bit to database
            ((EmployeeGroupCollectionModel)ModelCollection).EmployeeCreateBit = IsAllowToCreateEmployee;
        }
        /// <summary>
        /// Add the employee group to the Observable collection
        /// </summary>
        /// <param name="egModel">employee group model</param>
        private void AddEmployeeGroup(GroupModel egModel)
        {
            var egViewModel = new EmployeeGroupViewModel(egModel);
            this.EmployeeGroups.Add(egViewModel);
        }

        private void InitializeEmployeeGroup()
        {
            // A null Groups list is treated like an empty one, so the dashboard stays in zero
            // state with the zero-state label.
            if (ModelCollection.Groups != null)
            {
                foreach (GroupModel egModel in ModelCollection.Groups)
                {
                    // Only the first group changes the state; each later pass finds it already
                    // false.
                    if (IsZeroState)
                    {
                        IsZeroState = false;
                    }
                    AddEmployeeGroup(egModel);
                }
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
        private void CreateNewEmployeeGroupAction(object param)
        {
            try
            {
                // The dialog receives the shared ModelCollection and a new model typed EMPLOYEE.
                // This method adds nothing to EmployeeGroups itself; the list grows only through
                // OnNewGroup when ModelCollection raises GroupAdded.
                new DialogFactory().CreateNativeModelDialog<bool>(new Container<bool>(new CreateGroupView(),
                    new CreateGroupViewModel(this.ModelCollection,
                        new EmployeeGroupModel()
                        { GroupEntityType = GroupModel.QBDomainType.EMPLOYEE }),
                            "Create Employee Group", string.Empty, false)).Show();
            }
            catch (Exception e)
            {

                // Any exception thrown while building or showing the dialog is traced with its
                // full text, and a generic launch-error message is then shown.
                TraceMessage.Error("DLP : Error in employee create group window launch " + e.ToString());
                new MessageDialog(StringResource.Error, StringResource.GenericErrorMessageToLaunchWindow,
                    MessageBoxButton.OK, MessageBoxImage.Error).Show();
            }

        }
        /// <summary>
        /// Command to create New Employee Group
        /// </summary>
        public ICommand CreateNewEmployeeGroup
        {
            get
            {
                return new DelegatedCommand(CreateNewEmployeeGroupAction, null);
            }
        }

        #endregion Create New Employee Group Commands

        /// <summary>
        /// Initializes a new instance of
        /// EmployeeGroupDashboardViewModel class
        /// </summary>
        /// <param name="roleName">Rolename Of currently selected Role</param>
        /// <param name="roleId">roleId of currentlt selected role</param>
        public EmployeeGroupDashboardViewModel(string roleName, int roleId)
        {
            // Must be true before InitializeEmployeeGroup, which clears it on the first group it
            // finds; the value then decides which panel commands are built.
            IsZeroState = true;
            RoleName = roleName;

            this.EmployeeGroups = new ObservableCollection<EmployeeGroupViewModel>();

            // Create Panel Commands
            this.PanelCommands = new ObservableCollection<ExtendedCommand>();

            // The role id selects which groups and entitlements are loaded into the collection
            // model.
            ModelCollection = GroupsDataProvider.GetEmployeeModelCollectionWithAction(roleId);

            // Groups already in the loaded list are added by InitializeEmployeeGroup, not by this
            // handler; the handler covers groups added later, for example by the create-group
            // dialog.
            ModelCollection.GroupAdded += OnNewGroup;

            ((EmployeeGroupCollectionModel)ModelCollection).RoleId = roleId;

            // Seeds the checkbox from the stored flag so the dashboard opens showing the role's
            // current setting.
            this.IsAllowToCreateEmployee = ((EmployeeGroupCollectionModel)ModelCollection).EmployeeCreateBit;


            InitializeEmployeeGroup();

            // Must follow InitializeEmployeeGroup, because the presence of OK depends on the zero
            // state that the loop settles. For example, a role with two groups gets OK and Cancel,
            // and a role with none gets only Cancel.
            InitializeControlCommands();
        }
    }
}
