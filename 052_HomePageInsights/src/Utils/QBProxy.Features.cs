/*
 * Constants shared with the host and urlmon: the locale codes GetLocale answers with, the
 * INTERNETFEATURELIST entries, and the dwFlags scope values for CoInternetSetFeatureEnabled.
 */
namespace HomePageInsights.Utils
{
    public partial class QBProxy
    {
        /// <summary>Answers of the host's GetLocale.</summary>
        public enum Locale
        {
            US = 0,
            CANADA = 1,
            UK = 2
        }

        /// <summary>INTERNETFEATURELIST entries for CoInternetSetFeatureEnabled (urlmon.h).</summary>
        public static class FeatureControl
        {
            public const int FEATURE_RESTRICT_ACTIVEXINSTALL = 10;
            public const int FEATURE_VALIDATE_NAVIGATE_URL = 11;
            public const int FEATURE_ADDON_MANAGEMENT = 13;
        }

        /// <summary>dwFlags of CoInternetSetFeatureEnabled (urlmon.h).</summary>
        public static class CoInternetSetFeatureEnabledFlags
        {
            /// <summary>
            /// The two scopes are distinct bits (0x01 and 0x02), so they can be combined with a
            /// bitwise OR.
            /// </summary>
            public const int SET_FEATURE_ON_THREAD = 0x01;
            public const int SET_FEATURE_ON_PROCESS = 0x02;
        }
    }
}
