/*
 * Checks whether the database server named by SUMConfig can serve company files, and tries to
 * repair it. CheckNetworkAccessToFile asks for the state of each configured Windows service and
 * probes the server's TCP port with a three-second connect. It sets NWOnlyResult from both
 * results, then fills in host, DNS, share and file details through CheckHostAndFile.
 * RepairNetworkAccessToFile starts or resumes the configured services, waits up to ten seconds for
 * each one, and runs the check again. The constructor refreshes SUMConfig, so Services, Port and
 * the starting HostName come from the settings read at that moment. ShareFolder appends a share
 * section to a Samba configuration file.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Security.Principal;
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
        /// <summary>
        /// Bounds each port probe in Answers: a host that neither accepts nor refuses the
        /// connection within three seconds counts as not answering.
        /// </summary>
        private const int ConnectTimeoutMs = 3000;
        /// <summary>
        /// Upper bound on the wait for one service to reach Running during a repair, so three slow
        /// services can delay the recheck by about thirty seconds.
        /// </summary>
        private static readonly TimeSpan ServiceTimeout = TimeSpan.FromSeconds(10);

        /// <summary>Set by an installer or command-line caller: nothing is asked of a user.</summary>
        public bool m_InstallerCall;

        public NetworkRepair(string installPath)
        {
            InstallPath = installPath;
            // RefreshSUMPolicy must run before Host is read. HostName is copied only once, so a
            // later refresh changes Services and Port but not this instance's HostName.
            SUMConfig.RefreshSUMPolicy();
            HostName = SUMConfig.Host;
        }

        public string InstallPath { get; }

        /// <summary>The company file whose folder, share and server are checked (none for a remote host test).</summary>
        public string FileFullName { get; set; }

        /// <summary>The address HostName resolved to at the last check.</summary>
        public string IPAddress { get; private set; } = "";

        /// <summary>Whether that address is this machine.</summary>
        public bool m_isIpAddressLocal = true;

        private bool m_isWorkStation;
        public string HostName { get; set; }
        public bool RemoteHosting { get; set; }

        /// <summary>Checks the server on this machine (127.0.0.1) rather than at HostName.</summary>
        public bool LocalHostingOnly { get; set; }

        public NetworkConnectivityStatus CheckNetworkAccessToFile()
        {
            NetworkConnectivityStatus status = new NetworkConnectivityStatus();
            // Starts as GREEN and drops to NOT_RUNNING for any service that is not Running,
            // including one ServiceStatus cannot find (null). With no services configured it stays
            // GREEN.
            status.PortFinderService = ConnectivityStatus.GREEN;
            foreach (string name in SUMConfig.Services)
            {
                if (ServiceStatus(name) != ServiceControllerStatus.Running)
                {
                    status.PortFinderService = ConnectivityStatus.NOT_RUNNING;
                }
            }
            status.DBServiceReachable = Answers(LocalHostingOnly ? System.Net.IPAddress.Loopback.ToString() : HostName, SUMConfig.Port);
            // Both parts must pass: with every service Running but the port closed,
            // DBServiceReachable is false and the result is RED.
            status.NWOnlyResult = status.PortFinderService == ConnectivityStatus.GREEN && status.DBServiceReachable
                ? ConnectivityStatus.GREEN : ConnectivityStatus.RED;
            // Runs after NWOnlyResult is set because it reads PortFinderService and
            // DBServiceReachable to fill HostingMode and PortsStatus.
            CheckHostAndFile(status);
            return status;
        }

        /// <summary>Starts (or resumes) the services that do not run, then checks again.</summary>
        public NetworkConnectivityStatus RepairNetworkAccessToFile()
        {
            foreach (string name in SUMConfig.Services)
            {
                try
                {
                    // A missing service, or a failing Start or Continue, throws and is swallowed
                    // below. A service already Running or StartPending is only waited for.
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
                        // Throws a timeout when the service is not Running within ServiceTimeout.
                        // That is also caught, so the loop goes on to the next service.
                        service.WaitForStatus(ServiceControllerStatus.Running, ServiceTimeout);
                    }
                }
                catch (Exception)
                {
                    // the check below reports the service as not running
                }
            }
            NetworkConnectivityStatus status = CheckNetworkAccessToFile();
            // Set on the fresh result after the recheck, so it marks this repair.
            status.FixAttempted = true;
            return status;
        }

        private void CheckHostAndFile(NetworkConnectivityStatus status)
        {
            status.IsAdminUser = IsAdminUser();
            // InstallPath must name an existing file. File.Exists is false for a folder, so a
            // folder path makes Result report QB_NOT_INSTALLED.
            status.IsQBInstalled = !string.IsNullOrEmpty(InstallPath) && File.Exists(InstallPath);
            status.RemoteHostingServer = RemoteHosting;
            status.LocalHostingOnly = LocalHostingOnly;
            // HostingMode only mirrors whether all configured services run; it ignores the port
            // probe.
            status.HostingMode = status.PortFinderService == ConnectivityStatus.GREEN;
            // HostName is public and settable, so an emptied value falls back to this machine's
            // name here.
            string host = string.IsNullOrEmpty(HostName) ? Environment.MachineName : HostName;
            try
            {
                // First takes whichever address DNS lists first. A failed lookup or an empty list
                // throws, leaving IPAddress empty and NetworkConnectivity false;
                // m_isIpAddressLocal then keeps its earlier value.
                System.Net.IPAddress address = Dns.GetHostAddresses(host).First();
                IPAddress = address.ToString();
                status.NetworkConnectivity = true;
                // The address counts as local when it is loopback or is one of the addresses this
                // machine's own name resolves to.
                m_isIpAddressLocal = System.Net.IPAddress.IsLoopback(address)
                    || Dns.GetHostAddresses(Dns.GetHostName()).Contains(address);
                // If only this reverse lookup throws, NetworkConnectivity stays true while the
                // catch clears IPAddress.
                status.ReverseIPLookup = Dns.GetHostEntry(address).HostName.Length > 0;
            }
            catch (Exception)
            {
                IPAddress = "";
            }
            if (!status.DBServiceReachable)
            {
                // PortsStatus stays null when the server answered.
                status.PortsStatus = new[] { "Port " + SUMConfig.Port + " of the database server does not answer." };
            }
            if (!string.IsNullOrEmpty(FileFullName))
            {
                // With no FileFullName, FileOpenStatus keeps its YELLOW default and the folder
                // checks stay false.
                status.FileOpenStatus = CanOpen(FileFullName) ? ConnectivityStatus.GREEN : ConnectivityStatus.RED;
                // The folder is made absolute here because SamePath normalizes only its first
                // argument.
                string folder = Path.GetDirectoryName(Path.GetFullPath(FileFullName));
                status.FileDirWritable = CanWrite(folder);
                status.IsCompanyFileFolderShared = Shares().Any(s => SamePath(s.Item2, folder));
            }
        }

        public bool IsAdminUser()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>Windows Vista and later ask for elevation; an administrator who is not elevated needs it.</summary>
        public bool IsOSVistaHigher()
        {
            // Any platform other than Win32NT counts as Vista or later; on Win32NT, major version
            // 6 is Vista.
            return Environment.OSVersion.Platform != PlatformID.Win32NT || Environment.OSVersion.Version.Major >= 6;
        }

        public bool IsEelevatedAdminPreviliageReq()
        {
            return IsOSVistaHigher() && !IsAdminUser();
        }

        public void SetIsWorkStation(bool value)
        {
            m_isWorkStation = value;
        }

        public bool IsWorkStation()
        {
            return m_isWorkStation;
        }

        /// <summary>True when the database server's port answers; else errString says which port is blocked.</summary>
        public bool GetBlockingPortsInfo(out string errString)
        {
            string host = LocalHostingOnly || string.IsNullOrEmpty(HostName) ? System.Net.IPAddress.Loopback.ToString() : HostName;
            bool open = Answers(host, SUMConfig.Port);
            // For example, with Port 0 and HostName "srv", this gives "Port 0 on srv is blocked."
            // and returns false.
            errString = open ? "" : "Port " + SUMConfig.Port + " on " + host + " is blocked.";
            return open;
        }

        /// <summary>
        /// Shares the company file's folder under the folder's name (a section of the Samba configuration that
        /// SAMBA_CONFIG names): 1 shared (or already shared), 2 the name is shared for another folder, 3 the
        /// configuration cannot be written, 4 a name Samba does not take, 0 another failure.
        /// </summary>
        public int ShareFolder(string companyFile)
        {
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(companyFile));
                // The share name is the folder's last segment. A drive root has none, so it
                // returns 4, as do brackets or '=' that would break the section header.
                string name = Path.GetFileName(folder);
                if (string.IsNullOrEmpty(name) || name.IndexOfAny(new[] { '[', ']', '=' }) >= 0)
                {
                    return 4;
                }
                // Returns at the first share that matches either test, so WMI's order decides the
                // result. A share with the same name but another path that comes before a share of
                // this folder gives 2.
                foreach (Tuple<string, string> share in Shares())
                {
                    if (SamePath(share.Item2, folder))
                    {
                        return 1;
                    }
                    if (share.Item1.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        return 2;
                    }
                }
                // Uses the default path when SAMBA_CONFIG is unset. A denied write lands in the
                // UnauthorizedAccessException branch and gives 3.
                File.AppendAllText(Environment.GetEnvironmentVariable("SAMBA_CONFIG") ?? "/etc/samba/smb.conf",
                    Environment.NewLine + "[" + name + "]" + Environment.NewLine + "   path = " + folder + Environment.NewLine
                    + "   read only = no" + Environment.NewLine);
                return 1;
            }
            catch (UnauthorizedAccessException)
            {
                return 3;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private static Tuple<string, string>[] Shares()
        {
            // A missing Name or Path becomes an empty string, and SamePath never matches an empty
            // path.
            return new ManagementObjectSearcher("SELECT * FROM Win32_Share").Get()
                .Select(s => Tuple.Create((string)s["Name"] ?? "", (string)s["Path"] ?? "")).ToArray();
        }

        private static bool SamePath(string a, string b)
        {
            // Only a is made absolute, and trailing slashes are trimmed from both. The comparison
            // is ordinal and case-sensitive, so C:\Data\ matches C:\Data but not c:\data.
            return a.Length > 0 && Path.GetFullPath(a).TrimEnd('/', '\\') == b.TrimEnd('/', '\\');
        }

        private static bool CanOpen(string file)
        {
            try
            {
                // FileShare.ReadWrite lets the open succeed while another process has the file
                // open for writing. Any exception, such as missing file or denied access, gives
                // false.
                using (File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool CanWrite(string folder)
        {
            try
            {
                // A new GUID name keeps the probe from touching an existing file. The result is
                // true only when both the write and the delete succeed.
                string probe = Path.Combine(folder, "." + Guid.NewGuid().ToString("N"));
                File.WriteAllText(probe, "");
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static ServiceControllerStatus? ServiceStatus(string name)
        {
            try
            {
                using (ServiceController service = new ServiceController(name))
                {
                    // Reading Status for a service unknown to this machine throws
                    // InvalidOperationException, giving null, which callers treat as not running.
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
            // Guards against Port 0, which is what SUMConfig stores when its Port setting is
            // missing or not a number.
            if (port <= 0)
            {
                return false;
            }
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    // Wait returns false on timeout. A refused connection or an unresolvable host
                    // faults the task, so Wait throws an AggregateException that is caught below.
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
