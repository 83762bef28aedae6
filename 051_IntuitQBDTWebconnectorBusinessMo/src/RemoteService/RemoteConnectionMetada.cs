namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using Intuit.QBDT.Webconnector.BusinessModel.Core.AuthProvider;
    using Intuit.QBDT.Webconnector.BusinessModel.Services.RequestReponseHandler;

    using Intuit.QBDT.Webconnector.Logger;

    /// <summary>
    /// Contains Connection metadata.
    /// </summary>
    public class RemoteConnectionMetada
    {
        /// <summary>
        /// Guards SubscribedTopics, which is read and changed from different callers.
        /// </summary>
        private object lockobject = new object();

        /// <summary>
        /// Starts unsignaled; Set by AddSubscription and Reset by ClearSubscriptionList, so waiters
        /// block until the first subscription reply arrives.
        /// </summary>
        private ManualResetEvent mreSubscriptionEvent = new ManualResetEvent(false);

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteConnectionMetada"/> class.
        /// </summary>
        /// <param name="connectionId">The connection id.</param>
        /// <param name="serializer">The serializer.</param>
        /// <param name="authProvider">The authentication provider.</param>
        public RemoteConnectionMetada(string connectionId, ISerializer<string> serializer, IAuthProvider authProvider)
        {
            this.ConnectionId = connectionId;
            this.Serializer = serializer;
            this.AuthProvider = authProvider;
        }

        /// <summary>
        /// Gets or sets the connection id.
        /// </summary>
        /// <value>The connection id.</value>
        public string ConnectionId { get; set; }

        /// <summary>
        /// Gets the serializer.
        /// </summary>
        /// <value>The serializer.</value>
        public ISerializer<string> Serializer { get; private set; }

        /// <summary>
        /// Gets the authentication provider.
        /// </summary>
        /// <value>The authentication provider.</value>
        public IAuthProvider AuthProvider { get; private set; }

        /// <summary>
        /// Gets or sets the intuit t id.
        /// </summary>
        /// <value>The intuit t id.</value>
        public string Intuit_tID { get; set; }

        /// <summary>
        /// Gets or sets the ice connection id.
        /// </summary>
        /// <value>The ice connection id.</value>
        public string ICE_ConnectionId { get; set; }

        /// <summary>
        /// Gets the subscribed topics.
        /// </summary>
        /// <value>The subscribed topics.</value>
        public List<string> SubscribedTopics { get; private set; } = new List<string>();

        /// <summary>
        /// The channels (apps) whose subscription to the connection's topic the server confirmed.
        /// </summary>
        private HashSet<string> SubscribedChannels { get; } = new HashSet<string>();

        /// <summary>
        /// Sets the ids.
        /// </summary>
        /// <param name="intuit_Id">The intuit id.</param>
        /// <param name="connectionId">The connection id.</param>
        public void SetIds(string intuit_Id, string connectionId)
        {
            this.Intuit_tID = intuit_Id;
            this.ICE_ConnectionId = connectionId;
        }

        /// <summary>
        /// Waits the on subscription event.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <returns>Bool value, whether the event happened or not.</returns>
        public bool WaitOnSubscriptionEvent(TimeSpan timeout)
        {
            // Returns false if no subscription reply arrives within the timeout. Because the event
            // is manual-reset, every waiter returns at once after it is set.
            return this.mreSubscriptionEvent.WaitOne(timeout);
        }

        /// <summary>
        /// Determines whether connection is added.
        /// </summary>
        /// <returns>Bool whether connection is added.</returns>
        public bool IsConnectionAdded()
        {
            // A connection counts as added once the server-assigned id is stored; CleanUp resets
            // it to empty.
            return !string.IsNullOrEmpty(this.ICE_ConnectionId);
        }

        /// <summary>
        /// Determines whether the event topic of this connection is subscribed.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <returns> Bool value, whether the topic is subscribed on the connection.</returns>
        public bool IsTopicSubscribed(string channelId = "")
        {
            bool isValidTopic = false;
            var eventTopic = "sbseg.qbdt.datatransfer";

            // Topic expected from the server is the base topic plus this connection id, e.g.
            // "sbseg.qbdt.datatransfer.123" for connection "123". A channel id also needs that
            // channel's own subscription; an empty one asks for the topic alone.
            eventTopic = eventTopic + "." + this.ConnectionId;

            lock (this.lockobject)
            {
                if (this.SubscribedTopics.Contains(eventTopic) && (string.IsNullOrEmpty(channelId) || this.SubscribedChannels.Contains(channelId)))
                {
                    isValidTopic = true;
                }
            }

            return isValidTopic;
        }

        /// <summary>
        /// Adds the subscription.
        /// </summary>
        /// <param name="topicList">The topic list.</param>
        /// <param name="channelId">The channel subscribed.</param>
        public void AddSubscription(List<string> topicList, string channelId = "")
        {
            lock (this.lockobject)
            {
                // AddRange does not skip duplicates: each channel's subscription adds the topic once,
                // and List.Remove deletes one occurrence per unsubscribed channel.
                this.SubscribedTopics.AddRange(topicList);
                this.SubscribedChannels.Add(channelId);
            }

            // Set outside the lock; the topics are already in the list by the time a waiter wakes.
            this.mreSubscriptionEvent.Set();
        }

        /// <summary>
        /// Removes the subscription.
        /// </summary>
        /// <param name="topicList">The topic list.</param>
        /// <param name="channelId">The channel unsubscribed.</param>
        public void RemoveSubscription(List<string> topicList, string channelId = "")
        {
            lock (this.lockobject)
            {
                this.SubscribedChannels.Remove(channelId);
                foreach (var topic in topicList)
                {
                    // Topics that are not present are ignored by List.Remove.
                    this.SubscribedTopics.Remove(topic);
                }
            }
        }

        /// <summary>
        /// Clears the subscription list.
        /// </summary>
        public void ClearSubscriptionList()
        {
            lock (this.lockobject)
            {
                this.SubscribedTopics.Clear();
                this.SubscribedChannels.Clear();
            }

            // Reset makes later WaitOnSubscriptionEvent calls block until a new subscription
            // reply.
            this.mreSubscriptionEvent.Reset();
        }

        /// <summary>
        /// Cleans up.
        /// </summary>
        public void CleanUp()
        {
            // Subscriptions are cleared before the ids are reset, so the connection reads as not
            // added only after its topics are gone.
            this.ClearSubscriptionList();
            this.SetIds(string.Empty, string.Empty);
        }
    }
}
