namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    /// <summary>
    /// COM interface of PIIInfo.
    /// </summary>
    public interface IPIIInfo
    {
        void AddPII(string key, string value);
    }
}
