using System.Collections.Generic;

namespace HBServiceEngine
{
    /// <summary>
    /// The base of every HomeBase service. Init keeps the engine's callback and reports the tiles
    /// the service holds already (a service that fills them in its constructor needs nothing more);
    /// UpdateServiceData reports them again. The app card of a service answers through this class.
    /// </summary>
    public class BasicServiceImpl : IQBService, IAppCardHandler
    {
        protected WorkCompletedCallBack m_callback;
        protected readonly object CallbackLock = new object();
        protected List<srvMetaData> srvmetadatalist = new List<srvMetaData>();

        protected string SERVICEID;
        // The two windows are kept in fields of type object: a class whose fields or virtual methods have
        // WPF types cannot load where WPF is absent (Mono), and services without windows (payroll) run there.
        private object appCard;
        private object billingDialog;
        protected BillingDetailsViewModel _billingDetails;
        protected SERVICE_STATUS status = SERVICE_STATUS.SS_INVALID;
        protected IAppCardHandler serviceAppCardHandler;

        protected AppCard srvAppCard
        {
            get { return (AppCard)appCard; }
            set { appCard = value; }
        }

        protected BillingDetails srvBillingDialog
        {
            get { return (BillingDetails)billingDialog; }
            set { billingDialog = value; }
        }

        public BasicServiceImpl()
        {
            serviceAppCardHandler = this;
        }

        public virtual void Init(WorkCompletedCallBack callback)
        {
            lock (CallbackLock)
            {
                m_callback = callback;
            }
            Report();
        }

        public virtual SERVICE_STATUS Execute(string subTypeId)
        {
            return SERVICE_STATUS.SS_INVALID;
        }

        public virtual void UpdateServiceData()
        {
            Report();
        }

        public virtual object GetBuyUserControl(string subTypeId)
        {
            return null;
        }

        public virtual string AppCardGetQBData(string itemRefNum)
        {
            return null;
        }

        public virtual bool AppCardProceed(string AppIdSubType, string itemRefNum, string pipeSeparatedData)
        {
            return false;
        }

        private void Report()
        {
            WorkCompletedCallBack callback;
            lock (CallbackLock)
            {
                callback = m_callback;
            }
            if (callback != null)
            {
                callback(srvmetadatalist);
            }
        }
    }
}
