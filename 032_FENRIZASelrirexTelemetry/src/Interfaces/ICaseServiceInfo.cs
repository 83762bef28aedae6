namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    /// <summary>
    /// COM interface of CaseServiceInfo.
    /// </summary>
    public interface ICaseServiceInfo
    {
        void AppendAdditionalInfo(string key, string value, bool isHashed = false);

        void CaseServiceInfoDispatch();
    }
}
