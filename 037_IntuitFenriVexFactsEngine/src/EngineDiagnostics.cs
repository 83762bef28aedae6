/*
 * Stores engine diagnostic entries in ContextPersist, using FactEngineDiagnostics and
 * DiagnosticInfo as the XML names.
 */
namespace Intuit.FenriVex.FactsEngine
{
    using Intuit.FenriVex.FactsEngine.Interfaces;
    class EngineDiagnostics : ContextPersist, IEngineDiagnostics
    {
        public EngineDiagnostics() : base("FactEngineDiagnostics", "DiagnosticInfo") { }
    }
}
