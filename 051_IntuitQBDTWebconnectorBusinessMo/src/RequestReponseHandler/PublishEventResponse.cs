/*
 * Handles the reply to a publish request: Validate logs the outcome against the channel and
 * connection, then returns the server's publishSucceed flag unchanged.
 */
namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RequestReponseHandler
{
    using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;
    using Intuit.QBDT.Webconnector.Logger;

    using Newtonsoft.Json;

    /// <summary>
    /// Response format to publish event to intuit.
    /// </summary>
    public class PublishEventResponse : IResponseHandler
    {
        /// <summary>
        /// Required.Always makes deserialization fail when the field is missing instead of leaving
        /// Success false.
        /// </summary>
        [JsonProperty("publishSucceed", Required = Required.Always)]
        public bool Success { get; set; }
        public bool Validate(IRemoteConnection remoteConnection, string channelId, string data)
        {
            if (!Success)
            {
                Log.Error($"Error occured in publish for ChannelId: {channelId}, Connection: {remoteConnection.ConnectionId}");
            }
            else
            {
                Log.Debug($"Publish succeeded on RealmId: {remoteConnection.ConnectionId}, ChannelId: {channelId}");
            }

            return this.Success;
        }
    }
}
