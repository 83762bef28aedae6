/*
 * JSON shape for a role's customer groups and create flag; both lists start empty, so they are
 * non-null when the JSON lacks their keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DLP.UI.Model
{
    public class CustomerGroups
    {
        [JsonProperty("CreateBit")]
        public bool CustomerCreateBit { get; set; }
        [JsonProperty("GroupsWithAction")]
        public List<CustomerGroupModel> GroupsWithAction { get; set; } = new List<CustomerGroupModel>();
        [JsonProperty("Groups")]
        public List<CustomerGroupModel> Groups { get; set; } = new List<CustomerGroupModel>();
    }
}
