using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;

namespace NetworkRepairCore
{
    /// <summary>
    /// Checks that this machine's database server can serve company files over the network (its services run and it
    /// answers on its port) and repairs it by starting the services that do not run.
    /// </summary>
    public class NetworkRepair
    {
        private const int ConnectTimeoutMs = 3000;
        private static readonly TimeSpan ServiceTimeout = TimeSpan.FromSeconds(10);

        /// <summary>Set by an installer or command-line caller: nothing is asked of a user.</summary>
        public bool m_InstallerCall;

        public NetworkRepair(string installPath)
        {
            InstallPath = installPath;
            SUMConfig.RefreshSUMPolicy();
            HostName = SUMConfig.Host;
        }

        public string InstallPath { get; }
        public string HostName { get; set; }
        public bool RemoteHosting { get; set; }

        /// <summary>Checks the server on this machine (127.0.0.1) rather than at HostName.</summary>
        public bool LocalHostingOnly { get; set; }

        public NetworkConnectivityStatus CheckNetworkAccessToFile()
        {
            NetworkConnectivityStatus status = new NetworkConnectivityStatus();
            status.PortFinderService = ConnectivityStatus.GREEN;
            foreach (string name in SUMConfig.Services)
            {
                if (ServiceStatus(name) != ServiceControllerStatus.Running)
                {
                    status.PortFinderService = ConnectivityStatus.NOT_RUNNING;
                }
            }
            status.DBServiceReachable = Answers(LocalHostingOnly ? IPAddress.Loopback.ToString() : HostName, SUMConfig.Port);
            status.NWOnlyResult = status.PortFinderService == ConnectivityStatus.GREEN && status.DBServiceReachable
                ? ConnectivityStatus.GREEN : ConnectivityStatus.RED;
            return status;
        }

        /// <summary>Starts (or resumes) the services that do not run, then checks again.</summary>
        public NetworkConnectivityStatus RepairNetworkAccessToFile()
        {
            foreach (string name in SUMConfig.Services)
            {
                try
                {
                    using (ServiceController service = new ServiceController(name))
                    {
                        if (service.Status == ServiceControllerStatus.Stopped)
                        {
                            service.Start();
                        }
                        else if (service.Status == ServiceControllerStatus.Paused)
                        {
                            service.Continue();
                        }
                        service.WaitForStatus(ServiceControllerStatus.Running, ServiceTimeout);
                    }
                }
                catch (Exception)
                {
                    // the check below reports the service as not running
                }
            }
            NetworkConnectivityStatus status = CheckNetworkAccessToFile();
            status.FixAttempted = true;
            return status;
        }

        private static ServiceControllerStatus? ServiceStatus(string name)
        {
            try
            {
                using (ServiceController service = new ServiceController(name))
                {
                    return service.Status;
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        private static bool Answers(string host, int port)
        {
            if (port <= 0)
            {
                return false;
            }
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    return client.ConnectAsync(host, port).Wait(ConnectTimeoutMs) && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
