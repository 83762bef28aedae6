/*
 * The object returned by the factory must implement this contract; its three methods back the
 * static API's delegates.
 */
using System.Collections.Generic;

namespace Intuit.FenriVex.FactsEngine.API
{
    public interface IFactEngine
    {
         void NotifyQBStatus(IDictionary<string, string> qbContext);
         void RunFactEngineNow();
         IFactValueProvider GetFactValueProvider();
    }
}
