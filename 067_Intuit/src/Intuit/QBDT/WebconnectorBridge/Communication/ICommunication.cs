/*
 * Contract for a disposable channel: open it, send a JSON request, receive the reply into a
 * ServiceResponse passed by reference, then close it.
 */
using System;
using Intuit.QBDT.WebconnectorBridge.BusinessModel.LocalService;

namespace Intuit.QBDT.WebconnectorBridge.Communication
{
    public interface ICommunication : IDisposable
    {
        bool CreateCommunicationChannel();
        void CloseCommunicationChannel();

        void SendMessage(string json, ref ServiceResponse response);
        void SendMessage(string json, ref ServiceResponse response, int lockWaitTimeoutInSeconds, int msgTimeoutInSeconds);
    }
}
