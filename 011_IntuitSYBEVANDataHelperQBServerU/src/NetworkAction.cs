/*
 * Lists the network checks and repairs that can be requested, plus a None value and two combined
 * test and repair actions.
 */
using Intuit.SYBEVAN.DataHelper.CFScan;
using System.Security.Principal;
using System.ServiceProcess;
using System.Xml.Serialization;

namespace Intuit.SYBEVAN.DataHelper.QBServerUtilityMgr
{
    public enum NetworkAction
    {
        None,
        FolderPermissionsCheck,
        QBServicesCheck,
        NDFileCheck,
        HostingCheck,
        WindowsFirewallCheck,
        ThirdPartyFirewallCheck,
        FolderPermissionsRepair,
        QBServicesRepair,
        NDFileRepair,
        WindowsFirewallRepair,
        TestNetworkIssues,
        RepairNetworkIssues
        
    }
}
