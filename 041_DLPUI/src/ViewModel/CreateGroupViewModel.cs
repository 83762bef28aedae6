/*
 * Drives a three-step wizard that creates or edits a group of customers, vendors or employees.
 * Stage one collects the group details, stage two picks fields, and stage three picks records and
 * finishes. The stages are built once in the constructor and kept in Stages; selectedStage indexes
 * the active one, and UpdateStage moves the current-stage flags as Next and Back change it. The
 * filteredEntities list is shared with the records view model, so Finish can read the user's
 * selection. Finish turns a static selection into one rule, saves or updates the group through
 * GroupsDataProvider, shows a result popup and raises Finished; Cancel asks for confirmation
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DLP.UI.Commands;
using DLP.UI.Dialogs;
using DLP.UI.Model;
using DLP.UI.Resources;
using DLP.UI.ViewModel.Base;
using DLP.UI.ViewModel.CreateGroup;
using ManagedCommon.Dialogs;
using ManagedCommon.Utils.Tracing;
using System.Windows;
using System.Globalization;
using DLP.UI.DataAccess;
using ICommand = System.Windows.Input.ICommand;
using System.Collections.ObjectModel;
namespace DLP.UI.ViewModel
{
    /// <summary>
    /// View model for the create group wizard; implements "IViewModel" interface
    /// </summary>
    internal class CreateGroupViewModel : BaseViewModel, ManagedCommon.Dialogs.IViewModel<bool>
    {
        #region Private Members

        /// <summary>
        /// Scratch values shared by the popup methods. Each method overwrites the heading and
        /// content before showing its dialog, so nothing carries over from one dialog to the next.
        /// </summary>
        private string popUpHeading = "";
        private string popUpContent = "";
        /// <summary>
        /// Index into Stages of the active step, from 0 to 2. Next increments it and Back
        /// decrements it before indexing, so it must stay in step with CurrentStage.
        /// </summary>
        private int selectedStage;
        /// <summary>
        /// This same list instance is handed to SelectRecordsViewModel when the records stage is
        /// built. FinishAction later reads it as the user's chosen records, so the field must not
        /// be replaced with a new list.
        /// </summary>
        public List<Entity> filteredEntities=new List<Entity>();
      
        /// <summary>
        /// Static, so a single bridge instance is shared by every view model of this type; here it
        /// is used only to report a successful group creation.
        /// </summary>
        private static NativeBridge.IDLPBridge bridge = new NativeBridge.DLPBridge();

        #endregion Private Members

        #region Public Members

        /// <summary>
        /// The group being created or edited. Every stage view model receives this same instance,
        /// and FinishAction writes the final date, count, type and rules back into it.
        /// </summary>
        public GroupModel Model;
        public IList<Entity> Customers { get; set; } = new ObservableCollection<Entity>();

        /// <summary>
        /// Gets a collection of Stage items.
        /// </summary>
        public IList<Stage> Stages { get; private set; } = new List<Stage>();

        #endregion Public Members

        #region Constructor

        /// <summary>
        /// Builds all three stages at once; the collection is kept so that a newly saved group can
        /// be added to it.
        /// </summary>
        public CreateGroupViewModel(IGroupCollectionModel modelCollection, GroupModel model)
        {
            Model = model;
            ModelCollection = modelCollection;
            selectedStage = 0;
            InitializeStages();
        }
        /// <summary>
        /// Builds the stages without storing a group collection.
        /// </summary>
        public CreateGroupViewModel(GroupModel model)
        {
            Model = model;           
            selectedStage = 0;
            InitializeStages();
        }

        #endregion Constructor

        /// <summary>
        /// View Model should initiate finishing with success, after everything is loaded.
        /// </summary>
        protected void OnFinished()
        {
            // Copying the delegate to a local before the null check means a handler removed
            // between the check and the call cannot lead to a null invocation.
            var handler = Finished;
            if (handler != null)
            {
                // The finish result is always true.
                handler(this, new FinishedEventArgs<bool>(true));
            }
        }

        /// <summary>
        /// It should be however called as an indicator to a host to realize that it will be closing
        /// if it is able to (e.g. if there are no other blocking reasons as, i.e. "stage" is busy at the moment).
        /// </summary>
        /// <param name="isForced">Indicates whether window should close even if other things are 
        /// in the process. This can happen when QB shuts down.</param>
        protected void OnCancelled(bool isForced)
        {
            var handler = Cancelled;
            if (handler != null)
            {
                // isForced is passed as the first argument; the second argument is always false
                // here.
                handler(this, new CancelledEventArgs<bool>(isForced, false));
            }
        }      
        
        /// <summary>
        /// Creates collection of "Stage"-s
        /// </summary>
        private void InitializeStages()
        {
            //intialize the group info stage, fields select stage and records select stage
            Stages.Add(GetGroupInfoStage(1));
            // Stage numbers 1 to 3 match the list order, and later code casts Stages[1] and
            // Stages[2] on that basis.
            Stages.Add(GetAttributeInfoStage(2));
            Stages.Add(GetRecordsSelectionInfoStage(3));
            //set current stage
            CurrentStage = Stages[0];
            // CurrentStage must be set before this call, because UpdateStage clears the flag on
            // the existing CurrentStage before switching; without it, that first access would hit
            // null.
            UpdateStage(Stages[0]);
        }
        /// <summary>
        /// Build the group information screen stage
        /// </summary>
        /// <param name="stageNumber"></param>
        /// <returns></returns>
        private Stage GetGroupInfoStage(int stageNumber)
        {
            // GroupDetailViewModel shares Model, so details entered here are visible to later
            // stages.
            var stage = new Stage(StringResource.EnterDetails, stageNumber, new GroupDetailViewModel(Model), false, true,
                false);            
            //cancel and next commands
            stage.Commands.Add(new ExtendedCommand("Cancel", false, CancelAction, a => !CurrentStage.IsBusy)); 
            // These CanExecute predicates read CurrentStage when they are queried, not the stage
            // being built, so Next enables whenever the active stage reports valid data.
            stage.Commands.Add(new ExtendedCommand("Next", true, NextAction, a => CurrentStage.IsDataValid));
            return stage;
        }

        /// <summary>
        /// Build Attribute Info screen stage 
        /// </summary>
        /// <param name="stageNumber"></param>
        /// <returns></returns>
        private Stage GetAttributeInfoStage(int stageNumber)
        {
            // Unlike the first stage, this one adds a Back command before Cancel and Next.
            var stage = new Stage(StringResource.SelectFields, stageNumber, new SelectFieldsViewModel(Model), true, true,
                false);
           //back, cancel and next commands
            stage.BackCommand.Add(new ExtendedCommand("Back", false, BackAction, a => !CurrentStage.IsBusy));
            stage.Commands.Add(new ExtendedCommand("Cancel", false, CancelAction, a => !CurrentStage.IsBusy));
            stage.Commands.Add(new ExtendedCommand("Next", true, NextAction, a => CurrentStage.IsDataValid));
            return stage;
        }
        private Stage GetRecordsSelectionInfoStage(int stageNumber)
        {
            string stageIntroMessage = null;
            // Picks the intro text by entity type; any type other than the three listed leaves it
            // null.
            if(Model.GroupEntityType==GroupModel.QBDomainType.CUSTOMER)
            {
                stageIntroMessage = StringResource.ViewSelectCustomers;
            }
            else if(Model.GroupEntityType == GroupModel.QBDomainType.VENDOR)
            {
                stageIntroMessage = StringResource.ViewSelectVendors;
            }
            else if (Model.GroupEntityType == GroupModel.QBDomainType.EMPLOYEE)
            {
                stageIntroMessage = StringResource.ViewSelectEmployees;
            }
            // Passing filteredEntities here is how the selections made in this stage reach
            // FinishAction.
            var stage = new Stage(stageIntroMessage, stageNumber, new SelectRecordsViewModel(Model,filteredEntities), true, false,
                true);
               stage.BackCommand.Add(new ExtendedCommand("Back", false, BackAction, a => !CurrentStage.IsBusy));
             stage.Commands.Add(new ExtendedCommand("Cancel", false, CancelAction, a => !CurrentStage.IsBusy));
            // Finish is enabled whenever the stage is not busy; the validity checks happen inside
            // FinishAction instead.
            stage.Commands.Add(new ExtendedCommand("Finish", true, FinishAction, a => !CurrentStage.IsBusy));
            return stage;
        }


        #region Data setting In collapse Window
        /// <summary>
        /// Sets the data into The MSCollapsed Window from SelectFieldsViewModel.
        /// </summary>
        private void SetDataInCollapseWindow()
        {
            // Indexes 1 and 2 are the fields and records stages in the order InitializeStages adds
            // them, and the casts depend on that order.
            var selectFieldsViewModel =
                (SelectFieldsViewModel)Stages.ElementAtOrDefault(1).ViewModel;
            var selectRecordsViewModel =
                (SelectRecordsViewModel)Stages.ElementAtOrDefault(2).ViewModel;

            if (selectFieldsViewModel != null && selectRecordsViewModel != null)
            {
                // The selected field info and the count of selected fields are pushed each time
                // the records stage is entered, so field changes made after going Back are picked
                // up.
                selectRecordsViewModel.SetSelectedFieldInfo(selectFieldsViewModel.GetSelectedFieldInfo());
                selectRecordsViewModel.SelectedFieldTypeCount = selectFieldsViewModel.SelectedFieldList.Count();
            }
        }
        #endregion
        #region Commands

        /// <summary>
        /// Method to navigate to next stage
        /// </summary>
        private void NextAction(object parms)
        {
            // Exceptions raised while moving are traced and swallowed, so a failure leaves the
            // window open.
            HandleCommandAction(() =>
            {
                // Both the stage's own Next flag and its CanFinish check must pass; otherwise the
                // press does nothing.
                if (CurrentStage.CanPressNextButton && CurrentStage.CanFinish())
                {
                    // The completed flag is set on the stage being left, while UpdateStage clears
                    // it on the stage entered.
                    CurrentStage.IsCompleted = true;
                    // The pre-increment moves selectedStage before indexing; for example, from 0
                    // it lands on index 1, the fields stage.
                    UpdateStage(Stages[++selectedStage]);                                     
                    // selectedStage + 1 equals 3 only when index 2, the records stage, has just
                    // been entered.
                    if ((selectedStage + 1) == 3)
                    {
                        SetDataInCollapseWindow();                        
                    }
                }
            }, "moving next");
        } 

        /// <summary>
        /// Gets the "Back" command for CreateGroup management.
        /// </summary>
        public ICommand CmdBack => new DelegatedCommand(BackAction);

        /// <summary>
        /// Gets the "Next" command for CreateGroup management.
        /// </summary>
        public ICommand CmdNext => new DelegatedCommand(NextAction);

        /// <summary>
        /// Gets the "cancel" command for CreateGroup management.
        /// </summary>
        public ICommand CmdCancel => new DelegatedCommand(CancelAction);

        /// <summary>
        /// Gets the "Finish" command for CreateGroup management.
        /// </summary>
        public ICommand CmdFinish => new DelegatedCommand(FinishAction);

        /// <summary>
        /// Implementation of the "Back" action.
        /// </summary>
        private void BackAction(object parms)
        {
            HandleCommandAction(() =>
            {
                // Only the stage's own flag guards going back; the index is not checked here
                // against 0.
                if (CurrentStage.CanPressBackButton)
                {
                    // The pre-decrement moves to the previous index, for example from 2 back to 1,
                    // and UpdateStage re-enters that stage.
                    UpdateStage(Stages[--selectedStage]);
                }
            }, "moving previous");
        }

        /// <summary>
        /// Method to display pop up
        /// </summary>
        /// <param name="popUpheading"></param>
        /// <param name="popUpcontent"></param>
        /// <param name="messageBoxImageType"></param>
        private void DisplayPopUp(string popUpheading, string popUpcontent, MessageBoxImage messageBoxImageType)
        {
            // Shows a dialog with only an OK button; its result is ignored.
            IDialog<MessageBoxResult> background =
                new MessageDialog(popUpheading, popUpcontent, MessageBoxButton.OK, messageBoxImageType);
            background.Show();
        }

        /// <summary>
        /// Method to display pop up in case of any general errors
        /// </summary>
        private void DispalyGeneralErrorPopup()
        {
            popUpContent = StringResource.GenericErrorMessage;           
            // Customer and vendor get their own headers; every other entity type falls through to
            // the employee header.
            if (Model.GroupEntityType== GroupModel.QBDomainType.CUSTOMER)
            {
                popUpHeading = StringResource.CustomerGroupMessageHeader;
            }
            else if (Model.GroupEntityType == GroupModel.QBDomainType.VENDOR)
            {
                popUpHeading = StringResource.VendorGroupMessageHeader;
            }
            else
            {
                 popUpHeading = StringResource.EmployeeGroupMessageHeader;
         
            }
            DisplayPopUp(popUpHeading, popUpContent, MessageBoxImage.Error);
        }
      
        /// <summary>
        /// Method to display pop up when group is created successfully
        /// </summary>
        /// <param name="isGroupCreated">Finally popup will be displayed with respect to this bool</param>
        private void DisplayGroupCreatedOrUpdatedPopUp(bool isGroupCreated)
        {
            if (isGroupCreated)
            {
                // The content starts with the group name and a blank line, and the type-specific
                // text is appended below it.
                popUpContent = "Group - " + Model.Name + " created successfully.\n\n";
            }
            else
            {
                popUpContent = "Group - " + Model.Name + " updated successfully.\n\n";
            }
            if (Model.GroupEntityType == GroupModel.QBDomainType.CUSTOMER)
            {
                popUpHeading = StringResource.CustomerGroupMessageHeader;
                // Dynamic and static groups get different follow-up text; any type other than
                // DYNAMIC uses the static wording.
                if (Model.GroupType == GroupModel.Types.DYNAMIC)
                {
                    popUpContent += StringResource.CustomerDynamicGroupCreationPopUpMessage;
                }
                else
                {
                    popUpContent += StringResource.CustomerStaticGroupCreationPopUpMessage;
                }
            }
            else if (Model.GroupEntityType == GroupModel.QBDomainType.VENDOR)
            {
                popUpHeading = StringResource.VendorGroupMessageHeader;
                if (Model.GroupType == GroupModel.Types.DYNAMIC)
                {
                    popUpContent += StringResource.VendorDynamicGroupCreationPopUpMessage;
                }
                else
                {
                    popUpContent += StringResource.VendorStaticGroupCreationPopUpMessage;
                }
            }
            else
            {
                popUpHeading = StringResource.EmployeeGroupMessageHeader;
                if (Model.GroupType == GroupModel.Types.DYNAMIC)
                {
                    popUpContent += StringResource.EmployeeDynamicGroupCreationPopUpMessage;
                }
                else
                {
                    popUpContent += StringResource.EmployeeStaticGroupCreationPopUpMessage;
                }
            }
            DisplayPopUp(popUpHeading, popUpContent, MessageBoxImage.Information);
        }

        /// <summary>
        /// Method to display pop up if user not select any entities during group creation /updation
        /// </summary>
        private void DisplayWarningPopUpIfUserNotSelectedAnyEntities()
        {
             if (Model.GroupEntityType == GroupModel.QBDomainType.CUSTOMER)
             {
                popUpHeading = StringResource.CustomerListPopUpHeading;
                // The wording depends on whether an existing group is being edited, which
                // FinishAction decides through the same GetEditableStatus check.
                if (Model.GetEditableStatus())
                {
                    popUpContent = StringResource.NeedOneCustomeToUpdateStaticGroupPopup;
                }
                else
                {
                    popUpContent = StringResource.NeedOneCustomeToCreateStaticGroupPopup;
                }
            }
             else if (Model.GroupEntityType == GroupModel.QBDomainType.VENDOR)
             {
                popUpHeading = StringResource.VendorListPopUpHeading;
                if (Model.GetEditableStatus())
                {
                    popUpContent = StringResource.NeedOneVendorToUpdateStaticGroupPopup;
                }
                else
                {
                    popUpContent = StringResource.NeedOneVendorToCreateStaticGroupPopup;
                }
            }
            else
            {
                popUpHeading = StringResource.EmployeeListPopUpHeading;
                if (Model.GetEditableStatus())
                {
                    popUpContent = StringResource.NeedOneEmployeeToUpdateStaticGroupPopup;
                }
                else
                {
                    popUpContent = StringResource.NeedOneEmplyeeToCreateStaticGroupPopup;
                }
            }
            DisplayPopUp(popUpHeading, popUpContent, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Method to display pop up if user finish for static group without any entities selection
        /// </summary>
        private void DisplayWarningPopUpAndCloseWindow()
        {
            // Shown when there are no records at all to choose from; FinishAction raises Finished
            // right after it.
            if (Model.GroupEntityType == GroupModel.QBDomainType.CUSTOMER)
            {
                popUpHeading = StringResource.CustomerGroupMessageHeader;
                popUpContent = StringResource.FinishStaticCustomerGroup;
            }
            else if (Model.GroupEntityType == GroupModel.QBDomainType.VENDOR)
            {
                popUpHeading = StringResource.VendorGroupMessageHeader;
                popUpContent = StringResource.FinishStaticVendorGroup;
            }
            else
            {
                popUpHeading = StringResource.EmployeeGroupMessageHeader;
                popUpContent = StringResource.FinishStaticEmployeeGroup;
            }
            DisplayPopUp(popUpHeading, popUpContent, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Current background job implementation of the "Finish" action.
        /// </summary>
        private void FinishAction(object parms)
        {
            try
            {
                // Finish proceeds only if the stage allows it and its CanFinish check passes;
                // otherwise the click does nothing and the window stays open.
                if (CurrentStage.CanPressFinishButton && CurrentStage.CanFinish())
                {
                    // CreatedOn is stored as text in the current culture's short date format, so
                    // the same day can be written differently on machines with different regional
                    // settings.
                    string dateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;                   
                    Model.CreatedOn=DateTime.Now.ToString(dateFormat);
                    // This count is taken from Model.Entities, not from filteredEntities, before
                    // the rules are rebuilt.
                    Model.NoOfEntity = Model.Entities.Count;
                    // Stays -1 until SaveGroupToDB writes the new id through the ref parameter.
                    int groupId = -1;
                    var selectRecordsViewModel =
               (SelectRecordsViewModel)Stages.ElementAtOrDefault(2).ViewModel;
                    if (selectRecordsViewModel != null)
                    {
                        // The group type comes from the records stage's dynamic choice; if that
                        // view model is null, the model keeps its existing type.
                        Model.GroupType = selectRecordsViewModel.IsDynamicSelected ? GroupModel.Types.DYNAMIC : GroupModel.Types.STATIC;                                            
                    }
                    if (Model.GroupType == GroupModel.Types.STATIC)
                    {
                        // When no records exist to choose from, the method warns and then raises
                        // Finished, so the host closes without saving.
                        if(selectRecordsViewModel!=null&& selectRecordsViewModel.GetTotalEntitiesCount() == 0)
                        {
                            DisplayWarningPopUpAndCloseWindow();
                            OnFinished();
                            return;
                        }
                        // When records exist but none were picked, the method warns and returns
                        // without finishing, so the user can select records and try again.
                        if (filteredEntities.Count == 0)
                        {
                            DisplayWarningPopUpIfUserNotSelectedAnyEntities();
                            return;
                        }
                        else
                        {
                            // A static group is stored as one rule that replaces any earlier
                            // rules. It uses attribute 30000 with operation In and one value per
                            // chosen record's RecNum; for example, records 5 and 9 give the values
                            // "5" and "9".
                            Model.Rules.Clear();
                            Rule rule = new Rule();
                            rule.Attribute = 30000;
                            rule.Operation = "In";
                            foreach (var entity in filteredEntities)
                            {
                                rule.Values.Add(entity.RecNum.ToString());
                            }
                            Model.Rules.Add(rule);
                        }
                      
                    }
                    if (Model.GetEditableStatus())
                    {
                        // The current name and description are kept so they can be restored if the
                        // update fails. The edited values are applied to Model first because
                        // UpdateGroupToDB receives Model.
                        string get_original_groupName = Model.Name;
                        string get_original_description = Model.Description;
                        Model.Name = Model.GetEditedGroupName();
                        Model.Description = Model.GetEditedGroupDescription();
                       if( GroupsDataProvider.UpdateGroupToDB(Model))
                       {
                            // The items are refreshed only after a successful update.
                            Model.RefreshGroupItems();
                            DisplayGroupCreatedOrUpdatedPopUp(false);
                        }
                       else
                        {
                            // The old name and description are restored, so the model shows what
                            // it held before the failed update.
                            Model.Name = get_original_groupName;
                            Model.Description = get_original_description;
                            DispalyGeneralErrorPopup();
                        }                     
                    }                    
                    else if (!Model.GetEditableStatus()&& GroupsDataProvider.SaveGroupToDB(Model, ref groupId))
                    {
                        // The id returned through the ref parameter is assigned before the model
                        // joins ModelCollection.
                        Model.Id = groupId;
                        ModelCollection.Add(Model);
                        DisplayGroupCreatedOrUpdatedPopUp(true);
                        //We are tracking this event when user successfilly creates a group
                        bridge.TrackDLPGroupRoleEvents(string.Format("EVENT=GroupsWorkflow_Create ACTION=GroupCreated Successfully entityType={0}", Model.GroupEntityType));
                    }
                    else
                    {
                        // Reached only when creating a group and SaveGroupToDB returns false.
                        TraceMessage.Error("DLP Engine : error occurred on saving group to DB");
                        DispalyGeneralErrorPopup();
                    }
                    // Finished is raised after both successful and failed saves or updates, so the
                    // wizard reports finished in either case.
                    OnFinished();
                }
            }
            catch (Exception e)
            {
                // An exception skips OnFinished, so the wizard stays open after the error popup.
                TraceMessage.Error("CreateGroupViewModel:Error in saving  group" + e.ToString());
                DispalyGeneralErrorPopup();
            }
        }

        /// <summary>
        /// Event to intimate cancel operation
        /// </summary>
        private void OnCancelled()
        {
            // Raises Finished, not Cancelled, with a true result; CancelAction calls this overload
            // after the user confirms.
            if (Finished != null)
            {
                Finished(this, new FinishedEventArgs<bool>(true));
            }
        }

        /// <summary>
        /// Get the choice of user when he clicks on cancel
        /// </summary>
        private bool DispalyCancelPopUp()
        {
            string get_heading = "";
            string get_content = "";
            // The heading follows the entity type, and the content below follows whether an
            // existing group is being edited.
            if (Model.GroupEntityType == GroupModel.QBDomainType.CUSTOMER)
            {
                 get_heading = StringResource.CustomerGroupMessageHeader;
            }
            else if(Model.GroupEntityType == GroupModel.QBDomainType.VENDOR)
            {
                get_heading = StringResource.VendorGroupMessageHeader;
            }
            else
            {
                get_heading = StringResource.EmployeeGroupMessageHeader;
            }
            if(Model.GetEditableStatus())
            {
                get_content = StringResource.CancelInGroupUpdatePopUp;
            }
            else
            {
                get_content = StringResource.CancelInGroupCreationPopUp;
            }
            IDialog<MessageBoxResult> background =
                new MessageDialog(get_heading, get_content,
                    MessageBoxButton.YesNo, MessageBoxImage.Warning);

            // Only an explicit No returns false; any other result from the Yes/No dialog counts as
            // confirmation.
            if (MessageBoxResult.No.Equals(background.Show()))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Current background job implementation of the "Cancel" action.
        /// </summary>
        private void CancelAction(object parms)
        {
            try
            {
                // This calls the parameterless OnCancelled, which raises Finished.
                if (DispalyCancelPopUp())
                {
                    OnCancelled();
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("DLP : CreateGroupViewModel:Error in CancelAction"+e.ToString());
                // A failure while prompting is traced and reported through the generic error
                // popup; the window stays open.
                DispalyGeneralErrorPopup();
            }
        }

        #endregion Commands

        private void UpdateStage(Stage stage)
        {
            // The flag on the stage being left is cleared before switching, so only one stage is
            // marked current. The entered stage is reset to not completed, and its Enter runs on
            // every visit, including revisits through Back.
            CurrentStage.IsThisCurrentStage = false;
            CurrentStage = stage;
            CurrentStage.IsThisCurrentStage = true;
            CurrentStage.IsCompleted = false;
            CurrentStage.Enter();
        }
        /// <summary>
        /// Executes method and handles exceptions.
        /// </summary>
        /// <param name="method">the method to execute</param>
        /// <param name="message">the message that will be appended to the exception</param>
        private void HandleCommandAction(Action method, string message)
        {
            try
            {
                // Runs the step inside a try block, so any exception ends here rather than
                // reaching the command's caller.
                method();
            }
            catch (Exception ex)
            {
                // The message argument names the step in the trace, for example "moving next".
                TraceMessage.Error("DLP.UI:Error in " + message + ". " + ex.ToString());
            }
        }
        /// <summary>
        /// Tries to cancel the whole interaction process... However, it can only close if no stage is busy.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if a stage is busy or the user declined to cancel;
        /// </returns>
        private bool IsAnyStageBusy()
        {
            // Checks the stages in order and reports only the first busy one, using that stage's
            // own busy message.
            foreach (var stage in Stages)
            {
                if (stage.IsBusy)
                {
                    IDialog<MessageBoxResult> message =
                        new MessageDialog(StringResource.Info, stage.ViewModel.GetBusyMessage(), MessageBoxButton.OK, MessageBoxImage.Information);
                    message.Show();
                    return true;
                }
            }
            //to check if user can cancel or not
            if (!DispalyCancelPopUp())
            {
                // A declined cancel prompt is treated the same as a busy stage, so the caller gets
                // true and does not close.
                return true;
            }
            return false;
        }
        private bool IfAnyStageDirtyConfirmClose()
        {
            // No prompt is shown here; a single stage whose view model is dirty is enough to block
            // closing.
            bool ifAnyDirty = Stages.Any(d => d.ViewModel.IsDirty);
            if (ifAnyDirty)
            {
                return false;
            }
            return true;
        }
        #region Properties

        public Stage CurrentStage
        {
            // The command predicates and UpdateStage both read this property, so it always holds
            // the active stage.
            get => currentStageField; set => SetProperty(ref currentStageField, value);
        }
        private Stage currentStageField;

       
        /// <summary>
        /// Reading this property can show dialogs: a busy message or the cancel prompt. Because of
        /// &amp;&amp;, the dirty check runs only when no stage is busy and the user has confirmed;
        /// the result is true only when all three conditions pass.
        /// </summary>
        public bool CanCancel => !IsAnyStageBusy() && IfAnyStageDirtyConfirmClose();

        /// <summary>
        /// Set only by the two-argument constructor; FinishAction adds newly created groups to it.
        /// </summary>
        private IGroupCollectionModel ModelCollection
        {
            get;
            set;
        }

        #endregion

        #region Events

        /// <summary>
        /// Cancelled is raised only by OnCancelled(bool); Finished is raised by OnFinished and by
        /// the parameterless OnCancelled.
        /// </summary>
        public event EventHandler<CancelledEventArgs<bool>> Cancelled;
        public event EventHandler<FinishedEventArgs<bool>> Finished;

        #endregion
    }
}
