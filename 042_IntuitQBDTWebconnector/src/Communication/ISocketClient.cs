using RSocket;
using System;
using System.Buffers;
using System.Threading.Tasks;

namespace Intuit.QBDT.Webconnector.Communication
{
    /// <summary>
    /// The socket client a remote connection talks through: connect, disconnect, and one request that
    /// is answered on the observer with the reply's metadata and data.
    /// </summary>
    public interface ISocketClient
    {
        Task ConnectAsync(RSocketOptions options);

        Task DisconnectAsync();

        void RequestResponse(IObserver<(ReadOnlySequence<byte> Metadata, ReadOnlySequence<byte> Data)> observer, ReadOnlySequence<byte> data, ReadOnlySequence<byte> metadata);

        event EventHandler<ErrorMessageEventArgs> OnError;
    }
}
