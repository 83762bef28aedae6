/*
 * Runs the on-boarding consumer against an HTTP server on the loopback address that records each
 * request line and answers through a per-test Reply delegate. Each test's constructor clears the
 * consumer's cached static instance by reflection. It then writes a host settings file pointing
 * every service URL at that server and points QBHOST_INI and QBIDENTITY_TOKEN_FILE into the test
 * folder; Dispose restores both variables and deletes the folder. SignIn writes the token file
 * before asking for the instance. The tests check request paths and queries, how replies are
 * parsed, and what each call returns on 404 and on other error statuses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using OnBoardingServiceAccess.CDM;
using OnBoardingServiceAccess.Consumer;
using Xunit;

namespace Tests.OnBoardingServiceAccessConsumer
{
    /// <summary>The on-boarding and PAAF services on 127.0.0.1: records each request and answers through Reply.</summary>
    public sealed class OnBoardingServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        public readonly List<string> Requests = new List<string>();
        /// <summary>
        /// Must be set before the consumer makes a request; Serve calls it on its own thread with
        /// the method, the path without the query, and the body, and sends back the status and the
        /// string as UTF-8.
        /// </summary>
        public Func<string, string, string, Tuple<int, string>> Reply; // (method, path, body) -> (status, XML)

        public OnBoardingServer()
        {
            // Binding a TcpListener to port 0 makes the OS pick a free port; it is read and
            // released so the HttpListener can use it.
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // Once Dispose closes the listener, GetContext throws and the catch ends the
                // serving thread.
                try { ctx = listener.GetContext(); } catch { return; }
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                // The recorded line keeps the query and unescapes it, so tests can compare plain
                // text such as "GET /paaf/v1/recommend?featureName=UpgradePath".
                lock (Requests) Requests.Add(ctx.Request.HttpMethod + " " + Uri.UnescapeDataString(ctx.Request.Url.PathAndQuery));
                // Only AbsolutePath is passed, so Reply delegates route on the path alone, e.g.
                // "/v1/orders/ORD-7".
                var r = Reply(ctx.Request.HttpMethod, ctx.Request.Url.AbsolutePath, body);
                ctx.Response.StatusCode = r.Item1;
                byte[] b = Encoding.UTF8.GetBytes(r.Item2);
                ctx.Response.OutputStream.Write(b, 0, b.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() { listener.Close(); }
    }

    public class ConsumerTests : IDisposable
    {
        /// <summary>
        /// The namespace of the order and account XML; the order handler in the create/update test
        /// answers 400 to a root element outside it.
        /// </summary>
        private const string Psd = "http://www.intuit.com/psd/cdm/v1";
        private readonly string dir = Path.Combine(Path.GetTempPath(), "onboarding_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Both variables are saved here so Dispose can put them back after the constructor
        /// overwrites them.
        /// </summary>
        private readonly string oldIni = Environment.GetEnvironmentVariable("QBHOST_INI");
        private readonly string oldTokens = Environment.GetEnvironmentVariable("QBIDENTITY_TOKEN_FILE");
        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets its own server, folder and
        /// request list.
        /// </summary>
        private readonly OnBoardingServer server = new OnBoardingServer();

        public ConsumerTests()
        {
            // A fresh process: no client built yet. The host's settings point the services at the local server.
            typeof(OnBoardingServiceAccessConsumerImpl).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Directory.CreateDirectory(dir);
            // Create, update and find-by-id orders share the /v1/orders base; the tests show the
            // consumer appends the order id to the path for PUT and find.
            File.WriteAllText(Path.Combine(dir, "host.ini"), "[SBSSettings]\n" +
                "OnBoardingService.FindAccountsURL=" + server.Url + "/v1/accounts\n" +
                "OnBoardingService.CreateOrderURL=" + server.Url + "/v1/orders\n" +
                "OnBoardingService.UpdateOrderURL=" + server.Url + "/v1/orders\n" +
                "OnBoardingService.FindOrderByIdURL=" + server.Url + "/v1/orders\n" +
                "OnBoardingService.FindAccountByIdURL=" + server.Url + "/v1/accounts\n" +
                "PAAFService.GetAutoLoginURL=" + server.Url + "/paaf/v1/autologin\n" +
                "PAAFService.RecoverAutoLoginURL=" + server.Url + "/paaf/v1/recoverlogin\n" +
                "PAAFService.RecommendPAAFServiceURL=" + server.Url + "/paaf/v1/recommend\n");
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(dir, "host.ini"));
            Environment.SetEnvironmentVariable("QBIDENTITY_TOKEN_FILE", Path.Combine(dir, "tokens"));
        }

        public void Dispose()
        {
            server.Dispose();
            Environment.SetEnvironmentVariable("QBHOST_INI", oldIni);
            Environment.SetEnvironmentVariable("QBIDENTITY_TOKEN_FILE", oldTokens);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The User value iam-42 written here reappears in the request queries as globalauth_id and
        /// as the autologin emailAddress.
        /// </summary>
        private IOnBoardingServiceAccessConsumer SignIn()
        {
            File.WriteAllText(Path.Combine(dir, "tokens"), "User=iam-42\nConsumerKey=ck\nConsumerKeySecret=cs\nAccessKey=ak\nAccessKeySecret=as\n");
            return OnBoardingServiceAccessConsumerImpl.GetInstance();
        }

        /// <summary>
        /// One master account with three sub-accounts of differing status; the parsed list must
        /// keep this document order.
        /// </summary>
        private const string MasterAccountXml = "<MasterAccount xmlns='" + Psd + "'><Id>MA-1</Id>" +
            "<CreditCard><ServiceType>CreditCard</ServiceType><AccountNumber>4000</AccountNumber><Status>SUBSCRIBED</Status></CreditCard>" +
            "<Check><ServiceType>Check</ServiceType><AccountNumber>5000</AccountNumber><Status>PENDING</Status></Check>" +
            "<IPN><ServiceType>IPN</ServiceType><AccountNumber>6000</AccountNumber><Status>DENIED</Status></IPN></MasterAccount>";

        /// <summary>
        /// Wraps a value as the single "result" name-value pair of a PAAF reply; the PAAF calls are
        /// checked to return or interpret that value.
        /// </summary>
        private static string Paaf(string value)
        {
            return "<ns2:PAAFResponse xmlns:ns2='http://www.intuit.com/sb/PAAF/v1'><ns2:nameValuePairs><ns2:NameValuePair>" +
                "<ns2:name>result</ns2:name><ns2:value>" + value + "</ns2:value></ns2:NameValuePair></ns2:nameValuePairs></ns2:PAAFResponse>";
        }

        [Fact]
        public void GetInstance_WithoutTokens_SignInIsCancelledAndGivesNull()
        {
            // With no token file the first call gives null, and after SignIn writes the file a
            // second call gives an instance, so the null result is not kept.
            Assert.Null(OnBoardingServiceAccessConsumerImpl.GetInstance());
            Assert.NotNull(SignIn());
        }

        [Fact]
        public void FindAccounts_GivesMasterAccountWithSubAccounts_AndEmptyListOn404()
        {
            server.Reply = (m, p, b) => Tuple.Create(200, MasterAccountXml);
            var accounts = SignIn().findAccounts();

            var master = Assert.Single(accounts);
            Assert.Equal("MA-1", master.Id);
            Assert.Equal(new[] { "CreditCard 4000 SUBSCRIBED", "Check 5000 PENDING", "IPN 6000 DENIED" },
                master.SubscriptionService.Select(s => s.ServiceType + " " + s.AccountNumber + " " + s.Status));
            // The transaction id differs on each call, so only the prefix up to it is compared.
            Assert.StartsWith("GET /v1/accounts?globalauth_id=iam-42&intuit_tid=", server.Requests[0]);

            // A 404 gives an empty list, not null.
            server.Reply = (m, p, b) => Tuple.Create(404, "");
            Assert.Empty(SignIn().findAccounts());
        }

        [Fact]
        public void CreateAndUpdateMerchantOrder_SendTheOrderXmlAndReadTheReply()
        {
            // The service stores the order it gets, gives it an id and a status, and answers with it.
            server.Reply = (m, p, b) =>
            {
                // The handler parses the posted body, so this only answers 200 when the consumer
                // sent a MerchantOrder root in the Psd namespace.
                var order = XDocument.Parse(b).Root;
                if (order.Name != XName.Get("MerchantOrder", Psd)) return Tuple.Create(400, "");
                // POST gets InReview and any other method Approved, so the status shows which call
                // produced the reply.
                order.Add(new XElement(XName.Get("Id", Psd), "ORD-1"), new XElement(XName.Get("Status", Psd), m == "POST" ? "InReview" : "Approved"));
                return Tuple.Create(200, order.ToString());
            };
            var consumer = SignIn();
            var sent = new MerchantOrder
            {
                RealmId = "123",
                AttachUserType = AttachUserType.Upgrador, AttachUserTypeSpecified = true,
                BusinessInfo = new BusinessInfo
                {
                    LegalName = "Acme LLC",
                    BusinessAddress = new PhysicalAddress { City = "Tucson" },
                    BusinessOwner = new List<BusinessOwner> { new BusinessOwner { FirstName = "Ann", DOB = "1970-01-02" } }
                },
                DepositAccount = new DepositAccount { RoutingNumber = "011000015", AccountNumber = "987" }
            };

            MerchantOrder created = consumer.CreateMerchantOrder(sent);
            // Every field set on the sent order comes back from the reply XML, covering both
            // serialization and parsing of nested objects and the enum.
            Assert.Equal(new[] { "ORD-1", "123", "Upgrador", "InReview", "Acme LLC", "Tucson", "Ann", "1970-01-02", "011000015", "987" },
                new[] { created.Id, created.RealmId, created.AttachUserType.ToString(), created.Status.ToString(), created.BusinessInfo.LegalName,
                    created.BusinessInfo.BusinessAddress.City, created.BusinessInfo.BusinessOwner[0].FirstName, created.BusinessInfo.BusinessOwner[0].DOB,
                    created.DepositAccount.RoutingNumber, created.DepositAccount.AccountNumber });

            MerchantOrder updated = consumer.UpdateMerchantOrder(created);
            Assert.Equal(DecisionEnum.Approved, updated.Status);
            // Create posts to the collection path; update puts to the path ending in the created
            // order's id.
            Assert.Equal(new[] { "POST /v1/orders", "PUT /v1/orders/ORD-1" }, server.Requests);

            // With a 500 both create and update return null.
            server.Reply = (m, p, b) => Tuple.Create(500, "");
            Assert.Null(consumer.CreateMerchantOrder(sent));
            Assert.Null(consumer.UpdateMerchantOrder(created));
        }

        [Fact]
        public void FindOrderAndAccountById_ReadTheRecord_EmptyOn404_NullOnOtherErrors()
        {
            // Routes by path: ORD-7 and MA-1 get records, paths ending in /gone get 404, and
            // everything else, such as "broken", gets 500.
            server.Reply = (m, p, b) => p == "/v1/orders/ORD-7"
                ? Tuple.Create(200, "<MerchantOrder xmlns='" + Psd + "'><Id>ORD-7</Id><Status>Boarded</Status><AttachUserType>New</AttachUserType></MerchantOrder>")
                : p == "/v1/accounts/MA-1" ? Tuple.Create(200, MasterAccountXml)
                : p.EndsWith("/gone") ? Tuple.Create(404, "") : Tuple.Create(500, "");
            var consumer = SignIn();

            MerchantOrder order = consumer.FindOrderById("ORD-7");
            Assert.Equal("ORD-7 Boarded New", order.Id + " " + order.Status + " " + order.AttachUserType);
            MasterAccount account = consumer.FindAccountById("MA-1");
            Assert.Equal("MA-1", account.Id);
            Assert.Equal("4000", account.SubscriptionService[0].AccountNumber);

            // A 404 gives an object with a null Id, while the 500 cases below give null itself.
            Assert.Null(consumer.FindOrderById("gone").Id);
            Assert.Null(consumer.FindAccountById("gone").Id);
            Assert.Null(consumer.FindOrderById("broken"));
            Assert.Null(consumer.FindAccountById("broken"));
        }

        [Fact]
        public void AutoLoginAndRecommend_ReadThePaafReply()
        {
            server.Reply = (m, p, b) => p.EndsWith("/autologin") ? Tuple.Create(200, Paaf("AL-TOKEN"))
                : p.EndsWith("/recoverlogin") ? Tuple.Create(200, Paaf("RL-TOKEN"))
                : p.EndsWith("/recommend") ? Tuple.Create(200, Paaf("True")) : Tuple.Create(500, "");
            var consumer = SignIn();

            Assert.Equal("AL-TOKEN", consumer.GetAutoLogin("123"));
            Assert.Equal("RL-TOKEN", consumer.RecoverAutoLogin("123"));
            Assert.True(consumer.Recommend("123", "a@b.example"));
            // Autologin and recover send the signed-in user id as emailAddress; Recommend sends
            // featureName UpgradePath and the email it was given.
            Assert.Equal(new[] { "GET /paaf/v1/autologin?realmId=123&emailAddress=iam-42", "GET /paaf/v1/recoverlogin?realmId=123&emailAddress=iam-42",
                "GET /paaf/v1/recommend?featureName=UpgradePath&realmId=123&emailAddress=a@b.example" }, server.Requests);

            // With "no" as the result, Recommend is false, and autologin now gets 500, so it
            // returns null.
            server.Reply = (m, p, b) => p.EndsWith("/recommend") ? Tuple.Create(200, Paaf("no")) : Tuple.Create(500, "");
            Assert.False(consumer.Recommend(null, null));
            Assert.Null(consumer.GetAutoLogin("123"));
            // Index 3 follows the three requests made earlier in this test; with null realm and
            // email, both parameters are left out of the query.
            Assert.Equal("GET /paaf/v1/recommend?featureName=UpgradePath", server.Requests[3]);
        }
    }
}
