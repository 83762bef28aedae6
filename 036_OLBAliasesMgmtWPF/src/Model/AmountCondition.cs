using System;
using System.Linq;
using OLB_AliasesMgmt.WPF.Resources;
using OLB_AliasesMgmt.WPF.Model.Generated;

namespace OLB_AliasesMgmt.WPF.Model
{
    /// <summary>
    /// The payment amount condition, shown first in the condition list. It never shows a minus
    /// button or an OR label.
    /// </summary>
    public class AmountCondition : ConditionBase, ICondition
    {
        private string _amountToMatch;
        private string _amountRule;
        TxnMappingRulesTxnMappingRuleCondition condition;

        /// <summary>
        /// Amount to match for the payment transactions.
        /// </summary>
        public string AmountToMatch
        {
            get
            {
                return _amountToMatch;
            }
            set
            {
                if (_amountToMatch != value)
                {
                    _amountToMatch = value;
                    NotifyPropertyChanged("AmountToMatch");
                }
            }
        }


        /// <summary>
        /// Default rule applicable for amount to match for the payment transactions.
        /// </summary>
        public string AmountRule
        {
            get
            {
                return _amountRule;
            }
            set
            {
                if (value != _amountRule)
                {
                    _amountRule = value;
                    NotifyPropertyChanged("AmountRule");
                }
            }
        }



        /// <summary>
        /// Constructor invoked when initializing the Amount Rule for Payment Type. This is the first condition rule depicted on the UI.
        /// </summary>
        public AmountCondition(int indexInList)
        {
            // The first condition cannot be removed and nothing comes before it, so the remove
            // button and OR label stay hidden.
            ShowMinusButton = false;
            ShowORLabel = false;

            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Cond_Payment;

        }

        /// <summary>
        /// Constructor invoked when reading each rule from the data base.
        /// </summary>
        /// <param name="amountToMatch"></param>
        /// <param name="rule"></param>
        public AmountCondition(string amountToMatch, string rule)
        {
            // Values are set through the properties, so change notifications are raised during
            // construction.
            AmountToMatch = amountToMatch;
            AmountRule = rule;
            ShowMinusButton = false;
            ShowORLabel = false;


            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Cond_Payment;

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="amountToMatch"></param>
        /// <param name="rule"></param>
        /// <param name="logic"></param>
        public AmountCondition(string amountToMatch, string rule, OperatorLogic logic)
        {
            AmountToMatch = amountToMatch;
            AmountRule = rule;
            // Logic decides how this condition joins the one after it.
            NextRuleOperator = logic;
            ShowMinusButton = false;
            ShowORLabel = false;

            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Cond_Payment;
        }

        /// <summary>
        /// This overload sets no amount, rule or subtype. Only what the base constructor sets
        /// applies here.
        /// </summary>
        public AmountCondition(TxnMappingRulesTxnMappingRuleCondition condition)
        {

        }

    }
}
