/*
 * Backs the employee tab of the groups screen by wrapping each stored employee group in an
 * EmployeeGroupViewModel row. It keeps the rows, the zero-state flag and ModelCollection in step
 * as groups are added, edited, deleted or sorted. The constructor loads groups only when the
 * bridge grants view permission, and it routes every row's Edit and Delete events to the handlers
 * here. Edit and delete ask the bridge about admin rights, permissions and DLP usage to pick a
 * message box, and only a Yes answer leads on to the editor or the delete call. GenericSortCommand
 * reorders rows by replacing Groups with a sorted copy.
 */
using DLP.UI.Commands;
using DLP.UI.Dialogs;
using DialogFactory = ManagedCommon.Dialogs.DialogFactory;
using DLP.UI.Helpers;
using Constants = DLP.UI.Helpers.Constants;
using DLP.UI.Model;
using DLP.UI.NativeBridge;
using DLP.UI.ViewModel.Base;
using ManagedCommon.Dialogs;
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DLP.UI.ViewModel
{
    public class EmployeeTabViewModel : BaseViewModel
    {
        /// <summary>
        /// One bridge instance is shared by every EmployeeTabViewModel, and all permission, admin,
        /// DLP-usage and tracking queries in this class go through it.
        /// </summary>
        private static IDLPBridge bridge = new DLPBridge();

        /// <summary>
        /// Guards OnEmployeeGroupEdit so that an Edit request arriving while another is still being
        /// handled is ignored rather than opening a second prompt.
        /// </summary>
        bool inEditMode;
        /// <summary>
        /// Stays null when the user may not view employee groups, because it is only loaded inside
        /// the permission check in the constructor.
        /// </summary>
        public IGroupCollectionModel ModelCollection { get; private set; }

        private IList<EmployeeGroupViewModel> GroupFields;
        /// <summary>
        /// The sort commands replace this list wholesale, so the setter goes through SetProperty to
        /// tell the view a new list is bound. Adds and removes in the handlers act on whichever
        /// list is current.
        /// </summary>
        public IList<EmployeeGroupViewModel> Groups
        {
            get { return this.GroupFields; }
            set
            {
                this.SetProperty(ref this.GroupFields, value);
            }
        }

        private bool isZeroStateField;
        /// <summary>
        /// True while there are no rows to show. The constructor sets it, the first loaded or added
        /// group clears it, and a delete that empties Groups sets it again.
        /// </summary>
        public bool IsZeroState
        {
            get { return this.isZeroStateField; }
            set
            {
                this.SetProperty(ref this.isZeroStateField, value);
            }
        }

        private bool isPermittedToViewEmployeeGroupsField;
        public bool IsPermittedToViewEmployeeGroups
        {
            get { return this.isPermittedToViewEmployeeGroupsField; }
            set
            {
                this.SetProperty(ref this.isPermittedToViewEmployeeGroupsField, value);
            }
        }
        public string WelcomeText { get; set; }
        public string CreateGroupButtonName { get; set; }

        /// <summary>
        /// Without view permission the constructor leaves Groups and ModelCollection null and
        /// IsZeroState true, and it subscribes to nothing.
        /// </summary>
        public EmployeeTabViewModel()
        {
            inEditMode = false;
            IsZeroState = true;
            IsPermittedToViewEmployeeGroups = bridge.HasPermissionToViewGroups((int)GroupModel.QBDomainType.EMPLOYEE);

            WelcomeText = "Create and manage employee groups based on field like employment type, state and more.";
            CreateGroupButtonName = "Create Employee Group";
            if (IsPermittedToViewEmployeeGroups)
            {
                // The collection's Groups list may be null, which is treated below the same as an
                // empty list.
                ModelCollection = DataAccess.GroupsDataProvider.GetEmployeeModelCollection();

                this.Groups = new ObservableCollection<EmployeeGroupViewModel>();
                if (ModelCollection.Groups != null)
                {
                    foreach (var model in ModelCollection.Groups)
                    {
                        // Any single loaded group ends the zero state, so with zero groups it
                        // stays true.
                        if (this.IsZeroState)
                        {
                            this.IsZeroState = false;
                        }

                        EmployeeGroupViewModel groupVM = new EmployeeGroupViewModel(model);
                        // Each row's Edit and Delete requests come back to this tab, which owns
                        // the dialogs and the ModelCollection.
                        groupVM.EmployeeGroupDeleted += OnEmployeeGroupDelete;
                        groupVM.EmployeeGroupEdited += OnEmployeeGroupEdit;
                        this.Groups.Add(groupVM);
                    }
                }

                // Subscribed after the initial load, so only groups added later go through
                // OnNewGroup. This collection is also handed to the create dialog in
                // CreateGroupAction.
                this.ModelCollection.GroupAdded += OnNewGroup;

            }
        }

        /// <summary>
        /// Wraps a group added to ModelCollection in a row with the same Edit and Delete wiring as
        /// the constructor's rows, and ends the zero state.
        /// </summary>
        void OnNewGroup(object sender, GroupCollectionEventArgs e)
        {
            if (this.IsZeroState)
            {
                this.IsZeroState = false;
            }

            EmployeeGroupViewModel groupVM = new EmployeeGroupViewModel(e.Group);

            groupVM.EmployeeGroupDeleted += OnEmployeeGroupDelete;
            groupVM.EmployeeGroupEdited += OnEmployeeGroupEdit;

            this.Groups.Add(groupVM);
        }

        /// <summary>
        /// Chooses a prompt from three bridge checks. Admins get a Yes/No warning, whose text
        /// differs when the group is used by DLP. Non-admins with edit permission get Yes/No when
        /// the group is not used by DLP, but only an OK notice when it is. Everyone else gets an OK
        /// notice about missing permission. An OK-only box never returns Yes, so those cases end
        /// without opening the editor.
        /// </summary>
        private void OnEmployeeGroupEdit(object sender, EmployeeGroupViewModelEventArgs eventArgs)
        {
            if (!inEditMode)
            {
                // Flag to ensure only one edit yes popup shows executed only when in edit mode false.
                inEditMode = true;
                IDialog<MessageBoxResult> popup = null;
                int groupId = eventArgs.EmployeeGroupViewModel.Model.Id;

                bool isGroupUsedByDLP = bridge.IsGroupUsedByDLP(groupId);

                // To restrict non-admin users form editing if group us used by DLP
                if (bridge.IsAdminUser())
                {
                    if (isGroupUsedByDLP)
                    {
                        popup = new MessageDialog(Resources.StringResource.EmployeeGroupMessageHeader,
                                                        Resources.StringResource.EditGroupUsedByDLPAdminMessage,
                                                        MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    }
                    else
                    {
                        popup = new MessageDialog(Resources.StringResource.EmployeeGroupMessageHeader,
                                                        Resources.StringResource.EditGroupPopUpMessage,
                                                        MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    }
                }
                else if (bridge.HasPermissionToEditGroups((int)GroupModel.QBDomainType.EMPLOYEE))
                {
                    if (isGroupUsedByDLP)
                    {
                        popup = new MessageDialog(Resources.StringResource.EmployeeGroupMessageHeader,
                                                        Resources.StringResource.EditGroupUsedByDLPNonAdminMessage,
                                                        MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        popup = new MessageDialog(Resources.StringResource.EmployeeGroupMessageHeader,
                                                        Resources.StringResource.EditGroupPopUpMessage,
                                                        MessageBoxButton.YesNo, MessageBoxImage.Information);
                    }
                }
                else
                {
                    popup = new MessageDialog(Resources.StringResource.EmployeeGroupMessageHeader,
                                    Resources.StringResource.EditEmployeeGroupNotEnoughPermission,
                                    MessageBoxButton.OK, MessageBoxImage.Information);
                }

                // Only Yes proceeds, and the editor is given the row's own Model object rather
                // than a fresh one.
                if (popup.Show().Equals(MessageBoxResult.Yes))
                {
                    //When we modify any criteria of dynamic group, and if we select no for saving it as static group
                    //we need the dynamic rules and group type Ids again, so we will fetch it from the DB again
                    var groupWithRules = DataAccess.GroupsDataProvider.GetEmployeeGroupWithRules(eventArgs.EmployeeGroupViewModel.Model.Id);
                    if (groupWithRules != null)
                    {
                        // GroupType is refreshed whenever the store returns the group. Rules are
                        // replaced only when the stored rules list is non-null, so a null list
                        // keeps the rules already on the model.
                        eventArgs.EmployeeGroupViewModel.Model.GroupType = groupWithRules.GroupType;
                        if (groupWithRules.Rules != null)
                        {
                            eventArgs.EmployeeGroupViewModel.Model.Rules.Clear();
                            eventArgs.EmployeeGroupViewModel.Model.Rules.AddRange(groupWithRules.Rules);
                        }
                    }
                    // Marks the model editable and tags it as an employee group before the shared
                    // create/edit view model receives it.
                    eventArgs.EmployeeGroupViewModel.Model.SetEditableStatus(true);
                    eventArgs.EmployeeGroupViewModel.Model.GroupEntityType = GroupModel.QBDomainType.EMPLOYEE;
                    DialogFactory dialogFactory = new DialogFactory();
                    // Any exception while building or showing the editor is logged with its full
                    // text and reported in a generic error box. The handler then still reaches the
                    // line that clears inEditMode.
                    try
                    {
                        CreateGroupViewModel createGroupViewModel = new CreateGroupViewModel(eventArgs.EmployeeGroupViewModel.Model);
                        dialogFactory.CreateNativeModelDialog(new Container<bool>(new View.CreateGroup.CreateGroupView(), createGroupViewModel, "Edit Employee group")).Show();
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error($"DLP : Error in employee edit group window launch {ex.ToString()}");
                        popup = new MessageDialog(Resources.StringResource.Error,
                                                    Resources.StringResource.GenericErrorMessageToLaunchWindow,
                                                    MessageBoxButton.OK, MessageBoxImage.Error);
                        popup.Show();
                    }
                }
                // Cleared once the prompt, and the editor if one was shown, have returned, letting
                // the next Edit request through.
                inEditMode = false;
            }
        }

        /// <summary>
        /// Non-admins only get an information box and nothing is deleted. Admins confirm with
        /// Yes/No, and the status from DeleteGroupById then picks the result message. popup is
        /// reassigned in each branch and shown once after the switch.
        /// </summary>
        private void OnEmployeeGroupDelete(object sender, EmployeeGroupViewModelEventArgs eventArgs)
        {
            IDialog<MessageBoxResult> popup = null;
            if (!bridge.IsAdminUser())
            {
                popup = new MessageDialog(Resources.StringResource.EmployeeGroupMessageHeader,
                                Resources.StringResource.DeleteGroupNonAdminMessage,
                                MessageBoxButton.OK, MessageBoxImage.Information);
                popup.Show();
                return;
            }

            popup = new MessageDialog(Resources.StringResource.EmployeeGroupMessageHeader,
                                Resources.StringResource.DeleteGroupPopUpMessage,
                                MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (popup.Show().Equals(MessageBoxResult.Yes))
            {
                Constants.StatusCode deleteStatusCode = DataAccess.GroupsDataProvider.DeleteGroupById(eventArgs.EmployeeGroupViewModel.Model.Id);
                switch (deleteStatusCode)
                {
                    case Constants.StatusCode.Succeeded:
                        {
                            popup = new MessageDialog(Resources.StringResource.EmployeeGroupMessageHeader,
                                    Resources.StringResource.DeleteGroupSuccessMessage,
                                    MessageBoxButton.OK, MessageBoxImage.Information);
                            // On success the model leaves ModelCollection and its row leaves
                            // Groups. If that was the last row, for example Count going from 1 to
                            // 0, the tab returns to the zero state.
                            ModelCollection.Remove(eventArgs.EmployeeGroupViewModel.Model);
                            this.Groups.Remove(eventArgs.EmployeeGroupViewModel);
                            bridge.TrackDLPGroupRoleEvents($"EVENT=GroupsWorkflow_Delete ACTION=GroupDeleted Successfully entityType=Employee");
                            if(Groups.Count==0)
                                this.IsZeroState = true;
                        }
                        break;
                    // A group still used by DLP stays in both lists, and only a warning is shown.
                    case Constants.StatusCode.Used_By_DLP_Error:
                        {
                            popup = new MessageDialog(Resources.StringResource.EmployeeGroupMessageHeader,
                                    Resources.StringResource.DeleteGroupDLPErrorMessage,
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        break;

                    case Constants.StatusCode.Failed:
                        {
                            popup = new MessageDialog(Resources.StringResource.EmployeeGroupMessageHeader,
                                        Resources.StringResource.DeleteGroupFailureMessage,
                                        MessageBoxButton.OK, MessageBoxImage.Warning);
                            TraceMessage.Error($"DLP Engine : error occurred on deleting group from DB");
                        }
                        break;

                    // Any other status gets the same failure text as Failed, but with an error
                    // icon and no trace entry.
                    default:
                        popup = new MessageDialog(Resources.StringResource.EmployeeGroupMessageHeader,
                                        Resources.StringResource.DeleteGroupFailureMessage,
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                }
                popup.Show();
            }
        }

        #region SortCommands
        /// <summary>
        /// Each read of a sort property builds a new command over the current Groups, and the key
        /// selector is the only part that differs between them.
        /// </summary>
        public ICommand SortByName
        {
            get
            {
                return new GenericSortCommand<string, EmployeeGroupViewModel>(
                    () => { return this.Groups; },
                    (g) => { this.Groups = g; },
                    (d) => { return d.Name; });
            }
        }

        public ICommand SortByCreatedOn
        {
            get
            {
                return new GenericSortCommand<long, EmployeeGroupViewModel>(
                    () => { return this.Groups; },
                    (g) => { this.Groups = g; },
                    (d) => { return d.SortByCreatedOn; });
            }
        }

        public ICommand SortByDescription
        {
            get
            {
                return new GenericSortCommand<string, EmployeeGroupViewModel>(
                    () => { return this.Groups; },
                    (g) => { this.Groups = g; },
                    (d) => { return d.Description; });
            }
        }

        public ICommand SortByNoOfEmployee
        {
            get
            {
                return new GenericSortCommand<int, EmployeeGroupViewModel>(
                    () => { return this.Groups; },
                    (g) => { this.Groups = g; },
                    (d) => { return d.NoOfEmployees; });
            }
        }
        #endregion

        public ICommand CreateNewGroup
        {
            get
            {
                return new DelegatedCommand(CreateGroupAction);
            }
        }
        /// <summary>
        /// Checks create permission through the bridge first. With permission, it opens the create
        /// dialog on a new EmployeeGroupModel tagged as an employee group and passes
        /// ModelCollection, whose GroupAdded event OnNewGroup listens to.
        /// </summary>
        private void CreateGroupAction(object param)
        {
            if (!bridge.HasPermissionToCreateGroup((int)GroupModel.QBDomainType.EMPLOYEE))
            {
                IDialog<MessageBoxResult> popup = new MessageDialog(Resources.StringResource.EmployeeGroupMessageHeader,
                                    Resources.StringResource.CreateEmployeeGroupNotEnoughPermission,
                                     MessageBoxButton.OK, MessageBoxImage.Information);
                popup.Show();
            }
            else
            {
                DialogFactory factory = new DialogFactory();

                try
                {
                    var createGroupViewModel = new CreateGroupViewModel(ModelCollection,
                        new EmployeeGroupModel { GroupEntityType = GroupModel.QBDomainType.EMPLOYEE });

                    factory.CreateNativeModelDialog(new Container<bool>(new View.CreateGroup.CreateGroupView(), createGroupViewModel, "Create Employee group")).Show();
                }
                catch (Exception ex)
                {
                    // Launch failures are logged with the full exception and shown in a generic
                    // error box, and nothing is added to Groups.
                    TraceMessage.Error($"DLP : Error in Employee create group window launch {ex.ToString()}");
                    IDialog<MessageBoxResult> popup = new MessageDialog(Resources.StringResource.Error,
                                                    Resources.StringResource.GenericErrorMessageToLaunchWindow,
                                                    MessageBoxButton.OK, MessageBoxImage.Error);
                    popup.Show();
                }
            }
        }

    }
    /// <summary>
    /// Sorts any list of S by a key of type T. Getter reads the current list, Selector picks the
    /// key, and Setter receives a new ObservableCollection in the new order, so the source list
    /// itself is never reordered.
    /// </summary>
    class GenericSortCommand<T, S> : ICommand
    {
        public bool IsAscending { get; set; }
        public Func<IList<S>> Getter { get; private set; }
        public Action<IList<S>> Setter { get; private set; }
        public Func<S, T> Selector { get; private set; }

        public GenericSortCommand(Func<IList<S>> getter, Action<IList<S>> setter, Func<S, T> selector)
        {
            this.Getter = getter;
            this.Setter = setter;
            this.Selector = selector;
        }

        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// When IsAscending is false, its default, the list is sorted descending. OrderBy and
        /// OrderByDescending are stable, so rows with equal keys keep their order. If Getter
        /// returns null, OrderBy throws, and that exception is only logged, like any other here.
        /// </summary>
        public void Execute(object parameter)
        {
            try
            {
                var result = this.IsAscending ? this.Getter().OrderBy(this.Selector) : this.Getter().OrderByDescending(this.Selector);
                this.Setter(new ObservableCollection<S>(result));
            }
            catch (Exception e)
            {
                TraceMessage.Error("DLP:Exception in sorting, " + e.ToString());
            }
        }
    }
}
