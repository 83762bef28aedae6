/*
 * JSON shape for a role's employee groups and create flag; both lists start empty, so they are
 * non-null when the JSON lacks their keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DLP.UI.Model
{
    public class EmployeeGroups
    {
        [JsonProperty("CreateBit")]
        public bool EmployeeCreateBit { get; set; }
        [JsonProperty("GroupsWithAction")]
        public List<EmployeeGroupModel> GroupsWithAction { get; set; } = new List<EmployeeGroupModel>();
        [JsonProperty("Groups")]
        public List<EmployeeGroupModel> Groups { get; set; } = new List<EmployeeGroupModel>();
    }
}
