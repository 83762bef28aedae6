using System;
using System.Globalization;
using ManagedCommon.Utils;

namespace BrareTro.Deprecated
{
    /// <summary>
    /// The older payments sign-in: the shared token is the host's payments ticket ([Host] PaymentsTicket), valid
    /// until [Host] PaymentsTicketExpiry (UTC, yyyy-MM-dd HH:mm:ss).
    /// </summary>
    public class BrareTroSignIn
    {
        private static BrareTroSignIn _instance;

        public static BrareTroSignIn Instance
        {
            get { return _instance ?? (_instance = new BrareTroSignIn()); }
        }

        /// <summary>Forgets the cached ticket everywhere it is kept, so the next call signs in again.</summary>
        public void ClearBrareTroInstance()
        {
            BrareTroSignInAdapter.Instance.InitalizePaymentCache();
            TaskQueue.QBProxy.Instance.InitalizePaymentAuthCache();
            _instance = null;
        }

        /// <summary>
        /// The host tells whether the payments sign-in kept with the company is still there; when it is gone the
        /// cached ticket is forgotten everywhere, so the next call signs in again.
        /// </summary>
        public void UpdatePaymentDBCache(bool bState)
        {
            if (!bState)
            {
                BrareTroSignInAdapter.Instance.InitalizePaymentCache();
                TaskQueue.QBProxy.Instance.InitalizePaymentAuthCache();
            }
        }

        /// <summary>
        /// Moves the e-invoice calls from the shared payments ticket to the payments identity's OAuth2 sign-in: done
        /// (true) when the payments user is signed in there; the ticket caches are then dropped so the next headers
        /// are taken anew. False while there is no such sign-in.
        /// </summary>
        public bool MigrateFromEInvoiceTokensToOAuth2()
        {
            if (PaymentsIdentity.PaymentsIdentitySignIn.Instance.LoginState(true) != PaymentsIdentity.PaymentsLoginState.SIGNIN)
            {
                return false;
            }
            BrareTroSignInAdapter.Instance.InitalizePaymentCache();
            TaskQueue.QBProxy.Instance.InitalizePaymentAuthCache();
            return true;
        }

        /// <summary>Time left on the shared token; zero without one or when it has expired.</summary>
        public TimeSpan GetSharedTokenExpiryTimeSpan()
        {
            DateTime expiry;
            if (string.IsNullOrEmpty(HostSettings.Read("Host", "PaymentsTicket"))
                || !DateTime.TryParseExact(HostSettings.Read("Host", "PaymentsTicketExpiry") ?? "", "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out expiry)
                || expiry <= DateTime.UtcNow)
            {
                return TimeSpan.Zero;
            }
            return expiry - DateTime.UtcNow;
        }
    }
}
