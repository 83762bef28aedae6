/*
 * Sets up the host side of a test. HostFolder writes a settings file and a config engine file into
 * a fresh temp folder and points QBHOST_INI and QBHOST_DCE at them. Dispose puts back the previous
 * values of both variables and deletes the folder. LocalServer serves a free loopback port on a
 * background thread and logs each request into Received. It answers each request with the
 * handler's status and body.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Tests.BrareTroTests
{
    /// <summary>The host's part for a test: its settings file (QBHOST_INI) and config engine file (QBHOST_DCE) in a temp folder.</summary>
    public class HostFolder : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps concurrent or leftover folders apart.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "bt_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the values from before
        /// this instance changed them.
        /// </summary>
        private readonly string oldIni = Environment.GetEnvironmentVariable("QBHOST_INI");
        private readonly string oldDce = Environment.GetEnvironmentVariable("QBHOST_DCE");

        public HostFolder(string ini, string dce = "<DCE/>")
        {
            Directory.CreateDirectory(Dir);
            // The [Host] section with LogFolder comes first, and the caller's text follows it, so
            // that text can open its own sections.
            File.WriteAllText(Path.Combine(Dir, "host.ini"), "[Host]\nLogFolder=" + Dir + "\n" + ini);
            File.WriteAllText(Path.Combine(Dir, "dce.xml"), dce);
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(Dir, "host.ini"));
            Environment.SetEnvironmentVariable("QBHOST_DCE", Path.Combine(Dir, "dce.xml"));
        }

        /// <summary>
        /// Read on every access, so it shows what the host code has written to the file since.
        /// </summary>
        public string Ini { get { return File.ReadAllText(Path.Combine(Dir, "host.ini")); } }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_INI", oldIni);
            Environment.SetEnvironmentVariable("QBHOST_DCE", oldDce);
            // Deletes the folder recursively, including the logs the host code wrote there.
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>A web service on 127.0.0.1: answers each request with the status and body the handler gives, and keeps what came.</summary>
    public class LocalServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<HttpListenerRequest, string, Tuple<int, string>> handler;
        public readonly string Url;
        /// <summary>
        /// Appended under a lock from the serving thread and read by the test after its calls have
        /// returned.
        /// </summary>
        public string Received = "";

        public LocalServer(Func<HttpListenerRequest, string, Tuple<int, string>> handler)
        {
            this.handler = handler;
            // a port the system hands out as free (two random picks in one clock tick were the same port)
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            // As a background thread it does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, which ends the loop.
                try { context = listener.GetContext(); } catch (Exception) { return; }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                lock (this) Received += context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " " + context.Request.Headers["Authorization"] + " " + body + "\n";
                Tuple<int, string> answer = handler(context.Request, body);
                context.Response.StatusCode = answer.Item1;
                // A null body from the handler is sent as an empty response.
                byte[] bytes = Encoding.UTF8.GetBytes(answer.Item2 ?? "");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
