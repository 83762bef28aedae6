/*
 * Hands a run's stored facts, together with a version string, to a reporter.
 */
namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    public interface IAnalyticsReporter
    {
        void Push(IFactStore factStore, string version);
    }
}
