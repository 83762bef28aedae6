namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RequestReponseHandler
{
    using System.Linq;

    using Newtonsoft.Json;

    /// <summary>
    /// Request format to events from the event service.
    /// </summary>
    public class DeleteSubscriptionRequest
    {
        [JsonIgnore]
        public string Target { get; set; }

        [JsonProperty("operation", Required = Required.Always)]
        public string Operation { get; set; } = "deleteSubscription";

        public DeleteSubscriptionRequest(string realmId)
        {
            this.Target = realmId;
        }
        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <returns>Json data</returns>
        public string GetData(string channelId)
        {
            // Same topic, target and channel as the add request but without webEventsMetadata;
            // Target is inserted without escaping. Only this channel's subscription is deleted.
            return "{" + $"\"topics\":[\"sbseg.qbdt.datatransfer\"],\"target\":\"{Target}\",\"channelId\":\"{channelId}\"" + "}";
        }
    }
}
