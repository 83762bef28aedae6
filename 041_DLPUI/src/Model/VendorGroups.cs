/*
 * JSON shape for a role's vendor groups and create flag; both lists start empty, so they are
 * non-null when the JSON lacks their keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DLP.UI.Model
{
    public class VendorGroups
    {
        [JsonProperty("CreateBit")]
        public bool VendorCreateBit { get; set; }
        [JsonProperty("GroupsWithAction")]
        public List<VendorGroupModel> GroupsWithAction { get; set; } = new List<VendorGroupModel>();
        [JsonProperty("Groups")]
        public List<VendorGroupModel> Groups { get; set; } = new List<VendorGroupModel>();
    }
}
