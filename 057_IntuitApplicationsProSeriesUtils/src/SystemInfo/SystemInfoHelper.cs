using Intuit.Applications.ProSeries.Utils.DeviceID;

namespace Intuit.Applications.ProSeries.Utils.SystemInfo
{
    public class SystemInfoHelper
    {
        /// <summary>
        /// The machine's device id, the one IRSDeviceID computes.
        /// </summary>
        public string GetDeviceID()
        {
            return new IRSDeviceID().GetDeviceID();
        }
    }
}
