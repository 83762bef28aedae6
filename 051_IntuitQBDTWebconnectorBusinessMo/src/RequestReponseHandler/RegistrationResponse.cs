namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RequestReponseHandler
{
    using Newtonsoft.Json;

    /// <summary>
    /// Response for application registration.
    /// </summary>
    internal class RegistrationResponse
    {
        /// <summary>
        /// Gets or sets Registration Status.
        /// </summary>
        [JsonProperty("Status")]
        public string Status { get; set; }

        /// <summary>
        /// Gets Message for application registration.
        /// </summary>
        [JsonProperty("Message")]
        public string Message { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistrationResponse"/> class.
        /// </summary>
        /// <param name="message">message to the client on registration.</param>
        /// <param name="status">The status.</param>
        public RegistrationResponse(string message = "", string status = "")
        {
            // Both values default to empty strings rather than null, so serialized output never
            // carries null for them.
            this.Message = message;
            this.Status = status;
        }

        /// <summary>
        /// Gets registration response.
        /// </summary>
        /// <param name="appId">Application id to get response for.</param>
        /// <param name="status">Application Id registration status.</param>
        /// <returns>json string.</returns>
        public static string GetRegistrationResponse(string appId, string status)
        {
            // The message always says the app registered successfully, whatever status is passed
            // in. Example: appId "A1" gives "A1 registered successfully with QBDT".
            return JsonConvert.SerializeObject(new RegistrationResponse(string.Format("{0} registered successfully with QBDT", appId), status));
        }
    }
}
