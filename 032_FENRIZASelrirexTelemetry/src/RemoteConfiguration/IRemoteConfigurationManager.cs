/*
 * Empty interface; RemoteConfigurationManager implements it and adds no members.
 */
namespace FENRIZA.Selrirex.RemoteConfiguration.Interfaces
{
    public interface IRemoteConfigurationManager
    {
    }
}
