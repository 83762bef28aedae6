namespace AlternateVendor.Constants
{
    /// <summary>
    /// The host library that answers for the item's vendors (IProxyToQB).
    /// </summary>
    internal static class HostLibrary
    {
        public const string FeaturesBridge = "FeaturesBridge.DLL";
    }
}
