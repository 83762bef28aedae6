namespace ManagedCommon.Utils
{
    /// <summary>The host's bundle of help URLs: one URL per help id (HAP id), from section [HelpUrls] of the host settings.</summary>
    public static class QBURLBundleProxy
    {
        /// <summary>
        /// Puts the help URL of hapId, followed by urlParameters, in helpUrl; false (helpUrl unchanged)
        /// when the bundle has no URL for it.
        /// </summary>
        public static bool GetHelpUrl(string hapId, ref string helpUrl, string urlParameters)
        {
            string url = HostSettings.Read("HelpUrls", hapId);
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }
            helpUrl = url + urlParameters;
            return true;
        }
    }
}
