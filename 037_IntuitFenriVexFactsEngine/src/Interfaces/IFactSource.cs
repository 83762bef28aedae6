namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// A source that computes fact values of one source type; created per definition, initialized,
    /// asked once and cleaned up.
    /// </summary>
    public interface IFactSource
    {
        void Initialize(ILogger logger);

        FactValue Evaluate(FactDefinition factDefinition);

        void Cleanup();
    }
}
