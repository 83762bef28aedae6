// Stand-in for the external sync manager Windows service (the server that syncs company files and commands
// the desktop instances through their proxies). It serves the operations the desktop calls, over basic HTTP
// at the address given to Start (the address the client reads from [SyncManager] Address of QBHOST_INI), and
// keeps what it is told: the latest instance information of each desktop process and the upgraded company files.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;
using Intuit.CynoRen.SyncManagerServiceConsumer;

namespace SyncManagerService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SyncManagerService : ISyncManagerService
    {
        private readonly Dictionary<int, QBInstanceInfo> instances = new Dictionary<int, QBInstanceInfo>();
        private readonly List<string> upgradedCompanyFiles = new List<string>();
        private ServiceHost host;

        /// <summary>Opens the service at the address (http://127.0.0.1:port/...).</summary>
        public void Start(Uri address)
        {
            host = new ServiceHost(this);
            host.AddServiceEndpoint(typeof(ISyncManagerService), new BasicHttpBinding(), address);
            host.Open();
        }

        public void Stop()
        {
            host.Close();
        }

        /// <summary>The latest information registered by the desktop process, or null.</summary>
        public QBInstanceInfo GetInstance(int processId)
        {
            lock (instances)
            {
                QBInstanceInfo info;
                instances.TryGetValue(processId, out info);
                return info;
            }
        }

        public void RegisterQBInstanceInformation(QBInstanceInfo instanceInfo)
        {
            lock (instances)
            {
                instances[instanceInfo.ProcessId] = instanceInfo;
            }
        }

        public void NotifyCompanyFileUpgraded(int qbInstanceProcessId, string pathToCompanyFile)
        {
            lock (upgradedCompanyFiles)
            {
                upgradedCompanyFiles.Add(pathToCompanyFile);
            }
        }
    }
}
