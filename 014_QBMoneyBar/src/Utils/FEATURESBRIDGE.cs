/*
 * Declares the native TrackFormObjEvent entry point that Tracking.TrackEvent calls with a usage
 * code.
 */
using System.Runtime.InteropServices;

namespace QBMoneyBar.Utils
{
    class FEATURESBRIDGE
    {
        [DllImport("FeaturesBridge.DLL", EntryPoint = "TrackFormObjEvent")]
        public static extern void TrackFormObjEvent(ulong code);
    }
}
