namespace FENRIZA.Selrirex.Telemetry
{
    /// <summary>
    /// FileInformationClass values of GetFileInformationByHandleEx (passed as int).
    /// </summary>
    internal static class FILE_INFO_BY_HANDLE_CLASS
    {
        public const int FileRemoteProtocolInfo = 0x0D;
    }
}
