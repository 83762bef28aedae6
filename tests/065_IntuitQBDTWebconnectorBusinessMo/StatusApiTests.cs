/*
 * Checks that getAppStatus reads its status endpoint from a JSON config served at the IDNUrl
 * address and posts each realm's request there. An HttpListener on a free loopback port serves
 * /config.json, which points the endpoint back at the same listener's /status path. For each
 * status post, the listener records the Authorization header and body, then answers 200 for realm
 * r1 and 404 for any other realm. The calls run in a separate AppDomain built with a config file
 * naming the listener, and realms and results cross between domains through data slots.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Intuit.QBDT.Webconnector.BusinessModel.Core.APIHelper;
using Xunit;

namespace Tests.WebconnectorBusinessModelCore
{
    public class StatusApiTests
    {
        // The status API endpoint comes from the cloud config at the appSettings "IDNUrl", read once per
        // AppDomain, so the calls run in a domain whose config file names the local server.
        static void CallStatusApi()
        {
            var domain = AppDomain.CurrentDomain;
            var headers = new Dictionary<string, string> { { "Authorization", "Bearer tok-1" }, { "intuit_realmid", "r1" } };
            var results = new List<string>();
            // The realms array is put in the domain's data slot by the test before DoCallBack,
            // because a static callback running in the other domain cannot capture the test's
            // locals.
            foreach (string realm in (string[])domain.GetData("realms"))
            {
                var result = WebConnectorAPIs.getAppStatus(realm, headers, new[] { "a1", "a2" });
                // Each result becomes the numeric status code, a bar, then the body, so an unknown
                // realm reads "404|{...}".
                results.Add((int)result.Item1 + "|" + result.Item2);
            }
            // The parent domain reads this slot after DoCallBack returns.
            domain.SetData("results", results.ToArray());
        }

        [Fact]
        public void GetAppStatusPostsToTheConfiguredStatusApi()
        {
            // HttpListener needs a concrete port in its prefix, so FreePort has the OS pick one
            // first.
            int port = FreePort();
            string baseUrl = $"http://127.0.0.1:{port}/";
            var posted = new List<string>();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(baseUrl);
                listener.Start();
                // The loop serves one request per GetContext until listener.Stop in the finally
                // block makes GetContext throw, which the empty catch turns into the end of the
                // task.
                Task server = Task.Run(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var ctx = listener.GetContext();
                            string reply;
                            if (ctx.Request.Url.AbsolutePath == "/config.json")
                            {
                                // The served config sends status posts back to this listener under
                                // /status, with a request timeout of 5000.
                                reply = "{\"StatusAPIEndpoint\":\"" + baseUrl + "status\",\"WebRequestTimeout\":\"5000\"}";
                            }
                            else
                            {
                                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                                // Each post that reaches the server is logged as header plus body,
                                // so the test can see that the empty realm never sent a request.
                                lock (posted) posted.Add(ctx.Request.Headers["Authorization"] + " " + body);
                                // Only a body containing the quoted realm "r1" counts as known, so
                                // realm r9 gets the 404 error body.
                                bool known = body.Contains("\"r1\"");
                                ctx.Response.StatusCode = known ? 200 : 404;
                                reply = known ? "[{\"AppId\":\"a1\",\"Status\":\"Connected\"}]" : "{\"error\":\"unknown realm\"}";
                            }
                            byte[] bytes = Encoding.UTF8.GetBytes(reply);
                            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                            // Closing the response ends the exchange; until then the client keeps
                            // waiting for its reply.
                            ctx.Response.Close();
                        }
                    }
                    catch (Exception) { } // listener stopped
                });

                string folder = ConfigurationManagerTests.NewFolder();
                string config = Path.Combine(folder, "status.config");
                // The child domain's config names the listener's /config.json under IDNUrl, and
                // the library takes its status endpoint from there.
                File.WriteAllText(config, "<configuration><appSettings><add key=\"IDNUrl\" value=\"" + baseUrl
                                           + "config.json\" /></appSettings></configuration>");
                var setup = new AppDomainSetup
                {
                    ApplicationBase = Path.GetDirectoryName(typeof(StatusApiTests).Assembly.Location),
                    ConfigurationFile = config
                };
                AppDomain domain = AppDomain.CreateDomain("StatusApi", null, setup);
                try
                {
                    // Three realms: one the server knows, one it rejects, and an empty one.
                    domain.SetData("realms", new[] { "r1", "r9", "" });
                    // DoCallBack blocks until the callback returns, so it runs on a task that the
                    // test waits on for at most 60 seconds.
                    var call = Task.Run(() => domain.DoCallBack(CallStatusApi));
                    Assert.True(call.Wait(TimeSpan.FromSeconds(60)));
                    var results = (string[])domain.GetData("results");

                    Assert.Equal("200|[{\"AppId\":\"a1\",\"Status\":\"Connected\"}]", results[0]);
                    Assert.Equal("404|{\"error\":\"unknown realm\"}", results[1]);
                    Assert.Equal("400|", results[2]);   // an empty realm sends nothing
                    // A count of two shows that only r1 and r9 were posted.
                    Assert.Equal(2, posted.Count);
                    Assert.Equal("Bearer tok-1 {\"RealmId\":\"r1\",\"AppId\":[\"a1\",\"a2\"]}", posted[0]);
                }
                finally
                {
                    // The domain is unloaded first; stopping the listener then ends the server
                    // task's loop.
                    AppDomain.Unload(domain);
                    listener.Stop();
                }
            }
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
