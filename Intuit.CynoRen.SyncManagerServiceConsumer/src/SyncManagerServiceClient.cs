using System;
using System.ServiceModel;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;
using ManagedCommon.Utils;

namespace Intuit.CynoRen.SyncManagerServiceConsumer
{
    /// <summary>
    /// WCF client of the sync manager service. The service's address is key Address of section
    /// [SyncManager] in the host's settings (QBHOST_INI), reached over basic HTTP.
    /// </summary>
    public class SyncManagerServiceClient : ClientBase<ISyncManagerService>, ISyncManagerService
    {
        public SyncManagerServiceClient()
            : base(new BasicHttpBinding(), new EndpointAddress(ServiceAddress))
        {
        }

        /// <summary>The configured address of the sync manager service, or null when none is set.</summary>
        public static Uri ServiceAddress
        {
            get
            {
                string address = HostSettings.Read("SyncManager", "Address");
                return string.IsNullOrEmpty(address) ? null : new Uri(address);
            }
        }

        public void RegisterQBInstanceInformation(QBInstanceInfo instanceInfo)
        {
            Channel.RegisterQBInstanceInformation(instanceInfo);
        }

        public void NotifyCompanyFileUpgraded(int qbInstanceProcessId, string pathToCompanyFile)
        {
            Channel.NotifyCompanyFileUpgraded(qbInstanceProcessId, pathToCompanyFile);
        }
    }
}
