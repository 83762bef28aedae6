using System.Net;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

namespace BrareTro
{
    /// <summary>
    /// The payments sign-in as the web calls use it: the Authorization header carries the ticket of
    /// the host's payments sign-in ([Host] PaymentsTicket), cached until InitalizePaymentCache.
    /// </summary>
    public class BrareTroSignInAdapter
    {
        private static readonly BrareTroSignInAdapter instance = new BrareTroSignInAdapter();
        private string ticket;

        public static BrareTroSignInAdapter Instance
        {
            get { return instance; }
        }

        /// <summary>False when there is no payments sign-in.</summary>
        public bool GetWebRequestHeaders(out WebHeaderCollection webHeaders)
        {
            webHeaders = null;
            if (string.IsNullOrEmpty(ticket))
            {
                ticket = HostSettings.Read("Host", "PaymentsTicket");
            }
            if (string.IsNullOrEmpty(ticket))
            {
                return false;
            }
            webHeaders = new WebHeaderCollection();
            webHeaders[HttpRequestHeader.Authorization] = "Intuit_IAM_Authentication intuit_token=" + ticket;
            return true;
        }

        public void InitalizePaymentCache()
        {
            ticket = null;
        }

        /// <summary>True while the host's payments ticket is cached here (read by the last headers).</summary>
        public bool IsPaymentTokenCached()
        {
            return !string.IsNullOrEmpty(ticket);
        }

        /// <summary>
        /// Signs in to payments through the payments identity (showLoginPrompt: show its windows when not signed in;
        /// mainThread: the caller is the host's main thread, whose sign-in also takes the headers anew).
        /// </summary>
        public bool SignIn(bool showLoginPrompt, bool mainThread)
        {
            return PaymentsIdentity.PaymentsIdentityManager.Instance.SignIn(showLoginPrompt, mainThread);
        }

        /// <summary>Chooses how the next headers are signed for a caller; here always the host's payments ticket.</summary>
        public void determineMethodToUse(string caller)
        {
            TraceMessage.Info("Payments sign-in for " + caller + ": host ticket");
        }
    }
}
