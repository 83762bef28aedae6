namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    public interface IFactEvaluator
    {
        void EvaluateFacts();

        void Abort();

        /// <summary>
        /// True when the last EvaluateFacts evaluated every definition (not only client-info ones).
        /// </summary>
        bool IsFactEvaluationDone { get; }
    }
}
