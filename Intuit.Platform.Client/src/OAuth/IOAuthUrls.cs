namespace Intuit.Platform.Client.OAuth
{
    /// <summary>
    /// The endpoints of the OAuth 1.0a handshake.
    /// </summary>
    public interface IOAuthUrls
    {
        string AccessTokenUrl { get; }

        string AuthorizeRequestUrl { get; }

        string DynamicKeyRetrievalUrl { get; }

        string RequestTokenUrl { get; }
    }
}
