using System.IO;
using ManagedCommon.Utils.Network;
using ManagedCommon.Utils.Tracing;

namespace ManagedCommon.Utils.HelpSystem
{
    /// <summary>Fetches the help configuration from the help service into the host's data folder.</summary>
    public class HelpConfigDownloader
    {
        public const string HelpConfigUrlKey = "HELP_CONFIG";
        public const string HelpConfigFileName = "HelpConfig.xml";
        private const int TimeoutSeconds = 30;

        /// <summary>
        /// Downloads from the HELP_CONFIG base URL to HelpConfig.xml in the data folder; a failed download
        /// leaves the file that was there.
        /// </summary>
        public void DownloadHelpConfig()
        {
            string url = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment().ReadBaseURLForKey(HelpConfigUrlKey);
            if (string.IsNullOrEmpty(url))
            {
                TraceMessage.Warning("HelpConfigDownloader: no " + HelpConfigUrlKey + " URL");
                return;
            }
            NetworkCalls network = new NetworkCalls();
            string config = network.SendCommand(url, null, null, "GET", TimeoutSeconds);
            if (network.NetworkCallStatus != NetworkCalls.StatusSuccess)
            {
                TraceMessage.Error("HelpConfigDownloader: download from " + url + " failed");
                return;
            }
            File.WriteAllText(Path.Combine(new ProxyToQb().GetDataFolder(), HelpConfigFileName), config);
            TraceMessage.Info("HelpConfigDownloader: help configuration saved");
        }
    }
}
