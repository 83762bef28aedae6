// Stand-in for the RSocket client library's connection options (keep-alive interval and lifetime), written from
// its caller in part 051 (RemoteConnection.Connect).
using System;

namespace RSocket
{
    public class RSocketOptions
    {
        public TimeSpan KeepAlive { get; set; } = TimeSpan.FromSeconds(20);

        public TimeSpan Lifetime { get; set; } = TimeSpan.FromSeconds(60);

        /// <summary>A fresh set of the default options.</summary>
        public static RSocketOptions Default
        {
            get { return new RSocketOptions(); }
        }
    }
}
