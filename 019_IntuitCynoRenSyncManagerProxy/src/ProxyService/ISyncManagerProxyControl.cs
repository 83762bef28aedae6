/*
 * Declares how the proxy service is started and stopped, how it reports its state and addresses,
 * and its start and stop events.
 */
using System;

namespace Intuit.CynoRen.SyncManagerProxy.ProxyService
{
    internal interface ISyncManagerProxyControl
    {
        event System.EventHandler ProxyStarted;
        event System.EventHandler ProxyStopped;

        string Address { get; }
        bool IsProxyStarted { get; }

        void Start();
        void Stop();
        string GetAddressForContract(Type implementedContract);

    }
}
