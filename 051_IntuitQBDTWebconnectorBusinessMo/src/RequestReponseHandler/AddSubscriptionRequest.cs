namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RequestReponseHandler
{
    using Newtonsoft.Json;

    /// <summary>
    /// Request format to subscribe event to events.
    /// </summary>
    public class AddSubscriptionRequest
    {
        /// <summary>
        /// Excluded from serialization; it is sent only inside the payload built by GetData.
        /// </summary>
        [JsonIgnore]
        public string Target { get; set; }

        [JsonProperty("operation", Required = Required.Always)]
        public string Operation { get; set; } = "addSubscription";
        public AddSubscriptionRequest(string realmId)
        {
            this.Target = realmId;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <param name="bizId">The biz id.</param>
        /// <returns>Json data</returns>
        public string GetData(string channelId, string bizId)
        {
            // The JSON is built by hand, so a bizId or Target containing a quote or backslash
            // produces invalid JSON. The topic must match the prefix IsTopicSubscribed checks for;
            // the channel (app) subscribes to it.
            return $"{{\"webEventsMetadata\":{{\"bizId\":\"{bizId}\"}}," +
                $"\"topics\":[\"sbseg.qbdt.datatransfer\"],\"target\":\"{Target}\",\"channelId\":\"{channelId}\"}}";
        }
        }
}
