// Stand-in helper for the product's online-banking screens and services, which are not here (compiled into each of
// their stand-ins): every call a screen receives from the bridge is recorded as one line of ScreenCalls.log in the
// host's log folder (QBHOST_INI [Host] LogFolder, else DataFolder, else the current folder), as the host stand-ins
// record theirs in HostCalls.log.
using System;
using System.IO;
using System.Linq;
using ManagedCommon.Utils;

internal static class ScreenCalls
{
    private static readonly object fileLock = new object();

    internal static void Record(string call, params object[] args)
    {
        string dir = HostSettings.Read("Host", "LogFolder");
        if (string.IsNullOrEmpty(dir))
        {
            dir = HostSettings.Read("Host", "DataFolder");
        }
        if (string.IsNullOrEmpty(dir))
        {
            dir = ".";
        }
        string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + call + "("
            + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : Convert.ToString(a))) + ")";
        lock (fileLock)
        {
            File.AppendAllText(Path.Combine(dir, "ScreenCalls.log"), line + Environment.NewLine);
        }
    }
}
