/*
 * Exercises parts of the event uploader on their own: mapping an event type and code to message
 * text, the persisted engine id, the key-value diagnostics store, and config parsing with
 * defaults. The uid test depends on a private static singleton and a file, so it clears the
 * singleton by reflection to behave like a new process.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Intuit.FenriVex.EventUploader;
using Intuit.FenriVex.EventUploader.Interface;
using Xunit;

namespace Tests.EventUploaderCore
{
    public class EventUploaderCoreTests
    {
        /// <summary>
        /// One event type, id 12, holding one event, code 3.
        /// </summary>
        const string MapXml =
            "<event_map><event_type name=\"Banking\" id=\"12\" owner=\"olb\" description=\"Bank feeds\">" +
            "<event code=\"3\" name=\"Connect\" description=\"Connected a bank\" category=\"setup\" owner=\"olb\"/>" +
            "</event_type></event_map>";

        [Fact]
        public void EventMapMapsTypeAndCodeToMessage()
        {
            EventMap map = EventMap.FromXML(MapXml);

            // The expected text must match byte for byte, including the space after "EventCode="
            // and the spelling "EventCatagory".
            Assert.Equal("CompanyGUID=\"G1\" EventTypeName=\"Banking\" EventTypeId=\"12\" EventTypeOwner=\"olb\" EventTypeDescription=\"Bank feeds\" " +
                "EventCode= \"3\" EventName=\"Connect\" EventDescription=\"Connected a bank\" EventCatagory=\"setup\" EventOwner=\"olb\" EventString=\"x\"",
                map.GetEventMessage("G1", 12, 3, "x").ToString());
            // A known type with an unknown code gives a code-only event; an unknown type gives no text.
            Assert.Contains("EventCode= \"9\" EventName=\"\"", map.GetEventMessage("G1", 12, 9, "x").ToString());
            Assert.Equal("", map.GetEventMessage("G1", 7, 3, "x").ToString());
        }

        [Fact]
        public void FactsEngineUidIsCreatedOnceAndReadBackAfterRestart()
        {
            string folder = Path.Combine(Path.GetTempPath(), "uid_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The context is initialized with the persistence folder before any uid is requested.
            new EventUploaderContext(null).WithFolderForPersistence(folder).Initialize();
            FieldInfo instance = typeof(FactsEngineUid).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);

            instance.SetValue(null, null); // a fresh process
            string uid = FactsEngineUid.Instance.GetUid();
            // The uid is upper-case hex in dashed groups of 8-4-4-4-12.
            Assert.Matches(new Regex("^[0-9A-F]{8}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{12}$"), uid);
            // The new uid is written to FactsEngine.UID in that folder.
            Assert.Equal(uid, File.ReadAllText(Path.Combine(folder, "FactsEngine.UID")));

            instance.SetValue(null, null); // restart: the persisted uid is used
            Assert.Equal(uid, FactsEngineUid.Instance.GetUid());
        }

        [Fact]
        public void ContextPersistDumpsAndLoadsEntries()
        {
            var diag = new ContextPersist("UploaderDiagnostics", "DiagnosticInfo");
            diag.AddEntry("AnalyticsReporter", "UploadStatus", "Success");
            // Same-key entries append. The lower-case call lands on the same entry, so keys
            // compare without case and the values join as "a||b||".
            diag.AddEntryWithSameKey("AnalyticsReporter", "STTLogEntry", "a||");
            diag.AddEntryWithSameKey("analyticsreporter", "sttlogentry", "b||");
            var stream = new MemoryStream();
            diag.DumpToStream(stream);

            var loaded = new ContextPersist("UploaderDiagnostics", "DiagnosticInfo");
            // Loads from a new stream over the bytes, because after the dump the first stream's
            // position sits at its end.
            loaded.Load(new MemoryStream(stream.ToArray()));
            string value;
            Assert.True(loaded.TryGetEntry("AnalyticsReporter", "UploadStatus", out value));
            Assert.Equal("Success", value);
            Assert.True(loaded.TryGetEntry("AnalyticsReporter", "STTLogEntry", out value));
            Assert.Equal("a||b||", value);
            Assert.False(loaded.TryGetEntry("Uploader", "StartTime", out value));
        }

        [Fact]
        public void UploaderConfigKeepsDefaultsForMissingOrBadValues()
        {
            IUploaderConfig config = UploaderConfig.FromXML(
                "<UploaderConfig><WaitingTimeToUploadInMin>1.5</WaitingTimeToUploadInMin><EventsToUploadinAnAssync>7</EventsToUploadinAnAssync>" +
                "<ControlledRelease EnableSTT=\"yes\" BucketSize=\"4\"/><Token>t1</Token></UploaderConfig>");

            // The value 1.5 is not accepted, so the five-minute default stays.
            Assert.Equal(TimeSpan.FromMinutes(5), config.WaitingTimeToUpload);
            Assert.Equal(7, config.NumberOfEventsQueuedToUpload);
            Assert.False(config.UploadToSplunk);
            Assert.True(config.UploadToQBN);
            // BucketSize comes from the ControlledRelease attribute and the token from its
            // element. The missing diagnostics path defaults to an empty string.
            Assert.Equal(4, config.BucketSize);
            Assert.Equal("t1", config.AnalyticsReporterToken);
            Assert.Equal("", config.DiagnosticsFilePath);
        }
    }
}
