using BrowserCore.Interfaces;
using FenriVex.Browser.Utils;
using ManagedCommon.Utils.Tracing;

namespace FenriVex.Browser
{
    /// <summary>
    /// The browser's logger: messages go to the product trace log; Track also sends the message to AppShell
    /// tracking through the host.
    /// </summary>
    public class QBBrowserLogger : IBrowserLogger
    {
        public void Info(string message) { TraceMessage.Info(message); }
        public void Error(string message) { TraceMessage.Error(message); }
        public void Warning(string message) { TraceMessage.Warning(message); }
        public void Debug(string message) { TraceMessage.Debug(message); }

        public void Track(string message)
        {
            TraceMessage.Info(message);
            new ProxyToQB().SendAppShellTrackMessage(message);
        }
    }
}
