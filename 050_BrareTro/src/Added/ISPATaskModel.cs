namespace BrareTro
{
    /// <summary>A payments (SPA) task's request data, handed to IWebRequestFactory; its members are the bridge's (040).</summary>
    public interface ISPATaskModel
    {
    }
}
