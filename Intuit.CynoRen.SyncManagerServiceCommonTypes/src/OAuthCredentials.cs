namespace Intuit.CynoRen.SyncManagerServiceCommonTypes
{
    /// <summary>
    /// The OAuth 1.0 consumer and access token pairs of the signed-in user, handed from the sign-in
    /// service to the clients that sign their requests with them.
    /// </summary>
    public class OAuthCredentials
    {
        public string ConsumerKey { get; set; }

        public string ConsumerKeySecret { get; set; }

        public string AccessKey { get; set; }

        public string AccessKeySecret { get; set; }
    }
}
