namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    /// <summary>
    /// COM interface of InitTelemetry.
    /// </summary>
    public interface IInitTelemetry
    {
        IApplicationLevelData Initialize(string appVersion, string appName, string clsUrl);

        IApplicationLevelData Initialize(string appVersion);
    }
}
