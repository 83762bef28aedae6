using System;
using System.Globalization;
using System.Windows;
using ManagedConfigEngine;

namespace BrareTro.PaymentsIdentity
{
    /// <summary>
    /// The payments identity's settings, from the host's config engine (DCE), section PaymentsIdentity, and the
    /// user's skip record (user preferences).
    /// </summary>
    public class PaymentsIdentityConfiguration
    {
        private const string SECTION = "PaymentsIdentity";
        public const string LAST_SKIP_DAY = "PAYMENTS_IDENTITY_LAST_SKIP_DAY";
        public const string COMPANYFILE_COUNT = "PAYMENTS_IDENTITY_COMPANYFILE_COUNT";
        public const string SKIP_COUNT = "PAYMENTS_IDENTITY_SKIP_COUNT";

        private static PaymentsIdentityConfiguration _instance;
        private readonly ProxyToQB proxyToQb = new ProxyToQB();

        public static PaymentsIdentityConfiguration Instance
        {
            // Created lazily on first use; every caller then shares this one instance and its
            // single ProxyToQB.
            get { return _instance ?? (_instance = new PaymentsIdentityConfiguration()); }
        }

        /// <summary>
        /// A null result means the key is unset, and each caller falls back to its own default.
        /// </summary>
        private static string Value(string key) { return ConfigEngine.Instance.GetValue(SECTION, key); }

        /// <summary>
        /// A missing or non-numeric value gives the default, so "abc" or an unset key returns dflt.
        /// </summary>
        private static int Number(string key, int dflt)
        {
            int value;
            return int.TryParse(Value(key), out value) ? value : dflt;
        }

        private static Size WindowSize(string key, double width, double height)
        {
            // Reads two keys, the prefix plus Width and Height (for example LoginWindowWidth and
            // LoginWindowHeight), and each falls back on its own. Defaults are truncated to int.
            return new Size(Number(key + "Width", (int)width), Number(key + "Height", (int)height));
        }

        /// <summary>The kill switch: the payments identity is on unless the DCE turns it off.</summary>
        public bool IsFeatureEnabled() { return KillSwitchHelper.IsFeatureEnabled(SECTION, "IsEnabled", true); }
        public bool UsePaymentsIdentity() { return KillSwitchHelper.IsFeatureEnabled(SECTION, "UsePaymentsIdentity", true); }
        public bool ForcePaymentsIdentity() { return KillSwitchHelper.IsFeatureEnabled(SECTION, "ForcePaymentsIdentity", false); }
        public bool IsHideCloseButton() { return KillSwitchHelper.IsFeatureEnabled(SECTION, "HideCloseButton", false); }
        public bool IsAccountCenterAppShellPluginEnabled() { return KillSwitchHelper.IsFeatureEnabled(SECTION, "AccountCenterAppShellPlugin", false); }
        public bool ShowFullClient() { return KillSwitchHelper.IsFeatureEnabled(SECTION, "ShowFullClient", false); }
        /// <summary>
        /// These return the raw text, which is "false" only when the key is unset. The value is not
        /// parsed or normalised.
        /// </summary>
        public string isRealmMergeLinkingHydrationEnabled() { return Value("IsRealmMergeLinkingHydrationEnabled") ?? "false"; }
        public string isRealmMergeLinkingEnabled() { return Value(PaymentsIdentityManager.TAG_IS_RM_LINKING_ENABLED) ?? "false"; }
        public string isRealmMergePAAFEnabled() { return Value(PaymentsIdentityManager.TAG_IS_RM_PAAF_ENABLED) ?? "false"; }
        /// <summary>The company's accounting (core) realm at the identity service.</summary>
        public string getCoreAuthID() { return new ManagedCommon.Utils.ProxyToQb().GetIUSRealmId(); }
        /// <summary>
        /// Defaults to 15 minutes when the DCE gives no usable number.
        /// </summary>
        public int GetTimerFrequencyInMin() { return Number("TimerFrequencyInMin", 15); }
        public int GetMaxSkipCount() { return Number("MaxSkipCount", 3); }

        public Size GetLoginWindowSize() { return WindowSize("LoginWindow", 500, 680); }
        public Size GetPaymentLinkingWindowSize() { return WindowSize("LinkingWindow", 800, 700); }
        public Size GetUserManagementWindowSize() { return WindowSize("UserManagementWindow", 1000, 700); }
        public Size GetIdentityWindowSize() { return WindowSize("IdentityWindow", 800, 650); }

        public string GetPaymentsUserManagementURL() { return Value("UserManagementURL") ?? ""; }
        public string GetPaymentsIdentityPostSignInURL() { return Value("PostSignInURL") ?? ""; }
        public string GetPaymentsLinkingURL() { return Value("LinkingURL") ?? ""; }
        public string GetECRPendingURL() { return Value("ECRPendingURL") ?? ""; }
        public string GetPaymentsIdentityCreationURL() { return Value("IdentityCreationURL") ?? ""; }

        /// <summary>The DCE's forced expiry of the shared token (SharedTokenForcedExpiry, UTC, yyyy-MM-dd HH:mm:ss).</summary>
        public bool GetSharedTokenForcedExpiry(out DateTime expiry)
        {
            // An unset key becomes "" so the parse fails and this returns false. The value is read
            // as UTC and stays UTC.
            return DateTime.TryParseExact(Value("SharedTokenForcedExpiry") ?? "", PaymentsIdentityManager.OUT_TIME_FORMAT,
                CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out expiry);
        }

        public string GetSharedTokenForcedExpiry_AsString()
        {
            DateTime expiry;
            // Returns the reformatted parsed value, so an unparseable DCE entry gives "" rather
            // than its raw text.
            return GetSharedTokenForcedExpiry(out expiry) ? expiry.ToString(PaymentsIdentityManager.OUT_TIME_FORMAT) : "";
        }

        /// <summary>
        /// Clamped at zero: with MaxSkipCount 3 and 5 recorded skips this gives 0, not -2. An unset
        /// count reads as 0 skips.
        /// </summary>
        public int GetRemainingSkipCount() { return Math.Max(0, GetMaxSkipCount() - proxyToQb.GetUserPreferences_Integer(SKIP_COUNT)); }

        /// <summary>The user puts the setup off: one skip fewer, the day recorded.</summary>
        public void Skip()
        {
            // Read, increment, write back. Then the skip day is recorded and the open counter
            // restarts.
            proxyToQb.SetUserPreferences_Integer(SKIP_COUNT, proxyToQb.GetUserPreferences_Integer(SKIP_COUNT) + 1);
            SetSkippedDate();
        }

        public void SetSkippedDate()
        {
            proxyToQb.SetUserPreferences_String(LAST_SKIP_DAY, DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            // Restarting the open counter makes ShowAfterOpens count from this skip.
            proxyToQb.SetUserPreferences_Integer(COMPANYFILE_COUNT, 0);
        }

        /// <summary>Never skipped, or the DCE's ShowAfterDays have passed since the last skip.</summary>
        public bool IsFrequencyOfDateSatisfied()
        {
            DateTime last;
            // The format must match SetSkippedDate's "yyyy-MM-dd". An unset or malformed day
            // counts as never skipped.
            if (!DateTime.TryParseExact(proxyToQb.GetUserPreferences_String(LAST_SKIP_DAY), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out last))
            {
                return true;
            }
            // Counts whole local days. Under the default of 7, a skip exactly 7 days ago already
            // passes.
            return (DateTime.Today - last).TotalDays >= Number("ShowAfterDays", 7);
        }

        /// <summary>The company file has been opened the DCE's ShowAfterOpens times since the last skip.</summary>
        public bool IsFrequencyOfCFOpenSatisfied()
        {
            // Under the default of 5, the fifth counted open since the last skip passes.
            return proxyToQb.GetUserPreferences_Integer(COMPANYFILE_COUNT) >= Number("ShowAfterOpens", 5);
        }
    }
}
