/*
 * Wraps the Windows wininet InternetGetConnectedState call behind IWinInetFns. It returns the
 * call's result and the flags the call writes, or false if the call throws, for example when
 * wininet.dll cannot be loaded.
 */
using System;
using System.Runtime.InteropServices;


namespace InetClntUpdated.Utils
{
    public class WinInetFns : IWinInetFns
    {
        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetGetConnectedState(ref int lpdwFlags, int dwReserved);
        
        public bool GetInternetConnectedState( ref int lpDwFlags , int reservedValue)
        {
            try
            {
                return InternetGetConnectedState(ref lpDwFlags , reservedValue);
            }
            catch(Exception ex){
                return false;
            }
        }
    }
}
