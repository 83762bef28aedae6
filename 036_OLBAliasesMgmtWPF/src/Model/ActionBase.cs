/*
 * Holds the state shared by rule actions: a private copy of the repository's action options with a
 * ListCollectionView over it for the combo box, two flags telling whether Rename or Categorize is
 * chosen, and the combo text that carries the chosen value. The constructor marks the part as an
 * Action. A subclass calls InitBase once NewRuleRepository has filled its action options, then
 * sets the flags, which decide the text of IntermediateTextLabel.
 */
using System;
using ManagedCommon.BusienssObjects;
using System.Collections.ObjectModel;
using OLB_AliasesMgmt.WPF.Resources;
using System.Windows.Data;

namespace OLB_AliasesMgmt.WPF.Model
{
    public class ActionBase: RuleBase
    {
        private ObservableCollection<ActionOption> _actionOptions;
        private bool _renameActionSelected;
        private bool _categorizeActionSelected;

        public ObservableCollection<ActionOption> ActionOptions
        {
            get
            {
                return _actionOptions;
            }
            set
            {
                if (!ReferenceEquals(_actionOptions, value))
                {
                    _actionOptions = value;
                    this.NotifyPropertyChanged("ActionOptions");
                }
            }
        }
        public ListCollectionView ActionOptionsView { get; set; } 
        /// <summary>
        /// Copies the repository list into a new collection, so adding or removing options here
        /// leaves the repository untouched while the ActionOption items stay shared; if the
        /// repository list is still null, the collection constructor throws.
        /// </summary>
        public void InitBase()
        {
            ActionOptions = new ObservableCollection<ActionOption>(NewRuleRepository.Instance.ActionOptions);
            ActionOptionsView = new ListCollectionView(this.ActionOptions);
        }

        #region Combo Text

        public bool RenameActionSelected
        {
            get { return _renameActionSelected; }
            set { if (_renameActionSelected != value) { _renameActionSelected = value; this.NotifyPropertyChanged("RenameActionSelected"); } }
        }
        public bool CategorizeActionSelected
        {
            get { return _categorizeActionSelected; }
            set { if (_categorizeActionSelected != value) { _categorizeActionSelected = value; this.NotifyPropertyChanged("CategorizeActionSelected"); } }
        }
        private string _comboText = string.Empty;
        public string ComboText
        {
            get { return _comboText; }
            set
            {
                if (value != _comboText)
                {
                    _comboText = value;
                    NotifyPropertyChanged("ComboText");
                }
            }
        }

        #endregion
        #region Composite Properties

        public string LabelTextAND
        {
            get
            {
                return OLB_AliasesMgmt.WPF.Resources.DisplayStringResources.RuleList_DescriptionConditionOperatorAnd.ToUpper();
            }

        }

        /// <summary>
        /// Any state other than a Rename selection, including both flags false, yields the
        /// categorize label. The flag setters do not announce this property, so
        /// CategorizeAction.SelectedAction raises its change itself.
        /// </summary>
        public string IntermediateTextLabel
        {
            get
            {
                if (RenameActionSelected)
                {
                    return DisplayStringResources.RulesDetails_PayeeRenameLabel.ToUpper();
                }
                return DisplayStringResources.RulesDetails_CateogorizeLabel.ToUpper();
            }

        }

        #endregion
        public ActionBase()
        {
            CurrentOperationType = new OperationType(RulePartEnum.Action);
        }
    }
}
