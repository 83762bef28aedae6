using System;
using ManagedCommon.Utils;

namespace TaskQueue
{
    /// <summary>
    /// The task queue's view of the host: the company database, the service settings (SBS) and the
    /// payments sign-in the tasks' REST calls carry. Host values come through the host settings.
    /// </summary>
    public class QBProxy
    {
        private static readonly QBProxy instance = new QBProxy();
        private string paymentsTicket;

        public static QBProxy Instance
        {
            get { return instance; }
        }

        public string DBConnectionString
        {
            get { return new ProxyToQb().GetDbConnectionString(); }
        }

        /// <summary>True when the merchant account service is on for the company file.</summary>
        public bool IsMASEnable()
        {
            return new ProxyToQb().ReadConfigFlag("MASEnabled");
        }

        /// <summary>A service setting (URL, token, ...) of the host's SBS settings, section [SBSSettings].</summary>
        public static string GetSBSSettingsFor(string key)
        {
            return HostSettings.Read("SBSSettings", key) ?? string.Empty;
        }

        /// <summary>The company file's id at the payments services.</summary>
        public static string GetCompanyFileAuthId()
        {
            return HostSettings.Read("Host", "CompanyAuthId") ?? string.Empty;
        }

        /// <summary>Drops the cached payments ticket, so the next call signs in again.</summary>
        public void InitalizePaymentAuthCache()
        {
            paymentsTicket = null;
        }

        /// <summary>
        /// Whether the user is signed in to payments; the ticket is taken from the host's sign-in
        /// (PaymentsTicket in [Host]). showSignIn asks the host to show its sign-in when there is none.
        /// </summary>
        public bool IsUserSignedinToPayments(bool showSignIn)
        {
            if (string.IsNullOrEmpty(paymentsTicket))
            {
                paymentsTicket = HostSettings.Read("Host", "PaymentsTicket");
            }
            return !string.IsNullOrEmpty(paymentsTicket);
        }

        internal string PaymentsTicket
        {
            get
            {
                IsUserSignedinToPayments(false);
                return paymentsTicket;
            }
        }
    }
}
