using ManagedConfigEngine;

namespace BrareTro.PaymentsOnboarding
{
    /// <summary>The payments sign-up pages (config engine section PaymentsSignUp) and the user's SPA approval (user preference).</summary>
    public class PaymentsSignUp
    {
        private const string SECTION = "PaymentsSignUp";
        public const string SPA_STATUS_KEY = "PAYMENTS_SPA_STATUS";
        private static PaymentsSignUp _instance;

        public static PaymentsSignUp Instance
        {
            get { return _instance ?? (_instance = new PaymentsSignUp()); }
        }

        /// <summary>
        /// Unset keys come back as "", so the URL properties never return null.
        /// </summary>
        private static string Value(string key) { return ConfigEngine.Instance.GetValue(SECTION, key) ?? ""; }

        private static double Height(string key, double dflt)
        {
            double value;
            // A missing or non-numeric value gives the default, 60 for the header and 40 for the
            // footer.
            return double.TryParse(Value(key), out value) ? value : dflt;
        }

        public string SignupUrl { get { return Value("SignupURL"); } }
        public string HeaderURL { get { return Value("HeaderURL"); } }
        public string FooterURL { get { return Value("FooterURL"); } }
        public double HeaderHeight { get { return Height("HeaderHeight", 60); } }
        public double FooterHeight { get { return Height("FooterHeight", 40); } }

        /// <summary>The user's service agreement is not approved (anything but APPROVED).</summary>
        public bool IsSpaStatusNotApproved()
        {
            // The comparison ignores case. An unset preference reads as empty and so counts as not
            // approved.
            return !"APPROVED".Equals(new ProxyToQB().GetUserPreferences_String(SPA_STATUS_KEY), System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
