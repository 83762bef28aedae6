/*
 * Collection wrapper listing MerchantTransaction groups, each holding its own batches, chargebacks
 * and fees.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="MerchantTransactions", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class MerchantTransactions : CdmCollections
    {
        
        /// <summary>
        /// Null until a list is assigned. The getter returns this same list, so changes made
        /// through it affect this object directly.
        /// </summary>
        private System.Collections.Generic.List<MerchantTransaction> merchantTransactionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<MerchantTransaction> MerchantTransaction
        {
            get
            {
                return this.merchantTransactionField;
            }
            set
            {
                this.merchantTransactionField = value;
            }
        }
    }
}
