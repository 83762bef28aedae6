using System.Runtime.InteropServices;

namespace OnBoardingServiceAccess.Consumer
{
    class FEATURESBRIDGE
    {
        /// <summary>
        /// The host's setting of the given name (the service URLs), empty when it has none.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern string LookupSBSSettingsFor(string key);
    }
}
