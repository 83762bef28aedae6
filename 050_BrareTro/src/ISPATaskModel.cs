namespace BrareTro
{
    /// <summary>
    /// A payments (SPA) task's request, handed to IWebRequestFactory: the service URL (from the host's service
    /// settings), the HTTP method and the body (null for none).
    /// </summary>
    public interface ISPATaskModel
    {
        string Url { get; }

        string Method { get; }

        string Body { get; }
    }
}
