// Stands in for the product's workflow-approval service client (Approvals.UI): there is no WAS server here, so each
// request answers as an unreachable service does, with no response.
using Approvals.UI.Model;

namespace Approvals.UI.ServiceBridge
{
    public static class WASService
    {
        public static WASTriggerResponseModel ApproveTxnRequest(string entityJson, int entityType) => null;

        public static WASTriggerResponseModel RejectTxnRequest(string entityJson, int entityType) => null;

        public static WASTriggerResponseModel EditTxnRequest(string entityJson, int entityType) => null;

        public static WASTriggerResponseModel DeleteApprovalTxnRequest(string entityJson, int entityType) => null;
    }
}
