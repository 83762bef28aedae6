using System.Linq;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;
using Intuit.CynoRen.QBBridge;
using Intuit.CynoRen.SyncManagerServiceConsumer;

namespace Intuit.CynoRen.SyncManagerProxy
{
    /// <summary>
    /// Defines the expected interface where messages being sent to the proxy from WCF MessageClient
    /// are supposed to be sent.
    /// </summary>
    internal interface ISMServiceMessageSink
    {
        /// <summary>
        /// Called by the proxy when a company file is opened in a QBInstance.
        /// </summary>
        /// <param name="qbInstanceProcessId">Process Id of the QBInstance</param>
        /// <param name="companyFileInfo">Registration info of the CompanyFile opened in QB</param>
        void NotifyCompanyFileOpenInQB(int qbInstanceProcessId, CompanyFileRegistrationInfo companyFileInfo);

        void RegisterQBInstanceInformation(QBInstanceInfo instanceInfo);

        void NotifyCompanyFileUpgraded(int qbInstanceProcessId, string pathToCompanyFile);
    }

    /// <summary>
    /// Forwards proxy messages either to the local company file repository or to the sync manager
    /// service over WCF.
    /// </summary>
    internal class SMServiceMessageSink : ISMServiceMessageSink
    {
        public SMServiceMessageSink()
        {
            return;
        }

        /// <summary>
        /// Called by the proxy when a company file is opened in a QBInstance.
        /// </summary>
        /// <param name="qbInstanceProcessId">Process Id of the QBInstance</param>
        /// <param name="companyFileInfo">Registration info of the CompanyFile opened in QB</param>
        public void NotifyCompanyFileOpenInQB(int qbInstanceProcessId, CompanyFileRegistrationInfo companyFileInfo)
        {
            // Only the repository is updated; qbInstanceProcessId is not used here.
            ICompanyFileInfoRepository repository = QBBridgeSharedFactory.GetCompanyFileInfoRepository();
            repository.AddCompanyFileInfo(companyFileInfo);
        }

        public void RegisterQBInstanceInformation(QBInstanceInfo instanceInfo)
        {
            // A new WCF client is opened for each call and disposed afterwards; if the channel is
            // faulted, Dispose can throw and hide the original error.
            using (var client = new SyncManagerServiceClient())
            {
                client.RegisterQBInstanceInformation(instanceInfo);
            }
        }

        public void NotifyCompanyFileUpgraded(int qbInstanceProcessId, string pathToCompanyFile)
        {
            using (var client = new SyncManagerServiceClient())
            {
                client.NotifyCompanyFileUpgraded(qbInstanceProcessId, pathToCompanyFile);
            }
        }
    }
}
