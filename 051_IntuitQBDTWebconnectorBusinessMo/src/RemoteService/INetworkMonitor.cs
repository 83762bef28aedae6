using Intuit.QBDT.Webconnector.Logger;
using System;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    /// <summary>
    /// NetworkMonitor is a utility class to determine Network Changes - whethe the netowrk is available or not
    /// </summary>
    public interface INetworkMonitor : IDisposable
    {
        #region Public Properties, Events

        /// <summary>
        /// Returns if the network is available or not at the current time.
        /// </summary>
        bool IsNetworkAvaliable { get; }

        /// <summary>
        /// Network connection restored, usin the grace period, connection may be terminated and retried
        /// </summary>
        event EventHandler Networkconnected;

        #endregion
    }
}
