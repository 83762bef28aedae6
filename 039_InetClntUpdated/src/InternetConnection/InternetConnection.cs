/*
 * Reports whether the machine has an internet connection by asking a WinInetFns instance, and
 * turns any exception from that call into false. A flags enum of connection states and an
 * interface declaring the same query sit alongside it.
 */
using System;
using System.Net.NetworkInformation;
using InetClntUpdated.Utils;

namespace InetClntUpdated.InternetConnection
{
    public class InternetConnectionFunctions
    {
        public static bool ICGetInternetConnectedState()
        {
            WinInetFns wininetFunction = new WinInetFns();
            bool bret = false;

            try
            {
                 int flags = 0;

                bret = wininetFunction.GetInternetConnectedState(ref flags, reservedValue: 0);
            }
            catch (Exception ex)
            {
                bret = false;
            }
            finally
            {
                wininetFunction = null;
            }
            return bret;
        }
    }
}

namespace InetClntUpdated.Utils
{
        /// <summary>
        /// Flags lets states combine bitwise, e.g. Modem | Proxy gives 5; each named value is a
        /// single bit.
        /// </summary>
        [Flags]
        internal enum ConnectionStates
        {
            Modem = 1,
            LAN = 2,
            Proxy = 4,
            RasInstalled = 16,
            Offline = 32,
            Configured = 64,
        }

        public interface IWinInetFns
        {
            bool GetInternetConnectedState(ref int lpDwFlags, int reservedValue);
        }
}
