using System;

namespace BrareTro.PaymentsIdentity
{
    /// <summary>
    /// Where the payments identity keeps its values: per user (status, e-mail, auth id) in the user's preferences,
    /// shared ones (ECR case, MMA status, OAuth activation, MMA setup) in the company's preferences, both kept
    /// with the company by the host.
    /// </summary>
    public class PaymentsIdentityStorage
    {
        private const string MMA_STATUS_KEY = "PAYMENTS_MMA_STATUS";
        private const string MMA_LOCK_KEY = "PAYMENTS_MMA_STATUS_LOCK";
        private const string OAUTH_ACTIVATION_KEY = "PAYMENTS_OAUTH_ENABLED_ACTIVATION";
        private const string MMA_COMPLETED_SETUP_KEY = "PAYMENTS_MMA_COMPLETED_SETUP";

        private static PaymentsIdentityStorage _instance;
        private readonly ProxyToQB proxyToQb = new ProxyToQB();

        public static PaymentsIdentityStorage Instance
        {
            get { return _instance ?? (_instance = new PaymentsIdentityStorage()); }
        }

        public void ClearPaymentsIdentityStorageInstance()
        {
            _instance = null;
        }

        public string ReadUserKeyValueFromDB(string key) { return proxyToQb.GetUserPreferences_String(key); }
        public void WriteUserKeyValueToDB(string key, string value) { proxyToQb.SetUserPreferences_String(key, value); }
        public string ReadSharedKeyValueFromDB(string key) { return proxyToQb.GetCompanyPreferences_String(key); }
        public void WriteSharedKeyValueToDB(string key, string value) { proxyToQb.SetCompanyPreferences_String(key, value); }

        public string ReadMMAStatusFromDB() { return ReadSharedKeyValueFromDB(MMA_STATUS_KEY); }
        public void WriteMMAStatusToDB(string status) { WriteSharedKeyValueToDB(MMA_STATUS_KEY, status); }
        public string ReadOAuthEnabledPaymentsActivationFromDB() { return ReadSharedKeyValueFromDB(OAUTH_ACTIVATION_KEY); }
        public void WriteOAuthEnabledPaymentsActivationToDB(string value) { WriteSharedKeyValueToDB(OAUTH_ACTIVATION_KEY, value); }
        public string ReadMMACompletedSetupFromDB() { return ReadSharedKeyValueFromDB(MMA_COMPLETED_SETUP_KEY); }
        public void WriteMMACompletedSetupToDB(string value) { WriteSharedKeyValueToDB(MMA_COMPLETED_SETUP_KEY, value); }

        /// <summary>The MMA setup lock of a multi-user company: taken when free or already this user's.</summary>
        public bool AcquireRowLockForMMAStatus()
        {
            string owner = ReadSharedKeyValueFromDB(MMA_LOCK_KEY);
            string me = proxyToQb.GetCurrentUserName();
            if (!string.IsNullOrEmpty(owner) && !owner.Equals(me, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            WriteSharedKeyValueToDB(MMA_LOCK_KEY, me);
            return true;
        }

        public void ReleaseRowLockForMMAStatus()
        {
            WriteSharedKeyValueToDB(MMA_LOCK_KEY, "");
        }
    }
}
