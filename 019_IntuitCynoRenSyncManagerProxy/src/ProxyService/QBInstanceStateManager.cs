/*
 * Holds the state of one QB process behind a lock on this object and pushes a snapshot of it to
 * SyncManager whenever it changes. That state is the process id, major version, stratum,
 * modal-dialog and multi-instance flags, and the open company file path. The first SetInstanceInfo
 * call, recognised by processId still being -1, also creates and starts the proxy through the
 * injected factory. Proxy started/stopped events and the SyncManager started event trigger a fresh
 * notification, so SyncManager gets the current proxy endpoint. Notifications are skipped while
 * SyncManager isn't running or before instance info arrives, and notification errors are logged
 * rather than thrown.
 */
using System;
using Intuit.CynoRen.QBBridge;
using Intuit.CynoRen.SyncManagerProxy.Common;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;


namespace Intuit.CynoRen.SyncManagerProxy.ProxyService
{
    internal class QBInstanceStateManager : IQBInstanceState
    {
        /// <summary>
        /// Invoked only from StartProxy, which runs on the first SetInstanceInfo call.
        /// </summary>
        private Func<ISyncManagerProxyControl> GetProxyServiceControl;
        /// <summary>
        /// Called once per notification, so each message goes through a newly obtained sink.
        /// </summary>
        private Func<ISMServiceMessageSink> SMServiceMessageSinkCreator;
        /// <summary>
        /// -1 means no instance info has arrived yet; NotifyInstanceInfo returns early while it
        /// holds, and SetInstanceInfo uses it to detect the first call.
        /// </summary>
        private int processId;
        private short qbMajorVersion;
        private string stratum;
        private bool modalDialogOpen;
        private bool multiInstanceMode;
        private string proxyEndPoint;
        private string pathToCompanyFileOpen;
        private SyncManagerStateMonitor smStateMonitor;
        /// <summary>
        /// Stays null until StartProxy runs; while it is set, its Address is sent with every
        /// notification.
        /// </summary>
        private ISyncManagerProxyControl proxyServiceControl;
        private ILogger logger;

        public QBInstanceStateManager(SyncManagerStateMonitor smStateMonitor, 
                                      Func<ISyncManagerProxyControl> proxyServiceControlCreator,
                                      Func<ISMServiceMessageSink> SMServiceMessageSinkCreator)
        {
            processId = -1;
            qbMajorVersion = 0;
            stratum = string.Empty;
            modalDialogOpen = false;
            multiInstanceMode = false;
            proxyEndPoint = string.Empty;
            pathToCompanyFileOpen = string.Empty;

            this.smStateMonitor = smStateMonitor;
            this.GetProxyServiceControl = proxyServiceControlCreator;
            this.SMServiceMessageSinkCreator = SMServiceMessageSinkCreator;

            // The logger must exist before subscribing, because the SyncManagerStarted handler
            // logs as soon as it fires.
            this.InitLogger();
            // Subscribing here means a SyncManager start can arrive before any instance info;
            // NotifyInstanceInfo then does nothing because processId is still -1.
            this.SubsribeSyncManagerStateMonitorEvents();
        }

        #region Public
        /// <summary>
        /// Sets instance properties
        /// </summary>
        /// <param name="processId"></param>
        /// <param name="qbMajorVersion"></param>
        /// <param name="stratum"></param>
        /// <param name="modalDialogOpen"></param>
        /// <param name="blockedMultiInstance"></param>
        public void SetInstanceInfo(int processId, short qbMajorVersion, string stratum, 
                                    bool modalDialogOpen, bool blockedMultiInstance)
        {
            bool instanceJustStarted = false;
            // For example, a first call with process id 4321 sees -1 and starts the proxy; every
            // later call only updates the fields and notifies.
            if (this.processId == -1)
            {
                instanceJustStarted = true;
            }
            lock (this)
            {
                this.processId = processId;
                this.qbMajorVersion = qbMajorVersion;
                this.stratum = stratum;
                this.modalDialogOpen = modalDialogOpen;
                this.multiInstanceMode = blockedMultiInstance;
            }
            this.logger.LogDebug("QBInstanceStateManager", "SetInstanceInfo processId:{0} qbMajorVersion:{1} stratum:{2} modalDialogOpen:{3} multiInstanceMode:{4}",
                                           processId, qbMajorVersion, stratum, modalDialogOpen, multiInstanceMode);
            // On the first call no proxy control exists yet, so this notification has no endpoint;
            // the ProxyStarted handler sends another one once the proxy is up.
            this.NotifyInstanceInfo();
            if (instanceJustStarted)
            {
                this.StartProxy();
            }
        }

        /// <summary>
        /// Sets the path to the company file open to a value
        /// </summary>
        /// <param name="qbInstanceProcessId"></param>
        /// <param name="pathToCompanyFile"></param>
        public void SetCompanyFileOpen(int qbInstanceProcessId, string pathToCompanyFile)
        {
            lock (this)
            {
                // Only one path is kept; the process id argument doesn't select among instances.
                this.pathToCompanyFileOpen = pathToCompanyFile;
            }
            this.logger.LogInfo("QBInstanceStateManager", "Company file open:{0}", pathToCompanyFile);
            this.NotifyInstanceInfo();
        }

        /// <summary>
        /// Sets the path to the company file open to empty
        /// </summary>
        /// <param name="qbInstanceProcessId"></param>
        /// <param name="pathToCompanyFile"></param>
        public void SetCompanyFileClosed(int qbInstanceProcessId, string pathToCompanyFile)
        {
            lock (this)
            {
                // An empty string means no company file is open; the given path is used only for
                // the log.
                this.pathToCompanyFileOpen = string.Empty;
            }
            this.logger.LogInfo("QBInstanceStateManager", "Company file closed:{0}", pathToCompanyFile);
            this.NotifyInstanceInfo();
        }

        /// <summary>
        /// Callback to be used to notify that a company file was upgraded and the 
        /// internals of the file (such as CreditCardTxnID) have changed.
        /// </summary>
        /// <param name="qbInstanceProcessId"></param>
        /// <param name="pathToCompanyFile"></param>
        public void SetCompanyFileUpgraded(int qbInstanceProcessId, string pathToCompanyFile)
        {
            try
            {
                this.logger.LogInfo("QBInstanceStateManager", "Company file upgraded:{0}", pathToCompanyFile);

                // Upgrade notices are not queued: if SyncManager is down at this moment, this
                // upgrade is never reported.
                if (!this.smStateMonitor.IsSyncManagerServiceRunning())
                {
                    this.logger.LogInfo("QBInstanceStateManager", "SyncManager not running;upgrade notifications skipped.");
                    return;
                }

                this.logger.LogDebug("QBInstanceStateManager", "Notifying SyncManager with upgrade info for company file:{0}", pathToCompanyFile);
                ISMServiceMessageSink smService = this.SMServiceMessageSinkCreator();
                smService.NotifyCompanyFileUpgraded(qbInstanceProcessId, pathToCompanyFile);
            }
            catch (Exception e)
            {
                // Because the exception is swallowed, the calling message finishes with no Error
                // set.
                this.logger.LogError("QBInstanceStateManager", "Error while notifying upgrade information; Error:{0}", e.ToString());
            }
        }

        /// <summary>
        /// Processes instance shutdown request
        /// </summary>
        public void Shutdown()
        {
            this.logger.LogInfo("QBInstanceStateManager", "Shutting down instance");
            // Stop only signals the proxy; the later ProxyStopped event sends the final
            // notification and detaches the handlers.
            this.StopProxy();
        }
        #endregion Public

        /// <summary>
        /// Gets path to company file currently open
        /// </summary>
        /// <returns></returns>
        public string GetPathCompanyFileOpen()
        {
            string path;
            lock (this)
            {
                // Reading under the same lock as the setters keeps this read ordered with their
                // writes.
                path = this.pathToCompanyFileOpen;
            }
            return path;
        }

        #region Private
        /// <summary>
        /// Notifes SyncManager with instance information
        /// </summary>
        private void NotifyInstanceInfo()
        {
            try
            {
                if (!this.smStateMonitor.IsSyncManagerServiceRunning())
                {
                    this.logger.LogInfo("QBInstanceStateManager", "SyncManager not running; no notifications sent.");
                    return;
                }

                QBInstanceInfo qbInstanceInfo = null;
                QBStatusForWriteback flag;
                lock (this)
                {
                    // Nothing is sent before SetInstanceInfo has stored a real process id.
                    if (this.processId == -1)
                    {
                        // not initialized, so bail out
                        return;
                    }

                    // SMIsRunning is always set, since the running check above passed; for
                    // example, a modal dialog open with multi-instance off gives SMIsRunning |
                    // ModalDialogOpen.
                    flag = QBStatusForWriteback.SMIsRunning;
                    // The literal 0 converts implicitly to the enum type, so a false flag adds no
                    // bit.
                    flag |= this.modalDialogOpen ? QBStatusForWriteback.ModalDialogOpen : 0;
                    flag |= this.multiInstanceMode ? QBStatusForWriteback.MultiInstanceModeEnabled : 0;

                    // Building the snapshot inside the lock keeps all fields from one consistent
                    // state.
                    qbInstanceInfo = new QBInstanceInfo(this.processId, this.qbMajorVersion, this.stratum, flag);
                    qbInstanceInfo.SetPathToCompanyFileOpen(this.pathToCompanyFileOpen);
                    if (this.proxyServiceControl != null)
                    {
                        // This can still be an empty string if the proxy host hasn't opened yet.
                        qbInstanceInfo.SetProxyEndPoint(this.proxyServiceControl.Address);
                    }
                }

                // call not within the lock 
                if (qbInstanceInfo != null)
                {
                    // This runs after the lock is released, so setters on other threads aren't
                    // blocked while the sink call runs.
                    this.logger.LogDebug("QBInstanceStateManager", "Notifying SyncManager with instance info:{0}", qbInstanceInfo.ToString());
                    ISMServiceMessageSink smService = this.SMServiceMessageSinkCreator();
                    smService.RegisterQBInstanceInformation(qbInstanceInfo);
                }
            }
            catch (Exception e)
            {
                this.logger.LogError("QBInstanceStateManager", "Error while notifying instance information; Error:{0}", e.ToString());
            }
        }

        /// <summary>
        /// Starts proxy service
        /// </summary>
        private void StartProxy()
        {
            this.logger.LogInfo("QBInstanceStateManager", "Starting SyncManager Proxy");
            // Events are subscribed before Start so a ProxyStarted raised as soon as the host
            // opens is not missed.
            this.proxyServiceControl = this.GetProxyServiceControl();
            this.SubscribeProxyControlEvents();
            this.proxyServiceControl.Start();
        }

        /// <summary>
        /// Stops proxy service
        /// </summary>
        private void StopProxy()
        {
            this.logger.LogInfo("QBInstanceStateManager", "Stopping SyncManager Proxy");
            // Null when SetInstanceInfo was never called, in which case there is nothing to stop.
            if (this.proxyServiceControl != null)
            {
                this.proxyServiceControl.Stop();
            }
        }

        private void smStateMonitor_SyncManagerStarted(object sender, EventArgs e)
        {
            this.logger.LogInfo("QBInstanceStateManager", "SyncManager started");
            // Re-sends the stored state so a SyncManager that started later still learns about
            // this instance.
            this.NotifyInstanceInfo();
        }

        private void proxyService_ProxyStarted(object sender, EventArgs e)
        {
            this.logger.LogInfo("QBInstanceStateManager", "SyncManager Proxy started");
            // Sends the state again now that the proxy has an address to include.
            this.NotifyInstanceInfo();
        }

        private void proxyService_ProxyStopped(object sender, EventArgs e)
        {
            this.logger.LogInfo("QBInstanceStateManager", "SyncManager Proxy stopped");
            this.NotifyInstanceInfo();
            // Handlers are removed only after the final notification; the control field itself is
            // kept.
            this.UnsubscribeProxyControlEvents();            
        }

        private void SubsribeSyncManagerStateMonitorEvents()
        {
            this.smStateMonitor.SyncManagerStarted += new EventHandler(this.smStateMonitor_SyncManagerStarted);
        }

        private void SubscribeProxyControlEvents()
        {
            this.proxyServiceControl.ProxyStarted += new EventHandler(this.proxyService_ProxyStarted);
            this.proxyServiceControl.ProxyStopped += new EventHandler(this.proxyService_ProxyStopped);
        }

        private void UnsubscribeProxyControlEvents()
        {
            // Removing a freshly built delegate works because delegate equality compares target
            // and method.
            this.proxyServiceControl.ProxyStarted -= new EventHandler(this.proxyService_ProxyStarted);
            this.proxyServiceControl.ProxyStopped -= new EventHandler(this.proxyService_ProxyStopped);
        }

        private void InitLogger()
        {
            // The logger comes from the shared factory.
            this.logger = QBBridgeSharedFactory.GetLogger();
        }
        #endregion
    }
}
