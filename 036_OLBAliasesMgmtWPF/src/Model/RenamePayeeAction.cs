/*
 * Models a rename-payee action whose new payee name is held in ComboText, and converts it to the
 * generated XML action type. Initialize calls InitBase, selects the first action option, sets the
 * subtype to Act_Rename and marks rename as the selected kind. Changing SelectedAction recomputes
 * the rename and categorize flags from the option's name.
 */
using System;
using System.Linq;
using OLB_AliasesMgmt.WPF.Resources;
using OLB_AliasesMgmt.WPF.Model.Generated;

namespace OLB_AliasesMgmt.WPF.Model
{
    public class RenamePayeeAction : ActionBase, IAction
    {
        private ActionOption _selectedAction;

        /// <summary>
        /// The index is stored as the part's position in its action list.
        /// </summary>
        public RenamePayeeAction(int indexInList)
        {
            Initialize();
            this.CurrentOperationType.IndexInCurrentList = indexInList;
        }
        public RenamePayeeAction(string payeeName, int indexInList)
        {
            Initialize();
            ComboText = payeeName;
            this.CurrentOperationType.IndexInCurrentList = indexInList;
        }
        public RenamePayeeAction()
        {
            Initialize();
        }
        public RenamePayeeAction(TxnMappingRulesTxnMappingRuleAction action)
        {
            Initialize();
            if (action != null)
            {
                ComboText = action.value;
            }
        }

        /// <summary>
        /// The XML type string is supplied by the caller. Only ComboText is written as the value.
        /// </summary>
        public TxnMappingRulesTxnMappingRuleAction GetXmlObject(string actionType)
        {
            TxnMappingRulesTxnMappingRuleAction action = new TxnMappingRulesTxnMappingRuleAction()
            {
                value = this.ComboText,
                type = actionType
            };
            return action;
        }

        public void Initialize()
        {
            // Runs before the reads of ActionOptions and ActionOptionsView below.
            InitBase();        
            // The field is set directly, bypassing the SelectedAction setter, so the rename and
            // categorize flags are set explicitly at the end of this method.
            _selectedAction = this.ActionOptions[0];
            this.ActionOptionsView.MoveCurrentTo(_selectedAction);
            this.ActionOptionsView.Refresh();
            NotifyPropertyChanged("ActionOptionsView");
            this.ShowMinusButton = false;
            this.ShowANDLabel = false;
            this.CurrentOperationType.EnumRulePartSubType = OperationsEnum.Act_Rename;

            CategorizeActionSelected = false;
            RenameActionSelected = true;
        }
        public ActionOption SelectedAction
        {
            get
            {
                return _selectedAction;
            }
            set
            {
                if (_selectedAction != value)
                {
                    // Both flags are cleared first so at most one ends up true. The ordinal,
                    // case-sensitive "Rename" test comes first, so a name containing both words
                    // counts as rename, and a name containing neither leaves both flags false.
                    CategorizeActionSelected = false;
                    RenameActionSelected = false;
                    _selectedAction = value;
                    if (_selectedAction.ActionOptionName.Contains("Rename")) {
                        RenameActionSelected = true;
                    }
                    else if (_selectedAction.ActionOptionName.Contains("Categorize"))
                    {
                        CategorizeActionSelected = true;
                    }
                    this.ActionOptionsView.MoveCurrentTo(_selectedAction);
                    this.ActionOptionsView.Refresh();
                    NotifyPropertyChanged("ActionOptionsView");
                    NotifyPropertyChanged("SelectedAction");
                    // Raised so bindings re-read the label after the selection changes.
                    NotifyPropertyChanged("IntermediateTextLabel");
                }
            }
        }
    }
}
