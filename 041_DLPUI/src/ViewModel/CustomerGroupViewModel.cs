using DLP.UI.Commands;
using DLP.UI.Dialogs;
using DLP.UI.Helpers;
using DLP.UI.Model;
using DLP.UI.NativeBridge;
using DLP.UI.Resources;
using DLP.UI.ViewModel.Base;
using ManagedCommon.Dialogs;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DLP.UI.ViewModel
{
    /// <summary>
    /// View for customer group coming under customer tab
    /// </summary>
    public class CustomerGroupViewModel : BaseViewModel, IViewModel<bool>
    {
        /// <summary>
        /// The proxy and the bridge are static, so every row uses the same instances.
        /// </summary>
        private static ProxyToQb proxy = new ProxyToQb();
        private static IDLPBridge bridge = new DLPBridge();
        private ObservableCollection<string> actionsField;
        private int selectedActionIndexField;
        private string selectedActionItemField;
        private bool isDynamicGroupField;
        private int idField;
        private string nameField;
        private string descriptionField;
        private int noOfCustomers;
        private string createdOnField;
        private long sortByCreatedOnField;
        public int ActionType { get; set; }
        public enum Types
        {
            STATIC,
            DYNAMIC
        }
        public enum ActionTypeEnum
        {
            /// <summary>
            /// None, which is -1, is the combo box's "nothing selected" value. Edit, Delete and
            /// Email must keep the same order as ActionsData, because the selected index is
            /// compared with these values.
            /// </summary>
            None = -1,
            Edit = 0,
            Delete,
            Email,
        };

        public GroupModel Model { get; private set; }

        /// <summary>
        ///  Collection of type string having values for Edit and Delete as options
        /// which will be shown in the combo box
        /// </summary>
        public ObservableCollection<string> Actions
        {
            get { return actionsField; }
            set { this.SetProperty(ref actionsField, value); }
        }

        /// <summary>
        ///  Property which would capture the selected index from combo box
        /// </summary>
        public int SelectedActionIndex
        {
            get { return selectedActionIndexField; }
            set
            {
                // The action runs only when the index actually changes. Because the index is reset
                // to -1 after every action, choosing the same action twice still fires both times.
                if (this.SetProperty(ref selectedActionIndexField, value))
                {
                    if (value == -1)
                        SelectedActionItem = "Select";
                    else
                    {
                        // ActionsData is indexed by the combo box index, so it must have an entry
                        // for every non-negative index the combo box can produce.
                        SelectedActionItem = ActionsData[value];

                        if (value == (int)ActionTypeEnum.Edit)
                        {
                            OnCustomerGroupEdited();
                        }
                        else if (value == (int)ActionTypeEnum.Delete)
                        {
                            OnCustomerGroupDeleted();
                        }
                        else if (value == (int)ActionTypeEnum.Email)
                        {
                            OnEmailClicked();
                        }
                        //Dispatcher.CurrentDispatcher.BeginInvoke is used to reset the combo box back to its default value
                        //once the current binding update has finished.
                        Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(() => { SelectedActionIndex = -1; }));
                    }
                }
            }
        }

        /// <summary>
        /// The list order defines the index: Edit is 0, Delete is 1 and Email is 2, matching
        /// ActionTypeEnum.
        /// </summary>
        private IList<string> ActionsData = new List<string>
        {
            ActionTypeEnum.Edit.ToString(),
            ActionTypeEnum.Delete.ToString(),
            ActionTypeEnum.Email.ToString()
        };

        /// <summary>
        /// Property which would capture the displayed value in the combo box
        /// </summary>
        public string SelectedActionItem
        {
            get { return selectedActionItemField; }
            set { this.SetProperty(ref selectedActionItemField, value); }
        }

        /// <summary>
        /// Property which captures whether the group is dynamic or static
        /// </summary>
        public bool IsDynamicGroup
        {
            get { return isDynamicGroupField; }
            set { this.SetProperty(ref isDynamicGroupField, value); }
        }

        /// <summary>
        /// Property focusing on customer group Id
        /// </summary>
        public int Id
        {
            get { return idField; }
            private set { this.SetProperty(ref idField, value); }
        }

        /// <summary>
        /// Property focusing on customer group Name
        /// </summary>
        public string Name
        {
            get { return nameField; }
            private set { this.SetProperty(ref nameField, value); }
        }

        /// <summary>
        /// Property focusing on customer group description
        /// </summary>
        public string Description
        {
            get { return descriptionField; }
            private set { this.SetProperty(ref descriptionField, value); }
        }

        /// <summary>
        /// Property focusing on customer group NoOfCustomers
        /// </summary>
        public int NoOfCustomers
        {
            get { return noOfCustomers; }
            set { this.SetProperty(ref noOfCustomers, value); }
        }

        /// <summary>
        /// Property focusing on customer group creation time
        /// </summary>
        public string CreatedOn
        {
            get { return createdOnField; }
            private set { this.SetProperty(ref createdOnField, value); }
        }

        /// <summary>
        /// Preparing for daycount comparison so keeping it long
        /// </summary>
        public long SortByCreatedOn
        {
            get { return sortByCreatedOnField; }
            private set { this.SetProperty(ref sortByCreatedOnField, value); }
        }

        private bool isViewField;
        private bool isModifyField;
        private bool isDeleteField;
        private bool isPrintField;
        private bool isViewBalanceField;


        /// <summary>
        /// Property to handle view acess use case
        /// </summary>
        public bool IsView
        {
            get { return isViewField; }
            set { this.SetProperty(ref isViewField, value); }
        }

        /// <summary>
        /// Enable/Disable View action
        /// </summary>
        public ICommand SelectView
        {
            get
            {
                return new DelegatedCommand(SelectViewAction);
            }
        }

        /// <summary>
        /// Reset action strings as per current selection/deselection actions, called by child actions below
        /// </summary>
        private void resetAllField()
        {
            IsView = false;
            IsPrint = false;
            IsModify = false;
            IsDelete = false;
            IsViewBalance = false;
            // Clearing every flag also clears ActionType. With View off, no other access bit can
            // remain set.
            ActionType = 0;
        }

        /// <summary>
        /// View action selection method
        /// </summary>
        /// <param name="param"></param>
        private void SelectViewAction(object param)
        {
            // IsView is bound to the check box and has already changed when this runs. If it is
            // now false, View was unchecked, so every right is removed. If it is now true, bit 1
            // is toggled on.
            if (!IsView)
            {
                resetAllField();
            }
            else
            {
                // XOR toggles the View bit. For example, if ActionType is 4 and View is turned
                // back on, it becomes 5.
                ActionType = ActionType ^ 1;
            }
            //Update the value into the model now 
            Model.ActionType = ActionType;
        }

        /// <summary>
        /// Property to handle modify access use case
        /// </summary>

        public bool IsModify
        {
            get { return isModifyField; }
            set { this.SetProperty(ref isModifyField, value); }
        }

        /// <summary>
        /// Enable/Disable Modify action
        /// </summary>
        public ICommand SelectModify
        {
            get
            {
                return new DelegatedCommand(SelectModifyAction);
            }
        }

        /// <summary>
        /// Modify action selection method
        /// </summary>
        /// <param name="param"></param>
        private void SelectModifyAction(object param)
        {
            // Turning on any other right also turns on View and sets bit 1. For example, if
            // ActionType is 0 and Modify is toggled, it becomes 1 | 4 = 5.
            if (!IsView)
            {
                IsView = true;
                ActionType = ActionType | 1;
            }
            // XOR toggles bit 4, so the same command both grants and removes Modify.
            ActionType = ActionType ^ 4;
            //Update the value into the model now 
            Model.ActionType = ActionType;
        }

        /// <summary>
        /// Property to handle delete acces use case
        /// </summary>
        public bool IsDelete
        {
            get { return isDeleteField; }
            set { this.SetProperty(ref isDeleteField, value); }
        }

        /// <summary>
        /// Enable/Disable Delete action
        /// </summary>
        public ICommand SelectDelete
        {
            get
            {
                return new DelegatedCommand(SelectDeleteAction);
            }
        }

        /// <summary>
        /// Delete action selection method
        /// </summary>
        /// <param name="param"></param>
        private void SelectDeleteAction(object param)
        {
            if (!IsView)
            {
                IsView = true;
                ActionType = ActionType | 1;
            }
            // Bit 8 is the Delete right, and XOR toggles it.
            ActionType = ActionType ^ 8;
            //Update the value into the model now 
            Model.ActionType = ActionType;
        }

        /// <summary>
        /// Property to handle print acces use case
        /// </summary>
        public bool IsPrint
        {
            get { return isPrintField; }
            set { this.SetProperty(ref isPrintField, value); }
        }

        /// <summary>
        /// Enable/Disable Print action
        /// </summary>
        public ICommand SelectPrint
        {
            get
            {
                return new DelegatedCommand(SelectPrintAction);
            }
        }

        /// <summary>
        /// Print action selection method
        /// </summary>
        /// <param name="param"></param>
        private void SelectPrintAction(object param)
        {
            if (!IsView)
            {
                IsView = true;
                ActionType = ActionType | 1;
            }
            // Bit 16 is the Print right, and XOR toggles it.
            ActionType = ActionType ^ 16;
            //Update the value into the model now 
            Model.ActionType = ActionType;
        }

        /// <summary>
        /// Property to handle view balance accces use case
        /// </summary>
        public bool IsViewBalance
        {
            get { return isViewBalanceField; }
            set { this.SetProperty(ref isViewBalanceField, value); }
        }

        /// <summary>
        /// Enable/Disable View Balance action
        /// </summary>
        public ICommand SelectViewBalance
        {
            get
            {
                return new DelegatedCommand(SelectViewBalanceAction);
            }
        }

        /// <summary>
        /// ViewBalance action selection method
        /// </summary>
        /// <param name="param"></param>
        private void SelectViewBalanceAction(object param)
        {
            if (!IsView)
            {
                IsView = true;
                ActionType = ActionType | 1;
            }
            // Bit 32 is the View Balance right, and XOR toggles it.
            ActionType = ActionType ^ 32;
            //Update the value into the model now 
            Model.ActionType = ActionType;
        }

        /// <summary>
        /// Method for filling customer entitlements actions in UI, called by constructor
        /// </summary>

        private void FillCustomerEntitlement()
        {            
            // This loop reads bit positions 1 to 6 from ActionType. Position 2, which has the
            // value 2, matches no case and is ignored. For example, ActionType 37 (1 + 4 + 32)
            // sets View, Modify and View Balance.
            for (int i = 1; i <= 6; i++)
            {
                // This only sets flags to true. The method depends on every flag starting as false
                // when the constructor calls it.
                if (((ActionType >> (i - 1)) & 1) == 1)
                {
                    switch (i)
                    {
                        case 1:
                            IsView = true;
                            break;
                        case 3:
                            IsModify = true;
                            break;
                        case 4:
                            IsDelete = true;
                            break;
                        case 5:
                            IsPrint = true;
                            break;
                        case 6:
                            IsViewBalance = true;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Event for exposing customer group edit
        /// </summary>
        public event System.EventHandler<CustomerGroupViewModelEventArgs> CustomerGroupEdited;

        /// <summary>
        /// Event for exposing customer group delete
        /// </summary>
        public event System.EventHandler<CustomerGroupViewModelEventArgs> CustomerGroupDeleted;


        /// <summary>
        /// Invoked on edit click in customer group action section
        /// </summary>
        protected void OnCustomerGroupEdited()
        {
            // The null check lets a row with no subscribers ignore the action instead of throwing
            // an exception.
            if (CustomerGroupEdited != null)
            {
                CustomerGroupEdited(this, new CustomerGroupViewModelEventArgs(this));
            }
        }

        /// <summary>
        /// Invoked on delete click in customer group action section
        /// </summary>
        protected void OnCustomerGroupDeleted()
        {
            if (CustomerGroupDeleted != null)
            {
                CustomerGroupDeleted(this, new CustomerGroupViewModelEventArgs(this));
            }
        }

        /// <summary>
        /// Customer group constructor
        /// </summary>
        /// <param name="model">Model of type group model</param>

        public CustomerGroupViewModel(GroupModel model)
        {
            Model = model;
            // ActionType is copied before FillCustomerEntitlement runs, because the access check
            // boxes are decoded from it.
            ActionType = model.ActionType;
            Id = Model.Id;
            Name = Model.Name;
            Description = Model.Description;
            CreatedOn = Model.CreatedOn;
            SortByCreatedOn = Model.SortByCreatedOn;
            NoOfCustomers = Model.NoOfEntity;
            // Every row forces its model to the CUSTOMER entity type, whatever type it arrived
            // with.
            Model.GroupEntityType = GroupModel.QBDomainType.CUSTOMER;
            if (Model.GroupType == GroupModel.Types.DYNAMIC)
            {
                IsDynamicGroup = true;
            }
            else
            {
                IsDynamicGroup = false;
            }
            Actions = new ObservableCollection<string>(ActionsData);
            // This starts the combo box on "Select". Because the value is -1, no action fires
            // during construction.
            SelectedActionIndex = (int)ActionTypeEnum.None;
            FillCustomerEntitlement();
            SubscribeEvents();
        }

        //ManagedCommon_Dialog Events, not used actually!
        public bool CanCancel => true;

        public event System.EventHandler<CancelledEventArgs<bool>> Cancelled;
        public event System.EventHandler<FinishedEventArgs<bool>> Finished;

        /// <summary>
        /// Trigger for refreshing names,created on,description and noofcustomers on update event
        /// </summary>
        private void SubscribeEvents()
        {
            // Edits saved through the editor raise this event, which lets the row refresh its
            // displayed fields without being rebuilt.
            Model.RefreshGroupItemsEvent += OnGroupEdit;
        }

        /// <summary>
        /// Invoked on model update event call
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGroupEdit(object sender, System.EventArgs e)
        {
            // CreatedOn, SortByCreatedOn and Id are not refreshed here. Only the fields that an
            // edit can change are updated.
            Name = Model.Name;
            Description = Model.Description;
            NoOfCustomers = Model.NoOfEntity;
            if (Model.GroupType == GroupModel.Types.DYNAMIC)
            {
                IsDynamicGroup = true;
            }
            else
            {
                IsDynamicGroup = false;
            }
        }

        /// <summary>
        /// Send email hyperlink launch
        /// </summary>
        private void OnEmailClicked()
        {
            try
            {
                // Email is allowed for admins and for users with edit permission. Others see the
                // edit-permission message.
                if (bridge.IsAdminUser() || bridge.HasPermissionToEditGroups(1))
                {
                    bridge.TrackDLPGroupRoleEvents($"EVENT=GroupsWorkflow_SendEmail "
                                    + $"ACTION=SendEmail to customer group groupName={Name}");
                    // The command passes only the group Id. The host application looks up the
                    // group's customers from it.
                    string commandString = "qbw:send_dlpcustomergroup?groupId=" + this.Id;
                    proxy.ExecQBCommand(commandString);
                }
                else
                {
                    IDialog<MessageBoxResult> dialogBox = new MessageDialog(StringResource.CustomerGroupMessageHeader,
                   StringResource.EditCustomerGroupNotEnoughPermission, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    dialogBox.Show();
                }
            }
            catch (System.Exception exception)
            {
                TraceMessage.Error("DLP:Error in launching Send Forms for Customer Groups. " + exception.ToString());
            }
        }
    }
}
