using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests.SelrirexTelemetry
{
    /// <summary>
    /// One HttpListener on 127.0.0.1 for the whole run (Factory keeps the first Trinity service and its URL).
    /// Records every POST body and answers 200.
    /// </summary>
    static class TrinityServer
    {
        static readonly ConcurrentQueue<string> bodies = new ConcurrentQueue<string>();
        public static readonly string Url = Start();

        static string Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            string url = "http://127.0.0.1:" + port + "/trinity/";
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var ctx = listener.GetContext();
                    using (var reader = new StreamReader(ctx.Request.InputStream))
                        bodies.Enqueue(reader.ReadToEnd());
                    ctx.Response.StatusCode = 200;
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return url;
        }

        /// <summary>The first body holding the text, waiting up to 10 s; null if none came.</summary>
        public static string WaitFor(string text)
        {
            for (int i = 0; i < 100; i++)
            {
                var body = bodies.FirstOrDefault(b => b.Contains(text));
                if (body != null) return body;
                Thread.Sleep(100);
            }
            return null;
        }
    }
}
