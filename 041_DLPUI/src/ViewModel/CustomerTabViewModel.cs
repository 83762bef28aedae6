/*
 * Drives the customer groups tab. It builds one CustomerGroupViewModel per group model from
 * GroupsDataProvider, but only when the bridge grants view permission. Each row's edit and delete
 * events are wired to this class's handlers, which check the user's role, show confirmation
 * dialogs and then open the modal edit dialog or call the data provider to delete. New groups
 * reach the list through the model collection's GroupAdded event. IsZeroState follows whether any
 * group rows exist. The sort commands replace the Groups list with a reordered copy.
 */
using DLP.UI.Commands;
using DLP.UI.DataAccess;
using DLP.UI.Dialogs;
using DialogFactory = ManagedCommon.Dialogs.DialogFactory;
using DLP.UI.Helpers;
using Constants = DLP.UI.Helpers.Constants;
using DLP.UI.Model;
using DLP.UI.NativeBridge;
using DLP.UI.Resources;
using DLP.UI.View.CreateGroup;
using DLP.UI.ViewModel.Base;
using ManagedCommon.Dialogs;
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace DLP.UI.ViewModel
{

    public class CustomerTabViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so every tab instance shares one bridge for permission checks, DLP-usage lookups
        /// and event tracking.
        /// </summary>
        private static IDLPBridge bridge = new DLPBridge();

        /// <summary>
        /// Re-entry guard for OnCustomerGroupEdit. It is set before any dialog is shown and cleared
        /// at the end, so a second edit request raised while a modal dialog is open is ignored.
        /// </summary>
        private bool inEditMode;
        /// <summary>
        /// Starts true and drops to false once a group row is added. It returns to true only after
        /// a successful delete empties Groups.
        /// </summary>
        private bool isZeroStateField;
        private bool isPermittedToViewCustomerGroupsField;

        public IGroupCollectionModel ModelCollection { get; private set; }

        /// <summary>
        /// This property defines if no group is available
        /// </summary>
        public bool IsZeroState
        {
            get { return isZeroStateField; }
            set { this.SetProperty(ref isZeroStateField, value); }
        }

        /// <summary>
        /// This Property defines if customer group are permitted to view
        /// </summary>
        public bool IsPermittedToViewCustomerGroups
        {
            get { return isPermittedToViewCustomerGroupsField; }
            set { this.SetProperty(ref isPermittedToViewCustomerGroupsField, value); }
        }


        /// <summary>
        /// Filled with an ObservableCollection at construction. The sort commands later replace it
        /// through the Groups setter, so bindings are told of the change by SetProperty.
        /// </summary>
        private IList<CustomerGroupViewModel> GroupFields;
        /// <summary>
        /// Collection of CustomerGroups
        /// </summary>
        public IList<CustomerGroupViewModel> Groups
        {
            get { return GroupFields; }
            set { this.SetProperty(ref GroupFields, value); }
        }

        /// <summary>
        /// Welcome text to be shown on customer tab
        /// </summary>
        public string WelcomeText { get; set; }

        /// <summary>
        /// Create customer group button name
        /// </summary>
        public string CreateGroupButtonName { get; set; }


        /// <summary>
        /// Invoked on Intialization of Customer tab
        /// </summary>
        public CustomerTabViewModel()
        {
            inEditMode = false;
            IsZeroState = true;
            // When this is false, neither ModelCollection nor Groups is assigned and no row or
            // GroupAdded handlers are wired, so the tab holds no group data.
            IsPermittedToViewCustomerGroups = bridge.HasPermissionToViewGroups(1);
            WelcomeText = "Create and manage customer groups based on field like customer type, state and more.";
            CreateGroupButtonName = "Create Customer Group";
            if (IsPermittedToViewCustomerGroups)
            {
                ModelCollection = GroupsDataProvider.GetCustomerModelCollection();
                Groups = new ObservableCollection<CustomerGroupViewModel>();
                // A null Groups list from the provider is treated like an empty one, so
                // IsZeroState stays true.
                if (ModelCollection.Groups != null)
                {
                    foreach (GroupModel groupModel in ModelCollection.Groups)
                    {
                        // The flag is cleared on the first group only. If the loop runs zero times
                        // the tab stays in the zero state.
                        if (IsZeroState)
                        {
                            IsZeroState = false;
                        }

                        // Each row view model raises these events when its action combo box
                        // selects Edit or Delete. Wiring them here routes those clicks to this
                        // tab's handlers.
                        CustomerGroupViewModel customerGroupViewModel = new CustomerGroupViewModel(groupModel);
                        customerGroupViewModel.CustomerGroupDeleted += OnCustomerGroupDelete;
                        customerGroupViewModel.CustomerGroupEdited += OnCustomerGroupEdit;
                        Groups.Add(customerGroupViewModel);
                    }
                }
                // Groups saved through the create dialog, which is given this same
                // ModelCollection, come back through this event and become rows without a reload.
                ModelCollection.GroupAdded += OnNewGroup;
            }
        }

        /// <summary>
        /// Invoked on new customer group is added
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNewGroup(object sender, GroupCollectionEventArgs e)
        {
            // Mirrors the per-group wiring in the constructor, so a group added later behaves
            // exactly like one loaded at startup.
            if (IsZeroState)
            {
                IsZeroState = false;
            }
            CustomerGroupViewModel customerGroupViewModel = new CustomerGroupViewModel(e.Group);
            customerGroupViewModel.CustomerGroupDeleted += OnCustomerGroupDelete;
            customerGroupViewModel.CustomerGroupEdited += OnCustomerGroupEdit;
            Groups.Add(customerGroupViewModel);
        }

        /// <summary>
        /// Invoked on customer group edit click from customer group action section
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void OnCustomerGroupEdit(object sender, CustomerGroupViewModelEventArgs eventArgs)
        {
            // Only one edit flow runs at a time. Any call made while inEditMode is true does
            // nothing.
            if (!inEditMode)
            {
                inEditMode = true;
                IDialog<MessageBoxResult> dialog;
                //Check if the group is used by any DLP rules,and show specific message
                int customerGroupId = eventArgs.CustomerGroupViewModel.Model.Id;
                // Queried once, before the role checks, because both the admin branch and the
                // editor branch choose their message text by it.
                bool isGroupUsedbyDLP = bridge.IsGroupUsedByDLP(customerGroupId);
                // Admins always get a Yes/No prompt, worded by whether DLP rules use the group.
                if (bridge.IsAdminUser())
                {
                    if (isGroupUsedbyDLP)
                    {
                        dialog = new MessageDialog(StringResource.CustomerGroupMessageHeader,
                        StringResource.EditGroupUsedByDLPAdminMessage, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    }
                    else
                    {
                        dialog = new MessageDialog(StringResource.CustomerGroupMessageHeader,
                        StringResource.EditGroupPopUpMessage, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    }

                }
                else if (bridge.HasPermissionToEditGroups(1))
                {
                    // Editors get only an OK button when the group is used by DLP, so Show cannot
                    // return Yes and the edit stops there.
                    if (isGroupUsedbyDLP)
                    {
                        //For non admin users, show this message and do not allow to edit the group
                        dialog = new MessageDialog(StringResource.CustomerGroupMessageHeader,
                        StringResource.EditGroupUsedByDLPNonAdminMessage, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        dialog = new MessageDialog(StringResource.CustomerGroupMessageHeader,
                       StringResource.EditGroupPopUpMessage, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                    }
                }
                else
                {
                    //For user who doesn't have permission to view edit group, show not enough permission message
                    dialog = new MessageDialog(StringResource.CustomerGroupMessageHeader,
                   StringResource.EditCustomerGroupNotEnoughPermission, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }

                // Every path except Yes, including OK and No, skips editing and goes straight to
                // clearing inEditMode.
                if (dialog.Show().Equals(MessageBoxResult.Yes))
                {
                    // Reloads the group with its rules. A null result or null Rules leaves the
                    // model's current values in place. Otherwise the rules are replaced by Clear
                    // then AddRange, so the same list object is kept.
                    GroupModel groupModel = GroupsDataProvider.GetCustomerGroupWithRules(customerGroupId);
                    if (groupModel != null)
                    {
                        eventArgs.CustomerGroupViewModel.Model.GroupType = groupModel.GroupType;
                        if (groupModel.Rules != null)
                        {
                            eventArgs.CustomerGroupViewModel.Model.Rules.Clear();
                            eventArgs.CustomerGroupViewModel.Model.Rules.AddRange(groupModel.Rules);
                        }
                    }
                    eventArgs.CustomerGroupViewModel.Model.SetEditableStatus(true);
                    //In edit mode this parameter is getting reset by SetEditableStatus(true), so need to call it always
                    eventArgs.CustomerGroupViewModel.Model.GroupEntityType = GroupModel.QBDomainType.CUSTOMER;
                    try
                    {
                        CreateGroupView createGroupView = new CreateGroupView();
                        // The edit dialog gets the row's existing Model rather than a copy, so
                        // saved changes land on the shared model. The row view model refreshes its
                        // name, description, count and dynamic flag through its
                        // RefreshGroupItemsEvent handler.
                        IDialog<bool> createGroup = new DialogFactory().CreateNativeModelDialog(new Container<bool>(createGroupView,
                        new CreateGroupViewModel(eventArgs.CustomerGroupViewModel.Model), "Edit customer group", string.Empty,
                        false));
                        createGroup.Show(); // It is important that we give QB modal feel for edit group view
                    }
                    catch (Exception e)
                    {
                        // A failure to build or show the window is logged and reported with a
                        // generic error. Execution then continues, so inEditMode is still reset.
                        TraceMessage.Error("Error in customer edit group window launch " + e.ToString());
                        dialog = new MessageDialog(StringResource.Error, StringResource.GenericErrorMessageToLaunchWindow, MessageBoxButton.OK, MessageBoxImage.Error);
                        dialog.Show();
                    }

                }
                inEditMode = false;
            }
        }

        /// <summary>
        /// Invoked on customer group delete click from customer group action section
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void OnCustomerGroupDelete(object sender, CustomerGroupViewModelEventArgs eventArgs)
        {
            // Deletion is admin-only. Other users get an informational message and the method
            // returns before any confirmation or data call.
            if (!bridge.IsAdminUser())
            {
                //For non admin users, show this message and do not allow to delete the group
                IDialog<MessageBoxResult> nonAdminDialog = new MessageDialog(StringResource.CustomerGroupMessageHeader,
                    StringResource.DeleteGroupNonAdminMessage, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                nonAdminDialog.Show();
                return;
            }

            IDialog<MessageBoxResult> dialog = new MessageDialog(StringResource.CustomerGroupMessageHeader,
                StringResource.DeleteGroupPopUpMessage, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (dialog.Show().Equals(MessageBoxResult.Yes))
            {
                // The provider reports the outcome as a status code rather than throwing. Each
                // case below only picks the message, and only Succeeded changes any state.
                Constants.StatusCode deletionResult = GroupsDataProvider.DeleteGroupById
                    (eventArgs.CustomerGroupViewModel.Model.Id);
                switch (deletionResult)
                {
                    case Constants.StatusCode.Succeeded:
                        dialog = new MessageDialog(StringResource.CustomerGroupMessageHeader,
                        StringResource.DeleteGroupSuccessMessage, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        // Removing from both ModelCollection and Groups keeps the model and the
                        // displayed rows in step. Groups is checked afterwards so the zero state
                        // returns when the last group goes.
                        ModelCollection.Remove(eventArgs.CustomerGroupViewModel.Model);
                        Groups.Remove(eventArgs.CustomerGroupViewModel);
                        bridge.TrackDLPGroupRoleEvents($"EVENT=GroupsWorkflow_Delete ACTION=GroupDeleted Successfully"
                                     + $" entityType=CUSTOMER");
                        if (Groups.Count == 0) //Zero State
                        {
                            IsZeroState = true;
                        }
                        break;

                    // Both "in use" errors use warning icons and leave the group in place.
                    case Constants.StatusCode.Used_By_DLP_Error:
                        dialog = new MessageDialog(StringResource.CustomerGroupMessageHeader,
                        StringResource.DeleteGroupDLPErrorMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        break;

                    case Constants.StatusCode.Used_By_ReminderSet_Error:
                        dialog = new MessageDialog(StringResource.CustomerGroupMessageHeader,
                            StringResource.DeleteGroupPaymentRemErrorMsg, MessageBoxButton.OK, MessageBoxImage.Warning);
                            break;

                    case Constants.StatusCode.Failed:
                        dialog = new MessageDialog(StringResource.CustomerGroupMessageHeader,
                        StringResource.DeleteGroupFailureMessage, MessageBoxButton.OK, MessageBoxImage.Error);
                        TraceMessage.Error("DLP Engine : error occurred on deleting group from DB");
                        break;

                    // Unrecognised status codes share the failure text but use a different header
                    // resource.
                    default:
                        dialog = new MessageDialog(StringResource.SelectFieldPopUpHeading,
                        StringResource.DeleteGroupFailureMessage, MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                }
                // Every case reassigns dialog, so exactly one result message is shown after a
                // confirmed delete.
                dialog.Show();
            }
        }

        /// <summary>
        /// Command for sorting by group name
        /// </summary>
        public ICommand SortByName
        {
            // A new command is built on each get. Its getter reads Groups, its setter writes the
            // sorted list back through the Groups property, and the selector picks the sort key,
            // here Name.
            get { return new GenericSortCommand<string, CustomerGroupViewModel>(() => Groups, actualItems => { Groups = actualItems; }, x => x.Name); }
        }

        /// <summary>
        /// Command for sorting by creation date
        /// </summary>
        public ICommand SortByCreatedOn
        {
            // Sorts on the numeric SortByCreatedOn value rather than the CreatedOn display string,
            // so dates order by value instead of by text.
            get { return new GenericSortCommand<long, CustomerGroupViewModel>(() => Groups, actualItems => { Groups = actualItems; }, x => x.SortByCreatedOn); }
        }

        /// <summary>
        /// Command for sorting by description
        /// </summary>
        public ICommand SortByDescription
        {
            get { return new GenericSortCommand<string, CustomerGroupViewModel>(() => Groups, actualItems => { Groups = actualItems; }, x => x.Description); }
        }

        /// <summary>
        /// Command for sorting by customers
        /// </summary>
        public ICommand SortByNoOfCustomer
        {
            // Keys on the int customer count, so for example 9 sorts before 10, which would not
            // happen with a string key.
            get { return new GenericSortCommand<int, CustomerGroupViewModel>(() => Groups, actualItems => { Groups = actualItems; }, x => x.NoOfCustomers); }
        }

        /// <summary>
        ///  Delegate command to create New Group
        /// </summary>
        public ICommand CreateNewGroup
        {
            get { return new DelegatedCommand(CreateGroupAction); }
        }

        /// <summary>
        /// Method to create customer group
        /// </summary>
        /// <param name="param"></param>
        private void CreateGroupAction(object param)
        {
            // Permission is checked on each click rather than cached, unlike the view permission
            // read once in the constructor.
            if (bridge.HasPermissionToCreateGroup(1))
            {
                try
                {
                    CreateGroupView createGroupView = new CreateGroupView();
                    // The dialog receives the shared ModelCollection and a fresh
                    // CustomerGroupModel already typed as CUSTOMER. A saved group is then expected
                    // to come back through GroupAdded into OnNewGroup.
                    IDialog<bool> createGroup = new DialogFactory().CreateNativeModelDialog(new Container<bool>(createGroupView,
                    new CreateGroupViewModel(ModelCollection, new CustomerGroupModel { GroupEntityType = GroupModel.QBDomainType.CUSTOMER }),
                    "Create customer group", string.Empty, false));
                    createGroup.Show(); // It is important that we give QB modal feel for create group view
                }
                catch (Exception exception)
                {
                    // Launch failures are logged with the full exception text and shown to the
                    // user as a generic window-launch error, so the tab keeps running.
                    TraceMessage.Error("DLP : Error in customer create group window launch " + exception.ToString());
                    IDialog<MessageBoxResult> dialog = new MessageDialog(StringResource.Error,
                        StringResource.GenericErrorMessageToLaunchWindow, MessageBoxButton.OK, MessageBoxImage.Error);
                    dialog.Show();
                }
            }
            else
            {
                IDialog<MessageBoxResult> dialogBox = new MessageDialog(StringResource.CustomerGroupMessageHeader,
                    StringResource.CreateCustomerGroupNotEnoughPermission, MessageBoxButton.OK, MessageBoxImage.Warning);
                dialogBox.Show();
            }
        }
    }
    
    /// <summary>
    /// Customer Group View Model Event args
    /// </summary>
    public class CustomerGroupViewModelEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the row view model that raised the edit or delete event, so handlers can reach
        /// its Model and remove that exact row from Groups.
        /// </summary>
        public CustomerGroupViewModel CustomerGroupViewModel { get; private set; }
        public CustomerGroupViewModelEventArgs(CustomerGroupViewModel vm)
        {
            CustomerGroupViewModel = vm;
        }
    }
}
