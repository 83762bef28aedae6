/*
 * Shared base for the condition and action parts of a rule. It holds the part's OperationType, the
 * logical operator that joins it to the next part, and four flags that control whether the minus
 * and plus buttons and the OR and AND labels are shown. Every setter raises a property-change
 * notification only when the new value differs from the stored one. Subclasses such as
 * DescriptionCondition and RenamePayeeAction hide the minus button and the label that applies to
 * them during their own initialization.
 */
using OLB_AliasesMgmt.WPF.Resources;
using ManagedCommon.BusienssObjects;

namespace OLB_AliasesMgmt.WPF.Model
{
    public class RuleBase : BusinessBase
    {
        /// <summary>
        /// RuleBase never assigns this field, so it stays null until something sets
        /// CurrentOperationType.
        /// </summary>
        private OperationType _currentOperationType;
        private OperatorLogic _nextRuleOperator;
        private bool _showMinusButton;
        private bool _showPlusButton;
        private bool _showORLabel;
        private bool _showANDLabel;

        public OperationType CurrentOperationType
        {
            get { return _currentOperationType; }
            set
            {
                // Reference comparison, so assigning the same OperationType instance raises no
                // notification.
                if (value != _currentOperationType)
                {
                    _currentOperationType = value;
                    NotifyPropertyChanged("CurrentOperationType");
                }
            }
        }
        /// <summary>
        /// Written to XML by the subclasses as "AND" for AND and "OR" for anything else.
        /// </summary>
        public OperatorLogic NextRuleOperator
        {
            get { return _nextRuleOperator; }
            set
            {
                if (value != _nextRuleOperator)
                {
                    _nextRuleOperator = value;
                    NotifyPropertyChanged("NextRuleOperator");
                }
            }
        }

        public bool ShowMinusButton
        {
            get
            {
                return _showMinusButton;
            }
            set
            {
                if (_showMinusButton != value)
                {
                    _showMinusButton = value;
                    NotifyPropertyChanged("ShowMinusButton");
                }
            }
        }
        public bool ShowPlusButton
        {
            get
            {
                return _showPlusButton;
            }
            set
            {
                if (_showPlusButton != value)
                {
                    _showPlusButton = value;
                    NotifyPropertyChanged("ShowPlusButton");
                }
            }
        }
        public bool ShowORLabel
        {
            get
            {
                return _showORLabel;
            }
            set
            {
                if (_showORLabel != value)
                {
                    _showORLabel = value;
                    NotifyPropertyChanged("ShowORLabel");
                }
            }
        }
        public bool ShowANDLabel
        {
            get
            {
                return _showANDLabel;
            }
            set
            {
                if (_showANDLabel != value)
                {
                    _showANDLabel = value;
                    NotifyPropertyChanged("ShowANDLabel");
                }
            }
        }
    }
}
