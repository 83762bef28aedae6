/*
 * Describes one numbered stage: its name, its own view model, two command lists that start empty,
 * and fixed flags for which navigation buttons it allows. CanFinish asks the stage view model to
 * validate, and an empty message commits through UpdateModel. Otherwise the stage number picks a
 * popup that either blocks or, for the attribute stage, lets the user confirm and commit anyway.
 * Enter, IsBusy and IsDataValid forward straight to the stage view model.
 */
using System.Collections.Generic;
using System.Windows;
using ManagedCommon.Dialogs;
using DLP.UI.Commands;
using DLP.UI.Dialogs;
using DLP.UI.Helpers.Constants;
using DLP.UI.Model;
using DLP.UI.Resources;
using DLP.UI.ViewModel.Base;

namespace DLP.UI.ViewModel.CreateGroup
{
    public class Stage : BaseViewModel
    {
        public string Name { get; private set; }

        private bool isCompletedField;
        public bool IsCompleted
        {
            get { return isCompletedField; }
            set { SetProperty(ref isCompletedField, value, nameof(IsCompleted)); }
        }

        private bool isThisCurrentStageField;
        public bool IsThisCurrentStage
        {
            get { return isThisCurrentStageField; }
            set { SetProperty(ref isThisCurrentStageField, value, nameof(IsThisCurrentStage)); }
        }

        /// <summary>
        /// Number is also read as a StageType in CreateConditionalPopup, so it must equal a
        /// StageType value for the stage to get a popup.
        /// </summary>
        public int Number { get; private set; }

        public IViewModel ViewModel { get; private set; }

        public IList<ExtendedCommand> Commands { get; private set; }

        public IList<ExtendedCommand> BackCommand { get; private set; }

        /// <summary>
        /// These flags are readonly and fixed by the constructor; no method here changes them.
        /// </summary>
        public readonly bool CanPressBackButton;
        public readonly bool CanPressNextButton;
        public readonly bool CanPressFinishButton;

        public Stage(string name, int number, IViewModel viewModel, bool canPressBackBtn, bool canPressNextBtn, bool canPressFinishBtn)
        {
            Name = name;
            Number = number;
            ViewModel = viewModel;
            Commands = new List<ExtendedCommand>();
            BackCommand = new List<ExtendedCommand>();
            this.CanPressBackButton = canPressBackBtn;
            this.CanPressNextButton = canPressNextBtn;
            this.CanPressFinishButton = canPressFinishBtn;
        }

        /// <summary>
        /// Returns whether the stage may finish despite the validation message. GroupInfoStage
        /// shows an OK warning and returns false. AttributeInfoStage asks Yes/No and, on Yes,
        /// commits with UpdateModel and returns true. RecordInfoStage and any number outside the
        /// switch show nothing and return false.
        /// </summary>
        private bool CreateConditionalPopup(string popupContent)
        {
            bool isFinished = false;
            IDialog<MessageBoxResult> messageDialog = null;
            switch ((StageType)Number)
            {
                case StageType.GroupInfoStage:                    
                    messageDialog = new MessageDialog(StringResource.GroupNameRibbon, popupContent, MessageBoxButton.OK, MessageBoxImage.Warning);
                    messageDialog.Show();
                    break;             

                case StageType.AttributeInfoStage:                    
                     messageDialog = new MessageDialog(StringResource.SelectFieldPopUpHeading, popupContent, MessageBoxButton.YesNo, MessageBoxImage.Information);

                    if (messageDialog.Show().Equals(MessageBoxResult.Yes))
                    {                        
                        ViewModel.UpdateModel();
                        isFinished = true;
                    }
                    break;

                case StageType.RecordInfoStage:
                    break;
            }

            return isFinished;            
        }

        public bool CanFinish()
        {
            // A null, empty or whitespace message counts as valid, so the model is committed and
            // the stage may finish without any dialog.
            var message = ViewModel.Validate();

            if (string.IsNullOrWhiteSpace(message))
            {
                ViewModel.UpdateModel();
                return true;
            }

            return CreateConditionalPopup(message);
        }

        public void Enter()
        {
            ViewModel.Enter();
        }

        public bool IsBusy { get => this.ViewModel.IsBusy; }

        public bool IsDataValid { get => this.ViewModel.IsDataValid; }
    }
}
