// Stand-in for the OLB Center's bank-feeds service helper (the bank-feeds web service and its status widget are not
// here): each request is recorded (ScreenCalls.log) and is not sent, so it gives no response text and its
// NetworkCallStatus is NotSent.
namespace OLB_Center.WPF.Model
{
    public class BankFeedsServiceHelper
    {
        /// <summary>The status of a request that could not be sent (no service here).</summary>
        public const int NotSent = -1;

        public int NetworkCallStatus { get; private set; }

        public string GetTransactionsRequest(int recId, uint bankId)
        {
            return Send("BankFeedsServiceHelper.GetTransactionsRequest", recId, bankId);
        }

        public string GetAllAccountsForRealm()
        {
            return Send("BankFeedsServiceHelper.GetAllAccountsForRealm");
        }

        public string GetAccountForQbdtCoA(int recId)
        {
            return Send("BankFeedsServiceHelper.GetAccountForQbdtCoA", recId);
        }

        public void FireAcquireAccountsRequest()
        {
            Send("BankFeedsServiceHelper.FireAcquireAccountsRequest");
        }

        public void FireAcquireTransactionsRequest()
        {
            Send("BankFeedsServiceHelper.FireAcquireTransactionsRequest");
        }

        public void AcquireTransactionsRequest(int recNum)
        {
            Send("BankFeedsServiceHelper.AcquireTransactionsRequest", recNum);
        }

        public void LaunchStatusWidget()
        {
            ScreenCalls.Record("BankFeedsServiceHelper.LaunchStatusWidget");
        }

        private string Send(string call, params object[] args)
        {
            ScreenCalls.Record(call, args);
            NetworkCallStatus = NotSent;
            return null;
        }
    }
}
