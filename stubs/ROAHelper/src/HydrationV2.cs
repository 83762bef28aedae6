// Stands in for ROAHelper's second hydration helpers (ROAHelper.Utils.HydrationV2: the hydrated-URL core), which the
// features bridge (040) calls: the target URL with the user's kept ticket and the realm (IUSHelper), at once or handed
// to the host's callback.
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ROAHelper.Model;

namespace ROAHelper.Utils.HydrationV2
{
    public static class Core
    {
        /// <summary>The host's callback: the command the request named and the hydrated URL.</summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public delegate void HydratedURLCallback(string commandName, string hydratedURL);

        public static string GetHydratedURL(string userId, string realmId, string targetURL)
        {
            return IUSHelper.GetHydrationURLWithUnscopedTicket(new IUSOptions(userId), targetURL, realmId);
        }

        public static string GetHydratedURL(IntPtr parentWindow, string userId, string realmId, string targetURL)
        {
            return GetHydratedURL(userId, realmId, targetURL);
        }

        /// <summary>0 when the request is started (the URL comes later through the callback), -1 without a callback.</summary>
        public static int GetHydratedURLAsync(string userId, string realmId, string targetURL, string commandName, IntPtr callbackFunc)
        {
            if (callbackFunc == IntPtr.Zero)
            {
                return -1;
            }
            var callback = Marshal.GetDelegateForFunctionPointer<HydratedURLCallback>(callbackFunc);
            Task.Run(() => callback(commandName, GetHydratedURL(userId, realmId, targetURL)));
            return 0;
        }

        public static int GetHydratedURLAsync(IntPtr parentWindow, string userId, string realmId, string targetURL, string commandName, IntPtr callbackFunc)
        {
            return GetHydratedURLAsync(userId, realmId, targetURL, commandName, callbackFunc);
        }
    }
}
