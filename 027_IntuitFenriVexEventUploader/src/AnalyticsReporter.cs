/*
 * Sends a batch of event messages to a cloud logging service in one synchronous call and records
 * the outcome in diagnostics. Push resolves the logger, uploader config and metadata provider from
 * Factory, so EventUploaderContext.Initialize must have registered them first; the engine UID
 * lookup also reads the persistence folder from the current context. Each message becomes a
 * numbered event parameter sent next to shared header fields. The response's status, payload and
 * accepted count then go to IUploaderDiagnostics. Failures inside the upload are caught and logged
 * rather than thrown.
 */
using CLSCLientLibrary;
using CLSCLientLibrary.Interface;
using Intuit.FenriVex.EventUploader.Interface;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Intuit.FenriVex.EventUploader
{
    public class AnalyticsReporter : IAnalyticsReporter
    {
        /// <summary>
        /// Passed unchanged as the last argument when the logging service is created on each Push.
        /// </summary>
        private readonly string m_clsLibraryConfigFilePath;

        private const string MessageIdentifier = "NextGenIPDTracking";
        private const string Scenario = "EventUploader";
        private const string SourceName = "AnalyticsReporter";

        public AnalyticsReporter(string clsLibraryConfigFilePath)
        {
            m_clsLibraryConfigFilePath = clsLibraryConfigFilePath;
        }

        public void Push(IList<EventMessage> eventMessages)
        {
            var logger = Factory.GetInstance<ILogger>();
            var uploaderConfig = Factory.GetInstance<IUploaderConfig>();
            try
            {
                ICloudLoggingService jsonClient;
                // The service is created before the empty check, so a null or empty list still
                // builds a client but sends nothing.
                jsonClient = CloudLoggerServiceFactory.GetLoggingService(uploaderConfig.AnalyticsReporterToken,
                            "qbdt",
                            "tracking",
                            m_clsLibraryConfigFilePath);

                if (eventMessages != null && eventMessages.Count > 0)
                {
                    var cfMetadataProvider = Factory.GetInstance<ICFMetadataProvider>();
                    var qbVersion = cfMetadataProvider.QBVersion;
                    var licenseNumber = cfMetadataProvider.LicenseNumber;
                    // Header fields are sent once per batch. GetUid returns an empty string when
                    // no UID could be read or persisted, and a null version or license number is
                    // stored as a null value.
                    var headerParameters = new Dictionary<string, string>
                    {
                        { "qbversion", qbVersion },
                        {"engineuid",FactsEngineUid.Instance.GetUid()},
                        {"RuntimeArchitecture", (Environment.Is64BitProcess) ?"64 Bit":"32 Bit" },
                        {"LicenseNumber",licenseNumber }
                    };

                    var eventParameters = new Dictionary<string, string>();
                    // Keys are 1-based: three messages yield eventmessage1, eventmessage2 and
                    // eventmessage3, each holding that message's ToString text.
                    for (int i = 0; i < eventMessages.Count; i++)
                    {
                        EventMessage eventMessage = eventMessages[i];
                        eventParameters.Add(string.Format("eventmessage{0}", i + 1), eventMessage.ToString());
                    }
                    CLSResponse clsResponse = jsonClient.LogSync(Scenario, MessageIdentifier, MessageType.STT, headerParameters, eventParameters);
                    LogToDiagnostics(clsResponse, eventMessages.Count);
                }
                else
                {
                    logger.LogError(SourceName, "No Event messages are available to upload to web server");
                }
            }
            catch (Exception e)
            {
                // Also catches the exception thrown by CurrentContext when the context was never
                // initialized, since the UID lookup runs inside this try.
                logger.LogError(SourceName, "Exception while Upload to analytics sever. Details: {0}", e);
            }
        }

        private void LogToDiagnostics(CLSResponse clsResponse, int eventCount)
        {
            LogUploadStatus(clsResponse.CLSStatus);
            // Ampersands in the payload become spaces and "||" is appended before the text is
            // stored through AddEntryWithSameKey; a null Payload throws here, and Push's catch
            // logs it.
            LogUploadMessage(clsResponse.Payload.Replace("&", " ") + "||");
            // Only a SUCCESS status counts the events: 4 messages with SUCCESS record "4", and any
            // other status records "0".
            LogEventMessageCount(clsResponse.CLSStatus == Status.SUCCESS ? eventCount : 0);
        }

        private void LogUploadMessage(string messageFacts)
        {
            var uploaderDiagnostics = Factory.GetInstance<IUploaderDiagnostics>();
            uploaderDiagnostics.AddEntryWithSameKey(SourceName, "STTLogEntry", messageFacts);
        }

        private void LogUploadStatus(Status status)
        {
            var uploaderDiagnostics = Factory.GetInstance<IUploaderDiagnostics>();
            uploaderDiagnostics.AddEntry(SourceName, DiagnosticIdentifiers.UploadStatus, status.ToString());
        }

        private void LogEventMessageCount(int eventMessageCount)
        {
            var uploaderDiagnostics = Factory.GetInstance<IUploaderDiagnostics>();
            // Invariant culture keeps the count free of culture-specific digit formatting.
            uploaderDiagnostics.AddEntry(SourceName, DiagnosticIdentifiers.EventMessageCount, eventMessageCount.ToString(CultureInfo.InvariantCulture));
        }

        private static class DiagnosticIdentifiers
        {
            public const string UploadStatus = "UploadStatus";
            public const string EventMessageCount = "EventMessageCount";
        }
    }
}
