/*
 * Publishes one payroll entry in a service metadata list and runs its command on request. Init and
 * UpdateServiceData rebuild the list from an XML description fetched through the proxy, then hand
 * the list to the registered callback. SetTitleAndDescription fills the entry from that XML and
 * saves the Action text. Execute later passes that text to the proxy, so it needs an earlier
 * metadata load to have anything to run.
 */
using System;
using System.Text;
using System.Xml;
using HBServiceEngine;
using ManagedCommon.Utils.Tracing;
using ManagedCommon.Utils;

namespace PayrollHBAttach
{
    public class PayrollServiceImpl : BasicServiceImpl
    {
        #region Variables
        private const string SERVICEID = "PAYROLLHB";
        private const string M_APPCHILD_ID_APPCENTER = "PayrollOneClick";

        private string _QBCommandToExecute = "";
        private srvMetaData _homeBaseAppInfos;

        private const int MAX_XMF_CONTENT = 2500;
        ProxyToQb _qbProxy = new ProxyToQb();
        private const string PAYROLL_XMF_CONTEXT = "HomeBasePayrollAttach";
        #endregion Variables

        public override void Init(WorkCompletedCallBack callback)
        {
            // Base initialization runs first, then metadata is loaded and published straight away.
            base.Init(callback);
            UpdateServiceData();
        }

        public override SERVICE_STATUS Execute(String subTypeId)
        {            
            // Only the payroll subtype is handled; any other id is rejected without calling the
            // proxy.
            if (M_APPCHILD_ID_APPCENTER != subTypeId)
            return SERVICE_STATUS.SS_INVALID;
           
            try
            {
                // Runs the command taken from the Action node; if no load has supplied one, the
                // empty initial string is sent.
                _qbProxy.ProcessQBCommand(_QBCommandToExecute, true); 
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error in Payroll attach service :: Execute" + e.Message);
            }

            // Reported as in progress even when the proxy call threw.
            return SERVICE_STATUS.SS_INPROGRESS;

        }

        public override void UpdateServiceData()
        {
            //Update the metadata for all the items now.
            SetupMetadata();

            WorkCompletedCallBack callback = null;

            // The callback is copied under the lock and invoked outside it, so the lock is not
            // held while the receiver handles the list.
            lock (CallbackLock)
            {
                callback = this.m_callback;
            }

            // The list is passed even when SetupMetadata left it empty after a failed load.
            if (callback != null)
            {
                //Notify the caller that the list is ready.
                callback(srvmetadatalist);
            }
        }

        protected void SetupMetadata()
        {
            try
            {
                // Clearing first means any failure below leaves the list empty rather than holding
                // a stale entry.
                srvmetadatalist.Clear();

                int outputAllocatedMem = MAX_XMF_CONTENT;
                StringBuilder output = new StringBuilder(outputAllocatedMem);

                // The 2500-character capacity is passed by reference as the buffer size.
                if (!_qbProxy.GetHomebaseServiceInfo(PAYROLL_XMF_CONTEXT, output, ref outputAllocatedMem))
                {
                    // On proxy failure the method returns with the list still empty.
                    return;
                }
              
                _homeBaseAppInfos.serviceID = SERVICEID;
                _homeBaseAppInfos.subTypeID = M_APPCHILD_ID_APPCENTER;
                _homeBaseAppInfos.priority = APP_PRIORITY.AP_NORMAL;
                
                SetTitleAndDescription(output.ToString()) ;

                srvmetadatalist.Add(_homeBaseAppInfos);
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error in Payroll attach service :: Execute" + e.Message);
            }
        }

        protected void SetTitleAndDescription(String xmlDoc)
        {
            // Defaults set before parsing remain when the matching node is missing.
            _homeBaseAppInfos.srvIcon = "/PayrollHBAttach;component/Res/ac_payroll.png";
            _homeBaseAppInfos.isSubscribed = true;

            XmlDocument doc = new XmlDocument();
            // Malformed XML throws here; SetupMetadata catches it, so no entry is added.
            doc.LoadXml(xmlDoc);


            XmlNode node = doc.SelectSingleNode("//HOMEBASE/Subscribed");
            if (node != null)
                _homeBaseAppInfos.isSubscribed = (String.Compare(node.InnerText, "true", true) == 0 ? true : false);

            node = doc.SelectSingleNode("//HOMEBASE/Title");
            // Title, description and command are not reset first, so a missing node keeps the
            // value from an earlier load.
            if (node != null)
                _homeBaseAppInfos.srvText4Image = node.InnerText;

            node = doc.SelectSingleNode("//HOMEBASE/Description");
            if (node != null)
                _homeBaseAppInfos.srvTextunderImage = node.InnerText;

            node = doc.SelectSingleNode("//HOMEBASE/Iconsource");
            // An empty Iconsource keeps the default icon.
            if (node != null && !(string.IsNullOrEmpty(node.InnerText)))
                _homeBaseAppInfos.srvIcon = node.InnerText;

            node = doc.SelectSingleNode("//HOMEBASE/Action");

            // Saved for Execute to pass to the proxy.
            if (node != null)
                _QBCommandToExecute = node.InnerText;

        }
    }
}
