/*
 * Checks three things: the OAuth 1.0 request processor, against a local HTTP server that
 * recomputes every signature; the environment configuration that maps each service to a URI; and
 * the XML shape of one serialized parameter type. SignedServer runs on a background thread from
 * construction until Dispose. It records every request under a lock and answers with the request's
 * method, so a test can tell which verb arrived. xUnit creates a new test-class instance per test,
 * so each test gets its own server, processor and request list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;
using OnBoardingServiceAccess.Utils;
using Xunit;

namespace Tests.OnBoardingServiceAccess
{
    /// <summary>A service on 127.0.0.1 that checks each request's OAuth 1.0 HMAC-SHA1 signature and records it.</summary>
    public sealed class SignedServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        public readonly List<string> Requests = new List<string>(); // "<method> <path?query> <content type> <body> nonce=<nonce> tid=<yes|no>"

        public SignedServer()
        {
            // Binding port 0 lets the OS pick a free port. The port is read and released, then
            // used for the HttpListener prefix.
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Percent-encodes UTF-8 bytes as OAuth 1.0 signing needs. Only letters, digits and - . _ ~
        /// stay literal; every other byte becomes %XX in upper-case hex, so a space gives %20, not
        /// +.
        /// </summary>
        private static string Enc(string s) => string.Concat(Encoding.UTF8.GetBytes(s).Select(b =>
            (b >= 'a' && b <= 'z') || (b >= 'A' && b <= 'Z') || (b >= '0' && b <= '9') || "-._~".IndexOf((char)b) >= 0 ? ((char)b).ToString() : "%" + b.ToString("X2")));

        /// <summary>
        /// Splits on sep and drops empty parts, then splits each part at its first '=' only and
        /// unescapes both sides. Surrounding quotes on a value, as in the Authorization header's
        /// fields, are removed, and a part with no '=' gets an empty value.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> Pairs(string s, char sep) => s.Split(new[] { sep }, StringSplitOptions.RemoveEmptyEntries)
            .Select(p => p.Trim().Split(new[] { '=' }, 2)).Select(a => new KeyValuePair<string, string>(Uri.UnescapeDataString(a[0]), Uri.UnescapeDataString(a.Length > 1 ? a[1].Trim('"') : "")));

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext throws once Dispose closes the listener, and returning ends this
                // thread.
                try { ctx = listener.GetContext(); } catch { return; }
                var req = ctx.Request;
                string body = new StreamReader(req.InputStream).ReadToEnd();
                // Strips the six-character "OAuth " prefix. A missing header leaves an empty
                // string, so the dictionary is empty, the signature lookup fails and the reply is
                // 401.
                var oauth = Pairs((req.Headers["Authorization"] ?? "OAuth ").Substring(6), ',').ToDictionary(p => p.Key, p => p.Value);
                // The signed parameters are the query pairs and every Authorization field except
                // oauth_signature itself, plus the form fields when the body is form-encoded. An
                // XML body does not enter the signature.
                var ps = Pairs(req.Url.Query.TrimStart('?'), '&').Concat(oauth.Where(p => p.Key != "oauth_signature"));
                if (req.ContentType == "application/x-www-form-urlencoded") ps = ps.Concat(Pairs(body, '&'));
                // The base string is the method, the encoded URL without its query, and the
                // encoded list of key=value strings sorted ordinally, joined by '&'.
                string baseString = req.HttpMethod + "&" + Enc("http://" + req.Url.Authority + req.Url.AbsolutePath) + "&" +
                    Enc(string.Join("&", ps.Select(p => Enc(p.Key) + "=" + Enc(p.Value)).OrderBy(x => x, StringComparer.Ordinal)));
                string signature;
                // The key is consumer secret, '&', token secret: the pair the processor below is
                // built with.
                using (var h = new HMACSHA1(Encoding.ASCII.GetBytes("cs&as")))
                    signature = Convert.ToBase64String(h.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
                string nonce;
                oauth.TryGetValue("oauth_nonce", out nonce);
                // nonce stays null when no oauth_nonce was sent, which records "nonce=" with
                // nothing after it.
                lock (Requests) Requests.Add(req.HttpMethod + " " + req.Url.PathAndQuery + " " + req.ContentType + " " + body + " nonce=" + nonce + " tid=" + (req.Headers["intuit_tid"] != null ? "yes" : "no"));
                string signatureSent;
                // A path ending in /missing always gets 404, before any signature check. Otherwise
                // 200 needs both the matching signature and token "ak"; anything else gets 401.
                ctx.Response.StatusCode = req.Url.AbsolutePath.EndsWith("/missing") ? 404
                    : oauth.TryGetValue("oauth_signature", out signatureSent) && signatureSent == signature && oauth["oauth_token"] == "ak" ? 200 : 401;
                // The same body is written whatever the status.
                byte[] b = Encoding.UTF8.GetBytes("<ok>" + req.HttpMethod + "</ok>");
                ctx.Response.OutputStream.Write(b, 0, b.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() { listener.Close(); }
    }

    public class OAuthWebRequestProcessorTests : IDisposable
    {
        private readonly SignedServer server = new SignedServer();
        /// <summary>
        /// These credentials match the server's signing key "cs&amp;as" and its expected token
        /// "ak".
        /// </summary>
        private readonly OAuthWebRequestProcessor processor = new OAuthWebRequestProcessor(
            new OAuthCredentials { ConsumerKey = "ck", ConsumerKeySecret = "cs", AccessKey = "ak", AccessKeySecret = "as" });

        public void Dispose() { server.Dispose(); }

        [Fact]
        public void SendWebRequest_SignsTheMethodItSends_WithItsOwnNonce()
        {
            Assert.Equal("<ok>GET</ok>", processor.SendWebRequest(server.Url + "/v1/accounts", "GET", "globalauth_id=u1"));
            Assert.Equal("<ok>PUT</ok>", processor.SendWebRequest(server.Url + "/v1/orders/7", "PUT", "a=1&b=x y"));

            // GET carries its parameters in the query and sends no content type or body, hence the
            // run of spaces. PUT sends them as a form body, with the space in "x y" as %20. Both
            // carry the tid header.
            Assert.Matches("^GET /v1/accounts\\?globalauth_id=u1 +nonce=\\S+ tid=yes$", server.Requests[0]);
            Assert.Matches("^PUT /v1/orders/7 application/x-www-form-urlencoded a=1&b=x%20y nonce=\\S+ tid=yes$", server.Requests[1]);
            // The nonce the processor sets (a GUID with dashes) is the one signed and sent.
            Assert.All(server.Requests, r => Assert.True(Guid.TryParseExact(r.Substring(r.IndexOf("nonce=") + 6, 36), "D", out _)));

            // The /missing path gets 404 regardless of signature, and the processor lets the
            // WebException out with the response attached.
            var error = Assert.Throws<WebException>(() => processor.SendWebRequest(server.Url + "/v1/orders/missing", "GET", ""));
            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)error.Response).StatusCode);
        }

        [Fact]
        public void PutAndPostForXmlContentType_SendTheXmlSigned()
        {
            // The first two helper calls send application/xml, while the POST given extra headers
            // (here the tid one) goes out as text/xml.
            Assert.Equal("<ok>PUT</ok>", processor.PutWebRequestForXmlContentType(server.Url + "/v1/orders/7", "<MerchantOrder/>"));
            Assert.Equal("<ok>POST</ok>", processor.PostWebRequestForXmlContentType(server.Url + "/v1/orders", "<MerchantOrder/>"));
            Assert.Equal("<ok>POST</ok>", processor.PostWebRequestForXmlContentType(server.Url + "/v1/orders", "<MerchantOrder/>", new Dictionary<string, string> { { "intuit_tid", "t1" } }));
            // Each record is cut before " nonce=", so nonce and tid do not enter the comparison.
            Assert.Equal(new[] { "PUT /v1/orders/7 application/xml <MerchantOrder/>", "POST /v1/orders application/xml <MerchantOrder/>", "POST /v1/orders text/xml <MerchantOrder/>" },
                server.Requests.Select(r => r.Substring(0, r.IndexOf(" nonce="))));
        }
    }

    public class EnvConfigTests : IDisposable
    {
        /// <summary>
        /// Clears the file override and resets, so later tests start from the default configuration
        /// file.
        /// </summary>
        public void Dispose()
        {
            EnvConfig.FilenameInternal = null;
            EnvConfig.Reset();
        }

        [Fact]
        public void Current_GivesEachOperationsUriFromTheEnvironmentsFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<OnBoardingServiceEnvironmentConfig><Current>Local</Current><OnBoardingServiceEnvironments>" +
                "<OnBoardingServiceEnvironment Name='Local'><OnBoardingServiceBase>http://127.0.0.1:8081</OnBoardingServiceBase>" +
                "<PAAFServiceBase>http://127.0.0.1:8082</PAAFServiceBase></OnBoardingServiceEnvironment></OnBoardingServiceEnvironments></OnBoardingServiceEnvironmentConfig>");
            // Each change follows the same order: set the file, then Reset, then read Current.
            EnvConfig.FilenameInternal = file;
            EnvConfig.Reset();

            Assert.Equal("Local", EnvConfig.Current.ConfigurationName);
            Assert.False(EnvConfig.Current.IsProduction);
            // There is one URI per SyncService value, in declaration order. The first five sit on
            // OnBoardingServiceBase under /v1/accounts or /v1/orders; the last two sit on
            // PAAFServiceBase under /paaf/v1.
            Assert.Equal(new[] { "http://127.0.0.1:8081/v1/accounts", "http://127.0.0.1:8081/v1/orders", "http://127.0.0.1:8081/v1/orders",
                "http://127.0.0.1:8081/v1/orders", "http://127.0.0.1:8081/v1/accounts", "http://127.0.0.1:8082/paaf/v1/autologin", "http://127.0.0.1:8082/paaf/v1/recoverlogin" },
                ((SyncService[])Enum.GetValues(typeof(SyncService))).Select(s => EnvConfig.Current[s].ToString()));
            File.Delete(file);

            // The shipped file selects the built-in production environment.
            EnvConfig.FilenameInternal = Path.Combine(Path.GetDirectoryName(typeof(EnvConfig).Assembly.Location), "OnBoardingServiceEnvironments.xml");
            EnvConfig.Reset();
            Assert.True(EnvConfig.Current.IsProduction);
            Assert.Equal(OnBoardingServiceEnvironment.OnBoardingServiceBaseDefault + "/v1/orders", EnvConfig.Current[SyncService.CreateOrder].ToString());
        }
    }

    public class CdmSerializationTests
    {
        [Fact]
        public void MerchantParameter_WritesTheIdSetAfterThePageMembers()
        {
            // Only two members are set. The rest stay null and XmlSerializer leaves them out,
            // which is why exactly two elements appear.
            var parameter = new global::OnBoardingServiceAccess.CDM.MerchantParameter { StartPageNumber = "1", ObjectIdSet = new List<string> { "7" } };
            var writer = new StringWriter();
            new System.Xml.Serialization.XmlSerializer(parameter.GetType()).Serialize(writer, parameter);

            var root = System.Xml.Linq.XElement.Parse(writer.ToString());
            // ObjectIdSet follows the page member, and each list entry is written as an Id
            // element.
            Assert.Equal(new[] { "StartPageNumber", "ObjectIdSet" }, root.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("7", root.Element("ObjectIdSet").Element("Id").Value);
        }
    }
}
