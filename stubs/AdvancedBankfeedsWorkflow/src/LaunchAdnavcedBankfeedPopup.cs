// Stand-in for the advanced bank feeds promotion popup (the product's dialog is not here): no dialog is shown and
// nobody answers one, so the call is recorded (ScreenCalls.log) and answers false (nothing chosen).
namespace AdvancedBankfeedsWorkflow.WPF.ViewModel
{
    public static class LaunchAdnavcedBankfeedPopup
    {
        public static bool ShowPrmotionalMessageDialog(bool isAdvanced)
        {
            ScreenCalls.Record("LaunchAdnavcedBankfeedPopup.ShowPrmotionalMessageDialog", isAdvanced);
            return false;
        }
    }
}
