namespace Intuit.FenriVex.FactsEngine
{
    using System.Collections.Generic;
    using Intuit.FenriVex.FactsEngine.Interfaces;

    /// <summary>
    /// The facts of one run. PutFactsToCache hands them, by persisted fact name, to the cache that
    /// readers of the last facts use between runs.
    /// </summary>
    public class FactStore : IFactStore
    {
        private static IDictionary<string, string> cachedFacts = new Dictionary<string, string>();

        private readonly IDictionary<FactDefinition, FactValue> factKeyValues = new Dictionary<FactDefinition, FactValue>();

        public IDictionary<FactDefinition, FactValue> FactKeyValues
        {
            get { return this.factKeyValues; }
        }

        public void Put(FactDefinition factDefinition, FactValue factValue)
        {
            this.factKeyValues[factDefinition] = factValue;
        }

        public bool TryGet(FactDefinition factDefinition, out FactValue factValue)
        {
            return this.factKeyValues.TryGetValue(factDefinition, out factValue);
        }

        public IList<FactDefinition> GetAllFactIdentifier()
        {
            return new List<FactDefinition>(this.factKeyValues.Keys);
        }

        public void PutFactsToCache()
        {
            var facts = new Dictionary<string, string>();
            foreach (var keyValue in this.factKeyValues)
            {
                facts[keyValue.Key.GetPersistedFactName()] = keyValue.Value.Value;
            }
            // Replaced as a whole, so a reader sees either the previous facts or these.
            cachedFacts = facts;
        }

        public static bool TryGetCachedFact(string factName, out string value)
        {
            return cachedFacts.TryGetValue(factName, out value);
        }

        public static Dictionary<string, string> GetCachedFacts()
        {
            return new Dictionary<string, string>(cachedFacts);
        }
    }
}
