/*
 * Presents one vendor group as a row. It copies display values from a GroupModel and offers an
 * Edit/Delete list whose choice raises an event for the owning view to handle. It also tracks a
 * set of vendor permission checkboxes stored as bit flags in ActionType. Each Select command
 * toggles its bit, turns View on when needed, and writes ActionType back to Model.
 * FillVendorEntitlement decodes the stored bits into checkbox flags at construction, and the
 * model's RefreshGroupItemsEvent re-copies display values after an edit.
 */
using DLP.UI.Commands;
using DLP.UI.Model;
using DLP.UI.ViewModel.Base;
using ManagedCommon.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Threading;

namespace DLP.UI.ViewModel
{
    /// <summary>
    /// Carries the row view model that raised an Edit or Delete request, giving the handler both
    /// the row and its Model.
    /// </summary>
    public class VendorGroupViewModelEventArgs : EventArgs
    {
        public VendorGroupViewModelEventArgs(VendorGroupViewModel vm)
        {
            VendorGroupViewModel = vm;
        }

        public VendorGroupViewModel VendorGroupViewModel { get; private set; }
    }

    public class VendorGroupViewModel : BaseViewModel, IViewModel<bool>
    {
        public enum Types { STATIC = 0, DYNAMIC = 1 }
        /// <summary>
        /// Because None is -1, Edit is 0 and Delete is 1, which match their positions in
        /// ActionsData and in the bound Actions list.
        /// </summary>
        public enum ActionTypeEnum { None = -1, Edit, Delete }

        /// <summary>
        /// A bit set of vendor permissions as read by FillVendorEntitlement: 1 is View, 4 Modify, 8
        /// Delete, 16 Print and 32 View Balance. For example, 13 means View, Modify and Delete.
        /// </summary>
        public int ActionType { get; set; }
        public GroupModel Model { get; private set; }

        private ObservableCollection<string> actionsField;
        public ObservableCollection<string> Actions
        {
            get { return this.actionsField; }
            set
            {
                this.SetProperty(ref this.actionsField, value);
            }
        }

        private int selectedActionIndexField;
        /// <summary>
        /// Picking an entry raises the matching event. A reset to -1 is then queued on the current
        /// thread's dispatcher, so the list shows the placeholder again and the same action can be
        /// picked twice in a row. That reset re-enters this setter with -1, which only restores the
        /// placeholder text.
        /// </summary>
        public int SelectedActionIndex
        {
            get { return this.selectedActionIndexField; }
            set
            {
                if (this.SetProperty(ref this.selectedActionIndexField, value))
                {
                    if (value == -1)
                    {
                        SelectedActionItem = "Select";
                        return;
                    }

                    // Here the index must be 0 or 1; any other non-negative value throws from the
                    // list indexer before an event is raised.
                    SelectedActionItem = ActionsData[value];

                    if (value == (int)ActionTypeEnum.Edit)
                    {
                        this.OnVendorGroupEdited();
                    }
                    else if (value == (int)ActionTypeEnum.Delete)
                    {
                        this.OnVendorGroupDeleted();
                    }
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { SelectedActionIndex = -1; }));
                }
            }
        }

        private string selectedActionItemField;
        public string SelectedActionItem
        {
            get { return this.selectedActionItemField; }
            set
            {
                this.SetProperty(ref this.selectedActionItemField, value);
            }
        }

        private bool isDynamicGroupField;
        public bool IsDynamicGroup
        {
            get { return this.isDynamicGroupField; }
            set
            {
                this.SetProperty(ref this.isDynamicGroupField, value);
            }
        }

        private int idField;
        public int Id
        {
            get { return this.idField; }
            private set
            {
                this.SetProperty(ref this.idField, value);
            }
        }

        private string nameField;
        public string Name
        {
            get { return this.nameField; }
            private set
            {
                this.SetProperty(ref this.nameField, value);
            }
        }

        private string descriptionField;
        public string Description
        {
            get { return this.descriptionField; }
            private set
            {
                this.SetProperty(ref this.descriptionField, value);
            }
        }

        private string createdOnField;
        public string CreatedOn
        {
            get { return this.createdOnField; }
            private set
            {
                this.SetProperty(ref this.createdOnField, value);
            }
        }

        private long sortByCreatedOnField;
        public long SortByCreatedOn
        {
            get { return this.sortByCreatedOnField; }
            private set
            {
                this.SetProperty(ref this.sortByCreatedOnField, value);
            }
        }

        private int noOfVendorsField;
        public int NoOfVendors
        {
            get { return this.noOfVendorsField; }
            private set
            {
                this.SetProperty(ref this.noOfVendorsField, value);
            }
        }

        private bool isViewField;
        public bool IsView
        {
            get { return this.isViewField; }
            set
            {
                this.SetProperty(ref this.isViewField, value);
            }
        }

        public ICommand SelectView
        {
            get
            {
                return new DelegatedCommand(SelectViewAction);
            }
        }

        /// <summary>
        /// Clears every permission checkbox and zeroes ActionType. It is used when View is turned
        /// off, since each other permission also turns View on.
        /// </summary>
        private void resetAllField()
        {
            IsView = false;
            IsPrint = false;
            IsModify = false;
            IsDelete = false;
            IsViewBalance = false;
            ActionType = 0;
        }

        /// <summary>
        /// When IsView is false, everything is cleared; otherwise bit value 1 is toggled. For
        /// example, ActionType 0 with IsView true becomes 1. Both paths copy the result to
        /// Model.ActionType.
        /// </summary>
        private void SelectViewAction(object param)
        {
            if (!IsView)
                resetAllField();
            else
                ActionType ^= 1;

            this.Model.ActionType = this.ActionType;
        }

        private bool isModifyField = false;
        public bool IsModify
        {
            get { return this.isModifyField; }
            set
            {
                this.SetProperty(ref this.isModifyField, value);
            }
        }

        public ICommand SelectModify
        {
            get
            {
                return new DelegatedCommand(SelectModifyAction);
            }
        }

        /// <summary>
        /// Choosing Modify without View also turns on IsView and bit value 1, then toggles 4.
        /// Starting from 0 this gives 1 and then 5. A second call from 5 goes back to 1 and leaves
        /// View on.
        /// </summary>
        private void SelectModifyAction(object param)
        {
            if (!IsView)
            {
                IsView = true;
                ActionType |= 1;
            }
            ActionType ^= 4;

            this.Model.ActionType = this.ActionType;

        }

        private bool isDeleteField = false;
        public bool IsDelete
        {
            get { return this.isDeleteField; }
            set
            {
                this.SetProperty(ref this.isDeleteField, value);
            }
        }

        public ICommand SelectDelete
        {
            get
            {
                return new DelegatedCommand(SelectDeleteAction);
            }
        }

        private void SelectDeleteAction(object param)
        {
            if (!IsView)
            {
                IsView = true;
                ActionType |= 1;
            }
            // Same pattern as Modify with value 8: starting from 1 with View on, one call gives 9.
            ActionType ^= 8;

            this.Model.ActionType = this.ActionType;

        }

        private bool isPrintField = false;
        public bool IsPrint
        {
            get { return this.isPrintField; }
            set
            {
                this.SetProperty(ref this.isPrintField, value);
            }
        }

        public ICommand SelectPrint
        {
            get
            {
                return new DelegatedCommand(SelectPrintAction);
            }
        }

        private void SelectPrintAction(object param)
        {
            if (!IsView)
            {
                IsView = true;
                ActionType |= 1;
            }
            // Same pattern with value 16 for Print.
            ActionType ^= 16;

            this.Model.ActionType = this.ActionType;

        }

        private bool isViewBalanceField = false;
        public bool IsViewBalance
        {
            get { return this.isViewBalanceField; }
            set
            {
                this.SetProperty(ref this.isViewBalanceField, value);
            }
        }

        public ICommand SelectViewBalance
        {
            get
            {
                return new DelegatedCommand(SelectViewBalanceAction);
            }
        }

        private void SelectViewBalanceAction(object param)
        {
            if (!IsView)
            {
                IsView = true;
                ActionType |= 1;
            }
            // Same pattern with value 32 for View Balance.
            ActionType ^= 32;

            this.Model.ActionType = this.ActionType;
        }

        /// <summary>
        /// Walks bits 0 to 5 of ActionType and turns on the checkbox for each set bit. It only sets
        /// flags to true, so it depends on them starting false. Bit value 2 has no case and maps to
        /// no checkbox. For example, 33 sets IsView and IsViewBalance.
        /// </summary>
        private void FillVendorEntitlement()
        {
            for (int i = 1; i <= 6; i++)
            {
                if (((this.ActionType >> (i - 1)) & 1) == 1)
                {
                    switch (i)
                    {
                        case 1:
                            {
                                IsView = true;
                                break;
                            }
                        case 3:
                            {
                                IsModify = true;
                                break;
                            }
                        case 4:
                            {
                                IsDelete = true;
                                break;
                            }
                        case 5:
                            {
                                IsPrint = true;
                                break;
                            }
                        case 6:
                            {
                                IsViewBalance = true;
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Initialized before the constructor body runs, so it is ready when the constructor fills
        /// Actions and sets SelectedActionIndex.
        /// </summary>
        IList<string> ActionsData = new List<string>() { ActionTypeEnum.Edit.ToString(), ActionTypeEnum.Delete.ToString() };

        /// <summary>
        /// Also writes VENDOR into Model.GroupEntityType on the model it was given. Setting
        /// SelectedActionIndex to -1 from its initial 0 counts as a change, so SelectedActionItem
        /// becomes the placeholder without raising any event.
        /// </summary>
        public VendorGroupViewModel(GroupModel model)
        {
            this.Model = model;
            this.ActionType = model.ActionType;

            this.Id = this.Model.Id;
            this.Name = this.Model.Name;
            this.Description = this.Model.Description;
            this.CreatedOn = this.Model.CreatedOn;
            this.SortByCreatedOn = this.Model.SortByCreatedOn;
            this.NoOfVendors = model.NoOfEntity;
            this.Model.GroupEntityType = GroupModel.QBDomainType.VENDOR;

            if (this.Model.GroupType == GroupModel.Types.DYNAMIC)
                this.IsDynamicGroup = true;
            else
                this.IsDynamicGroup = false;

            this.Actions = new ObservableCollection<string>(ActionsData);
            this.SelectedActionIndex = -1;

            FillVendorEntitlement();
            SubscribeEvents();
        }

        #region IViewModel
        public bool CanCancel => true;
        public event EventHandler<CancelledEventArgs<bool>> Cancelled;
        public event EventHandler<FinishedEventArgs<bool>> Finished;
        #endregion IViewModel

        #region Events
        void SubscribeEvents()
        {
            // Lets the row follow changes made to the model elsewhere, such as in an edit dialog.
            this.Model.RefreshGroupItemsEvent += this.OnGroupEdit;
        }

        /// <summary>
        /// Re-copies only the name, description, vendor count and dynamic flag. Id, CreatedOn and
        /// SortByCreatedOn keep the values set at construction.
        /// </summary>
        void OnGroupEdit(object sender, EventArgs e)
        {
            this.Name = this.Model.Name;
            this.Description = this.Model.Description;
            this.NoOfVendors = this.Model.NoOfEntity;
            if (this.Model.GroupType == GroupModel.Types.DYNAMIC)
                this.IsDynamicGroup = true;
            else
                this.IsDynamicGroup = false;
        }
        public event EventHandler<VendorGroupViewModelEventArgs> VendorGroupEdited;
        public event EventHandler<VendorGroupViewModelEventArgs> VendorGroupDeleted;
        /// <summary>
        /// Both raisers do nothing when no handler is attached, so on such a row an action pick
        /// only leads to the queued reset.
        /// </summary>
        protected void OnVendorGroupEdited()
        {
            if (this.VendorGroupEdited != null)
                this.VendorGroupEdited(this, new VendorGroupViewModelEventArgs(this));
        }

        protected void OnVendorGroupDeleted()
        {
            if (this.VendorGroupDeleted != null)
                this.VendorGroupDeleted(this, new VendorGroupViewModelEventArgs(this));
        }
        #endregion
    }
}
