/*
 * Gets instances by type, optionally by a registration name, with extra arguments.
 */
namespace Intuit.QBDT.Webconnector.BusinessModel.Core
{
    public interface IResolver
    {
        T Resolve<T>(params object[] args);
        T Resolve<T>(string name, params object[] args);
    }
}
