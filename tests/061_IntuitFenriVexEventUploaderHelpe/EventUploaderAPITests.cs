/*
 * Drives EventUploaderAPI end to end against UploaderHost. The host writes the encrypted uploader
 * config and event map, runs a local upload server and sets the host environment, then marks the
 * uploader context uninitialized. PutEvent hands each event to a worker that posts it as a form.
 * NextPost returns that form parsed, and Diagnostics waits for the dump tied to the server's last
 * reply. Factory.SetCreator swaps the diagnostics creator, so one test can make the worker fail on
 * a single event.
 */
using System;
using System.IO;
using Intuit.FenriVex.EventUploader;
using Intuit.FenriVex.EventUploader.Helper;
using Intuit.FenriVex.EventUploader.Interface;
using Xunit;

namespace Tests.EventUploaderHelper
{
    public class EventUploaderAPITests
    {
        [Fact]
        public void InitializeReadsEncryptedConfigAndBuildsContext()
        {
            using (var host = new UploaderHost())
            {
                // The context is rebuilt from the files the host wrote. The persistence folder
                // comes back as lower-case "components\\messages\\" with backslashes.
                EventUploaderContext context = EventUploaderContext.CurrentContext;
                Assert.Equal("test-token", context.EventUploaderConfig.AnalyticsReporterToken);
                Assert.Equal(Path.Combine(host.Folder, "diag.xml"), context.EventUploaderConfig.DiagnosticsFilePath);
                Assert.Equal(Path.Combine(host.Folder, @"components\messages\"), context.FolderForPersistence);
                Assert.Equal(UploaderHost.CompanyGuid, context.CFMetadataProvider.CompanyGUID);
            }
        }

        [Fact]
        public void PutEventUploadsMappedMessageAndDumpsDiagnostics()
        {
            using (var host = new UploaderHost())
            {
                // Loading the company metadata first makes the post carry the GUID, version and
                // license from host.ini.
                EventUploaderAPI.RefreshCFMetaData();
                EventUploaderAPI.PutEvent(12, 3, "first bank");

                var post = host.NextPost();
                Assert.Equal("test-token", post["token"]);
                Assert.Equal("tracking", post["appcontext"]);
                Assert.Equal("EventUploader", post["scenario"]);
                Assert.Equal("NextGenIPDTracking", post["message"]);
                Assert.Equal("STT", post["messagetype"]);
                Assert.Equal("34.0 R5", post["qbversion"]);
                Assert.Equal("1234-5678-9012-345", post["LicenseNumber"]);
                Assert.Matches("^[0-9A-F]{8}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{12}$", post["engineuid"]);
                // The map entry for type 12, code 3 is joined with the caller's string. The exact
                // text, including spacing, is matched.
                Assert.Equal("CompanyGUID=\"" + UploaderHost.CompanyGuid + "\" EventTypeName=\"Banking\" EventTypeId=\"12\" EventTypeOwner=\"olb\" " +
                    "EventTypeDescription=\"Bank feeds\" EventCode= \"3\" EventName=\"Connect\" EventDescription=\"Connected a bank\" " +
                    "EventCatagory=\"setup\" EventOwner=\"olb\" EventString=\"first bank\"", post["eventmessage1"]);

                string value;
                var diag = host.Diagnostics();
                Assert.True(diag.TryGetEntry("AnalyticsReporter", "UploadStatus", out value));
                Assert.Equal("Success", value);
                Assert.True(diag.TryGetEntry("AnalyticsReporter", "EventMessageCount", out value));
                Assert.Equal("1", value);
                Assert.True(diag.TryGetEntry("AnalyticsReporter", "STTLogEntry", out value));
                // STTLogEntry ends with the reply body, with '&' turned into spaces and "||"
                // appended. This ties the dump to this test's own event.
                Assert.EndsWith(host.LastReplyEntry, value);
            }
        }

        [Fact]
        public void RefusedUploadIsRecordedAsFailureWithNoEventsCounted()
        {
            using (var host = new UploaderHost())
            {
                // With a 500 reply, the test expects Failure to be recorded and no events to be
                // counted.
                host.ReplyStatus = 500;
                EventUploaderAPI.PutEvent(12, 3, "refused");
                // The post is awaited so that the diagnostics read afterwards belong to this
                // upload.
                host.NextPost();

                string value;
                var diag = host.Diagnostics();
                Assert.True(diag.TryGetEntry("AnalyticsReporter", "UploadStatus", out value));
                Assert.Equal("Failure", value);
                Assert.True(diag.TryGetEntry("AnalyticsReporter", "EventMessageCount", out value));
                Assert.Equal("0", value);
            }
        }

        [Fact]
        public void EventsAreStillSentAfterTheWorkerFailedOnOne()
        {
            using (var host = new UploaderHost())
            {
                // The worker's first step fails for this event (as GetEventMessage does without a loaded map).
                Factory.SetCreator<IUploaderDiagnostics>(() => null);
                EventUploaderAPI.PutEvent(12, 3, "lost");
                // The wait ends once ManagedTrace.log names WorkerThreadProc, or after about 10 s.
                Assert.True(host.WaitForTrace("WorkerThreadProc"));

                // With the default creator restored, the next event must still reach the server,
                // which shows the worker kept running.
                Factory.SetCreator(Factory.GetDefaultUploaderDiagnostics);
                EventUploaderAPI.PutEvent(12, 3, "after failure");
                Assert.EndsWith("EventString=\"after failure\"", host.NextPost()["eventmessage1"]);
            }
        }

        [Fact]
        public void RefreshAndCleanSetCompanyMetadata()
        {
            using (new UploaderHost())
            {
                EventUploaderAPI.RefreshCFMetaData();
                var metadata = Factory.GetInstance<ICFMetadataProvider>();
                Assert.Equal(UploaderHost.CompanyGuid, metadata.CompanyGUID);
                Assert.Equal("34.0 R5", metadata.QBVersion);
                Assert.Equal("1234-5678-9012-345", metadata.LicenseNumber);

                // Cleaning clears the GUID and the license but keeps QBVersion.
                EventUploaderAPI.CleanCFMetaData();
                Assert.Null(metadata.CompanyGUID);
                Assert.Null(metadata.LicenseNumber);
                Assert.Equal("34.0 R5", metadata.QBVersion);
            }
        }

        [Fact]
        public void QBNAndNextGenTrackingFollowTheConfig()
        {
            using (new UploaderHost())
            {
                // The expected results mirror the config's ControlledRelease values: EnableQBN
                // false and EnableSTT true.
                Assert.False(EventUploaderAPI.IsQBNEnabled());
                Assert.True(EventUploaderAPI.IsNextGenTrackingEnabled());
            }
        }
    }
}
