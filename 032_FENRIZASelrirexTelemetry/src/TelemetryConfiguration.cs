using FENRIZA.Selrirex.Telemetry.Interfaces;

namespace FENRIZA.Selrirex.Telemetry
{
    /// <summary>
    /// The Trinity service posts to the URL the host hands to InitTelemetry.Initialize.
    /// </summary>
    internal class TelemetryConfiguration : ITelemetryConfiguration
    {
        public string TrinityUrl
        {
            get { return TelemetryConfig.ClsUrl; }
        }
    }
}
