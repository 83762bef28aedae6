/*
 * Keeps one IRemoteConnection per realm id and raises ConnectionAdded or ConnectionRemoved as
 * entries come and go. Initialize, which EnableConnections also calls, builds and connects a
 * connection for each enabled realm and subscribes the realm's configured apps as channels.
 * DisableConnections and Dispose remove and dispose every stored connection. Lookups, subscription
 * calls and status queries fetch the connection by id. When the id is null or unknown they do
 * nothing or answer false.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;
using Intuit.QBDT.Webconnector.Logger;

namespace Intuit.QBDT.Webconnector.BusinessModel.RemoteService
{
    /// <summary>
    /// The remote connections of this Web Connector, one per realm, made by the factory from the shared
    /// connection data; the apps stored for a realm in the configuration are its subscribers.
    /// </summary>
    public class RemoteConnectionCollection : IRemoteConnectionCollection
    {
        /// <summary>
        /// Keyed by connection (realm) id with the default ordinal string comparison, so lookups
        /// are case-sensitive.
        /// </summary>
        private readonly ConcurrentDictionary<string, IRemoteConnection> connections = new ConcurrentDictionary<string, IRemoteConnection>();
        private readonly IRemoteConnectionFactory factory;
        private readonly RemoteConnectionData connectionData;

        public event EventHandler<RemoteConnectionChangeEventArgs> ConnectionAdded;

        public event EventHandler<RemoteConnectionChangeEventArgs> ConnectionRemoved;

        public RemoteConnectionCollection(IRemoteConnectionFactory factory, RemoteConnectionData connectionData)
        {
            this.factory = factory;
            this.connectionData = connectionData;
        }

        private IConfigurationManager ConfigManager
        {
            get { return connectionData.ConfigurationManager; }
        }

        /// <summary>
        /// Connects every enabled realm of the configuration and subscribes its apps.
        /// </summary>
        public void Initialize()
        {
            foreach (RealmGroup realm in ConfigManager.EnabledRealms())
            {
                AddConnection(realm.Id, TimeSpan.FromSeconds(Core.Constants.ConnectionTimeout));
                AddSubscribers(realm.Id);
            }
        }

        /// <summary>
        /// Adds a connection and waits at most the timeout for its connect call.
        /// </summary>
        public void AddConnection(string connectionId, TimeSpan timeout)
        {
            IRemoteConnection connection = factory.CreateRemoteConnection(connectionId, connectionData);
            // The connection is stored and announced before Connect runs, so ConnectionAdded
            // listeners can attach to it before connecting starts.
            connections[connectionId] = connection;
            ConnectionAdded?.Invoke(this, new RemoteConnectionChangeEventArgs(connection));
            try
            {
                // Connect runs on a thread-pool task. If it throws within the timeout, Wait
                // rethrows that as an AggregateException, which is logged below. After a timeout
                // the task keeps running and the connection stays in the collection.
                if (!Task.Run(() => connection.Connect()).Wait(timeout))
                {
                    Log.Warning(string.Format("Connect did not finish within {0} for RealmId: {1}", timeout, connectionId));
                }
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Connect failed for RealmId: {0}", connectionId), e);
            }
        }

        public bool RemoveConnection(string connectionId)
        {
            IRemoteConnection connection;
            // TryRemove lets exactly one caller win when removals race. A losing or unknown id
            // returns false with no dispose and no event.
            if (!connections.TryRemove(connectionId, out connection))
            {
                return false;
            }
            // Disposal happens before the event, so ConnectionRemoved listeners receive an already
            // disposed connection.
            connection.Dispose();
            ConnectionRemoved?.Invoke(this, new RemoteConnectionChangeEventArgs(connection));
            return true;
        }

        public IRemoteConnection GetConnection(string connectionId)
        {
            IRemoteConnection connection;
            // The null check is needed because ConcurrentDictionary.TryGetValue throws
            // ArgumentNullException on a null key.
            return connectionId != null && connections.TryGetValue(connectionId, out connection) ? connection : null;
        }

        public void AddSubscriber(string connectionId, string channelId)
        {
            GetConnection(connectionId)?.Subscribe(channelId);
        }

        public void AddSubscribers(string connectionId)
        {
            // A null app list from the configuration is treated as no apps.
            foreach (QBAppData app in ConfigManager.GetQBAppData(connectionId) ?? new List<QBAppData>())
            {
                AddSubscriber(connectionId, app.AppId);
            }
        }

        public void DisableConnections()
        {
            // ConcurrentDictionary.Keys is a snapshot, so removing entries inside the loop is
            // allowed.
            foreach (string connectionId in connections.Keys)
            {
                RemoveConnection(connectionId);
            }
        }

        public void EnableConnections()
        {
            // Re-running Initialize replaces the entry of any enabled realm that is still stored
            // with a newly built connection.
            Initialize();
        }

        public void UnSubscribe(string connectionId, string channelId)
        {
            GetConnection(connectionId)?.UnSubscribe(channelId);
        }

        public bool IsConnected(string connectionId)
        {
            // The authenticated value the connection reports through ref is not used by either
            // IsConnected overload.
            bool authenticated = false;
            IRemoteConnection connection = GetConnection(connectionId);
            return connection != null && connection.IsConnected(ref authenticated);
        }

        public bool IsConnected(string connectionId, TimeSpan timeout)
        {
            bool authenticated = false;
            IRemoteConnection connection = GetConnection(connectionId);
            return connection != null && connection.IsConnected(ref authenticated, timeout);
        }

        public bool IsAppSubscribed(string connectionId, string appId, TimeSpan timeout)
        {
            IRemoteConnection connection = GetConnection(connectionId);
            return connection != null && connection.IsAppSubscribed(appId, timeout);
        }

        public bool IsAppSubscribed(string connectionId, string appId)
        {
            IRemoteConnection connection = GetConnection(connectionId);
            return connection != null && connection.IsAppSubscribed(appId);
        }

        public void Dispose()
        {
            DisableConnections();
        }
    }
}
