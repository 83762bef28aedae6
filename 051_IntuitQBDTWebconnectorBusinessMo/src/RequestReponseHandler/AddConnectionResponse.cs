namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RequestReponseHandler
{
    using System;

    using Intuit.QBDT.Webconnector.Logger;
    using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;

    using Newtonsoft.Json;

    /// <summary>
    /// Response format to Add connection via RSocket.
    /// </summary>
    public class AddConnectionResponse : IResponseHandler
    {
        [JsonProperty("intuit_tid", Required = Required.Always)]
        public string intuit_tID { get; set; }

        [JsonProperty("connectionId", Required = Required.Always)]
        public string Ice_connectionId { get; set; }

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
            // The ids must be stored before subscribing, because IsConnectionAdded is true only
            // once the connection id here is non-empty.
            remoteConnection.ConnectionMetadata.SetIds(this.intuit_tID, this.Ice_connectionId);
            // Subscribing straight after the connection is added chains the two steps; the empty
            // string is passed as the argument as it stands.
            remoteConnection.Subscribe("");
            return true;
        }
    }
}
