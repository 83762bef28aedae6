using System.ServiceModel;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;

namespace Intuit.CynoRen.SyncManagerServiceConsumer
{
    /// <summary>
    /// The sync manager service's operations that the desktop instances call.
    /// </summary>
    [ServiceContract]
    public interface ISyncManagerService
    {
        [OperationContract]
        void RegisterQBInstanceInformation(QBInstanceInfo instanceInfo);

        [OperationContract]
        void NotifyCompanyFileUpgraded(int qbInstanceProcessId, string pathToCompanyFile);
    }
}
