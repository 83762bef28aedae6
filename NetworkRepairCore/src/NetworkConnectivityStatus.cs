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

    /// <summary>Results of the checks of one NetworkRepair run.</summary>
    public class NetworkConnectivityStatus
    {
        public NetworkConnectivityStatus()
        {
            PortFinderService = ConnectivityStatus.YELLOW;
            NWOnlyResult = ConnectivityStatus.YELLOW;
        }

        /// <summary>GREEN when every database server service runs, NOT_RUNNING when one does not.</summary>
        public ConnectivityStatus PortFinderService { get; set; }

        /// <summary>Whether the database server answered on its port.</summary>
        public bool DBServiceReachable { get; set; }

        /// <summary>Whether a repair was run before these results.</summary>
        public bool FixAttempted { get; set; }

        /// <summary>The network result: GREEN when the services run and the server answers, else RED.</summary>
        public ConnectivityStatus NWOnlyResult { get; set; }

        public ConnectivityStatus Result => NWOnlyResult;
    }
}
