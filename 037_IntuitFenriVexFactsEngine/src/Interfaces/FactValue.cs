namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    using System;

    public enum FactValueStatus
    {
        Succeeded,
        Failed
    }

    /// <summary>
    /// A computed fact: its value, whether it was computed, why not, and how long it took.
    /// </summary>
    public class FactValue
    {
        public FactValue(string value)
            : this(value, FactValueStatus.Succeeded, null)
        {
        }

        public FactValue(string value, FactValueStatus status, string statusMessage)
        {
            Value = value;
            Status = status;
            StatusMessage = statusMessage;
        }

        public string Value { get; private set; }
        public FactValueStatus Status { get; private set; }
        public string StatusMessage { get; private set; }
        public TimeSpan EvaluationTime { get; set; }
    }
}
