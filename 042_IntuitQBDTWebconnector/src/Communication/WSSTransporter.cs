/*
 * Wraps one ClientWebSocket. OpenAsync connects with freshly built headers, and Start then runs a
 * background receive loop that joins fragments into whole messages. SendAsync lets only one send
 * run at a time, and CloseAsync sends a normal close. A volatile closing flag is set by OpenAsync
 * and CloseAsync and read by the receive loop; it decides whether the end of the socket is
 * reported as ConnectionClosed or ConnectionLost. Call Start, SendAsync and CloseAsync only after
 * OpenAsync has returned true.
 */
using Intuit.QBDT.Webconnector.Logger;
using System;
using System.IO;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace Intuit.QBDT.Webconnector.Communication
{
    /// <summary>
    /// Carries whole binary messages over one secure web socket and reports its state changes.
    /// </summary>
    public class WSSTransporter : IWSEvents
    {
        private readonly Uri uri;
        private readonly WebSocketOption option;
        private readonly CancellationTokenSource cancellation;
        /// <summary>
        /// ClientWebSocket allows only one send at a time, so every SendAsync waits here first.
        /// </summary>
        private readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);
        private ClientWebSocket socket;
        /// <summary>
        /// Written by CloseAsync on one thread and read by the receive loop on another.
        /// </summary>
        private volatile bool closing;

        public event EventHandler Connected;

        public event EventHandler<Exception> ConnectionFailed;

        public event EventHandler<Exception> ConnectionLost;

        public event EventHandler ConnectionClosed;

        public WSSTransporter(Uri uri, WebSocketOption option, CancellationTokenSource cancellation)
        {
            this.uri = uri;
            this.option = option;
            this.cancellation = cancellation;
        }

        /// <summary>
        /// Opens the socket with the option's headers; false (and ConnectionFailed) when it cannot.
        /// </summary>
        public async Task<bool> OpenAsync()
        {
            try
            {
                // Reset so that on a reopened transporter a later failure counts as a loss, not as
                // a close.
                closing = false;
                // A fresh socket on every open, since a ClientWebSocket cannot be connected again
                // once it has been used.
                socket = new ClientWebSocket();
                socket.Options.KeepAliveInterval = option.KeepAliveInterval;
                // Headers is a factory called on every open, so each connect sends the header
                // values current at that moment.
                var headers = option.Headers?.Invoke();
                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        socket.Options.SetRequestHeader(header.Key, header.Value);
                    }
                }
                await socket.ConnectAsync(uri, cancellation.Token).ConfigureAwait(false);
                return true;
            }
            catch (Exception e)
            {
                // Failures, including cancellation through the shared token, are reported through
                // the event and the false return rather than thrown.
                ConnectionFailed?.Invoke(this, e);
                return false;
            }
        }

        /// <summary>
        /// Starts receiving (each whole message goes to onMessage) and raises Connected.
        /// </summary>
        public void Start(Action<byte[]> onMessage)
        {
            // The loop runs on the thread pool; Connected is raised as soon as the loop is queued,
            // not after a first message arrives.
            Task.Run(() => ReceiveLoop(onMessage));
            Connected?.Invoke(this, EventArgs.Empty);
        }

        public async Task SendAsync(byte[] message)
        {
            await sendLock.WaitAsync().ConfigureAwait(false);
            try
            {
                await socket.SendAsync(new ArraySegment<byte>(message), WebSocketMessageType.Binary, true, cancellation.Token).ConfigureAwait(false);
            }
            finally
            {
                sendLock.Release();
            }
        }

        public async Task CloseAsync()
        {
            closing = true;
            if (socket != null && socket.State == WebSocketState.Open)
            {
                try
                {
                    // CloseOutputAsync sends the close frame without waiting for the server's
                    // answer, and the 2-second delay caps even that; the receive loop ends when
                    // the server's Close arrives or its receive fails.
                    await Task.WhenAny(socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None), Task.Delay(2000)).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Log.Warning("Closing web socket failed: " + e.Message);
                }
            }
        }

        private async Task ReceiveLoop(Action<byte[]> onMessage)
        {
            var buffer = new byte[8192];
            try
            {
                while (true)
                {
                    var message = new MemoryStream();
                    WebSocketReceiveResult result;
                    do
                    {
                        // A message can arrive in several pieces, each appended until
                        // EndOfMessage; for example, a 20,000-byte message can take reads of 8192,
                        // 8192 and 3616 bytes.
                        result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), cancellation.Token).ConfigureAwait(false);
                        message.Write(buffer, 0, result.Count);
                    }
                    while (!result.EndOfMessage && result.MessageType != WebSocketMessageType.Close);

                    // A Close frame ends the loop, and the bytes gathered with it are not passed
                    // to onMessage.
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    // onMessage runs on the loop's own thread, so the next message is not read
                    // until it returns.
                    onMessage(message.ToArray());
                }
            }
            catch (Exception e)
            {
                // An exception during a close that CloseAsync asked for falls through to the
                // dispose and ConnectionClosed below; any other exception is reported as a loss.
                if (!closing)
                {
                    ConnectionLost?.Invoke(this, e);
                    return;
                }
            }
            socket.Dispose();
            // Reaching here with closing still false means the server sent Close without being
            // asked, which is reported as a lost connection.
            if (closing)
            {
                ConnectionClosed?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                ConnectionLost?.Invoke(this, new WebSocketException("The server closed the connection"));
            }
        }
    }
}
