#region Namespaces
using DLP.UI.Commands;
using DLP.UI.Model;
using DLP.UI.ViewModel.Base;
using ManagedCommon.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
#endregion Namespaces

namespace DLP.UI.ViewModel
{
    /// <summary>
    /// Class which represents an Employee Group View Model.
    /// </summary>
    public class EmployeeGroupViewModel : BaseViewModel, IViewModel<bool>
    {
        /// <summary>
        /// Type of the employee Action.
        /// </summary>
        public enum ActionTypeEnum
        {
            /// <summary>
            /// -1 means no action is selected, matching the SelectedActionIndex reset value.
            /// </summary>
            None = -1,
            Edit,
            Delete
        }

        /// <summary>
        /// Type of the group.
        /// </summary>
        public enum Types
        {
            STATIC,
            DYNAMIC
        }

        #region Variables

       
        /// <summary>
        /// Bit mask of rights: bit 0 view, bit 2 modify, bit 3 delete, bit 4 print, bit 5 payroll
        /// view; bit 1 is not used here. Example: view plus print = 1 | 16 = 17.
        /// </summary>
        public int ActionType { get; set; }

        public GroupModel Model { get; private set; }

        private ObservableCollection<string> actionsField;
        private int selectedActionIndexField;

        private string selectedActionItemField;

        /// <summary>
        /// The order must match the Edit = 0 and Delete = 1 index checks in SelectedActionIndex.
        /// </summary>
        private IList<string> ActionsData = new List<string>() { ActionTypeEnum.Edit.ToString(),
                ActionTypeEnum.Delete.ToString()};

        private bool isDynamicGroupField;

        private int idField;
        private string nameField;
        private string descriptionField;
        private string createdOnField;
        private long sortByCreatedOnField;
        private int noOfEmployeesField;

        private bool isViewField;
        private bool isModifyField;
        private bool isDeleteField;
        private bool isPrintField;
        private bool isViewPayrollInfoField;

        #endregion Variables

        #region Properties
        /// <summary>
        /// Gets or sets the list of actions for the collection model.
        /// </summary>
        public ObservableCollection<string> Actions
        {
            get { return actionsField; }
            set { SetProperty(ref actionsField, value, "Actions"); }
        }

        /// <summary>
        /// Gets or sets the index of selected Action
        /// </summary>
        public int SelectedActionIndex
        {
            get { return selectedActionIndexField; }
            set
            {
                // Acts only on an actual change, so the reset to -1 below does not raise Edit or
                // Delete again.
                if (SetProperty(ref selectedActionIndexField, value, "SelectedActionIndex"))
                {
                    if (value == -1)
                    {
                        this.SelectedActionItem = "Select";
                    }
                    else
                    {
                        // Index 0 raises Edit and index 1 raises Delete; other values index into
                        // ActionsData directly.
                        this.SelectedActionItem = this.ActionsData[value];

                        if (value == 0)
                        {
                            OnEmployeeGroupEdited();
                        }
                        else if (value == 1)
                        {
                            OnEmployeeGroupDeleted();
                        }

                        //Reset back to default index
                        Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => this.SelectedActionIndex = -1));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected Action Item
        /// </summary>
        public string SelectedActionItem
        {
            get { return selectedActionItemField; }
            set { SetProperty(ref selectedActionItemField, value, "SelectedActionItem"); }
        }

        /// <summary>
        /// Gets or sets the IsDynamicGroup for the view model.
        /// </summary>
        public bool IsDynamicGroup
        {
            get { return isDynamicGroupField; }

            set { SetProperty(ref isDynamicGroupField, value, "IsDynamicGroup"); }
        }

        /// <summary>
        /// Gets the employee group id.
        /// </summary>
        public int Id
        {
            get { return idField; }
            private set { SetProperty(ref idField, value, "Id"); }
        }

        /// <summary>
        /// Gets the employee group Name
        /// </summary>
        public string Name
        {
            get { return nameField; }
            private set { SetProperty(ref nameField, value, "Name"); }
        }

        /// <summary>
        /// Gets the employee Description.
        /// </summary>
        public string Description
        {
            get { return descriptionField; }
            private set { SetProperty(ref descriptionField, value, "Description"); }
        }

        /// <summary>
        /// Gets the employee CreatedOn
        /// </summary>
        public string CreatedOn
        {
            get { return createdOnField; }
            private set { SetProperty(ref createdOnField, value, "CreatedOn"); }
        }

        /// <summary>
        /// Gets the employee Sortbycreated on 
        /// </summary>
        public long SortByCreatedOn
        {
            get { return sortByCreatedOnField; }
            private set { SetProperty(ref sortByCreatedOnField, value, "SortByCreatedOn"); }
        }

        /// <summary>
        /// Gets the employee Group no of employees
        /// </summary>
        public int NoOfEmployees
        {
            get { return noOfEmployeesField; }
            private set { SetProperty(ref noOfEmployeesField, value, "NoOfEmployees"); }
        }

        /// <summary>
        /// Gets the selection of the IsView Checkbox
        /// </summary>
        public bool IsView
        {
            get { return isViewField; }
            set { SetProperty(ref isViewField, value, "IsView"); }
        }

        /// <summary>
        /// Gets the select view command for the employee group
        /// </summary>
        public ICommand SelectView
        {
            get
            {
                return new DelegatedCommand(SelectViewAction, null);
            }
        }
        /// <summary>
        /// Clears every checkbox and the mask; used when View is unchecked, because the other
        /// rights depend on View.
        /// </summary>
        private void resetAllField()
        {
            IsView = false;
            IsPrint = false;
            IsModify = false;
            IsDelete = false;
            IsViewPayrollInfo = false;
            this.ActionType = 0;
        }

        /// <summary>
        /// Method to perform action on select IsView checkbox
        /// </summary>
        /// <param name="param">parameter from UI Binder</param>
        private void SelectViewAction(object param)
        {
            // IsView already holds the new checkbox state when this runs. Unchecking clears all
            // rights; checking flips bit 0.
            if (!IsView)
            {
                resetAllField();
            }
            else
            {
                this.ActionType = this.ActionType ^ (1 << 0);
            }
            // The model gets the mask after every change, so a save on OK persists it.
            this.Model.ActionType = this.ActionType;
            
        }

        /// <summary>
        /// Gets the selection of the IsModify Checkbox
        /// </summary>
        public bool IsModify
        {
            get { return isModifyField; }
            set { SetProperty(ref isModifyField, value, "IsModify"); }
        }

        /// <summary>
        /// Gets the select Modify command
        /// </summary>
        public ICommand SelectModify
        {
            get { return new DelegatedCommand(SelectModifyAction, null); }
        }

        /// <summary>
        /// Method to perform action on select IsModify checkbox
        /// </summary>
        /// <param name="param">parameter from UI Binder</param>
        private void SelectModifyAction(object param)
        {
            // Modify implies View: if View is off it is turned on and bit 0 is set first. Example:
            // 0 becomes 1, and then 1 ^ 4 = 5.
            if (!IsView)
			{
                IsView = !IsView;
                this.ActionType = this.ActionType | (1 << 0);
                
            }
			// XOR flips the modify bit (value 4) so that it follows the checkbox toggle.
			this.ActionType = this.ActionType ^ (1 << 2);
			this.Model.ActionType = this.ActionType;
        }

        /// <summary>
        /// Gets the selection of the IsDelete Checkbox
        /// </summary>
        public bool IsDelete
        {
            get { return isDeleteField; }
            set { SetProperty(ref isDeleteField, value, "IsDelete"); }
        }

        /// <summary>
        /// Gets the select Delete command
        /// </summary>
        public ICommand SelectDelete
        {
            get { return new DelegatedCommand(SelectDeleteAction, null); }
        }

        /// <summary>
        /// Method to perform action on select IsDelete checkbox
        /// </summary>
        /// <param name="param">parameter from UI Binder</param>
        private void SelectDeleteAction(object param)
        {
            // Delete implies View; bit 3 is value 8, so from 0 the result is 1 ^ 8 = 9.
            if (!IsView)
			{
                IsView = !IsView;
                this.ActionType = this.ActionType | (1 << 0);
                
			}
			this.ActionType = this.ActionType ^ (1 << 3);
			this.Model.ActionType = this.ActionType;
        }

        /// <summary>
        /// Gets the selection of the IsPrint Checkbox
        /// </summary>
        public bool IsPrint
        {
            get { return isPrintField; }
            set { SetProperty(ref isPrintField, value, "IsPrint"); }
        }

        /// <summary>
        /// Gets the select print command for the employee group
        /// </summary>        
        public ICommand SelectPrint
        {
            get { return new DelegatedCommand(SelectPrintAction, null); }
        }

        /// <summary>
        /// Method to perform action on select IsPrint checkbox
        /// </summary>
        /// <param name="param">parameter from UI Binder</param>
        private void SelectPrintAction(object param)
        {
            // Print implies View; bit 4 is value 16, so from 0 the result is 17.
            if (!IsView)
			{
				IsView = !IsView;
                this.ActionType = this.ActionType | (1 << 0);
              
			}
			this.ActionType = this.ActionType ^ (1 << 4);
			this.Model.ActionType = this.ActionType;
        }

        /// <summary>
        /// Gets the selection of the IsViewPayrollInfo Checkbox
        /// </summary>
        public bool IsViewPayrollInfo
        {
            get { return isViewPayrollInfoField; }
            set { SetProperty(ref isViewPayrollInfoField, value, "IsViewPayrollInfo"); }
        }

        /// <summary>
        /// Gets the select view payroll info command for the employee group
        /// </summary>        
        public ICommand SelectViewPayrollInfo
        {
            get { return new DelegatedCommand(SelectViewPayrollInfoAction, null); }
        }

        /// <summary>
        /// Method to perform action on select IsViewPayrollInfo checkbox
        /// </summary>
        /// <param name="param">parameter from UI Binder</param>
        private void SelectViewPayrollInfoAction(object param)
        {
            // Payroll view implies View; bit 5 is value 32, so from 0 the result is 33.
            if (!IsView)
			{
				IsView = !IsView;
                this.ActionType = this.ActionType | (1 << 0);
               
			}
			this.ActionType = this.ActionType ^ (1 << 5);
			this.Model.ActionType = this.ActionType;
        }

        /// <summary>
        /// Populate checkbox value
        /// </summary>
        private void FillEmployeeEntitlement()
        {
            // Checks bit i-1 for i from 1 to 6 and compares i with the enum values to decide which
            // checkbox to set. Example: a mask of 5 has bits 0 and 2 set, so i = 1 and i = 3
            // match.
            for (int i = 1; i <= 6; i++)
            {
                // Only sets checkboxes to true and never clears them; it relies on starting from
                // freshly constructed defaults.
                if (((this.ActionType >> i - 1) & 1) == 1)
				{
					if (i == (int)EmployeeGroupCollectionModel.EmployeeActionTypeEnum.View)
					{
						this.IsView = true;
					}
					if (i == (int)EmployeeGroupCollectionModel.EmployeeActionTypeEnum.Modify)
					{
						this.IsModify = true;
					}
					if (i == (int)EmployeeGroupCollectionModel.EmployeeActionTypeEnum.Delete)
					{
						this.IsDelete = true;
					}
					if (i == (int)EmployeeGroupCollectionModel.EmployeeActionTypeEnum.Print)
					{
						this.IsPrint = true;
					}
					if (i == (int)EmployeeGroupCollectionModel.EmployeeActionTypeEnum.ViewPayrollInfo)
					{
						this.IsViewPayrollInfo = true;
					}
				}
            }		
		}
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of EmployeeGroupViewModel class
        /// </summary>
        /// <param name="model">Employee Group models</param>
        public EmployeeGroupViewModel(GroupModel model)
        {           
            this.Model = model;
            // The mask must be copied before FillEmployeeEntitlement, which reads it.
            this.ActionType = model.ActionType;
            this.Id = this.Model.Id;
            this.Name = this.Model.Name;
            this.Description = this.Model.Description;
            this.CreatedOn = this.Model.CreatedOn;
            this.SortByCreatedOn = this.Model.SortByCreatedOn;
            this.NoOfEmployees = model.NoOfEntity;
            // Forces the employee domain type on the shared model no matter what it held before.
            this.Model.GroupEntityType = GroupModel.QBDomainType.EMPLOYEE;
						if (this.Model.GroupType == GroupModel.Types.DYNAMIC)
						{
								this.IsDynamicGroup = true;
						}
						else 
						{
								this.IsDynamicGroup = false;
						}
            this.Actions = new ObservableCollection<string>(ActionsData);
            

            // Starts with no action selected; the setter shows "Select" and does not raise Edit or
            // Delete.
            this.SelectedActionIndex = -1;

            FillEmployeeEntitlement();

            SubscribeEvents();
        }

        #endregion Constructor

        #region IViewModel<bool> implementation

        /// <summary>
        /// Gets a value indicating whether the employee Group 
        /// screen can be cancelled or not.
        /// </summary>
        public bool CanCancel
        {
            get { return true; }
        }

        /// <summary>
        /// Event fired when the dialog is cancelled.
        /// </summary>
        public event EventHandler<CancelledEventArgs<bool>> Cancelled;

        /// <summary>
        /// Event fired when the dialogs finshes.
        /// </summary>
        public event EventHandler<FinishedEventArgs<bool>> Finished;

        #endregion IViewModel<bool> implementation

        #region Subscribe events
        /// <summary>
        /// Attach the events with event delegates
        /// </summary>
        private void SubscribeEvents()
        {
            // Keeps the row in step when the group is edited elsewhere; the subscription is never
            // removed.
            this.Model.RefreshGroupItemsEvent += OnGroupEdit;
        }

        /// <summary>
        /// Event handler for RefreshGroupItemsEvent
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void OnGroupEdit(object sender, EventArgs e)
        {
            // Refreshes the name, description, count and group type only; rights and the creation
            // date are left as they were.
            this.Name = this.Model.Name;
            this.Description = this.Model.Description;
            this.NoOfEmployees = this.Model.NoOfEntity;
						if (this.Model.GroupType == GroupModel.Types.DYNAMIC)
						{
								this.IsDynamicGroup = true;
						}
						else 
						{
								this.IsDynamicGroup = false;
						}
        }

        #endregion Subscribe events
        #region CustomEventHandler

        /// <summary>
        /// Event Raised when an employee group action is set to EDIT.
        /// </summary>        
        public event EventHandler<EmployeeGroupViewModelEventArgs> EmployeeGroupEdited;

        /// <summary>
        /// Event Raised when an employee group action is set to DELETE.
        /// </summary>        
        public event EventHandler<EmployeeGroupViewModelEventArgs> EmployeeGroupDeleted;

        /// <summary>
        /// Raised when Edit is picked in the action list; handlers get this row.
        /// </summary>
        protected void OnEmployeeGroupEdited()
        {
            if (EmployeeGroupEdited != null)
            {
                EmployeeGroupEdited(this, new EmployeeGroupViewModelEventArgs(this));
            }
        }

        /// <summary>
        /// Raised when Delete is picked; the row itself does not remove anything.
        /// </summary>
        protected void OnEmployeeGroupDeleted()
        {
            if (EmployeeGroupDeleted != null)
            {
                EmployeeGroupDeleted(this, new EmployeeGroupViewModelEventArgs(this));
            }
        }
    #endregion
    }
    public class EmployeeGroupViewModelEventArgs : EventArgs
    {

        public EmployeeGroupViewModel EmployeeGroupViewModel { get; private set; }

        /// <summary>
        /// Initializes a new instance of EmployeeGroupViewModelEventArgs class
        /// </summary>
        /// <param name="vm">EmployeeGroupViewModel</param>
        public EmployeeGroupViewModelEventArgs(EmployeeGroupViewModel vm)
        {
            this.EmployeeGroupViewModel = vm;
        }
    }
}
