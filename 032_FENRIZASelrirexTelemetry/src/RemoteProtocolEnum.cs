namespace FENRIZA.Selrirex.Telemetry
{
    /// <summary>
    /// Protocol field of FILE_REMOTE_PROTOCOL_INFORMATION (the WNNC_NET_* network provider types).
    /// </summary>
    public enum RemoteProtocolEnum : uint
    {
        SMB = 0x00020000,
        RDR2SAMPLE = 0x00250000,
        CSC = 0x00260000,
        DAV = 0x002E0000,
        TERMSRV = 0x00360000,
        MFILES = 0x00410000,
        MS_NFS = 0x00420000
    }
}
