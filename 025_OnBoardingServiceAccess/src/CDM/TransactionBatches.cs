/*
 * Collection wrapper listing TransactionBatch entries, the same element type that
 * MerchantTransaction groups in its own list.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="TransactionBatches", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class TransactionBatches : CdmCollections
    {
        
        /// <summary>
        /// Starts null, so assign a list before adding batches. The getter returns this very list,
        /// not a copy.
        /// </summary>
        private System.Collections.Generic.List<TransactionBatch> transactionBatchField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<TransactionBatch> TransactionBatch
        {
            get
            {
                return this.transactionBatchField;
            }
            set
            {
                this.transactionBatchField = value;
            }
        }
    }
}
