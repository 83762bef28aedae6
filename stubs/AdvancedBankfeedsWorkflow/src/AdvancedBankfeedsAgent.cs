// Stand-in for the advanced bank feeds agent (the product's advanced bank feeds screens are not here): the data and
// notifications the host sends are recorded (ScreenCalls.log).
namespace AdvancedBankfeedsWorkflow.WPF.ViewModel
{
    public class AdvancedBankfeedsAgent
    {
        private static readonly AdvancedBankfeedsAgent instance = new AdvancedBankfeedsAgent();

        public static AdvancedBankfeedsAgent Instance
        {
            get { return instance; }
        }

        public void LoadAdvanceBankfeedsData(string schema, string xmlData, string xmlData2, int nVal)
        {
            ScreenCalls.Record("AdvancedBankfeedsAgent.LoadAdvanceBankfeedsData", schema, xmlData, xmlData2, nVal);
        }

        public void HandleAdvancedBankfeedsEdListNotification(int edlistType, bool isOnlineEnabled, bool isAccountSelectedFI, bool isEdListAdded)
        {
            ScreenCalls.Record("AdvancedBankfeedsAgent.HandleAdvancedBankfeedsEdListNotification", edlistType, isOnlineEnabled, isAccountSelectedFI, isEdListAdded);
        }

        public void HandleAdvancedBankfeedsAccountNotification(string xmlData, int edlistType, bool isOnlineEnabled, bool isAccountSelectedFI, int recNum)
        {
            ScreenCalls.Record("AdvancedBankfeedsAgent.HandleAdvancedBankfeedsAccountNotification", xmlData, edlistType, isOnlineEnabled, isAccountSelectedFI, recNum);
        }

        public void HandleAdvancedBankFeedsActBalChangedNotification(int acctRecNum, string accountBalance)
        {
            ScreenCalls.Record("AdvancedBankfeedsAgent.HandleAdvancedBankFeedsActBalChangedNotification", acctRecNum, accountBalance);
        }

        public void HandleAdvancedBankfeedsTransactionListNotification()
        {
            ScreenCalls.Record("AdvancedBankfeedsAgent.HandleAdvancedBankfeedsTransactionListNotification");
        }

        public void HandleAdvanceBankfeedsAccountSummaryDataNotification(string xmlData)
        {
            ScreenCalls.Record("AdvancedBankfeedsAgent.HandleAdvanceBankfeedsAccountSummaryDataNotification", xmlData);
        }

        public void CleanAdvanceBankfeeds()
        {
            ScreenCalls.Record("AdvancedBankfeedsAgent.CleanAdvanceBankfeeds");
        }

        public void CleanAccountSummary()
        {
            ScreenCalls.Record("AdvancedBankfeedsAgent.CleanAccountSummary");
        }
    }
}
