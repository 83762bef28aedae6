/*
 * Read access to fact values, either by a single identifier or all at once.
 */
using System.Collections.Generic;

namespace Intuit.FenriVex.FactsEngine.API
{
    public interface IFactValueProvider
    {
        string GetFactValue(string factIdentifier);
        Dictionary<string, string> GetAllFacts();
    }
}
