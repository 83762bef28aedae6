using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ScheduledReports.Engine
{
    /// <summary>
    /// Usage analytics: an event with its custom dimensions, handed to the host's tracking
    /// </summary>
    public static class TrinityTracking
    {
        [DllImport("FeaturesBridge.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void TrackTrinityEvent(string eventName, string properties);

        public static void TrackEvent(string eventName, Dictionary<string, string> customDimensions)
        {
            string properties = string.Join(";", customDimensions.Select(d => d.Key + "=" + d.Value));
            TrackTrinityEvent(eventName, properties);
        }
    }
}
