/*
 * Base for rule conditions; its constructor marks the rule part as a Condition.
 */
using ManagedCommon.BusienssObjects;
using OLB_AliasesMgmt.WPF.Resources;

namespace OLB_AliasesMgmt.WPF.Model
{
    public class ConditionBase : RuleBase
    {
        public ConditionBase()
        {
            CurrentOperationType = new OperationType(RulePartEnum.Condition);
        }
    }
}
