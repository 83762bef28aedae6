/*
 * Sends a usage code to the native tracker and logs any exception at debug level. A failing call,
 * such as one that cannot load the DLL, therefore never reaches the caller.
 */
using System;
using ManagedCommon.Utils.Tracing;

namespace QBMoneyBar.Utils
{
    public class Tracking
    {
        public static void TrackEvent(Constant.TrackingCode code)
        {
            try
            {
                FEATURESBRIDGE.TrackFormObjEvent((ulong) code);
            }
            catch(Exception e)
            {
                TraceMessage.Debug(e.ToString());
            }            
        }
    }
}
