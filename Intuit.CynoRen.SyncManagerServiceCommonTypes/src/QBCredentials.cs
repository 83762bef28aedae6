namespace Intuit.CynoRen.SyncManagerServiceCommonTypes
{
    /// <summary>
    /// A company-file login made for the sync manager: user name and password as bytes (plain or
    /// protected, as the holder keeps them), the version of the provider that made them and its extra data.
    /// </summary>
    public class QBCredentials
    {
        public int CredentialProviderVersion { get; set; }

        public string ExtraData { get; set; }

        public byte[] Username { get; set; }

        public byte[] Password { get; set; }
    }
}
