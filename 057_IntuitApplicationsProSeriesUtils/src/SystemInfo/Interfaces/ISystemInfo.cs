/*
 * Exposes a device identifier and a MAC address, both as strings.
 */
namespace Intuit.Applications.ProSeries.Utils.SystemInfo.Interfaces
{
    public interface ISystemInfo
    {
        string GetDeviceID();
        string GetMACAddress();
    }
}
