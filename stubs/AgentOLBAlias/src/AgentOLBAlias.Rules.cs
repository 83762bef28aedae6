// Stand-in for the OLB alias agent, continued: the host's alias data goes to 036's rule repository before its
// RuleListView opens.
using OLB_AliasesMgmt.WPF.Model;

namespace OLB_Alias
{
    public partial class AgentOLBAlias
    {
        partial void HandToRuleRepository(string xmlData)
        {
            NewRuleRepository.Instance.LoadData(xmlData);
        }
    }
}
