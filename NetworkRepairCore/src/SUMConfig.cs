using System;
using System.Linq;
using ManagedCommon.Utils;

namespace NetworkRepairCore
{
    /// <summary>
    /// The database server's configuration: the host and port it serves company files on and the Windows services
    /// that make it up, read from section [DBServer] of the host settings (Host, Port, Services).
    /// </summary>
    public static class SUMConfig
    {
        private const string Section = "DBServer";

        public static string Host { get; private set; }
        public static int Port { get; private set; }
        public static string[] Services { get; private set; } = new string[0];

        /// <summary>Reads the configuration again; a missing host is this machine.</summary>
        public static void RefreshSUMPolicy()
        {
            Host = HostSettings.Read(Section, "Host");
            if (string.IsNullOrEmpty(Host))
            {
                Host = Environment.MachineName;
            }
            int.TryParse(HostSettings.Read(Section, "Port"), out int port);
            Port = port;
            Services = (HostSettings.Read(Section, "Services") ?? "").Split(',')
                .Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }
    }
}
