/*
 * Models one rule condition that matches a transaction's description text against a chosen rule
 * option, and converts it to and from the generated XML condition type. Each instance copies the
 * option list from NewRuleRepository, wraps it in a ListCollectionView, and keeps the view's
 * current item in step with SelectedDescriptionRule. The constructors that take a rule name set
 * DescriptionRule before calling Initialize, because Initialize looks up the option by that name.
 * The XML constructor works the other way round: it calls Initialize first and then assigns
 * SelectedDescriptionRule, whose setter needs the view that Initialize creates. GetXmlObject
 * writes the text, the operator and the selected option name back out with type "Description".
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using OLB_AliasesMgmt.WPF.Resources;
using OLB_AliasesMgmt.WPF.Model.Generated;

namespace OLB_AliasesMgmt.WPF.Model
{
    public class DescriptionCondition : ConditionBase, ICondition
    {
        private string _descriptionToMatch = string.Empty;
        private string _descriptionRule;
        private ObservableCollection<DesciptionRuleOption> _descriptionRuleOptions;
        private DesciptionRuleOption _selectedDescriptionRule;
        private StringCompareOptions compareOption;

        /// <summary>
        /// Resource header text, upper-cased for display.
        /// </summary>
        public string DescriptionTextLabel
        {
            get { return DisplayStringResources.RuleList_DataGridRuleDescriptionHeader.ToUpper();}
        }
        public string LabelTextOR
        {
            get { return DisplayStringResources.RuleList_DescriptionConditionOperatorAny.ToUpper(); }
        }
        public string DescriptionToMatch
        {
            get
            {
                return _descriptionToMatch;
            }
            set
            {
                // The raw value is compared before trimming. Setting "abc " when "abc" is stored
                // still stores "abc" and raises the notification.
                if (value != _descriptionToMatch)
                {
                    // Null is stored as an empty string, so the getter never returns null.
                    if(value == null)
                        _descriptionToMatch = string.Empty;
                    else
                        _descriptionToMatch = value.Trim();

                    NotifyPropertyChanged("DescriptionToMatch");
                }
            }
        }
        public string DescriptionRule
        {
            get
            {
                return _descriptionRule;
            }
            set
            {
                if (value != _descriptionRule)
                {
                    _descriptionRule = value;
                    NotifyPropertyChanged("DescriptionRule");
                }
            }
        }
        public ObservableCollection<DesciptionRuleOption> DescriptionRuleOptions
        {
            get
            {
                return _descriptionRuleOptions;
            }
            set
            {
                if (_descriptionRuleOptions != value)
                {
                    _descriptionRuleOptions = value;
                    NotifyPropertyChanged("DescriptionRuleOptions");
                }
            }
        }
        /// <summary>
        /// Replaced by Initialize without a change notification for this property name.
        /// </summary>
        public ListCollectionView DescriptionRuleOptionsView { get; set; }
        public DesciptionRuleOption SelectedDescriptionRule
        {
            get
            {
                return _selectedDescriptionRule;
            }
            set
            {
                if (_selectedDescriptionRule != value)
                {
                    _selectedDescriptionRule = value;
                    // Uses DescriptionRuleOptionsView, so this setter must not run before
                    // Initialize has created the view.
                    DescriptionRuleOptionsView.MoveCurrentTo(_selectedDescriptionRule);
                    DescriptionRuleOptionsView.Refresh();
                    NotifyPropertyChanged("DescriptionRuleOptionsView");

                    NotifyPropertyChanged("SelectedDescriptionRule");
                }
            }
        }
    
        /// <summary>
        /// Raises the notification on every set, even when the value is unchanged.
        /// </summary>
        public StringCompareOptions CompareOption
        {
            get { return compareOption; }
            set
            {
                compareOption = value;
                NotifyPropertyChanged("CompareOption");
            }
        }


        public void Initialize()
        {
            this.ShowMinusButton = false;
            this.ShowORLabel = false;

            // Copies the repository's options into this instance's own collection. The field is
            // assigned directly, so no DescriptionRuleOptions notification is raised.
            _descriptionRuleOptions = new ObservableCollection<DesciptionRuleOption>(NewRuleRepository.Instance.DescriptionRuleOptions);
            
            this.DescriptionRuleOptionsView = new ListCollectionView(_descriptionRuleOptions);

            // With no rule name, the first option is chosen, which requires the repository to
            // supply at least one option.
            if (string.IsNullOrEmpty(this.DescriptionRule))
                _selectedDescriptionRule = this.DescriptionRuleOptions[0];
            else
            {
                foreach (var rule in this.DescriptionRuleOptions)
                {
                    // Names are compared with string.CompareTo, and the first option that compares
                    // as equal wins. If none matches, _selectedDescriptionRule keeps its previous
                    // value.
                    if (rule.DescriptionRuleOptionName.CompareTo(this.DescriptionRule) == 0)
                    {
                        _selectedDescriptionRule = rule;
                        break;
                    }
                }
            }
            // Makes the view's current item match the selection chosen above, bypassing the
            // SelectedDescriptionRule setter.
            this.DescriptionRuleOptionsView.MoveCurrentTo(_selectedDescriptionRule);
            this.DescriptionRuleOptionsView.Refresh();
            NotifyPropertyChanged("DescriptionRuleOptionsView");
        }
        
        /// <summary>
        /// DescriptionRule is still null here, so Initialize selects the first option.
        /// </summary>
        public DescriptionCondition(int indexInList)
        {
            Initialize();
            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Cond_Description;
            this.CurrentOperationType.IndexInCurrentList = indexInList;
        }
        public DescriptionCondition(string rule, string descToMatch, int indexInList)
        {
            // Assigned before Initialize so that the loop there can select the option whose name
            // equals rule.
            DescriptionRule = rule;
            DescriptionToMatch = descToMatch;
            
            Initialize();
            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Cond_Description;
            this.CurrentOperationType.IndexInCurrentList = indexInList;
        }

        /// <summary>
        /// Same as the previous constructor, and also sets the operator that links this condition
        /// to the next one.
        /// </summary>
        public DescriptionCondition(string rule, string descToMatch, OperatorLogic logic, int indexInList)
        {
            DescriptionRule = rule;
            DescriptionToMatch = descToMatch;
            NextRuleOperator = logic;

            Initialize();
            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Cond_Description;
            this.CurrentOperationType.IndexInCurrentList = indexInList;
        }
        public DescriptionCondition(TxnMappingRulesTxnMappingRuleCondition condition)
        {
            Initialize();

            if (condition != null)
            {
                DescriptionToMatch = condition.value;
                // Only the exact string "AND" maps to AND. Any other value, such as "and", becomes
                // OR.
                NextRuleOperator = condition.NextLogicalOperator.Equals("AND") ? OperatorLogic.AND : OperatorLogic.OR;
                // The XML operation is upper-cased and compared with == against the option names.
                // If there is no match, FirstOrDefault yields null and the selection is set to
                // null.
                SelectedDescriptionRule = _descriptionRuleOptions.FirstOrDefault(q => q.DescriptionRuleOptionName == condition.operation.ToUpper());
            }
        }
        public DescriptionCondition()
        {
            Initialize();
        }

        /// <summary>
        /// Reads SelectedDescriptionRule.DescriptionRuleOptionName, so a selection must exist. Any
        /// operator other than AND is written as "OR".
        /// </summary>
        public TxnMappingRulesTxnMappingRuleCondition GetXmlObject()
        {
            TxnMappingRulesTxnMappingRuleCondition condition = new TxnMappingRulesTxnMappingRuleCondition()
            {
                value = this.DescriptionToMatch,
                NextLogicalOperator = this.NextRuleOperator == OperatorLogic.AND ? "AND" : "OR",
                operation = this.SelectedDescriptionRule.DescriptionRuleOptionName,
                type = "Description"
            };
            return condition;
        }
    }
}
