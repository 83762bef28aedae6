/*
 * Maps a payload type identifier to the names of the services it should be dispatched to, falling
 * back to a one-entry default list when the identifier has no mapping.
 */
using FENRIZA.Selrirex.Telemetry.Interfaces;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace FENRIZA.Selrirex.Telemetry
{
    public class PayloadToServiceMap:IDispatchServicesForPayload
    {
        private IList<string> defaultServices;
        private IDictionary<string, IList<string>> payloadTypeToServicesDictionary;

        /// <summary>
        /// Configured for default routing to Trinity
        /// </summary>
        public PayloadToServiceMap( IDictionary<string, IList<string>> payloadTypeToServicesDictionary)
        {            
            // A null map is replaced by an empty one, so every lookup then returns the defaults.
            if (payloadTypeToServicesDictionary == null)
            {
                payloadTypeToServicesDictionary = new Dictionary<string, IList<string>>();
            }

            defaultServices = new List<string> { "Trinity" };
            this.payloadTypeToServicesDictionary = payloadTypeToServicesDictionary;
        }

        public IList<string> ServicesForPayloadType(string payloadTypeIdentifier)
        {
            var services = defaultServices;
            if (payloadTypeToServicesDictionary.ContainsKey(payloadTypeIdentifier))
            {
                // A mapped list is returned as stored, so a key mapped to an empty list yields no
                // services rather than the defaults. The default list is one shared instance
                // returned to every caller.
                services = payloadTypeToServicesDictionary[payloadTypeIdentifier];
            }
            return services;
        }
    }
}
