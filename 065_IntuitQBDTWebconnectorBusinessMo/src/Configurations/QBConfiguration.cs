using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations
{
    /// <summary>
    /// This is the configuration of one machine_id. It contains configurations for multiple realms.
    /// </summary>
    public class QBConfiguration
    {
        /// <summary>
        /// A new instance gets a random GUID. On load, the stored value replaces it and must be
        /// present or parsing fails.
        /// </summary>
        [JsonProperty("MachineIdentifier", Required = Required.Always)]
        public string MachineIdentifier { get;private set;} = Guid.NewGuid().ToString();

        /// <summary>
        /// The list of realms available in the current device
        /// </summary>
        [JsonProperty ("RealmGroups", Required = Required.Always)]
        public List<RealmGroup> RealmGroups { get; set; } = new List<RealmGroup>();

        /// <summary>
        /// The list of fenrivex desktop file configurations, one per realm.
        /// </summary>
        [JsonProperty("QBFilesConfiguration")]
        public List<QBFileInstanceConfiguration> QBFilesConfiguration { get; set; } = new List<QBFileInstanceConfiguration>();

    }
}
