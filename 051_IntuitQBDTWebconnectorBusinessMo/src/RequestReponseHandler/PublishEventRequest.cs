namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RequestReponseHandler
{
    using Newtonsoft.Json;

    /// <summary>
    /// Request format to publish event to intuit.
    /// </summary>
    public class PublishEventRequest
    {
        /// <summary>
        /// Default operation name, so a new instance serializes as a publish request with no
        /// further setup.
        /// </summary>
        [JsonProperty("operation", Required = Required.Always)]
        public string Operation { get; set; } = "publishEvent";
    }
}
