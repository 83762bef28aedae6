/*
 * Tracks internet connectivity by pairing the OS network-availability event with the wininet
 * connected-state check. Reading IsNetworkAvaliable queries wininet afresh each time. The
 * constructor hooks a static event and Dispose unhooks it, so an undisposed instance stays
 * referenced and keeps receiving changes. Networkconnected fires only when both sources agree; a
 * loss is only logged.
 */
namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    using System;
    using System.Net.NetworkInformation;
    using System.Runtime.InteropServices;
    using Intuit.QBDT.Webconnector.Logger;

    public class NetworkMonitor : INetworkMonitor, IDisposable
    {
        public bool IsNetworkAvaliable
        {
            get
            {
                 return CheckNetworkAvailiblity();
                   
            }
            }
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int description, int reservedValue);

        public event EventHandler Networkconnected; 

        public NetworkMonitor()
        {

          // The event is static, so this handler keeps the instance alive until Dispose runs.
          NetworkChange.NetworkAvailabilityChanged += OnNetwrokAvailablityChange;
        }


        public void Dispose()
        {
            NetworkChange.NetworkAvailabilityChanged -= OnNetwrokAvailablityChange;
        }

        private void OnNetwrokAvailablityChange(object sender, NetworkAvailabilityEventArgs e)
        {
            if (e.IsAvailable)
            {
                // An adapter becoming available does not prove internet access, so wininet must
                // confirm it before subscribers are told.
                if (CheckNetworkAvailiblity())
                {
                    this.Networkconnected?.Invoke(this, EventArgs.Empty);
                }
            }
            else
            {
                Log.Error("Internet connection lost");
            }
        }

        private bool CheckNetworkAvailiblity()
        {
            try
            {
                int desc;
                // The description flags are not used; only the returned bool decides the result,
                // and the reserved argument is passed as zero.
                return InternetGetConnectedState(out desc, 0);
            }
            catch (Exception ex)
            {
                Log.Error("Network error", ex);
                // A failed call, such as the library failing to load, counts as offline rather
                // than throwing to callers.
                return false;
            }

        }
    }
}
