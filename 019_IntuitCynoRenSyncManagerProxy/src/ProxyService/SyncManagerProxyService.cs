using System;
using System.Collections.Generic;
using System.Threading;
using System.ServiceModel;
using Intuit.CynoRen.QBBridge;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;
using System.Linq;
using System.Globalization;

namespace Intuit.CynoRen.SyncManagerProxy.ProxyService
{
    /// <summary>
    /// Proxy service implementation
    /// </summary>
    internal class SyncManagerProxyService : 
        ISyncManagerProxyControl
    {
        #region Fields and members
        // self hosted service host
        private ServiceHost serviceHost;

        // proxy service event 
        private readonly EventWaitHandle stopProxyEvent;

        // set while the proxy service thread runs
        private readonly EventWaitHandle proxyServiceThreadRunning;

        // dictionary contract name to address
        private readonly Dictionary<Type, string> contractToAddressMap;

        // base address
        private string baseAddress;

        // logger
        private ILogger logger;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public SyncManagerProxyService()
        {
            this.serviceHost = null;
            this.stopProxyEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
            this.proxyServiceThreadRunning = new EventWaitHandle(false, EventResetMode.ManualReset);
            this.contractToAddressMap = new Dictionary<Type, string>();
            this.baseAddress = string.Empty;
            this.Address = string.Empty;
            this.InitLogger();
        }

        #region Public
        /// <summary>
        /// Returns true if proxy has started
        /// </summary>
        public bool IsProxyStarted
        {
            get 
            {
                var started = this.serviceHost != null && this.serviceHost.State == CommunicationState.Opened;
                return started;  
            }            
        }

        /// <summary>
        /// Event triggered when the proxy is started
        /// </summary>
        public event EventHandler ProxyStarted;

        /// <summary>
        /// Event triggered when the proxy is stopped
        /// </summary>
        public event EventHandler ProxyStopped;

        /// <summary>
        /// Starts the proxy
        /// </summary>
        public void Start()
        {
            lock (this)
            {
                // Start does nothing while a host thread is still running, so a repeated call
                // never opens a second host.
                if (this.proxyServiceThreadRunning.WaitOne(0))
                {
                    return;
                }
                this.stopProxyEvent.Reset();
                // Set here, under the lock, so a second Start sees it before the thread runs.
                this.proxyServiceThreadRunning.Set();
                // Background thread, so a running host never keeps the process alive on exit.
                Thread proxyServiceThread = new Thread(this.RunProxyService) { IsBackground = true };
                proxyServiceThread.Start();
            }
        }

        /// <summary>
        /// Stops the service
        /// </summary>
        public void Stop()
        {
            lock (this)
            {
                // Only signals the host thread; closing and the ProxyStopped event happen later on
                // that thread.
                this.stopProxyEvent.Set();
            }
        }

        /// <summary>
        /// Address of the self hosted service
        /// </summary>
        public string Address
        {
            get;
            private set;
        }

        /// <summary>
        /// Given a contract id, returns the registered local address for access
        /// </summary>
        /// <param name="implementedContract">Type of implemented contract</param>
        /// <returns>Address if contract is implemented else null</returns>
        public string GetAddressForContract(Type implementedContract)
        {
            string path;
            // Returns null when the contract has no endpoint or the host has not registered its
            // endpoints yet.
            this.contractToAddressMap.TryGetValue(implementedContract, out path);
            return path;
        }

        #endregion Public

        #region Private
        /// <summary>
        /// Host run code
        /// </summary>
        private void RunProxyService()
        {
            try
            {
                this.proxyServiceThreadRunning.Set();

                this.baseAddress = GetBaseAddress();

                this.serviceHost = new ServiceHost(typeof(ServiceImplementation));

                IList<ServiceImplementation.ImplementedService> implementedServices = ServiceImplementation.GetImplementedServices();

                foreach (ServiceImplementation.ImplementedService implementedService in implementedServices)
                {
                    string serviceAddress = string.Format("{0}/{1}", baseAddress, implementedService.PathSuffixForAddress);
                    this.serviceHost.AddServiceEndpoint(implementedService.ImplementedContract,
                                                       new NetNamedPipeBinding(NetNamedPipeSecurityMode.Transport),
                                                       serviceAddress);
                    this.contractToAddressMap[implementedService.ImplementedContract] = serviceAddress;
                }

                this.SubscribeServiceHostEvents();
                // Open raises Opened synchronously, so Address is published and ProxyStarted fires
                // before the log line below.
                this.serviceHost.Open();
                this.logger.LogInfo("SyncManagerProxyService", "SyncManager Proxy started at address:{0}", baseAddress);

                // The thread stays here for the host's lifetime, until Stop or a fault sets the
                // event.
                this.stopProxyEvent.WaitOne();

                this.logger.LogInfo("SyncManagerProxyService", "SyncManager Proxy stopped");
            }
            catch (Exception e)
            {
                this.logger.LogError("SyncManagerProxyService", "Error in SyncManager Proxy; Error:{0}", e);
            }
            finally
            {
                // A faulted host must be aborted, because Close on a faulted channel throws.
                if (this.serviceHost?.State == CommunicationState.Faulted)
                {
                    this.serviceHost.Abort();
                }
                else
                {
                    this.serviceHost?.Close();
                }
                // Events are unhooked after Close, so Closed still fires and ProxyStopped is
                // raised first.
                if (this.serviceHost != null)
                {
                    this.UnsubscribeServiceHostEvents();
                }
                this.serviceHost = null;
                // Cleared last, so Start can launch a new thread only after teardown is finished.
                this.proxyServiceThreadRunning.Reset();
            }
        }

        /// <summary>
        /// Subscribes to hosts events
        /// </summary>
        private void SubscribeServiceHostEvents()
        {
            this.serviceHost.Opened += new EventHandler(this.serviceHost_Opened);
            this.serviceHost.Closed += new EventHandler(this.serviceHost_Closed);
            this.serviceHost.Faulted += new EventHandler(this.serviceHost_Faulted);   
        }

        /// <summary>
        /// Unsubscribes from host events
        /// </summary>
        private void UnsubscribeServiceHostEvents()
        {
            this.serviceHost.Opened -= new EventHandler(this.serviceHost_Opened);
            this.serviceHost.Closed -= new EventHandler(this.serviceHost_Closed);
            this.serviceHost.Faulted -= new EventHandler(this.serviceHost_Faulted);
        }

        /// <summary>
        /// Service opened event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serviceHost_Opened(object sender, EventArgs e)
        {
            lock (this)
            {
                this.Address = this.baseAddress;
            }
            this.OnProxyStarted();
        }

        /// <summary>
        /// Service closed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void serviceHost_Closed(object sender, EventArgs e)
        {
            this.baseAddress = string.Empty;
            this.Address = string.Empty;
            this.OnProxyStopped();
        }

        /// <summary>
        /// Service faulted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void serviceHost_Faulted(object sender, EventArgs e)
        {
            this.baseAddress = string.Empty;
            this.Address = string.Empty;
            // A fault wakes the host thread so its finally block aborts the host; Closed may not
            // fire then, so ProxyStopped may not be raised.
            this.Stop();
        }

        /// <summary>
        /// Called when proxy is started
        /// </summary>
        private void OnProxyStarted()
        {
            if (this.ProxyStarted != null)
            {
                this.ProxyStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when proxy is stopped
        /// </summary>
        private void OnProxyStopped()
        {
            if (this.ProxyStopped != null)
            {
                this.ProxyStopped(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Inits the logger
        /// </summary>
        private void InitLogger()
        {
            this.logger = QBBridgeSharedFactory.GetLogger();
        }

        /// <summary>
        /// Returns a unique address for the service
        /// </summary>
        /// <returns></returns>
        private static string GetBaseAddress()
        {
            // A new GUID per start keeps pipe names unique between instances and restarts; the "D"
            // form has hyphens, which are removed, giving 32 hex digits.
            string uniqueString = Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);
            uniqueString = uniqueString.Replace("-", string.Empty);
            return string.Format("net.pipe://localhost/SMProxy{0}", uniqueString);
        }
        #endregion Private
    }
}
