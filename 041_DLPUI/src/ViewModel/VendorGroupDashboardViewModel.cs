/*
 * Drives a dialog that lists a role's vendor groups and saves the role's group entitlements. The
 * constructor loads the collection for the role id from GroupsDataProvider and wraps each group in
 * a VendorGroupViewModel. It sets zero state and the panel commands from whether any group exists;
 * later groups arrive only through the collection's GroupAdded event. OK saves through
 * SaveGroupEntitlementToDB and raises Finished only when that succeeds, while Cancel raises
 * Finished without saving. ModelCollection is cast to VendorGroupCollectionModel in several
 * places, so the provider must return that type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ManagedCommon.Dialogs;
using ManagedCommon.Utils.Tracing;
using DLP.UI.Commands;
using DLP.UI.DataAccess;
using DLP.UI.Dialogs;
using DialogFactory = ManagedCommon.Dialogs.DialogFactory;
using DLP.UI.Model;
using DLP.UI.View.CreateGroup;

namespace DLP.UI.ViewModel
{
    using DLP.UI.ViewModel.Base;

    using Resources = DLP.UI.Resources;

    class VendorGroupDashboardViewModel : BaseViewModel, IViewModel<bool>
    {
        private IList<VendorGroupViewModel> vendorGroupsField;
        public IList<VendorGroupViewModel> VendorGroups
        {
            get { return vendorGroupsField; }
            set { SetProperty(ref vendorGroupsField, value, nameof(VendorGroups)); }
        }

        public IGroupCollectionModel ModelCollection { get; private set; }

        private string RoleGroupLabelfield;
        public string RoleGroupLabel
        {
            get { return RoleGroupLabelfield; }
            set { SetProperty(ref RoleGroupLabelfield, value, nameof(RoleGroupLabel)); }
        }

        private string roleNamefield;
        public string RoleName
        {
            get { return roleNamefield; }
            set { roleNamefield = value; }
        }

        private IList<ExtendedCommand> panelCommandsField;
        public IList<ExtendedCommand> PanelCommands
        {
            get { return panelCommandsField; }
            set { SetProperty(ref panelCommandsField, value, nameof(PanelCommands)); }
        }

        private bool isZeroStateField;
        public bool IsZeroState
        {
            get { return isZeroStateField; }
            set { SetProperty(ref isZeroStateField, value, nameof(IsZeroState)); }
        }

        /// <summary>
        /// Mirrors VendorCreateBit: it is read from the collection in the constructor and written
        /// back only when AllowToCreateVendor runs.
        /// </summary>
        private bool isAllowToCreateVendorField;

        public bool IsAllowToCreateVendor
        {
            get { return isAllowToCreateVendorField; }
            set { isAllowToCreateVendorField = value; }
        }

        /// <summary>
        /// Each read builds a new sort command from a getter and a setter for VendorGroups plus the
        /// key to order by; the setter lets the command replace the list.
        /// </summary>
        public ICommand SortByName => new GenericSortCommand<string, VendorGroupViewModel>(() => this.VendorGroups, a => this.VendorGroups = a, d => d.Name);
        public ICommand SortByCreatedOn => new GenericSortCommand<long, VendorGroupViewModel>(() => this.VendorGroups, a => this.VendorGroups = a, d => d.SortByCreatedOn);

        public ICommand AllowToCreateVendor => new DelegatedCommand(AllowToCreateVendorAction);

        /// <summary>
        /// Copies the current flag into the collection's VendorCreateBit; the parameter is ignored
        /// and nothing is written to storage here.
        /// </summary>
        private void AllowToCreateVendorAction(object param)
        {
            VendorGroupCollectionModel vendorGroupCollectionModel = (VendorGroupCollectionModel)ModelCollection;
            vendorGroupCollectionModel.VendorCreateBit = IsAllowToCreateVendor;
        }
        protected void OnFinished()
        {
            // The local copy of the delegate guards against an unsubscribe between the check and
            // the call.
            EventHandler<FinishedEventArgs<bool>> finished = Finished;
            if (finished != null)
            {
                finished(this, new FinishedEventArgs<bool>(true));
            }
        }
        public event EventHandler<CancelledEventArgs<bool>> Cancelled;
        protected void OnCancelled(bool isForced)
        {
            EventHandler<CancelledEventArgs<bool>> cancelled = Cancelled;
            if (cancelled != null)
            {
                cancelled(this, new CancelledEventArgs<bool>(isForced));
            }
        }
        public event EventHandler<FinishedEventArgs<bool>> Finished;

        /// <summary>
        /// Raises Finished with true, the same arguments a successful OK sends, without saving
        /// anything.
        /// </summary>
        private void CancelAction(object parms)
        {
            EventHandler<FinishedEventArgs<bool>> finished = this.Finished;
            if (finished != null)
                finished((object)this, new FinishedEventArgs<bool>(true));
        }
        private void OKAction(object parms)
        {
            // In zero state there is nothing to save and the OK button is not offered, so a direct
            // invocation simply returns without finishing.
            if (IsZeroState)
            {
                return;
            }
            // A failed save is traced and shown to the user, and the dialog stays open.
            if (!GroupsDataProvider.SaveGroupEntitlementToDB(ModelCollection))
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
            new MessageDialog(Resources.StringResource.Error, Resources.StringResource.GenericErrorMessage,
                MessageBoxButton.OK, MessageBoxImage.Error).Show();
        }
        public ICommand CmdOk => new DelegatedCommand(OKAction);
        public ICommand CmdCancel => new DelegatedCommand(CancelAction);

        /// <summary>
        /// OK is added only outside zero state, while Cancel is always added. With no groups the
        /// panel holds just Cancel; after the first group it holds OK, then Cancel.
        /// </summary>
        private void InitializeControlCommands()
        {
           if (!IsZeroState)
            {
                PanelCommands.Add(new ExtendedCommand("OK", true, new Action<object>(this.OKAction)));
            }
            PanelCommands.Add(new ExtendedCommand("Cancel", false, new Action<object>(this.CancelAction)));
        }

        public ICommand CreateNewVendorGroup => new DelegatedCommand(CreateNewVendorGroupAction);

        public bool CanCancel { get { return true; } }

        /// <summary>
        /// The first added group ends zero state: the label switches and the panel is cleared and
        /// rebuilt so OK appears. Clearing first keeps Cancel from being listed twice.
        /// </summary>
        private void OnNewGroup(object sender,GroupCollectionEventArgs e)
        {
            if (IsZeroState)
            {
                IsZeroState = false;
                RoleGroupLabel = Resources.StringResource.NonZeroStateContent;
                PanelCommands.Clear();
                InitializeControlCommands();
            }
            AddVendorGroup(e.Group);
        }

        /// <summary>
        /// Opens a modal create dialog over the shared ModelCollection with a new vendor-typed
        /// model. Any exception while building or showing the dialog is traced and reported with a
        /// generic error dialog.
        /// </summary>
        private void CreateNewVendorGroupAction(object param)
        {
            try
            {
                var dialogFactory = new DialogFactory();
                
                var createVendorGroupViewModel = new CreateGroupViewModel(ModelCollection, new VendorGroupModel
                {
                    GroupEntityType = GroupModel.QBDomainType.VENDOR
                });

                var createVendorGroupWindow = new CreateGroupView();

                var createVendorGroupContainer = new Container<bool>(createVendorGroupWindow, createVendorGroupViewModel);

                var createVendorGroupDialog = dialogFactory.CreateNativeModelDialog(createVendorGroupContainer, "Create Vendor Group", "");

                createVendorGroupDialog.Show();
            }
            catch (Exception e)
            {
                TraceMessage.Error("DLP : Error in vendor create group window launch " + e.ToString());
                var messageDialog = new MessageDialog(Resources.StringResource.Error, Resources.StringResource.GenericErrorMessageToLaunchWindow, MessageBoxButton.OK, MessageBoxImage.Error);
                messageDialog.Show();
            }
        }
        /// <summary>
        /// Requires VendorGroups to exist already; the constructor creates it before loading.
        /// </summary>
        private void AddVendorGroup(GroupModel vgModel)
        {
            VendorGroupViewModel viewModel = new VendorGroupViewModel(vgModel);
            VendorGroups.Add(viewModel);
        }
        /// <summary>
        /// A null or empty Groups leaves zero state on and picks the zero-state label; one or more
        /// groups turn it off on the first iteration.
        /// </summary>
        private void InitializeVendorGroup()
        {
            if (ModelCollection.Groups != null)
            {
                foreach (var group in ModelCollection.Groups)
                {
                    if (IsZeroState == true)
                    {
                        IsZeroState = false;
                    }
                    AddVendorGroup(group);
                }
            }

            if (IsZeroState)
            {
                RoleGroupLabel = Resources.StringResource.ZeroStateContent;
            }
            else
            {
                RoleGroupLabel = Resources.StringResource.NonZeroStateContent;
            }
        }
        public VendorGroupDashboardViewModel(string roleName, int roleId)
        {
            // Zero state starts true so that InitializeVendorGroup can clear it when it finds a
            // group. Both lists are created before loading because both initializers add into
            // them.
            IsZeroState = true;
            this.RoleName = roleName;
            VendorGroups = new ObservableCollection<VendorGroupViewModel>();
            PanelCommands = new ObservableCollection<ExtendedCommand>();
            this.ModelCollection = GroupsDataProvider.GetVendorModelCollectionWithAction(roleId);
            this.ModelCollection.GroupAdded += OnNewGroup;
            // Throws InvalidCastException if the provider returns any other IGroupCollectionModel
            // type.
            VendorGroupCollectionModel vendorGroupCollectionModel = (VendorGroupCollectionModel)ModelCollection;
            vendorGroupCollectionModel.RoleId = roleId;
            IsAllowToCreateVendor = vendorGroupCollectionModel.VendorCreateBit;
            InitializeVendorGroup();
            // Runs after InitializeVendorGroup so the OK command reflects the final zero state.
            InitializeControlCommands();
        }
    }
}
