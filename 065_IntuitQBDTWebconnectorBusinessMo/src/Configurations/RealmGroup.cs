/*
 * Holds one realm's JSON record; all four properties are required, so deserialization fails if any
 * is missing, and Enabled is an integer, not a boolean.
 */
using Newtonsoft.Json;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations
{
    public class RealmGroup
    {
        [JsonProperty("Id", Required = Required.Always)]
        public string Id { get; set; }


        [JsonProperty("CompanyFilepath", Required = Required.Always)]
        public string CompanyFilepath { get; set; }


        [JsonProperty("IdSlot", Required = Required.Always)]
        public string IdSlot { get; set; }


        [JsonProperty("Enabled", Required = Required.Always)]
        public int Enabled { get; set; }
    }
}
