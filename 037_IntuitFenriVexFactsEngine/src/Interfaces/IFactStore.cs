namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// The facts of one run, and the cache that hands the last stored facts to readers.
    /// </summary>
    public interface IFactStore
    {
        void Put(FactDefinition factDefinition, FactValue factValue);

        bool TryGet(FactDefinition factDefinition, out FactValue factValue);

        IDictionary<FactDefinition, FactValue> FactKeyValues { get; }

        IList<FactDefinition> GetAllFactIdentifier();

        void PutFactsToCache();
    }
}
