namespace Intuit.FenriVex.RecommendationsLib.Consumer
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Intuit.FenriVex.RecommendationsLib.Consumer.Interfaces;

    /// <summary>
    /// Fallback provider used when the real one cannot be loaded, so callers always get a working
    /// instance that yields no recommendations.
    /// </summary>
    [ExcludeFromCodeCoverage]
    /// <summary>
    /// Provides List of recommendations
    /// </summary>
    internal class DummyRecommendationsProvider : IRecommendationsProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DummyRecommendationsProvider"/> class.
        /// </summary>
        public DummyRecommendationsProvider()
        {
            // The list is created here so Recommendations is never null; it stays empty because
            // nothing ever adds to it.
            this.Recommendations = new List<Recommendation>();
        }

        /// <summary>
        /// Gets list of recommendations
        /// </summary>
        public IList<Recommendation> Recommendations
        {
            get;
            private set;
        }

        /// <summary>
        /// Adds key-value pairs.
        /// </summary>
        /// <param name="key">E.g. Industry</param>
        /// <param name="value">E.g. Restaurants</param>
        /// <returns>The same instance.</returns>
        public IRecommendationsProvider AddKeyValuePair(string key, string value)
        {
            // Pairs are discarded, yet the same instance is returned so chained calls still work.
            return this;
        }

        /// <summary>
        /// Loads recommendations with specified key-value pairs.
        /// </summary>
        public void LoadRecommendations()
        {
            // no-op
        }
    }
}
