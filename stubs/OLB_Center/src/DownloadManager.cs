// Stand-in for the OLB Center's Express Web Connect downloads (the product's download screens and the bank service
// they reach are not here): each request is recorded (ScreenCalls.log). Nothing is downloaded here, so no account or
// transaction exists to delete, deactivate or match: those answer false.
namespace OLB_Center.WPF.Model.Download
{
    public static class DownloadManager
    {
        private static readonly DownloadViewModel downloadViewModel = new DownloadViewModel();

        public static DownloadViewModel GetDownloadViewModel()
        {
            return downloadViewModel;
        }

        public static bool DeleteAccount(string accountTPId)
        {
            ScreenCalls.Record("DownloadManager.DeleteAccount", accountTPId);
            return false;
        }

        public static bool DeactivateIDXAccount(int coaRecNum)
        {
            ScreenCalls.Record("DownloadManager.DeactivateIDXAccount", coaRecNum);
            return false;
        }

        public static bool DoesUnmatchedTransactionExist(int coaRecNum)
        {
            ScreenCalls.Record("DownloadManager.DoesUnmatchedTransactionExist", coaRecNum);
            return false;
        }
    }

    public class DownloadViewModel
    {
        public void DownloadTransactions(string accountTPId, string fiName, string fiId, int qbAccountId, string userId, string startDate, string endDate)
        {
            ScreenCalls.Record("DownloadViewModel.DownloadTransactions", accountTPId, fiName, fiId, qbAccountId, userId, startDate, endDate);
        }
    }
}
