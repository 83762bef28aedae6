/*
 * Manages one RSocket connection over a WebSocket to the remote ICE service, identified by a
 * connection id. Connect checks the auth provider's token, builds the socket client and its event
 * source once through Initialize, and blocks until ConnectAsync returns. Transport callbacks then
 * update ConnectionStatus, set the wait handle used by IsConnected, and raise the public events;
 * an open connection at once sends an add-connection request. Subscribe, UnSubscribe and Publish
 * go out as request-response messages whose replies reach OnIceHandshakeResponse or
 * PublishResponseHandler through observers. Requests pushed by ICE arrive at RequestReponseListner
 * and are forwarded to ConnectionTopicListner.
 */
using Intuit.QBDT.Webconnector.BusinessModel.Core;
using Intuit.QBDT.Webconnector.BusinessModel.Core.AuthProvider;
using Intuit.QBDT.Webconnector.BusinessModel.Core.TrackingHelper;
using Intuit.QBDT.Webconnector.BusinessModel.Services.MessageObserver;
using Intuit.QBDT.Webconnector.BusinessModel.Services.RequestReponseHandler;
using Intuit.QBDT.Webconnector.Communication;
using Intuit.QBDT.Webconnector.Logger;
using Newtonsoft.Json;
using RSocket;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    public class RemoteConnection : IRemoteConnection, IDisposable
    {
        /// <summary>
        /// Serializes OnConnectionLost so the lost path runs at most once per opened connection.
        /// </summary>
        private object lockobject = new object();
        /// <summary>
        /// Set on every terminal outcome (opened, failed, lost, closed, or token invalid) so
        /// IsConnected with a timeout never waits longer than needed; each new connection attempt resets it.
        /// </summary>
        private ManualResetEvent mreIsConnected = new ManualResetEvent(false);
        /// <summary>
        /// Set only by Dispose(true), which makes later Dispose calls do nothing.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// True from Initialize until UnInitilize or Disconnect; it stops a second client being
        /// built and the transport handlers being attached twice.
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// Observers for handshake requests, keyed "{ConnectionId}-ADD",
        /// "{ConnectionId}-{channel}-ADD" and "{ConnectionId}-{channel}-REMOVE". Retries reuse the
        /// stored observer, so Dictionary.Add never sees a duplicate key.
        /// </summary>
        protected Dictionary<string, BaseMessageObserver> observerList = new Dictionary<string, BaseMessageObserver>();

        protected RemoteConnectionStatus ConnectionStatus { get; set; } = new RemoteConnectionStatus();

        private IAuthProvider AuthProvider { get; }

        private string URL { get;  set; }

        private WebSocketOption WSOption { get; set; } = new WebSocketOption();

        private IWSEvents SocketEvents { get; set; }

        private ISocketClient SocketClient { get; set; }

        private ISerializer<string> Serializer { get; set; }

        /// <summary>
        /// Handed to the transporter; Disconnect cancels it and Initialize replaces it once
        /// cancelled, because a cancelled source cannot be reset.
        /// </summary>
        private CancellationTokenSource CancellationSource { get; set; } = new CancellationTokenSource();

        public event EventHandler ConnectionLost;

        public event EventHandler ConnectionFailed;

        public event EventHandler ConnectionOpened;

        public event EventHandler ConnectionClosed;

        public event EventHandler<MessageReceivedEventArgs> ConnectionTopicListner;

        public event EventHandler<MessageReceivedEventArgs> PublishResponseHandler;

        public RemoteConnectionMetada ConnectionMetadata { get; set; }

        public string ConnectionId { get; private set; } = string.Empty;

        /// <summary>
        /// Channel ids the caller asked for, kept even while closed so a Subscribe with an empty id
        /// can send them all later. Empty ids are never stored; entries leave only when a
        /// delete-subscription reply names them.
        /// </summary>
        private HashSet<string> SubscriptionList { get; set; } = new HashSet<string>();

        public RemoteConnection(string connectionId, RemoteConnectionData remoteConnectionData)
        {
            URL = remoteConnectionData.URl;
            ConnectionId = connectionId;
            AuthProvider = AuthProviderFactory.CreateInstance(remoteConnectionData.AuthProviderType, remoteConnectionData.ConfigurationManager);
            // A delegate rather than a fixed dictionary, so the current auth headers are fetched
            // from the provider each time it is invoked.
            WSOption.Headers = GetAuthHeaders;
            WSOption.KeepAliveInterval = remoteConnectionData.KeepAliveInterval;
            Serializer = remoteConnectionData.Serializer;
            ConnectionMetadata = new RemoteConnectionMetada(connectionId, Serializer, AuthProvider);
        }

        /// <summary>
        /// Respond to request from ICE
        /// </summary>
        /// <param name="value"> metadata and data send by ICE</param>
        /// <returns>return message response to ICE</returns>
        public async ValueTask<(ReadOnlySequence<byte>, ReadOnlySequence<byte>)> RequestReponseListner((ReadOnlySequence<byte>, ReadOnlySequence<byte>) value)
        {
            try
            {
                // Copied to a local so the null check and the call see the same handler even if a
                // listener unsubscribes in between.
                var handler = ConnectionTopicListner;
                // Item2 is the payload and Item1 the metadata, the reverse of their order in the
                // tuple.
                var receivedData = Serializer.DeSerialize(value.Item2);
                var receivedMetadata = Serializer.DeSerialize(value.Item1);
                if (handler != null)
                {
                    // Treated as a publish event with a fresh Guid as its id and an empty channel
                    // id.
                    handler.Invoke(this, new MessageReceivedEventArgs(MessageType.PublishEvent, Guid.NewGuid().ToString(), this.ConnectionId, "", receivedData, receivedMetadata, ErrorCode.SUCCESS));
                }
                else
                {
                    Log.Error("RequestReponseListner callback handler is Null. Cannot receive messages.");
                }
            }
            catch (Exception exception)
            {
                // Failures are only logged, so ICE still receives the acknowledgement below.
                Logger.Log.Error("Exception in RequestReponseListner", exception);
            }

            // Every inbound request gets this same acknowledgement, whether or not a listener
            // handled it.
            var response = Serializer.Serialize("{ \"clientReceived\":true}");
            var metadata = Serializer.Serialize(JsonConvert.SerializeObject(new PublishEventRequest()));
            return (response, metadata);
        }

        /// <summary>
        /// Does nothing if the metadata already reports the channel subscribed. Otherwise it stores
        /// a non-empty id and sends only once the socket is open and the add-connection handshake
        /// is recorded.
        /// </summary>
        public virtual void Subscribe(string channelId)
        {
            if (!this.ConnectionMetadata.IsTopicSubscribed(channelId))
            {
                if (!string.IsNullOrEmpty(channelId))
                {
                    this.SubscriptionList.Add(channelId);
                }

                if (this.ConnectionStatus.IsOpen() && this.ConnectionMetadata.IsConnectionAdded())
                {
                    if (!string.IsNullOrEmpty(channelId))
                    {
                        this.SendAddSubscriptionRequest(channelId);
                    }
                    else
                    {
                        // An empty id replays every stored channel. For example, if "a" and "b"
                        // were stored while closed, Subscribe("") sends two add-subscription
                        // requests.
                        foreach (var sub in this.SubscriptionList)
                        {
                            this.SendAddSubscriptionRequest(sub);
                        }
                    }
                }
            }
        }

        public virtual bool IsAppSubscribed(string channelId)
        {
            bool subscribed = false;
            if (ConnectionMetadata.IsTopicSubscribed(channelId))
            {
                subscribed = true;
            }

            return subscribed;
        }

        public virtual bool IsAppSubscribed(string channelId, TimeSpan timeout)
        {
            // Waits at most the timeout for this channel's subscription, then reports the current
            // state whether or not it arrived. (The metadata's subscription event stays set after the
            // first channel, so it cannot tell when a later one is confirmed.)
            SpinWait.SpinUntil(() => IsAppSubscribed(channelId), timeout);
            return IsAppSubscribed(channelId);
        }

        /// <summary>
        /// Acts only for channels the metadata reports subscribed. While closed, nothing is sent
        /// and nothing is queued. The channel stays in SubscriptionList until ICE confirms the
        /// delete.
        /// </summary>
        public virtual void UnSubscribe(string channelId)
        {
            if (!this.ConnectionMetadata.IsTopicSubscribed(channelId))
            {
                Log.Warning($@"Could not delete subscription as such a channel does not exist. ChannelId: {channelId}");
            }
            else
            {
                if (this.ConnectionStatus.IsOpen())
                {
                    if (!string.IsNullOrEmpty(channelId))
                    {
                        this.SendDeleteSubscriptionRequest(channelId);
                    }
                    else
                    {
                        // An empty id sends a delete request for each stored channel.
                        foreach (var sub in this.SubscriptionList)
                        {
                            this.SendDeleteSubscriptionRequest(sub);
                        }
                    }
                }
            }
        }

        public virtual void Publish(string id, string data, string metadata)
        {
            // Needs an open socket and a true result from the metadata check for an empty channel
            // id; otherwise it throws rather than queueing.
            if (this.ConnectionStatus.IsOpen() && this.ConnectionMetadata.IsTopicSubscribed(""))
            {
                // Unlike the handshake observers, a new observer is created for each publish and
                // not stored, and the reply goes to PublishResponseHandler.
                var observer = MessageObserverFactory.CreateInstance(MessageType.PublishEvent, this.PublishResponseHandler, id, this);
                this.RequestResponse(observer, data, metadata);
            }
            else
            {
                throw new Exception($"Cannot publish data. Either connection is not opened or Subscription failed. ConnectionId: {this.ConnectionId}. PublishId: {id}");
            }
        }

        public virtual void Connect()
        {
            // An invalid token skips the connection attempt entirely.
            if (AuthProvider.IsTokenValid(ConnectionId))
            {
                // Reset first so a Set left by an earlier outcome cannot let IsConnected(…,
                // timeout) return before this attempt settles.
                this.mreIsConnected.Reset();
                Initialize();
                var rsocketOption = RSocketOptions.Default;
                rsocketOption.KeepAlive = WSOption.KeepAliveInterval;
                // The lifetime is three keep-alive intervals; a 20-second keep-alive gives 60
                // seconds.
                rsocketOption.Lifetime = TimeSpan.FromSeconds(WSOption.KeepAliveInterval.TotalSeconds * 3);
                ConnectionStatus.ChangeState(WebSocketStatus.Connecting);
                Log.Debug($@"Initiating WebSocket connection to ICE endpoint: {URL}. ConnectionId: {ConnectionId}");
                // Blocks the calling thread until the transport finishes connecting. The outcome
                // arrives through the event handlers attached in Initialize.
                SocketClient.ConnectAsync(rsocketOption).GetAwaiter().GetResult();
            }
            else
            {
                // Wakes any timed IsConnected waiters at once; they then see authenticated as
                // false.
                this.mreIsConnected.Set();
                Log.Error($@"User has signed out of the company file, Failed to Establish connection for Realm : {ConnectionId}");
            }
        }

        public virtual void Disconnect()
        {
            if (SocketClient != null)
            {
                Log.Info($@"Closing Connection. Id: {ConnectionId}");
                // Closing is set before the transport is told to disconnect.
                ConnectionStatus.ChangeState(WebSocketStatus.Closing);
                SocketClient.DisconnectAsync().GetAwaiter().GetResult();
                // Dropping the client and clearing initialized makes the next Connect build a new
                // client and transporter.
                SocketClient = null;
                initialized = false;
            }

            // Cancels the shared token source even when no client exists; a later Connect
            // creates a new source for the next transport.
            CancellationSource.Cancel();
        }

        public virtual bool IsConnected(ref bool authenticated, TimeSpan seconds)
        {
            // The wait ends on the first terminal outcome or at the timeout, whichever is sooner.
            // The result comes from the current state either way.
            this.mreIsConnected.WaitOne(seconds);
            return this.IsConnected(ref authenticated);
        }

        public virtual bool IsConnected(ref bool authenticated)
        {
            // authenticated is always written, even when the socket is not open, so callers can
            // tell a sign-out from a closed socket.
            authenticated = this.AuthProvider.IsTokenValid(this.ConnectionId);
            bool opened = this.ConnectionStatus.IsOpen();
            return authenticated && opened;
        }

        public virtual void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does any work, and it disconnects before marking the object
        /// disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    this.Disconnect();
                    disposed = true;
                }
            }
        }

        protected void OnConnectionOpened(object sender, EventArgs args)
        {
            Log.Info($@"Connection opened successfully for id: {ConnectionId}");
            LogTrackingHelper.AddTracking("Connection Opened.", "WebConnectionOpened", "RealmId", ConnectionId);
            // Open is recorded before the add-connection request goes out; Subscribe also needs
            // the handshake to be recorded before it sends anything.
            ConnectionStatus.ChangeState(WebSocketStatus.Open);
            this.mreIsConnected.Set();

            // Sent on every open, including reconnects, because UnInitilize cleans the metadata
            // whenever a connection ends.
            SendAddConnectionRequest();

            RaiseEvent(ConnectionOpened, args);
        }

        protected void OnConnectionFailed(object sender, Exception args)
        {
            Log.Error("Failed to connect ", args);
            ConnectionStatus.ChangeState(WebSocketStatus.Closed);
            this.mreIsConnected.Set();

            RaiseEvent(ConnectionFailed, EventArgs.Empty);
            // Detaches the handlers and cleans the metadata after listeners are told, so the next
            // Connect starts fresh.
            UnInitilize();
        }

        protected void OnConnectionLost(object sender, Exception args)
        {
            // This lock make sure we raise connection lost once only.
            lock (this.lockobject)
            {
                // Raise connection lost if connection was opened, not if it failed to connect
                if (ConnectionStatus.IsOpen())
                {
                    Log.Error("Connection lost", args);
                    ConnectionStatus.ChangeState(WebSocketStatus.Closed);
                    this.mreIsConnected.Set();

                    // Raise Event
                    RaiseEvent(this.ConnectionLost, EventArgs.Empty);
                    UnInitilize();
                }
            }
        }

        protected void OnConnectionClosed(object sender, EventArgs args)
        {
            Log.Info($@"Connection closed for Id: {ConnectionId}");
            ConnectionStatus.ChangeState(WebSocketStatus.Closed);
            this.mreIsConnected.Set();
            RaiseEvent(ConnectionClosed, args);
            // Unlike Disconnect, this keeps SocketClient; a later Disconnect still calls
            // DisconnectAsync on it.
            UnInitilize();
        }

        /// <summary>
        /// Create Socket and Event pair for given connection
        /// </summary>
        /// <param name="uri">Url to connect</param>
        /// <param name="option">Web Socket Options</param>
        /// <param name="cts">To close web socket</param>
        /// <returns></returns>
        protected virtual (ISocketClient, IWSEvents) CreateSocketEventPair(string uri, WebSocketOption option, CancellationTokenSource cts)
        {
            // The WSSTransporter serves as both the RSocket transport and the source of connection
            // events. Keep-alive settings go to ConnectAsync rather than to the client's own
            // options.
            var transporter = new WSSTransporter(new Uri(uri), WSOption, CancellationSource);
            return (new RSocketClient(transporter, new RSocketOptions()), transporter);
        }

        /// <summary>
        /// Handshake response handler from ICE
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnIceHandshakeResponse(object sender, MessageReceivedEventArgs args)
        {
            try
            {
                switch (args.Type)
                {
                    case MessageType.AddConnection:
                        // On success, the response's Validate handles the reply; on an error
                        // reply, the request is sent again each time with no retry limit.
                        if (args.ErrorCode == ErrorCode.SUCCESS)
                        {
                            ((IResponseHandler)JsonConvert.DeserializeObject<AddConnectionResponse>(args.Data)).Validate(this, args.ChannelId, args.Data);
                        }
                        else
                        {
                            SendAddConnectionRequest();
                        }

                        break;
                    case MessageType.RemoveConnection:
                        // The throw is caught below and only logged.
                        throw new Exception("Remove Connection ICE Message not implemented");
                    case MessageType.AddSubcription:
                        if (args.ErrorCode == ErrorCode.SUCCESS)
                        {
                            AddSubscriptionResponse addSubscriptionResponse = JsonConvert.DeserializeObject<AddSubscriptionResponse>(args.Data);
                            ((IResponseHandler)addSubscriptionResponse).Validate(this, args.ChannelId, args.Data);
                            LogTrackingHelper.AddTracking("Subscribtion Response from ICE.", "SubscriptionResponse", "RealmId", ConnectionId, "subscribedTopics", string.Join(",", ConnectionMetadata.SubscribedTopics));
                        }
                        else
                        {
                            // An error reply resends the add-subscription request for the channel
                            // in the reply.
                            SendAddSubscriptionRequest(args.ChannelId);
                        }

                        break;
                    case MessageType.DeleteSubcription:
                        if (args.ErrorCode == ErrorCode.SUCCESS)
                        {
                            var delResponse = JsonConvert.DeserializeObject<DeleteSubscriptionResponse>(args.Data);
                            ((IResponseHandler)delResponse).Validate(this, args.ChannelId, args.Data);
                            foreach (var chan in delResponse.UnSubscribedTopics)
                            {
                                string temp = chan;
                                // Reply topics may carry a dotted prefix; only the text after the
                                // last '.' is compared with stored ids, so "x.y.orders" removes
                                // "orders".
                                int t = chan.LastIndexOf('.');
                                if (t >= 0)
                                {
                                    temp = chan.Substring(t + 1);
                                }

                                this.SubscriptionList.Remove(temp);
                            }
                        }
                        else
                        {
                            SendDeleteSubscriptionRequest(args.ChannelId);
                        }

                        break;
                    default:
                        Log.Warning("Invalid Formatted Handshake Message Response Recieved", "OnIceHandshakeResponse");
                        break;
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged here so none escape into the observer that delivered the
                // reply.
                Log.Error("Exception occured while handling handshake message response from ICE", exception);
            }
        }

        private void SendAddConnectionRequest()
        {
            var addConnectionRequest = new AddConnectionRequest();
            var metadata = JsonConvert.SerializeObject(addConnectionRequest);
            // The add-connection request travels in the metadata, with an empty data payload.
            var data = string.Empty;
            Log.Debug($@"Sending addConnection Request. Metadata: {metadata}");
            string id = $"{ConnectionId}-ADD";
            BaseMessageObserver observer = null;
            if (observerList.ContainsKey(id))
            {
                observer = observerList[id];
            }
            else
            {
                observer = MessageObserverFactory.CreateInstance(MessageType.AddConnection, this.OnIceHandshakeResponse, id, this);
                observerList.Add(id, observer);
            }

            RequestResponse(observer, data, metadata);
        }

        private void SendAddSubscriptionRequest(string channelId)
        {
            AddSubscriptionRequest addSubscription = new AddSubscriptionRequest(ConnectionMetadata.ConnectionId);
            // The payload includes the ICE connection id held in the metadata, which is one reason
            // Subscribe waits for IsConnectionAdded.
            var data = addSubscription.GetData(channelId, ConnectionMetadata.ICE_ConnectionId);
            var metadata = JsonConvert.SerializeObject(addSubscription);
            Log.Debug($@"Sending addSubscription request. Data:{data}, Metadata:{metadata}");
            string id = $"{ConnectionId}-{channelId}-ADD";
            BaseMessageObserver observer = null;
            if (observerList.ContainsKey(id))
            {
                observer = observerList[id];
            }
            else
            {
                observer = MessageObserverFactory.CreateInstance(MessageType.AddSubcription, this.OnIceHandshakeResponse, id, this);
                observerList.Add(id, observer);
            }

            RequestResponse(observer, data, metadata);
        }

        private void SendDeleteSubscriptionRequest(string channelId)
        {
            DeleteSubscriptionRequest delSubscriptionRequest = new DeleteSubscriptionRequest(ConnectionId);
            var metadata = JsonConvert.SerializeObject(delSubscriptionRequest);
            var data = delSubscriptionRequest.GetData(channelId);
            Log.Debug($@"Metadata: {metadata}, Data: {data}");
            // The "-REMOVE" suffix keeps this observer apart from the channel's add-subscription
            // observer.
            string id = $"{ConnectionId}-{channelId}-REMOVE";
            BaseMessageObserver observer = null;
            if (observerList.ContainsKey(id))
            {
                observer = observerList[id];
            }
            else
            {
                observer = MessageObserverFactory.CreateInstance(MessageType.DeleteSubcription, this.OnIceHandshakeResponse, id, this);
                observerList.Add(id, observer);
            }

            RequestResponse(observer, data, metadata);
        }

        /// <summary>
        /// Raise the Event
        /// </summary>
        /// <param name="handler">Delegate of the particular Event</param>
        /// <param name="args">Event Args</param>
        private void RaiseEvent(EventHandler handler, EventArgs args)
        {
            handler?.Invoke(this, args);
        }

        private void RequestResponse(IObserver<(ReadOnlySequence<byte> Metadata, ReadOnlySequence<byte> Data)> observer, string data, string metadata)
        {
            // Needs a live SocketClient; after Disconnect it is null until Connect runs again.
            this.SocketClient.RequestResponse(observer, this.Serializer.Serialize(data), this.Serializer.Serialize(metadata));
        }

        private void Initialize()
        {
            if (!initialized)
            {
                // A source cancelled by Disconnect is replaced before it is handed to the new
                // transporter.
                if (CancellationSource.IsCancellationRequested)
                {
                    CancellationSource = new CancellationTokenSource();
                }

                (SocketClient, SocketEvents) = CreateSocketEventPair(URL, WSOption, CancellationSource);
                SubscribeWSEvents();
                SocketClient.OnError += this.OnDataError;
                // An exact type check, so a subclass of RSocketClient returned by an overridden
                // CreateSocketEventPair gets no responder.
                if (SocketClient.GetType() == typeof(RSocketClient))
                {
                    ((RSocketClient)SocketClient).Responder = new Func<(ReadOnlySequence<byte>, ReadOnlySequence<byte>), ValueTask<(ReadOnlySequence<byte>, ReadOnlySequence<byte>)>>(this.RequestReponseListner);
                }

                this.initialized = true;
            }
        }

        private void UnInitilize()
        {
            if (initialized)
            {
                // Detaching mirrors Initialize, so a later Initialize does not attach the handlers
                // a second time.
                SocketClient.OnError -= this.OnDataError;
                UnSubscribeWSEvents();
                // Clears the metadata, so subscription and handshake checks report false until ICE
                // confirms them again.
                ConnectionMetadata.CleanUp();
                this.initialized = false;
            }
        }

        private void SubscribeWSEvents()
        {
            SocketEvents.Connected += this.OnConnectionOpened;
            SocketEvents.ConnectionFailed += this.OnConnectionFailed;
            SocketEvents.ConnectionLost += this.OnConnectionLost;
            SocketEvents.ConnectionClosed += this.OnConnectionClosed;
        }

        private void UnSubscribeWSEvents()
        {
            SocketEvents.Connected -= this.OnConnectionOpened;
            SocketEvents.ConnectionFailed -= this.OnConnectionFailed;
            SocketEvents.ConnectionLost -= this.OnConnectionLost;
            SocketEvents.ConnectionClosed -= this.OnConnectionClosed;
        }

        protected void OnDataError(object sender, ErrorMessageEventArgs args)
        {
            Log.Error($@"Unsupported data formate. {args.Error}", "OnDataError");
        }

        private IDictionary<string, string> GetAuthHeaders()
        {
            // Invoked through WSOption.Headers, so the headers always match the provider's state
            // for this connection id.
            return this.AuthProvider.GetAuthHeaders(this.ConnectionId);
        }
    }
}
