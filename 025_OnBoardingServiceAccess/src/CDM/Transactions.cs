/*
 * Collection wrapper listing individual Transaction entries under the Transaction member.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Transactions", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class Transactions : CdmCollections
    {
        
        /// <summary>
        /// Null until assigned, so readers must handle a null list as well as an empty one.
        /// </summary>
        private System.Collections.Generic.List<Transaction> transactionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Transaction> Transaction
        {
            get
            {
                return this.transactionField;
            }
            set
            {
                this.transactionField = value;
            }
        }
    }
}
