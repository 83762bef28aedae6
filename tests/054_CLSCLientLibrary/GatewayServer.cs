/*
 * Serves a minimal HTTP endpoint on loopback for the logging tests. The constructor picks a free
 * port and starts an accept loop. Each request body is parsed as a URL-encoded form and queued
 * together with its headers, and the reply uses whatever ReplyStatus and ReplyBody hold at that
 * moment. Tests take queued posts in arrival order through Next, and WriteConfig points a client
 * config at this endpoint.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Tests.CloudLogging
{
    /// <summary>
    /// Log gateway on 127.0.0.1: records each post's headers and form fields, answers with ReplyStatus/ReplyBody.
    /// </summary>
    public class GatewayServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        public readonly BlockingCollection<KeyValuePair<NameValueCollection, Dictionary<string, string>>> Posts =
            new BlockingCollection<KeyValuePair<NameValueCollection, Dictionary<string, string>>>();
        public int ReplyStatus = 200;
        public string ReplyBody = "status=accepted&id=1";

        public GatewayServer()
        {
            // Port 0 asks the OS for a free port, which is read back from the probe before the
            // probe releases it for HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener prefixes must end with a slash.
            Url = "http://127.0.0.1:" + port + "/log/";
            listener.Prefixes.Add(Url);
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            // EndGetContext throws once Dispose has closed the listener, and returning there ends
            // the accept loop.
            try { ctx = listener.EndGetContext(ar); } catch (Exception) { return; }
            // The next accept is queued before this request is handled, so a slow request does not
            // hold up the next one.
            listener.BeginGetContext(OnRequest, null);
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            var form = new Dictionary<string, string>();
            // An empty body still yields one entry, an empty key mapped to an empty value.
            foreach (string pair in body.Split('&'))
            {
                string[] kv = pair.Split('=');
                // Example: "eventmessage1=a+b%26c" stores "a b&c" under eventmessage1; a pair
                // without '=' maps to an empty string, and a repeated key overwrites the earlier
                // value.
                form[Decode(kv[0])] = kv.Length > 1 ? Decode(kv[1]) : "";
            }
            Posts.Add(new KeyValuePair<NameValueCollection, Dictionary<string, string>>(ctx.Request.Headers, form));
            byte[] reply = Encoding.UTF8.GetBytes(ReplyBody);
            // Status and body are read per request, so a test must set them before making its
            // call.
            ctx.Response.StatusCode = ReplyStatus;
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }

        /// <summary>
        /// Plus is turned into a space before percent-decoding, so an encoded %2B still comes out
        /// as a literal plus.
        /// </summary>
        static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        public KeyValuePair<NameValueCollection, Dictionary<string, string>> Next()
        {
            KeyValuePair<NameValueCollection, Dictionary<string, string>> post;
            // A post that never arrives becomes a TimeoutException after ten seconds instead of a
            // hung test.
            if (!Posts.TryTake(out post, 10000)) throw new TimeoutException("no post reached the gateway");
            return post;
        }

        /// <summary>Writes a CLS library config naming this gateway.</summary>
        public string WriteConfig(string path, string apiKey)
        {
            // The key is inserted as raw text, so an empty key gives an empty ApiKey element;
            // {APIKey} in the header value is written literally for the client to replace.
            File.WriteAllText(path,
                "<CLSLibraryConfig><APIClient><Name>qbdt</Name><ApiKey>" + apiKey + "</ApiKey>" +
                "<RequestHeader>Authorization</RequestHeader><RequestHeaderValue>Intuit_APIKey intuit_apikey={APIKey}</RequestHeaderValue>" +
                "<ApiGatewayUrl>" + Url + "</ApiGatewayUrl></APIClient></CLSLibraryConfig>");
            return path;
        }

        public void Dispose() => listener.Close();
    }
}
