using FENRIZA.Selrirex.Telemetry.Interfaces;

namespace FENRIZA.Selrirex.Telemetry
{
    /// <summary>
    /// Registered by Factory; no member of it is called.
    /// </summary>
    internal class TelemetryThrottle : ITelemetryThrottle
    {
    }
}
