/*
 * Event data that carries the IRemoteConnection whose state changed, set once in the constructor.
 */
using System;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    public class RemoteConnectionChangeEventArgs : EventArgs
    {
        public IRemoteConnection Connection { get; private set; }

        public RemoteConnectionChangeEventArgs(IRemoteConnection connection)
        {
            Connection = connection;
        }
    }
}
