namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    using System;

    /// <summary>
    /// Contains the message received event data.
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="type">The type of message.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="realmId">The realm identifier.</param>
        /// <param name="channelId">The channel identifier.</param>
        /// <param name="metadata">The metedata.</param>
        /// <param name="data">The data.</param>
        /// <param name="errorCode">The error code.</param>
        public MessageReceivedEventArgs(MessageType type, string id, string realmId, string channelId, string metadata, string data, int errorCode = 0)
        {
            // ErrorCode defaults to 0 when the caller gives none. ChannelId and ErrorCode keep
            // public setters, so handlers can change them after construction, while the other
            // properties are fixed at creation.
            this.Type = type;
            this.Id = id;
            this.MetaData = metadata;
            this.Data = data;
            this.RealmId = realmId;
            this.ChannelId = channelId;
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public MessageType Type { get; private set; }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>The data.</value>
        public string Data { get; private set; }

        /// <summary>
        /// Gets the meta data.
        /// </summary>
        /// <value>The meta data.</value>
        public string MetaData { get; private set; }

        /// <summary>
        /// Gets the realm identifier.
        /// </summary>
        /// <value>The realm identifier.</value>
        public string RealmId { get; private set; }

        /// <summary>
        /// Gets the channel identifier.
        /// </summary>
        /// <value>The channel identifier.</value>
        public string ChannelId { get; set; }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>The error code.</value>
        public int ErrorCode { get; set; }
    }
}
