namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RequestReponseHandler
{
    using System.Collections.Generic;
    using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;
    using Intuit.QBDT.Webconnector.Logger;

    using Newtonsoft.Json;

    /// <summary>
    /// Response format to subscribe event to events.
    /// </summary>
    public class AddSubscriptionResponse : IResponseHandler
    {
        [JsonProperty("intuit_tid", Required = Required.Always)]
        public string IntuitTid { get; set; }

        /// <summary>
        /// Both lists are required, so a reply missing either fails to deserialize before Validate
        /// runs.
        /// </summary>
        [JsonProperty("subscribedTopics", Required = Required.Always)]
        public List<string> SubscribedTopics { get; set; }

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
            // Adding the topics also signals the subscription event and releases
            // WaitOnSubscriptionEvent. Invalid topics are not recorded, and Validate returns true
            // even when SubscribedTopics is empty.
            remoteConnection.ConnectionMetadata.AddSubscription(this.SubscribedTopics, channelId);
            return true;
        }
    }
}
