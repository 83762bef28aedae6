// Stand-in for the OLB alias agent, continued: the host's alias data goes to 036's rule repository before its
// RuleListView opens. Out of the build until 036 (OLBAliasesMgmtWPF) is in (see AgentOLBAlias.csproj).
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
