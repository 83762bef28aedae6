/*
 * Callers pass parameter names mapped to empty values for in-place filling.
 */
using System.Collections.Generic;

namespace Intuit.FenriVex.RecommendationsLib.Interfaces
{
    public interface IParameterFetcher
    {
        void GetParameterValues(IDictionary<string, string> parameters);
    }
}
