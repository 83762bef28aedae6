namespace FENRIZA.Selrirex.Telemetry
{
    /// <summary>
    /// Values handed in by InitTelemetry.Initialize.
    /// </summary>
    public static class TelemetryConfig
    {
        public static string ApplicationVersion { get; set; }

        public static string ClsUrl { get; set; }
    }
}
