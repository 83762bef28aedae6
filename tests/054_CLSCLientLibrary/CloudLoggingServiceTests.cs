/*
 * Exercises the cloud logging client against a local gateway. Each test builds a service from the
 * factory, either from a config file the gateway writes or from the gateway URL plus a logger. It
 * then logs synchronously or asynchronously and checks both the returned CLSResponse and the
 * headers and form fields the gateway recorded. Each test class instance owns its own gateway and
 * a uniquely named temp config file, and Dispose releases both. A last test checks that CryptUtil
 * decrypts what it encrypts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using CLSCLientLibrary;
using CLSCLientLibrary.Crypto;
using CLSCLientLibrary.Interface;
using Xunit;

namespace Tests.CloudLogging
{
    public class CloudLoggingServiceTests : IDisposable
    {
        readonly GatewayServer server = new GatewayServer();
        /// <summary>
        /// The GUID suffix gives every test instance its own config file, so runs never share one;
        /// the file only exists once Service has written it.
        /// </summary>
        readonly string configPath = Path.Combine(Path.GetTempPath(), "CLSLibraryConfig_" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            server.Dispose();
            // File.Delete does not throw when the file was never written, as in the test that
            // passes the gateway URL instead of a config.
            File.Delete(configPath);
        }

        /// <summary>
        /// Rewrites the config with the given API key on every call and hands its path to the
        /// factory, so the key under test reaches the client only through the config file.
        /// </summary>
        ICloudLoggingService Service(string apiKey) =>
            CloudLoggerServiceFactory.GetLoggingService("tok", "qbdt", "tracking", server.WriteConfig(configPath, apiKey));

        [Fact]
        public void LogSyncPostsRecordWithApiKeyHeaderAndReturnsReply()
        {
            // The space and ampersand in the event message check that form encoding survives the
            // round trip through the gateway's decoder; Payload is the gateway's reply body
            // unchanged.
            CLSResponse response = Service("k123").LogSync("EventUploader", "NextGenIPDTracking", MessageType.STT,
                new Dictionary<string, string> { { "qbversion", "34.0" } }, new Dictionary<string, string> { { "eventmessage1", "a b&c" } });

            Assert.Equal(Status.SUCCESS, response.CLSStatus);
            Assert.Equal("status=accepted&id=1", response.Payload);
            // Next blocks up to ten seconds for the recorded post; Key holds the request headers
            // and Value the decoded form fields.
            var post = server.Next();
            // The {APIKey} token in the configured header value arrives replaced by the key from
            // the config.
            Assert.Equal("Intuit_APIKey intuit_apikey=k123", post.Key["Authorization"]);
            Assert.Equal("STT", post.Value["messagetype"]);
            Assert.Equal("EventUploader", post.Value["scenario"]);
            Assert.Equal("NextGenIPDTracking", post.Value["message"]);
            Assert.Equal("34.0", post.Value["qbversion"]);
            Assert.Equal("a b&c", post.Value["eventmessage1"]);
        }

        [Fact]
        public void ErrorReplyGivesFailureWithItsBody()
        {
            // A non-success status still gives a response carrying the body, but with Failure
            // status.
            server.ReplyStatus = 500;
            server.ReplyBody = "rejected";
            CLSResponse response = Service("k123").LogSync("msg", MessageType.LED, null, null);
            Assert.Equal(Status.Failure, response.CLSStatus);
            Assert.Equal("rejected", response.Payload);
            // This overload takes no scenario, and the post carries diagnostics as its scenario
            // field.
            Assert.Equal("diagnostics", server.Next().Value["scenario"]);
        }

        [Fact]
        public void LogAsyncCallsBackWithTheResponse()
        {
            CLSResponse got = null;
            var done = new ManualResetEventSlim();
            Service("k123").LogAsync("", MessageType.TRACKING, null, new Dictionary<string, string> { { "AppName", "WC" } },
                r => { got = r; done.Set(); });
            // The callback runs after LogAsync returns, so the test waits on the event for up to
            // ten seconds before reading got; an empty message is still posted.
            Assert.True(done.Wait(10000));
            Assert.Equal(Status.Success, got.CLSStatus);
            Assert.Equal("WC", server.Next().Value["AppName"]);
        }

        [Fact]
        public void EmptyApiKeyThrowsInvalidHeaderValueAndSendsNothing()
        {
            // Any exception type is accepted and then checked by its simple name; the post count
            // of zero shows the failure happens before a request is sent.
            var e = Assert.ThrowsAny<Exception>(() => Service("").LogSync("msg", MessageType.LED, null, null));
            Assert.Equal("InvalidHeaderValueException", e.GetType().Name);
            Assert.Equal(0, server.Posts.Count);
        }

        [Fact]
        public void UrlFormPostsWithoutKeyAndReportsRefusalToLogger()
        {
            server.ReplyStatus = 403;
            var logger = new RecordingLogger();
            // This factory overload takes the gateway URL and a logger instead of a config file,
            // so no API key is configured and no Authorization header is expected.
            var service = CloudLoggerServiceFactory.GetLoggingService("<APP_ID>", "telemetry", "support", logger, server.Url);

            Assert.Equal(Status.Failure, service.LogSync("s", "m", MessageType.Error, null, null).CLSStatus);
            // NameValueCollection's indexer returns null for a header that was not sent.
            Assert.Null(server.Next().Key["Authorization"]);
            // RecordingLogger prefixes each message with its MessageType and a colon, so this
            // matches a Warning entry about the refused post.
            Assert.Contains(logger.Messages, m => m.StartsWith("Warning:Error message was refused"));
        }

        [Fact]
        public void CryptUtilRoundTrip()
        {
            byte[] plain = Encoding.UTF8.GetBytes("<CLSLibraryConfig/>");
            byte[] cipher = new CryptUtil().EncryptData(plain);
            Assert.NotEqual(plain, cipher);
            // A fresh CryptUtil instance reverses the ciphertext, so decryption needs no state
            // from the instance that encrypted.
            Assert.Equal(plain, new CryptUtil().DecryptData(cipher));
        }

        /// <summary>
        /// Collects every message as type, colon and formatted text; debug messages are dropped and
        /// Successor is only stored.
        /// </summary>
        class RecordingLogger : ICLSLogger
        {
            public readonly List<string> Messages = new List<string>();
            public ICLSLogger Successor { get; set; }
            public void LogMessage(MessageType type, string message, params object[] args) => Messages.Add(type + ":" + string.Format(message, args));
            public void LogErrorMessage(string message, params object[] args) => LogMessage(MessageType.Error, message, args);
            public void LogDebugMessage(string message, params object[] args) { }
        }
    }
}
