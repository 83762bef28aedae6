/*
 * Adapts one request's reply stream to an event handler. The constructor fixes the message type,
 * the id and a channel id cut out of that id. OnNext decodes the metadata and data with the
 * connection's serializer and raises the handler with SUCCESS. OnError raises it with empty
 * metadata, the exception's message as data, and FAILURE. OnCompleted does nothing, so the handler
 * is not told when the stream ends.
 */
using System;
using System.Buffers;
using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.MessageObserver
{
    /// <summary>
    /// Receives the cloud's reply to one request (ids "{connection}-{channel}-ADD" and the like) and hands it to
    /// the handler as a MessageReceivedEventArgs of the request's type, with the channel id taken from the id.
    /// A failed request reaches the handler with ErrorCode.FAILURE.
    /// </summary>
    public class BaseMessageObserver : IObserver<(ReadOnlySequence<byte> Metadata, ReadOnlySequence<byte> Data)>
    {
        public MessageType Type { get; private set; }
        public string Id { get; private set; }
        public string ChannelId { get; private set; }

        private readonly EventHandler<MessageReceivedEventArgs> handler;
        private readonly IRemoteConnection connection;

        public BaseMessageObserver(MessageType type, EventHandler<MessageReceivedEventArgs> handler, string id, IRemoteConnection connection)
        {
            Type = type;
            Id = id;
            this.handler = handler;
            this.connection = connection;
            // The connection must not be null, because its ConnectionId is read here to work out
            // the channel.
            ChannelId = ChannelOf(id, connection.ConnectionId);
        }

        public void OnNext((ReadOnlySequence<byte> Metadata, ReadOnlySequence<byte> Data) value)
        {
            var serializer = connection.ConnectionMetadata.Serializer;
            // The connection, not this observer, is passed as the sender. When handler is null,
            // the null-conditional call skips the whole invocation, so nothing is decoded.
            handler?.Invoke(connection, new MessageReceivedEventArgs(Type, Id, connection.ConnectionId, ChannelId,
                serializer.DeSerialize(value.Metadata), serializer.DeSerialize(value.Data), ErrorCode.SUCCESS));
        }

        public void OnError(Exception error)
        {
            handler?.Invoke(connection, new MessageReceivedEventArgs(Type, Id, connection.ConnectionId, ChannelId, string.Empty, error.Message, ErrorCode.FAILURE));
        }

        public void OnCompleted()
        {
        }

        /// <summary>
        /// Example: id "R1-APP7-ADD" with connection id "R1" loses the "R1-" prefix, giving
        /// "APP7-ADD", and then the "-ADD" suffix, giving "APP7". A null id yields an empty string,
        /// and an empty connection id skips the prefix step.
        /// </summary>
        private static string ChannelOf(string id, string connectionId)
        {
            string channel = id ?? string.Empty;
            if (!string.IsNullOrEmpty(connectionId) && channel.StartsWith(connectionId + "-"))
            {
                channel = channel.Substring(connectionId.Length + 1);
            }
            // "-ADD" is tried before "ADD" so that the dash goes with it. Only the first suffix
            // that matches is removed.
            foreach (var suffix in new[] { "-ADD", "-REMOVE", "ADD" })
            {
                if (channel.EndsWith(suffix))
                {
                    return channel.Substring(0, channel.Length - suffix.Length);
                }
            }
            return channel;
        }
    }
}
