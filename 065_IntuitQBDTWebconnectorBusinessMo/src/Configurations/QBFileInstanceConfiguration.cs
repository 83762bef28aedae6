using Newtonsoft.Json;
using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations
{
    /// <summary>
    /// A Fenrivex Desktop instance configuration, one configuration for a file related to a certain realm
    /// </summary>
    public class QBFileInstanceConfiguration
    {
       /// <summary>
       /// Both properties are required in stored JSON; a file entry without them fails the whole
       /// load.
       /// </summary>
       [JsonProperty("RealmId", Required = Required.Always)]
        public string RealmId { get; set; }

        [JsonProperty("QBAppGroup", Required = Required.Always)]
        public List<QBAppData> QBAppGroup { get; set; } = new List<QBAppData>();
    }
}
