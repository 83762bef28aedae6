using System;
using System.Linq;
using ManagedCommon.BusienssObjects;
using OLB_AliasesMgmt.WPF.Resources;
using OLB_AliasesMgmt.WPF.Model.Generated;

namespace OLB_AliasesMgmt.WPF.Model
{
    /// <summary>
    /// Action that sets the transaction category, or renames the payee when Rename is selected. The
    /// selected option decides which of the two the editor shows.
    /// </summary>
    public class CategorizeAction : ActionBase, IAction
    {
        #region Consturctors
        /// <summary>
        /// Constructor that initializes the class from the model. In this case its null because of being a default class.
        /// </summary>
        /// <param name="indexInList">Index in the actionlist</param>
        public CategorizeAction(int indexInList)
        {
            Initialize();
            this.CurrentOperationType.IndexInCurrentList = indexInList;
        }

        /// <summary>
        /// Constructor that initializes the class from the model.
        /// </summary>
        /// <param name="accountName">Name of the account in case of categorize.</param>
        /// <param name="indexInList">Index in the action list.</param>
        public CategorizeAction(string accountName, int indexInList)
        {
            Initialize();
            // The account name is put in ComboText after Initialize, so the default set-up does
            // not overwrite it.
            ComboText = accountName;
            this.CurrentOperationType.IndexInCurrentList = indexInList;
        }

        public CategorizeAction()
        {

            Initialize();
        }

        /// <summary>
        /// Constructor that initializes the class from the XML.
        /// </summary>
        /// <param name="action"></param>
        public CategorizeAction(TxnMappingRulesTxnMappingRuleAction action)
        {
            Initialize();
            // A null action leaves ComboText as an empty string.
            if (action != null)
            {
                this.ComboText = action.value;
            }
        }

        /// <summary>
        /// Always writes the type "Categorize", whatever option is selected. Use the overload that
        /// takes a type to write a different one.
        /// </summary>
        public TxnMappingRulesTxnMappingRuleAction GetXmlObject()
        {
            TxnMappingRulesTxnMappingRuleAction action = new TxnMappingRulesTxnMappingRuleAction();
            action.value = this.ComboText;
            action.type = "Categorize";
            return action;
        }

        #endregion Constructors

        /// <summary>
        /// This method gets invoked when creating a default class.
        /// </summary>
        public void Initialize()
        {
            InitBase();
            // Assigns the backing field directly rather than the SelectedAction setter, so the
            // setter's flag updates do not run here. The flags are set by hand below.
            _selectedAction = this.ActionOptions[1];
            ActionOptionsView.MoveCurrentTo(_selectedAction);
            ActionOptionsView.Refresh();
            NotifyPropertyChanged("ActionOptionsView");
            ShowMinusButton = false;
            ShowANDLabel = false;

            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Act_Categorize;

            // Categorize is the default, matching the option chosen above, so the editor starts
            // with the categorize label.
            CategorizeActionSelected = true;
            RenameActionSelected = false;

        }

        /// <summary>
        /// Method to return the xml object.
        /// </summary>
        /// <param name="actionType"></param>
        /// <returns></returns>
        public TxnMappingRulesTxnMappingRuleAction GetXmlObject(string actionType)
        {
            // actionType is written as given, without checking it against the known action names.
            TxnMappingRulesTxnMappingRuleAction action = new TxnMappingRulesTxnMappingRuleAction();
            action.value = this.ComboText;
            action.type = actionType;
            return action;
        }
        #region Action Properties

        private ActionOption _selectedAction;

        public ActionOption SelectedAction
        {
            get
            {
                return _selectedAction;
            }
            set
            {
                // Both flags are cleared first, so an option matching neither name leaves both
                // false. The label then falls back to categorize.
                if (!ReferenceEquals(_selectedAction, value))
                {
                    CategorizeActionSelected = false;
                    RenameActionSelected = false;
                    _selectedAction = value;
                    // Matching is by the display text, so the option names must still contain
                    // "Rename" or "Categorize" after localization.
                    if (_selectedAction.ActionOptionName.Contains("Rename"))
                    {
                        RenameActionSelected = true;
                    }
                    else if (_selectedAction.ActionOptionName.Contains("Categorize"))
                    {
                        CategorizeActionSelected = true;
                    }
                    ActionOptionsView.MoveCurrentTo(_selectedAction);
                    ActionOptionsView.Refresh();
                    NotifyPropertyChanged("ActionOptionsView");
                    NotifyPropertyChanged("SelectedAction");
                    // IntermediateTextLabel is computed from the flags, so it must be notified
                    // after they change.
                    NotifyPropertyChanged("IntermediateTextLabel");

                }
            }
        }


        #endregion Categorize Action Specific Properties
    }

}
