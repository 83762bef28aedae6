/*
 * The implementation returns TelemetryConfig.ClsUrl, so it follows Initialize's value.
 */
namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    public interface ITelemetryConfiguration
    {
        string TrinityUrl { get; }
    }
}
