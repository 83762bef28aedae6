using ManagedCommon.Utils;

namespace BrareTro.PaymentsIdentity
{
    /// <summary>The account's status at the payments service as the host last had it: section [PaymentsAccount] of the host settings (Status, EcrStatus).</summary>
    public class StatusResponse
    {
        public string Status { get; set; }
        public string EcrStatus { get; set; }
    }

    public class PaymentsIdentityStatus
    {
        public StatusResponse statusResponseCache = new StatusResponse();
        private bool loaded;

        private void Load()
        {
            if (!loaded)
            {
                statusResponseCache = new StatusResponse
                {
                    Status = HostSettings.Read("PaymentsAccount", "Status") ?? "",
                    EcrStatus = HostSettings.Read("PaymentsAccount", "EcrStatus") ?? ""
                };
                loaded = true;
            }
        }

        public void CleanCachedValues()
        {
            loaded = false;
        }

        public bool IsActivePaymentsAccount()
        {
            Load();
            return statusResponseCache.Status.Equals("ACTIVE", System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>True when no ECR (account review) case is pending: both callers read false as "pending".</summary>
        public bool IsPendingECR()
        {
            Load();
            return !statusResponseCache.EcrStatus.Equals("PENDING", System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
