/*
 * Runs one pass of the facts engine and signals a system-wide named event when the pass ends. Run
 * resets the event, then RunInternal checks a per-company local timestamp. If a run is due, it
 * evaluates facts, reports them when allowed, records the run time and persists. If not, it only
 * persists. Abort can be called from another thread: it makes the evaluator throw, and Run catches
 * and logs that exception. Every collaborator is resolved through Factory, so creators for these
 * interfaces must be registered before the Engine is constructed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Intuit.FenriVex.FactsEngine.Interfaces;
using FactsEngineUid = Intuit.FenriVex.EventUploader.FactsEngineUid;

namespace Intuit.FenriVex.FactsEngine
{
    /// <summary>
    /// Engine allows for running a set of <see cref="FactDefinition"/>s - evaluating the values and storage of the computed values.
    /// </summary>
    public class Engine
    {

        /// <summary>
        /// Because the event is named, other processes can open it by this name and wait for a pass
        /// to finish.
        /// </summary>
        public static string EngineCompletedEventName = "{EE3A7B4E-2772-41F9-A8EC-EA93726B1680}";


        /// <summary>
        /// The writer (UpdateLastRunTimeLocally) and the parser (IsEngineRunDue) must share this
        /// exact format. It has no fractional seconds, and any other layout makes the parse fail.
        /// </summary>
        private const string PersistedDateTimeFormat = "dd-MM-yyyy HH:mm:ss";

        /// <summary>
        /// Engine's diagnostic source name
        /// </summary>
        public static readonly string DiagnosticSourceName = "Engine";

        private ILogger logger;
        private IFactDefinitionsProvider factDefinitionsProvider;
        private IFactEvaluator factEvaluator;
        private IFactPersistor factPesistor;

        private IFactStore factStore;
        private EventWaitHandle engineCompletedEvent;
        private string sessionId;

        /// <summary>
        /// Initializes a new instance of the <see cref="Engine"/> class
        /// </summary>
        public Engine()
        {
            // The event is manual-reset, so once Set it stays signalled for every waiter until the
            // next Run resets it. Factory.GetInstance throws for any type without a registered
            // creator, so those failures surface here.
            this.engineCompletedEvent = new EventWaitHandle(false, EventResetMode.ManualReset, EngineCompletedEventName);
            this.logger = Factory.GetInstance<ILogger>();
            this.factDefinitionsProvider = Factory.GetInstance<IFactDefinitionsProvider>();
            this.factEvaluator = Factory.GetInstance<IFactEvaluator>();
            this.factPesistor = Factory.GetInstance<IFactPersistor>();
            this.factStore = Factory.GetInstance<IFactStore>();

        }

        /// <summary>
        /// Runs the engine
        /// </summary>
        public void Run()
        {
            // Run never throws. Any failure is logged, and the finally block still signals
            // completion so waiters are not left blocked.
            try
            {
                // This must come first: a previous pass leaves the event signalled, so resetting
                // it makes waiters block until this pass ends.
                SetEngineStarted();
                RunInternal();
            }
            catch (Exception ex)
            {
                this.logger.LogError(DiagnosticSourceName, "Error running facts engine; Error:{0}", ex.ToString());
            }
            finally
            {
                SetEngineCompleted();
            }

        }

        public void Abort()
        {
            // Abort only raises the evaluator's abort signal. The evaluator throws at its next
            // check, and that exception unwinds through RunInternal into Run's catch.
            this.logger.LogInfo(DiagnosticSourceName, "Setting flag for abort");
            this.factEvaluator.Abort();
        }

        /// <summary>
        /// Runs the engine internal and hence will not throw any exceptions
        /// </summary>
        private void RunInternal()
        {
            try
            {
                // The session id is created first so the start diagnostics and log lines can carry
                // it.
                CreateSessionId();
                LogEngineStart();
                // engine started, but this may turn out to be a no-op
                if (!IsEngineRunDue())
                {
                    // Persist still runs on a skipped pass. Its DB-merge branch depends on the
                    // evaluator's IsFactEvaluationDone, which starts as true before any
                    // evaluation.
                    this.factPesistor.Persist();
                    return;
                }
                FactsEngineUid.Instance.EnsureAvailable();
                // If this throws, for example on abort, reporting, the timestamp update and
                // persisting are all skipped.
                this.factEvaluator.EvaluateFacts();
                // When the DB timestamp says evaluation is not due, the evaluator handles only
                // QBClientInfo facts and reports IsFactEvaluationDone as false. In that case
                // nothing is reported here.
                if (FactsCanBeReported())
                {
                    ReportFactsToServer(this.factStore, this.factDefinitionsProvider);
                }
                // The local run time advances only after a full evaluation, so a partial pass
                // leaves the next pass due.
                UpdateLastRunTimeLocally();
                this.factPesistor.Persist();
            }
            finally
            {
                // These run even when an exception escapes, and the exception then continues to
                // Run.
                LogEngineEnd();
                DumpDiagnostics();
            }
        }

        private bool IsEngineRunDue()
        {
            bool retVal = false;
            // If the entry is missing or cannot be parsed, MinValue is kept, which makes the run
            // due.
            DateTime lastRunTime = DateTime.MinValue;

            IPersistedEngineState persistedEngineState = Factory.GetInstance<IPersistedEngineState>();
            ICFMetadataProvider metadataProvider = Factory.GetInstance<ICFMetadataProvider>();
            IEngineConfig engineConfig = Factory.GetInstance<IEngineConfig>();
            string companyGUID = metadataProvider.CompanyGUID;

            string lastTime;
            if (persistedEngineState.TryGetEntry(companyGUID, "LastUpdatedTime", out lastTime))
            {
                DateTime parsedTime;
                if (DateTime.TryParseExact(lastTime, PersistedDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTime))
                {
                    lastRunTime = parsedTime;
                }
            }
            // For example, with a last run at 10:00 UTC and an UploadFrequency of one day, the
            // next run becomes due after 10:00 UTC the following day.
            DateTime nextRunTime = lastRunTime + engineConfig.UploadFrequency;
            // The comparison is strict, so at exactly nextRunTime the run is not yet due.
            if (DateTime.UtcNow > nextRunTime)
            {
                retVal = true;
                logger.LogInfo(DiagnosticSourceName, "Engine run is due; Last run time:{0}", lastRunTime.ToString(PersistedDateTimeFormat, CultureInfo.InvariantCulture));
            }
            else
            {
                logger.LogInfo(DiagnosticSourceName, "Engine run is not due; Last run time:{0}", lastRunTime.ToString(PersistedDateTimeFormat, CultureInfo.InvariantCulture));
            }

            return retVal;
        }

        private void UpdateLastRunTimeLocally()
        {
            // If evaluation was only partial, the stored time is left unchanged.
            if (!Factory.GetInstance<IFactEvaluator>().IsFactEvaluationDone)
            {
                return;
            }
            IPersistedEngineState persistedEngineState = Factory.GetInstance<IPersistedEngineState>();
            ICFMetadataProvider metadataProvider = Factory.GetInstance<ICFMetadataProvider>();
            string companyGUID = metadataProvider.CompanyGUID;

            // The time is in UTC and truncated to seconds in PersistedDateTimeFormat, so
            // IsEngineRunDue can parse it back.
            string timeNow = DateTime.UtcNow.ToString(PersistedDateTimeFormat, CultureInfo.InvariantCulture);
            persistedEngineState.AddEntry(companyGUID, "LastUpdatedTime", timeNow);
            persistedEngineState.Save();
        }

        private bool FactsCanBeReported()
        {
            // Both checks read the evaluator through Factory, not the field, so they agree with
            // this.factEvaluator only if the registered creator returns the same instance.
            return EngineContext.CurrentContext.TrackingEnabled && Factory.GetInstance<IFactEvaluator>().IsFactEvaluationDone;
        }

        private void ReportFactsToServer(IFactStore factStore, IFactDefinitionsProvider factDefinitonsProvider)
        {
            IAnalyticsReporter analyticsReporter = Factory.GetInstance<IAnalyticsReporter>();
            // The whole store is pushed, together with the fact definitions version.
            analyticsReporter.Push(factStore, factDefinitonsProvider.Version);
        }

        private void SetEngineStarted()
        {
            this.engineCompletedEvent.Reset();
        }

        private void SetEngineCompleted()
        {
            this.engineCompletedEvent.Set();
        }

        private void CreateSessionId()
        {
            // The "D" format gives the 36-character hyphenated form, which is then upper-cased.
            sessionId = Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);
            sessionId = sessionId.ToUpperInvariant();
            Factory.GetInstance<IEngineDiagnostics>().AddEntry(DiagnosticSourceName, DiagnosticIdentifiers.SessionId, sessionId);
        }

        private void LogEngineStart()
        {
            // This uses local time with milliseconds, unlike the UTC, seconds-only run timestamp.
            string engineStartTimeString = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture);
            Factory.GetInstance<IEngineDiagnostics>().AddEntry(DiagnosticSourceName, DiagnosticIdentifiers.StartTime, engineStartTimeString);
            this.logger.LogInfo(DiagnosticSourceName, "FactEngine started; Start time:{0}; SessionId:{1}", engineStartTimeString, sessionId);
        }

        private void LogEngineEnd()
        {
            // Despite the variable's name, the value recorded here is the end time.
            string engineStartTimeString = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture);
            Factory.GetInstance<IEngineDiagnostics>().AddEntry(DiagnosticSourceName, DiagnosticIdentifiers.EndTime, engineStartTimeString);
            this.logger.LogInfo(DiagnosticSourceName, "FactEngine ended; End time:{0}", engineStartTimeString);
        }

        private void DumpDiagnostics()
        {
            IEngineDiagnostics engineDiagnostics = Factory.GetInstance<IEngineDiagnostics>();
            IEngineConfig engineConfig = Factory.GetInstance<IEngineConfig>();

            // A null or empty path disables the file dump. The flag is still recorded in the
            // diagnostics below.
            bool dumpToFile = !String.IsNullOrEmpty(engineConfig.DiagnosticsFilePath);

            engineDiagnostics.AddEntry(DiagnosticSourceName, DiagnosticIdentifiers.DumpDiagnosticsToFile, dumpToFile.ToString());

            if (!dumpToFile)
            {
                return;
            }

            try
            {
                // FileMode.Create truncates any existing file, so each pass overwrites the
                // previous dump. FileShare.ReadWrite lets other readers keep the file open
                // meanwhile.
                using (Stream stream = File.Open(engineConfig.DiagnosticsFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    engineDiagnostics.DumpToStream(stream);
                }
            }
            catch (Exception ex)
            {
                // The error is swallowed because this runs inside RunInternal's finally, where a
                // throw would replace the exception already in flight.
                this.logger.LogWarning(DiagnosticSourceName, "Error while dumping diagnostics:{0}", ex.ToString());
            }
        }

        /// <summary>
        /// Diagnostic identifiers used by this class
        /// </summary>
        private static class DiagnosticIdentifiers
        {
            /// <summary>
            /// The start time of the engine 
            /// </summary>
            public static readonly string StartTime = "StartTime";

            /// <summary>
            /// The end time of the engine
            /// </summary>
            public static readonly string EndTime = "EndTime";

            /// <summary>
            /// A flag for specifying wether diagnostics were dumped to a stream
            /// </summary>
            public static readonly string DumpDiagnosticsToFile = "DumpDiagnosticsToFile";

            /// <summary>
            /// SessionId for the engine
            /// </summary>
            public static readonly string SessionId = "SessionId";
        }
    }

}
