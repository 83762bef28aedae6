/*
 * Tracks whether the sync manager service accepts TCP connections at its configured address, and
 * raises SyncManagerStarted when that changes from no to yes. The constructor takes a first
 * reading. A timer then polls every 10 seconds, first firing one interval after construction. Poll
 * compares each reading with the previous one, which is kept in wasRunning.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using Intuit.CynoRen.SyncManagerServiceConsumer;

namespace Intuit.CynoRen.SyncManagerProxy.Common
{
    /// <summary>
    /// Watches whether the sync manager service is up (its endpoint takes connections) and raises
    /// SyncManagerStarted when it comes up.
    /// </summary>
    internal class SyncManagerStateMonitor
    {
        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(10);
        private readonly Timer pollTimer;
        private bool wasRunning;

        public event EventHandler SyncManagerStarted;

        public SyncManagerStateMonitor()
        {
            wasRunning = IsSyncManagerServiceRunning();
            pollTimer = new Timer(Poll, null, PollInterval, PollInterval);
        }

        public bool IsSyncManagerServiceRunning()
        {
            Uri address = SyncManagerServiceClient.ServiceAddress;
            if (address == null)
            {
                return false;
            }
            try
            {
                using (var connection = new TcpClient())
                {
                    // A connection counts only if it completes within 2 seconds. A missing
                    // address, a timeout, a refusal or any exception all read as not running.
                    return connection.ConnectAsync(address.Host, address.Port).Wait(TimeSpan.FromSeconds(2)) && connection.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void Poll(object state)
        {
            bool running = IsSyncManagerServiceRunning();
            // Raised only on a transition from down to up, on the timer's thread-pool thread.
            // Staying up across polls raises nothing, and the first reading in the constructor
            // never raises it.
            if (running && !wasRunning && SyncManagerStarted != null)
            {
                SyncManagerStarted(this, EventArgs.Empty);
            }
            wasRunning = running;
        }
    }
}
