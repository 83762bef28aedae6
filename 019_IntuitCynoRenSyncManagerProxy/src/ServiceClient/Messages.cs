using System;
using System.Threading;
using Intuit.CynoRen.SyncManagerProxy.ProxyService;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;

namespace Intuit.CynoRen.SyncManagerProxy.ServiceClient
{
    /// <summary>
    /// Abstract message class
    /// </summary>
    public abstract class Message
    {
        /// <summary>
        /// Manual reset, so once set every waiter and every IsCompleted check sees completion until
        /// Dispatch resets it.
        /// </summary>
        private readonly EventWaitHandle completed;

        /// <summary>
        /// Subclasses implement this method to perform the actual dispatch action independent of 
        /// the contract
        /// </summary>
        protected abstract void OnDispatch();

        /// <summary>
        /// Constructor
        /// </summary>
        protected Message()
        {
            this.completed = new EventWaitHandle(false, EventResetMode.ManualReset);
        }

        /// <summary>
        /// Whether message processing is completed
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                // A zero timeout makes this a non-blocking poll of the completion signal.
                return this.completed.WaitOne(0);
            }
        }

        /// <summary>
        /// Error (if any) reported when message is dispatched
        /// </summary>
        public Exception Error
        {
            get;
            private set;
        }

        /// <summary>
        /// Enqueues this message for processing
        /// </summary>
        public void Dispatch()
        {
            // Reset comes before enqueueing, so a message sent again cannot look complete from its
            // earlier run.
            this.completed.Reset();
            MessageHandler messageHandler = Factory.GetMessageHandler();
            messageHandler.Enqueue(this);
        }

        /// <summary>
        /// Waits until the message is completed (indefinitely) or until the message is completed
        /// </summary>
        /// <returns></returns>
        public bool WaitForCompletion()
        {
            // A value of -1 milliseconds is the infinite timeout for WaitOne.
            return this.WaitForCompletion(TimeSpan.FromMilliseconds(-1));        
        }

        /// <summary>
        /// Waits until the given timeout or until the message is completed, whichever is first
        /// </summary>
        /// <param name="waitTime">Wait timeout</param>
        /// <returns>True if dispatch completed (within the timeout) else false</returns>
        public bool WaitForCompletion(TimeSpan waitTime)
        {
            return this.completed.WaitOne(waitTime);
        }

        /// <summary>
        /// Called by the dispatcher to specify that processing is now complete
        /// Errors if any are populated. Ideally the object is popped off the 
        /// dispatch queue after Process is called.
        /// </summary>
        internal void Process()
        {
            // Any exception is kept in Error rather than thrown, and the finally block always
            // signals completion, so waiters never hang on a failed dispatch.
            try
            {
                this.OnDispatch();
            }
            catch (Exception e)
            {
                this.Error = e;
            }
            finally
            {
                this.completed.Set();
            }
        }
    }

    /// <summary>
    /// Message for notifying of information about a company file open in QB
    /// </summary>
    public class CompanyFileOpenMessage : Message
    {
        private int qbInstanceProcessId;
        private CompanyFileRegistrationInfo companyFileInfo;

        public CompanyFileOpenMessage(int qbInstanceProcessId, string qbCompanyFilePath, string qbInstallationFolder,
                                      string stratum, string qbFlavorString, short companyFileVersion, short flavorNumber,
                                      short qbMajorVersion, short companyFileReleaseNumber)
        {
            this.qbInstanceProcessId = qbInstanceProcessId;
            this.companyFileInfo = new CompanyFileRegistrationInfo(qbCompanyFilePath, qbInstallationFolder, stratum, qbFlavorString,
                                                                   companyFileVersion, flavorNumber, qbMajorVersion, companyFileReleaseNumber);
            // The feature list is captured when the message is built, not when it is dispatched.
            this.companyFileInfo.ProxyFeaturesImplemented = ServiceImplementation.GetFeatures();
        }

        protected override void OnDispatch()
        {
            // The service is told about the open file first; if that call throws, the local state
            // manager is never updated, and the error lands in Error.
            ISMServiceMessageSink smService = Factory.GetInstance<ISMServiceMessageSink>();
            smService.NotifyCompanyFileOpenInQB(this.qbInstanceProcessId, this.companyFileInfo);

            QBInstanceStateManager qbInstanceStateManager = Factory.GetInstance<QBInstanceStateManager>();
            // The state manager may be absent; in that case the message completes without touching
            // local state.
            if (qbInstanceStateManager != null)
            {
                qbInstanceStateManager.SetCompanyFileOpen(this.qbInstanceProcessId, this.companyFileInfo.PathToCompanyFile);
            }            
        }
    }

    /// <summary>
    /// Message for notifying that a company file has closed in QB
    /// </summary>
    public class CompanyFileClosedMessage : Message
    {
        private int qbInstanceProcessId;
        private string pathToCompanyFile;

        public CompanyFileClosedMessage(int qbInstanceProcessId, string pathToCompanyFile)
        {
            this.qbInstanceProcessId = qbInstanceProcessId;
            this.pathToCompanyFile = pathToCompanyFile;
        }

        protected override void OnDispatch()
        {
            QBInstanceStateManager qbInstanceStateManager = Factory.GetInstance<QBInstanceStateManager>();
            if (qbInstanceStateManager != null)
            {
                qbInstanceStateManager.SetCompanyFileClosed(this.qbInstanceProcessId, this.pathToCompanyFile);
            }
        }
    }

    /// <summary>
    /// Message for notifying information about the QB instance
    /// </summary> 
    public class QBInstanceInfoNotifyMessage : Message
    {
        private int processId;
        private short qbMajorVersion;
        private string stratum;
        private bool modalDialogOpen;
        private bool inMultiInstanceMode;

        public QBInstanceInfoNotifyMessage(int processId, short qbMajorVersion, string stratum,
                                           bool modalDialogOpen, bool inMultiInstanceMode)
        {
            this.processId = processId;
            this.qbMajorVersion = qbMajorVersion;
            this.stratum = stratum;
            this.modalDialogOpen = modalDialogOpen;
            this.inMultiInstanceMode = inMultiInstanceMode;
        }

        protected override void OnDispatch()
        {
            QBInstanceStateManager qbInstanceStateManager = Factory.GetInstance<QBInstanceStateManager>();
            if (qbInstanceStateManager != null)
            {
                qbInstanceStateManager.SetInstanceInfo(this.processId, this.qbMajorVersion, this.stratum,
                                                       this.modalDialogOpen, this.inMultiInstanceMode);
            }
        }
    }

    /// <summary>
    /// Message for notifying closing state of our QB instance
    /// </summary>
    public class QBInstanceClosingNotifyMessage : Message
    {
        private int processId;

        public QBInstanceClosingNotifyMessage(int processId)
        {
            this.processId = processId;
        }

        protected override void OnDispatch()
        {
            QBInstanceStateManager qbInstanceStateManager = Factory.GetInstance<QBInstanceStateManager>();
            if (qbInstanceStateManager != null)
            {
                qbInstanceStateManager.Shutdown();
            }
        }
    }

    /// <summary>
    /// Message for notifying of information about a company file upgrade in QB
    /// </summary>
    public class CompanyFileUpgradedMessage : Message
    {
        private int qbInstanceProcessId;
        private string pathToCompanyFile;

        public CompanyFileUpgradedMessage(int qbInstanceProcessId, string pathToCompanyFile)
        {
            this.qbInstanceProcessId = qbInstanceProcessId;
            this.pathToCompanyFile = pathToCompanyFile;
        }

        protected override void OnDispatch()
        {
            QBInstanceStateManager qbInstanceStateManager = Factory.GetInstance<QBInstanceStateManager>();
            if (qbInstanceStateManager != null)
            {
                qbInstanceStateManager.SetCompanyFileUpgraded(this.qbInstanceProcessId, this.pathToCompanyFile);
            }
        }
    }
}
