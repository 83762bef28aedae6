/*
 * Drives the service end to end. The constructor writes a tokens file into a per-test folder,
 * points the program at it and at cloud.ConfigUrl, and builds one ConfigurationManager that the
 * connection collection, RealmSink and QBXMLSink all share. It then starts both sinks and opens
 * the two shared-memory ends. Tests send commands through the bridge's methods or through Send on
 * the raw channel, then check the stored configuration, the connection collection and the calls
 * recorded in cloud.Received. Requests pushed by cloud travel through QBXMLSink and come back as
 * publishEvent entries, which PushRequest matches by transaction id. The environment variable and
 * the static IDNUrl are process-wide, and xUnit runs tests of one collection one after another, so
 * the QBWCSharedMemory collection keeps these tests from overlapping.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ICECloud;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Storage;
using Intuit.QBDT.Webconnector.BusinessModel.RemoteService;
using Intuit.QBDT.Webconnector.BusinessModel.Services;
using Intuit.QBDT.Webconnector.BusinessModel.Services.ErrorHandler;
using Intuit.QBDT.Webconnector.BusinessModel.Services.LocalService;
using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;
using Intuit.QBDT.WebconnectorBridge.BusinessModel.LocalService;
using Intuit.QBDT.WebconnectorBridge.Communication;
using Intuit.QBDT.WebconnectorBridge.Communication.SharedMemory;
using Intuit.QBDT.Webconnector.QBConnector;
using Intuit.QBDT.Webconnector.QBConnector.SessionManagement;
using Intuit.QBDT.Webconnector.qbxml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests.WebConnectorService
{
    /// <summary>
    /// The Web Connector's service as its program joins it (RealmSink, Service, LocalServer, RemoteConnectionCollection,
    /// QBXMLSink over 055's sessions and the request processor stand-in),
    /// the cloud stand-in on 127.0.0.1, and the host's bridge (067) sending its commands over the shared memory.
    /// </summary>
    [Collection("QBWCSharedMemory")]
    public class WebConnectorServiceTests : IDisposable
    {
        /// <summary>
        /// Built first as a field initializer because the constructor reads its ConfigUrl and
        /// IceUrl. It is disposed only after the connections and sinks that talk to it.
        /// </summary>
        readonly CloudStandIn cloud = new CloudStandIn();
        /// <summary>
        /// The Guid in "N" form (32 hex digits, no hyphens) gives each test instance its own
        /// folder. It holds the tokens file, the configuration storage and the company files, and
        /// Dispose deletes it recursively.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "wc3svc-" + Guid.NewGuid().ToString("N"));
        readonly ConfigurationManager config;
        readonly RemoteConnectionCollection connections;
        readonly RealmSink sink;
        readonly QBXMLSink requests;
        /// <summary>
        /// The raw client end of the shared memory. Send and the malformed-message check use it to
        /// deliver command JSON that the bridge methods here do not cover.
        /// </summary>
        readonly SharedMemoryCommunication channel = new SharedMemoryCommunication();
        /// <summary>
        /// Taken from getInstance. Dispose never disposes it.
        /// </summary>
        readonly WebConnectorCommunicator bridge = WebConnectorCommunicator.getInstance();

        public WebConnectorServiceTests()
        {
            // The folder must exist before the tokens file is written and before BinaryFileStorage
            // is given it.
            Directory.CreateDirectory(folder);
            string tokens = Path.Combine(folder, "tokens");
            // Each line holds a slot name, a token and a timestamp. Only slot-one and slot-two are
            // listed, so "slot-gone" in the error test has no sign-in and CreateWssConnection
            // returns false.
            File.WriteAllLines(tokens, new[] { "slot-one tok-1 2099-01-01T00:00:00Z", "slot-two tok-2 2099-01-01T00:00:00Z" });
            // Process-wide, so Dispose sets it back to null.
            Environment.SetEnvironmentVariable("SPC_AUTHORIZATION_TOKEN_FILE", tokens);
            // Reflection writes the non-public static field IDNConfig.IDNUrl so the program
            // fetches its configuration from cloud.ConfigUrl. Being static, the last test
            // constructor to run sets the value for the whole process.
            typeof(IDNConfig).GetField("IDNUrl", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, cloud.ConfigUrl);

            // This single instance is passed to the connection collection, the RealmSink and the
            // QBXMLSink. That is why a tests can read back a realm or app data with
            // config.GetRealm and GetQBAppData right after a bridge command.
            config = new ConfigurationManager(new BinaryFileStorage(folder));
            // The same factory goes to both the connection collection and QBXMLSink.
            var factory = new RemoteConnectionFactory();
            connections = new RemoteConnectionCollection(factory,
                new RemoteConnectionData { URl = cloud.IceUrl, AuthProviderType = "OAuth2", ConfigurationManager = config });
            // The Service handed in here owns the non-public "server" field that Dispose reaches
            // through sink.LocalService.
            sink = new RealmSink(config, new Service(), connections);
            sink.Start();
            // Gets its own Sessions, so session state from other test classes never reaches it.
            // The QBFactory does the processing behind CompanyQuery.
            requests = new QBXMLSink(config, connections, factory, new Sessions(), new QBFactory());
            requests.Start();
            // Both shared-memory ends are created after the sinks have started. A failed Assert
            // aborts the constructor, so no test runs without a channel.
            Assert.True(bridge.CreateCommunicationChannel());
            Assert.True(channel.CreateCommunicationChannel());
        }

        /// <summary>
        /// Tears down roughly in reverse of construction. The folder is deleted last, once every
        /// component that holds configuration or company files has been disposed.
        /// </summary>
        public void Dispose()
        {
            channel.Dispose();
            requests.Dispose();
            connections.Dispose();
            ((IDisposable)typeof(Service).GetField("server", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sink.LocalService)).Dispose();
            sink.Dispose();
            cloud.Dispose();
            Environment.SetEnvironmentVariable("SPC_AUTHORIZATION_TOKEN_FILE", null);
            Directory.Delete(folder, true);
        }

        /// <summary>A session manager of its own, so other tests' use of the process-wide one does not meet it.</summary>
        class Sessions : SessionManager { }

        /// <summary>Pushes a qbXML request for the app and returns the reply the program published back to the cloud.</summary>
        Reply PushRequest(string realm, string appId, string qbXML)
        {
            // A fresh id both links this push to its published reply and forms ReplyTo as "q-" +
            // id.
            string id = Guid.NewGuid().ToString("N");
            // Serialised with Newtonsoft, so the property names of RemoteData become the JSON keys
            // the program reads.
            string data = JsonConvert.SerializeObject(new RemoteData { OperationType = "ProcessRequest", TransactionId = id, ReplyTo = "q-" + id, AppId = appId, Payload = qbXML });
            // The acknowledgement is compared exactly, including the space after the opening
            // brace.
            Assert.Equal("{ \"clientReceived\":true}", cloud.Push(realm, data, "{}", TimeSpan.FromSeconds(10)));
            string published = null;
            // Polls cloud.Received for up to 10 seconds for an entry that starts with
            // "publishEvent <realm> " and contains the id. On timeout SpinUntil returns false and
            // published stays null, which the next Assert reports.
            SpinWait.SpinUntil(() => (published = cloud.Received.FirstOrDefault(r => r.StartsWith("publishEvent " + realm + " ") && r.Contains(id))) != null, TimeSpan.FromSeconds(10));
            Assert.NotNull(published);
            // Strips the prefix and parses the rest as the reply JSON. For realm "r4" the prefix
            // "publishEvent r4 " is 12 + 1 + 2 + 1 = 16 characters.
            var reply = JsonConvert.DeserializeObject<Reply>(published.Substring(("publishEvent " + realm + " ").Length));
            Assert.Equal("q-" + id, reply.ReplyTo);
            return reply;
        }

        /// <summary>
        /// A qbXML 13.0 message with a single CompanyQueryRq (requestID 1) under stopOnError.
        /// </summary>
        const string CompanyQuery = "<?xml version=\"1.0\"?><?qbxml version=\"13.0\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\"><CompanyQueryRq requestID=\"1\" /></QBXMLMsgsRq></QBXML>";

        /// <summary>
        /// XElement.Parse returns the QBXML root, so the Element calls walk its children
        /// QBXMLMsgsRs and then CompanyQueryRs. A missing element yields null and the next Element
        /// call throws NullReferenceException.
        /// </summary>
        static XElement CompanyQueryRs(Reply reply) => XElement.Parse(reply.Payload).Element("QBXMLMsgsRs").Element("CompanyQueryRs");

        /// <summary>
        /// Writes an empty file so the path exists. Test 113 then expects CompanyName to be the
        /// file name without its extension, so "Acme.QBW" gives "Acme".
        /// </summary>
        string CompanyFile(string name)
        {
            string file = Path.Combine(folder, name);
            File.WriteAllText(file, "");
            return file;
        }

        [Fact]
        public void PushedRequestReachesTheAppsCompanyFileAndTheResponseGoesBackToTheCloud()
        {
            string file = CompanyFile("Acme.QBW");
            // The realm must have a connection and the app a subscription before QBXMLSink will
            // process a request for it.
            Assert.True(bridge.CreateWssConnection("r4", file, "slot-one"));
            Assert.Equal(ResponseStatusCodes.StatusSuccess, bridge.SubscribeApp("r4", "INTUIT_WC3_1", "Sync", Guid.NewGuid().ToString()).StatusCode);

            XElement rs = CompanyQueryRs(PushRequest("r4", "INTUIT_WC3_1", CompanyQuery));
            // A statusCode of "0" on CompanyQueryRs marks the query as answered without error.
            Assert.Equal("0", (string)rs.Attribute("statusCode"));
            Assert.Equal("Acme", rs.Element("CompanyRet").Element("CompanyName").Value);   // the request processor opened the realm's file
            // The lock record is written beside the company file with ".qbxmlrp.xml" appended to
            // its path.
            Assert.Contains("UNLOCKED:", File.ReadAllText(file + ".qbxmlrp.xml"));          // under the app's lock, released

            // For an app with no subscription on the realm, the reply Payload is plain text rather
            // than qbXML, so it is compared whole instead of being parsed.
            Assert.Equal("Failed to process request. Reason: App INTUIT_WC3_9 is not subscribed on RealmId: r4",
                PushRequest("r4", "INTUIT_WC3_9", CompanyQuery).Payload);
        }

        [Fact]
        public void UnsubscribingOneAppLeavesTheOtherConnectedAndServed()
        {
            // Both apps subscribe to the same realm and so share a single connection.
            Assert.True(bridge.CreateWssConnection("r5", CompanyFile("Two.QBW"), "slot-one"));
            Assert.Equal("App Subscription Successful", bridge.SubscribeApp("r5", "INTUIT_WC3_A", "A", Guid.NewGuid().ToString()).Message);
            Assert.Equal("App Subscription Successful", bridge.SubscribeApp("r5", "INTUIT_WC3_B", "B", Guid.NewGuid().ToString()).Message);

            Assert.Equal(ResponseStatusCodes.StatusSuccess, bridge.UnSubscribeApp("r5", "INTUIT_WC3_A", true).StatusCode);
            // Unsubscribing may finish after the bridge returns, so this polls for up to 5
            // seconds. On timeout the Assert.False below reports the failure.
            SpinWait.SpinUntil(() => !connections.IsAppSubscribed("r5", "INTUIT_WC3_A"), TimeSpan.FromSeconds(5));
            Assert.False(connections.IsAppSubscribed("r5", "INTUIT_WC3_A"));
            Assert.True(connections.IsAppSubscribed("r5", "INTUIT_WC3_B"));

            // The status arrives as JSON inside Message and is read as ConnectedAppStatus.
            var query = Send("QueryWssConnectionRequest", new QueryWssConnectionRequest { RealmId = "r5", IncludeAppStatus = true });
            var status = JsonConvert.DeserializeObject<Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel.ConnectedAppStatus>(query.Message);
            Assert.Equal("Connected", status.AppStatuses.Single(a => a.AppId == "INTUIT_WC3_B").Status);

            Assert.Equal("Two", CompanyQueryRs(PushRequest("r5", "INTUIT_WC3_B", CompanyQuery)).Element("CompanyRet").Element("CompanyName").Value);
            // Only the opening of the failure text is pinned, because A's reply comes from the
            // same not-subscribed path test 118 checks in full.
            Assert.StartsWith("Failed to process request. Reason: App INTUIT_WC3_A is not subscribed", PushRequest("r5", "INTUIT_WC3_A", CompanyQuery).Payload);
        }

        /// <summary>
        /// Wraps the command name and payload in ServiceCommand JSON. SendMessage fills the fresh
        /// response by ref, and the caller gets back whatever status and message the server wrote.
        /// </summary>
        ServiceResponse Send(string command, object payload)
        {
            var response = new ServiceResponse();
            channel.SendMessage(JsonConvert.SerializeObject(new ServiceCommand { Command = command, Payload = payload }), ref response, 5, 20);
            return response;
        }

        [Fact]
        public void BridgeCommandsGetTheResultsRealmSinkComputes()
        {
            Assert.True(bridge.CreateWssConnection("r1", "/data/a.qbw", "slot-one"));
            // CreateWssConnection returning true goes with a live connection for r1 on cloud.
            Assert.True(cloud.IsConnected("r1"));
            Assert.Equal("/data/a.qbw", config.GetRealm("r1").CompanyFilepath);
            // IdSlot is kept in protected form in the configuration, and DataProtection.Unprotect
            // gives back the slot name.
            Assert.Equal("slot-one", DataProtection.Unprotect(config.GetRealm("r1").IdSlot));

            var subscribed = bridge.SubscribeApp("r1", "INTUIT_WC3_1", "Sync", "uid-1");
            Assert.Equal(ResponseStatusCodes.StatusSuccess, subscribed.StatusCode);
            Assert.Equal("App Subscription Successful", subscribed.Message);
            Assert.Equal("Sync", config.GetQBAppData("r1", "INTUIT_WC3_1").AppName);

            var query = Send("QueryWssConnectionRequest", new QueryWssConnectionRequest { RealmId = "r1", IncludeAppStatus = true });
            Assert.Equal(ResponseStatusCodes.StatusSuccess, query.StatusCode);
            var status = JsonConvert.DeserializeObject<Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel.ConnectedAppStatus>(query.Message);
            Assert.False(status.authStatus.IsTokenExpired);
            Assert.Equal("Connected", status.AppStatuses.Single(a => a.AppId == "INTUIT_WC3_1").Status);

            // a new IdSlot rebuilds the connection and subscribes the stored apps again
            var reconnected = bridge.ReconnectWssConnection("r1", "slot-two", "INTUIT_WC3_1", "/data/a.qbw", "Sync");
            // The realm's IdSlot now reads slot-two, so the stored slot is replaced rather than
            // added to.
            Assert.Equal("App Reconnect Request Processed successfully", reconnected.Message);
            Assert.Equal("slot-two", DataProtection.Unprotect(config.GetRealm("r1").IdSlot));
            // A second reconnect with the same slot makes no new connection, even though the file
            // path is empty.
            Assert.Equal("Connection Already exists", bridge.ReconnectWssConnection("r1", "slot-two", "INTUIT_WC3_1", "", "Sync").Message);

            var unsubscribed = bridge.UnSubscribeApp("r1", "INTUIT_WC3_1", true);
            Assert.Equal(ResponseStatusCodes.StatusSuccess, unsubscribed.StatusCode);
            Assert.Null(config.GetQBAppData("r1", "INTUIT_WC3_1"));
            // Unsubscribing with the flag set also sends a deleteSubscription call for r1 to
            // cloud.
            Assert.Contains(cloud.Received, r => r.StartsWith("deleteSubscription r1"));

            var unknown = bridge.TransferAppRequest("r1", "/data/a.qbw", "slot-two", "INTUIT_WC3_1", "Sync");
            // The server answers TransferAppRequest with StatusError and "Unsupported Command".
            Assert.Equal(ResponseStatusCodes.StatusError, unknown.StatusCode);
            Assert.Equal("Unsupported Command", unknown.Message);
        }

        [Fact]
        public void RequestsTheRealmCannotServeAnswerErrors()
        {
            // No test ever creates r9, so each command here meets a realm that is not enabled and
            // gets that path's own message.
            Assert.Equal("Connection subscription request for a realm which is disabled", bridge.SubscribeApp("r9", "A", "App", "u").Message);
            Assert.Equal("Wss connection does not exist for this AppId", bridge.ReconnectWssConnection("r9", "slot-one", "A", "", "App").Message);
            Assert.Equal("Status request received for a realm which is not enabled",
                Send("QueryWssConnectionRequest", new QueryWssConnectionRequest { RealmId = "r9" }).Message);

            var malformed = new ServiceResponse();
            // The text is not JSON, so it never becomes a ServiceCommand.
            channel.SendMessage("not a command", ref malformed, 5, 20);
            Assert.Equal(ResponseStatusCodes.StatusError, malformed.StatusCode);
            Assert.NotEqual("Failed to handle Request", malformed.Message);   // the server's own answer

                        // a slot that is not signed in: the realm is stored, no connection is made
            Assert.False(bridge.CreateWssConnection("r2", "/data/b.qbw", "slot-gone"));
            // With no sign-in for the slot, cloud holds no connection for r2, yet the realm is
            // still recorded as enabled.
            Assert.False(cloud.IsConnected("r2"));
            Assert.True(config.IsRealmEnabled("r2"));
        }

        [Fact]
        public void CloudPushReachesTheTopicListenerAndIsAcknowledged()
        {
            Assert.True(bridge.CreateWssConnection("r3", "/data/c.qbw", "slot-one"));
            var received = new BlockingCollection<MessageReceivedEventArgs>();
            // Attaches straight to r3's connection, which reads pushes before any sink handles
            // them.
            connections.GetConnection("r3").ConnectionTopicListner += (sender, args) => received.Add(args);

            // Data and metadata are handed over as separate strings, and both must reach the
            // listener unchanged.
            string answer = cloud.Push("r3", "{\"OperationType\":\"ProcessRequest\",\"TransactionId\":\"t1\"}", "{\"replyTo\":\"q1\"}", TimeSpan.FromSeconds(10));

            Assert.Equal("{ \"clientReceived\":true}", answer);
            // TryTake waits up to 5 seconds for the event, because the listener may fire on
            // another thread.
            Assert.True(received.TryTake(out var message, TimeSpan.FromSeconds(5)));
            Assert.Equal("{\"OperationType\":\"ProcessRequest\",\"TransactionId\":\"t1\"}", message.Data);
            Assert.Equal("{\"replyTo\":\"q1\"}", message.MetaData);
            // The event carries the realm of the connection that received the push.
            Assert.Equal("r3", message.RealmId);
        }

        [Fact]
        public void ErrorMessagesByCode()
        {
            // Each check uses StartsWith, so only the opening words of each message are pinned.
            // For 9905 the test expects an empty string.
            Assert.StartsWith("Something's not right.", ErrorMessageHandler.GetErrorMessage(9900));
            Assert.StartsWith("The app setup interrupted", ErrorMessageHandler.GetErrorMessage(9901));
            Assert.StartsWith("The app you're trying to access isn't registered", ErrorMessageHandler.GetErrorMessage(9902));
            Assert.StartsWith("The payload size for your query is more than 64 KB", ErrorMessageHandler.GetErrorMessage(9903));
            Assert.StartsWith("This session isn't available", ErrorMessageHandler.GetErrorMessage(9904));
            Assert.Equal("", ErrorMessageHandler.GetErrorMessage(9905));
        }
    }
}
