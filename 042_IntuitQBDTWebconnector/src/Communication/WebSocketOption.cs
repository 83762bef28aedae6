using System;
using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.Communication
{
    /// <summary>
    /// Options of the web socket: the request headers, asked for on every connect, and the keep-alive interval.
    /// </summary>
    public class WebSocketOption
    {
        public Func<IDictionary<string, string>> Headers { get; set; }

        public TimeSpan KeepAliveInterval { get; set; } = TimeSpan.FromSeconds(20);
    }
}
