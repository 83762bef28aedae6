namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    /// <summary>
    /// COM interface handed out by IInitTelemetry.Initialize.
    /// </summary>
    public interface IApplicationLevelData
    {
        void AddApplicationInfo(string key, string value);
    }
}
