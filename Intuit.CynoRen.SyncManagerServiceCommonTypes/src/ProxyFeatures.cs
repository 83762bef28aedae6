namespace Intuit.CynoRen.SyncManagerServiceCommonTypes
{
    /// <summary>
    /// Flags of the optional services a desktop proxy implements (CompanyFileRegistrationInfo.ProxyFeaturesImplemented).
    /// </summary>
    public static class ProxyFeatures
    {
        public const int ChunkedPayloadTransfer = 1;
    }
}
