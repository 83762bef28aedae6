/*
 * Internal contract that returns the machine's network adapters as NetworkInformation objects.
 */
using System.Net.NetworkInformation;

namespace Intuit.Applications.ProSeries.Utils.SystemInfo.Interfaces
{
    internal interface INetworkInterface
    {
        NetworkInterface[] GetAllNetworkInterfaces();
    }
}
