namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    /// <summary>
    /// A payload built by chained calls and sent once by Dispatch.
    /// </summary>
    public interface ITelemetryPayload
    {
        ITelemetryPayload WithKeyAndValue(string key, string value);

        ITelemetryPayload WithKeyAndHashedValue(string key, string value);

        ITelemetryPayload Dispatch();
    }
}
