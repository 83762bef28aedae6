using Intuit.FenriVex.FactsEngine.API;

namespace Intuit.FenriVex.FactsEngine.Helpers
{
    /// <summary>
    /// Called by FactsEngineAPI through reflection (static, no parameters).
    /// </summary>
    public static class QBFactEngineFactory
    {
        public static IFactEngine CreateFactEngine()
        {
            return new QBFactEngine();
        }
    }
}
