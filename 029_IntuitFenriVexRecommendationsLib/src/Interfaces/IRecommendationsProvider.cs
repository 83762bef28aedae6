namespace Intuit.FenriVex.RecommendationsLib.Consumer.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface for provider class to provide list of recommendations
    /// </summary>
    public interface IRecommendationsProvider
    {
        /// <summary>
        /// Gets the recommendations.
        /// </summary>
        IList<Recommendation> Recommendations
        {
            // Only a getter is required, so implementations choose how the list is filled; the
            // fallback provider always returns an empty list.
            get;
        }

        /// <summary>
        /// Adds key-value pairs.
        /// </summary>
        /// <param name="key">
        /// E.g. Industry
        /// </param>
        /// <param name="value">
        /// E.g. Restaurants
        /// </param>
        /// <returns>The same instance.</returns>
        IRecommendationsProvider AddKeyValuePair(string key, string value);

        /// <summary>
        /// Loads recommendations with specified key-value pairs.
        /// </summary>
        void LoadRecommendations();
    }
}
