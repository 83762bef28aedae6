using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests.PAuthHelperTests
{
    /// <summary>
    /// A partner-auth service on 127.0.0.1 for the tests: each request is recorded and answered by Handler
    /// (status code and JSON body). The host settings (QBHOST_DCE, QBHOST_INI) point the code at it; the old
    /// values come back on Dispose.
    /// </summary>
    public sealed class PartnerAuthServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "pauth_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDce = Environment.GetEnvironmentVariable("QBHOST_DCE");
        private readonly string oldIni = Environment.GetEnvironmentVariable("QBHOST_INI");
        private int writes;

        public PartnerAuthServer(Func<HttpListenerRequest, Tuple<int, string>> handler)
        {
            Handler = handler;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("QBHOST_DCE", Path.Combine(folder, "dce.xml"));
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(folder, "host.ini"));
            WriteSettings("<Section name=\"PAUTH\"><Key name=\"PAUTH_AUTHORIZATION_URL\">" + BaseUrl + "v1/authorization_uris</Key>"
                + "<Key name=\"PAUTH_TOKEN_URL\">" + BaseUrl + "v1/pa_tokens</Key></Section>", "[Host]\nConnectionState=2\n");
        }

        public string BaseUrl { get; private set; }

        public Func<HttpListenerRequest, Tuple<int, string>> Handler { get; set; }

        /// <summary>Method, URL (path and query, decoded) and Authorization header of each request.</summary>
        public List<string[]> Requests { get; } = new List<string[]>();

        /// <summary>Writes the config engine's sections (inside &lt;DCE&gt;) and the host settings INI.</summary>
        public void WriteSettings(string dceSections, string hostIni)
        {
            string dce = Path.Combine(folder, "dce.xml");
            File.WriteAllText(dce, "<DCE>" + dceSections + "</DCE>");
            // the config engine reloads on a new write time
            File.SetLastWriteTimeUtc(dce, DateTime.UtcNow.AddSeconds(++writes));
            File.WriteAllText(Path.Combine(folder, "host.ini"), hostIni);
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                lock (Requests)
                {
                    Requests.Add(new[] { context.Request.HttpMethod, Uri.UnescapeDataString(context.Request.Url.PathAndQuery), context.Request.Headers["Authorization"] });
                }
                try
                {
                    Tuple<int, string> answer = Handler(context.Request);
                    byte[] body = Encoding.UTF8.GetBytes(answer.Item2);
                    context.Response.StatusCode = answer.Item1;
                    context.Response.ContentType = "application/json";
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (Exception ex)
                {
                    // the client went away; the test sees its own side
                    Console.WriteLine("PartnerAuthServer: " + ex.Message);
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
            Environment.SetEnvironmentVariable("QBHOST_DCE", oldDce);
            Environment.SetEnvironmentVariable("QBHOST_INI", oldIni);
            Directory.Delete(folder, true);
        }
    }
}
