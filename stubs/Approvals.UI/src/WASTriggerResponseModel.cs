// Stands in for the product's workflow-approval service reply (Approvals.UI): the HTTP status and the triggered
// approval rules (definition and process ids).
using System.Collections.Generic;

namespace Approvals.UI.Model
{
    public class WASTriggerResponseModel
    {
        public int statusCode { get; set; }
        public TriggerResponse response { get; set; }
    }

    public class TriggerResponse
    {
        public List<TriggerResponseData> triggers { get; set; }
    }

    public class TriggerResponseData
    {
        public string definitionId { get; set; }
        public string processId { get; set; }
    }
}
