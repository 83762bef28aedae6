/*
 * Loads recommendations for one access point by querying its configured engines in configuration
 * order and keeping the first accepted result. Each engine's parameters are built by grouping the
 * source's parameter definitions by fetch source, letting a fetcher fill their values, then laying
 * caller-supplied pairs on top. LoadRecommendations queries engines one after another on the
 * caller's thread; LoadRecommendationsAsync first tries foreground-capable engines and, if none
 * yields a non-empty list, hands the rest to a worker thread. Either path raises
 * RecommendationsModified once when it finishes, and Recommendations is only replaced when a
 * result is accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.FenriVex.RecommendationsLib.Consumer;
using Intuit.FenriVex.RecommendationsLib.Interfaces;
using System.Threading;
using Intuit.FenriVex.RecommendationsLib.Consumer.Interfaces;

namespace Intuit.FenriVex.RecommendationsLib
{
    public class RecommendationsProvider : IRecommendationsProvider
    {
        private const int DefaultFeedbackPostTimeout = 5000;

        private const string LoggingSource = "RecommendationsProvider";

        /// <summary>
        /// Used to look up the configuration again on every load, so each load sees the current
        /// configuration.
        /// </summary>
        private string accessPointId;
        
        private ILogger logger;

        /// <summary>
        /// Caller-supplied pairs merged into every engine's parameters after fetching, so they
        /// override a fetched value with the same name.
        /// </summary>
        private IDictionary<string, string> apSpecificValues;

        /// <summary>
        /// One slot per configured source, index-aligned with RecommendationSources; rebuilt by
        /// each asynchronous load and read by its worker thread.
        /// </summary>
        private EngineContext[] engineContexts;

        /// <summary>
        /// Starts as an empty list; replaced only when a load accepts an engine's result.
        /// </summary>
        public IList<Recommendation> Recommendations { get; private set; }

        /// <summary>
        /// Holds the status of the most recently queried engine; only LoadRecommendations resets it
        /// to InvalidProviderStatus first.
        /// </summary>
        public ProviderStatus Status { get; private set; }

        /// <summary>
        /// After an asynchronous load that falls back to the worker thread, handlers run on that
        /// worker thread, not the caller's.
        /// </summary>
        public event EventHandler RecommendationsModified;

        public RecommendationsProvider(string accessPointId)
        {
            this.accessPointId = accessPointId;

            this.logger = Factory.GetInstance<ILogger>();
            this.apSpecificValues = new Dictionary<string, string>();
            
            Recommendations = new List<Recommendation>();
            Status = ProviderStatus.InvalidProviderStatus;
        }

        /// <summary>
        /// Returns this so calls can be chained; a null or empty key is logged and ignored, a
        /// whitespace key is accepted, and a repeated key keeps its last value.
        /// </summary>
        public IRecommendationsProvider AddKeyValuePair(string key, string value)
        {
            if (string.IsNullOrEmpty(key))
            {
                logger.LogWarning(LoggingSource, "Ignoring empty or null key name for access point {0}", this.accessPointId);
                return this;
            }

            this.apSpecificValues[key] = value;

            return this;
        }

        /// <summary>
        /// Creates each engine and builds its parameters just before querying it, stopping at the
        /// first Succeeded status; that engine's list is accepted even when empty. With no sources,
        /// or an exception before any engine answers, Status stays InvalidProviderStatus;
        /// exceptions are logged, not rethrown.
        /// </summary>
        public void LoadRecommendations()
        {
            Status = ProviderStatus.InvalidProviderStatus;
            try
            {
                AccessPointConfiguration accessPointConfiguration = GetAccessPointConfiguration();

                foreach (var recSource in accessPointConfiguration.RecommendationSources)
                {
                    var engine = Factory.GetRecommendationEngineInstance(recSource.RecommendationSourceName);
                    var recParameters = PopulateParameterValues(recSource.ParameterIdentifiers);

                    IList<Recommendation> recommendations;
                    Status = engine.GetRecommendations(recSource.Id, recParameters, out recommendations);
                    if (Status == ProviderStatus.Succeeded)
                    {
                        this.Recommendations = recommendations;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                logger.LogError(LoggingSource, "Error during loading of Recommendations {0}", e.ToString());
            }
            finally
            {
                // Runs after success, failure or a logged exception, so listeners always learn the
                // load ended.
                OnRecommendationsModified();
            }
        }

        /// <summary>
        /// Unlike the synchronous path, every engine is created and every source's parameters are
        /// fetched up front on the calling thread.
        /// </summary>
        public void LoadRecommendationsAsync()
        {
            // Cleared only after the worker thread has started, so exactly one of this finally
            // block and the worker's raises the event; an exception before the hand-off still
            // notifies listeners here.
            bool isRecommendationModifedEventRaised = true;
            try
            {
                AccessPointConfiguration accessPointConfiguration = GetAccessPointConfiguration();
                PopulateEngineContexts(accessPointConfiguration);

                LoadRecommendationsFromEngines(accessPointConfiguration, EngineThreadSupport.ForeGround);

                if (AreForegroundRecommendationsUsable())
                {
                    // The finally block still runs on this return and raises the event, since the
                    // flag is still true.
                    return; // foreground has successfully loaded
                }

                // proceed to load from other engines in a background thread
                LoadRecommendationsInBackgroundThread(accessPointConfiguration);
                isRecommendationModifedEventRaised = false;
            }
            catch (Exception ex)
            {
                logger.LogError(LoggingSource, "Error during loading of Recommendations:{0}", ex.ToString());
            }
            finally
            {
                if (isRecommendationModifedEventRaised)
                {
                    OnRecommendationsModified();
                }
            }
        }

        /// <summary>
        /// Contexts follow RecommendationSources order so later passes can use one loop index for
        /// both; recommendations starts null, meaning no result yet.
        /// </summary>
        private void PopulateEngineContexts(AccessPointConfiguration accessPointConfiguration)
        {
            int engineCount = accessPointConfiguration.RecommendationSources.Count;
            engineContexts = new EngineContext[engineCount];

            for (int i = 0; i < engineCount; ++i)
            {
                var recSource = accessPointConfiguration.RecommendationSources[i];

                var engine = Factory.GetRecommendationEngineInstance(recSource.RecommendationSourceName);
                var recParameters = PopulateParameterValues(recSource.ParameterIdentifiers);

                EngineContext engineContext = new EngineContext
                {
                    engine = engine,
                    recommendations = null,
                    reParameters = recParameters
                };

                engineContexts[i] = engineContext;
            }
        }

        /// <summary>
        /// Queries only engines whose ThreadSupport shares a bit with threadSupport and stops at
        /// the first Succeeded status, overwriting Status for each engine queried. An engine
        /// flagged ForeGround | BackGround (6) matches both passes, so it can be queried again in
        /// the background pass.
        /// </summary>
        private void LoadRecommendationsFromEngines(
                AccessPointConfiguration accessPointConfiguration, 
                EngineThreadSupport threadSupport)
        {
            int engineCount = accessPointConfiguration.RecommendationSources.Count;
            
            // find the most preferred recommendation-engine
            for (int i = 0; i < engineCount; ++i)
            {
                var recSource = accessPointConfiguration.RecommendationSources[i];
                var engine = engineContexts[i].engine;
                
                // Example: a ForeGround engine (2) in the background pass gives 2 & 4 = 0 and is
                // skipped.
                if ((engine.ThreadSupport & threadSupport) != 0)
                {
                    var recParameters = engineContexts[i].reParameters;

                    IList<Recommendation> recommendations;
                    Status = engine.GetRecommendations(recSource.Id, recParameters, out recommendations);
                    if (Status == ProviderStatus.Succeeded) // stop loading recommendations from engines when even one-engine succeeds
                    {
                        // Stored in the engine's own slot; the usability checks decide which slot
                        // becomes Recommendations.
                        engineContexts[i].recommendations = recommendations;
                        break;
                    }
                }
            }
        }

        // loads recommendations that the engines could not load in the foreground thread
        private void LoadRecommendationsInBackgroundThread(AccessPointConfiguration accessPointConfiguration)
        {
            // load BACK-GROUND engine recommendations in a background worker thread
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                // Runs the background pass, then publishes the earliest non-empty slot in
                // configuration order; exceptions are logged here instead of escaping the worker
                // thread.
                try
                {
                    LoadRecommendationsFromEngines(accessPointConfiguration, EngineThreadSupport.BackGround);
                    AreAnyRecommendationsUsable();
                }
                catch (Exception ex)
                {
                    logger.LogError(LoggingSource, "Error during loading of Recommendations {0}", ex.ToString());
                }
                finally
                {
                    OnRecommendationsModified();
                }
            });
            // Must be set before Start, since the apartment state cannot change once the thread
            // runs.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private AccessPointConfiguration GetAccessPointConfiguration()
        {
            return LibraryContext.CurrentContext.AccessPointCollection.GetAccessPointById(this.accessPointId);
        }

        /// <summary>
        /// Example: parameter A from "shell" and B from "Shell" collapse to source "SHELL"; that
        /// source's fetcher receives {A:"", B:""}, fills them, and they are copied into the result.
        /// If two sources supply the same name, the one processed later wins, and access point
        /// values, applied last, win over both.
        /// </summary>
        private IDictionary<string, string> PopulateParameterValues(IList<Parameter> parameters)
        {
            // traverse the list of parameters, get the value of the parameter
            // and fill it in the returned dictionary.
            // Sources of this parameter can vary (FenriVex Framework, Shell etc)
            // A fetcher fetches the value for a given source.
            Dictionary<string, string> parameterValues = new Dictionary<string, string>();

            var parameterSources = GetParameterSources(parameters);

            foreach (var parameterSource in parameterSources)
            {
                // get parameters names for this source ( we know the parameter names but we dont know about param values since this is the reason for this class)
                var parameterNamesForSource = GetParameterNamesForSource(parameterSource, parameters);
                FillParameterValuesUsingSource(parameterSource, parameterNamesForSource);

                // copy all the parameters we got from this source to the dictionry which is being built here
                parameterValues.Append(parameterNamesForSource);
            }

            IncludeAccessPointSpecificValues(parameterValues);

            return parameterValues;
        }

        /// <summary>
        /// Upper-casing with the invariant culture merges differently cased spellings into one
        /// source; Source must be non-null.
        /// </summary>
        private IList<string> GetParameterSources(IList<Parameter> parameters)
        {
            HashSet<string> sources = new HashSet<string>();
            foreach (var parameter in parameters)
            {
                sources.Add(parameter.Source.ToUpperInvariant());
            }

            return sources.ToList();
        }

        /// <summary>
        /// Case-insensitive matching lets the upper-cased source still find its original spellings;
        /// duplicate names collapse into one key holding an empty placeholder.
        /// </summary>
        private IDictionary<string, string> GetParameterNamesForSource(string parameterSource, IList<Parameter> parameters)
        {
            Dictionary<string, string> parameterNamesForSource = new Dictionary<string, string>();

            foreach (var parameter in parameters)
            {
                if (String.Compare(parameter.Source, parameterSource, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // needed parameter names of this source, so fill an entry with ""
                    parameterNamesForSource[parameter.Name] = string.Empty;
                }
            }
            return parameterNamesForSource;
        }

        /// <summary>
        /// The fetcher writes into the dictionary it receives, and the caller reads the values back
        /// from that same instance.
        /// </summary>
        private static void FillParameterValuesUsingSource(string parameterSource, IDictionary<string, string> parameterValuesForSource)
        {
            var fetcher = Factory.GetParameterFetcherInstance(parameterSource);
            fetcher.GetParameterValues(parameterValuesForSource);
        }

        /// <summary>
        /// Runs after all fetched values are merged, so these pairs override fetched values of the
        /// same name.
        /// </summary>
        private void IncludeAccessPointSpecificValues(Dictionary<string, string> keyValues)
        {
            keyValues.Append(this.apSpecificValues);
        }

        /// <summary>
        /// A Succeeded engine with an empty list does not count, so the asynchronous load then
        /// falls back to the worker thread. Only an engine whose ThreadSupport is exactly
        /// BackGround (4) ends the scan; a dual engine (6) is still examined.
        /// </summary>
        private bool AreForegroundRecommendationsUsable()
        {
            // see if foreground engines have loaded successfully
            bool forgroundEnginesSucceeded = false;
            int engineCount = engineContexts.Length;
            for (int i = 0; i < engineCount; ++i)
            {
                if (engineContexts[i].engine.ThreadSupport == EngineThreadSupport.BackGround)
                {
                    // first BG engine reached meaning no more FG engines
                    break;
                }
                
                if (engineContexts[i].recommendations != null && engineContexts[i].recommendations.Count > 0)
                {
                    this.Recommendations = engineContexts[i].recommendations;
                    forgroundEnginesSucceeded = true;
                    break;
                }
            }

            return forgroundEnginesSucceeded;
        }

        /// <summary>
        /// Scans every slot regardless of thread support, so the earliest non-empty result wins,
        /// even one the foreground pass stored.
        /// </summary>
        private bool AreAnyRecommendationsUsable()
        {
            // see if any engines have loaded successfully
            bool anyEnginesSucceeded = false;
            int engineCount = engineContexts.Length;
            for (int i = 0; i < engineCount; ++i)
            {
                if (engineContexts[i].recommendations != null && engineContexts[i].recommendations.Count > 0)
                {
                    this.Recommendations = engineContexts[i].recommendations;
                    anyEnginesSucceeded = true;
                    break;
                }
            }

            return anyEnginesSucceeded;
        }

        private void OnRecommendationsModified()
        {
            // Invokes only when at least one handler is attached, with this as sender and
            // EventArgs.Empty.
            if (RecommendationsModified != null)
            {
                this.RecommendationsModified(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Per-source state for an asynchronous load: the engine, its pre-fetched parameters, and
        /// its result, set only when that engine returns Succeeded.
        /// </summary>
        private class EngineContext
        {
            public IRecommendationEngine engine;
            public IList<Recommendation> recommendations;
            public IDictionary<string, string> reParameters;
        }
    }
}
