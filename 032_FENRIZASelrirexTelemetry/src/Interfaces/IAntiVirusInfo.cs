namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    /// <summary>
    /// COM interface of AntiVirusInfo.
    /// </summary>
    public interface IAntiVirusInfo
    {
        void SendAntiVirusInfo();
    }
}
