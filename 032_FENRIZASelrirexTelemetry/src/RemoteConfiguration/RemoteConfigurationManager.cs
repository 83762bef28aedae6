using FENRIZA.Selrirex.RemoteConfiguration.Interfaces;

namespace FENRIZA.Selrirex.RemoteConfiguration
{
    /// <summary>
    /// Registered by Factory; no member of it is called.
    /// </summary>
    public class RemoteConfigurationManager : IRemoteConfigurationManager
    {
    }
}
