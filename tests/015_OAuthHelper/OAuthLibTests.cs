/*
 * Tests the OAuth helper library against an in-process OAuth 1.0a server. OAuthServer listens on a
 * free loopback port, rebuilds the signature base string from the query, form body and
 * Authorization header, and compares its HMAC-SHA1 with the signature sent. It issues request and
 * access tokens and records each accepted data call in Accepted. UseServer points the library's
 * Settings at that server and registers the access token's secret. The tests then check signed
 * headers and URIs, the token exchange with a verifier, and fetching a dynamic consumer key.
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
using OAuthHelper;
using OAuthHelper.Properties;
using Xunit;

namespace Tests.OAuth
{
    /// <summary>An OAuth 1.0a server on 127.0.0.1 that checks HMAC-SHA1 signatures and hands out tokens.</summary>
    public sealed class OAuthServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        public readonly List<string> Accepted = new List<string>();
        /// <summary>
        /// Token secrets keyed by token; the empty token maps to an empty secret, so requests
        /// signed without a token can be verified.
        /// </summary>
        public Dictionary<string, string> Secrets = new Dictionary<string, string> { { "", "" } };

        public OAuthServer()
        {
            // A TcpListener on port 0 picks a free port, which is released at once so HttpListener
            // can bind it.
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            // A background thread, so a Serve loop blocked in GetContext does not keep the test
            // process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string ConsumerSecret = "csecret";

        /// <summary>
        /// Percent-encodes the UTF-8 bytes, keeping only letters, digits and -._~ and using
        /// uppercase hex, so a space becomes %20 and ü becomes %C3%BC.
        /// </summary>
        private static string Enc(string s) => string.Concat(Encoding.UTF8.GetBytes(s).Select(b =>
            (b >= 'a' && b <= 'z') || (b >= 'A' && b <= 'Z') || (b >= '0' && b <= '9') || "-._~".IndexOf((char)b) >= 0 ? ((char)b).ToString() : "%" + b.ToString("X2")));

        /// <summary>
        /// Splits on sep, unescapes keys and values and strips quotes around values, so it parses
        /// both a query string and the header's key="value" list; a bare key gets an empty value.
        /// </summary>
        private static List<KeyValuePair<string, string>> Pairs(string s, char sep) => s.Split(new[] { sep }, StringSplitOptions.RemoveEmptyEntries)
            .Select(p => p.Trim().Split(new[] { '=' }, 2)).Select(a => new KeyValuePair<string, string>(Uri.UnescapeDataString(a[0]), Uri.UnescapeDataString(a.Length > 1 ? a[1].Trim('"') : ""))).ToList();

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // Close makes GetContext throw, which ends the loop.
                try { ctx = listener.GetContext(); } catch { return; }
                var req = ctx.Request;
                string body = new StreamReader(req.InputStream).ReadToEnd();
                var ps = Pairs(req.Url.Query.TrimStart('?'), '&').Concat(Pairs(body, '&')).ToList();
                string auth = req.Headers["Authorization"];
                // Substring(6) drops the leading "OAuth " scheme word before the comma-separated
                // parameters.
                if (auth != null) ps.AddRange(Pairs(auth.Substring(6), ','));
                var d = ps.ToDictionary(p => p.Key, p => p.Value);
                string token = d.ContainsKey("oauth_token") ? d["oauth_token"] : "";
                // The base string is the method, the encoded scheme, authority and path, and the
                // encoded, ordinally sorted list of encoded pairs without the signature; x=a b
                // from the query enters as x=a%20b.
                string baseString = req.HttpMethod + "&" + Enc("http://" + req.Url.Authority + req.Url.AbsolutePath) + "&" +
                    Enc(string.Join("&", ps.Where(p => p.Key != "oauth_signature").Select(p => Enc(p.Key) + "=" + Enc(p.Value)).OrderBy(x => x, StringComparer.Ordinal)));
                string expected;
                // The key is the encoded consumer secret, an ampersand and the encoded token
                // secret; an unknown token gets the secret "?", so its signature cannot match.
                using (var h = new HMACSHA1(Encoding.ASCII.GetBytes(Enc(ConsumerSecret) + "&" + Enc(Secrets.ContainsKey(token) ? Secrets[token] : "?"))))
                    expected = Convert.ToBase64String(h.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
                string reply = "";
                // create_consumer is answered before any signature check.
                if (req.Url.AbsolutePath.EndsWith("create_consumer")) reply = "oauth_token_secret=dynsecret&oauth_token=dynkey";
                else if (!d.ContainsKey("oauth_signature") || d["oauth_signature"] != expected) ctx.Response.StatusCode = 401;
                else if (req.Url.AbsolutePath.EndsWith("request_token")) { Secrets["rt"] = "rtsecret"; reply = "oauth_token=rt&oauth_token_secret=rtsecret"; }
                else if (req.Url.AbsolutePath.EndsWith("access_token") && d["oauth_verifier"] == "v123") reply = "oauth_token=at&oauth_token_secret=atsecret";
                else Accepted.Add(req.HttpMethod + " " + req.Url.AbsolutePath);
                byte[] b = Encoding.UTF8.GetBytes(reply);
                ctx.Response.OutputStream.Write(b, 0, b.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() { listener.Close(); }
    }

    public class OAuthLibTests
    {
        private static void UseServer(OAuthServer server, string accessToken, string accessSecret)
        {
            Settings.Default.CONSUMER_KEY = "ckey";
            Settings.Default.CONSUMER_SECRET = server.ConsumerSecret;
            Settings.Default.ACCESS_TOKEN = accessToken;
            Settings.Default.ACCESS_TOKEN_SECRET = accessSecret;
            Settings.Default.URL_REQUEST_TOKEN = server.Url + "oauth/v1/get_request_token";
            Settings.Default.URL_ACCESS_TOKEN = server.Url + "oauth/v1/get_access_token";
            Settings.Default.URL_DYNAMIC_KEY = server.Url + "oauth/v1/create_consumer?appToken=";
            // Registers the secret so the server can verify requests signed with this token.
            server.Secrets[accessToken] = accessSecret;
        }

        [Fact]
        public void SignedHeaderAndSignedUriAreAcceptedByTheServer()
        {
            using (var server = new OAuthServer())
            {
                UseServer(server, "at", "atsecret");
                var lib = new OAuthLib();
                // The space in the query checks that client and server encode it the same way when
                // signing.
                string url = server.Url + "v1/data?x=a b";
                var post = (HttpWebRequest)WebRequest.Create(url);
                post.Method = "POST";
                post.ContentLength = 0;
                post.Headers.Add("Authorization", lib.GetOAuthHeader(OAuthEnvironment.Production, url));
                post.GetResponse().Close();
                // The URI carries the OAuth parameters in its query and is sent as a GET.
                WebRequest.Create(lib.GetOAuthUriWithQueryParams(OAuthEnvironment.Production, url)).GetResponse().Close();
                Assert.Equal(new[] { "POST /v1/data", "GET /v1/data" }, server.Accepted);

                // The server still holds atsecret, so a signature made with "wrong" gets 401,
                // which HttpWebRequest raises as WebException.
                Settings.Default.ACCESS_TOKEN_SECRET = "wrong";
                post = (HttpWebRequest)WebRequest.Create(url);
                post.Method = "POST";
                post.ContentLength = 0;
                post.Headers.Add("Authorization", lib.GetOAuthHeader(OAuthEnvironment.Production, url));
                Assert.Throws<WebException>(() => post.GetResponse());
            }
        }

        [Fact]
        public void RequestTokenIsExchangedWithTheVerifierForAnAccessToken()
        {
            using (var server = new OAuthServer())
            {
                // An empty token and secret: the request-token call is verified under the empty
                // token's empty secret.
                UseServer(server, "", "");
                DevDefined.OAuth.Framework.IToken requestToken;
                var session = OAuthUtils.GetRequestToken(OAuthEnvironment.Production, out requestToken);
                Assert.Equal("rt", requestToken.Token);
                var access = OAuthUtils.GetAccessToken(session, requestToken, "v123");
                Assert.Equal("at", access.Token);
                Assert.Equal("atsecret", access.TokenSecret);
                // An empty verifier gets an empty 200 reply from the server, and GetAccessToken
                // throws exactly Exception.
                Assert.Throws<Exception>(() => OAuthUtils.GetAccessToken(session, requestToken, ""));
            }
        }

        [Fact]
        public void DynamicConsumerKeyIsFetchedAndDisposeClearsTheSettings()
        {
            using (var server = new OAuthServer())
            {
                UseServer(server, "at", "atsecret");
                OAuthUtils.GetDynamicConsumerKeyAndSecret(OAuthEnvironment.Production, "parent");
                Assert.Equal("dynkey", Settings.Default.CONSUMER_KEY);
                Assert.Equal("dynsecret", Settings.Default.CONSUMER_SECRET);
                new OAuthLib().DisposeOAuthSettings();
                // The concatenation is empty only when all four settings are empty.
                Assert.Equal("", Settings.Default.CONSUMER_KEY + Settings.Default.ACCESS_TOKEN + Settings.Default.ACCESS_TOKEN_SECRET + Settings.Default.VERIFIER_CODE);
            }
        }
    }
}
