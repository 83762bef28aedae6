using ManagedConfigEngine;

namespace BrareTro
{
    /// <summary>Feature switches of the host's config engine (DCE): a feature is on when its key holds 1 or true.</summary>
    public static class KillSwitchHelper
    {
        public static bool IsFeatureEnabled(string group, string key)
        {
            string value = ConfigEngine.Instance.GetValue(group, key);
            return value != null && (value.Trim() == "1" || value.Trim().ToLowerInvariant() == "true");
        }

        /// <summary>As above; the default answers when the key is absent.</summary>
        public static bool IsFeatureEnabled(string group, string key, bool defaultValue)
        {
            string value = ConfigEngine.Instance.GetValue(group, key);
            return string.IsNullOrEmpty(value) ? defaultValue : IsFeatureEnabled(group, key);
        }
    }
}
