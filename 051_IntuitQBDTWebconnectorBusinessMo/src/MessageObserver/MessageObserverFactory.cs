/*
 * Creates the reply observer for one request by handing every argument straight to the
 * BaseMessageObserver constructor, with no checks and no reuse.
 */
using System;
using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.MessageObserver
{
    public static class MessageObserverFactory
    {
        public static BaseMessageObserver CreateInstance(MessageType type, EventHandler<MessageReceivedEventArgs> handler, string id, IRemoteConnection connection)
        {
            return new BaseMessageObserver(type, handler, id, connection);
        }
    }
}
