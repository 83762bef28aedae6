// Stand-in for the OLB Center's agent (the product's OLB Center screen is not here): the host runs the center, hands
// it notifications and errors to show. No window opens here: each call is recorded (ScreenCalls.log).
using System;

namespace OLB_Center
{
    public class AgentOLBCenter
    {
        private static readonly AgentOLBCenter instance = new AgentOLBCenter();

        public static AgentOLBCenter GetInstance
        {
            get { return instance; }
        }

        /// <summary>The center window's handle: none here (zero).</summary>
        public IntPtr RunOLB_Center(string schema, string xmlData, int nVal)
        {
            ScreenCalls.Record("AgentOLBCenter.RunOLB_Center", schema, xmlData, nVal);
            return IntPtr.Zero;
        }

        public int HandleNotification(string schema, string xmlData)
        {
            ScreenCalls.Record("AgentOLBCenter.HandleNotification", schema, xmlData);
            return 0;
        }

        public int DisplayError(string errorText)
        {
            ScreenCalls.Record("AgentOLBCenter.DisplayError", errorText);
            return 0;
        }
    }
}
