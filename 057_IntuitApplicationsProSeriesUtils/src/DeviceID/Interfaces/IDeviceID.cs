/*
 * Declares the single operation that returns a device identifier string.
 */
namespace Intuit.Applications.ProSeries.Utils.DeviceID.Interfaces
{
    internal interface IDeviceID
    {
        string GetDeviceID();
    }
}
