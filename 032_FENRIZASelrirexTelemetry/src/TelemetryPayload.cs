using CLSCLientLibrary;
using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace FENRIZA.Selrirex.Telemetry
{
    /// <summary>
    /// One telemetry message: scenario, message identifier (the payload type in LscMetrics.xml) and
    /// key/value pairs. Dispatch sends it once to every service mapped for its type, with the
    /// application values, the PII values and the install UID as basic data.
    /// </summary>
    public class TelemetryPayload : ITelemetryPayload
    {
        private string scenario = "diagnostics";
        private string messageIdentifier = string.Empty;
        private Dictionary<string, string> additionalData = new Dictionary<string, string>();
        private bool dispatched;

        public TelemetryPayload WithScenario(string scenario)
        {
            this.scenario = scenario;
            return this;
        }

        public TelemetryPayload WithMessageIdentifier(string messageIdentifier)
        {
            this.messageIdentifier = messageIdentifier;
            return this;
        }

        public ITelemetryPayload WithKeyAndValue(string key, string value)
        {
            additionalData[key] = value;
            return this;
        }

        /// <summary>
        /// The value is sent as the lower-case hex SHA-256 of its UTF-8 bytes.
        /// </summary>
        public ITelemetryPayload WithKeyAndHashedValue(string key, string value)
        {
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty));
                return WithKeyAndValue(key, BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant());
            }
        }

        public ITelemetryPayload Dispatch()
        {
            if (dispatched)
            {
                throw new PayloadAlreadyDispatchedException(string.Format("Payload {0} was already dispatched", messageIdentifier));
            }
            dispatched = true;

            var basicData = new Dictionary<string, string>(Factory.GetInstance<IApplicationDataStore>().GetApplicationInfo());
            foreach (var pii in Factory.GetInstance<IPIIStore>().GetPIIInfo())
            {
                basicData[pii.Key] = pii.Value;
            }
            basicData["uid"] = Factory.GetInstance<IApplicationUidProvider>().GetUid();

            foreach (var service in Factory.GetInstance<IDispatchServicesForPayload>().ServicesForPayloadType(messageIdentifier))
            {
                Factory.GetCloudLoggingService(service).LogAsync(scenario, messageIdentifier, MessageType.Information, basicData, additionalData);
            }
            return this;
        }
    }
}
