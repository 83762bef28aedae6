using Intuit.QBDT.Webconnector.BusinessModel.RemoteService;
using Intuit.QBDT.Webconnector.qbxml;
using System;
using System.Net.WebSockets;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    /// <summary>
    /// Represents the Remote Connection instance which does the actual web scoket communication underlying mechanism
    /// </summary>
    public interface IRemoteConnection : IDisposable
    { 
        #region Public Properties, Events

        /// <summary>
        /// Represents the Unique COnnection Identifier for a specific connection instance
        /// </summary>
        string ConnectionId
        {
            // Get-only, so callers cannot change the identifier of an existing instance.
            get;
        }

        /// <summary>
        /// Returns if the specific Connection is alive or disconnected
        /// </summary>
        bool IsConnected(ref bool authenticated);

        /// <summary>
        /// Same check as the overload above, bounded by the given timeout. authenticated is passed
        /// by ref so the call can report authentication state along with the connection result.
        /// </summary>
        bool IsConnected(ref bool authenticated, TimeSpan timeout);

        /// <summary>
        /// Connect the RSocket instance for the specified connection
        /// </summary>
        void Connect();

        /// <summary>
        /// Publish the message for the connection instance
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="data">data</param>
        /// <param name="metadata">mdetadata</param>
        void Publish(string id, string data, string metadata);

        /// <summary>
        /// Provides diconnect functionality which also cleans up the underlying connections / channels associated with them
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Determines if the specific application is subscribed to the connection
        /// </summary>
        /// <param name="channelId"></param>
        bool IsAppSubscribed(string channelId);

        /// <summary>
        /// Timeout-bounded form of the check above. channelId selects which subscription is tested.
        /// </summary>
        bool IsAppSubscribed(string channelId, TimeSpan timeout);

        /// <summary>
        /// Subscribe an application to the connection
        /// </summary>
        /// <param name="channelId"></param>
        void Subscribe(string channelId = "");

        /// <summary>
        /// adds un susbcription for the current connection 
        /// </summary>
        void UnSubscribe(string channelId = "");


        /// <summary>
        /// Metadata associated with the connection instance
        /// </summary>
        RemoteConnectionMetada ConnectionMetadata { get; set; }

        #endregion

        #region Public Events
        /// <summary>
        /// Connection Closed event
        /// </summary>
        event EventHandler ConnectionClosed;

        /// <summary>
        /// Connection Opened / Established event
        /// </summary>
        event EventHandler ConnectionOpened;

        /// <summary>
        /// Connection Lost event
        /// </summary>
        event EventHandler ConnectionLost;

        /// <summary>
        /// Connection Failed event
        /// </summary>
        event EventHandler ConnectionFailed;

        /// <summary>
        /// Recieved response for the publsih event published
        /// </summary>
        event EventHandler<MessageReceivedEventArgs> PublishResponseHandler;

        /// <summary>
        /// Connection Topic Messges are recieved using this hanler. They are all the messsages apart from the publish message
        /// </summary>
        event EventHandler<MessageReceivedEventArgs> ConnectionTopicListner;

        #endregion
    }

   
}
