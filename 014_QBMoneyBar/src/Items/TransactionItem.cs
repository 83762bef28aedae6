using System;
using ManagedCommon.Model;
using ManagedCommon.Utils;
using QBMoneyBar.Model;
using QBMoneyBar.Utils;
using System.Runtime.CompilerServices;

/// <summary>
/// Implements the functionality to add a transaction to the model
/// </summary>
namespace QBMoneyBar.Items
{
    #region Using Directives

    using System;
    using ManagedCommon.Model;
    using ManagedCommon.Utils;
    using QBMoneyBar.Model;
    using QBMoneyBar.Utils;

    #endregion

    /// <summary>
    /// Implements the functionality to add a transaction to the model
    /// </summary>
    public sealed class TransactionItem : EmailBaseItem
    {
        #region Fields

        /// <summary>
        /// TransactionItemSelected and TransactionItemSelectedSimple share this backing field, so a
        /// change through either is seen by both.
        /// </summary>
        private bool _transactionItemSelected;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the TransactionItem Class
        /// </summary>
        /// <param name="ownerGroup">owner email group</param>
        /// <param name="id">transaction Id</param>
        /// <param name="name">name</param>
        /// <param name="transactionType">transaction type</param>
        /// <param name="docNumber">doc number</param>
        /// <param name="createDate">create date</param>
        /// <param name="amount">amount</param>
        /// <param name="attachmentList">attachments associated with a transaction</param>
        /// <param name="attachmentSize">size(in bytes) of all the attachments</param>
        /// <param name="emailGroupNumber"></param>
        /// <param name="lockStatus"></param>
        /// <returns>A TransactionItem</returns>
        public TransactionItem(
            EmailGroup ownerGroup, 
            int id, 
            string name, 
            string transactionType, 
            string docNumber, 
            DateTime createDate, 
            decimal amount, 
            string attachmentList, 
            double attachmentSize,
            int emailGroupNumber,
            int lockStatus)
        {
            this.OwnerGroup = ownerGroup;
            this.TransactionId = id;
            this.Name = name;
            this.TXType = transactionType;
            this.DocNumber = docNumber;
            this.EmailGroupNumber = emailGroupNumber;
            this.CreateDateAsDate = createDate;
            this.AmountAsDecimal = amount;
            this.AttachmentName = attachmentList;
            this.AttachmentSize = attachmentSize;

            // Only lock status 1 starts the item as selected. Setting the field directly makes no
            // proxy call and raises no change notification during construction.
            this._transactionItemSelected = lockStatus == 1; // DB lock status
            this.QBProxy = new ProxyToQb();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a ProxyToQb
        /// </summary>
        private ProxyToQb QBProxy { get; set; }

        /// <summary>
        /// Gets or sets the Parent(EmailGroup)
        /// </summary>
        public EmailGroup OwnerGroup { get; set; }
        
        /// <summary>
        /// Gets the Transaction Id as string
        /// </summary>
        public string TransactionIdAsString
        {
            get
            {
                // Current-culture text of the id. This is the form written into the
                // semicolon-delimited send string.
                return IntConverter.Convert(this.TransactionId);
            }
        }

        /// <summary>
        /// Gets or sets the Transaction Id
        /// </summary>
        public int TransactionId { get; set; }
        
        /// <summary>
        /// Gets or sets the Transaction Type
        /// </summary>
        public string TXType { get; set; }
        
        /// <summary>
        /// Gets or sets the Doc number
        /// </summary>
        public string DocNumber { get; set; }
       
        /// <summary>
        /// Email group number 
        /// </summary>
        public int EmailGroupNumber { get; set; }

        /// <summary>
        /// Gets or sets the CreateDate
        /// </summary>
        public DateTime CreateDateAsDate { get; set; }

        /// <summary>
        /// Gets or sets the CreateDateString
        /// </summary>
        public string CreateDateAsString
        {
            get
            {
                return DateTimeConverterUtil.Convert(this.CreateDateAsDate);
            }

            set
            {
                // A null or unparseable string makes TryParse return null, and .Value then throws
                // InvalidOperationException, leaving the stored date unchanged.
                this.CreateDateAsDate = DateTimeConverterUtil.TryParse(value).Value;
            }
        }
       
        /// <summary>
        /// Gets or sets the Amount
        /// </summary>
        public decimal AmountAsDecimal { get; set; }
        
        /// <summary>
        /// Gets or sets the Name of the transaction
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the AttachmentName
        /// </summary>
        public string AttachmentName { get; set; }
        
        /// <summary>
        /// Gets or sets the AttachmentSize
        /// </summary>
        public double AttachmentSize { get; set; }

        /// <summary>
        /// Gets or sets the transaction item selection status
        /// </summary>
        public bool? TransactionItemSelected
        {
            get 
            { 
                return _transactionItemSelected; 
            }

            set
            {
                try
                {
                    // Changing the value?
                    if(value.HasValue && (_transactionItemSelected != value.Value))
                    {
                        // Null or unchanged values skip the proxy and the notification entirely.
                        // When selecting, the stored value is whatever the add call returns, so a
                        // false result leaves the item unselected while the notification still
                        // fires.
                        if (value.Value == true)
                        {

                            //  Not able to lock record that it is in there
                            _transactionItemSelected = QBProxy.AddTransactionToMailMessage(EmailGroupNumber, TransactionId, TXType);
                        }
                        else
                        {
                            // Removal goes through the proxy first. If it throws, the field keeps
                            // its old value and the exception is traced and rethrown.
                            QBProxy.RemoveTransactionFromMailMessage(EmailGroupNumber, TransactionId, TXType);
                            _transactionItemSelected = value.Value;
                        }
                        // Both setters raise the "TransactionItemSelected" name, so bindings on
                        // either property refresh.
                        this.NotifyPropertyChanged("TransactionItemSelected");
                    }
                }
                catch (Exception e)
                {
                    const string errMsg = "Set/Unset operation failed for customer {0}, transaction id {1}\n";
                    // The first placeholder is filled with EmailGroupNumber, and the second with
                    // TransactionId.
                    string message = string.Format(errMsg, EmailGroupNumber, TransactionId);
                    System.Diagnostics.Trace.WriteLine(message + e.ToString());
                    throw;
                }
            }
        }


        /// <summary>
        /// Uses the same field and notification name as TransactionItemSelected, but no add or
        /// remove goes through the proxy. Only local state and bindings change.
        /// </summary>
        public bool? TransactionItemSelectedSimple
        {
            get
            {
                return _transactionItemSelected;
            }

            set
            {
                try
                {
                    // Changing the value?
                    if (value.HasValue && (_transactionItemSelected != value.Value))
                    {
                        // Null or unchanged values are ignored here as well, so no notification is
                        // raised for them.
                        _transactionItemSelected = value.Value;
                        this.NotifyPropertyChanged("TransactionItemSelected");
                    }
                }
                catch (Exception e)
                {
                    const string errMsg = "Set/Unset operation failed for customer {0}, transaction id {1}\n";
                    string message = string.Format(errMsg, EmailGroupNumber, TransactionId);
                    System.Diagnostics.Trace.WriteLine(message + e.ToString());
                    throw;
                }
            }
        }
        #endregion
    }
}
