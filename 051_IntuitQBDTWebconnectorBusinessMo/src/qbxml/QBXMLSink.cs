/*
 * Start hooks the connection collection's events. Each added connection gets a fresh data handler
 * whose ProcessRequested event runs Process and sends the result back. Each removed connection's
 * handler is disposed. Process checks that the app is subscribed and configured for the realm,
 * then builds session data from the app and the realm's company file. ProcessRequest reuses or
 * opens the keyed session and runs the qbXML under the QB lock, ending the session when flagged.
 * Every failure becomes a failure payload in the reply rather than an exception.
 */
using System;
using System.Collections.Concurrent;
using Intuit.QBDT.Webconnector.BusinessModel.Core;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Exceptions;
using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;
using Intuit.QBDT.Webconnector.Logger;
using Intuit.QBDT.Webconnector.QBConnector;
using Intuit.QBDT.Webconnector.QBConnector.SessionManagement;

namespace Intuit.QBDT.Webconnector.qbxml
{
    /// <summary>
    /// Gives each connection the collection adds its data handler, and answers the qbXML requests the cloud pushes on
    /// it for an app subscribed on the realm: the qbXML payload goes through that app's session on the realm's company
    /// file, under the app's lock, and the response (or the failure) is the reply.
    /// </summary>
    public class QBXMLSink : IWorker
    {
        private readonly IConfigurationManager configManager;
        private readonly IRemoteConnectionCollection connections;
        private readonly IRemoteConnectionFactory factory;
        private readonly ISessionManager sessions;
        private readonly IQBFactory qbFactory;
        /// <summary>
        /// Holds at most one handler per connection id; OnConnectionAdded and OnConnectionRemoved
        /// keep it in step with the collection.
        /// </summary>
        private readonly ConcurrentDictionary<string, IRemoteDataHandler> handlers = new ConcurrentDictionary<string, IRemoteDataHandler>();
        /// <summary>
        /// This one lock covers every realm, so requests arriving on different connections are
        /// processed one at a time.
        /// </summary>
        private readonly object sessionLock = new object();   // the session manager's table is not locked

        public QBXMLSink(IConfigurationManager configManager, IRemoteConnectionCollection connections, IRemoteConnectionFactory factory,
            ISessionManager sessions, IQBFactory qbFactory)
        {
            this.configManager = configManager;
            this.connections = connections;
            this.factory = factory;
            this.sessions = sessions;
            this.qbFactory = qbFactory;
        }

        public void Start()
        {
            connections.ConnectionAdded += OnConnectionAdded;
            connections.ConnectionRemoved += OnConnectionRemoved;
        }

        public void Dispose()
        {
            connections.ConnectionAdded -= OnConnectionAdded;
            connections.ConnectionRemoved -= OnConnectionRemoved;
            // Keys is a snapshot, so each handler can be removed and disposed during the loop.
            foreach (string connectionId in handlers.Keys)
            {
                OnConnectionRemoved(connectionId);
            }
        }

        private void OnConnectionAdded(object sender, RemoteConnectionChangeEventArgs e)
        {
            IRemoteConnection connection = e.Connection;
            // A handler left from an earlier connection with the same id is disposed first, which
            // detaches it from its topic before the new one is stored.
            OnConnectionRemoved(connection.ConnectionId);
            IRemoteDataHandler handler = factory.CreateDataHandler(connection);
            // The lambda captures this handler and connection, so the reply leaves through the
            // handler that received the request. Only ProcessRequested is subscribed here.
            handler.ProcessRequested += (s, request) => Reply(handler, Process(connection, request));
            // Initialize runs after the event is wired, so no request can arrive without a
            // subscriber.
            handler.Initialize();
            handlers[connection.ConnectionId] = handler;
        }

        private void OnConnectionRemoved(object sender, RemoteConnectionChangeEventArgs e)
        {
            OnConnectionRemoved(e.Connection.ConnectionId);
        }

        private void OnConnectionRemoved(string connectionId)
        {
            IRemoteDataHandler handler;
            if (handlers.TryRemove(connectionId, out handler))
            {
                handler.Dispose();
            }
        }

        private Reply Process(IRemoteConnection connection, RemoteProcessRequestedEventArgs request)
        {
            string realmId = connection.ConnectionId;
            // The reply is built before the try so that a failure reply still carries the
            // transaction id, reply-to and realm.
            var reply = new Reply { TransactionId = request.TranscationId, ReplyTo = request.ReplyTo, RealmId = realmId };
            try
            {
                string appId = request.AppId;
                // app ends up null either when the app is not subscribed on the connection or when
                // the configuration has no entry for it. Both cases throw below.
                QBAppData app = connection.IsAppSubscribed(appId) ? configManager.GetQBAppData(realmId, appId) : null;
                if (app == null)
                {
                    throw new OperationFailedException($"App {appId} is not subscribed on RealmId: {realmId}");
                }
                QBConnectionData data = app.ToQBConnetionData();
                data.RealmId = realmId;
                // If GetRealm returns null, the resulting NullReferenceException is caught below
                // and becomes a failure reply.
                data.CompanyFilepath = configManager.GetRealm(realmId).CompanyFilepath;
                lock (sessionLock)
                {
                    reply.Payload = ProcessRequest(data, request.Payload);
                }
                Log.Debug($"Processed request {request.TranscationId} of App: {appId}, RealmId: {realmId}");
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to process request {request.TranscationId} for RealmId: {realmId}", ex);
                // The message is formatted into the failure template as {0}, so the cloud receives
                // text instead of an exception.
                reply.Payload = string.Format(Constants.ProccessRequestFailure, ex.Message);
            }
            return reply;
        }

        /// <summary>
        /// Publishing errors are logged rather than thrown back into the handler's event.
        /// </summary>
        private static void Reply(IRemoteDataHandler handler, Reply reply)
        {
            try
            {
                handler.Reply(reply);
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to reply to request {reply.TransactionId} for RealmId: {reply.RealmId}", ex);
            }
        }

        /// <summary>
        /// An iterator's later pages use the session its first page opened; the session ends when the request or its
        /// response says the exchange is over.
        /// </summary>
        private string ProcessRequest(QBConnectionData data, string qbXML)
        {
            string key = SessionIdHelper.GetSessionId(data);
            // Looking up the existing session first lets later iterator pages reuse the session. A
            // new session is opened only when none exists under the key.
            ISession session = (sessions.GetSession(key) ?? sessions.NewSession(data))?.Session;
            if (session == null)
            {
                throw new OperationFailedException($"No session on {data.CompanyFilepath}");
            }
            // The request's flag sets the initial end decision. EndSessionValue may change it from
            // the response.
            bool endSession = SessionIdHelper.StartNewSessionValue(qbXML).Item1;
            try
            {
                session.InitializeLock();
                string response;
                // InitializeLock must run before CreateQBLock takes the lock on this session.
                using (qbFactory.CreateQBLock(session))
                {
                    response = sessions.ProcessRequest(key, qbXML);
                }
                // If the request throws, this step is skipped and the request's flag alone decides
                // in the finally block.
                SessionIdHelper.EndSessionValue(response, ref endSession);
                return response;
            }
            finally
            {
                // The finally block ends a flagged session even when processing throws.
                if (endSession)
                {
                    sessions.EndSession(key);
                }
            }
        }
    }
}
