namespace OLB_AliasesMgmt.WPF.Model
{
    /// <summary>Marks a rule's action parts (rename payee, categorize).</summary>
    public interface IAction
    {
    }

    /// <summary>Marks a rule's condition parts (description, amount).</summary>
    public interface ICondition
    {
    }

    /// <summary>
    /// How many options the resources hold: DESC_RULE_OPTION_1..n and ACTION_OPTION_1..n
    /// (NewRuleRepository.PopulateStaticLists reads them with int.Parse).
    /// </summary>
    public static class RuleStaticData
    {
        public static readonly string DescriptionRuleOptionsCount = "5";
        public static readonly string ActionOptionsCount = "6";
    }
}
