/*
 * Each instance carries one queued event (type id, event id, text and the company GUID captured
 * when it was queued). When Process is called from the upload worker, it turns the event into an
 * EventMessage through the shared EventMap and pushes it through an AnalyticsReporter. Around that
 * push it writes start and end timestamps into the shared IUploaderDiagnostics instance, then may
 * write all diagnostics to a file. The event map load is attempted once, guarded by a static flag
 * shared by all instances.
 */
using System;
using System.Collections.Generic;
using ManagedCommon.Utils.Tracing;
using Intuit.FenriVex.EventUploader;
using Intuit.FenriVex.EventUploader.Interface;
using System.Globalization;
using System.IO;


namespace Intuit.FenriVex.EventUploader.Helper
{
    public class EventMapingId
    {
        /// <summary>
        /// Entry keys written into IUploaderDiagnostics under the diagnosticSourceName source.
        /// </summary>
        private static class DiagnosticIdentifiers
        {
            public static readonly string StartTime = "StartTime";
            public static readonly string EndTime = "EndTime";
            public static readonly string DumpDiagnosticsToFile = "DumpDiagnosticsToFile";
        }

        public static readonly string diagnosticSourceName = "Uploader";

        public int EventTypeId { get; private set; }
        public int EventId { get; private set; }
        public string EventStr { get; private set; }

        public string CompanyGUID { get; private set; }

        /// <summary>
        /// Shared by all instances. LoadEventMap catches and traces its own errors, so this flag
        /// becomes true after the first attempt whether or not the map actually loaded.
        /// </summary>
        private static bool isEventMapLoaded = false;

        public EventMapingId(int eventTypeId,int eventId, string eventStr, string companyGUID)
        {
            this.EventTypeId = eventTypeId;
            this.EventId = eventId;
            this.EventStr = eventStr;
            this.CompanyGUID = companyGUID;
        }
        public void Process()
        {
            UploadToServer();
        }
        private void UploadToServer()
        {
            // The start entry, the push and the end entry bracket one upload, and DumpDiagnostics
            // runs last so that the written file already contains the EndTime entry.
            LogUploaderStartTime();
            try
            {
                if (!isEventMapLoaded)
                {
                    QBEventUploaderContext.LoadEventMap();
                    isEventMapLoaded = true;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error during loading of the EventMap;" + e.ToString());
            }
            var eventMessage = GetEventMessage();
            var ievetmessage = new List<EventMessage>();
            ievetmessage.Add(eventMessage);
            // A new reporter is built for every event, with the config path recomputed each time,
            // and it receives a list holding just this one message.
            IAnalyticsReporter iReporter = new AnalyticsReporter(QBEventUploaderContext.CLSLibraryConfigFilePath);
            iReporter.Push(ievetmessage);
            LogUploaderEndTime();
            DumpDiagnostics();
        }
        private EventMessage GetEventMessage()
        {
            EventMessage receivedEvent = null;
            EventMap eventMap = Factory.GetInstance<EventMap>();
            receivedEvent = eventMap.GetEventMessage(CompanyGUID, EventTypeId, EventId, EventStr);
            return receivedEvent;
        }

        private void DumpDiagnostics()
        {
            var logger = Factory.GetInstance<ILogger>();
            var diag = Factory.GetInstance<IUploaderDiagnostics>();
            var config = Factory.GetInstance<IUploaderConfig>();
            // A null or empty DiagnosticsFilePath turns dumping off, but the decision itself is
            // still recorded as a diagnostics entry first.
            var shouldDump = !string.IsNullOrEmpty(config.DiagnosticsFilePath);
            diag.AddEntry(diagnosticSourceName, DiagnosticIdentifiers.DumpDiagnosticsToFile, shouldDump.ToString());

            if (!shouldDump)
            {
                // No path given so we stop
                return;
            }

            // Dump diagnostics to file.
            try
            {
                // We must open file for sharing in case multiple instances are dumping to file.
                using (var file = File.Open(config.DiagnosticsFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    // FileMode.Create truncates any earlier dump, so after each event the file
                    // holds only the latest full diagnostics snapshot.
                    diag.DumpToStream(file);
                }
            }
            catch (Exception e)
            {
                logger.LogWarning(diagnosticSourceName, "Error while dumping diagnostics:{0}", e.ToString());
            }
        }


        private void LogUploaderStartTime()
        {
            var logger = Factory.GetInstance<ILogger>();
            var diag = Factory.GetInstance<IUploaderDiagnostics>();
            // Local time, formatted day-month-year with a 24-hour clock and milliseconds in the
            // invariant culture, so the text does not change with the user's locale;
            // LogUploaderEndTime uses the same format.
            diag.AddEntry(diagnosticSourceName, DiagnosticIdentifiers.StartTime, DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture));
        }

        private void LogUploaderEndTime()
        {
            var logger = Factory.GetInstance<ILogger>();
            var diag = Factory.GetInstance<IUploaderDiagnostics>();
            diag.AddEntry(diagnosticSourceName, DiagnosticIdentifiers.EndTime, DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture));
        }
    }
}
