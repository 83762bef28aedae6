/*
 * Groups transaction activity into three parallel lists: transaction batches, chargebacks and
 * fees. The lists are independent, and nothing in this class ties a chargeback or fee to a
 * particular batch.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="MerchantTransaction", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class MerchantTransaction
    {
        
        /// <summary>
        /// Each list starts null, not empty. Assign one before adding items, and treat null as no
        /// entries when reading.
        /// </summary>
        private System.Collections.Generic.List<TransactionBatch> transactionBatchField;
        
        private System.Collections.Generic.List<Chargeback> chargebackField;
        
        private System.Collections.Generic.List<Fee> feeField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Chargeback> Chargeback
        {
            get
            {
                return this.chargebackField;
            }
            set
            {
                this.chargebackField = value;
            }
        }
        
        /// <summary>
        /// Fee uses the same element type as the Fees collection, and Chargeback matches
        /// Chargebacks, so items can move between the two shapes without conversion.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Fee> Fee
        {
            get
            {
                return this.feeField;
            }
            set
            {
                this.feeField = value;
            }
        }
    }
}
