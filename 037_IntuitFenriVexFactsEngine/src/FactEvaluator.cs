using System;
using System.Collections.Generic;
using System.Threading;
using Intuit.FenriVex.FactsEngine.Interfaces;

namespace Intuit.FenriVex.FactsEngine
{
    /// <exclude />
    public class FactEvaluator : IFactEvaluator
    {
        /// <summary>
        /// Logger's source name
        /// </summary>
        public const string LoggerSourceName = "FactEvaluator";

        private IDictionary<string, FactSourceState> factSources;
        private EventWaitHandle engineAbortEvent;
        /// <summary>
        /// Starts true so IsFactEvaluationDone reports true until EvaluateFacts has decided
        /// otherwise.
        /// </summary>
        private bool isFactEvaluated = true;
        private ILogger logger;
        private object lockObject = new object();
        /// <summary>
        /// Initializes a new instance of the <see cref="FactEvaluator"/> class
        /// </summary>
        public FactEvaluator()
        {
            // AutoReset: a single Abort releases one wait and then resets, so only the first
            // throttle check after an abort sees it.
            this.engineAbortEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
            // Source keys ignore case, so "SQL" and "sql" share an entry.
            this.factSources = new Dictionary<string, FactSourceState>(StringComparer.InvariantCultureIgnoreCase);
            this.logger = Factory.GetInstance<ILogger>();
        }
        /// <summary>
        /// Checks for aborts in the engine
        /// </summary>
        private void CheckForEngineAbort()
        {
            // A zero wait only polls the abort event and throws if it is signalled.
            ThrottleFactEvaluation(TimeSpan.Zero);
        }
        /// <summary>
        /// Evaluates facts using this instance
        /// </summary>
        public void EvaluateFacts()
        {
            CheckForEngineAbort();

            IFactDefinitionsProvider factDefinitonsProvider = Factory.GetInstance<IFactDefinitionsProvider>();
            IFactStore factStore = Factory.GetInstance<IFactStore>();
            IMUSupport muSupport = Factory.GetInstance<IMUSupport>();

            // Forces every run to read the definitions again.
            factDefinitonsProvider.ReloadDefinitions();
            if (IsEvaluationDue(muSupport))
            {
                // The DB timestamp is stamped before evaluating, so a run that fails later still
                // counts as done for the next upload window.
                this.isFactEvaluated = true;
                muSupport.SetFactEngineRunDBTimeStamp(DateTime.UtcNow);
            }
            else
            {
                // When not due, only definitions flagged IsQBClientInfo are evaluated and nothing
                // is written to the DB.
                this.isFactEvaluated = false;
            }

            EvaluateFactsNow(factDefinitonsProvider, factStore);

            if (this.isFactEvaluated)
            {
                PersistToDB(muSupport, factStore);
            }
            CheckForEngineAbort();
        }

        private void PersistToDB(IMUSupport muSupport, IFactStore factStore)
        {
            List<AbmcCFFacts> cfFacts = new List<AbmcCFFacts>();
            foreach (var keyValueItem in factStore.FactKeyValues)
            {
                // Client-info facts are left out of the DB.
                if (!keyValueItem.Key.IsQBClientInfo)
                {
                    AbmcCFFacts cfFact = new AbmcCFFacts();
                    // The key is "Context_Name", or just the name when there is no context; for
                    // example context "Co.A" and name "x.y" gives "Co_A_x_y" once dots are
                    // replaced.
                    string factKey = string.IsNullOrEmpty(keyValueItem.Key.SourceTypeContext) ? keyValueItem.Key.IdentifierName :
                    keyValueItem.Key.SourceTypeContext + "_" + keyValueItem.Key.IdentifierName;
                    //No need to set fact type as of now
                    if (factKey.Contains("."))
                    {
                        factKey = factKey.Replace('.', '_');
                    }
                    cfFact.FactKey = factKey;
                    cfFact.FactValue = keyValueItem.Value.Value;
                    cfFact.FactType = string.Empty;
                    cfFacts.Add(cfFact);
                }
            }
            muSupport.PersistFacts(cfFacts);
        }

        /// <summary>
        /// Evaluates facts immediately
        /// </summary>
        /// <param name="factDefinitonsProvider">Fact definitions provider used to retrieve the definitions</param>
        /// <param name="factStore">Fact store in which the facts will be placed</param>
        private void EvaluateFactsNow(IFactDefinitionsProvider factDefinitonsProvider, IFactStore factStore)
        {
            foreach (FactDefinition factDefinition in factDefinitonsProvider.FactDefinitionsList)
            {
                if(this.isFactEvaluated || factDefinition.IsQBClientInfo)
                {
                    // Each definition waits the configured throttle time first, which is also
                    // where an abort is noticed mid-run.
                    ThrottleFactEvaluation();
                    EvaluateFactForEach(factStore, factDefinition);
                }
            }
        }

        /// <summary>
        /// Allows for a throttle based on the configuration value stored in <seealso cref="IEngineConfig.ThrottleTimeFactEvaluation"/>
        /// </summary>
        private void ThrottleFactEvaluation()
        {
            IEngineConfig config = Factory.GetInstance<IEngineConfig>();
            if (config != null)
            {
                ThrottleFactEvaluation(config.ThrottleTimeFactEvaluation);
            }
        }

        /// <summary>
        /// Allows for a Sleep in the current thread and and checks for event
        /// </summary>
        /// <param name="waitTime">Time to wait</param>
        private void ThrottleFactEvaluation(TimeSpan waitTime)
        {
            // Returns true only if Abort signalled the event within the wait; the exception then
            // ends the whole evaluation.
            if (this.engineAbortEvent.WaitOne(waitTime))
            {
                throw new Exception("Engine was aborted while Fact Evaluation");
            }
        }

        /// <summary>
        /// Evaluates the Fact for each factDefinition against the given factStore
        /// </summary>
        /// <param name="factStore">Fact store containing the fact values</param>
        /// <param name="factDefinition">Fact definition for which the value has to be evaluated and put into context source</param>
        private void EvaluateFactForEach(IFactStore factStore, FactDefinition factDefinition)
        {
            FactSourceState factSourceState = null;

            try
            {
                factSourceState = GetFactSource(factDefinition.SourceTypeName);
                FactValue factValue = null;
                if (factSourceState.FactSource != null)
                {
                    factValue = EvaluateFact(factSourceState.FactSource, factDefinition);
                }
                else
                {
                    // A source that could not be created still yields a Failed value carrying the
                    // creation error, so every evaluated definition has an entry in the store.
                    factValue = new FactValue(null, FactValueStatus.Failed, factSourceState.StatusMessage);
                }
                factStore.Put(factDefinition, factValue);
            }
            finally
            {
                // A new source is created and cleaned up for each definition; nothing is reused
                // between facts.
                if (factSourceState != null && factSourceState.FactSource != null )
                {
                    CleanupFactSource(factDefinition.SourceTypeName, factSourceState.FactSource, true);
                }
            }
        }

        /// <summary>
        /// Evaluates the given fact
        /// </summary>
        /// <param name="factSource">Source of the fact</param>
        /// <param name="factDefinition">Definition of the fact to be computed</param>
        /// <returns>Value fo fact evaluated</returns>
        private FactValue EvaluateFact(IFactSource factSource, FactDefinition factDefinition)
        {
            FactValue factValue = null;

            try
            {
                // A throwing source is turned into a Failed value, so one bad fact does not stop
                // the loop.
                factValue = factSource.Evaluate(factDefinition);
            }
            catch(Exception ex)
            {
                logger.LogWarning(LoggerSourceName, "Error evaluating fact:{0}; Error:{1}", factDefinition, ex.ToString());
                logger.LogDebug(LoggerSourceName, "Query:{0}", factDefinition.Query);
                factValue = new FactValue(null, FactValueStatus.Failed, ex.Message);
            }

            return factValue;
        }

        /// <summary>
        /// Gets the source for facts
        /// </summary>
        /// <param name="factSourceType"></param>
        /// <returns></returns>
        private FactSourceState GetFactSource(string factSourceType)
        {
            // The lock serialises creation with Abort, which clears all sources under the same
            // lock.
            lock (this.lockObject)
            {
                // establish that we should still be proceeding before creating the source
                ThrottleFactEvaluation(TimeSpan.Zero);
                FactSourceState factSourceState = CreateFactSource(factSourceType);
                // Registered so that Abort can clean up a source while it is still evaluating.
                factSources[factSourceType] = factSourceState;

                return factSourceState;
            }
        }

        /// <summary>
        /// Creates the fact source
        /// </summary>
        /// <param name="factSourceType">Type of the fact source</param>
        /// <returns>FactSource of the given type</returns>
        private FactSourceState CreateFactSource(string factSourceType)
        {
            // Starts as a failed state, so a null source from the context also reports "Unable to
            // get factSource".
            FactSourceState retVal = new FactSourceState { FactSource = null, StatusMessage = string.Format("Unable to get factSource:{0}", factSourceType) };
            try
            {
                IFactSource factSource = EngineContext.CurrentContext.GetFactSource(factSourceType);

                if (factSource != null)
                {
                    factSource.Initialize(logger);
                    retVal = new FactSourceState { FactSource = factSource, StatusMessage = null };
                }
            }
            catch (Exception ex)
            {
                logger.LogError(LoggerSourceName, "Error initializing fact source {0}; Error:{1}", factSourceType, ex.ToString());
                retVal = new FactSourceState { FactSource = null, StatusMessage = ex.Message };
            }

            return retVal;
        }

        /// <summary>
        /// Cleans up fact sources
        /// </summary>
        private void CleanupFactSources()
        {
            lock (this.lockObject)
            {
                foreach (KeyValuePair<string, FactSourceState> factSource in this.factSources)
                {
                    if (factSource.Value != null && factSource.Value.FactSource != null)
                    {
                        CleanupFactSource(factSource.Key, factSource.Value.FactSource, false);
                    }
                }

                // Passing false above avoids removing entries while iterating the dictionary; they
                // are all cleared here.
                this.factSources.Clear();
            }
        }

        /// <summary>
        /// Clean up a factSource. 
        /// This function doesn't acquire the lock and should be called only from function that has lock. Eg : CleanupFactSources - lock is acquired in that function
        /// </summary>
        /// <param name="factSourceType">Type of the fact source</param>
        /// <param name="factSource">Fact source to clean</param>
        /// <param name="removeFromFactSources">
        /// Determines whether to remove the entry from <see cref="factSources"/>
        /// Should be passed as false when cleaning up all factSources.
        /// </param>
        private void CleanupFactSource(string factSourceType, IFactSource factSource, bool removeFromFactSources = true)
        {
            try
            {
                // The lock is re-entrant, so calling this while already holding it in
                // CleanupFactSources is allowed.
                lock (this.lockObject)
                {
                    factSource.Cleanup();
                    if (removeFromFactSources)
                    {
                        this.factSources.Remove(factSourceType);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.LogWarning(LoggerSourceName, "Error cleaning up fact source:{0}; Error:{1}", factSourceType, ex.ToString());
            }
        }

        public void Abort()
        {
            // The event is set before cleanup so the running evaluation stops at its next throttle
            // check.
            this.engineAbortEvent.Set();
            CleanupFactSources();
        }

        public bool IsFactEvaluationDone
        {
            get { return this.isFactEvaluated; }
        }

        private bool IsEvaluationDue(IMUSupport muSupport)
        {
            bool retVal = true;
            try
            {
                DateTime dbTime = muSupport.GetFactEngineRunDBTimeStamp();
                IEngineConfig engineConfig = Factory.GetInstance<IEngineConfig>();
                // Any failure reading the timestamp or config treats the evaluation as due, so
                // errors never suppress a run.
                if (DateTime.UtcNow > dbTime + engineConfig.UploadFrequency)
                {
                    retVal = true;
                    logger.LogInfo(LoggerSourceName, "Evaluation is due as per DB timestamp; Last DB time:{0}; Current UTC time:{1}",
                        dbTime.ToString(),DateTime.UtcNow.ToString());
                }
                else
                {
                    retVal = false;
                    logger.LogInfo(LoggerSourceName, "Evaluation is not due as per DB timestamp; Last DB time:{0}; Current UTC time:{1}",
                        dbTime.ToString(), DateTime.UtcNow.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.LogError(LoggerSourceName, "Error in IsEvaluationRequired: Error:{0}", ex.ToString());
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// A class that encapsulates the state of each fact source
        /// </summary>
        private class FactSourceState
        {
            public IFactSource FactSource { get; set; }
            public string StatusMessage { get; set; }
        }
    }

    internal class FactNotFoundException : Exception
    {
        public FactNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
