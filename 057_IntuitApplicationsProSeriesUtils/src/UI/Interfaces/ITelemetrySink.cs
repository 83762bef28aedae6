using System.Collections.Generic;

namespace Intuit.Applications.ProSeries.Utils.UI.Interfaces
{
    /// <summary>
    /// A service that allows EXE to send telemetry events to
    /// the telemetry collector.
    /// </summary>
    public interface ITelemetrySink
    {
        /// <summary>
        /// The HF ID for this callsite.
        /// </summary>
        string HfId { get; }

        /// <summary>
        /// Forward a scenario and associated info to the telemetry collector via the self-help SDK.
        /// </summary>
        /// <param name="scenario">The name of the scenario (i.e. the HfId of the calling function).</param>
        /// <param name="keysAndValue">The dictionary of keys and values.</param>
        void ForwardTelemetry(string scenario, string messageIdentifier, Dictionary<string, string> keysAndValue);

        /// <summary>
        /// Send telemetry feature information
        /// </summary>
        /// <param name="featureName">Feature name corresponding to HFID</param>
        /// <param name="substate">State of interaction such as Ratings, Feedback</param>
        /// <param name="extraInfo">list of extra info in key-value pairs to be logged</param>
        void SendTelemetryFeatureInfo(string featureName, string substate, params KeyValuePair<string, string>[] extraInfo);
    }
}
