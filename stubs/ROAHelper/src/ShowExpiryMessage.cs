// Stand-in for ROAHelper's expiry/connectivity messages: the connectivity check, through WinINet (its stand-in
// answers from the ConnectionState host setting, else the machine's network interfaces).
using System.Runtime.InteropServices;

namespace ROAHelper.Utils
{
    public static partial class ShowExpiryMessage
    {
        [DllImport("WININET")]
        private static extern bool InternetGetConnectedState(ref int flags, int reserved);

        public static bool IsInternetConnectionAvailable()
        {
            int flags = 0;
            return InternetGetConnectedState(ref flags, 0);
        }
    }
}
