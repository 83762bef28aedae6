/*
 * Uploads the stored facts to a cloud logging service through CLSCLientLibrary and records the
 * outcome in engine diagnostics. Push reads the fact list from an IFactStore and builds one shared
 * header dictionary of company, version, engine and runtime details. It then turns the facts into
 * a name-to-value dictionary using a PayloadFunc chosen for each upload. A first upload sends fact
 * values; when the engine config enables evaluation time, a second one sends per-fact timings
 * under the same header.
 */
namespace Intuit.FenriVex.FactsEngine
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using CLSCLientLibrary;
    using Intuit.FenriVex.FactsEngine.Interfaces;
    using FactsEngineUid = Intuit.FenriVex.EventUploader.FactsEngineUid;

    public class AnalyticsReporter : IAnalyticsReporter
    {
        const string MessageIdentifier = "NextGenIPD";
        const string MessageIdentifierForET = "NextGenIPDEvaluationTime";
        const string Scenario = "FactsEngine";
        const string SourceName = "AnalyticsReporter";

        readonly string m_clsLibraryConfigFilePath;

        public AnalyticsReporter(string clsLibraryConfigFilePath)
        {
            m_clsLibraryConfigFilePath = clsLibraryConfigFilePath;
        }

        public void Push(IFactStore factStore, string version)
        {
            // A null store throws ArgumentNullException before anything is logged or sent.
            CommonUtils.EnsureNotNull(factStore, "factStore");

            var logger = Factory.GetInstance<ILogger>();

            var allFacts = factStore.GetAllFactIdentifier();
            var totalFacts = allFacts.Count;

            // The count is written to diagnostics before the empty check, so a run with zero facts
            // still records FactsCount as 0.
            LogFactsCount(totalFacts);

            // If no facts are fetched, log an error and stop.
            if (totalFacts <= 0)
            {
                logger.LogError(SourceName, "No Facts are available to upload to CLS server", null);
                return;
            }

            var configProvider = Factory.GetInstance<ICFMetadataProvider>();
            var companyID = configProvider.CompanyGUID;
            var qbVersion = configProvider.QBVersion;

            IDictionary<string, string> basicPayload = new Dictionary<string, string>();
            basicPayload.Add("CompanyGUID", companyID);
            basicPayload.Add("qbversion", qbVersion);
            basicPayload.Add("engineuid", FactsEngineUid.Instance.GetUid());
            // UtcNow is formatted with the "G" pattern of the current culture, and the same
            // timestamp is reused for the evaluation-time upload because basicPayload is shared.
            basicPayload.Add("uploadtime", DateTime.UtcNow.ToString("G"));
            basicPayload.Add("RuntimeArchitecture", Environment.Is64BitProcess ? "64 Bit" : "32 Bit");

            // Values come from GetFactPayload, so each entry maps a persisted fact name to its
            // value or to "__Failed".
            var factsPayload = GetPayloadAsKeyValues(factStore, allFacts, version, GetFactPayload);

            var response = UploadFacts(basicPayload, factsPayload, "qbdt", "fact", MessageIdentifier);
            LogResponse(response, SourceName, "STTLogEntry");


            // The second upload is skipped unless the config enables evaluation time; the config
            // is fetched again here rather than cached.
            if (Factory.GetInstance<IEngineConfig>().IsEvaluationTimeTurnedOn == false)
            {
                return;
            }

            factsPayload.Clear();
            factsPayload = GetPayloadAsKeyValues(factStore, allFacts, version, GetEvaluationPayload);
            response = UploadFacts(basicPayload, factsPayload, "qbdt", "support", MessageIdentifierForET);
            LogResponse(response, SourceName, "STTEvaluationLogEntry");
        }

        void LogResponse(CLSResponse clsResponse, string diagnosticsContext, string diagnosticsIdentifier)
        {
            if (clsResponse == null)
            {
                return;
            }
            LogUploadStatus(clsResponse.CLSStatus);
            // Every "&" in the returned payload is replaced with "||" before it is stored, so
            // "a=1&b=2" becomes "a=1||b=2".
            LogUploadMessage(clsResponse.Payload.Replace("&", "||"), diagnosticsContext, diagnosticsIdentifier);
        }

        /// <summary>
        /// Starts with a FactDefinitionVersion entry when version is non-null, then adds one entry
        /// per fact that TryGet finds, leaving the rest out. Because Dictionary.Add is used, two
        /// facts with the same persisted name throw ArgumentException.
        /// </summary>
        IDictionary<string, string> GetPayloadAsKeyValues(IFactStore factStore, IList<FactDefinition> allFacts, string version, PayloadFunc getPayload)
        {
            var factsPayload = new Dictionary<string, string>();
            if (version != null)
            {
                factsPayload.Add("FactDefinitionVersion", version);
            }
            foreach (var factIdentifier in allFacts)
            {
                FactValue factValue;
                if (factStore.TryGet(factIdentifier, out factValue))
                {
                    string name;
                    string value;
                    getPayload(factIdentifier, factValue, out name, out value);
                    factsPayload.Add(name, value);
                }
            }
            return factsPayload;
        }

        void GetFactPayload(FactDefinition factDefinition, FactValue factValue, out string name, out string value)
        {
            name = factDefinition.GetPersistedFactName();
            // The status is compared by its name, so any status other than Succeeded sends the
            // literal "__Failed" in place of the value.
            value = factValue.Status.ToString() == "Succeeded" ? factValue.Value : "__Failed";
        }

        void GetEvaluationPayload(FactDefinition factDefinition, FactValue factValue, out string name, out string value)
        {
            // A fact persisted as Ctx_Size becomes Ctx_Size_ET. A succeeded fact that took 12.5 ms
            // sends "12.5" in invariant format, and any other status sends "-1".
            name = factDefinition.GetPersistedFactName() + "_ET";
            value = factValue.Status.ToString() == "Succeeded" ?
                factValue.EvaluationTime.TotalMilliseconds.ToString(CultureInfo.InvariantCulture.NumberFormat) : "-1";
        }

        /// <summary>
        /// Sends both dictionaries synchronously with the token from the engine config. Any
        /// exception is logged and becomes a null return, which LogResponse treats as nothing to
        /// record.
        /// </summary>
        CLSResponse UploadFacts(IDictionary<string, string> basicPayload, IDictionary<string, string> payload, string appName, string appContext, string messageIdentifier)
        {
            var logger = Factory.GetInstance<ILogger>();
            var config = Factory.GetInstance<IEngineConfig>();

            CLSResponse clsResponse = null;

            try
            {
                clsResponse = CloudLoggerServiceFactory
                                .GetLoggingService(config.AnalyticsReporterToken, appName, appContext, m_clsLibraryConfigFilePath)
                                .LogSync(Scenario, messageIdentifier, MessageType.Enterprise, basicPayload, payload);

            }
            catch (Exception ex)
            {
                logger.LogError(SourceName, "Exception from CLSLibrary;Error : {0}", ex);
            }
            return clsResponse;
        }

        void LogUploadMessage(string messageFacts, string diagnosticsContext, string diagnosticsIdentifier)
        {
            Factory.GetInstance<IEngineDiagnostics>().AddEntry(diagnosticsContext, diagnosticsIdentifier, messageFacts);
        }


        void LogUploadStatus(Status uploadStatus)
        {
            Factory.GetInstance<IEngineDiagnostics>().AddEntry(SourceName, DiagnosticIdentifiers.UploadStatus, uploadStatus.ToString());
        }

        void LogFactsCount(int factCount)
        {
            Factory.GetInstance<IEngineDiagnostics>().AddEntry(SourceName, DiagnosticIdentifiers.FactsCount, factCount.ToString(CultureInfo.InvariantCulture));
        }

        static class DiagnosticIdentifiers
        {
            public const string UploadStatus = "UploadStatus";
            public const string FactsCount = "FactsCount";
        }

        delegate void PayloadFunc(FactDefinition factDefinition, FactValue factValue, out string FactName, out string FactValue);
    }
}
