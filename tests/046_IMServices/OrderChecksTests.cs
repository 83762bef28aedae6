using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using HBServiceEngine;
using IMServices;
using Tests.HostStandIns;
using Tests.ProSeriesUtils;
using Xunit;

namespace Tests.IMServices_046
{
    // The Order Checks plug-in headless: its windows (app card, billing, confirmation) are WPF and do not load here, so
    // a step that opens one ends there with the type-load error, after the logic before it ran. The test does the web
    // page's part (AppCardProceed) and the New Credit Card dialog's (through the billing view model).
    public class OrderChecksTests
    {
        // The host's part: the service as the engine makes it, and the billing view model its windows are given.
        private class OrderChecksHost : IMServiceWrapper
        {
            /// <summary>
            /// Exposes the wrapper's billing view model so the test can read the eChecks and cards
            /// and open the card dialog that the WPF billing window would hold.
            /// </summary>
            public BillingDetailsViewModel Billing { get { return _billingDetails; } }
        }

        /// <summary>
        /// The bare token NEW is not valid JSON until Market replaces it with true or false, so
        /// this one shopper reply serves both the new-user and the existing-user paths.
        /// </summary>
        private const string Shopper = "{\"NewUser\":NEW,\"SignatureCapture\":true,\"ShippingAddress\":{\"FirstName\":\"Ann\",\"LastName\":\"Lee\","
            + "\"Address1\":\"1 Pier St\",\"City\":\"Portland\",\"State\":\"OR\",\"Zip\":\"97201\",\"Phone\":\"5035550100\"}}";

        /// <summary>
        /// Routes by path suffix, so any base path works. The summary handler echoes the posted
        /// body inside a paragraph, which lets a test read back the form that was sent. The
        /// tokenization reply is passed through as given: "ok|TOK-4242" yields the token TOK-4242,
        /// and an "ok|error: ..." reply is refused. An empty orderId makes the submit reply carry
        /// no order id.
        /// </summary>
        private static LocalServer Market(bool newUser, string orderId, string token = "ok|TOK-4242")
        {
            return new LocalServer(r =>
            {
                if (r.Path.EndsWith("xt_FindCustomer.ashx")) return LocalServer.Reply(200, "application/json", Shopper.Replace("NEW", newUser ? "true" : "false"));
                if (r.Path.EndsWith("OrderSummaryHandler.ashx")) return LocalServer.Reply(200, "text/html", "<p>summary " + r.Text + "</p>");
                if (r.Path.EndsWith("token-post-adapter")) return LocalServer.Reply(200, "text/plain", token);
                if (r.Path.EndsWith("OrderSubmitHandler.ashx")) return LocalServer.Reply(200, "application/json", "{\"orderid\":\"" + orderId + "\"}");
                return LocalServer.Reply(404, "text/plain", "");
            });
        }

        private static HostIni Host(LocalServer market)
        {
            // TrimEnd drops the server URL's trailing slash for the base entry, while the
            // tokenization entry is the full URL of the adapter route that Market answers.
            return new HostIni("[BaseURLs]", "OrderChecks=" + market.Url.TrimEnd('/'), "OrderChecks_Tokenization=" + market.Url + "token-post-adapter");
        }

        private static void ReachesItsWindow(Action step)
        {
            // Record.Exception returns null when the step completes. Null passes neither type
            // test, so a step that never reaches a window also fails, with "got " and nothing
            // after it.
            Exception e = Record.Exception(step);
            // A WPF assembly that cannot be found can surface either as a type-load error or as a
            // file-not-found error, so both are accepted.
            Assert.True(e is TypeLoadException || e is FileNotFoundException, "expected the WPF window's load error, got " + e);
        }

        private static string[] HostCalls(HostIni host)
        {
            // Each log line carries a prefix before the call text; the first test drops its first
            // 20 characters before comparing whole lines.
            return File.ReadAllLines(host.Path_("HostCalls.log"));
        }

        // The config beside the plug-in (written for the test, the shipped one put back after).
        private static void WithConfig(string xml, Action run)
        {
            // The config must sit in the folder of the IMServices assembly, because that is the
            // file the plug-in's service reads when it is built.
            string config = Path.Combine(Path.GetDirectoryName(typeof(IMServiceWrapper).Assembly.Location), "IMServicesConfig.xml");
            // The shipped text is read before anything is written, so the finally block always has
            // the original to put back.
            string shipped = File.ReadAllText(config);
            try
            {
                File.WriteAllText(config, xml);
                run();
            }
            finally
            {
                // This runs even when an assertion inside run throws, so a failing test never
                // leaves its config behind for the next one.
                File.WriteAllText(config, shipped);
            }
        }

        [Fact]
        public void EngineLoadsTheCardFromTheConfigAndRunsTheLegacyCommand()
        {
            // The engine discovers plug-ins under the HomeBase folder beside its own assembly, so
            // the test lays the IMServices assembly into a subfolder there.
            string homeBase = Path.Combine(Path.GetDirectoryName(typeof(QBServiceManager).Assembly.Location), "HomeBase");
            // UseLegacy is written in upper case here and in lower case in the next test, and both
            // take the legacy command. The &amp; in LegacyAction is XML-decoded, which is why the
            // logged command below shows a plain &.
            WithConfig("<IMServices Enable='true' UseLegacy='TRUE'><Metadata><Title>Checks</Title><Description>Order in two clicks</Description>"
                + "<Icon>/HBUI;component/Resources/Images/IMServicesIcon.png</Icon></Metadata>"
                + "<OrderChecks><LegacyAction>qbw:appcardbrowser?url=checks.example/a&amp;HideURL=y</LegacyAction></OrderChecks></IMServices>", () =>
            {
                try
                {
                    Directory.CreateDirectory(Path.Combine(homeBase, "IMServices"));
                    File.Copy(typeof(IMServiceWrapper).Assembly.Location, Path.Combine(homeBase, "IMServices", "IMServices.dll"));
                    using (var host = new HostIni())
                    {
                        QBServiceManager manager = QBServiceManager.Instance;
                        // QBServiceManager is a singleton, so whatever it loads stays for later
                        // tests until the finally block unloads it.
                        manager.LoadServices();

                        srvMetaData tile = Assert.Single(manager.GetServiceMetaData());
                        Assert.Equal("IntuitMarket", tile.serviceID);
                        Assert.Equal("SecurePlusCheck", tile.subTypeID);
                        Assert.Equal("Checks", tile.srvText4Image);
                        Assert.Equal("Order in two clicks", tile.srvTextunderImage);
                        Assert.Equal("/HBUI;component/Resources/Images/IMServicesIcon.png", tile.srvIcon);
                        Assert.Equal(APP_PRIORITY.APP_PRIORITY_7, tile.priority);

                        // Assert.Equal on the two sequences needs exactly these two host calls, in
                        // this order: the tracking event, then the legacy command.
                        Assert.Equal(SERVICE_STATUS.SERVICE_STATUS_SUCCESS, manager.GetService("IntuitMarket").Execute("SecurePlusCheck"));
                        Assert.Equal(new[] { "FeaturesBridge TrackHomebase 211 HomeBase UI: MainApp = OrderChecks, AppName = OrderChecks, Event=LegacyFlow",
                                             "FeaturesBridge StartWorksExecuteQBCommand qbw:appcardbrowser?url=checks.example/a&HideURL=y" },
                                     HostCalls(host).Select(l => l.Substring(20)));
                    }
                }
                finally
                {
                    // Services are unloaded before the folder is deleted, so the singleton keeps
                    // nothing from this test.
                    QBServiceManager.Instance.UnloadServices();
                    Directory.Delete(homeBase, true);
                }
            });
        }

        [Fact]
        public void ConfigDecidesTheCardAndTheDefaultsStandForWhatItLacks()
        {
            using (var host = new HostIni())
            {
                // Assert.Empty on a null list would throw, so this passes only if Init calls back
                // with an empty list when the config disables the service.
                WithConfig("<IMServices Enable='False'/>", () => Assert.Empty(Tiles(new ServiceCreator().CreateService())));

                // no Description: the title is read, the rest keep their defaults, the default command with plain '&'
                WithConfig("<IMServices UseLegacy='true'><Metadata><Title>Checks</Title></Metadata></IMServices>", () =>
                {
                    IQBService service = new ServiceCreator().CreateService();
                    srvMetaData tile = Assert.Single(Tiles(service));
                    Assert.Equal("Checks", tile.srvText4Image);
                    Assert.Equal("Guaranteed to work with FenriVex", tile.srvTextunderImage);
                    // With no BaseURLs section in this ini, the command that is run is the
                    // built-in default, ending in the size and offset arguments checked below.
                    service.Execute("SecurePlusCheck");
                    Assert.EndsWith("StartWorksExecuteQBCommand qbw:appcardbrowser?url=www.market.example/HOMEC&HideURL=y&unique=y&Height=220&Width=340&XOffset=10&YOffset=10",
                                    HostCalls(host).Last());
                });
            }
        }

        private static System.Collections.Generic.List<srvMetaData> Tiles(IQBService service)
        {
            System.Collections.Generic.List<srvMetaData> tiles = null;
            // The list is captured only if Init calls the callback before it returns; otherwise
            // Tiles returns null.
            service.Init(list => tiles = list.ToList());
            return tiles;
        }

        [Fact]
        public void ExistingUserIsSentToTheLegacyCommand()
        {
            using (LocalServer market = Market(false, ""))
            using (HostIni host = Host(market))
            {
                // NewUser is false in the shopper reply, so Execute completes with no window,
                // sends the shopper to the legacy command and tracks the existing-user event.
                Assert.Equal(SERVICE_STATUS.SERVICE_STATUS_SUCCESS, new OrderChecksHost().Execute("SecurePlusCheck"));
                Assert.Contains(HostCalls(host), l => l.EndsWith("Event=Existing User - LegacyFlow"));
                Assert.Contains(HostCalls(host), l => l.Contains("StartWorksExecuteQBCommand qbw:appcardbrowser?url=www.market.example/HOMEC&HideURL=y"));
            }
        }

        [Fact]
        public void NewUsersOrderIsTokenizedPostedAndConfirmed()
        {
            using (LocalServer market = Market(true, "OC-1001"))
            using (HostIni host = Host(market))
            {
                var service = new OrderChecksHost();
                // A new user gets the app card, so Execute stops at its window load, after the
                // logic before it has run.
                ReachesItsWindow(() => service.Execute("SecurePlusCheck"));                 // the app card
                // The first string holds key:value session fields and the second holds
                // pipe-separated bank fields. The JSON checks below show where they land:
                // 021000021 becomes echeck_routingNo and the fourth field becomes ship_to_email.
                ReachesItsWindow(() => service.AppCardProceed("IntuitMarket:SecurePlusCheck", "shopperid:S-77|sessionid:X-9|imprintid:IMP-3",
                    "Harbour Bank|021000021|000123456789|ann@example.com|CHECK-11"));          // the billing window

                // Proceeding builds exactly one eCheck from the bank string and selects it, which
                // is the state the billing window would have opened on.
                ECheck echeck = Assert.Single(service.Billing.BillingDetails.EChecks);
                Assert.Same(echeck, service.Billing.SelectedECheck);
                Assert.Equal("Harbour Bank", echeck.BankName);

                NewCreditCardViewModel dialog = service.Billing.CreateNewCreditCardViewModel();   // the New Credit Card dialog
                // Local validation is forced to pass, so the command goes on to post the card to
                // the tokenization adapter.
                dialog.LocalValidateCreditCard += (s, e) => e.ValidationStatus = true;
                dialog.NewCreditCard.CardNumber = "4111111111111111";
                dialog.NewCreditCard.Type = "VISA";
                dialog.AddNewCreditCardCommand.Execute(null);
                // The selected card holds the token from the "ok|TOK-4242" reply, not the card
                // number that was typed.
                Assert.Equal("TOK-4242", service.Billing.SelectedCreditCard.TokenizedCreditCardNumber);
                // Single also proves that adding one card made exactly one tokenization request.
                string cardPost = market.Requests.Single(r => r.Path.EndsWith("token-post-adapter")).Text;
                Assert.Contains("cc_type=VISA&_cc_number=4111111111111111&", cardPost);
                Assert.EndsWith("&shopper_id=S-77&imsessionid=X-9", cardPost);

                // The order data joins the session ids, the eCheck, the card token and the
                // shipping address taken from the shopper reply.
                string json = service.AppCardGetQBData("");
                Assert.Contains("\"shopperId\":\"S-77\"", json);
                Assert.Contains("\"sessionId\":\"X-9\"", json);
                Assert.Contains("\"echeck_routingNo\":\"021000021\"", json);
                Assert.Contains("\"cc_Number\":\"TOK-4242\"", json);
                Assert.Contains("\"ship_to_city\":\"Portland\"", json);
                Assert.Contains("\"ship_to_email\":\"ann@example.com\"", json);

                // The submit reply carries OC-1001, so the order counts as placed before the
                // confirmation window fails to load.
                ReachesItsWindow(service.PlaceOrder);                                        // the confirmation
                string order = market.Requests.Single(r => r.Path.EndsWith("OrderSubmitHandler.ashx")).Text;
                // The posted order uses single-quoted keys, and it carries the token rather than
                // the typed card number.
                Assert.Contains("'cc_Number':'TOK-4242'", order);
                Assert.Contains("'pymtMethod':'creditcard'", order);                        // the card added last is the payment
                Assert.Contains("'delayorder':'FALSE'", order);

                // Unlike the failed-order test, TryAgain here throws no window error.
                service.TryAgain();                                                          // placed: no second order
                Assert.Contains(HostCalls(host), l => l.EndsWith("Event=PlaceOrder"));
            }
        }

        // An HTTP/1.0 server (it closes each connection after its reply): a reply the plug-in left open would keep one of
        // the two connections to it, and the third request would wait 100 s.
        [Fact]
        public void TwoCardsThenOrdersDoNotWaitForAConnection()
        {
            // Port 0 lets the system choose a free loopback port, read back from LocalEndpoint.
            // The thread serves one connection at a time and disposes each client after its reply,
            // so a request the plug-in holds open stalls the requests behind it.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            int port = ((IPEndPoint)server.LocalEndpoint).Port, orders = 0;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = server.AcceptTcpClient())
                        {
                            StreamReader r = new StreamReader(client.GetStream());
                            // The path is the second space-separated token of the request line;
                            // the header loop on the next line stops at the blank line that ends
                            // the headers.
                            string path = r.ReadLine().Split(' ')[1], line;
                            int length = 0;
                            while ((line = r.ReadLine()) != "") if (line.StartsWith("Content-Length:")) length = int.Parse(line.Substring(15));
                            // Read can return fewer characters than asked for, so the loop
                            // subtracts each count until the body is consumed. For
                            // "Content-Length: 42", Substring(15) gives " 42", and int.Parse
                            // accepts the leading space.
                            for (char[] body = new char[length]; length > 0; ) length -= r.Read(body, 0, length);
                            if (path.Contains("OrderSubmitHandler")) orders++;
                            // Only the tokenization route gets a token. Every other route, the
                            // order submit included, gets a reply with no order id, so each
                            // PlaceOrder posts a new order.
                            string text = path.Contains("token-post-adapter") ? "ok|TOK-1" : "{\"NewUser\":true}";
                            // Content-Length is the string length, which equals the byte count
                            // because the reply text is ASCII.
                            byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + text.Length + "\r\n\r\n" + text);
                            client.GetStream().Write(reply, 0, reply.Length);
                        }
                    }
                }
                catch (SocketException) { }
            }) { IsBackground = true }.Start();
            using (new HostIni("[BaseURLs]", "OrderChecks=http://127.0.0.1:" + port, "OrderChecks_Tokenization=http://127.0.0.1:" + port + "/token-post-adapter"))
            {
                var service = new OrderChecksHost();
                ReachesItsWindow(() => service.Execute("SecurePlusCheck"));
                ReachesItsWindow(() => service.AppCardProceed("IntuitMarket:SecurePlusCheck", "shopperid:S-77|sessionid:X-9|imprintid:IMP-3",
                    "Harbour Bank|021000021|000123456789|ann@example.com|CHECK-11"));
                // Wait returns false if the work passes 30 s, which turns a stalled connection
                // into a plain assertion failure instead of a hung test.
                Assert.True(Task.Run(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        NewCreditCardViewModel dialog = service.Billing.CreateNewCreditCardViewModel();
                        dialog.LocalValidateCreditCard += (s, e) => e.ValidationStatus = true;
                        dialog.NewCreditCard.CardNumber = "4111111111111111";
                        dialog.AddNewCreditCardCommand.Execute(null);
                    }
                    for (int i = 0; i < 3; i++) ReachesItsWindow(service.PlaceOrder);    // no order id: placed again as after Try Again
                }).Wait(30000), "a request waited");
                Assert.Equal(2, service.Billing.BillingDetails.CreditCards.Count);
                // Three submits reached the server, one for each PlaceOrder, since none of them
                // got an order id.
                Assert.Equal(3, orders);
            }
            // Stopping the listener makes the blocked AcceptTcpClient throw a SocketException,
            // which ends the serving thread's loop.
            server.Stop();
        }

        [Fact]
        public void FailedOrderOffersTryAgain()
        {
            // The empty orderId makes the submit reply carry no order id, so the order fails and
            // Try Again is offered.
            using (LocalServer market = Market(true, ""))
            using (HostIni host = Host(market))
            {
                var service = new OrderChecksHost();
                ReachesItsWindow(() => service.Execute("SecurePlusCheck"));
                ReachesItsWindow(() => service.AppCardProceed("IntuitMarket:SecurePlusCheck", "shopperid:S-77|sessionid:X-9|imprintid:IMP-3|UIType:R1",
                    "Harbour Bank|021000021|000123456789|ann@example.com|CHECK-01"));
                // The card is added directly rather than through the dialog, so no tokenization
                // request is made, and it is then selected as the payment.
                service.Billing.AddNewCreditCard(new CreditCard("VISA", "4111111111111111", "01", "2030", "Ann Lee"));
                service.Billing.SelectedCreditCard = service.Billing.BillingDetails.CreditCards[0];

                ReachesItsWindow(service.PlaceOrder);
                // After a failed order, TryAgain reopens the billing window and tracks the
                // TryAgain event.
                ReachesItsWindow(service.TryAgain);                                          // the billing window again
                Assert.Contains(HostCalls(host), l => l.EndsWith("Event=TryAgain"));
            }
        }

        [Fact]
        public void RefusedCardIsNotAdded()
        {
            // The adapter answers with ok followed by an error text, which the card dialog treats
            // as a refusal.
            using (LocalServer market = Market(true, "", "ok|error: card declined"))
            using (HostIni host = Host(market))
            {
                var service = new OrderChecksHost();
                ReachesItsWindow(() => service.Execute("SecurePlusCheck"));
                // An empty bank string leaves the billing view model without an eCheck.
                ReachesItsWindow(() => service.AppCardProceed("IntuitMarket:SecurePlusCheck", "shopperid:S-77|sessionid:X-9|imprintid:IMP-3", ""));
                NewCreditCardViewModel dialog = service.Billing.CreateNewCreditCardViewModel();
                dialog.LocalValidateCreditCard += (s, e) => e.ValidationStatus = true;
                dialog.NewCreditCard.CardNumber = "4000000000000002";
                dialog.AddNewCreditCardCommand.Execute(null);
                Assert.Empty(service.Billing.BillingDetails.CreditCards);
                Assert.Null(service.AppCardGetQBData(""));                                   // no card, no bank account: no order data
            }
        }

        [Fact]
        public void ShopperAndOrderSummaryComeFromTheServer()
        {
            using (LocalServer market = Market(true, ""))
            {
                // The view model is built on its own, with the shopper lookup URL, so no plug-in
                // window is involved.
                var vm = new IMServicesDetailsViewModel(new BillingDetailsViewModel(), market.Url + "fsg/xt_FindCustomer.ashx");
                vm.OrderSummaryUrl = market.Url + "fsg/checkout/OrderSummaryHandler.ashx";
                Assert.True(vm.NewUser);
                Assert.False(vm.NeedToShowSignature());                                       // no shipping state yet

                // InitializeData loads the shipping address from the shopper reply; the signature
                // check turns true only once that address is there.
                vm.InitializeData("S-77", "X-9");
                Assert.Equal("Portland", vm.OrderShippingAddress.City);
                Assert.True(vm.NeedToShowSignature());
                vm.GenerateOrderSummary();
                // Market echoes the posted form, so this compares the exact form fields and their
                // order: the two ids from InitializeData, the address fields, the residential type
                // and signature_required=false.
                Assert.Equal("<p>summary shopperid=S-77&sessionid=X-9&ship_to_city=Portland&ship_to_state=OR&ship_to_zip=97201&ship_address_type=residential&signature_required=false</p>",
                             vm.OrderSummaryHtml);
            }
        }
    }
}
