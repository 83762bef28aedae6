using System;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.LocalService
{
    /// <summary>
    /// Represents the local http server to listen for the local command requests and respond with the protocol specific information
    /// </summary>
    public interface ILocalServer : IDisposable
    {
        /// <summary>
        /// Entry point either to start a fresh service or continue with the existing service listen functionality
        /// </summary>
        void Start(QBMessaging messaging =  null);
    }

}
