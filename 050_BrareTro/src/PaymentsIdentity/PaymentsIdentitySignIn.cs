using System;
using ManagedCommon.Utils.Tracing;
using ROAHelper.Model;
using ROAHelper.Utils;

namespace BrareTro.PaymentsIdentity
{
    /// <summary>
    /// The payments user's sign-in at the identity service (ROAHelper's IUS helper): the login state is SIGNIN when
    /// the kept tokens of the payments user grant the company's payments realm (its auth id), SIGNIN_NO_REALM when
    /// they grant other realms only, SIGNOUT without tokens.
    /// </summary>
    public class PaymentsIdentitySignIn
    {
        private static PaymentsIdentitySignIn _instance;
        private readonly ProxyToQB proxyToQb = new ProxyToQB();
        private PaymentsLoginState state = PaymentsLoginState.UNKNOWN;

        public IUSOptions _iUSOptions;

        public static PaymentsIdentitySignIn Instance
        {
            get { return _instance ?? (_instance = new PaymentsIdentitySignIn()); }
        }

        /// <summary>The sign-in options of the payments user (the e-mail kept by the manager).</summary>
        public IUSOptions iUSOptions
        {
            get
            {
                if (_iUSOptions == null)
                {
                    _iUSOptions = new IUSOptions(PaymentsIdentityStorage.Instance.ReadUserKeyValueFromDB(PaymentsIdentityManager.PAYMENTS_USER_EMAIL_ID), false, null)
                    {
                        OfferingId = OfferingID.kPay
                    };
                }
                return _iUSOptions;
            }
        }

        public void ClearPaymentsIdentityInstance()
        {
            _instance = null;
        }

        /// <summary>The login state; refresh reads the kept tokens again, else the last state read is given.</summary>
        public PaymentsLoginState LoginState(bool refresh)
        {
            if (refresh || state == PaymentsLoginState.UNKNOWN)
            {
                state = GetPaymentsLoginState();
            }
            return state;
        }

        /// <summary>As LoginState, and the web calls' sign-in headers are taken anew.</summary>
        public PaymentsLoginState LoginStateWithWebHeaderRefresh(bool forceRefresh)
        {
            PaymentsLoginState current = LoginState(forceRefresh);
            BrareTroSignInAdapter.Instance.InitalizePaymentCache();
            return current;
        }

        /// <summary>The state as the kept tokens give it now.</summary>
        public PaymentsLoginState GetPaymentsLoginState()
        {
            OAuthCredentials creds = IUSHelper.GetCredentials(iUSOptions);
            return StateOf(creds);
        }

        private PaymentsLoginState StateOf(OAuthCredentials creds)
        {
            if (creds == null)
            {
                return PaymentsLoginState.SIGNOUT;
            }
            string authId = proxyToQb.GetAuthId();
            return !string.IsNullOrEmpty(authId) && creds.RealmIds.Contains(authId) ? PaymentsLoginState.SIGNIN : PaymentsLoginState.SIGNIN_NO_REALM;
        }

        /// <summary>Keeps a new sign-in's tokens and makes its user the payments user.</summary>
        public void SaveLoginCredentials(OAuthCredentials creds)
        {
            iUSOptions.UserEmailID = creds.Email;
            IUSHelper.SaveCredentials(iUSOptions, creds);
            PaymentsIdentityStorage.Instance.WriteUserKeyValueToDB(PaymentsIdentityManager.PAYMENTS_USER_EMAIL_ID, creds.Email);
            PaymentsIdentityStorage.Instance.WriteUserKeyValueToDB(PaymentsIdentityManager.PAYMENTS_USER_AUTH_ID, creds.UserId);
        }

        /// <summary>Keeps the sign-in and answers the state it gives.</summary>
        public PaymentsLoginState SetPostLoginState(OAuthCredentials creds)
        {
            if (creds == null || string.IsNullOrEmpty(creds.Ticket))
            {
                state = PaymentsLoginState.SIGNOUT;
                return state;
            }
            SaveLoginCredentials(creds);
            state = StateOf(creds);
            return state;
        }

        /// <summary>Drops the payments user's tokens; false when the user was not signed in.</summary>
        public bool SignOut()
        {
            bool result = IUSHelper.SignOutFromTokens(iUSOptions);
            state = PaymentsLoginState.SIGNOUT;
            BrareTroSignInAdapter.Instance.InitalizePaymentCache();
            return result;
        }

        /// <summary>The URL opened signed in as the payments user; unscoped: for the user, not tied to the company's realm. Empty when it cannot be hydrated.</summary>
        public string GetHydratedURL(string url, bool unscoped)
        {
            try
            {
                return HydrationV2.Payments.GetHydratedURL(IntPtr.Zero, unscoped ? null : proxyToQb.GetAuthId(), iUSOptions.UserEmailID, url).authUrl;
            }
            catch (Exception e)
            {
                TraceMessage.Error("WASABI: Hydration of URL failed: " + e.Message);
                return string.Empty;
            }
        }

        /// <summary>The payments tokens were taken from the accounting (core) sign-in, not tied to a payments realm.</summary>
        public bool UnscopedforCoreAuth()
        {
            return IUSHelper.GetCredentials(CoreOptions()) != null;
        }

        /// <summary>Keeps the accounting sign-in's tokens for payments too; false without one.</summary>
        public bool SetCoreAuthTokens()
        {
            OAuthCredentials creds = IUSHelper.GetCredentials(CoreOptions());
            if (creds == null)
            {
                return false;
            }
            SaveLoginCredentials(creds);
            return true;
        }

        /// <summary>The company's payments realm becomes its accounting realm too: handed to the host.</summary>
        public void UpdateCoreRealmAndAuth()
        {
            proxyToQb.RunQBCommand("qbw:UpdateCoreRealmAndAuth?authid=" + proxyToQb.GetAuthId());
        }

        public string GetPaymentsLinkingURL(IntPtr parent) { return GetHydratedURL(PaymentsIdentityConfiguration.Instance.GetPaymentsLinkingURL(), true); }
        public string GetPaymentsUserManagementURL(bool hasRealmAccess, IntPtr parent) { return GetHydratedURL(PaymentsIdentityConfiguration.Instance.GetPaymentsUserManagementURL(), !hasRealmAccess); }
        public string GetECRPendingURL() { return PaymentsIdentityConfiguration.Instance.GetECRPendingURL(); }
        public string GetPaymentsIdentityCreationURL() { return PaymentsIdentityConfiguration.Instance.GetPaymentsIdentityCreationURL(); }

        private IUSOptions CoreOptions()
        {
            return new IUSOptions(proxyToQb.GetIPPEmail(), true, null) { OfferingId = OfferingID.kCore };
        }
    }
}
