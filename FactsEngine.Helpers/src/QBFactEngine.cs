/*
 * Turns the host's status notifications into engine runs and answers fact queries from the cache
 * of the last run. NotifyQBStatus copies the status and either builds the engine config through
 * QBFactEngineContext.Initialize or, when the company file is closed, stops any run in progress.
 * RunFactEngineNow checks that config and the multi-user flags, then registers a fresh store and
 * evaluator and runs a new Engine under a lock. The running engine is kept in a field so a close
 * notification on another thread can abort it.
 */
using System.Collections.Generic;
using Intuit.FenriVex.FactsEngine.API;
using Intuit.FenriVex.FactsEngine.Interfaces;
using ManagedCommon.Utils.Tracing;

namespace Intuit.FenriVex.FactsEngine.Helpers
{
    /// <summary>
    /// The engine as the host sees it: the host's status sets the engine up for the open company
    /// file, RunFactEngineNow runs it, and the facts of the last run are read back by name.
    /// </summary>
    public class QBFactEngine : IFactEngine, IFactValueProvider
    {
        private readonly object runLock = new object();
        private IDictionary<string, string> qbStatus = new Dictionary<string, string>();
        private IEngineConfig engineConfig;
        private Engine runningEngine;

        public void NotifyQBStatus(IDictionary<string, string> qbContext)
        {
            this.qbStatus = new Dictionary<string, string>(qbContext);
            // Cleared first, so a closed file or a throwing Initialize leaves no config and
            // RunFactEngineNow does nothing.
            this.engineConfig = null;
            if (!QBFactEngineContext.IsSet(this.qbStatus, QBFactEngineContext.CFOpen))
            {
                // The company file was closed: a run still going is stopped.
                Engine engine = this.runningEngine;
                // Read into a local because the run's finally block can null the field between the
                // check and Abort.
                if (engine != null)
                {
                    engine.Abort();
                }
                return;
            }
            this.engineConfig = QBFactEngineContext.Initialize(this.qbStatus);
        }

        public void RunFactEngineNow()
        {
            // Read once so a concurrent NotifyQBStatus cannot swap the config between the check
            // and the run.
            IEngineConfig config = this.engineConfig;
            if (config == null || !config.IsEngineTurnedOn)
            {
                TraceMessage.Info("FactsEngine: not run; no company file open or the engine is turned off");
                return;
            }
            // In multi-user mode both the config switch and the host's flag must be on; a missing
            // flag counts as off.
            if (QBFactEngineContext.IsSet(this.qbStatus, QBFactEngineContext.MultiUserMode) &&
                !(config.IsMultiUserSupportForFactsTurnedOn && QBFactEngineContext.IsSet(this.qbStatus, QBFactEngineContext.IPDFactsEnabledForMultiUser)))
            {
                TraceMessage.Info("FactsEngine: not run; facts are not enabled for multi-user mode");
                return;
            }
            // One run at a time; a second caller waits for the first to finish.
            lock (this.runLock)
            {
                QBFactEngineContext.BeginRun();
                this.runningEngine = new Engine();
                try
                {
                    this.runningEngine.Run();
                }
                finally
                {
                    // Cleared even when Run throws, so a later close does not abort a finished
                    // engine.
                    this.runningEngine = null;
                }
            }
        }

        public IFactValueProvider GetFactValueProvider()
        {
            return this;
        }

        public string GetFactValue(string factIdentifier)
        {
            string value;
            return FactStore.TryGetCachedFact(factIdentifier, out value) ? value : null;
        }

        public Dictionary<string, string> GetAllFacts()
        {
            return FactStore.GetCachedFacts();
        }
    }
}
