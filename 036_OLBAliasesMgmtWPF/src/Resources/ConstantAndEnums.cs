/*
 * These are resource key prefixes; PopulateStaticLists appends an option id, giving keys such as
 * ACTION_OPTION_1.
 */
namespace OLB_AliasesMgmt.WPF.Resources
{
    public class ConstantAndEnums
    {
        public const string DescriptionRuleOptionsPrefix = "DESC_RULE_OPTION_";
        public const string ActionOptionsPrefix = "ACTION_OPTION_";
    }
}
