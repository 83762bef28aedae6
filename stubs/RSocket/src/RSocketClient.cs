// Stand-in for the RSocket client library's RSocketClient, written from its caller in part 051 (RemoteConnection):
// connect with a setup frame and keep-alives, request/response with the reply handed to an observer, and the
// Responder that answers requests the server sends. Frames (Frame.cs) travel over the WSSTransporter's web socket.
using Intuit.QBDT.Webconnector.Communication;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace RSocket
{
    public class RSocketClient : ISocketClient
    {
        private readonly WSSTransporter transport;
        private readonly RSocketOptions options;
        private readonly ConcurrentDictionary<int, IObserver<(ReadOnlySequence<byte> Metadata, ReadOnlySequence<byte> Data)>> pending =
            new ConcurrentDictionary<int, IObserver<(ReadOnlySequence<byte> Metadata, ReadOnlySequence<byte> Data)>>();
        private int lastStreamId = -1;   // client streams are odd: 1, 3, 5, ...
        private Timer keepAlive;

        /// <summary>Answers a request from the server: (data, metadata) in, (data, metadata) out.</summary>
        public Func<(ReadOnlySequence<byte> Data, ReadOnlySequence<byte> Metadata), ValueTask<(ReadOnlySequence<byte> Data, ReadOnlySequence<byte> Metadata)>> Responder { get; set; }

        public event EventHandler<ErrorMessageEventArgs> OnError;

        public RSocketClient(WSSTransporter transport, RSocketOptions options = null)
        {
            this.transport = transport;
            this.options = options ?? RSocketOptions.Default;
            transport.ConnectionLost += (sender, e) => FailPending(e);
            transport.ConnectionClosed += (sender, e) => FailPending(new OperationCanceledException("Connection closed"));
        }

        public async Task ConnectAsync(RSocketOptions connectOptions = null)
        {
            var used = connectOptions ?? options;
            if (!await transport.OpenAsync().ConfigureAwait(false))
            {
                return;
            }
            // The keep-alive interval and lifetime go as JSON in the setup frame's data. RSocket's
            // SETUP frame carries them as binary fields, beside the version and MIME types.
            await transport.SendAsync(new Frame(FrameType.Setup, 0, "", "{\"keepAlive\":" + (int)used.KeepAlive.TotalMilliseconds
                + ",\"lifetime\":" + (int)used.Lifetime.TotalMilliseconds + "}").Encode()).ConfigureAwait(false);
            // The lifetime is only sent. Nothing here closes the connection when the server stays
            // silent that long, as RSocket does.
            keepAlive = new Timer(_ => Send(new Frame(FrameType.KeepAlive, 0, "", "")), null, used.KeepAlive, used.KeepAlive);
            transport.Start(OnMessage);
        }

        public async Task DisconnectAsync()
        {
            keepAlive?.Dispose();
            await transport.CloseAsync().ConfigureAwait(false);
        }

        public void RequestResponse(IObserver<(ReadOnlySequence<byte> Metadata, ReadOnlySequence<byte> Data)> observer, ReadOnlySequence<byte> data, ReadOnlySequence<byte> metadata)
        {
            int streamId = Interlocked.Add(ref lastStreamId, 2);
            pending[streamId] = observer;
            try
            {
                transport.SendAsync(new Frame(FrameType.RequestResponse, streamId, metadata.ToArray(), data.ToArray()).Encode()).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                pending.TryRemove(streamId, out _);
                observer.OnError(e);
            }
        }

        private void OnMessage(byte[] message)
        {
            Frame frame;
            try
            {
                frame = Frame.Decode(message);
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, new ErrorMessageEventArgs(e.Message));
                return;
            }

            IObserver<(ReadOnlySequence<byte> Metadata, ReadOnlySequence<byte> Data)> observer;
            // Keep-alive frames from the server are ignored here. RSocket answers a KEEPALIVE
            // whose Respond flag is set.
            switch (frame.Type)
            {
                case FrameType.Payload:
                    if (pending.TryRemove(frame.StreamId, out observer))
                    {
                        observer.OnNext((new ReadOnlySequence<byte>(frame.Metadata), new ReadOnlySequence<byte>(frame.Data)));
                        observer.OnCompleted();
                    }
                    break;
                case FrameType.Error:
                    if (pending.TryRemove(frame.StreamId, out observer))
                    {
                        observer.OnError(new Exception(frame.DataText));
                    }
                    break;
                case FrameType.RequestResponse:
                    Task.Run(() => Respond(frame));
                    break;
            }
        }

        private async Task Respond(Frame request)
        {
            var responder = Responder;
            if (responder == null)
            {
                Send(new Frame(FrameType.Error, request.StreamId, "", "No responder"));
                return;
            }
            var reply = await responder((new ReadOnlySequence<byte>(request.Data), new ReadOnlySequence<byte>(request.Metadata))).ConfigureAwait(false);
            Send(new Frame(FrameType.Payload, request.StreamId, reply.Metadata.ToArray(), reply.Data.ToArray()));
        }

        private void Send(Frame frame)
        {
            try
            {
                transport.SendAsync(frame.Encode()).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, new ErrorMessageEventArgs(e.Message));
            }
        }

        private void FailPending(Exception e)
        {
            keepAlive?.Dispose();
            foreach (var id in pending.Keys)
            {
                if (pending.TryRemove(id, out var observer))
                {
                    observer.OnError(e);
                }
            }
        }
    }
}
