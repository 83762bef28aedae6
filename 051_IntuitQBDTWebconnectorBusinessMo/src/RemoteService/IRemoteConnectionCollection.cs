using System;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    /// <summary>
    /// A pool of connections keyed by connection identifier. Adding or removing a connection raises
    /// ConnectionAdded or ConnectionRemoved.
    /// </summary>
    public interface IRemoteConnectionCollection : IDisposable
    {
        #region Public Methods

        /// <summary>
        /// Adds new connection instance to connection pool
        /// </summary>
        /// <param name="connectionId">unique identifier for the connection</param>
        void AddConnection(string connectionId, TimeSpan timeout);

        /// <summary>
        /// Removes the connection instance for the mentioned identifier from connection pool
        /// </summary>
        /// <param name="connectionId">unique identifier for the connection</param>
        bool RemoveConnection(string connectionId);

        /// <summary>
        /// Returns the connection instance object for the given Id
        /// </summary>
        /// <param name="connectionId">unique identifier for the connection</param>
        /// <returns>Connection instance</returns>
        IRemoteConnection GetConnection(string connectionId);

        #endregion


        #region Public Events

        /// <summary>
        /// Fired when a new connection is added to connected pool
        /// </summary>
        event EventHandler<RemoteConnectionChangeEventArgs> ConnectionAdded;

        /// <summary>
        /// Fired when a new connection is removed/deleted from connected pool
        /// </summary>
        event EventHandler<RemoteConnectionChangeEventArgs> ConnectionRemoved;

        /// <summary>
        /// Works on the connection found by connectionId. AddSubscribers takes no channel and acts
        /// on the whole connection.
        /// </summary>
        void AddSubscriber(string connectionId, string channelId);

        void AddSubscribers(string connectionId);

        /// <summary>
        /// DisableConnections and EnableConnections are the matching pair for the pool.
        /// </summary>
        void DisableConnections();

        void EnableConnections();

        void UnSubscribe(string connectionId, string channelId);

        void Initialize();

        bool IsConnected(string connectionId);

        /// <summary>
        /// Timeout-bounded form of IsConnected for the connection with this identifier.
        /// </summary>
        bool IsConnected(string connectionId, TimeSpan timeout);

        /// <summary>
        /// Timeout-bounded subscription check. The overload below has no timeout.
        /// </summary>
        bool IsAppSubscribed(string connectionId, string appId, TimeSpan timeout);

        bool IsAppSubscribed(string connectionId, string appId);
        #endregion

    }
}
