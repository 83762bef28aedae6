/*
 * Holds what a desktop instance reports about itself to the sync manager as a data contract. The
 * process, version, stratum and write-back flags are fixed at construction. The open company file
 * and proxy endpoint are filled in later through their setters. ToString renders all six fields
 * for the log.
 */
using System.Runtime.Serialization;

namespace Intuit.CynoRen.SyncManagerServiceCommonTypes
{
    /// <summary>
    /// What a running desktop instance tells the sync manager about itself: its process, version,
    /// stratum, write-back state, the company file it has open and the address of its proxy service.
    /// </summary>
    [DataContract]
    public class QBInstanceInfo
    {
        public QBInstanceInfo(int processId, short qbMajorVersion, string stratum, QBStatusForWriteback status)
        {
            ProcessId = processId;
            QBMajorVersion = qbMajorVersion;
            Stratum = stratum;
            Status = status;
            // Both start empty, not null, until the setters below run; until then ToString shows
            // nothing after "CompanyFile:" and "ProxyEndPoint:".
            PathToCompanyFileOpen = string.Empty;
            ProxyEndPoint = string.Empty;
        }

        [DataMember]
        public int ProcessId { get; private set; }

        [DataMember]
        public short QBMajorVersion { get; private set; }

        [DataMember]
        public string Stratum { get; private set; }

        /// <summary>
        /// A flags value: an instance with a modal dialog open while the sync manager runs holds
        /// SMIsRunning | ModalDialogOpen, which ToString prints as "SMIsRunning, ModalDialogOpen".
        /// </summary>
        [DataMember]
        public QBStatusForWriteback Status { get; private set; }

        [DataMember]
        public string PathToCompanyFileOpen { get; private set; }

        [DataMember]
        public string ProxyEndPoint { get; private set; }

        public void SetPathToCompanyFileOpen(string pathToCompanyFileOpen)
        {
            PathToCompanyFileOpen = pathToCompanyFileOpen;
        }

        public void SetProxyEndPoint(string proxyEndPoint)
        {
            ProxyEndPoint = proxyEndPoint;
        }

        public override string ToString()
        {
            return string.Format("ProcessId:{0} QBMajorVersion:{1} Stratum:{2} Status:{3} CompanyFile:{4} ProxyEndPoint:{5}",
                                 ProcessId, QBMajorVersion, Stratum, Status, PathToCompanyFileOpen, ProxyEndPoint);
        }
    }
}
