/*
 * Fills the shared fact store with database-persisted facts when the evaluator skipped full
 * evaluation, then writes the store to the cache. A fact already in the store from this pass takes
 * precedence over its persisted copy, and the remaining persisted facts are re-added with source
 * type "DB". Engine calls Persist both after evaluation and on passes that are not due.
 */
using Intuit.FenriVex.FactsEngine.Interfaces;
using System.Collections.Generic;

namespace Intuit.FenriVex.FactsEngine
{
    /// <summary>
    /// Class for persisting facts from cache to DB.
    /// </summary>
    public class FactPersistor : IFactPersistor
    {
        public void Persist()
        {
            IFactStore factStore = Factory.GetInstance<IFactStore>();
            
            IMUSupport muSupport = Factory.GetInstance<IMUSupport>();
            IFactEvaluator factEvaluator = Factory.GetInstance<IFactEvaluator>();
            ILogger logger = Factory.GetInstance<ILogger>();

            // After a full evaluation the store already holds every fresh fact, so only the cache
            // write below runs.
            if (!factEvaluator.IsFactEvaluationDone)
            {
                List<AbmcCFFacts> abmcCFFacts = muSupport.GetPersistedFacts();                              

                Dictionary<string, AbmcCFFacts> keyValuesAbmcCFFacts = CreateDBFactDictionary(abmcCFFacts);

                // Any DB entry whose persisted name matches a fact already in the store is
                // dropped, so the freshly evaluated value is kept.
                foreach (FactDefinition factDefinition in factStore.FactKeyValues.Keys)
                {
                    string persistedFactName = factDefinition.GetPersistedFactName();
                    AbmcCFFacts abmcCFFact;
                    if(keyValuesAbmcCFFacts.TryGetValue(persistedFactName, out abmcCFFact))
                    {
                        logger.LogWarning("FactoryPersistor", "Duplicate fact found in DB for factname : {0}", persistedFactName);
                        keyValuesAbmcCFFacts.Remove(persistedFactName);
                    }
                }

                foreach (var keyValuesAbmcCFFact in keyValuesAbmcCFFacts)
                {
                    var abmcCFFact = keyValuesAbmcCFFact.Value;
                    // Each remaining DB fact is stored under its FactKey with source type "DB".
                    FactDefinition factDefinition = new FactDefinition(abmcCFFact.FactKey, "DB");
                    FactValue factValue = new FactValue(abmcCFFact.FactValue);
                    factStore.Put(factDefinition, factValue);
                }
            }
            Factory.GetInstance<IFactStore>().PutFactsToCache();
        }

        private Dictionary<string, AbmcCFFacts> CreateDBFactDictionary(List<AbmcCFFacts> abmcCFFacts)
        {
            Dictionary<string, AbmcCFFacts> retVal = new Dictionary<string, AbmcCFFacts>();
            foreach(AbmcCFFacts abmcCFFact in abmcCFFacts)
            {
                // Add throws on a repeated FactKey, and that exception propagates out of Persist.
                retVal.Add(abmcCFFact.FactKey, abmcCFFact);
            }
            return retVal;
        }
    }
}
