/*
 * Contract for a disposable handler that sends Reply messages and raises events for process,
 * registration and WSS status requests, with a separate Initialize call.
 */
using Intuit.QBDT.Webconnector.qbxml;
using System;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    public interface IRemoteDataHandler : IDisposable
    {
        void Reply(Reply msg);

        event EventHandler<RemoteProcessRequestedEventArgs> ProcessRequested;

        event EventHandler<RemoteRegistrationRequestedEventArgs> RegistrationRequested;

        event EventHandler<RemoteStatusRequestedEventArgs> WSSStatusRequested;

        void Initialize();
    }
}
