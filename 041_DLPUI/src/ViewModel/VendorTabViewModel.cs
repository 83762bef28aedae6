/*
 * Backs the vendor tab that lists vendor groups and lets the user create, edit and delete them. A
 * static bridge answers permission, admin and usage questions and records events; without view
 * permission the constructor loads nothing, and ModelCollection and Groups stay null. Each group,
 * whether loaded or added later through GroupAdded, is wrapped in a VendorGroupViewModel whose
 * edit and delete events route back here. Edit confirms according to role and whether the group is
 * used by DLP, refreshes type and rules, then opens the edit dialog. Delete is admin-only and maps
 * the provider's status to a message, removing the group on success.
 */
namespace DLP.UI.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using ManagedCommon.Dialogs;
    using ManagedCommon.Utils.Tracing;

    using DLP.UI.Commands;
    using DLP.UI.DataAccess;
    using DLP.UI.Dialogs;
    using DialogFactory = ManagedCommon.Dialogs.DialogFactory;
    using DLP.UI.Helpers.Constants;
    using DLP.UI.Model;
    using DLP.UI.NativeBridge;
    using DLP.UI.View.CreateGroup;
    using DLP.UI.ViewModel.Base;

    using Resources = DLP.UI.Resources;

    public class VendorTabViewModel : BaseViewModel
    {
        #region Static Members

        /// <summary>
        /// Static, so one bridge instance is created for the type and shared by every
        /// VendorTabViewModel.
        /// </summary>
        private static IDLPBridge bridge = new DLPBridge();

        #endregion

        #region Member Variables

        /// <summary>
        /// Re-entry guard for OnVendorGroupEdit: while one edit prompt or dialog is in progress,
        /// further edit requests are ignored.
        /// </summary>
        private bool inEditMode = false;
        IList<VendorGroupViewModel> GroupFields;
        #endregion

        #region Properties and Commands

        public IGroupCollectionModel ModelCollection { get; private set; }
        public IList<VendorGroupViewModel> Groups
        {
            get { return this.GroupFields; }
            set { this.SetProperty(ref this.GroupFields, value, nameof(this.Groups)); }
        }

        private bool isZeroStateField;

        public bool IsZeroState
        {
            get { return this.isZeroStateField; }
            set { this.SetProperty(ref this.isZeroStateField, value, nameof(this.IsZeroState)); }
        }

        private bool isPermittedToViewVendorGroupsField;

        public bool IsPermittedToViewVendorGroups
        {
            get { return this.isPermittedToViewVendorGroupsField; }
            set { this.SetProperty(ref this.isPermittedToViewVendorGroupsField, value, nameof(this.IsPermittedToViewVendorGroups)); }
        }
        public String WelcomeText { get; set; }
        public String CreateGroupButtonName { get; set; }

        /// <summary>
        /// Each of these four properties builds a new sort command on every read, from a getter and
        /// a setter for Groups plus the key to order by.
        /// </summary>
        public ICommand SortByName => new GenericSortCommand<string, VendorGroupViewModel>(() => this.Groups, a => this.Groups = a, d => d.Name);
        public ICommand SortByCreatedOn => new GenericSortCommand<long, VendorGroupViewModel>(() => this.Groups, a => this.Groups = a, d => d.SortByCreatedOn);
        public ICommand SortByDescription => new GenericSortCommand<string, VendorGroupViewModel>(() => this.Groups, a => this.Groups = a, d => d.Description);
        public ICommand SortByNoOfVendor => new GenericSortCommand<int, VendorGroupViewModel>(() => this.Groups, a => this.Groups = a, d => d.NoOfVendors);
        
        #endregion

        #region Ctor

        public VendorTabViewModel()
        {
            // Zero state starts true and is cleared by the first loaded group, so an empty or null
            // group list leaves it set.
            this.inEditMode = false;
            this.IsZeroState = true;

            // The vendor domain type is cast to int for the bridge's permission calls, here and
            // below.
            this.IsPermittedToViewVendorGroups = VendorTabViewModel.bridge.HasPermissionToViewGroups((int)GroupModel.QBDomainType.VENDOR);
            this.WelcomeText = "Create and manage vendor groups based on field like customer type, state and more.";
            this.CreateGroupButtonName = "Create Vendor Group";
            if (IsPermittedToViewVendorGroups)
            {
                ModelCollection = GroupsDataProvider.GetVendorModelCollection();
                // Groups is created only here, alongside the GroupAdded subscription, so Groups
                // and ModelCollection are null when view permission is missing.
                Groups = new ObservableCollection<VendorGroupViewModel>();

                if (ModelCollection.Groups != null)
                {
                    foreach (var group in ModelCollection.Groups)
                    {
                        if (IsZeroState == true)
                        {
                            IsZeroState = false;
                        }
                        VendorGroupViewModel viewModel = new VendorGroupViewModel(group);
                        // These subscriptions let each row's edit and delete requests reach this
                        // tab.
                        viewModel.VendorGroupDeleted += OnVendorGroupDelete;
                        viewModel.VendorGroupEdited += OnVendorGroupEdit;
                        Groups.Add(viewModel);                        
                    }
                }

                // Subscribed after the existing groups are wrapped, so groups added later go
                // through OnNewGroup.
                ModelCollection.GroupAdded += OnNewGroup;
            }
        }

        #endregion 

        #region Actions

        /// <summary>
        /// Wraps a newly added group exactly as the constructor does, including the edit and delete
        /// subscriptions, so new rows behave like loaded ones.
        /// </summary>
        private void OnNewGroup(object sender, GroupCollectionEventArgs e)
        {
            if (IsZeroState)
            {
                IsZeroState = false;
            }

            VendorGroupViewModel viewModel = new VendorGroupViewModel(e.Group);

            viewModel.VendorGroupDeleted += OnVendorGroupDelete;
            viewModel.VendorGroupEdited += OnVendorGroupEdit;

            Groups.Add(viewModel);
        }

        /// <summary>
        /// Chooses the prompt from role and usage. Admins get a Yes/No warning, worded by whether
        /// the group is used by DLP. Non-admins with edit permission get an OK-only notice for a
        /// used group and Yes/No otherwise; anyone else gets an OK-only notice. Only a Yes answer
        /// opens the editor, so an OK-only dialog never leads to editing; for example, a non-admin
        /// editor on a used group sees the notice and stops.
        /// </summary>
        private void OnVendorGroupEdit(object sender, VendorGroupViewModelEventArgs eventArgs)
        {
            if (inEditMode == false)
            {
                inEditMode = true;
                IDialog<MessageBoxResult> messageDialog = null;
                int vendorGroupID = eventArgs.VendorGroupViewModel.Model.Id;
                // Queried before the role checks, so it is asked even when the user lacks
                // permission.
                bool isUsedByDLP = VendorTabViewModel.bridge.IsGroupUsedByDLP(vendorGroupID);
                if (VendorTabViewModel.bridge.IsAdminUser())
                {
                    if (isUsedByDLP)
                    {
                        messageDialog = new MessageDialog(Resources.StringResource.VendorGroupMessageHeader, Resources.StringResource.EditGroupUsedByDLPAdminMessage, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    }
                    else
                    {
                        messageDialog = new MessageDialog(Resources.StringResource.VendorGroupMessageHeader, Resources.StringResource.EditGroupPopUpMessage, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    }
                }
                else if (VendorTabViewModel.bridge.HasPermissionToEditGroups((int)GroupModel.QBDomainType.VENDOR))
                {
                    if (isUsedByDLP)
                    {
                        messageDialog = new MessageDialog(Resources.StringResource.VendorGroupMessageHeader, Resources.StringResource.EditGroupUsedByDLPNonAdminMessage, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        messageDialog = new MessageDialog(Resources.StringResource.VendorGroupMessageHeader, Resources.StringResource.EditGroupPopUpMessage, MessageBoxButton.YesNo, MessageBoxImage.Information);
                    }
                }
                else
                {
                    messageDialog = new MessageDialog(Resources.StringResource.VendorGroupMessageHeader, Resources.StringResource.EditVendorGroupNotEnoughPermission, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                if (messageDialog.Show().Equals(MessageBoxResult.Yes))
                {
                    //update Rules & GroupType for EditGroup
                    GroupModel groupModelForEditGroup = GroupsDataProvider.GetVendorGroupWithRules(eventArgs.VendorGroupViewModel.Model.Id);
                    // A null result skips the refresh and edits the model as already held; a null
                    // Rules keeps the current rule list.
                    if (groupModelForEditGroup != null)
                    {
                        eventArgs.VendorGroupViewModel.Model.GroupType = groupModelForEditGroup.GroupType;
                        if (groupModelForEditGroup.Rules != null)
                        {
                            // Rules are replaced in place with Clear and AddRange, so the same
                            // list instance stays attached to the model.
                            eventArgs.VendorGroupViewModel.Model.Rules.Clear();
                            eventArgs.VendorGroupViewModel.Model.Rules.AddRange(groupModelForEditGroup.Rules);
                        }
                    }
                    // Marks the model editable and vendor-typed before the view model is built
                    // from it.
                    eventArgs.VendorGroupViewModel.Model.SetEditableStatus(true);
                    eventArgs.VendorGroupViewModel.Model.GroupEntityType = GroupModel.QBDomainType.VENDOR;
                    try
                    {
                        var dialogFactory = new DialogFactory();

                        // Unlike the create path, the edit dialog gets only the existing model,
                        // not ModelCollection.
                        var createVendorGroupViewModel = new CreateGroupViewModel(eventArgs.VendorGroupViewModel.Model);

                        var createVendorGroupWindow = new CreateGroupView();

                        var createVendorGroupContainer = new Container<bool>(createVendorGroupWindow, createVendorGroupViewModel);

                        var createVendorGroupDialog = dialogFactory.CreateNativeModelDialog(createVendorGroupContainer, "Edit vendor group", "");

                        createVendorGroupDialog.Show();
                    }
                    catch(Exception e)
                    {
                        // Any exception while building or showing the dialog is traced with its
                        // details and reported with a generic error, so edit mode is still reset
                        // below.
                        TraceMessage.Error("DLP : Error in vendor edit group window launch " + e.ToString());
                        messageDialog = new MessageDialog(Resources.StringResource.Error, Resources.StringResource.GenericErrorMessageToLaunchWindow, MessageBoxButton.OK, MessageBoxImage.Error);
                        messageDialog.Show();
                    }
                }
                // Cleared after the prompt and any dialog return, reopening the handler for the
                // next request.
                inEditMode = false;
            }
        }

        private void OnVendorGroupDelete(object sender, VendorGroupViewModelEventArgs eventArgs)
        {
            // Non-admins are told they cannot delete, and the method returns without asking for
            // confirmation.
            if (!VendorTabViewModel.bridge.IsAdminUser())
            {
                var messageDialog = new MessageDialog(Resources.StringResource.VendorGroupMessageHeader, Resources.StringResource.DeleteGroupNonAdminMessage, MessageBoxButton.OK, MessageBoxImage.Information);
                messageDialog.Show();
                return;
            }
            var successMessageDialog = new MessageDialog(Resources.StringResource.VendorGroupMessageHeader, Resources.StringResource.DeleteGroupPopUpMessage, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (successMessageDialog.Show().Equals(MessageBoxResult.Yes))
            {
                IDialog<MessageBoxResult> vendorSuccessMessageDialog;
                // Each status sets the result dialog, which is shown once after the switch.
                // Success removes the group from both the model collection and the list, records a
                // tracking event and restores zero state when the list empties. Used-by-DLP and
                // failure give warnings, failure also traces, and any other status gets an error
                // icon.
                switch (GroupsDataProvider.DeleteGroupById(eventArgs.VendorGroupViewModel.Model.Id))
                {
                    case StatusCode.Succeeded:
                        vendorSuccessMessageDialog = new MessageDialog(Resources.StringResource.VendorGroupMessageHeader, Resources.StringResource.DeleteGroupSuccessMessage, MessageBoxButton.OK, MessageBoxImage.Information);
                        // The model is removed from ModelCollection and its wrapper from Groups,
                        // so the two stay matched.
                        ModelCollection.Remove(eventArgs.VendorGroupViewModel.Model);
                        Groups.Remove(eventArgs.VendorGroupViewModel);                        
                        VendorTabViewModel.bridge.TrackDLPGroupRoleEvents(String.Format("EVENT=GroupsWorkflow_Delete ACTION=GroupDeleted Successfully entityType=VENDOR"));
                        // Deleting the last group, with Groups.Count going from 1 to 0, puts the
                        // tab back in zero state.
                        if (Groups.Count == 0)
                        {
                            IsZeroState = true;
                        }
                        break;

                    case StatusCode.Used_By_DLP_Error:
                        vendorSuccessMessageDialog = new MessageDialog(Resources.StringResource.VendorGroupMessageHeader, Resources.StringResource.DeleteGroupDLPErrorMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        break;

                    case StatusCode.Failed:
                        vendorSuccessMessageDialog = new MessageDialog(Resources.StringResource.VendorGroupMessageHeader, Resources.StringResource.DeleteGroupFailureMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                        TraceMessage.Error("DLP Engine : error occurred on deleting group from DB");
                        break;

                    default:
                        vendorSuccessMessageDialog = new MessageDialog(Resources.StringResource.VendorGroupMessageHeader, Resources.StringResource.DeleteGroupFailureMessage, MessageBoxButton.OK, MessageBoxImage.Error);                        
                        break;

                }
                vendorSuccessMessageDialog.Show();
            }
        }

        public ICommand CreateNewGroup => new DelegatedCommand(CreateGroupAction);

        private void CreateGroupAction(object param)
        {
            // Create permission is checked separately from view permission; without it the user
            // gets a notice and no dialog opens.
            if (!VendorTabViewModel.bridge.HasPermissionToCreateGroup((int)GroupModel.QBDomainType.VENDOR))
            {
                var messageDialog = new MessageDialog(Resources.StringResource.VendorGroupMessageHeader, Resources.StringResource.CreateVendorGroupNotEnoughPermission, MessageBoxButton.OK, MessageBoxImage.Information);
                messageDialog.Show();
                return;
            }

            try
            {
                var dialogFactory = new DialogFactory();

                // The create view model gets the shared ModelCollection and a new vendor-typed
                // model; this tab learns of the result only through GroupAdded.
                var createVendorGroupViewModel = new CreateGroupViewModel(this.ModelCollection, new VendorGroupModel
                {
                    GroupEntityType = GroupModel.QBDomainType.VENDOR
                });

                var createVendorGroupWindow = new CreateGroupView();

                var createVendorGroupContainer = new Container<bool>(createVendorGroupWindow, createVendorGroupViewModel);

                var createVendorGroupDialog = dialogFactory.CreateNativeModelDialog(createVendorGroupContainer, "Create vendor group", "");

                createVendorGroupDialog.Show();
            }
            catch (Exception e)
            {
                // Launch failures are traced with the exception details and reported through a
                // generic error dialog.
                TraceMessage.Error("DLP : Error in vendor create group window launch " + e.ToString());
                var messageDialog = new MessageDialog(Resources.StringResource.Error, Resources.StringResource.GenericErrorMessageToLaunchWindow, MessageBoxButton.OK, MessageBoxImage.Error);
                messageDialog.Show();
            }
        }

        #endregion
    }
}
