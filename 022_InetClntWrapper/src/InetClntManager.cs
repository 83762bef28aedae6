/*
 * Static entry points that forward to the browser, connection-state and update-directory helpers
 * and return their results unchanged; the update call takes a JSON parameter string and returns an
 * error code as a long.
 */
using InetClnt.BrowserUtility; 
using InetClntWrapper.OLB;
using InetClntUpdated.InternetConnection;
using ManagedCommon.Utils.Tracing;


namespace InetClntWrapper
{
    public static class InetClntManager
    {
        public static void CallICOpenUrl(string url)
        {
            BrowserUtilityFunctions browserUtilityFunctions = new BrowserUtilityFunctions();
            browserUtilityFunctions.ICOpenUrl(url);
        }

        public static bool CallICGetInternetConnectedState()
        {
            return InternetConnectionFunctions.ICGetInternetConnectedState();
        }

        public static long CallSendAndReceiveOLBFIDIRUpdate(string jsonParamsForOLBUpdateFIDIR)
        {
            return OLBUpdateFIDIR.SendAndReceiveOLBFIDIRUpdate(jsonParamsForOLBUpdateFIDIR);
        }
    }
}
