/*
 * Tests gzip compression, the Base64 helpers and the tracking events that LogTrackingHelper sends
 * through the static Log. TrackingCapture attaches to Log for the length of its using block and
 * keeps only Tracking-level events, so assertions can index them in order.
 */
using System.Collections.Generic;
using System.Linq;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Decoder;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Storage;
using Intuit.QBDT.Webconnector.BusinessModel.Core.TrackingHelper;
using Intuit.QBDT.Webconnector.Logger;
using Xunit;

namespace Tests.WebconnectorBusinessModelCore
{
    public class HelperTests
    {
        class TrackingCapture : ILogger
        {
            public readonly List<LoggerEventArgs> Events = new List<LoggerEventArgs>();
            public void Initialize() => Log.Attach(this);
            /// <summary>
            /// Events below or above Tracking are ignored, so the indexes count tracking calls
            /// only.
            /// </summary>
            public void Write(LoggerEventArgs args) { if (args.Level == LogLevel.Tracking) Events.Add(args); }
            public void Dispose() => Log.Dettach(this);
        }

        [Fact]
        public void CompressorAndBase64RoundTrip()
        {
            // The escaped quotes and the non-ASCII "é" check that text survives the zip round trip
            // intact.
            string text = "{\"RealmId\":\"r1\",\"QBPayLoad\":\"<?qbxml version=\\\"13.0\\\"?> é\"}";
            byte[] zipped = Compressor.Zip(text);
            // 0x1f 0x8b is the gzip header, so Zip is expected to produce gzip format.
            Assert.Equal(new byte[] { 0x1f, 0x8b }, zipped.Take(2));
            Assert.Equal(text, Compressor.Unzip(zipped));

            string encoded = Base64CodecHelper.EncodeBase64(zipped);
            Assert.Equal(zipped, Base64CodecHelper.DecodeBase64Bytes(encoded));
            Assert.Equal("slot-one", Base64CodecHelper.DecodeBase64(Base64CodecHelper.EncodeBase64("slot-one")));
            // "slot" is 4 bytes, which encode to 8 characters with "==" padding.
            Assert.Equal("c2xvdA==", Base64CodecHelper.EncodeBase64("slot"));
        }

        [Fact]
        public void AddTrackingReachesLogTracking()
        {
            using (var capture = new TrackingCapture())
            {
                capture.Initialize();
                var mgr = new ConfigurationManager(new BinaryFileStorage(ConfigurationManagerTests.NewFolder()));
                // Constructing the helper is expected to emit the first tracking event,
                // "FileCreate".
                new LogTrackingHelper(mgr);
                LogTrackingHelper.AddTracking("Setup Request.", "SetupRequest", "RealmId", "r1");
                // With only two values after the message, the call is expected to be reported as
                // TrackingError, with the values joined by commas in ArgumentsList.
                LogTrackingHelper.AddTracking("Odd call.", "RealmId", "r1");

                Assert.Equal("FileCreate", capture.Events[0].KeyValueSearchPair["TrackingId"]);
                var setup = capture.Events[1].KeyValueSearchPair;
                Assert.Equal("Setup Request.", capture.Events[1].Message);
                Assert.Equal("SetupRequest", setup["TrackingId"]);
                Assert.Equal("r1", setup["RealmId"]);
                Assert.Equal(mgr.GetMachineIdentifier(), setup["MachineIdentifier"]);
                var odd = capture.Events[2].KeyValueSearchPair;
                Assert.Equal("TrackingError", odd["TrackingId"]);
                Assert.Equal("RealmId,r1", odd["ArgumentsList"]);
            }
        }
    }
}
