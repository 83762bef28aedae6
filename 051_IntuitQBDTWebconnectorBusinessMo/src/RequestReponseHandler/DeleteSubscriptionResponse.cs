namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RequestReponseHandler
{
    using System.Collections.Generic;
    using System.Linq;

    using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;
    using Intuit.QBDT.Webconnector.Logger;

    using Newtonsoft.Json;

    /// <summary>
    /// Response format to events from the event service.
    /// </summary>
    public class DeleteSubscriptionResponse : IResponseHandler
    {
        /// <summary>
        /// Required: a reply missing either list throws on deserialization.
        /// </summary>
        [JsonProperty("unsubscribedTopics", Required = Required.Always)]
        public List<string> UnSubscribedTopics { get; set; }
        [JsonProperty("invalidTopics", Required = Required.Always)]
        public List<string> InvalidTopics { get; set; }
        /// <summary>
        /// Validates the response.
        /// This function can have more parameters in future if useful for caller.
        /// </summary>
        /// <param name="remoteConnection">The remote connection.</param>
        /// <param name="channelId">The RSocket channel id.</param>
        /// <param name="data">The json string data.</param>
        /// <returns>Bool value, whether the responses succeeded or not.</returns>
        public bool Validate(IRemoteConnection remoteConnection, string channelId, string data)
        {
            Log.Debug($"Data: {data}");
            // Only the confirmed topics are removed. The subscription event stays set, so waiters
            // are not blocked again until ClearSubscriptionList.
            remoteConnection.ConnectionMetadata.RemoveSubscription(this.UnSubscribedTopics, channelId);
            return true;
            }
    }
}
