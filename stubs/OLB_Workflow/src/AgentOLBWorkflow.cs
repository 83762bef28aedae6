// Stand-in for the online-banking workflow's agent (the product's transaction matching screens are not here): each
// call is recorded (ScreenCalls.log). No window opens here (the handles are zero).
using System;

namespace OLB_Workflow
{
    public class AgentOLBWorkflow
    {
        private static readonly AgentOLBWorkflow instance = new AgentOLBWorkflow();

        public static AgentOLBWorkflow GetInstance
        {
            get { return instance; }
        }

        public IntPtr RunOLB_Workflow(string schema, string xmlData, int nVal)
        {
            ScreenCalls.Record("AgentOLBWorkflow.RunOLB_Workflow", schema, xmlData, nVal);
            return IntPtr.Zero;
        }

        public IntPtr RunAddMultiple(string schema, string xmlData, int nVal)
        {
            ScreenCalls.Record("AgentOLBWorkflow.RunAddMultiple", schema, xmlData, nVal);
            return IntPtr.Zero;
        }

        public IntPtr RunOLBWPFWorkflow(string schema, string xmlData, int nVal)
        {
            ScreenCalls.Record("AgentOLBWorkflow.RunOLBWPFWorkflow", schema, xmlData, nVal);
            return IntPtr.Zero;
        }

        public int HandleDataChange(string what, string how)
        {
            ScreenCalls.Record("AgentOLBWorkflow.HandleDataChange", what, how);
            return 0;
        }

        public int HandleNotification(string schema, string xmlData)
        {
            ScreenCalls.Record("AgentOLBWorkflow.HandleNotification", schema, xmlData);
            return 0;
        }

        public int DisplayError(string errorText)
        {
            ScreenCalls.Record("AgentOLBWorkflow.DisplayError", errorText);
            return 0;
        }

        public void CleanOLBWorkflow()
        {
            ScreenCalls.Record("AgentOLBWorkflow.CleanOLBWorkflow");
        }

        public void ResetUnmatchedFlag(string transId)
        {
            ScreenCalls.Record("AgentOLBWorkflow.ResetUnmatchedFlag", transId);
        }
    }
}
