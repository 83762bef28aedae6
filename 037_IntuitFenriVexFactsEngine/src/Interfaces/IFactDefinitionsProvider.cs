namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    using System.Collections.Generic;

    public interface IFactDefinitionsProvider
    {
        IList<FactDefinition> FactDefinitionsList { get; }

        void ReloadDefinitions();

        /// <summary>
        /// Version of the definitions, or null when they carry none.
        /// </summary>
        string Version { get; }
    }
}
