namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RequestReponseHandler
{
    using Newtonsoft.Json;

    /// <summary>
    /// Request format to Add connection via RSocket.
    /// </summary>
    public class AddConnectionRequest
    {
        /// <summary>
        /// Required.Always makes deserialization throw if the reply lacks this field; the default
        /// value means a new instance always serializes as an add-connection request.
        /// </summary>
        [JsonProperty("operation", Required = Required.Always)]
        public string Operation { get; set; } = "addConnection";
    }
}
