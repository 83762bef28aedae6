// Stands in for the product's approvals launcher (Approvals.UI): the approvals scheduler, its task reminder screen and
// the workflow-approval service (WAS) calls. There is no WAS server here: nothing is scheduled, and every service call
// answers as an unreachable service does (no response; -1 for the rules check).
using Approvals.UI.Model;

namespace Approvals.UI.Launcher
{
    public static class ApprovalsLauncher
    {
        /// <summary>No approval service to poll here: the scheduler does not start.</summary>
        public static bool StartApprovalsScheduler() => false;

        /// <summary>Nothing was started, so nothing stops.</summary>
        public static bool StopApprovalsScheduler() => false;

        /// <summary>The reminder screen is absent; the task data is not shown.</summary>
        public static void ShowApprovalsTaskReminder(string taskData)
        {
        }

        /// <summary>The rules check fails (-1) without a service; no comments come back.</summary>
        public static int WASEvaluateRulesCall(string entityJson, int entityType, out string comments)
        {
            comments = null;
            return -1;
        }

        /// <summary>No service: no trigger response.</summary>
        public static WASTriggerResponseModel WASTriggerCall(string entityJson, int entityType) => null;
    }
}
