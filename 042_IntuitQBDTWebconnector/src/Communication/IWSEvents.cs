using System;

namespace Intuit.QBDT.Webconnector.Communication
{
    /// <summary>
    /// State changes of the web socket under a socket client.
    /// </summary>
    public interface IWSEvents
    {
        event EventHandler Connected;

        event EventHandler<Exception> ConnectionFailed;

        event EventHandler<Exception> ConnectionLost;

        event EventHandler ConnectionClosed;
    }
}
