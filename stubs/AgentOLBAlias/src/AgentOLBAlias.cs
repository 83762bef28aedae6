// Stand-in for the OLB alias agent (the product's alias management screen is not here): each call is recorded
// (ScreenCalls.log); no window opens here (the handle is zero). The alias data the host loads goes on to the rules
// screen's repository (AgentOLBAlias.Rules.cs), which the WPF rules list (036's RuleListView) reads when it opens.
using System;

namespace OLB_Alias
{
    public partial class AgentOLBAlias
    {
        private static readonly AgentOLBAlias instance = new AgentOLBAlias();

        public static AgentOLBAlias GetInstance
        {
            get { return instance; }
        }

        public IntPtr RunOLB_Alias(string schema, string xmlData, int nVal)
        {
            ScreenCalls.Record("AgentOLBAlias.RunOLB_Alias", schema, xmlData, nVal);
            return IntPtr.Zero;
        }

        public int LoadOLBAliasMgmtData(string schema, string xmlData, int nVal)
        {
            ScreenCalls.Record("AgentOLBAlias.LoadOLBAliasMgmtData", schema, xmlData, nVal);
            HandToRuleRepository(xmlData);
            return 0;
        }

        public int HandleNotification(string schema, string xmlData)
        {
            ScreenCalls.Record("AgentOLBAlias.HandleNotification", schema, xmlData);
            return 0;
        }

        public int DisplayError(string errorText)
        {
            ScreenCalls.Record("AgentOLBAlias.DisplayError", errorText);
            return 0;
        }

        partial void HandToRuleRepository(string xmlData);
    }
}
