/*
 * In-memory model of the consolidated e-mail, held as one shared instance that is created on the
 * first read of Instance. The constructor reads the company name from the native
 * FeaturesBridge.DLL and falls back to empty text if that call throws. Per-customer transactions,
 * lock status and attachment names are kept in separate lists, which are read and removed from the
 * front in batches. E-mail groups added to the collection are subscribed, so each change in them
 * goes to EmailGroupPropertyChange, and the window's counters are recomputed. ReleaseModel
 * unsubscribes and empties everything and clears the shared instance, so the next Instance read
 * builds a new one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ManagedCommon.BusienssObjects;
using QBMoneyBar.Items;
using QBMoneyBar.Utils;

namespace QBMoneyBar.Model
{
    /// <summary>
    /// The memory model of the consolidated e-mail: the chosen transactions grouped per customer,
    /// the host's lock status and attachment names for the customers of the current fetch cycle,
    /// the host's e-mail information (RawEmailCInformation, XML) and the e-mail groups built from
    /// them, with the counters the window shows.
    /// </summary>
    public class EmailCModelXml : BusinessBase
    {
        /// <summary>
        /// Set on the first read of Instance and cleared by ReleaseModel.
        /// </summary>
        private static EmailCModelXml _instance;

        /// <summary>
        /// Called once per instance, from the constructor; an exception there, for example a
        /// missing DLL or entry point, is caught and logged.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetCompanyNameForEmail")]
        private static extern string GetCompanyNameForEmail();

        private EmailGroup _emailGroupItemSelected;
        private string _displayMessage = string.Empty;
        private bool _enableEditor;
        private bool _enableSend;
        private int _transactionsToSend;
        private int _totalTransactions;

        public static EmailCModelXml Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EmailCModelXml();
                }
                return _instance;
            }
        }

        private EmailCModelXml()
        {
            EmailGroupCollection = new ObservableCollection<EmailGroup>();
            TxnsGroupedByCustomer = new List<CustomerGroup>();
            LockStatusGroupedByCustomer = new List<List<int>>();
            AttachmentNameGroupedByCustomer = new List<List<string>>();
            // The send method defaults to web mail until it is set; UpdateCounters passes it to
            // FooterMessageImpl.
            EmailTechnique = EMailSendMethod.SEND_USING_WEBMAIL;
            CompanyWebsite = string.Empty;
            try
            {
                CompanyNameForEmail = GetCompanyNameForEmail();
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("EmailCModelXml: company name not read " + ex.Message);
                CompanyNameForEmail = string.Empty;
            }
        }

        #region Host data

        /// <summary>The rows of the income tracker's page; the ticked ones are the chosen transactions.</summary>
        public IEnumerable<QBAllIncomeTransactionEntity> MoneyBarTransactionList
        {
            // The repository's cache is read on each access; this model keeps no copy of its own.
            get { return QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList; }
        }

        /// <summary>The host's e-mail information for the customers of the current cycle (EmailItemsImpl reads it).</summary>
        public string RawEmailCInformation { get; set; }

        public EMailSendMethod EmailTechnique { get; set; }

        public string CompanyNameForEmail { get; set; }

        public string CompanyWebsite { get; set; }

        #endregion

        #region Grouped transactions

        public List<CustomerGroup> TxnsGroupedByCustomer { get; set; }

        public List<List<int>> LockStatusGroupedByCustomer { get; set; }

        public List<List<string>> AttachmentNameGroupedByCustomer { get; set; }

        public IEnumerable<CustomerGroup> FetchFirstNGroupedTransactions(int n)
        {
            // Take followed by ToList returns a separate list. An n larger than the count returns
            // every group, and an n of 0 or less returns none.
            return TxnsGroupedByCustomer.Take(n).ToList();
        }

        public IEnumerable<IEnumerable<int>> FetchFirstNGroupedLockStatus(int n)
        {
            return LockStatusGroupedByCustomer.Take(n).ToList();
        }

        public IEnumerable<IEnumerable<string>> FetchFirstNGroupedAttachmentNames(int n)
        {
            return AttachmentNameGroupedByCustomer.Take(n).ToList();
        }

        /// <summary>
        /// Math.Min clamps n, so an n past the end empties the list; a negative n makes RemoveRange
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public void RemoveFirstNGroupedTransactions(int n)
        {
            TxnsGroupedByCustomer.RemoveRange(0, Math.Min(n, TxnsGroupedByCustomer.Count));
        }

        /// <summary>
        /// If the lists were filled in the same customer order, removing the same n from each keeps
        /// position i of both lists on the same customer.
        /// </summary>
        public void RemoveFirstNGroupedLockStatus(int n)
        {
            LockStatusGroupedByCustomer.RemoveRange(0, Math.Min(n, LockStatusGroupedByCustomer.Count));
        }

        #endregion

        #region E-mail groups

        public ObservableCollection<EmailGroup> EmailGroupCollection { get; private set; }

        /// <summary>Adds the groups; a change of a group's chosen transactions updates the counters and the editor.</summary>
        public void AddEmailGroupToCollectionRange(IEnumerable<EmailGroup> emailGroups)
        {
            // A null argument changes nothing and does not recompute the counters.
            if (emailGroups == null)
            {
                return;
            }
            foreach (EmailGroup emailGroup in emailGroups)
            {
                // Each group is subscribed before it is added, and ReleaseModel removes this
                // handler again; the counters are recomputed once, after the whole batch.
                emailGroup.PropertyChanged += EmailGroup_PropertyChanged;
                EmailGroupCollection.Add(emailGroup);
            }
            UpdateCounters();
        }

        private void EmailGroup_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new EmailGroupPropertyChange handles each change event.
            new EmailGroupPropertyChange().Process(sender, e);
        }

        public EmailGroup GetEmailGroupForCustomer(int customerRecordNumber)
        {
            // Returns the first group whose EmailGroupNumber equals the customer record number, or
            // null when there is none.
            return EmailGroupCollection.FirstOrDefault(group => group.EmailGroupNumber == customerRecordNumber);
        }

        public EmailGroup EmailGroupItemSelected
        {
            get { return _emailGroupItemSelected; }
            set
            {
                _emailGroupItemSelected = value;
                NotifyPropertyChanged("EmailGroupItemSelected");
            }
        }

        /// <summary>
        /// The host's request to open an attachment of the selected customer's e-mail: the attachment
        /// named (else the attachmentNum-th chosen one) with its customer, transaction and type.
        /// </summary>
        public string GenerateXMLForOpeningAttachment(int attachmentNum, string attachmentName)
        {
            EmailGroup group = EmailGroupItemSelected;
            if (group == null)
            {
                return null;
            }
            // Only ticked transactions count, and attachmentNum is an index into this ticked list,
            // not into all the group's items.
            List<TransactionItem> chosen = group.TransactionItemCollection.Where(item => item.TransactionItemSelected == true).ToList();
            TransactionItem transaction = chosen.FirstOrDefault(item => item.AttachmentName == attachmentName);
            // The position is used only when no ticked item has the given name. Example: an
            // unknown name, attachmentNum 1 and three ticked items pick the second one; an index
            // out of range gives null.
            if (transaction == null && attachmentNum >= 0 && attachmentNum < chosen.Count)
            {
                transaction = chosen[attachmentNum];
            }
            if (transaction == null)
            {
                return null;
            }
            XMLCreator xmlCreator = new XMLCreator();
            xmlCreator.CreateOpenAttachmentXML(xmlCreator.CreateCustomerNode("QBOpenAttachment"), group.EmailGroupNumber,
                                               transaction.TransactionId, transaction.TXType, transaction.AttachmentName);
            // The result is null when no group is selected or no transaction matches.
            return xmlCreator.ToString();
        }

        #endregion

        #region Counters and state shown

        public int TransactionsToSend
        {
            get { return _transactionsToSend; }
            // The setter is private, so only UpdateCounters changes this count, and each change
            // raises PropertyChanged.
            private set
            {
                _transactionsToSend = value;
                NotifyPropertyChanged("TransactionsToSend");
            }
        }

        public int TotalTransactions
        {
            get { return _totalTransactions; }
            private set
            {
                _totalTransactions = value;
                NotifyPropertyChanged("TotalTransactions");
            }
        }

        /// <summary>Counts the chosen and all transactions of every group and sets the footer message.</summary>
        public void UpdateCounters()
        {
            // The sums cover every group; with no groups, both counts and the attachment size are
            // 0.
            TransactionsToSend = EmailGroupCollection.Sum(group => group.TransactionsToSend);
            TotalTransactions = EmailGroupCollection.Sum(group => group.TotalTransactions);
            double attachmentSize = EmailGroupCollection.Sum(group => group.TotalAttachmentSize);
            // The number of transactions to send and the total attachment size go to
            // FooterMessageImpl, together with the send method.
            new FooterMessageImpl(EmailTechnique).Process(TransactionsToSend, attachmentSize);
        }

        public string DisplayMessage
        {
            get { return _displayMessage; }
            set
            {
                _displayMessage = value;
                NotifyPropertyChanged("DisplayMessage");
            }
        }

        public bool EnableEditor
        {
            get { return _enableEditor; }
            set
            {
                _enableEditor = value;
                NotifyPropertyChanged("EnableEditor");
            }
        }

        public bool EnableSend
        {
            get { return _enableSend; }
            set
            {
                _enableSend = value;
                NotifyPropertyChanged("EnableSend");
            }
        }

        #endregion

        /// <summary>Drops the model; the next Instance starts empty.</summary>
        public void ReleaseModel()
        {
            // Handlers are removed before the collection is cleared, so later changes in those
            // groups no longer reach this model.
            foreach (EmailGroup emailGroup in EmailGroupCollection)
            {
                emailGroup.PropertyChanged -= EmailGroup_PropertyChanged;
            }
            EmailGroupCollection.Clear();
            TxnsGroupedByCustomer.Clear();
            LockStatusGroupedByCustomer.Clear();
            AttachmentNameGroupedByCustomer.Clear();
            // The field is set directly, so no EmailGroupItemSelected change is raised.
            _emailGroupItemSelected = null;
            RawEmailCInformation = null;
            // The shared instance is cleared only when it is this object; any caller still holding
            // this reference keeps an emptied model.
            if (ReferenceEquals(_instance, this))
            {
                _instance = null;
            }
        }
    }
}
