/*
 * Gives the web-client tests a real HTTP endpoint. The constructor picks a free loopback port,
 * starts an HttpListener on it and starts a background thread that serves one request at a time.
 * Each request's method, path, headers and full body are recorded in Requests before the handler
 * runs. Dispose closes the listener, which makes the blocked GetContext throw so the serving
 * thread returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests.ProSeriesUtils
{
    /// <summary>
    /// HTTP server on 127.0.0.1 (free port) for the web-client tests: records each request and answers
    /// with the handler's status, content type and body.
    /// </summary>
    public sealed class LocalServer : IDisposable
    {
        public class Request
        {
            public string Method, Path;
            public WebHeaderCollection Headers;
            public byte[] Body;
            public string Text => Encoding.UTF8.GetString(Body);
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<Request, Tuple<int, string, byte[]>> _handler;
        /// <summary>
        /// The serving thread adds to this list while holding a lock on the list itself.
        /// </summary>
        public readonly List<Request> Requests = new List<Request>();
        public readonly string Url;

        public LocalServer(Func<Request, Tuple<int, string, byte[]>> handler)
        {
            // Binding to port 0 lets the operating system choose a free port. The port number is
            // read and the probe stopped, so HttpListener can claim the port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener prefixes must end in a slash, which is why the URL is built with one.
            Url = "http://127.0.0.1:" + port + "/";
            _handler = handler;
            _listener.Prefixes.Add(Url);
            _listener.Start();
            // As a background thread, a server still blocked in GetContext does not keep the test
            // process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Helper for handlers: encodes a string body as UTF-8 into the tuple that Serve sends
        /// back.
        /// </summary>
        public static Tuple<int, string, byte[]> Reply(int status, string contentType, string body) =>
            Tuple.Create(status, contentType, Encoding.UTF8.GetBytes(body));

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                // Once Dispose closes the listener, GetContext throws; catching it ends the loop
                // and the thread.
                try { ctx = _listener.GetContext(); } catch { return; }
                var body = new MemoryStream();
                ctx.Request.InputStream.CopyTo(body);
                var req = new Request { Method = ctx.Request.HttpMethod, Path = ctx.Request.Url.AbsolutePath, Headers = (WebHeaderCollection)ctx.Request.Headers, Body = body.ToArray() };
                // The request is recorded before the handler runs, so it is kept even if the
                // handler throws.
                lock (Requests) Requests.Add(req);
                var answer = _handler(req);
                ctx.Response.StatusCode = answer.Item1;
                ctx.Response.ContentType = answer.Item2;
                // Setting the length before writing sends the body with a fixed Content-Length.
                ctx.Response.ContentLength64 = answer.Item3.Length;
                ctx.Response.OutputStream.Write(answer.Item3, 0, answer.Item3.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
