/*
 * Sends tracking events to the logger with parameters built from a flat argument list. The
 * constructor stores its configuration manager in a static field, so creating any instance sets it
 * for every later static AddTracking call and a second instance replaces it. Before any instance
 * exists, events carry no machine identifier.
 */
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.Logger;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.TrackingHelper
{
    public class LogTrackingHelper
    {
        private static IConfigurationManager configurationManager;

        public LogTrackingHelper(IConfigurationManager manager)
        {
            LogTrackingHelper.configurationManager = manager;
        }

        public static void AddTracking(string message, params string[] varargs)
        {
            IDictionary<string, string> parameters = new Dictionary<string, string>();

            // The null-conditional call makes an unset manager skip this parameter instead of
            // throwing.
            if (!string.IsNullOrEmpty(configurationManager?.GetMachineIdentifier()))
            {
                parameters.Add("MachineIdentifier", configurationManager.GetMachineIdentifier());
            }

            if (varargs.Length > 0)
            {
                // An odd count means a tracking id plus key/value pairs: ("T1","k","v") gives
                // TrackingId=T1 and k=v. Dictionary.Add throws if a pair repeats a key, including
                // "TrackingId" or "MachineIdentifier".
                if (varargs.Length % 2 != 0)
                {
                    parameters.Add("TrackingId", varargs[0]);
                    for (int i = 1; i < varargs.Length; i += 2)
                    {
                        parameters.Add(varargs[i], varargs[i + 1]);
                    }
                }
                else
                {
                    // An even count cannot be split that way, so ("a","b") is logged as
                    // TrackingId=TrackingError and ArgumentsList="a,b".
                    parameters.Add("TrackingId", "TrackingError");
                    parameters.Add("ArgumentsList", string.Join(",", varargs));
                }
            }
            Log.Tracking(message, parameters);
        }
    }
}
