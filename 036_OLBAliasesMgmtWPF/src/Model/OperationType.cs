/*
 * Records which kind of rule part an item is, as a rule part type plus an operation subtype, and
 * its position in the list that holds it. Each setter raises a property-change notification only
 * when the value actually differs.
 */
using OLB_AliasesMgmt.WPF.Resources;
using ManagedCommon.BusienssObjects;

namespace OLB_AliasesMgmt.WPF.Model
{
    public class OperationType : BusinessBase
    {
        public RulePartEnum EnumRulePartType
        {
            get { return _enumRulePartType; }
            set
            {
                if (value != _enumRulePartType)
                {
                    _enumRulePartType = value;
                    NotifyPropertyChanged("EnumRulePartType");
                }
            }
        }
        public OperationsEnum EnumRulePartSubType
        {
            get { return _enumRulePartSubType; }
            set
            {
                if (value != _enumRulePartSubType)
                {
                    _enumRulePartSubType = value;
                    NotifyPropertyChanged("EnumRulePartSubType");
                }
            }
        }
        public int IndexInCurrentList
        {
            get { return _indexInCurrentList; }
            set
            {
                // Subclasses in this model write the list position here when they are built with
                // an index.
                if (value != _indexInCurrentList)
                {
                    _indexInCurrentList = value;
                    NotifyPropertyChanged("IndexInCurrentList");
                }
            }
        }

        private RulePartEnum _enumRulePartType;
        private OperationsEnum _enumRulePartSubType;
        private int _indexInCurrentList;
        /// <summary>
        /// The rule part type is fixed at construction through the notifying setter. The subtype
        /// and index start at their default values until assigned.
        /// </summary>
        public OperationType(RulePartEnum rulePart)
        {
            this.EnumRulePartType = rulePart;
        }
    }
}
