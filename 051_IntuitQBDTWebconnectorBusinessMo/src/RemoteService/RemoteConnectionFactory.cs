using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;
using Intuit.QBDT.Webconnector.qbxml;

namespace Intuit.QBDT.Webconnector.BusinessModel.RemoteService
{
    /// <summary>
    /// Makes RemoteConnections (RSocket over a secure web socket) and their data handlers.
    /// </summary>
    public class RemoteConnectionFactory : IRemoteConnectionFactory
    {
        public IRemoteConnection CreateRemoteConnection(string id, RemoteConnectionData data)
        {
            return new RemoteConnection(id, data);
        }

        public IRemoteDataHandler CreateDataHandler(IRemoteConnection connection)
        {
            return new RemoteDataHandler(connection);
        }
    }
}
