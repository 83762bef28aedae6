/*
 * Engine contract: states its supported thread kinds and returns a status, with recommendations
 * through an out list, for a context id and parameters.
 */
using System.Collections.Generic;
using Intuit.FenriVex.RecommendationsLib.Consumer;

namespace Intuit.FenriVex.RecommendationsLib.Interfaces
{
    public interface IRecommendationEngine
    {
        EngineThreadSupport ThreadSupport
        {
            get;
        }

        ProviderStatus GetRecommendations(string recommendationContextId, IDictionary<string, string> reParameters, out IList<Recommendation> recommendations);
    }
}
