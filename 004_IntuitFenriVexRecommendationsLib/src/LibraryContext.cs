/*
 * Configures the library and publishes one global context. A fluent builder collects the logger
 * and access point collection and registers engine and fetcher creators in Factory, and Initialize
 * makes the instance available through CurrentContext. Initialize must run before CurrentContext
 * is read, and ResetContext returns to the uninitialized state.
 */
namespace Intuit.FenriVex.RecommendationsLib
{
    using System;
    using Intuit.FenriVex.RecommendationsLib.Interfaces;

    public class LibraryContext
    {
        private static LibraryContext currentContext;

        public static LibraryContext CurrentContext
        {
            get
            {
                if (currentContext == null)
                {
                    throw new Exception("LibraryContext is not initialized");
                }

                return currentContext;
            }
        }

        public ILogger logger { get; private set; }

        public AccessPointCollection AccessPointCollection { get; set; }

        public LibraryContext()
            : this(null)
        {
        }

        public LibraryContext(ILogger logger)
        {
            this.logger = logger;
            if (logger != null)
            {
                // Registered immediately, before Initialize; WithLogger only stores the logger and
                // leaves registration to Initialize.
                Factory.SetCreator<ILogger>(() => logger);
            }
        }

        public static void ResetContext()
        {
            currentContext = null;
        }

        public LibraryContext WithLogger(ILogger logger)
        {
            this.logger = logger;
            return this;
        }

        public LibraryContext WithAccessPointCollection(AccessPointCollection accessPointCollection)
        {
            this.AccessPointCollection = accessPointCollection;
            return this;
        }

        public LibraryContext AddRecommendationEngineCreator(string recommendationSource, Func<IRecommendationEngine> creator)
        {
            // Writes straight into Factory's global registry, so the creator is visible at once
            // and outlives this context.
            Factory.SetRecommendationEngineCreator(recommendationSource, creator);
            return this;
        }

        public LibraryContext AddParameterFetcherCreator(string parameterSource, Func<IParameterFetcher> creator)
        {
            Factory.SetParameterFetcherCreator(parameterSource, creator);
            return this;
        }

        public void Initialize()
        {
            CommonUtils.EnsureNotNull(this.AccessPointCollection, "AccessPointCollection");
            if (logger != null)
            {
                Factory.SetCreator<ILogger>(() => logger);
            }

            // Set only after the collection check passes, so a failed Initialize leaves the
            // previous context in place.
            currentContext = this;
        }
    }
}
