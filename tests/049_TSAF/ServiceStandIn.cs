/*
 * Serves HTTP on a free loopback port, one request at a time, and keeps only the last request's
 * path, body and headers. Each request's reply comes from Answer.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Tests.PasswordReset
{
    /// <summary>
    /// Stands in for the account-validation REST service and the PABP SOAP service: an HttpListener on
    /// 127.0.0.1 that records each request and answers what the test's Answer gives (status, body).
    /// </summary>
    public sealed class ServiceStandIn : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public string Url { get; }
        public Func<string, string, Tuple<int, string>> Answer = (path, body) => Tuple.Create(200, "");
        /// <summary>
        /// Each request overwrites all five fields, so a test reads them only for the call it just
        /// made.
        /// </summary>
        public string Path, Body, TransactionId, Authorization, SoapAction;

        public ServiceStandIn()
        {
            // Port 0 lets the system pick a free port; the probe releases it just before
            // HttpListener binds to it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            listener.BeginGetContext(Serve, null);
        }

        void Serve(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            // After Dispose closes the listener, EndGetContext throws and the accept chain stops
            // here.
            try { ctx = listener.EndGetContext(ar); } catch (Exception) { return; }
            // The next accept is armed before this request is handled.
            listener.BeginGetContext(Serve, null);
            using (var reader = new StreamReader(ctx.Request.InputStream)) Body = reader.ReadToEnd();
            Path = ctx.Request.Url.AbsolutePath;
            TransactionId = ctx.Request.Headers["transactionId"];
            Authorization = ctx.Request.Headers["Authorization"];
            SoapAction = ctx.Request.Headers["SOAPAction"];
            var answer = Answer(Path, Body);
            byte[] bytes = Encoding.UTF8.GetBytes(answer.Item2);
            ctx.Response.StatusCode = answer.Item1;
            // Requests that carry a SOAPAction header get an XML content type, and all others get
            // JSON.
            ctx.Response.ContentType = SoapAction != null ? "text/xml; charset=utf-8" : "application/json";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
