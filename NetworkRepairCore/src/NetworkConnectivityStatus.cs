namespace NetworkRepairCore
{
    /// <summary>GREEN is a passed check (Success to the command-line repair), RED a failed one.</summary>
    public enum ConnectivityStatus
    {
        GREEN,
        RED,
        YELLOW,
        NOT_RUNNING,
        QB_NOT_INSTALLED,
        NOT_ADMIN_USER,
        Success = GREEN
    }

    /// <summary>The Windows firewall's state toward the database server (NOT_AVAILABLE where there is none).</summary>
    public enum FirewallStatus
    {
        NOT_AVAILABLE,
        ICS_ENABLED,
        DISABLED_EXCEPTIONS_DEFINED,
        DISABLED_EXCEPTIONS_NOT_DEFINED,
        EXCEPTIONS_DEFINED,
        EXCEPTIONS_NOT_DEFINED,
        FIREWALL_BLOCKING_QB,
        NETWORK_CONNECTION_NOT_SHARED,
        NO_CHECK
    }

    /// <summary>Results of the checks of one NetworkRepair run.</summary>
    public class NetworkConnectivityStatus
    {
        public NetworkConnectivityStatus()
        {
            PortFinderService = ConnectivityStatus.YELLOW;
            NWOnlyResult = ConnectivityStatus.YELLOW;
            FileOpenStatus = ConnectivityStatus.YELLOW;
            WindowsFirewall = FirewallStatus.NOT_AVAILABLE;
            IsAdminUser = true;
            IsQBInstalled = true;
        }

        public bool HostingMode { get; set; }
        public bool NetworkConnectivity { get; set; }
        public bool ReverseIPLookup { get; set; }
        public ConnectivityStatus FileOpenStatus { get; set; }
        public bool FileDirWritable { get; set; }
        public bool RemoteHostingServer { get; set; }
        public bool LocalHostingOnly { get; set; }
        public bool IsAdminUser { get; set; }
        public bool IsQBInstalled { get; set; }
        public bool IsCompanyFileFolderShared { get; set; }
        public bool Fixed { get; set; }
        public FirewallStatus WindowsFirewall { get; set; }

        /// <summary>Names of other firewalls found; null when none was reported.</summary>
        public string[] ThirdPartyFirewall { get; set; }

        /// <summary>Text on the firewall exceptions defined for the server, null when there is nothing to say.</summary>
        public string FirewallExceptionStatus { get; set; }

        /// <summary>One line per server port that does not answer, null when all answer.</summary>
        public string[] PortsStatus { get; set; }

        /// <summary>GREEN when every database server service runs, NOT_RUNNING when one does not.</summary>
        public ConnectivityStatus PortFinderService { get; set; }

        /// <summary>Whether the database server answered on its port.</summary>
        public bool DBServiceReachable { get; set; }

        /// <summary>Whether a repair was run before these results.</summary>
        public bool FixAttempted { get; set; }

        /// <summary>The network result: GREEN when the services run and the server answers, else RED.</summary>
        public ConnectivityStatus NWOnlyResult { get; set; }

        /// <summary>NOT_ADMIN_USER or QB_NOT_INSTALLED when the checks could not run, else the network result.</summary>
        public ConnectivityStatus Result => !IsAdminUser ? ConnectivityStatus.NOT_ADMIN_USER
            : !IsQBInstalled ? ConnectivityStatus.QB_NOT_INSTALLED : NWOnlyResult;
    }
}
