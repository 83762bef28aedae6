// Stand-in for the advanced bank feeds holder of its hosted controls (the product's screens are not here).
namespace AdvancedBankfeedsWorkflow.WPF.View
{
    public static class AdvancedOLBFTUUserCtrls
    {
        public static AdvancedBankfeedsWorkflowView advancedBankfeedsWorkflowView;

        public static AccountSummary accountSummary;
    }
}
