// Stands in for the send forms screen (WPFQBSendForms) (namespace WPFQBSendForms): a plain stand-in for the product's
// screen/service assembly that the features bridge (040) drives. The open screen (one at a time) keeps the e-mail
// addresses the host puts in its rows; its feature tour for customers with several contacts shows when the host's
// settings turn that feature on ([Host] MultipleCustomerContacts); the data manager's command event is the host's.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ManagedCommon.Utils;

namespace WPFQBSendForms
{
    public class QBSendFormCmdArgs : EventArgs
    {
    }

    public class SendFormDataMgr
    {
        /// <summary>Raised when the send forms screen asks the host to run one of its commands.</summary>
        public static event EventHandler<QBSendFormCmdArgs> QBSendFormCmd;
    }

    public class QBSendForm
    {
        private static QBSendForm instance;

        /// <summary>The e-mail address of each row (by index) the host updated.</summary>
        private readonly Dictionary<int, string> emailColumn = new Dictionary<int, string>();

        public QBSendForm()
        {
            instance = this;
        }

        /// <summary>The open send forms screen, null when none is open.</summary>
        public static QBSendForm GetInstance()
        {
            return instance;
        }

        /// <summary>Whether the feature tour for customers with several contacts (CME) may be shown.</summary>
        public bool canShowFTUforCMEFeature()
        {
            return new ProxyToQb().ReadConfigFlag("MultipleCustomerContacts");
        }

        /// <summary>Puts the e-mail address the host chose into the row last selected for data loss prevention (DLP).</summary>
        public void updateEmailColumnForDLP(int lastSelectionForDLP, string emailId)
        {
            emailColumn[lastSelectionForDLP] = emailId;
        }
    }
}
